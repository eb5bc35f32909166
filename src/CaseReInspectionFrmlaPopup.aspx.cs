using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	///		Summary description for CaseReInspectionFrmlaPopup.
	/// </summary>
	public class CaseReInspectionFrmlaPopup : Page
	{
		protected Welririx.UI.Web.Controls.GridColumn intName;
		protected Welririx.UI.Web.Controls.NavigationBar PageNavBar;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		protected Welririx.UI.Web.Controls.Grid CalcGrid;

		/// <summary>
		/// Gets the selection grid.
		/// </summary>
		public Welririx.UI.Web.Controls.Grid SelectionGrid
		{
			// Exposes CalcGrid so the popup applet can fill it and set its key column and access
			// IDs without knowing the control's ID.
			get
			{
				return CalcGrid;	
			}
		}

		/// <summary>
		/// This is overridden by Welririx generated framework code
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> Instance containing the event data.</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The Load handler is attached before base.OnInit so that Page_Load is wired when the page
		/// loads.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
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
	}
}
