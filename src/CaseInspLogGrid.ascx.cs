using System;
using System.ComponentModel;

using Welririx.UI.Web.Controls;

using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	/// Summary description for CaseInspLogGrid
	/// </summary>
	public abstract class CaseInspLogGrid : System.Web.UI.UserControl
  {
    #region Server Controls
    /// <summary>
    /// Both fields are bound by ID to controls in the user control markup. The applet finds the
    /// grid by the ID gEventLog, so that ID must not change.
    /// </summary>
    protected Welririx.UI.Web.Controls.GridColumn gdTotalTime;
		protected Welririx.UI.Web.Controls.Grid gEventLog;
    #endregion

    #region Class methods
    private void Page_Load(object sender, System.EventArgs e)
		{
		}
	
    #region Web Form Designer generated code
		/// <summary>
    /// Overrided to add the event handler
		/// </summary>
		/// <param name="e"></param>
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
    #endregion
    #endregion
	}
}
