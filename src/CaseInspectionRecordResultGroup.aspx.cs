/*
 * Declares protected fields for the page's edit boxes, swap container, group box and navigation
 * bar, and attaches an empty Load handler during initialization. No code here reads or sets these
 * fields.
 */
using System;
using Welririx.UI.Web.Controls;
using Welririx.Core;

namespace Welririx.CDR.CodeEnforcement
{
    public class CaseInspectionRecordResultGroup : Page
    {
        protected Welririx.UI.Web.Controls.EditBox ebInspBy;
        protected Welririx.UI.Web.Controls.EditBox ebInspStartedDate;
        protected Welririx.UI.Web.Controls.EditBox ebInspComplDate;
        protected Welririx.UI.Web.Controls.EditBox ebInspResult;
        protected Welririx.UI.Web.Controls.EditBox ebInspResultDate;
        protected Welririx.UI.Web.Controls.EditBox ebInspHrs;
        protected Welririx.UI.Web.Controls.EditBox ebInspOdometerStart;
        protected Welririx.UI.Web.Controls.EditBox ebInspOdometerStop;
        protected Welririx.UI.Web.Controls.UserControlContainer uccSwap;
        protected Welririx.UI.Web.Controls.GroupBox gbMain;
        protected Welririx.UI.Web.Controls.NavigationBar nbInspectionResults;
        protected Welririx.UI.Web.Controls.EditBox ebSameTripInspNo;
        /// <summary>
        /// This runs on Load but has an empty body, so the page adds no load-time behavior of its
        /// own.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
        }
        protected override void OnInit(EventArgs e)
        {
            // The Load handler is attached here, before base initialization runs.
            this.InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
