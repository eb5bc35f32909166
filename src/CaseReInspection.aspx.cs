using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	///		Summary description for CaseReInspection.
	/// </summary>
	public class CaseReInspection : InfoViewerPage
	{
		protected Welririx.UI.Web.Controls.NavigationBar NBBldgReInspection;
		protected Welririx.UI.Web.Controls.TextTemplate ttNextSchedInfo;
		protected Welririx.UI.Web.Controls.EditBox EBScheduledDateTime;
		protected Welririx.UI.Web.Controls.EditBox EBTimePreference;
		protected Welririx.UI.Web.Controls.EditBox EBAssignedTo;
		protected Welririx.UI.Web.Controls.HTMLComments hcComments;
		protected Welririx.UI.Web.Controls.GroupBox Groupbox5;
		protected Welririx.UI.Web.Controls.NavigationBar NBCaseReInspection;

		/// <summary>
		/// InitializeComponent must run before base.OnInit so that HeaderTitle and the Load handler
		/// are set up before the base page starts its init work.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			base.HeaderTitle = "Reschedule Inspection";
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Page_Load method.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// HeaderTitle is also set in InitializeComponent. Both places must use the same text,
			// because the one shown is whichever ran last.
			base.HeaderTitle = "Reschedule Inspection";
		}	
	}
}
