/*
 * Drives a viewer page for a single code enforcement inspection. It keeps the inspection in
 * CompList under the "Inspection" id and a template setup record under "TemplateSetup", opens the
 * viewer window, and loads tab contents as the user moves between tabs. Nearly every tab, grid,
 * link and edit box is gated by two access checks: one under the case type and inspection type,
 * and one under the case's current status code. Fields are further gated by constraint records
 * tied to the case's process state. Per-instance flags sit in applet state values and a session
 * slot keyed by the instance id; InitView, InitialLoad, next/previous navigation and the popup
 * callbacks write and read them, and CleanUpStateSettings removes them all.
 */
using System;
using System.Collections;
using System.Security;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CDR;
using Welririx.Property;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;


namespace Welririx.CDR.CodeEnforcement
{
    /// <summary>
    /// Info viewer applet whose main record is an IInspection fetched from CompList by m_INSP; many
    /// handlers look it up and skip their work when it is absent.
    /// </summary>
    public class CaseInspectionViewerApplet : Welririx.UI.Web.InfoViewerApplet
	{
		/// <summary>
		/// CompList id of the loaded inspection; the same text is also used as the "Inspection"
		/// segment of the access path arrays built throughout this class.
		/// </summary>
		private const string m_INSP = "Inspection";
		/// <summary>
		/// CompList id of the template setup record that SetDefaultValues loads; both
		/// window-opening InitView paths open the window only when this entry is present.
		/// </summary>
		private const string m_TMPL = "TemplateSetup";
		/// <summary>
		/// Moniker of the child applet opened by OnAddInspectionDetail, whose close event is
		/// handled by OnInspectionDetailPopupClosed.
		/// </summary>
		private const string InspectionDetailsPopupAppletMoniker = "Welririx.CDR.CodeEnforcement.CaseInspectionDetailsPopupApplet";
	    /// <summary>
	    /// Moniker used to create inspection detail components, both when deleting grid rows and
	    /// when adding a detail chosen in the popup.
	    /// </summary>
	    private const string InspectionDetailMoniker = "Welririx.CDR.CodeEnforcement.InspectionDetail";
		/// <summary>
		/// Server license name that HasAsset requires the current user to have purchased before
		/// asset fields are shown.
		/// </summary>
		private const string m_Asset = "Asset Management";
        /// <summary>
        /// Localized resource key for the message OnRecordResult shows when no history rows are
        /// selected.
        /// </summary>
        private const string NoSelectedInspectionsLocalizedKey = "NoSelectedInspections";
        /// <summary>
        /// Substring used to locate the history grid's state among the control values, so decorated
        /// prefixes on the grid id do not matter.
        /// </summary>
        private const string HistoryGridKey = "historyGrid";
		/// <summary>
		/// Session key unique to this applet instance, for example instance id "A1" gives
		/// "A1_SOURCE"; popup launchers store the launching control's id here and PopupClosed reads
		/// it back to know where to write the result.
		/// </summary>
		protected string SessionPopupSource
		{
			get { return VContext.InstanceId +  "_SOURCE";}
		}

		/// <summary>
		/// Lazily computed and cached in applet state. It is true only when the code enforcement
		/// template setup has ShowAsset set and the user holds the asset license;
		/// CleanUpStateSettings clears the cache so the next load recomputes it.
		/// </summary>
		protected bool HasAsset
		{
			get
			{
				// A null state value means the flag has not been computed or set for this instance
				// yet.
				if (GetStateValue("HasAsset") == null)
				{
					// Uses a fresh component rather than the CompList entry, so the flag can be
					// computed before SetDefaultValues has added the template to CompList.
					ITemplateSetup comTemp = NewComponent<ITemplateSetup>();
					comTemp.CDRProductFamily = CDRProductFamily.CodeEnforcement;
					comTemp.LoadByKey();
					bool hasasset = comTemp.ShowAsset && CurrentUser.HasPurchasedServerLicense(m_Asset);

					SaveStateValue("HasAsset",hasasset);
					return hasasset;
				}

				return (bool) GetStateValue("HasAsset");
			}
			set
			{
				SaveStateValue("HasAsset",value);
			}
		}

		/// <summary>
		/// Holds "caseType/inspectionType", written by SetAccessFromInspectionType and by the
		/// next/previous handlers; BaseAccessPath splits it on '/'.
		/// </summary>
		protected string CurrentInspType
		{
			get { return (string)GetStateValue("CurrentInspType");}
			set { SaveStateValue("CurrentInspType", value);}
		}

		public string AccessType
		{
			get { return "InspectionViewer"; }
		}
		/// <summary>
		/// Builds the access path prefix for the current inspection type, or returns null when
		/// CurrentInspType is unset. For example "Nuisance/Initial" yields "CDR/Code
		/// Enforcement/Case Types/Nuisance/Inspection/Initial/View Inspection/".
		/// </summary>
		public string BaseAccessPath
		{
			get
			{
				if (CurrentInspType!= null)
				{
					// Only the first two '/'-separated parts are used: part 0 is the case type and
					// part 1 is the inspection type.
					string ct = CurrentInspType.Split('/')[0];
					string it = CurrentInspType.Split('/')[1];
					return @"CDR/Code Enforcement/Case Types/" + ct + "/Inspection/" + it + "/View Inspection/";
				}
                return null;
			}
		}
		protected override string PageUrl
		{
			get { return PagePath + "/CaseInspectionViewer.aspx"; }
		}

		/// <summary>
		/// Lets the base class start editing only when the user holds Update under both the
		/// case-type/inspection-type path and the status-code path for the case's current status.
		/// Otherwise a localized message box is shown and base editing is never reached. The
		/// inspection must already be in CompList with its case, case type, inspection type and
		/// status populated.
		/// </summary>
		public override Result InfoEditButtonClicked(string editID)
		{
			Result ret = Result.Success;
			IInspection comp = (IInspection)CompList.GetByID(m_INSP);
			bool edAccess = true;
			// Example path: CDR / Code Enforcement / Case Types / <case type> / Inspection /
			// <inspection type code> / View Inspection / Update.
			string[] edArray = {"CDR", "Code Enforcement", "Case Types", comp.Case.CaseType.CaseType, m_INSP, comp.InspectionType.Code, "View Inspection", "Update"};
			// The status path ends with the case status code, so the same user may edit an
			// inspection in one case status and be refused in another.
			string[] statusArray = { "CDR", "Code Enforcement", "Status Codes", m_INSP, "View Inspection", "Update", "Status", comp.Case.CaseInfoStatus.Code };
			edAccess = CurrentUser.HasAccess(edArray) && CurrentUser.HasAccess(statusArray);
			if (edAccess)
			{
				ret = base.InfoEditButtonClicked(editID);
			}
			else
			{
				ret = OpenMessageBox(LoadLocalString("NoEditAccess"));
			}

			return ret;
		}

		/// <summary>
		/// First load of the viewer page. A flag is raised so the InitialLoad(string) overload,
		/// when reached during base loading, skips its tab-swap access step. Tab and button access
		/// is applied before base loading. When the viewer was opened from the status grid, the
		/// next/previous buttons are hidden. Finally the inspection and site tab pages bound to
		/// this applet get their content loaded.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result ret = Result.Success;
			// Read by InitialLoad(string) to tell whether it runs inside this method.
			SaveStateValue("InOriginalInitialLoad",true);
			// Runs before base.InitialLoad, so CurrentInspType and the queued tab and
			// action-button commands come from the inspection already placed in CompList by
			// InitView.
			ret += SetAccessFromInspectionType();
			ret += base.InitialLoad();
			if (ret.IsSuccess)
			{
                // IsCheckStatusGrid is set by InitView(int) when the source control id contains
                // "gInspStatus". It is a one-shot flag, cleared here after use.
                if (GetStateValue("IsCheckStatusGrid") != null)
                {
					if ((bool) GetStateValue("IsCheckStatusGrid"))
					{
						// The buttons may not exist on the page, so each lookup is null-checked
						// before hiding.
						Button btNext = (Button)FindControl("btNext");
						Button btPrevious = (Button)FindControl("btPrevious");
						if (btNext != null) 
							btNext.Visible = false;
						if (btPrevious != null) 
							btPrevious.Visible = false;
					}
                    ClearStateValue("IsCheckStatusGrid");
                }
			}
			if (ret.HasFailed)
			{
				return ret;
			}
			// The hosting page is expected to be a CaseInspectionViewer containing a tpCaseInfo
			// tab pane.
			CaseInspectionViewer ct = VContext.Page as CaseInspectionViewer;
            TabPane tabpane = (TabPane)ct.FindControl("tpCaseInfo");
            // Only tab pages whose moniker names this applet are bound to this instance id; pages
            // for other applets are left alone.
            foreach (TabPage tPage in tabpane.Controls)
            {
                if (tPage.Moniker == "Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet")
                {
                    tPage.AppletId = VContext.InstanceId;

                    // Only the inspection and site tabs are filled here; other tabs are filled by
                    // the Rule_swp* handlers when the user switches to them.
                    switch (tPage.Method)
					{
                        case "Rule_swpInsp":                        
                            // Assigns rather than adds, so the loaded tab's result replaces the
                            // result accumulated above.
                            ret = tPage.LoadContent(PagePath + "/CaseInspViewerInspectionTab.ascx");
                            break;
                        case "Rule_swpSite":
                            ret = tPage.LoadContent(PagePath + "/CaseInspViewerSiteTab.ascx");
                            // Without the asset feature, the asset edit box on the site tab is
                            // hidden once its content has been loaded.
                            if (!HasAsset)
                            {
                                EditBox ebAsset = FindControl<EditBox>(GetDecoratedName("ebAsset"));
                                if (ebAsset != null)
                                {
                                    ebAsset.Visible = false;
                                }
                            }
                            // Site-tab fields may be hidden or disabled by a constraint for the
                            // case's process state; see InitialLoadCheckConstraints.
                            ret += InitialLoadCheckConstraints("CaseInspViewerSiteTab");
                            break;
                        default:
                            break;
                    }
                }
            }
			// Lowers the flag so later tab-swap loads through InitialLoad(string) run their access
			// step again.
			ClearStateValue("InOriginalInitialLoad");
			return ret;
		}

        /// <summary>
        /// Per-id load, used for tab content among other things. Tab-swap access runs here only
        /// when not nested inside the parameterless InitialLoad, as detected through the
        /// InOriginalInitialLoad state value.
        /// </summary>
        protected override Result InitialLoad(string id)
        {
            Result ret = Result.Success;
            ret += base.InitialLoad(id);
            if (GetStateValue("InOriginalInitialLoad") == null)
            {
                ret += SetAccessOnTabSwap();
            }
            return ret;
        }

		/// <summary>
		/// Opens the 900×636 viewer window when the template setup is in CompList. It also seeds
		/// IsZoomView with false when unset, so the bool cast in OnInspRecordResults has a value to
		/// unbox.
		/// </summary>
		public override Result InitView()
		{
			Result ret = Result.Success;
			ITemplateSetup comTemp = (ITemplateSetup) CompList.GetByID(m_TMPL);
			if (comTemp != null)
			{
				ret = OpenWindow((PagePath + "/CaseInspectionViewer.aspx"), 900, 636);
			}
			if (GetStateValue("IsZoomView") == null)
			{
				SaveStateValue("IsZoomView", false);
			}
			return ret;
		}

		/// <summary>
		/// Normalizes a key that may arrive wrapped in an array, converts it with Convert.ToInt32
		/// (a string "42" becomes 42), and forwards it to InitView(int).
		/// </summary>
		public override Result InitView(object key)
		{
			key = UnwrapArray(key);
			return InitView(Convert.ToInt32(key));
		}

