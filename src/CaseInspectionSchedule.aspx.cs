using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.Core;

namespace Welririx.CDR.CodeEnforcement
{
	// form which collects paramters for the case inspection applet.
	public class CaseInspectionSchedule : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// ASP.NET fills these protected fields from markup controls whose IDs match the field
		/// names, so renaming a field without renaming its control leaves the field null.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebCallDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebScheduledDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebTimePreference;
		protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
		protected Welririx.UI.Web.Controls.HTMLComments hcComments;
		protected Welririx.UI.Web.Controls.GroupBox Groupbox2;
		protected Welririx.UI.Web.Controls.GroupBox Groupbox5;
		protected Welririx.UI.Web.Controls.NavigationBar nbCaseInspSchedule;
		protected Welririx.UI.Web.Controls.CheckBox cbCallDate;
		protected Welririx.UI.Web.Controls.CheckBox cbScheduleDate;
		protected Welririx.UI.Web.Controls.CheckBox cbTimePref;
		protected Welririx.UI.Web.Controls.CheckBox cbAssignedTo;
		protected Welririx.UI.Web.Controls.CheckBox cbComments;
		protected Welririx.UI.Web.Controls.GroupBox Groupbox1;


		/// <summary>
		/// Wired to Load by InitializeComponent and currently does nothing.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first so Page_Load is attached before the Init event is
			// raised, well ahead of Load.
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
