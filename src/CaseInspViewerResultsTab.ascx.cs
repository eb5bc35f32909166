using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	///		Summary description for CaseInspViewerResultsTab.
	/// </summary>
	public abstract class CaseInspViewerResultsTab : System.Web.UI.UserControl
	{
		/// <summary>
		/// These fields are matched by ID to controls in the .ascx markup. The class is abstract
		/// because the class compiled from that markup derives from it.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebInspBy;
		protected Welririx.UI.Web.Controls.EditBox ebInspStartedDate;
		protected Welririx.UI.Web.Controls.EditBox ebInspStartedTime;
		protected Welririx.UI.Web.Controls.EditBox ebInspComplDate;
		protected Welririx.UI.Web.Controls.EditBox ebInspComplTime;
		protected Welririx.UI.Web.Controls.EditBox ebInspResult;
		protected Welririx.UI.Web.Controls.EditBox ebInspResultDate;
		protected Welririx.UI.Web.Controls.EditBox ebInspResultTime;
		protected Welririx.UI.Web.Controls.EditBox ebInspResultBy;
		protected Welririx.UI.Web.Controls.EditBox ebInspOdometerStart;
		protected Welririx.UI.Web.Controls.EditBox ebInspOdometerStop;
		protected Welririx.UI.Web.Controls.EditBox ebInspHrs;
		protected Welririx.UI.Web.Controls.EditBox ebInspSameTripInsp;

		/// <summary>
		/// This is overridden by Welririx generated framework code
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> Instance containing the event data.</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#region Web Form Designer generated code
		/// <summary>
		/// This is overridden by Welririx generated framework code
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> Instance containing the event data.</param>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Page_Load must be subscribed before Load fires. Keeping InitializeComponent ahead of
			// base.OnInit guarantees that.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			
		}
		#endregion
	}
}
