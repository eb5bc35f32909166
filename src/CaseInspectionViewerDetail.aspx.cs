using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;
namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	/// Summary description for CaseInspectionViewerDetail.
	/// </summary>
	public class CaseInspectionViewerDetail : Welririx.UI.Web.Controls.InfoViewerPage 
	{
		#region Control Buttons
		#endregion
		
		#region Server Controls
		/// <summary>
		/// Fields bind by ID to the server controls declared in the markup, so renaming one needs
		/// the same change to the control's ID.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar nbDetail;
		protected Welririx.UI.Web.Controls.TabPane tpViewerDetail;
		#endregion

		#region Class methods
		private void Page_Load(object sender, System.EventArgs e)
		{
		
		}
		#endregion
		#region Web Form Designer generated code
		/// <summary>
		/// Overrided to add the event handler
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the Load handler is attached before
			// the base page raises Init.
			base.OnInit(e);
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
