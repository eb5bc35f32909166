/*
 * Opens an 800 by 600 window for recording a new status on a violated code and returns the entered
 * values to the calling applet. SetDefaultValues registers a new ViolatedCode component under the
 * "ViolatedCode" id. On save, the status code, status time and comments are read back from that
 * component.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;


namespace Welririx.CDR.CodeEnforcement
{
	public class CaseUpdateCodeViolationStatusApplet: Welririx.UI.Web.ChildVisualApplet 
	{

		private const string m_CASECODEVIOLATIONInfo="ViolatedCode";
		private const string m_UPDATEStatusPage =@"/CaseUpdateCodeViolationStatus.aspx";
		private const int m_PageWidth = 800;
		private const int m_PageHeight = 600;

		/// <summary>
		/// Session key scoped to this applet instance. CleanUpStateSettings removes its entry
		/// during cleanup.
		/// </summary>
		protected string SessionPopupSource
		{
			get { return this.VContext.InstanceId + "_SOURCE"; }
		}


	    protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
            this.VContext.Session.Remove(this.SessionPopupSource);
		}

		protected override Welririx.Core.Result SetDefaultValues()
		{

			Result oResult =Result.Success;
			oResult+= base.SetDefaultValues();

			if (oResult.IsSuccess == true)
			{
                IViolatedCode oComponent = (IViolatedCode)ServerApplication.NewComponent(@"Welririx.CDR.CodeEnforcement.ViolatedCode",null,this.CurrentUser);

				if(oComponent != null)
					this.CompList.Add(oComponent, m_CASECODEVIOLATIONInfo);


			}

            return oResult;
		}


		protected override Welririx.Core.Result InitialLoad()
		{
			Result oResult =Result.Success;
			oResult += base.InitialLoad();
			return oResult;
		}


		public override Welririx.Core.Result InitView()
		{
			Result oResult =Result.Success;
			try
			{
			    oResult=OpenWindow(this.PagePath+ m_UPDATEStatusPage, m_PageWidth, m_PageHeight);

			}
			catch(Exception exp)
			{
				OpenErrorBox(exp);
			}
			return oResult;
		}


		/// <summary>
		/// The view is closed only when page validation passes and the component is found, and it
		/// returns the status code, status date-time and comments, in that order. Otherwise Success
		/// is returned and the view is not closed.
		/// </summary>
		public Result OnClickSaveUpdateStatus()
		{
			Result oResult =Result.Success;


			if (this.ValidatePageControls()== true)
			{

                IViolatedCode oComponent = (IViolatedCode)CompList.GetByID(m_CASECODEVIOLATIONInfo);

				if(oComponent != null)
				{
                    DateTime dtAssessedDate= oComponent.StatusDateTime;
					string sStatus = oComponent.ViolationStatus.Code;
					string sComments= oComponent.Comments;

                    object[] retValues = new object[] { sStatus,dtAssessedDate,sComments };
					oResult += CloseView(retValues);
				}
           }
			return oResult;
		}





	}
}
