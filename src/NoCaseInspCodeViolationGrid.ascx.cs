/*
 * Code-behind for an abstract user control with a single label. OnInit wires an empty Page_Load
 * handler to Load and then runs the base OnInit, so the control adds no behaviour of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.CodeEnforcement
{
    public abstract class NoCaseInspCodeViolationGrid : System.Web.UI.UserControl
    {
        protected Label Label1;

        private void Page_Load(object sender, EventArgs e)
        {

        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
