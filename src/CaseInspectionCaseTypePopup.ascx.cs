namespace Welririx.CDR.CodeEnforcement
{
	using System;
	using System.Web;
	using Welririx.Core.Business;
	using Welririx.Core;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	/// <summary>
	///		Summary description for CaseInspectionCaseTypePopup.
	/// </summary>
	public abstract class CaseInspectionCaseTypePopup : System.Web.UI.UserControl
	{
		/// <summary>
		/// Fields are filled by ID from the .ascx markup, so names such as GroupBox1 and gdSearch
		/// must match the control IDs there.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.EditBox Editbox1;
		protected Welririx.UI.Web.Controls.EditBox Editbox2;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.GridColumn gcDescription;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		protected Welririx.UI.Web.Controls.Grid gdSearch;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();			
			// Page_Load is attached before base.OnInit so it is registered for the Load phase.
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
