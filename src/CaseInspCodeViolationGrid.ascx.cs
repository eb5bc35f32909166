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
	///		Summary description for CaseInspCodeViolationGrid.
	/// </summary>
	public abstract class CaseInspCodeViolationGrid : System.Web.UI.UserControl
	{
		/// <summary>
		/// Bound by ID to the grid in the control markup. CaseInspCodeViolationGridApplet also
		/// finds it by the name gInspCodeViolations, so the ID must stay as it is.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gInspCodeViolations;
		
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
			// InitializeComponent runs before base.OnInit so the Page_Load handler is attached
			// before the Load event fires.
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
