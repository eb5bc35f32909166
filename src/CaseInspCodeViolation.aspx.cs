namespace Welririx.CDR.CodeEnforcement {
	using System;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.Core;

	/// <summary>
	/// Summary description for CaseInspCodeViolation.
	/// </summary>
	public class CaseInspCodeViolation : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// These fields are bound by ID to controls declared in the page markup, so renaming a
		/// field or a control without the other breaks the link.
		/// </summary>
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments2;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox5;
		protected Welririx.UI.Web.Controls.EditBox ebCodeViolStatusDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebCodeViolStatus;
		protected Welririx.UI.Web.Controls.EditBox ebCodeViolDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebCodeViolation;
		protected Welririx.UI.Web.Controls.EditBox ebLocation;
		protected Welririx.UI.Web.Controls.NavigationBar NBBldgConditions;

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
