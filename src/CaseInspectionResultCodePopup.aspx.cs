/*
 * Code-behind for a popup page that lists inspection result codes. It declares grid columns for
 * the result, description, effective and expiration dates, result action and related settings. It
 * also declares edit boxes for the code and description, an effective-only check box and a
 * navigation bar, and it sets the page header title.
 */
using System;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.CodeEnforcement
{
	public class CaseInspectionResultCodePopup : Page
    {
		protected Welririx.UI.Web.Controls.GridColumn GDColResultAction;
		protected Welririx.UI.Web.Controls.GridColumn GDColExpire;
		protected Welririx.UI.Web.Controls.GridColumn GDColEffective;
		protected Welririx.UI.Web.Controls.GridColumn GDColDescription;
		protected Welririx.UI.Web.Controls.GridColumn GDColInspectionResult;
		protected Welririx.UI.Web.Controls.NavigationBar NBCaseInspectionResultCodePopup;
		protected Welririx.UI.Web.Controls.EditBox ebResultCode;
		protected Welririx.UI.Web.Controls.EditBox ebCodeDesc;
		protected Welririx.UI.Web.Controls.CheckBox ckEffectiveOnly;
		protected Welririx.UI.Web.Controls.Grid gInspResult;
		protected Welririx.UI.Web.Controls.GridColumn gcAddOnCondition;
		protected Welririx.UI.Web.Controls.GridColumn gcSheduleFormula;
		protected Welririx.UI.Web.Controls.GridColumn gcReIspectionFrmlaKey;
		protected Welririx.UI.Web.Controls.GridColumn GDColAutoComplianceCodeViolationStatus;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The same title was already set in InitializeComponent during OnInit; setting it
			// again here keeps the title on every load.
			this.HeaderTitle = "CodeEnforcementInspectionApplet";
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();			
			// InitializeComponent runs first, so the header title and the Load handler are set
			// before base initialization runs.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.HeaderTitle = "CodeEnforcementInspectionApplet";
            this.Load += new System.EventHandler(this.Page_Load);

		}
	}
}
