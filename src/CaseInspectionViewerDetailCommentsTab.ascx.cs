using System;

using Welririx.CDR.CodeEnforcement;


using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	/// Summary description for CaseInspectionViewerDetailCommentsTab 
	/// </summary>
	public class CaseInspectionViewerDetailCommentsTab : System.Web.UI.UserControl
	{


		#region Class Methods

        /// <summary>
        /// Page Load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(System.Object sender, System.EventArgs e)
        {
        }

		#endregion
	}
}
