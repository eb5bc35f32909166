namespace Welririx.CDR.CodeEnforcement
{
	using System;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	/// <summary>
	/// Summary description for CaseComplianceInfoReInspection.
	/// </summary>
	public class CaseComplianceInfoReInspection : Welririx.UI.Web.Controls.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs after OnInit and replaces the title set in InitializeComponent.
			this.HeaderTitle = "Reschedule Inspection";
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();			
			// The handler is wired before the base call so Page_Load is attached ahead of the Load
			// event.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.HeaderTitle = "Reschedule Inspection";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
