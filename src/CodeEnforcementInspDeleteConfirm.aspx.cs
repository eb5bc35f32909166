using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	/// Summary description for CodeEnforcementInspDeleteConfirm.
	/// </summary>
	public class CodeEnforcementInspDeleteConfirm : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.TextButton tbCaseDeleteConfirm;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
	
		/// <summary>
		/// Empty, so the delete confirmation page does nothing on load even though the handler is
		/// wired.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
        }

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Runs after InitializeComponent so the Load handler is wired before base.OnInit
			// raises the Init event.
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


	}
}
