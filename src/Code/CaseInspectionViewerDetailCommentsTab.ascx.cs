using System;
using Welririx.Core.Exceptions.ApplicationExceptions;

using Welririx.CDR.UI.Web;
using Welririx.CDR.UI.Web.Controls;
using Welririx.CDR.CodeEnforcement;


using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Config;
using Welririx.Core.Exceptions;
using Welririx.Core.Exceptions.ExceptionLogger;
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