        /// <summary>
        /// Prepares the info viewer for the given inspection key and loads that inspection into the
        /// CompList entry. When a row is found, it opens the window through the parameterless
        /// params overload. When launched from a control whose source id contains "gInspStatus", it
        /// records the check-status flag that InitialLoad reads.
        /// </summary>
        public Result InitView(int nAPCaseInspKey)
		{
			Result ret = Result.Success;
			InitInfoViewer(nAPCaseInspKey, m_INSP);
			IInspection comp = (IInspection) CompList.GetByID(m_INSP);
			// The CompList entry exists only after SetDefaultValues has run; without it, nothing
			// is loaded and ret stays Success.
			if (comp != null)
			{
				comp.CaseInspectionKey = nAPCaseInspKey;
				ret = comp.LoadByKey();
			}
			// A successful load that found no row leaves the window unopened.
			if (ret.IsSuccess && !ret.IsNoDataFound)
			{
				// An empty object array binds to the params overload, whose zero-length branch
				// opens the window.
				ret = InitView(new object[0]);
			}
			// The flag is saved whether or not the load succeeded.
			if (VContext.SourceID != null && VContext.SourceID.Contains("gInspStatus"))
			{
				SaveStateValue("IsCheckStatusGrid", true);
			}
			return ret;
		}

		/// <summary>
		/// Dispatches on argument count. A null array, zero arguments or more than two arguments
		/// open the window. One argument is a key; two arguments are a key plus a zoom flag. For
		/// example ("15", true) stores IsZoomView true and then calls InitView(15).
		/// </summary>
		public Result InitView(params object[] val)
		{
			Result ret = Result.Success;

			if (val != null)
			{
				// This branch repeats the parameterless InitView: it seeds IsZoomView and opens
				// the window when the template setup is in CompList.
				if (val.Length == 0 || val.Length > 2)
				{
					ITemplateSetup comTemp = (ITemplateSetup)CompList.GetByID(m_TMPL);

					if (GetStateValue("IsZoomView") == null)
					{
						SaveStateValue("IsZoomView", false);
					}

					if (comTemp != null)
					{
						ret = OpenWindow((PagePath + "/CaseInspectionViewer.aspx"), 900, 636);
					}
				}
				else
				{
					// ParseKey accepts a numeric string or a boxed int.
					int nKey = ParseKey(val[0]);

                    if (val.Length == 2)
                    {
						// The second argument must be a boxed bool, or the cast throws.
						if ((bool)val[1])
                        {
                            SaveStateValue("IsZoomView", true);
                        }
                        else
                        {
                            SaveStateValue("IsZoomView", false);
                        }
                    }

					ret = InitView(nKey);
				}
			}
			else
			{
				ret = InitView(new object[0]);
			}
			return ret;
		}

