/*
 * Page class whose Page_Load does nothing, so it adds no behaviour of its own to the base Welririx
 * page.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;


namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	/// Summary description for CaseUpdateCodeViolationStatus.
	/// </summary>
	public class CaseUpdateCodeViolationStatus : Welririx.UI.Web.Controls.Page
	{

        protected void Page_Load(object sender, System.EventArgs e)
		{
        }
    }
}
