/*
 * Code-behind for a user control that only declares an inspection details grid with two columns.
 * It adds no logic: OnInit wires an empty Page_Load to Load before base initialisation.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.CDR.CodeEnforcement
{
    public class InspectionViewerDetails : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.GridColumn gcKey;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
        /// <summary>
        /// ASP.NET binds these protected fields to the controls with matching IDs in the markup.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gridInspectionDetails;

        private void Page_Load(object sender, EventArgs e)
        {

        }

        override protected void OnInit(EventArgs e)
        {
            // The handler is wired before base.OnInit so that it is in place before the Load event
            // fires.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
