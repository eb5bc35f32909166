/*
 * Code-behind for the case inspection search control. It only declares the controls from its
 * markup: edit boxes and date ranges for search criteria, a result grid with its columns,
 * navigation and menu commands, a map drawer and a layout control. The class is abstract and
 * contains no search logic; OnInit only wires an empty Page_Load handler to Load before calling
 * the base.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;

using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	/// Summary description for SearchCaseInspections.
	/// </summary>
	///
	///
	public abstract class SearchCaseInspections : UserControl
	{
        /// <summary>
        /// ASP.NET binds each protected field to the markup control with the same ID, so renaming a
        /// field requires renaming the control too.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebApplType;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn5;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn10;
        protected Welririx.UI.Web.Controls.EditBox ebInspBy;
        protected Welririx.UI.Web.Controls.EditBox ebInspType;
        protected Welririx.UI.Web.Controls.GridColumn gcInspApplKey;
        protected Welririx.UI.Web.Controls.GroupBox gbSearchCriteria;
        protected Welririx.UI.Web.Controls.EditBox ebApplName;
        protected Welririx.UI.Web.Controls.EditBox ebResult;
        protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
        /// <summary>
        /// Each search range covers one date field of an inspection: call, scheduled, started and
        /// completed.
        /// </summary>
        protected Welririx.UI.Web.Controls.SearchRange srCallDate;
        protected Welririx.UI.Web.Controls.SearchRange srScheduledDate;
        protected Welririx.UI.Web.Controls.SearchRange srStartedDate;
        protected Welririx.UI.Web.Controls.SearchRange srCompletedDate;
        protected Welririx.UI.Web.Controls.EditBox ebApNumber;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.MenuCommand mcDeleteInspection;
        protected Welririx.UI.Web.Controls.NavigationBar nbSearchCaseInsp;
        /// <summary>
        /// Result grid; gcInspApplKey and the numbered grid columns are its declared columns.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gCaseInspections;
        protected Welririx.UI.Web.Controls.EditBox ebInspNo;
        protected Welririx.UI.Web.Controls.MapDrawer MapDrawer1;
        protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer2;
        protected Welririx.UI.Web.Controls.Label lblAddress;
        protected Welririx.UI.Web.Controls.SearchGridLayout RG;
        /// <summary>
        /// Checkbox criterion that limits the search to inspections without a recorded result, as
        /// its name suggests.
        /// </summary>
        protected Welririx.UI.Web.Controls.CheckBox cbNoResultRecorded;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn6;

        private void Page_Load(object sender, System.EventArgs e)
        {}

        override protected void OnInit(EventArgs e)
        {
            // InitializeComponent runs before base.OnInit so that the Load handler is attached in
            // time.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
	}
}
