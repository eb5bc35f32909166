namespace Welririx.CDR.CodeEnforcement
{
	using System;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	/// <summary>
	/// Summary description for CaseComplianceInfo.
	/// </summary>
	public class CaseComplianceInfo : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.TextTemplate ttComplianceInfo;
		protected Welririx.UI.Web.Controls.EditBox EBViolationStatus;
		protected Welririx.UI.Web.Controls.EditBox EBStatusDateTime;
		protected Welririx.UI.Web.Controls.NavigationBar NBCaseComplianceInfo;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Load fires after OnInit, so this title replaces the one set in InitializeComponent
			// on every request.
			this.HeaderTitle = "Compliance Information";
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before the base call so that Page_Load is already attached
			// when the Load event later fires.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.HeaderTitle = "Compliance Information";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
