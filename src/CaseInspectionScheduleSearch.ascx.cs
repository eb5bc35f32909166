#region using statements 

using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls; 
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Events;
using Welririx.Search; //for search applet and layout 
using Welririx.UI.Web.Controls;
using Welririx.Resources;
using Welririx.CDR;
#endregion

namespace Welririx.CDR.CodeEnforcement
{
    /// <summary>
    /// User Control, CaseInspectionScheduleSearch.ascx.cs serves to implement a
    /// generic user interface text to code behind pattern.  It can be used to populate 
    /// user interface form templates inherited from the class or as a guide for 
    /// creating a new UI form template.
    /// </summary>
    public abstract class CaseInspectionScheduleSearch : System.Web.UI.UserControl
    {
		
		/*
			Begin variable definitions area 
			------------------------------
			[form specific variable definitons, declarations]

			Use these variables to declare other variable.
			This area to be inserted after generation or automated template default settings
		*/ 
			protected Welririx.UI.Web.Controls.EditBox ebApplType;
	        /// <summary>
	        /// These protected fields, like ebApplType above, are bound by ASP.NET to the controls
	        /// with the same IDs in the .ascx markup. A field whose name matches no control ID
	        /// stays null, so a field and its control ID have to be renamed together.
	        /// </summary>
	        protected Welririx.UI.Web.Controls.EditBox ebPriority;
	        protected Welririx.UI.Web.Controls.GroupBox gbAPSearchCriteria;
	        protected Welririx.UI.Web.Controls.EditBox ebApNumber;
	        protected Welririx.UI.Web.Controls.GroupBox gbInspSearchCriteria;
	        protected Welririx.UI.Web.Controls.EditBox ebInspType;
	        protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
	        protected Welririx.UI.Web.Controls.SearchRange srScheduleDate;
	        protected Welririx.UI.Web.Controls.CheckBox cbUnscheduledOnly;
	        protected Welririx.UI.Web.Controls.CheckBox cbUnassignedOnly;
	        protected Welririx.UI.Web.Controls.EditBox ebSupervisor;
	        protected Welririx.UI.Web.Controls.EditBox ebAddrArea;
	        protected Welririx.UI.Web.Controls.NavigationBar nbSearchCaseAppl;
	        protected Welririx.UI.Web.Controls.Grid gCaseInspections;
	        protected Welririx.UI.Web.Controls.MapDrawer MapDrawer1;
	        protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer2;
	        protected Welririx.UI.Web.Controls.Label lblAddress;
	        protected Welririx.UI.Web.Controls.Button button2;
	        protected Welririx.UI.Web.Controls.SearchGridLayout RG;
	        protected Welririx.UI.Web.Controls.Button button1;
		/*  End variable definitions.  Insert before. 
			-------------------------  
		*/

        //------------------------------------------------------------------------------------------------------ 
        private void Page_Load(object sender, System.EventArgs e)
        { 
            //------------------------------------------------------------------------------------------------------
			 
			
        }
        //------------------------------------------------------------------------------------------------------
        protected override void OnInit(EventArgs e)
        {
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so that Page_Load is attached to Load;
			// Page_Load is empty, so nothing runs on load.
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
