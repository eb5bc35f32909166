using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.CDR.CodeEnforcement;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.Core.AccessControl;
using Welririx.Core.Data.Paging;
namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	/// Code-behind for the details user control; the grids and columns are bound from the markup by
	/// matching control IDs.
	/// </summary>
	public class CaseInspectionViewerDetails : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.GridColumn gcKey;
		protected Welririx.UI.Web.Controls.GridColumn gLog;
		protected Welririx.UI.Web.Controls.Grid gridCaseDetails;
		protected Welririx.UI.Web.Controls.Grid gridInspectionDetails;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// The Load handler is attached here, before base.OnInit, so Page_Load runs when the
		/// control loads.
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
