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
	/// Summary description for CreateCaseInspection.
	/// </summary>
	public class CreateCaseInspection : Welririx.UI.Web.Controls.Page
	{
		// Controls
		protected Welririx.UI.Web.Controls.EditBox ebInspectionType;
		protected Welririx.UI.Web.Controls.EditBox ebLocation;
		protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.HTMLComments hcComments;
		protected Welririx.UI.Web.Controls.EditBox ebCallDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebScheduledDateTime;
		protected Welririx.UI.Web.Controls.GroupBox Groupbox2;
		protected Welririx.UI.Web.Controls.NavigationBar nbCreateCaseInspType;

		protected Welririx.UI.Web.Controls.EditBox ebCaseNumber;
	    protected Welririx.UI.Web.Controls.AttachmentsCtl AttachmentsCtl1;
		protected Welririx.UI.Web.Controls.EditBox ebTimePreference;
		/// <summary>
		/// Empty: this page adds no load logic beyond the settings made in InitializeComponent.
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
			// InitializeComponent runs first so Applet, HeaderTitle and the Load handler are
			// already assigned when base.OnInit raises the Init event.
			base.OnInit(e);
		}
			
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			base.Applet="Welririx.CDR.CodeEnforcement.CreateCaseInspectionApplet";
			base.HeaderTitle ="Create Case Inspection";
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
