using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	/// Summary description for CaseInspLogGridUpdate.
	/// </summary>
	public class CaseInspLogGridUpdate : Page
	{
		/// <summary>
		/// ASP.NET assigns each protected field to the markup control with the same ID, so renaming
		/// either side alone leaves the field null. Fields must stay protected, not private, for
		/// the page class to set them.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected Welririx.UI.Web.Controls.EditBox ebLogType;
		protected Welririx.UI.Web.Controls.EditBox ebLogFromDate;
		protected Welririx.UI.Web.Controls.EditBox ebTotalTime;
		protected Welririx.UI.Web.Controls.EditBox ebStartedBy;
		protected Welririx.UI.Web.Controls.EditBox ebStoppedBy;
		protected Welririx.UI.Web.Controls.EditBox ebLogToDate;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
	

		/// <summary>
		/// This is overridden by Welririx generated framework code
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> Instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
