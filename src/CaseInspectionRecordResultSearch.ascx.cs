/*
 * Code-behind for a user control that declares the server controls of an inspection search layout:
 * buttons, a search-criteria group box, a navigation bar, an inspector edit box, a grid with a
 * column and a search grid layout. It adds no behavior beyond an empty Load handler that is
 * attached during initialization.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.CodeEnforcement
{
	public abstract class CaseInspectionRecordResultSearch : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		protected Welririx.UI.Web.Controls.Button button4;
		protected Welririx.UI.Web.Controls.Button button5;
		protected Welririx.UI.Web.Controls.GroupBox gbSearchCriteria;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.EditBox ebInspector;
		protected Welririx.UI.Web.Controls.GridColumn gcInspTypeNo;
		protected Welririx.UI.Web.Controls.Grid gCaseInspections;
		protected Welririx.UI.Web.Controls.SearchGridLayout RG;
		protected Welririx.UI.Web.Controls.Button button1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
		{
			// The Load handler is attached here, before base.OnInit runs, so Page_Load is already
			// subscribed when the Load event later fires.
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
