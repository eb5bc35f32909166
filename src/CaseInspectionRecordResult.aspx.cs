using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	///		Summary description for CaseInspectionRecordResult.
	/// </summary>
	public class CaseInspectionRecordResult : Welririx.UI.Web.Controls.InfoViewerPage
	{
		/// <summary>
		/// Fields are bound by ID to markup controls. tpResultInfo and its tab pages are also
		/// addressed by these IDs from CaseInspectionRecordResultApplet, so IDs must not change.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;	
		protected Welririx.UI.Web.Controls.EditBox ebInspectionType;
		protected Welririx.UI.Web.Controls.TabPane tpResultInfo;
		protected Welririx.UI.Web.Controls.TabPage tpgProblems;		
		protected Welririx.UI.Web.Controls.NavigationBar nbCaseInspectionRecordResult;
		protected Welririx.UI.Web.Controls.EditBox ebCaseNumber;
		protected Welririx.UI.Web.Controls.TabPage tpgAttachments;
		protected Welririx.UI.Web.Controls.EditBox ebInspTypeNo;
		protected Welririx.UI.Web.Controls.EditBox ebLocation;
		protected Welririx.UI.Web.Controls.TabPage tabPage8;
		protected Welririx.UI.Web.Controls.EditBox ebInspectionNo;		
	
		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent sets HeaderTitle and wires Page_Load before base.OnInit runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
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
			this.HeaderTitle="Case Inspection - Record Result InfoViewer";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


	
	}
}
