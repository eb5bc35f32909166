using System;
using System.ComponentModel;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	///		Summary description for CaseInspViewerInspectionTab.
	/// </summary>
	public abstract class CaseInspViewerInspectionTab : System.Web.UI.UserControl
	{
		/// <summary>
		/// Each field is filled from the control with the same ID in the .ascx markup. Renaming
		/// only one side leaves the field null.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebInspCallDate;
		protected Welririx.UI.Web.Controls.EditBox ebInspCallTime;
		protected Welririx.UI.Web.Controls.EditBox ebInspCallBy;
		protected Welririx.UI.Web.Controls.EditBox ebInspSched;
		protected Welririx.UI.Web.Controls.EditBox ebInspSchedTime;
		protected Welririx.UI.Web.Controls.EditBox ebInspSchedBy;
		protected Welririx.UI.Web.Controls.EditBox ebInspAssignedTo;
		protected Welririx.UI.Web.Controls.EditBox ebInspTimePref;
		protected Welririx.UI.Web.Controls.HTMLComments htmlcComments;
		protected Welririx.UI.Web.Controls.GroupBox gbComments;
		/// <summary>
		/// Field order here does not set display order; the markup alone decides where each control
		/// appears on the tab.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebInspLocation;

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
			// The Load handler is subscribed before base.OnInit runs, so it is in place before the
			// control reaches Load.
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
