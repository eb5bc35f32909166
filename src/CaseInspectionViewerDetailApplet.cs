using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.AccessControl;

using Welririx.Core.Business;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;


using Welririx.CDR.CodeEnforcement;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	/// Summary description for CaseInspectionViewerDetailApplet.
	/// </summary>
  public class CaseInspectionViewerDetailApplet : Welririx.UI.Web.InfoViewerApplet 
  {
		/// <summary>
		/// This key both names the viewer in InitInfoViewer and stores the loaded detail in
		/// CompList; every CompList.GetByID lookup below depends on it matching.
		/// </summary>
		const string m_DETAIL_ID = "InspectionDetail";
		const string m_NAVBARID = "nbDetail";
		/// <summary>
		/// These two IDs must match the save buttons on the page, or the access-based disabling
		/// does nothing visible.
		/// </summary>
		const string m_SAVEBUTTONID = "btSaveOnNavBar";
		const string NavBarSaveNCloseButton = "btnSaveClose";

    #region Class Methods
    /// <summary>
		/// Constructor
    /// </summary>
		public CaseInspectionViewerDetailApplet ()
		{
		}

    protected string SessionPopupSource
    {
      // The key includes the instance ID, so each open viewer keeps its own popup source entry in
      // the session.
      get { return this.VContext.InstanceId + "_SOURCE"; }
    }

    /// <summary>
    /// Manages session elements when applet performs a call back.
    /// Livecycle method: at init start and after action, before IDO list rule, render  is performed. 
    /// </summary>
    /// <returns></returns>
    protected override Result RetrieveStateSettings()
    {
      return base.RetrieveStateSettings();
    }

    /// <summary>
    /// Manages session elements when applet performs a call back.
    /// Livecycle method: after action is performed and after load rule and after render method are performed. 
    /// </summary>
    /// <param name="final"></param>
    protected override void SaveStateSettings(bool final)
    {
      base.SaveStateSettings(final);
    }

    /// <summary>
    /// Perform the cleanup of session elements tracked for manage state. 
    /// </summary>
    protected override void CleanUpStateSettings()
    {
      base.CleanUpStateSettings();

      if (SessionPopupSource != null)
      {
        // This drops the source ID that the Previous and Next handlers store, so it does not
        // outlive the viewer.
        base.VContext.Session.Remove(SessionPopupSource);
      }
    }

    /// <summary>
    /// Disables or enables a save button
    /// </summary>
    /// <param name="Disable"></param>
    /// <returns></returns>
    Result DisableSaveButton(bool Disable)
		{
			Result res = Result.Success;

      // Both save buttons are always set to the same state, so save and save-and-close never
      // differ in availability.
      res += Page.AddCommand(new CmdSetInternalButtonDisabled(m_SAVEBUTTONID, Disable));
      res += Page.AddCommand(new CmdSetInternalButtonDisabled(NavBarSaveNCloseButton, Disable));
      return res;
		}

    /// <summary>
    /// This searches depth first and includes the control itself. It returns the first
    /// NavigationBar it finds, or null if there is none.
    /// </summary>
    NavigationBar findNavBar(Control cont)
    {
      if (cont is NavigationBar)
      {
        return cont as NavigationBar;
      }
      if (cont.HasControls())
      {
        for (int i = 0; i < cont.Controls.Count; i++)
        {
          NavigationBar navBar = findNavBar(cont.Controls[i]);
          if (navBar != null)
          {
            return navBar;
          }

        }
      }
      return null;
		}
    #endregion

    #region Workflow
    /// <summary>
		/// Initializes the applet.
		/// Performs the state management too since this applet requires initialization of bd items.
		/// </summary>
		/// <param name="vals"></param>
		/// <returns></returns>
    public override Result InitView(object vals)
    {
			Result res = Result.Success;
			
			//initialize the bd items. This sets the correct values for generating dcns.
			InitInfoViewer(vals, m_DETAIL_ID);
				
			//Open the detail page.
			try
			{
				Welririx.CDR.CodeEnforcement.IInspectionDetail detail = (Welririx.CDR.CodeEnforcement.IInspectionDetail) NewComponent("Welririx.CDR.CodeEnforcement.InspectionDetail");
				
				if (detail != null)
				{
					// vals must be the text of an integer key. A bad or missing value throws, the
					// catch shows an error box, and res is returned unchanged.
					detail.InspDetailKey = int.Parse(vals.ToString());
					
					res = detail.LoadByKey();
					if (res.IsSuccess)
					{
						// The detail is registered and the window opened only after a successful
						// load, so later rules can expect a loaded detail under m_DETAIL_ID.
						CompList.Add(detail, m_DETAIL_ID);
						OpenWindow(PagePath + "/CaseInspectionViewerDetail.aspx", 685, 536);
					}
				}
			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}
			return res;
		}
    #endregion

    #region Rules
    protected override Result InitialLoad()
    {
      Result res = Result.Success;
      try
      {
        Welririx.CDR.CodeEnforcement.IInspectionDetail detail = (Welririx.CDR.CodeEnforcement.IInspectionDetail)CompList.GetByID(m_DETAIL_ID);
        // The save buttons stay enabled only if the user has Update access to this detail. If this
        // throws, the error is shown and the base load still runs.
        res += DisableSaveButton(!HasAccess("Update", detail));
      }
      catch (Exception e)
      {
        OpenErrorBox(e);
      }

      res += base.InitialLoad();
      return res;

    }
    /// <summary>
    /// Manages viewer pages
    /// </summary>
    /// <param name="val"></param>
    /// <param name="windowClosed"></param>
    /// <returns></returns>
    public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
    {
      Result res = Result.Success;

      Welririx.CDR.CodeEnforcement.IInspectionDetail detail = (Welririx.CDR.CodeEnforcement.IInspectionDetail)CompList.GetByID(m_DETAIL_ID);
      if (detail != null)
      {
        // A non-empty val means another record is requested. The agency children of the current
        // detail are removed before the base class moves.
        if (val != null && val.ToString().Length > 0)
        {
          res += detail.RemoveAgencyChildren();
        }
        // The source ID is kept in the session only while the base navigation runs, and it is
        // removed afterwards whatever the result.
        VContext.Session[SessionPopupSource] = VContext.SourceID;
        res += base.InfoPreviousButtonClicked(val, windowClosed);
        if (val != null && val.ToString().Length > 0 && res.IsSuccess)
        {
          // These run only after a successful move: the tab, the comment visibility and the save
          // buttons are rebuilt for the newly shown record.
          Rule_swpDetails();
          OnSelectComments();
          res += DisableSaveButton(!HasAccess("Update", detail));
        }
      }

      if (SessionPopupSource != null)
      {
        VContext.Session.Remove(SessionPopupSource);
      }// end if sessionname !=null
      return res;
    }
    /// <summary>
    /// Manages viewer pages
    /// </summary>
    /// <param name="val"></param>
    /// <param name="windowClosed"></param>
    /// <returns></returns>
    public override Result InfoNextButtonClicked(object val, bool windowClosed)
    {
      Result res = Result.Success;
      Welririx.CDR.CodeEnforcement.IInspectionDetail detail = (Welririx.CDR.CodeEnforcement.IInspectionDetail)CompList.GetByID(m_DETAIL_ID);
      if (detail != null)
      {
        if (val != null && val.ToString().Length > 0)
        {
          res += detail.RemoveAgencyChildren();
        }
        VContext.Session[SessionPopupSource] = VContext.SourceID;
        res += base.InfoNextButtonClicked(val, windowClosed);
        if (val != null && val.ToString().Length > 0 && res.IsSuccess)
        {
          Rule_swpDetails();
          OnSelectComments();
          res += DisableSaveButton(!HasAccess("Update", detail));
        }
      }

      if (SessionPopupSource != null)
      {
        VContext.Session.Remove(SessionPopupSource);
      }// end if sessionname !=null
      return res;
    }

    /// <summary>
    ///  Verify access for inspection detail
    /// </summary>
    /// <param name="UpdateView"></param>
    /// <param name="dtl"></param>
    /// <returns></returns>
    public bool HasAccess(string UpdateView, Welririx.CDR.CodeEnforcement.IInspectionDetail dtl)
    {
      // Access needs both checks: the detail type's own access path, ending in UpdateView, and the
      // fixed status path ending in the case status code.
      bool bAccess = false;
      IList<string> accessPath;
      IList<string> toCheck = new List<string> ();
      toCheck.Add("CDR");
			toCheck.Add("Code Enforcement");
			toCheck.Add("Status Codes");
      toCheck.Add("Inspection");
      toCheck.Add("Inspection Detail");
      toCheck.Add(UpdateView);
      toCheck.Add("Status");
      // dtl must have its inspection, case and case status loaded, or this line throws.
      toCheck.Add(dtl.Inspection.Case.CaseInfoStatus.Code);
      Result res = CurrentUser.GetAccessPath(dtl.InspectionDetailType.AccessItem.AccessId, out accessPath);
      if (res.IsSuccess)
      {
        // The last element of the type's path is swapped for the requested right. For example, a
        // path of ["A","B","View"] with "Update" becomes ["A","B","Update"]. The path must not be
        // empty.
        accessPath.RemoveAt(accessPath.Count - 1);
        accessPath.Add(UpdateView);
        if (CurrentUser.HasAccess(accessPath) && CurrentUser.HasAccess(toCheck))
        {
          bAccess = true;
        }
      }
      else
      {
        // If the path cannot be read, the user is told and access is denied.
        OpenMessageBox("There was a problem getting the access id from the inspection detail type. " + res.Description);
      }
			return bAccess;

    }
    /// <summary>
    /// Create tab page and add page extension
    /// </summary>
    /// <returns></returns>
    public Result Rule_swpDetails()
    {
      Result res = Result.Success;
      string DetailsId = "tbDetail";
      //create tabpage
      res += FillTab(GetDecoratedName("tpViewerDetail"), DetailsId, PagePath + "/CaseInspectionViewerDetailsTab.ascx");

      if (res.IsSuccess)
      {
        Welririx.CDR.CodeEnforcement.IInspectionDetail detail = (Welririx.CDR.CodeEnforcement.IInspectionDetail)CompList.GetByID(m_DETAIL_ID);

        // A detail type with an empty ClassName gets the details tab but no page extensions.
        if (detail.InspectionDetailType.ClassName.Length > 0)
        {
          AgencyPageExtensionColl PageExtensions;
          ArrayList classNames = new ArrayList();
          classNames.Add(detail.InspectionDetailType.ClassName);
          if (HasAccess("View", detail))
          {
            // This assignment replaces the FillTab result held in res.
            res = ServerApplication.GetPageExtensionCollection(classNames, out PageExtensions);
            if (PageExtensions != null)
            {
              Control crtls = FindControl("UserControlUcc");
              if (crtls != null)
              {
                UserControlContainer ucc = crtls as UserControlContainer;

                // The container is given this applet's instance ID and moniker before the
                // extensions are added into it.
                ucc.AppletId = VContext.InstanceId;
                ucc.AppletMoniker = "Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailApplet";
                res += ServerControlUtils.AddPageExtensionCollection(PageExtensions, "CaseInspectionViewerDetail.aspx", crtls);
              }
            }
          }//END IF has access to view
        }

      }
      return res;
    }
    /// <summary>
    /// Create tab page
    /// </summary>
    /// <returns></returns>
    public Result Rule_swpComments()
    {
      Result res = Result.Success;

      string CommentsId = "tbComment";
      //create tabpage
      res += FillTab(GetDecoratedName("tpViewerDetail"), CommentsId, PagePath + "/CaseInspectionViewerDetailCommentsTab.ascx");
      return res;
    }
    /// <summary>
    /// Control visibility 
    /// </summary>
    /// <returns></returns>
    public Result OnSelectComments()
    {
      Result res = Result.Success;

      Welririx.CDR.CodeEnforcement.IInspectionDetail detail = (Welririx.CDR.CodeEnforcement.IInspectionDetail)CompList.GetByID(m_DETAIL_ID);
      HTMLComments comments = FindControl("hcComments") as HTMLComments;
      if (comments != null)
      {
        // Comments are shown only to users with View access to the current detail.
        comments.Visible = HasAccess("View", detail);
      }
      else
      {
        string ctrlname = GetDecoratedName("hcComments");
        if (ctrlname != null)
        {
          res += SetControlAttribute(ctrlname, "visible", HasAccess("View", detail));
        }
        else
        {
          // If neither the control nor its decorated name exists yet, the comments tab is built
          // and the method runs again to set visibility on the new control.
          Rule_swpComments();
          OnSelectComments();
        }
      }
      return res;
    }

    /// <summary>
    /// Saves and closes the current form
    /// </summary>
    /// <returns></returns>
    public Result OnClickSaveAndClose()
    {
      Result res = Result.Success;
      // This literal must equal the one OnSave compares against; it is the only argument that
      // closes the view.
      res += OnSave(new object[] { "Save&Close" });
      return res;
    }

    /// <summary>
    /// Saves the current form and data if rule parameter is given
    /// </summary>
    /// <param name="objValues"></param>
    /// <returns></returns>
    public Result OnSave(params object[] objValues)
		{
			Result res = Result.Success;
			if (ValidatePageControls())
			{
				Welririx.CDR.CodeEnforcement.IInspectionDetail detail = (Welririx.CDR.CodeEnforcement.IInspectionDetail)CompList.GetByID(m_DETAIL_ID);
				if (detail != null)
				{
					string arg = Welririx.Core.Business.NullDefault.StringDefault;
					if (objValues != null && objValues.Length >= 1)
					{
            arg = Converter.CastToString(objValues[0]);
          }
          //custom save begins
          res = detail.UpdateInspectionDetail();
          if (res.IsSuccess)
          {
            res = DefaultSaveRule();
          }
          //custom save ends
          if (res.IsSuccess && arg.Equals("Save&Close"))
          { 
            // The modal view closes only after a fully successful save.
            res += CloseModalView();
          }
        }
        if (!res.IsSuccess)
        {
          // One message covers a failure of the detail update, the default save rule or the close.
          OpenMessageBox("Save Failed");
        }
			}
			return res;
		}
    #endregion
  }
}
