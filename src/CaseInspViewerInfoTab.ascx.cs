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
	///		Summary description for CaseInspViewerInfoTab.
	/// </summary>
	public abstract class CaseInspViewerInfoTab : System.Web.UI.UserControl
	{
		/// <summary>
		/// ASP.NET fills these fields from the controls with the same IDs in the .ascx markup. A
		/// field whose name no longer matches an ID stays null.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebAPNo;
		protected Welririx.UI.Web.Controls.EditBox ebPriority;
		protected Welririx.UI.Web.Controls.EditBox ebNoOfPlans;
		protected Welririx.UI.Web.Controls.EditBox ebNoOfPages;
		protected Welririx.UI.Web.Controls.EditBox ebDeclaredValuation;
		protected Welririx.UI.Web.Controls.EditBox ebCaseNo;
		protected Welririx.UI.Web.Controls.EditBox ebCaseType;
		protected Welririx.UI.Web.Controls.EditBox ebCaseName;
		protected Welririx.UI.Web.Controls.EditBox ebParentAPNo;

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
			// InitializeComponent attaches the Load handler before base.OnInit raises Init, so the
			// handler is registered before the Load phase.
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