		/// <summary>
		/// After base defaults succeed, makes sure an inspection component sits in CompList under
		/// m_INSP, creating an empty one when absent. It then loads the code enforcement template
		/// setup and adds it under m_TMPL only when that load succeeds, which is what gates window
		/// opening in InitView.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result ret = base.SetDefaultValues();
			if (ret.IsSuccess)
			{
				IInspection comp = (IInspection) CompList.GetByID(m_INSP);
				if (comp == null)
				{
					// Created only when missing, so an inspection already in CompList, with its
					// loaded data, is kept.
					comp = (IInspection) NewComponent("Welririx.CDR.CodeEnforcement.Inspection", CurrentUser);
					if (comp != null)
					{
						CompList.Add(comp, m_INSP);
					}
				}
				// The template is created afresh on each call and added to CompList after a
				// successful load.
				ITemplateSetup comTemp = (ITemplateSetup) NewComponent("Welririx.CDR.TemplateSetup", Context.CurrentUser);
				if (comTemp != null)
				{
					comTemp.PrimaryKey = CDRProductFamily.CodeEnforcement;
					ret = comTemp.LoadByKey();
					if (ret.IsSuccess)
					{
						CompList.Add(comTemp, m_TMPL);
					}
				}
			}
			return ret;
		}

        /// <summary>
        /// Maps both viewer pages to the same inspection business object under the m_INSP id.
        /// </summary>
        public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
        {
            BusObjColl = new BusObjPageCollection();
            BusObjColl.Add(new BusObjPageItem("CaseInspectionViewer.aspx", "Welririx.CDR.CodeEnforcement.Inspection", m_INSP));
            BusObjColl.Add(new BusObjPageItem("CaseInspectionViewerParcel.aspx", "Welririx.CDR.CodeEnforcement.Inspection", m_INSP));
            return Result.Success;
        }

        /// <summary>
        /// When val is not a string, it is treated as the key of the inspection to move to: that
        /// inspection is loaded and CurrentInspType updated before base navigation. Afterwards, tab
        /// and action access, field constraints and the attachment, case detail and inspection
        /// detail areas are reapplied. Each later step runs only while the running result is
        /// successful.
        /// </summary>
        public override Result InfoNextButtonClicked(object val, bool windowClosed)
		{
            Result ret = Result.Success;

			// A string value skips the pre-load and leaves navigation entirely to the base class.
			if (ret.IsSuccess && !(val is string))
            {
                IInspection comp = (IInspection)CompList.GetByID(m_INSP);
                if (comp != null)
                {
                    // The value must be a boxed int; other numeric types fail the unboxing cast.
                    comp.CaseInspectionKey = (int)val;
                    ret = comp.LoadByKey();
                    // Recorded here so BaseAccessPath matches the new inspection even before
                    // SetAccessFromInspectionType runs below.
                    CurrentInspType = comp.InspectionType.CaseType.CaseType + "/" + comp.InspectionType.Code;
                }
            }

            if (ret.IsSuccess)
            {
                ret = base.InfoNextButtonClicked(val, windowClosed);
            }

            if (ret.IsSuccess)
            {
                ret += SetAccessFromInspectionType();
            }

            if (ret.IsSuccess)
            {
                // Assigns rather than adds, so the constraint step's result replaces everything
                // accumulated before it.
                ret = InfoNextPrevCheckConstraints();
            }

            if (ret.IsSuccess)
            {
                // Its result is not captured, so this step cannot stop the two steps after it.
                SetAccessOnAttachmentArea();
            }

            if (ret.IsSuccess)
            {
                ret = SetAccessOnCaseDetailArea();
            }

            if (ret.IsSuccess)
            {
                ret = SetAccessOnInspectionDetailArea();
            }

			return ret;
		}

		/// <summary>
		/// Mirror of InfoNextButtonClicked for the previous record, with the same order of
		/// pre-load, base navigation, access and constraint steps.
		/// </summary>
		public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
            Result ret = Result.Success;

			if (ret.IsSuccess && !(val is string))
            {
                IInspection comp = (IInspection)CompList.GetByID(m_INSP);
                if (comp != null)
                {
                    // As in the next handler, val must be a boxed int when it is not a string.
                    comp.CaseInspectionKey = (int)val;
                    ret = comp.LoadByKey();
                    CurrentInspType = comp.InspectionType.CaseType.CaseType + "/" + comp.InspectionType.Code;
                }
            }

            if (ret.IsSuccess)
            {
                ret = base.InfoPreviousButtonClicked(val, windowClosed);
            }

            if (ret.IsSuccess)
            {
                ret += SetAccessFromInspectionType();
            }

            if (ret.IsSuccess)
            {
                ret = InfoNextPrevCheckConstraints();
            }

			if (ret.IsSuccess)
            {
                SetAccessOnAttachmentArea();
            }

            if (ret.IsSuccess)
            {
                ret = SetAccessOnCaseDetailArea();
            }

            if (ret.IsSuccess)
            {
                ret = SetAccessOnInspectionDetailArea();
            }

			return ret;
		}

		/// <summary>
		/// Saves the inspection. The schedule condition check runs only when the scheduled
		/// date-time differs from its originally loaded value, and the update runs only if that
		/// check passes. A success command is queued on the page whenever the final result is
		/// successful, which includes the case where no inspection is in CompList.
		/// </summary>
		public Result UpdateRule()
		{
			Result ret = Result.Success;
			IInspection comp = (IInspection) CompList.GetByID(m_INSP);
			if (comp != null)
			{
				// The original value is unboxed as DateTime, so the original data must hold a
				// DateTime for this field.
				if (comp.ScheduledDateTime != (DateTime) comp.GetOriginalDataValue("ScheduledDateTime"))
				{
					ret = comp.CheckScheduleCondition();
				}
				if (ret.IsSuccess)
				{
					ret += comp.Update();
				}
			}
			if (ret.IsSuccess)
			{
				// Tells the client side that the record update succeeded.
				Page.AddCommand(new CmdUpdateRecordSuccess());
			}
			return ret;
		}

        /// <summary>
        /// The component id is not used; all grids go through the single-argument overload below.
        /// </summary>
        protected override Result DeleteGridRows(GridState gs, string compID)
        {
            return DeleteGridRows(gs);
        }

        /// <summary>
        /// Deletes rows from the case detail and inspection detail grids one key at a time. Each
        /// row is checked against the Delete right derived from its detail type's access item and
        /// against the status-code Delete path. Refused rows get a validation message on the grid.
        /// Any other grid is handed to the base class.
        /// </summary>
        protected override Result DeleteGridRows(GridState gs)
        {
            Result ret = Result.Success;
            bool hasAccess = false;
            // Matched by substring, so decorated ids that contain "gridCaseDetails" are
            // recognized.
            if (gs.ID.IndexOf("gridCaseDetails") != (-1))
            {
                // Each deleted key gets its own freshly created component, so one row's data never
                // carries into the next.
                foreach (int nKey in gs.DeletedKeys)
                {
                    ICaseDetail caseDetail = (ICaseDetail)NewComponent("Welririx.CDR.CodeEnforcement.CaseDetail");
                    caseDetail.CaseDetailKey = nKey;
                    // The success test below reads the running ret, so once any row's load has
                    // failed, later rows are not deleted either.
                    ret += caseDetail.LoadByKey();
                    if (ret.IsSuccess)
                    {
                        int nAccessId = caseDetail.CaseDetailType.AccessItem.AccessId;
                        // Only access items other than NoRights and FullRights are resolved to a
                        // path. Both of those values fall to the else branch, and the row is
                        // refused with a validation message.
                        if(nAccessId != (int)Welririx.Core.AccessType.NoRights && nAccessId!= (int)Welririx.Core.AccessType.FullRights)
                        {
                            string path = "";
                            // Resolves the numeric access id to its access path string; on failure
                            // the user gets a message box and the row is left in place.
                            Result pathRet = CurrentUser.GetAccPath(nAccessId, ref path);
                            if (pathRet.IsSuccess)
                            {
                                // Drops the last path segment so "/Delete" can be appended to its
                                // parent. For example "A/B/C" becomes "A/B", then "A/B/Delete".
                                // The path must contain a '/'; otherwise Remove receives -1 and
                                // throws.
                                int nIndex = path.LastIndexOf('/');
                                path = path.Remove(nIndex, path.Length - nIndex);
                                // Passes the type-derived Delete path together with the
                                // status-code path, which ends with the case's current status
                                // code.
                                hasAccess = CurrentUser.HaveAccRight(path + "/Delete", "CDR/Code Enforcement/Status Codes/Case Detail/Delete/Status/" + caseDetail.Case.CaseInfoStatus.Code);
                                if (hasAccess)
                                {
                                    ret += caseDetail.Delete();
                                }
                                else
                                {
                                    SetValidationMessage(gs.ID, "User does not have access to delete " + caseDetail.CaseDetailType.Description + " case details.");
                                }
                            }
                            else
                            {
                                //There was an error getting the access path from the access ID
                                OpenMessageBox("There was an error getting the access path from the access ID.");
                            }
                        }
                        else
                        {
                            SetValidationMessage(gs.ID, "User does not have access to delete " + caseDetail.CaseDetailType.Description+ " case details.");
                        }
                    }
                }
                // Refreshed once after the loop, so the grid reflects both the deleted rows and
                // the refused ones.
                gs.Refresh(true);
            }
            else if (gs.ID.IndexOf("gridInspectionDetails") != (-1))
            {
                // Same per-row flow as the case detail branch, using inspection detail components
                // and the status path under Inspection/Inspection Detail.
                foreach (int nKey in gs.DeletedKeys)
                {
                    IInspectionDetail inspectionDetail = (IInspectionDetail)NewComponent(InspectionDetailMoniker);
                    inspectionDetail.InspDetailKey = nKey;
                    ret += inspectionDetail.LoadByKey();
                    if (ret.IsSuccess)
                    {
                        int nAccessId = inspectionDetail.InspectionDetailType.AccessItem.AccessId;
                        if (nAccessId != (int)Welririx.Core.AccessType.NoRights && nAccessId != (int)Welririx.Core.AccessType.FullRights)
                        {
                            string path = "";
                            Result pathRet = CurrentUser.GetAccPath(nAccessId, ref path);
                            if (pathRet.IsSuccess)
                            {
                                int nIndex = path.LastIndexOf('/');
                                path = path.Remove(nIndex, path.Length - nIndex);
                                // The status code comes from the detail's own inspection's case,
                                // not from the inspection in CompList.
                                hasAccess = CurrentUser.HaveAccRight(path + "/Delete", "CDR/Code Enforcement/Status Codes/Inspection/Inspection Detail/Delete/Status/" + inspectionDetail.Inspection.Case.CaseInfoStatus.Code);
                                if (hasAccess)
                                {
                                    ret += inspectionDetail.Delete();
                                }
                                else
                                {
                                    SetValidationMessage(gs.ID, "User does not have access to delete " + inspectionDetail.InspectionDetailType.Description + " inspection details.");
                                }
                            }
                            else
                            {
                                OpenMessageBox("There was an error getting the access path from the access id.");
                            }
                        }
                        else
                        {
                            SetValidationMessage(gs.ID, "User does not have access to delete " + inspectionDetail.InspectionDetailType.Description + " inspection details.");
                        }
                    }
                }
                gs.Refresh(true);
            }
            else
            {
                // Grids other than the two detail grids use the base deletion.
                ret = base.DeleteGridRows(gs);
            }
            return ret;
        }

		/// <summary>
		/// Removes every state value this class writes, plus the session popup slot, so a later
		/// load under the same instance id starts without stale flags, page names or cached asset
		/// settings.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("CurrentInspType");
			ClearStateValue("InOriginalInitialLoad");
            ClearStateValue("IsZoomView");
            ClearStateValue("IsCheckStatusGrid");
            ClearStateValue("CurrentPage");
			// The session slot is keyed by instance id, so it must be removed explicitly,
			// separately from the applet state values.
			VContext.Session.Remove(SessionPopupSource);
			ClearStateValue("HasAsset");
		}

        /// <summary>
        /// Opens the code-violation status popup only when at least one row of the violated code
        /// grid is selected. Its close event calls UpdateCodeViolationStatus; otherwise a localized
        /// validation message is attached to the grid.
        /// </summary>
        public Result OnClickUpdateStatus()
        {
            Result ret = Result.Success;
            GridState vGridState = GetControlValue(GetDecoratedName("gViolatedCode")) as GridState;
            if ((vGridState != null) && ( vGridState.SelectedRows.Count > 0 ) )
            {
                ret = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseUpdateCodeViolationStatusApplet", new EventDelegate(UpdateCodeViolationStatus));
            }
            else
            {
                // Passing the grid's control id makes DisplayMessage show a validation message on
                // the grid rather than a message box.
                ret += DisplayMessage("GridEntryMustBeSelected", GetDecoratedName("gViolatedCode"));
            }
            return ret;
        }

        /// <summary>
        /// Close handler for the status popup. obj[0] is the status code, obj[1] a DateTime and
        /// obj[2] extra comments, so a non-empty array needs all three. Values equal to the
        /// NullDefault defaults leave the field unchanged. All selected rows are updated in one
        /// transaction on one reused component; then the case's next process state runs and the
        /// grids refresh, or the transaction is rolled back on failure.
        /// </summary>
        public Result UpdateCodeViolationStatus(params Object[] obj)
        {
            Result ret = Result.Success;

            // A null or empty array means the popup closed without a choice, and nothing is
            // changed.
            if (obj != null && obj.Length > 0)
            {
                // The selection is re-read from the grid at close time, not from when the popup
                // opened.
                GridState vGridState = GetControlValue(GetDecoratedName("gViolatedCode")) as GridState;
                if ((vGridState != null) && (vGridState.SelectedRows.Count > 0))
                {
                    GridState.GridRowCollection vGridRowCol = vGridState.SelectedRows;
                    IViolatedCode comp = (IViolatedCode)NewComponent("Welririx.CDR.CodeEnforcement.ViolatedCode", CurrentUser);
                    if (comp != null)
                    {
                        // The transaction is owned by this one component, which is why it is
                        // reused for every row instead of creating one per row.
                        ret +=comp.BeginTransaction();
                        if (ret.IsSuccess)
                        {
                            foreach (GridState.GridRow vGridRow in vGridRowCol)
                            {
                                // Stops at the first failed row, so the rollback below undoes the
                                // rows already updated.
                                if ( ret.IsSuccess == false ) 
                                    break;
                                // Clears the previous row's data before loading the next key, so
                                // no field values carry across rows.
                                ret += ((IReadOnlyComponent) comp).Clear();
                                // The row key comes from the grid's CaseInspectionCodeViolationKey
                                // column.
                                comp.CaseInspectionCodeViolationKey = Converter.CastToInt(vGridRow.Cells.GetByInternalColumnID("CaseInspectionCodeViolationKey").Value);
                                ret += comp.LoadByKey();
                                if (ret.IsSuccess)
                                {
                                    // Read per row, though the same popup values apply to every
                                    // selected row.
                                    string sStatusDef = Converter.CastToString(obj[0]);
                                    DateTime dtStatusDateDef = (DateTime)obj[1];
                                    string vAdditionalComments = Converter.CastToString(obj[2]);
                                    if (!sStatusDef.Equals(NullDefault.StringDefault))
                                    {
                                        comp.ViolationStatus.Code = sStatusDef;
                                    }
                                    if (!dtStatusDateDef.Equals(NullDefault.DateTimeDefault))
                                    {
                                        comp.StatusDateTime = dtStatusDateDef;
                                    }
                                    // When the violation already has comments and new text is
                                    // given, earlier double breaks are collapsed to single ones
                                    // before a new double break and the new text are appended. For
                                    // example "A<br><br>B" plus "C" becomes "A<br>B<br><br>C".
                                    // When the existing comments equal the default, they are
                                    // replaced outright by the new text.
                                    if (!comp.Comments.Equals(NullDefault.StringDefault))
                                    {
                                        if (!vAdditionalComments.Equals(NullDefault.StringDefault))
                                        {
                                            comp.Comments = comp.Comments.Replace("<br><br>","<br>") + "<br><br>" + vAdditionalComments;
                                        }

                                    }
                                    else
                                    {
                                        comp.Comments = vAdditionalComments;
                                    }
                                    ret += comp.Update();
                                }
                            }
                            // Commit happens only if every row succeeded; otherwise the else
                            // branch rolls back.
                            if (ret.IsSuccess)
                            {
                                ret += comp.CommitTransaction();

								if (ret.IsSuccess)
								{
									// Runs once after the commit, on the case of the last loaded
									// violation.
									ret += comp.Case.ProcessNextState();
									if (ret.IsSuccess)
									{
										// Reloads the inspection and both violation grids so the
										// new statuses appear.
										ret += RefreshGrids(vGridState);
									}
								}
                            }
                            else
                            {
                                ret += comp.RollBackTransaction();
                            }
                        }
                        else
                        {
                            // Reports a failed BeginTransaction with the applet's
                            // NOTBEGINTransaction code.
                            ret += new Result(ResultCodesApplet.NOTBEGINTransaction, ResultSeverity.Error, "Fail to begin transaction in UpdateCodeViolationStatus() function");
                        }
                    }                
                }
            }
            return ret;
        }

        /// <summary>
        /// Reloads the inspection in CompList, refreshes the given grid, and then tells each child
        /// applet registered with the code-violation grid moniker to reload its grid. Each step
        /// runs only if the previous ones succeeded.
        /// </summary>
        private Result RefreshGrids(GridState grdCodeViolationState)
        {
            Result ret = Result.Success;
            ret += RefreshComplist();
            if (ret.IsSuccess)
            {
                ret += grdCodeViolationState.Refresh(true);
                if (ret.IsSuccess)
                {
                    // Several child delegates may match the moniker; each of them receives the
                    // event.
                    foreach (VisualDelegate vd in ChildDelegates)
                    {
                        if ( vd.Moniker.Equals("Welririx.CDR.CodeEnforcement.CaseInspCodeViolationGridApplet") )
                        {
                            // Builds a context addressed to the child's applet id and moniker so
                            // the ReloadCodeViolGrid event reaches that child rather than this
                            // applet.
                            ret += VisualApplet.CallEventProc(new VisualContext(VContext.InstanceId, VContext.Page,null,vd.AppletID,vd.Moniker,null,null), "ReloadCodeViolGrid", null, true);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Reloads the CompList inspection from storage in place. A missing entry yields a
        /// NULLComplist error, and keys of 1 or less skip the reload.
        /// </summary>
        private Result RefreshComplist()
        {
            Result ret = Result.Success;
            IInspection comp = (IInspection)CompList.GetByID(m_INSP);
            if (comp != null)
            {
                if (comp.CaseInspectionKey > 1)
                {
                    int nKey = comp.CaseInspectionKey;
                    ((IReadOnlyComponent)comp).Clear();
                    // Clear empties the key too, so the key is saved before clearing and restored
                    // before loading.
                    comp.CaseInspectionKey = nKey;
                    ret += comp.LoadByKey();
                }
            }
            else
            {
                //Unable to read complist object
                ret += new Result(ResultCodesApplet.NULLComplist, ResultSeverity.Error, "Unable to retrive Inspection object from the complist in RefreshComplist()");
            }
            return ret;
        }

        /// <summary>
        /// Loads a localized message by resource id. When the control id equals
        /// NullDefault.StringDefault, the message is shown as an error message box; otherwise it is
        /// attached to that control as a validation message. Failures append a FAILEDOperation or
        /// UNABLEToReadResource result.
        /// </summary>
        private Result DisplayMessage(string p_strMsgID, string p_strControlID)
        {
            Result ret = Result.Success;
            
            string strLocalMessage = NullDefault.StringDefault;

            ret += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref strLocalMessage, this, p_strMsgID);
            
            if (ret.IsSuccess)
            {
                if (p_strControlID.Equals(NullDefault.StringDefault))
                {
                    ret += OpenMessageBox(strLocalMessage, CmdShowMessageBox.MessageBoxType.Error);
                }
                else
                {
                    ret += Page.AddCommand(new CmdSetValidationMsg(p_strControlID, strLocalMessage));
                }
                if (false == ret.IsSuccess)
                {
                    ret += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "DisplayMessage() failed.");
                }
            }
            else
            {
                ret += new Result(this, ResultCodesApplet.UNABLEToReadResource, ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");
            }
            return ret;
        }

		/// <summary>
		/// Converts a key to int: a string goes through int.Parse, which throws FormatException on
		/// non-numeric text, and anything else is unboxed as int, which throws InvalidCastException
		/// for other types. A null key throws at GetType.
		/// </summary>
		private static int ParseKey(object key)
		{
            int nKey;

            if (key.GetType() == typeof(string))
            {
                nKey = int.Parse((string)key);
            }
            else if (key.GetType() == typeof(int))
            {
                nKey = (int)key;
            }
            else
                nKey = (int)key;

            return nKey;
		}

        /// <summary>
        /// Opens the parcel viewer for the inspection's case when its parcel key is above 1. The
        /// launching control id is stored in the session popup slot first. Without an inspection in
        /// CompList, it returns Success and does nothing.
        /// </summary>
        public Result OnParcelInfoViewer()
        {
            Result ret = Result.Success;
            IInspection comp = (IInspection)CompList.GetByID(m_INSP);
            if (comp == null)
            {
                return ret;
            }
            // The load result is ignored; the key below is read whatever it returned.
            if (!comp.IsLoaded)
            {
                comp.LoadByKey();
            }
            // Boxed as object so ParseKey can handle an int or a string alike.
            object vKey = comp.Case.Parcel.ParcelKey;
            // Keys of 1 or less open nothing.
            if (ParseKey(vKey) <= 1)
            {
                return ret;
            }
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            ret = CallChildApplet("Welririx.Property.ParcelViewerApplet", null, vKey);
            return ret;
        }

        /// <summary>
        /// Same flow as OnParcelInfoViewer, for the case's property key and the property viewer.
        /// </summary>
        public Result OnPropertyInfoViewer()
        {
            Result ret = Result.Success;
            IInspection comp = (IInspection)CompList.GetByID(m_INSP);
            if (comp == null)
            {
                return ret;
            }
            if (!comp.IsLoaded)
            {
                comp.LoadByKey();
            }
			object vKey = comp.Case.Property.PropertyKey;
            if (ParseKey(vKey) <= 1)
            {
                return ret;
            }
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            ret = CallChildApplet("Welririx.Property.PropertyViewerApplet", null, vKey);
            return ret; 
        }

        /// <summary>
        /// Same flow for the case's address. The key is already an int, so it is compared directly,
        /// and the address viewer receives an extra true argument.
        /// </summary>
        public Result OnAddressInfoViewer()
        {
            Result ret = Result.Success;
            IInspection comp = (IInspection)CompList.GetByID(m_INSP);
            if (comp == null)
            {
                return ret;
            }
            if (!comp.IsLoaded)
            {
                comp.LoadByKey();
            }
			int addrKey = comp.Case.Address.AddressKey;
			if (addrKey <= 1)
			{
				return ret;
			} 
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            ret = CallChildApplet("Welririx.Property.AddressViewerApplet", null, addrKey, true);
            return ret;
        }

        /// <summary>
        /// Opens the record-results child applet for the loaded inspection when its key is above 1.
        /// A trailing true is passed when the viewer was opened in zoom view. On close,
        /// ReloadInfoViewer runs.
        /// </summary>
        public Result OnInspRecordResults()
        {
            Result ret = Result.Success;
            IInspection comp = (IInspection)CompList.GetByID(m_INSP);
            if (comp != null && comp.CaseInspectionKey > 1)
            {
				// Unboxed directly, so IsZoomView must already be set; both window-opening paths
				// in InitView seed it with false.
				bool IsZoomView = (bool)GetStateValue("IsZoomView"); 
				if(IsZoomView)
                {
                    CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet", new EventDelegate(ReloadInfoViewer), comp.CaseInspectionKey, true);
                }
                else
                {
                    CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet", new EventDelegate(ReloadInfoViewer), comp.CaseInspectionKey);
                } 
            }
            return ret;
        }

        /// <summary>
        /// Close handler for the record-results applets. It reloads the inspection's child
        /// collections in order, stopping at the first failure, then copies the result and schedule
        /// fields from a freshly loaded copy onto the CompList instance, so that instance keeps its
        /// loaded collections. Finally it refreshes the violation grids and forwards val to
        /// OnRecordResultCallback.
        /// </summary>
        public Result ReloadInfoViewer(params Object[] val)
        {
            Result ret = Result.Success;
            IInspection oInsp = (IInspection)CompList.GetByID(m_INSP);
            IInspection nInsp = (IInspection)NewComponent("Welririx.CDR.CodeEnforcement.Inspection");
            // Skipped when the inspection or the fresh component is missing, or the key is 1 or
            // less; the grid refresh and callback below still run.
            if (oInsp != null && nInsp != null && oInsp.CaseInspectionKey > 1)
            {
                ret = oInsp.Case.Details.Load();
                if (ret.IsSuccess)
                {
                    ret += oInsp.InspectionDetails.Load();
                }
                if (ret.IsSuccess)
                {
                    ret += oInsp.InspectionAttachments.Load();
                }
                if (ret.IsSuccess)
                {
                    ret += oInsp.InspectionCodeViolations.Load();
                }
                if (ret.IsSuccess)
                {
                    ret += oInsp.Case.CodeViolations.Load();
                }
                if (ret.IsSuccess)
                {
                    ret += oInsp.Logs.Load();
                }
                // The fresh copy is loaded even when a collection reload above failed.
                nInsp.CaseInspectionKey = oInsp.CaseInspectionKey;
                Result nr = nInsp.LoadByKey();
                // Fields are copied only when the fresh load succeeded; its result is kept apart
                // from ret.
                if (nr.IsSuccess)
                {
                    oInsp.InspectedBy = nInsp.InspectedBy;
                    oInsp.StartDateTime = nInsp.StartDateTime;
                    oInsp.CompletedDateTime = nInsp.CompletedDateTime;
                    oInsp.InspectionResult = nInsp.InspectionResult;
                    oInsp.ResultDateTime = nInsp.ResultDateTime;
                    oInsp.ResultBy = nInsp.ResultBy;
                    oInsp.InspectionHours = nInsp.InspectionHours;
                    oInsp.OdometerStart = nInsp.OdometerStart;
                    oInsp.OdometerStop = nInsp.OdometerStop;
                    oInsp.SameTripInspection = nInsp.SameTripInspection;
                    oInsp.Comments = nInsp.Comments;
                    oInsp.InspectionStatus = nInsp.InspectionStatus;
                    oInsp.AssignedTo = nInsp.AssignedTo;
                    oInsp.IsAssigned = nInsp.IsAssigned;
                    oInsp.ScheduledBy = nInsp.ScheduledBy;
                    oInsp.ScheduledDateTime = nInsp.ScheduledDateTime;
                    oInsp.TimePreference = nInsp.TimePreference;
                    oInsp.LastModifiedDateTime = nInsp.LastModifiedDateTime;
                }
            }
            if (ret.IsSuccess)
            {
                String sGridID = GetDecoratedName("gViolatedCode");
                if (sGridID != null)
                {
                    GridState gr = (GridState) GetControlValue(sGridID);
                    if (gr != null)
                    {
                        // The refresh result is not added to ret.
                        RefreshGrids(gr);
                    }
                }
            }

            // Runs in every case; when val[0] converts to true, the case's inspections and the
            // history grid are reloaded.
            ret += OnRecordResultCallback(val);

            return ret;
        }

		/// <summary>
		/// Opens the case viewer for the inspection's case when its case key is above 1; the launch
		/// result is not returned.
		/// </summary>
		public Result OnCodeEnforcementViewer()
		{
			Result ret = Result.Success;
            IInspection oInsp = (IInspection)CompList.GetByID(m_INSP);
            if (oInsp != null && oInsp.Case.CaseKey > 1)
			{
                CallChildApplet("Welririx.CDR.CodeEnforcement.CaseViewerApplet", null, oInsp.Case.CaseKey);
            }
			return ret;
		}

		/// <summary>
		/// Tab-swap handler for the info tab. keys[0] must be the target string passed to FillTab.
		/// The tab name is recorded in CurrentPage, and the info-tab field constraints are applied
		/// to the freshly filled content.
		/// </summary>
		public Result Rule_swpInfo(params object[] keys)
		{
			Result ret = Result.Success;
			SaveStateValue("CurrentPage", "CaseInspViewerInfoTab.ascx");
      		ret = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/CaseInspViewerInfoTab.ascx");
			// Runs after FillTab, so the edit boxes it looks for exist in the control tree.
			ret += InitialLoadCheckConstraints("CaseInspViewerInfoTab");
			return ret;
		}

		/// <summary>
		/// Tab-swap handler that records and fills the results tab.
		/// </summary>
		public Result Rule_swpResults(params object[] keys)
		{
			Result ret = Result.Success;
            SaveStateValue("CurrentPage", "CaseInspViewerResultsTab.ascx");
			ret = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/CaseInspViewerResultsTab.ascx");
			return ret;
		}

		/// <summary>
		/// Tab-swap handler for the code violations tab; the update-status link's visibility is
		/// reapplied after filling.
		/// </summary>
		public Result Rule_swpCodeViol(params object[] keys)
		{
			Result ret = Result.Success;
            SaveStateValue("CurrentPage", "CaseInspRecResultsTabCodeViols.ascx");
			ret = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/CaseInspRecResultsTabCodeViols.ascx");
            // Its result is not added to the returned value.
            SetAccessOnUpdateStatusLink();
			return ret;
		}

		/// <summary>
		/// Tab-swap handler for the attachments tab; attachment access is applied only when filling
		/// succeeded.
		/// </summary>
		public Result Rule_swpAttachments(params object[] keys)
		{
			Result ret = Result.Success;
            SaveStateValue("CurrentPage", "CaseInspViewerAttachmentsTab.ascx");
			ret = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/CaseInspViewerAttachmentsTab.ascx");
            if (ret.IsSuccess)
            {
                SetAccessOnAttachmentArea();
            }
			return ret;
		}

		/// <summary>
		/// Tab-swap handler for the history tab; unlike the other handlers, it does not record
		/// CurrentPage. The record-results link is shown only when the user holds Record Results
		/// under View History in both the type path and the status path. The inspection must be in
		/// CompList.
		/// </summary>
		public Result Rule_swpHistory(params object[] keys)
		{
			Result ret = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/CaseInspectionHistory.ascx");
            IInspection inspection = CompList.GetById<IInspection>(m_INSP);
            string inspType = inspection.InspectionType.Code;
            string caseType = inspection.Case.CaseType.CaseType;
            bool access;
            // The status-code check is made only when the type-path check passes.
            if (CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", caseType, m_INSP, inspType, "View Inspection", "View History", "Record Results"))
                access = CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", m_INSP, "View Inspection", "View History", "Record Results", "Status", inspection.Case.CaseInfoStatus.Code);
            else
                access = false;

            SetControlAttribute("recordResultsLink", "Visible", access);
			return ret;
		}

		/// <summary>
		/// Tab-swap handler that records and fills the log tab.
		/// </summary>
		public Result Rule_swpLog(params object[] keys)
		{
			Result ret = Result.Success;
            SaveStateValue("CurrentPage", "CaseInspViewerLogTab.ascx");
			ret = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/CaseInspViewerLogTab.ascx");
			return ret;
		}

		/// <summary>
		/// Tab-swap handler for case details; grid access is applied after a successful fill.
		/// </summary>
		public Result Rule_swpCaseDetails(params object[] keys)
		{
			Result ret = Result.Success;
            SaveStateValue("CurrentPage", "CaseInspectionDetails.ascx");
			ret = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/CaseInspectionDetails.ascx");
            if (ret.IsSuccess)
            {
                ret = SetAccessOnCaseDetailArea();
            }
			return ret;
		}

		/// <summary>
		/// Tab-swap handler for inspection details; grid access is applied after a successful fill.
		/// </summary>
		public Result Rule_swpInspectionDetails(params object[] keys)
		{
			Result ret = Result.Success;
            SaveStateValue("CurrentPage", "InspectionViewerDetails.ascx");
			ret = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/InspectionViewerDetails.ascx");
            if (ret.IsSuccess)
            {
                ret = SetAccessOnInspectionDetailArea();
            }
			return ret;
		}

		/// <summary>
		/// Fills the no-access tab, without recording CurrentPage.
		/// </summary>
		public Result Rule_swpPermission(params object[] keys)
		{
			Result ret = Result.Success;
			ret = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/CaseInspectionNoAccessTab.ascx");
			return ret;
		}

		/// <summary>
		/// Returns the first control value of type GridState whose key equals the grid id or
		/// contains "$" plus the id. For example "tp$tab7$gridCaseDetails" matches
		/// "gridCaseDetails". A containing key such as "…$gridCaseDetails_Outer" also matches,
		/// which is why the exact type name is checked too. Returns null when none match.
		/// </summary>
		private GridState FindGridState(string sGridID)
		{
			String searchElement = "$" + sGridID;
			IDictionaryEnumerator ide = VContext.ControlValues.GetEnumerator();
			while (ide.MoveNext())
			{
				if (ide.Key.ToString() == sGridID || ide.Key.ToString().IndexOf(searchElement) != -1)
				{
					// Compared by full type name, so only exact GridState instances are returned.
					if (ide.Value.GetType().FullName == "Welririx.UI.Web.Controls.GridState")
					{
						return (GridState) ide.Value;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Close handler for CaseDetailApplet; it only refreshes the case detail grid when one is
		/// found.
		/// </summary>
		public Result UpdateDetailsGrid(params Object[] val)
		{
			Result ret = Result.Success;
			GridState gs = FindGridState("gridCaseDetails");
			if (gs != null)
			{
				gs.Refresh(true);
			}
			return ret;
		}

		/// <summary>
		/// Opens the case details popup for the inspection's case type. The launching control id is
		/// stored in the session slot first; DetailPopupClosed handles the result.
		/// </summary>
		public Result OnAddDetail()
		{
			Result ret = Result.Success;
			IInspection comp = (IInspection) CompList.GetByID(m_INSP);
			if (comp != null)
			{
				VContext.Session[SessionPopupSource] = VContext.SourceID;
				ret = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseDetailsPopupApplet", new EventDelegate(DetailPopupClosed), comp.Case.CaseType.CaseTypeKey, true);
			}
			return ret;
		}

		/// <summary>
		/// Close handler for the case details popup. val[2] carries the chosen case detail type key
		/// as text. A new case detail is added only when the case has none of that type yet, so a
		/// duplicate choice is silently ignored. An empty or missing third value, or no grid found,
		/// changes nothing.
		/// </summary>
		public Result DetailPopupClosed(params Object[] val)
		{
			Result ret = Result.Success;
			GridState gs = FindGridState("gridCaseDetails");
			if (gs != null)
			{
				if (val.Length > 2)
				{
					if (val[2].ToString().Length > 0)
					{
						bool bExists = false;
                        // Int32.Parse throws when the text is not an integer.
                        int iKey = Int32.Parse(val[2].ToString());
						IInspection comp = (IInspection) CompList.GetByID(m_INSP);
						// A linear scan over the in-memory case details, which must already be
						// loaded.
						foreach (ICaseDetail inspCaseDetail in comp.Case.Details)
						{
                            if (inspCaseDetail.CaseDetailType.CaseDetailTypeKey == iKey)
                            {
                                bExists = true;
                                break;
                            }
						}
						if (!bExists)
						{
							ICaseDetail caseDetail = (ICaseDetail) NewComponent("Welririx.CDR.CodeEnforcement.CaseDetail");
							caseDetail.CaseDetailType.CaseDetailTypeKey = iKey;
							caseDetail.Case.CaseKey = comp.Case.CaseKey;
							ret = caseDetail.AddCaseDetail();
							if (ret.IsSuccess)
							{
								// Added to the in-memory collection so later duplicate checks and
								// the refreshed grid see the new detail without a reload.
								comp.Case.Details.Add(caseDetail);
								gs.Refresh(true);
							}
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Opens the case detail applet with the whole inspection; on close, UpdateDetailsGrid
		/// refreshes the grid. The launch result is not returned.
		/// </summary>
		public Result OnEditDetail()
		{
			Result ret = Result.Success;
			IInspection comp = (IInspection) CompList.GetByID(m_INSP);
			if (comp != null)
			{
				CallChildApplet("Welririx.CDR.CodeEnforcement.CaseDetailApplet", new EventDelegate(UpdateDetailsGrid), comp);
			}
			return ret;
		}

		/// <summary>
		/// Before opening the inspection popup, the same-trip box is cleared when it holds 1 or any
		/// text int.Parse rejects. For example "1" and "abc" are cleared, while "2" is kept. The
		/// launching control id is stored in the session slot, and PopupClosed writes the result
		/// back.
		/// </summary>
		public Result OnCaseInspectionPopup()
		{
			Result ret = Result.Success;
			object[] oVals = new object[1];
			oVals[0] = true;
			try
			{
				// Matched by containment, so decorated names of the same-trip box are found.
				object sVal = GetControlValueContaining("ebInspSameTripInsp");
				if (sVal != null && Converter.CastToString(sVal).Length > 0)
				{
					if (int.Parse(Converter.CastToString(sVal)) == 1)
					{
						SetControlValueContaining("ebInspSameTripInsp", "");
					}
				}
			}
			catch
			{
				// Reached when int.Parse throws on non-numeric text.
				SetControlValueContaining("ebInspSameTripInsp", "");
			}
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			ret = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet", new EventDelegate(PopupClosed), oVals);
			return ret;
		}

		/// <summary>
		/// Writes a popup's result back into the control recorded in the session slot. A GridState
		/// result supplies its selected key; any other value is written using its ToString. The
		/// slot is removed once read, so a later popup cannot reuse a stale source. Returns Success
		/// except for the SetControlValue result in the grid case.
		/// </summary>
		public Result PopupClosed(params Object[] info)
		{
			if (info != null && info.Length > 0)
			{
				// Only info[0] is used; a null first element fails at ToString in the else branch.
				if (info[0] is GridState)
				{
					if (VContext.Session[SessionPopupSource] != null)
					{
						// Set only for grid results, before the value is written.
						PerformToWindow = false;
						string sSource = (string)VContext.Session[SessionPopupSource];
						VContext.Session.Remove(SessionPopupSource);
						GridState gs = info[0] as GridState;
						// A grid with no selected key writes nothing, but the slot has already
						// been removed.
						if (gs.SelectedKey != null)
						{
							return SetControlValue(sSource, Converter.CastToString(gs.SelectedKey));
						}
					}
				}
				else
				{
					if (VContext.Session[SessionPopupSource] != null)
					{
						string sSource = (string)VContext.Session[SessionPopupSource];
						VContext.Session.Remove(SessionPopupSource);
						SetControlValue(sSource, info[0].ToString());
					}
				}
			}
			return Result.Success;
		}

		/// <summary>
		/// Opens the inspection details popup with the whole inspection, after storing the
		/// launching control id in the session slot.
		/// </summary>
		public Result OnAddInspectionDetail()
		{
			Result ret = Result.Success;
			IInspection comp = (IInspection) CompList.GetByID(m_INSP);
			if (comp != null)
			{
				VContext.Session[SessionPopupSource] = VContext.SourceID;
				ret = CallChildApplet(InspectionDetailsPopupAppletMoniker, new EventDelegate(OnInspectionDetailPopupClosed), comp, true);
			}
			return ret;
		}

		/// <summary>
		/// Mirror of DetailPopupClosed for inspection details: val[2] is the detail type key, and a
		/// detail is added only when the inspection has none of that type yet.
		/// </summary>
		public Result OnInspectionDetailPopupClosed(params Object[] val)
		{
			Result ret = Result.Success;
			GridState gs = FindGridState("gridInspectionDetails");
			if (gs != null)
			{
				if (val.Length > 2)
				{
					if (val[2].ToString().Length > 0)
					{
						bool bExists = false;
                        // Int32.Parse throws when the text is not an integer.
                        int iKey = Int32.Parse(val[2].ToString());
						IInspection comp = (IInspection) CompList.GetByID(m_INSP);
						foreach (IInspectionDetail inspDetail in comp.InspectionDetails)
						{
                            if (inspDetail.InspectionDetailType.InspectionDetailTypeKey == iKey)
                            {
                                bExists = true;
                                break;
                            }
						}
						if (!bExists)
						{
                            IInspectionDetail inspectionDetail = (IInspectionDetail)NewComponent(InspectionDetailMoniker);
                            inspectionDetail.InspectionDetailType.InspectionDetailTypeKey = iKey;
							// Links the new detail to the loaded inspection by key before adding
							// it.
							inspectionDetail.Inspection.CaseInspectionKey= comp.CaseInspectionKey;
							ret = inspectionDetail.AddInspectionDetail();
							if (ret.IsSuccess)
							{
							    // Kept in the in-memory collection so the duplicate check sees it
							    // on the next close.
							    comp.InspectionDetails.Add(inspectionDetail);
								gs.Refresh(true);
							}
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Computes the view, delete and add rights for attachments, each requiring both the
		/// type-path right and the status-code right. Nothing happens when the inspection is
		/// missing or any of case type, inspection type or status is blank.
		/// </summary>
		private Result SetAccessOnAttachmentArea()
		{
			Result ret = Result.Success;
			string caseType = "";
			string inspType = "";
			string caseInfoStatus = "";

			IInspection comp = (IInspection) CompList.GetByID(m_INSP);
			if (comp != null)
			{
				caseType = comp.Case.CaseType.CaseType;
				inspType = comp.InspectionType.Code;
				caseInfoStatus = comp.Case.CaseInfoStatus.Code;
			}

			// With no inspection in CompList, all three strings stay empty and this block is
			// skipped.
			if (!string.IsNullOrEmpty(caseType.Trim()) && !string.IsNullOrEmpty(inspType.Trim()) && !string.IsNullOrEmpty(caseInfoStatus.Trim()))
			{
                // The type path repeats "View Attachments" as its final segment for the view
                // right; add and delete end in "Add" and "Delete" instead.
                string[] canView = {"CDR", "Code Enforcement", "Case Types", caseType, m_INSP, inspType, "View Inspection", "View Attachments", "View Attachments"};
                string[] statView = { "CDR", "Code Enforcement", "Status Codes", m_INSP, "View Inspection", "View Attachments", "View", "Status", caseInfoStatus};
                bool vView = (CurrentUser.HasAccess(canView) && CurrentUser.HasAccess(statView));

                string[] canDel = { "CDR", "Code Enforcement", "Case Types", caseType, m_INSP, inspType, "View Inspection", "View Attachments", "Delete" };
                string[] statDel = { "CDR", "Code Enforcement", "Status Codes", m_INSP, "View Inspection", "View Attachments", "Delete", "Status", caseInfoStatus };
                bool vAttDel = (CurrentUser.HasAccess(canDel) && CurrentUser.HasAccess(statDel));

                string[] canAdd = { "CDR", "Code Enforcement", "Case Types", caseType, m_INSP, inspType, "View Inspection", "View Attachments", "Add" };
                string[] statAdd = { "CDR", "Code Enforcement", "Status Codes", m_INSP, "View Inspection", "View Attachments", "Add", "Status", caseInfoStatus };
                bool vAttAdd = (CurrentUser.HasAccess(canAdd) && CurrentUser.HasAccess(statAdd));

				// When the control is in the server-side tree, its access ids are set directly;
				// otherwise the same flags are sent to the client as commands.
				AttachmentsCtl AttachmentsCtl1 = (AttachmentsCtl)FindControl(GetDecoratedName("AttachmentsCtl1"));
                if (AttachmentsCtl1 != null)
				{
					// Allowed rights are written as 0 and denied rights as -1.
					AttachmentsCtl1.ViewAccessId = vView ? 0 : -1;
					AttachmentsCtl1.DeleteAccessId = vAttDel ? 0 : -1;
					AttachmentsCtl1.AddAccessId = vAttAdd ? 0 : -1;
				}
				else
				{
					// Client path: the three flags are set by attribute name, then
					// RefreshButtonAccess is invoked so the control redraws its buttons.
					ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("AttachmentsCtl1"), "CanView", vView));
					ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("AttachmentsCtl1"), "CanDelete", vAttDel));
					ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("AttachmentsCtl1"), "CanAdd", vAttAdd));
					ret += Page.AddCommand(new CmdInvokeMethod(GetDecoratedName("AttachmentsCtl1"), "RefreshButtonAccess"));
				}
			}

			return ret;
		}

		/// <summary>
		/// Same scheme as the attachment area for the case detail grid, with rights under "View
		/// Case Details".
		/// </summary>
		private Result SetAccessOnCaseDetailArea()
		{
			Result ret = Result.Success;
			string caseType = "";
			string inspType = "";
			string caseInfoStatus = "";

			IInspection comp = (IInspection)CompList.GetByID(m_INSP);
			if (comp != null)
			{
				caseType = comp.Case.CaseType.CaseType;
				inspType = comp.InspectionType.Code;
				caseInfoStatus = comp.Case.CaseInfoStatus.Code;
			}

			// Skipped when any of case type, inspection type or status is blank.
			if (!string.IsNullOrEmpty(caseType.Trim()) && !string.IsNullOrEmpty(inspType.Trim()) && !string.IsNullOrEmpty(caseInfoStatus.Trim()))
			{
				string[] canView = { "CDR", "Code Enforcement", "Case Types", caseType, m_INSP, inspType, "View Inspection", "View Case Details", "View Case Details" };
				string[] statView = { "CDR", "Code Enforcement", "Status Codes", m_INSP,  "View Inspection", "View Case Details", "View", "Status", caseInfoStatus};
				bool vView = (CurrentUser.HasAccess(canView) && CurrentUser.HasAccess(statView));

				string[] canDel = { "CDR", "Code Enforcement", "Case Types", caseType, m_INSP, inspType, "View Inspection", "View Case Details", "Delete" };
				string[] statDel = { "CDR", "Code Enforcement", "Status Codes", m_INSP, "View Inspection", "View Case Details", "Delete", "Status", caseInfoStatus };
				bool vCaseDel = (CurrentUser.HasAccess(canDel) && CurrentUser.HasAccess(statDel));

				string[] canAdd = { "CDR", "Code Enforcement", "Case Types", caseType, m_INSP, inspType, "View Inspection", "View Case Details", "Add" };
				string[] statAdd = { "CDR", "Code Enforcement", "Status Codes", m_INSP, "View Inspection", "View Case Details", "Add", "Status", caseInfoStatus };
				bool vCaseAdd = (CurrentUser.HasAccess(canAdd) && CurrentUser.HasAccess(statAdd));

				string gridID = "gridCaseDetails";
				// Server-side grid: its access ids are set to 0 when allowed and -1 when denied.
				Grid gridCaseDetails = (Grid)FindControl(GetDecoratedName(gridID));
				if (gridCaseDetails != null)
				{
					gridCaseDetails.ViewAccessID = vView ? 0 : -1;
					gridCaseDetails.DeleteAccessID = vCaseDel ? 0 : -1;
					gridCaseDetails.AddAccessID = vCaseAdd ? 0 : -1;
				}
				else
				{
					// Client fallback: the grid state carries the delete and add flags, and view
					// access shows or hides the grid's "_Outer" wrapper.
					GridState gridCaseDetailsState = GetControlValueContaining<GridState>(GetDecoratedName(gridID));
					if (gridCaseDetailsState != null)
					{
						gridCaseDetailsState.CanDelete = vCaseDel;
						gridCaseDetailsState.CanAdd = vCaseAdd;
						ret += ShowControl(GetDecoratedName(gridID)+"_Outer", vView);
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Same scheme for the inspection detail grid, with rights under "View Inspection Details".
		/// </summary>
		private Result SetAccessOnInspectionDetailArea()
		{
			Result ret = Result.Success;
			string caseType = "";
			string inspType = "";
			string caseInfoStatus = "";

			IInspection comp = (IInspection)CompList.GetByID(m_INSP);
			if (comp != null)
			{
				caseType = comp.Case.CaseType.CaseType;
				inspType = comp.InspectionType.Code;
				caseInfoStatus = comp.Case.CaseInfoStatus.Code;
			}

			if (!string.IsNullOrEmpty(caseType.Trim()) && !string.IsNullOrEmpty(inspType.Trim()) && !string.IsNullOrEmpty(caseInfoStatus.Trim()))
			{
				string[] canView = { "CDR", "Code Enforcement", "Case Types", caseType, m_INSP, inspType, "View Inspection", "View Inspection Details", "View Inspection Details" };
				string[] statView = { "CDR", "Code Enforcement", "Status Codes", m_INSP, "View Inspection", "View Inspection Details", "View", "Status", caseInfoStatus };
				bool vView = (CurrentUser.HasAccess(canView) && CurrentUser.HasAccess(statView));

				string[] canDel = { "CDR", "Code Enforcement", "Case Types", caseType, m_INSP, inspType, "View Inspection", "View Inspection Details", "Delete" };
				string[] statDel = { "CDR", "Code Enforcement", "Status Codes", m_INSP, "View Inspection", "View Inspection Details", "Delete", "Status", caseInfoStatus };
				bool vInspDel = (CurrentUser.HasAccess(canDel) && CurrentUser.HasAccess(statDel));

				string[] canAdd = { "CDR", "Code Enforcement", "Case Types", caseType, m_INSP, inspType, "View Inspection", "View Inspection Details", "Add" };
				string[] statAdd = { "CDR", "Code Enforcement", "Status Codes", m_INSP, "View Inspection", "View Inspection Details", "Add", "Status", caseInfoStatus };
				bool vInspAdd = (CurrentUser.HasAccess(canAdd) && CurrentUser.HasAccess(statAdd));

				string gridID = "gridInspectionDetails";
				// Server-side grid: its access ids are set to 0 when allowed and -1 when denied.
				Grid gridInspectionDetails = (Grid)FindControl(GetDecoratedName(gridID));
				if (gridInspectionDetails != null)
				{
					gridInspectionDetails.ViewAccessID = vView ? 0 : -1;
					gridInspectionDetails.DeleteAccessID = vInspDel ? 0 : -1;
					gridInspectionDetails.AddAccessID = vInspAdd ? 0 : -1;
				}
				else
				{
					// Client fallback: the flags go on the grid state, and view access toggles the
					// "_Outer" wrapper.
					GridState gridInspectionDetailsState = GetControlValueContaining<GridState>(GetDecoratedName(gridID));
					if (gridInspectionDetailsState != null)
					{
						gridInspectionDetailsState.CanDelete = vInspDel;
						gridInspectionDetailsState.CanAdd = vInspAdd;
						ret += ShowControl(GetDecoratedName(gridID) + "_Outer", vView);
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Shared by InitialLoad and both navigation handlers. It records "caseType/inspectionType"
		/// in CurrentInspType, then applies tab visibility, the Record Results action and the
		/// update-status link for the loaded inspection. Without an inspection, nothing is changed.
		/// </summary>
		private Result SetAccessFromInspectionType()
		{
			Result ret = Result.Success;
			IInspection comp = (IInspection) CompList.GetByID(m_INSP);
			if (comp != null)
			{
				string caseType = comp.Case.CaseType.CaseType;
				string inspType = comp.InspectionType.Code;

				CurrentInspType = caseType + "/" + inspType;

				// The tab and action methods read the inspection's case status from CompList
				// themselves.
				ret += SetAccessOnTabPanes(caseType, inspType);
				ret += SetAccessOnActionButtons(caseType, inspType);
                ret += SetAccessOnUpdateStatusLink();
			}
            return ret;
		}

        private Result SetAccessOnTabSwap()
        {
            Result ret = Result.Success;
            return ret;
        }
		private Result SetAccessGridItems(string caseType, string inspType)
		{
			Result ret = Result.Success;
            return ret;
		}

		private Result SetAccessGridItemsInOnLoad(string caseType, string inspType)
		{
			Result ret = Result.Success;
			IInspection comp = (IInspection)CompList.GetByID(m_INSP);
			if (comp != null)
			{
				var curPage = GetStateValue("CurrentPage") as string;
                if (curPage != null && curPage == "InspectionViewerDetails.ascx")
				{
					string access = BaseAccessPath + "View Inspection Details/Add";
					bool bHas = CurrentUser.HaveAccRight(access);
					Grid gridCaseInspDetail = (Grid)FindControl("gridInspectionDetails");
					if (gridCaseInspDetail != null)
					{
						gridCaseInspDetail.CanAdd = bHas;
					}

					access = BaseAccessPath + "View Inspection Details/Delete";
					bHas = CurrentUser.HaveAccRight(access);
					if (gridCaseInspDetail != null)
					{
						gridCaseInspDetail.CanDelete = bHas;
					}
				}
                else if (curPage != null && curPage == "CaseInspectionDetails.ascx")
				{
					string access = BaseAccessPath + "View Case Details/Add";
					bool bHas = CurrentUser.HaveAccRight(access);
					Grid gridCaseDetail = (Grid)FindControl("gridCaseDetails");
					if (gridCaseDetail != null)
					{
						gridCaseDetail.CanAdd = bHas;
					}

					access = BaseAccessPath + "View Case Details/Delete";
					bHas = CurrentUser.HaveAccRight(access);
					if (gridCaseDetail != null)
					{
						gridCaseDetail.CanDelete = bHas;
					}
				}
                else if (curPage != null && curPage == "CaseInspRecResultsTabCodeViols.ascx")
				{
					string access = BaseAccessPath + "View Code Violations/Update";
					bool bHas = CurrentUser.HaveAccRight(access);
					Label lblStatus = (Label)FindControl("lblUpdateStatus");
					if (lblStatus != null)
					{
						lblStatus.Visible = bHas;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Queues one show-or-hide command per tab of tpCaseInfo. Each tab needs both the type-path
		/// right and the status-code right. The site tab may further be hidden by a constraint for
		/// the case's process state. When no tab is visible, a placeholder tab is shown and
		/// selected and the reports button is disabled.
		/// </summary>
		private Result SetAccessOnTabPanes(string caseType, string inspType)
		{
			Result ret = Result.Success;
			bool bAccess;
			// For example case type "Nuisance" and inspection type "Initial" give "CDR/Code
			// Enforcement/Case Types/Nuisance/Inspection/Initial/View Inspection/".
			string path = @"CDR/Code Enforcement/Case Types/" + caseType + "/Inspection/" + inspType + "/View Inspection/";
			// Status paths get "…/View/Status/<case status code>" appended per tab below.
			string statusPath = @"CDR/Code Enforcement/Status Codes/Inspection/View Inspection/";
			bool atLeastOneAcc = false;
			IInspection comp = (IInspection) CompList.GetByID(m_INSP);
			if (comp != null)
			{
				// The log right repeats "View Log" three times on the type path and twice on the
				// status path.
				bAccess = CurrentUser.HaveAccRight(path + "View Log/View Log/View Log" ,statusPath + "View Log/View Log/View/Status/" + comp.Case.CaseInfoStatus.Code);
				ret += Page.AddCommand(new CmdShowTab("tpCaseInfo", "tabPage8", bAccess));
				if (bAccess)
				{
					atLeastOneAcc= true;
				}
				bAccess = CurrentUser.HaveAccRight(path + "View Inspection Details/View Inspection Details", statusPath + "View Inspection Details/View/Status/" + comp.Case.CaseInfoStatus.Code);
				ret += Page.AddCommand(new CmdShowTab("tpCaseInfo", "tabPage9", bAccess));
				if (bAccess)
				{
					atLeastOneAcc= true;
				}
				bAccess = CurrentUser.HaveAccRight(path + "View Case Details/View Case Details", statusPath + "View Case Details/View/Status/" + comp.Case.CaseInfoStatus.Code);
				ret += Page.AddCommand(new CmdShowTab("tpCaseInfo", "tabPage7", bAccess));
				if (bAccess)
				{
					atLeastOneAcc= true;
				}
				bAccess = CurrentUser.HaveAccRight(path + "View Attachments/View Attachments", statusPath + "View Attachments/View/Status/" + comp.Case.CaseInfoStatus.Code);
				ret += Page.AddCommand(new CmdShowTab("tpCaseInfo", "tabPage6", bAccess));
				if (bAccess)
				{
					atLeastOneAcc= true;
				}
				bAccess = CurrentUser.HaveAccRight(path + "View Code Violations/View Code Violations", statusPath + "View Code Violations/View/Status/" + comp.Case.CaseInfoStatus.Code);
				ret += Page.AddCommand(new CmdShowTab("tpCaseInfo", "tabPage5", bAccess));
				if (bAccess)
				{
					atLeastOneAcc= true;
				}
				bAccess = CurrentUser.HaveAccRight(path + "View Results/View Results", statusPath + "View Results/View/Status/" + comp.Case.CaseInfoStatus.Code);
				ret += Page.AddCommand(new CmdShowTab("tpCaseInfo", "tabPage4", bAccess));
				if (bAccess)
				{
					atLeastOneAcc= true;
				}
				bAccess = CurrentUser.HaveAccRight(path + "View Site Property/View Site Property", statusPath + "View Site Property/View/Status/" + comp.Case.CaseInfoStatus.Code);
				if (bAccess)
				{
					atLeastOneAcc = true;
				}
				// The constraint is consulted only when the user already has the right and the
				// case has a process state key above 1.
				if (bAccess && comp.Case.ProcessState.ProcessStateKey > 1)
				{
					IConstraint constraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.CodeEnforcement.Constraint", null, CurrentUser);
					if (constraint != null)
					{
						DBOperativeCollection dbCol = new DBOperativeCollection();
						// Selects the site-property constraint for the case's current milestone
						// process state.
						dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.SitePropertyTab));
						dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
						// Assigns rather than adds, so the tab commands queued so far lose their
						// accumulated result.
						ret = constraint.Load(dbCol);
						if (ret.IsSuccess && !ret.IsNoDataFound)
						{
							// Only NotVisibleHideField hides the tab; any other setting leaves the
							// right as computed.
							if (constraint.Setting == CDRConstraintsEnum.NotVisibleHideField)
							{
								bAccess = false;
							}
						}
					}
				}
				ret += Page.AddCommand(new CmdShowTab("tpCaseInfo", "tabPage3", bAccess));
				if (bAccess)
				{
					atLeastOneAcc= true;
				}
				bAccess = CurrentUser.HaveAccRight(path + "View Case Information/View Case Information", statusPath + "View Case Information/View/Status/" + comp.Case.CaseInfoStatus.Code);
				ret += Page.AddCommand(new CmdShowTab("tpCaseInfo", "tabPage2", bAccess));
				if (bAccess)
				{
					atLeastOneAcc= true;
				}
				bAccess = CurrentUser.HaveAccRight(path + "View Case Inspection/View Case Inspection", statusPath + "View Case Inspection/View/Status/" + comp.Case.CaseInfoStatus.Code);
				ret += Page.AddCommand(new CmdShowTab("tpCaseInfo", "tabPage1", bAccess));
				if (bAccess)
				{
					atLeastOneAcc= true;
				}
                // History uses the array form of HasAccess, with "View History" ending the type
                // path and "View" the status path.
                bAccess = CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", caseType, m_INSP, inspType, "View Inspection", "View History", "View History") && CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", m_INSP, "View Inspection", "View History", "View", "Status", comp.Case.CaseInfoStatus.Code);
				ret += Page.AddCommand(new CmdShowTab("tpCaseInfo", "tabHistory", bAccess));
				if (bAccess)
				{
					atLeastOneAcc = true;
				}
				// Keeps the placeholder tab hidden whenever any real tab is visible.
				if (atLeastOneAcc)
				{
					ret += Page.AddCommand(new CmdShowTab("tpCaseInfo", "tabPageHidden", false));
				}
				else
				{
					ret += Page.AddCommand(new CmdShowTab("tpCaseInfo", "tabPageHidden", true));
					// Selecting the placeholder keeps the pane from showing a hidden tab as
					// current.
					SetCurrentTab(GetDecoratedName("tpCaseInfo"), "tabPageHidden");
					ret += Page.AddCommand(new CmdSetInternalButtonDisabled("btReports", true));
				}
			}

			return ret;
		}

		/// <summary>
		/// Shows or hides the Record Results item of the btAction menu. It requires the type-path
		/// right under Action Menu and the status-code right for the case's current status.
		/// </summary>
		private Result SetAccessOnActionButtons(string caseType, string inspType)
		{
			Result ret = Result.Success;
			string path = @"CDR/Code Enforcement/Case Types/" + caseType + "/Inspection/" + inspType + "/View Inspection/Action Menu/";
			bool bAccess;
			IInspection comp = (IInspection) CompList.GetByID(m_INSP);
			if (comp != null)
			{
				bAccess = CurrentUser.HaveAccRight(path + "Record Results" , @"CDR/Code Enforcement/Status Codes/Inspection/View Inspection/Action Menu/Record Results/Status/" + comp.Case.CaseInfoStatus.Code);
				
				ret += Page.AddCommand(new CmdSetActionButtonCommandsVisibility("btAction", true, "mcInspRecordResults", bAccess));
			}
			return ret;
		}


        /// <summary>
        /// Shows the update-status link only when the user holds Update under View Code Violations
        /// in both the type path and the status path. A missing inspection yields a NULLComplist
        /// error.
        /// </summary>
        private Result SetAccessOnUpdateStatusLink()
        {
            Result ret = Result.Success;
            IInspection comp = (IInspection)CompList.GetByID(m_INSP);
            if (comp != null)
            {
                string[] canView ={ "CDR", "Code Enforcement", "Case Types", comp.Case.CaseType.CaseType, m_INSP, comp.InspectionType.Code, "View Inspection", "View Code Violations", "Update"};
                string[] statView = { "CDR", "Code Enforcement", "Status Codes", m_INSP, "View Inspection", "View Code Violations", "Update", "Status", comp.Case.CaseInfoStatus.Code };
                bool canUpdate = (CurrentUser.HasAccess(canView) && CurrentUser.HasAccess(statView));
                // The server label is used when present; otherwise the client control is located
                // by name suffix.
                Label lblInspStatus = (Label)FindControl("lblUpdateStatus");
                if (lblInspStatus != null)
                {
                    lblInspStatus.IsVisible = canUpdate;
                }
                else
                {
                    String strLinkKey = GetControlName("lblUpdateStatus");

                    // When no control key ends with the label name, the name equals
                    // NullDefault.StringDefault and no command is sent.
                    if (!strLinkKey.Equals(NullDefault.StringDefault))
                    {
                        ret += SetControlAttribute(strLinkKey, "Visible", canUpdate);
                    }
                }
            }
            else
            {
                //Unable to read complist object
                ret += new Result(ResultCodesApplet.NULLComplist, ResultSeverity.Error, "Unable to retrive Inspection object from the complist in SetAccessOnUpdateStatusLink()");
            }
            return ret;
        }

        /// <summary>
        /// Returns the first control-value key ending with sName, or an empty string when none
        /// does. When several keys match, enumeration order decides.
        /// </summary>
        private String GetControlName(string sName)
        {
            String strName = "";
            IDictionaryEnumerator dicEnum = VContext.ControlValues.GetEnumerator();
            if (dicEnum != null)
            {
                while (dicEnum.MoveNext())
                {
                    if (dicEnum.Key.ToString().EndsWith(sName))
                    {
                        strName = dicEnum.Key.ToString();
                        break;
                    }
                }
            }
            return strName;
        }

        /// <summary>
        /// Applies process-state constraints to server-side edit boxes right after a tab is filled.
        /// The info tab checks seven constraint types, one query each; the site tab checks one
        /// constraint covering its location fields. NotVisibleHideField hides a box and ViewOnly
        /// disables it. Nothing happens without a process state key above 1 or for other page
        /// names.
        /// </summary>
        private Result InitialLoadCheckConstraints(string loadingPage)
        {
            Result ret = Result.Success;
            IInspection comp = (IInspection)CompList.GetByID(m_INSP);

            if ((comp != null) && (comp.Case.ProcessState.ProcessStateKey > 1))
            {
                IConstraint constraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.CodeEnforcement.Constraint", null, CurrentUser);
                if (constraint != null)
                {
                    DBOperativeCollection dbCol = new DBOperativeCollection();

                    // Each query selects one control type for the case's current milestone process
                    // state.
                    if (loadingPage == "CaseInspViewerInfoTab")
                    {
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionCaseGroup));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            // NotConstrained and settings other than the two handled cases leave
                            // the box unchanged.
                            if (constraint.Setting != CDRConstraintsEnum.NotConstrained)
                            {
                                EditBox ebCaseGroup = (EditBox)FindControl(GetDecoratedName("ebCaseGroup"));
                                if (ebCaseGroup != null)
                                {
                                    switch (constraint.Setting)
                                    {
                                        case CDRConstraintsEnum.NotVisibleHideField:
                                            ebCaseGroup.Visible = false;
                                            break;
                                        case CDRConstraintsEnum.ViewOnly:
                                            ebCaseGroup.Enabled = false;
                                            break;
                                    }
                                }
                            }
                        }

                        // Starts each query from a new collection and a cleared constraint, so the
                        // previous query's conditions and setting cannot leak into this one.
                        dbCol = new DBOperativeCollection();
                        constraint.Clear();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionResolutionCode));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting != CDRConstraintsEnum.NotConstrained)
                            {
                                EditBox ebResolutionCode = (EditBox)FindControl(GetDecoratedName("ebResolutionCode"));
                                if (ebResolutionCode != null)
                                {
                                    switch (constraint.Setting)
                                    {
                                        case CDRConstraintsEnum.NotVisibleHideField:
                                            ebResolutionCode.Visible = false;
                                            break;
                                        case CDRConstraintsEnum.ViewOnly:
                                            ebResolutionCode.Enabled = false;
                                            break;
                                    }
                                }
                            }
                        }

                        dbCol = new DBOperativeCollection();
                        constraint.Clear();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionSource));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting != CDRConstraintsEnum.NotConstrained)
                            {
                                EditBox ebSource = (EditBox)FindControl(GetDecoratedName("ebSource"));
                                if (ebSource != null)
                                {
                                    switch (constraint.Setting)
                                    {
                                        case CDRConstraintsEnum.NotVisibleHideField:
                                            ebSource.Visible = false;
                                            break;
                                        case CDRConstraintsEnum.ViewOnly:
                                            ebSource.Enabled = false;
                                            break;
                                    }
                                }
                            }
                        }

                        dbCol = new DBOperativeCollection();
                        constraint.Clear();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionExpirationDate));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting != CDRConstraintsEnum.NotConstrained)
                            {
                                EditBox ebExpireDateTime = (EditBox)FindControl(GetDecoratedName("ebExpireDateTime"));
                                if (ebExpireDateTime != null)
                                {
                                    switch (constraint.Setting)
                                    {
                                        case CDRConstraintsEnum.NotVisibleHideField:
                                            ebExpireDateTime.Visible = false;
                                            break;
                                        case CDRConstraintsEnum.ViewOnly:
                                            ebExpireDateTime.Enabled = false;
                                            break;
                                    }
                                }
                            }
                        }

                        dbCol = new DBOperativeCollection();
                        constraint.Clear();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionCaseName));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting != CDRConstraintsEnum.NotConstrained)
                            {
                                EditBox ebCaseName = (EditBox)FindControl(GetDecoratedName("ebCaseName"));
                                if (ebCaseName != null)
                                {
                                    switch (constraint.Setting)
                                    {
                                        case CDRConstraintsEnum.NotVisibleHideField:
                                            ebCaseName.Visible = false;
                                            break;
                                        case CDRConstraintsEnum.ViewOnly:
                                            ebCaseName.Enabled = false;
                                            break;
                                    }
                                }
                            }
                        }

                        dbCol = new DBOperativeCollection();
                        constraint.Clear();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionPriority));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting != CDRConstraintsEnum.NotConstrained)
                            {
                                EditBox ebPriority = (EditBox)FindControl(GetDecoratedName("ebPriority"));
                                if (ebPriority != null)
                                {
                                    switch (constraint.Setting)
                                    {
                                        case CDRConstraintsEnum.NotVisibleHideField:
                                            ebPriority.Visible = false;
                                            break;
                                        case CDRConstraintsEnum.ViewOnly:
                                            ebPriority.Enabled = false;
                                            break;
                                    }
                                }

                                // The priority description box is only hidden, never disabled.
                                EditBox ebPriorityDesc = (EditBox)FindControl(GetDecoratedName("ebPriorityDesc"));
                                if (ebPriorityDesc != null)
                                {
                                    if (constraint.Setting == CDRConstraintsEnum.NotVisibleHideField)
                                    {
                                        ebPriorityDesc.Visible = false;
                                    }
                                }
                            }

                        }

                        dbCol = new DBOperativeCollection();
                        constraint.Clear();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionComments));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting != CDRConstraintsEnum.NotConstrained)
                            {
                                // Comments use an HTMLComments control rather than an EditBox.
                                HTMLComments ebComments = (HTMLComments)FindControl(GetDecoratedName("ebComments"));
                                if (ebComments != null)
                                {
                                    switch (constraint.Setting)
                                    {
                                        case CDRConstraintsEnum.NotVisibleHideField:
                                            ebComments.Visible = false;
                                            break;
                                        case CDRConstraintsEnum.ViewOnly:
                                            ebComments.Enabled = false;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    // On this path dbCol is still the empty collection created above, because the
                    // info-tab branch did not run.
                    if (loadingPage == "CaseInspViewerSiteTab")
                    {
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.SitePropertyTab));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting != CDRConstraintsEnum.NotConstrained)
                            {
                                EditBox ebAddress = (EditBox)FindControl(GetDecoratedName("ebAddress"));
                                EditBox ebParcel = (EditBox)FindControl(GetDecoratedName("ebParcel"));
                                EditBox ebPropertyID = (EditBox)FindControl(GetDecoratedName("ebPropertyID"));
                                EditBox ebApplLocation = (EditBox)FindControl(GetDecoratedName("ebApplLocation"));
                                // The constraint is applied only when all four location boxes are
                                // found; the asset box is optional and null-checked.
                                if (ebAddress != null && ebParcel != null && ebPropertyID != null && ebApplLocation != null)
                                {
                                    EditBox ebAsset = (EditBox)FindControl(GetDecoratedName("ebAsset"));
                                    switch (constraint.Setting)
                                    {
                                        case CDRConstraintsEnum.NotVisibleHideField:
                                            ebAddress.Visible = false;
                                            ebParcel.Visible = false;
                                            ebPropertyID.Visible = false;
                                            ebApplLocation.Visible = false;
                                            if (ebAsset != null)
                                            {
                                                ebAsset.Visible = false;
                                            }
                                            break;
                                        case CDRConstraintsEnum.ViewOnly:
                                            ebAddress.Enabled = false;
                                            ebParcel.Enabled = false;
                                            ebPropertyID.Enabled = false;
                                            ebApplLocation.Enabled = false;
                                            if (ebAsset != null)
                                            {
                                                ebAsset.Enabled = false;
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Navigation counterpart of InitialLoadCheckConstraints. It queues client attribute
        /// commands, since the page is not rebuilt. Each constrained field is set not required,
        /// then hidden for NotVisibleHideField and shown for any other setting. A field whose
        /// constraint query finds no row gets no command and keeps its current state. Without a
        /// process state, every field is shown.
        /// </summary>
        private Result InfoNextPrevCheckConstraints()
        {
            Result ret = Result.Success;
            IInspection comp = (IInspection)CompList.GetByID(m_INSP);

            if (comp != null)
            {
                if (comp.Case.ProcessState.ProcessStateKey > 1)
                {
                    IConstraint constraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.CodeEnforcement.Constraint", null, CurrentUser);
                    if (constraint != null)
                    {
                        DBOperativeCollection dbCol = new DBOperativeCollection();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionCaseGroup));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        // Each query replaces ret with its load result before commands are added.
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting == CDRConstraintsEnum.NotVisibleHideField)
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCaseGroup"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCaseGroup"), "Visible", false));
                            }
                            else
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCaseGroup"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCaseGroup"), "Visible", true));
                            }
                        }

                        dbCol = new DBOperativeCollection();
                        constraint.Clear();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionResolutionCode));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting == CDRConstraintsEnum.NotVisibleHideField)
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebResolutionCode"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebResolutionCode"), "Visible", false));
                            }
                            else
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebResolutionCode"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebResolutionCode"), "Visible", true));
                            }
                        }

                        dbCol = new DBOperativeCollection();
                        constraint.Clear();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionSource));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting == CDRConstraintsEnum.NotVisibleHideField)
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebSource"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebSource"), "Visible", false));
                            }
                            else
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebSource"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebSource"), "Visible", true));
                            }
                        }

                        dbCol = new DBOperativeCollection();
                        constraint.Clear();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionCaseName));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting == CDRConstraintsEnum.NotVisibleHideField)
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCaseName"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCaseName"), "Visible", false));
                            }
                            else
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCaseName"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCaseName"), "Visible", true));
                            }
                        }

                        dbCol = new DBOperativeCollection();
                        constraint.Clear();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionExpirationDate));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting == CDRConstraintsEnum.NotVisibleHideField)
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebExpireDateTime"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebExpireDateTime"), "Visible", false));
                            }
                            else
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebExpireDateTime"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebExpireDateTime"), "Visible", true));
                            }
                        }

                        dbCol = new DBOperativeCollection();
                        constraint.Clear();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionPriority));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            // Priority and its description box are hidden or shown together.
                            if (constraint.Setting == CDRConstraintsEnum.NotVisibleHideField)
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Visible", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Visible", false));
                            }
                            else
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Visible", true));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Visible", true));
                            }
                        }

                        dbCol = new DBOperativeCollection();
                        constraint.Clear();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.InspectionComments));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting == CDRConstraintsEnum.NotVisibleHideField)
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Visible", false));
                            }
                            else
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Visible", true));
                            }
                        }

                        // The site-property constraint covers address, parcel, property id,
                        // application location and, when enabled, the asset box.
                        dbCol = new DBOperativeCollection();
                        constraint.Clear();
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.SitePropertyTab));
                        dbCol.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, comp.Case.ProcessState.ProcessStateKey));
                        ret = constraint.Load(dbCol);
                        if (ret.IsSuccess && !ret.IsNoDataFound)
                        {
                            if (constraint.Setting == CDRConstraintsEnum.NotVisibleHideField)
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Visible", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Visible", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Visible", false));
                                // Asset commands are sent only when the asset feature is on;
                                // otherwise the box stays as InitialLoad left it.
                                if (HasAsset)
                                {
                                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAsset"), "Required", false));
                                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAsset"), "Visible", false));
                                }
                                // Application location receives only visibility, never a Required
                                // attribute.
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplLocation"), "Visible", false));
                            }
                            else
                            {
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Visible", true));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Visible", true));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Required", false));
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Visible", true));
                                if (HasAsset)
                                {
                                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAsset"), "Required", false));
                                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAsset"), "Visible", true));
                                }
                                ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplLocation"), "Visible", true));
                            }
                        }
                    }
                }
                else
                {
                    // With no process state, every constrained field is shown and made not
                    // required.
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCaseGroup"), "Required", false));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCaseGroup"), "Visible", true));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebResolutionCode"), "Required", false));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebResolutionCode"), "Visible", true));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Required", false));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Visible", true));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Required", false));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Visible", true));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCaseName"), "Required", false));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCaseName"), "Visible", true));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebSource"), "Required", false));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebSource"), "Visible", true));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebExpireDateTime"), "Required", false));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebExpireDateTime"), "Visible", true));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Required", false));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Visible", true));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Required", false));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Visible", true));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Required", false));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Visible", true));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Required", false));
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Visible", true));
                    if (HasAsset)
                    {
                        ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAsset"), "Required", false));
                        ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAsset"), "Visible", true));
                    }
                    ret += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplLocation"), "Visible", true));
                }
            }

            return ret;
        }

		/// <summary>
		/// Opens an asset viewer for the case's asset when its key is above 1. When both linear
		/// bounds are 0 or less, the plain asset viewer opens; otherwise the roadway viewer opens
		/// with the from/to feet. For example bounds 0 and 250 open the roadway viewer.
		/// </summary>
		public Result OnAssetInfoViewer()
		{
			Result ret = Result.Success;
			IInspection comp = (IInspection)CompList.GetByID(m_INSP);
			if (comp != null)
			{
				// Loads the case first when needed; the load result is not checked.
				if (!comp.Case.IsLoaded)
				{
					comp.Case.LoadByKey();
				}
                if (comp.Case.Asset.AssetKey > 1)
                {
					if ((comp.Case.LinearFromFeet <= 0) && (comp.Case.LinearToFeet <= 0))
					{
						ret = CallChildApplet("Welririx.AssetManagement.AssetInfoViewerApplet", null, comp.Case.Asset.AssetKey);
					}
					else
					{
						ret = CallChildApplet("Welririx.AssetManagement.Roadway.RoadwayInfoViewerApplet", null, comp.Case.Asset.AssetKey, comp.Case.LinearFromFeet, comp.Case.LinearToFeet, true);
					}
                }
			}
			return ret;
		}

        #region Callback handlers

        public Result OnRecordResult()
        {
            Result ret = Result.Success;
            // Located by the history key substring; the grid state must exist, since it is used
            // without a null check.
            GridState csGrid = GetControlValContaining<GridState>(HistoryGridKey);
            csGrid.Refresh(true);

            //gets the grid we are checking from, refreshes it, and sees if it has any selected rows. If it does, it opens up the results applet
            if (csGrid.SelectedKeys != null && csGrid.SelectedKeys.Length > 0)
            {
                //check if there are more than one selected rows. If so, then open up the next viewer
                if (csGrid.SelectedKeys.Length == 1)
                {
                    //only one row selected, continue as normal
                    CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet", new EventDelegate(ReloadInfoViewer), csGrid.SelectedKeys);
                }
                else
                {
                    //more than one selected
                    CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultGroupApplet", new EventDelegate(ReloadInfoViewer), csGrid.SelectedKeys);
                }
            }
            else
            {
                //alert to tell the user a row must be selected
                OpenMessageBox(LoadLocalString(NoSelectedInspectionsLocalizedKey));
            }

            return ret;
        }

        /// <summary>
        /// Close callback for record-results flows. When values[0] converts to true, the case's
        /// inspections are reloaded and the history grid refreshed. An exception while finding or
        /// refreshing the grid becomes an error result with code -1.
        /// </summary>
        public Result OnRecordResultCallback(params object[] values)
        {
            Result ret = Result.Success;
            if (values != null && values.Length > 0 && Convert.ToBoolean(values[0]))
            {
                IInspection inspection = CompList.GetById<IInspection>(m_INSP);
                // The grid refresh runs only when this reload succeeded.
                ret = inspection.Case.Inspections.Load();
                if (ret.IsSuccess)
                {
                    try
                    {
                        GridState hGrid = GetControlValContaining<GridState>(HistoryGridKey);
                        if(hGrid != null)
                        {
                            ret = hGrid.Refresh(true);
                        }
                    }
                    catch (Exception e)
                    {
                        ret = new Result(-1, ResultSeverity.Error,"Could not find history gridstate.",e);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Reloads the case's code violations and refreshes the violated-code grid when it is
        /// found; without an inspection, it returns Success and changes nothing.
        /// </summary>
        public Result ReloadCaseCodeViolationsGrid(params object[] vals)
        {
            Result ret = Result.Success;
            IInspection inspection = (IInspection)CompList.GetByID(m_INSP);
            if (inspection != null)
            {
                ret = inspection.Case.CodeViolations.Load();
                if (ret.IsSuccess)
                {
                    GridState grid = (GridState)GetControlValue(GetDecoratedName("gViolatedCode"));
                    if (grid != null)
                    {
                        grid.Refresh(true);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Numeric codes passed to Result constructors by the applet's own error paths.
        /// </summary>
        public struct ResultCodesApplet
        {
            public static long NOTBEGINTransaction = 0;
            public static long FAILEDOperation = 1;
            public static long UNABLEToReadResource = 2;
            public static long NULLComplist = 3;
        }

        #endregion
	}

}
