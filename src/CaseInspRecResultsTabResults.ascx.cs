using System;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	///		Summary description for CaseInspRecResultsTabResults.
	/// </summary>
	public abstract class CaseInspRecResultsTabResults : System.Web.UI.UserControl
	{
		/// <summary>
		/// These fields are bound by ID to controls in the user control markup. A field whose name
		/// does not match a control's ID stays null.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebInspectionResult;
		protected Welririx.UI.Web.Controls.EditBox ebSameTripInspNo;
		protected Welririx.UI.Web.Controls.EditBox ebOdometerStop;
		protected Welririx.UI.Web.Controls.EditBox ebOdometerStart;
		protected Welririx.UI.Web.Controls.EditBox ebInspectionStartedDate;
		protected Welririx.UI.Web.Controls.EditBox ebInspectionComplDate;
		protected Welririx.UI.Web.Controls.EditBox ebInspBy;
		protected Welririx.UI.Web.Controls.EditBox ebInspHrs;
		protected Welririx.UI.Web.Controls.EditBox ebInspectionResultDate;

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
			// InitializeComponent runs before base.OnInit so the Page_Load handler is attached
			// before the Load event fires. Page_Load itself does nothing, so any setup for these
			// fields happens elsewhere.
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
