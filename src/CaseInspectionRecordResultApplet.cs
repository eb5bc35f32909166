/*
 * Runs the popup window where a user records the result of one case inspection. It keeps three
 * components in the component list under fixed IDs: the inspection being recorded, a second
 * inspection used as the re-inspection, and violated-code (compliance) data. InitView loads the
 * inspection and opens the page, and InitialLoad fills the first tab; the remaining tabs load on
 * demand through the Rule_swp handlers. Saving checks the result code and inspector, then records
 * the result directly, opens a re-inspection or compliance modal page whose OK handler closes with
 * SaveInspection, or records an automatic compliance status. Access rights built from case type,
 * inspection type and case status show or hide tabs, grids, links and save buttons. Per-window
 * data lives in state values and in session keys prefixed with the instance ID, and
 * CleanUpStateSettings clears them.
 */
namespace Welririx.CDR.CodeEnforcement
{
    using System;
    using Welririx.CDR;
    using Welririx.Core;
    using Welririx.Core.AccessControl;
    using Welririx.Core.Business;
    using Welririx.Resources;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;

    /// <summary>
    /// Everything that must survive a postback is kept in the base class's state store or in the
    /// session, never in instance fields, because each request works on a new applet object.
    /// </summary>
    public class CaseInspectionRecordResultApplet : InfoViewerApplet
    {
        /// <summary>
        /// Numeric codes placed in the Result objects this class builds when one of its own steps
        /// fails.
        /// </summary>
        public struct ResultCodesApplet
        {
            // Common result codes
            public static long NOTBEGINTransaction = 0;
            /// <summary>
            /// Used by DisplayMessage when showing the loaded text fails.
            /// </summary>
            public static long FAILEDOperation = 1;
            /// <summary>
            /// Used by DisplayMessage when the localized string cannot be loaded.
            /// </summary>
            public static long UNABLEToReadResource = 2;
            /// <summary>
            /// Used when the inspection component cannot be found in the component list.
            /// </summary>
            public static long NULLComplist = 3;
        }

        /// <summary>
        /// Undecorated ID of the code-violations grid; GetDecoratedName adds this applet's prefix,
        /// and GetControlName finds the full key by matching this suffix.
        /// </summary>
        private const string m_GRID_ID = "gViolatedCode";

        /// <summary>
        /// Component-list ID of the inspection whose result is being recorded. The same text also
        /// serves as a path segment in the HasAccess calls further down.
        /// </summary>
        private const string m_CaseInspection = "Inspection";
        /// <summary>
        /// Component-list ID of the second inspection component, which holds the re-inspection
        /// scheduled while saving.
        /// </summary>
        private const string m_CaseReInspection = "ReInspection";
        /// <summary>
        /// Component-list ID of the violated-code component that carries compliance data into
        /// RecordInspectionResult.
        /// </summary>
        private const string m_CaseComplianceInfo = "ViolatedCode";

        /// <summary>
        /// Moniker of the child applet that lets the user pick an inspection detail type; its close
        /// callback is OnInspectionDetailPopupClosed.
        /// </summary>
        private const string InspectionDetailsPopupAppletMoniker = "Welririx.CDR.CodeEnforcement.CaseInspectionDetailsPopupApplet";
        /// <summary>
        /// Moniker used to create new inspection detail components, both when adding and when
        /// deleting.
        /// </summary>
        private const string InspectionDetailMoniker = "Welririx.CDR.CodeEnforcement.InspectionDetail";

        private const int m_nActionAdd = 1;
        private const int m_nActionUpd = 2;
        /// <summary>
        /// State key for a bool that SetDefaultValues sets to false and the successful save and OK
        /// paths set to true; OnClose and OnCancelClick hand it back to the caller so the parent
        /// knows whether to refresh.
        /// </summary>
        private const string UPDATED = "Updated";

        /// <summary>
        /// Session key, unique per applet instance, that holds the ID of the control which opened a
        /// popup; PopupClosed reads it to know where to write the chosen value, then removes it.
        /// </summary>
        protected string SessionPopupSource
        {
            get { return this.VContext.InstanceId + "_SOURCE"; }
        }

        /// <summary>
        /// Session key for the key passed to InitInfoViewer; the instance-ID prefix keeps two open
        /// viewers from overwriting each other.
        /// </summary>
        private string InitialValue
        {
            get { return this.VContext.InstanceId + "_InfoViewerInitVal"; }
        }

        /// <summary>
        /// Session key for the component name passed to InitInfoViewer.
        /// </summary>
        public string ComponentName
        {
            get { return this.VContext.InstanceId + "_InfoViewerComponentName"; }
        }

        /// <summary>
        /// Session key for the ID of the inspections grid found when the viewer was initialized.
        /// </summary>
        private string GridName
        {
            get { return this.VContext.InstanceId + "_InfoViewerGridName"; }
        }

        /// <summary>
        /// Session key naming the grid column used as the record key, set to the inspection key
        /// column by InitInfoViewer.
        /// </summary>
        private string ZoomColumn
        {
            get { return this.VContext.InstanceId + "_LastZoomColumn"; }
        }

        /// <summary>
        /// Reloads the inspection and then refreshes the code-violations grid so it shows the
        /// reloaded data. The arguments are not read. It returns Success when the inspection is
        /// missing, and the load result otherwise; a failed load leaves the grid as it was.
        /// </summary>
        public Result ReloadCaseCodeViolationsGrid(params object[] vals)
        {
            Result result = Result.Success;

            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(obInspection != null)
            {
                result = obInspection.Load();
                if(result.IsSuccess)
                {
                    GridState obCodeViolationsGridState = (GridState)this.GetControlValue(this.GetDecoratedName(CaseInspectionRecordResultApplet.m_GRID_ID));
                    if(obCodeViolationsGridState != null)
                    {
                        obCodeViolationsGridState.Refresh(true);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Address of the page this applet drives, built under the applet's page path.
        /// </summary>
        protected override string PageUrl
        {
            get { return this.PagePath + "/CaseInspectionRecordResult.aspx"; }
        }

        /// <summary>
        /// Holds "caseType/inspectionType" for the record last checked by
        /// SetAccessFromInspectionType, which compares against it to decide whether tab and
        /// save-button rights must be worked out again.
        /// </summary>
        protected string CurrentInspType
        {
            get { return (string) this.GetStateValue("CurrentInspType"); }
            set { this.SaveStateValue("CurrentInspType", value); }
        }

        public string AccessType
        {
            get{ return "RecordResult"; }
        }

        /// <summary>
        /// Builds the access-right prefix for the current case and inspection type from
        /// CurrentInspType. For example, "Housing/Initial" gives "CDR/Code Enforcement/Case
        /// Types/Housing/Inspection/Initial/Record Inspection Results/". It returns null until
        /// SetAccessFromInspectionType has stored a type.
        /// </summary>
        public string BaseAccessPath
        {
            get
            {
                if(this.CurrentInspType != null)
                {
                    string strCaseType = this.CurrentInspType.Split('/')[0];
                    string strInspType = this.CurrentInspType.Split('/')[1];
                    return "CDR/Code Enforcement/Case Types/" + strCaseType + "/Inspection/" + strInspType + "/Record Inspection Results/";
                }
                else
                {
                    return null;
                }

            }
        }

        /// <summary>
        /// Result code of the inspection as last loaded or saved. It reads as an empty string when
        /// nothing has been stored yet.
        /// </summary>
        private string InitialResultCode
        {
            get { return this.GetStateValue("InitialResultCode") == null ? "" : this.GetStateValue("InitialResultCode").ToString(); }
            set { this.SaveStateValue("InitialResultCode", value); }
        }

        /// <summary>
        /// Adds no state of its own; all cleanup of this applet's keys happens in
        /// CleanUpStateSettings.
        /// </summary>
        protected override Result RetrieveStateSettings()
        {
            return base.RetrieveStateSettings();
        }


        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
        }

        /// <summary>
        /// Removes the plain state keys used by this class and the instance-prefixed session key
        /// names, so a reused instance ID starts without the previous window's page, type, zoom,
        /// popup source or update flag.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            this.ClearStateValue("CurrentPage");
            this.ClearStateValue("CurrentInspType");
            this.ClearStateValue("IsZoomView");
            this.ClearStateValue(CaseInspectionRecordResultApplet.UPDATED);
            this.ClearStateValue("CurrentAction");

            this.ClearStateValue(this.InitialValue);
            this.ClearStateValue(this.ComponentName);
            this.ClearStateValue(this.GridName);
            this.ClearStateValue(this.ZoomColumn);
            this.ClearStateValue(this.SessionPopupSource);

            this.ClearStateValue("InitialResultCode");
        }

        #region Default Bindings and Rules for Page

        /// <summary>
        /// Prepares a fresh window. Strict validation is switched on, the component list is
        /// emptied, and the three components are created and registered under their IDs. The
        /// inspection and the re-inspection are two separate instances built from the same moniker.
        /// A component whose creation returns null is simply not registered, so later GetByID calls
        /// return null and the handlers' null checks skip their work. Any exception is shown in an
        /// error box, and the base class's result is returned unchanged.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            this.PageValidationMode = PageValidationMode.Strict;
            try
            {
                result = base.SetDefaultValues();

                if(this.CompList != null)
                {
                    // The list is cleared before adding so that IDs from an earlier use of this
                    // instance cannot clash with the new components.
                    this.CompList.Clear();
                }

                IInspection obInspection = (IInspection)ServerApplication.NewComponent("Welririx.CDR.CodeEnforcement.Inspection", null, this.CurrentUser);
                if(obInspection != null)
                {
                    this.CompList.Add(obInspection, CaseInspectionRecordResultApplet.m_CaseInspection);
                }

                IInspection obReInspection = (IInspection)ServerApplication.NewComponent("Welririx.CDR.CodeEnforcement.Inspection", null, this.CurrentUser);
                if(obReInspection != null)
                {
                    this.CompList.Add(obReInspection, CaseInspectionRecordResultApplet.m_CaseReInspection);
                }

                IViolatedCode obViolatedCode = (IViolatedCode)ServerApplication.NewComponent("Welririx.CDR.CodeEnforcement.ViolatedCode", null, this.CurrentUser);
                if(obViolatedCode != null)
                {
                    this.CompList.Add(obViolatedCode, CaseInspectionRecordResultApplet.m_CaseComplianceInfo);
                }

                // Nothing has been saved yet, so the parent is told there was no change unless a
                // later save sets this flag to true.
                this.SaveStateValue(CaseInspectionRecordResultApplet.UPDATED, false);

            }
            catch(Exception e)
            {
                this.OpenErrorBox(e);
            }

            return result;
        }

        /// <summary>
        /// Depth-first search of the control tree. It returns the first NavigationBar in document
        /// order: the control itself if it is one, otherwise the first match found among its
        /// children in turn. It returns null when the subtree holds none.
        /// </summary>
        private NavigationBar findNavBar(System.Web.UI.Control cont)
        {
            if(cont is NavigationBar)
            {
                return cont as NavigationBar;
            }
            else
            {
                if(cont.HasControls())
                {
                    for(int i = 0; i < cont.Controls.Count; i++)
                    {
                        NavigationBar foundNavBar = findNavBar(cont.Controls[i]);
                        if(foundNavBar != null)
                        {
                            return foundNavBar;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Queues client commands that enable or disable the assign and save-and-close buttons on
        /// the page's navigation bar; passing true disables them. The results of both commands are
        /// combined, so either one failing marks the result as failed.
        /// </summary>
        private Result DisableSaveButton(bool Disable)
        {
            Result result = Result.Success;


            result += this.Page.AddCommand(new CmdSetInternalButtonDisabled("nbCaseInspectionRecordResult", "btnAssignInspection", Disable));
            result += this.Page.AddCommand(new CmdSetInternalButtonDisabled("nbCaseInspectionRecordResult", "btnSaveClose", Disable));

            return result;
        }

        /// <summary>
        /// Records which inspection the viewer shows and how it navigates. The key, component name,
        /// grid ID and zoom column go into instance-prefixed session keys, and copies go into state
        /// under fixed names. The grid ID is taken from the first control value whose key contains
        /// "gCaseInspections"; without one, those two session entries are left unset. It always
        /// returns Success.
        /// </summary>
        public override Result InitInfoViewer(object key, string componentName)
        {
            this.VContext.Session[this.InitialValue] = key;
            this.VContext.Session[this.ComponentName] = componentName;
            GridState gridState = (GridState)this.GetControlValueContaining("gCaseInspections");
            if(gridState != null)
            {
                string gridName = gridState.ID;
                this.VContext.Session[this.GridName] = gridName;
                this.VContext.Session[this.ZoomColumn] = "Inspection.CaseInspectionKey";
            }

            this.SaveStateValue("InfoViewerGridName", this.GetDecoratedName("gCaseInspections"));
            this.SaveStateValue("InfoViewerInitVal", key);
            this.SaveStateValue("InfoViewerComponentName", componentName);
            this.SaveStateValue("LastZoomColumn", "Inspection.CaseInspectionKey");

            return Result.Success;

        }

        #endregion
        #region Record Result Binding n Rules for Pop up window
        /// <summary>
        /// Entry point that opens the record-result window for one inspection. objKey must hold a
        /// boxed int; anything else throws InvalidCastException, which is caught and shown in an
        /// error box. The inspection is loaded by key, its case is loaded when the case key is
        /// above 1, and then an 800×636 window opens. CurrentPage is set so that InitialLoad on
        /// that window takes the record-result branch.
        /// </summary>
        public override Result InitView(object objKey)
        {
            Result result = Result.Success;


            try
            {
                int intCaseInspectionKey = (int)objKey;

                // Only fills in a default, so a zoom flag already stored by the array overload is
                // not overwritten.
                if(this.GetStateValue("IsZoomView") == null)
                {
                    this.SaveStateValue("IsZoomView", false);
                }

                this.InitInfoViewer(intCaseInspectionKey, CaseInspectionRecordResultApplet.m_CaseInspection);

                IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
                // The key is set on the component registered in SetDefaultValues; if that
                // component was never registered, this line throws and the catch shows the error.
                obInspection.CaseInspectionKey = intCaseInspectionKey;

                result = obInspection.LoadByKey();
                if(result.IsSuccess)
                {
                    // Only case keys above 1 are loaded; otherwise the case is left as the
                    // inspection's load provided it.
                    if(obInspection.Case.CaseKey > 1)
                    {
                        obInspection.Case.LoadByKey();
                    }

                    result = this.OpenWindow(this.PagePath + "/CaseInspectionRecordResult.aspx", 800, 636);

                    this.SaveStateValue("CurrentPage", "CaseInspectionRecordResult.aspx");
                }
                else
                {
                    // Throwing turns the failed load into an error box through the catch below,
                    // while result keeps the failure for the caller.
                    throw new Exception(result.Description);
                }
            }
            catch(Exception e)
            {
                this.OpenErrorBox(e);
            }

            return result;
        }

        /// <summary>
        /// Array form of InitView. When the array holds exactly two elements, element 1 is a bool
        /// saved as the zoom flag and element 0 is the int inspection key; with one element only
        /// the key is used. A null array returns an error Result instead of opening anything.
        /// </summary>
        public Result InitView(object[] oParam)
        {
            Result retResult = Result.Success;
            if(oParam != null)
            {
                if(oParam.Length == 2)
                {
                    this.SaveStateValue("IsZoomView", (bool)oParam[1]);
                }
                // The int is boxed back to object, so this calls the object overload above rather
                // than this one.
                retResult = this.InitView((int)oParam[0]);
            }
            else
            {
                retResult = new Result(3507001, ResultSeverity.Error, "No Inspection Key Provided");
            }

            return retResult;
        }

        /// <summary>
        /// Runs when a page opened by this applet first loads, and branches on the CurrentPage
        /// state value. On the record-result page it enables the save buttons, loads the Results
        /// tab, runs the base load, remembers the result code, and applies type-based access. On
        /// the re-inspection page it copies the case's assigned inspector onto the re-inspection.
        /// Other pages fall through and return Success.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            string currPage = "";
            currPage = (string)this.GetStateValue("CurrentPage");
            if(currPage.Length > 0 && currPage.CompareTo("CaseInspectionRecordResult.aspx") == 0)
            {
                CaseInspectionRecordResult page = this.VContext.Page as CaseInspectionRecordResult;

                // Buttons are enabled first; SetAccessFromInspectionType below disables them again
                // when the user lacks the record-results right and the inspection type differs
                // from the stored one.
                this.DisableSaveButton(false);

                TabPane tabPane = (TabPane)page.FindControl("tpResultInfo");

                // Only tab pages whose moniker names this applet are bound to this instance. Only
                // the Results tab is filled here; the other tabs are filled later by their
                // Rule_swp handlers when they are shown.
                foreach(System.Web.UI.Control ctrl in tabPane.Controls)
                {
                    TabPage tabPage = ctrl as TabPage;
                    if(tabPage.Moniker == "Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet")
                    {
                        // Setting AppletId routes the tab's events back to this instance rather
                        // than to a new applet.
                        tabPage.AppletId = this.VContext.InstanceId;
                        switch(tabPage.Method)
                        {
                            case "Rule_swpResults":
                                result = tabPage.LoadContent(this.PagePath + "/CaseInspRecResultsTabResults.ascx");
                                break;
                            default:
                                break;
                        }
                    }
                }

                result += base.InitialLoad();
                if(result.IsSuccess)
                {
                    IInspection insp = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
                    if(insp != null)
                    {
                        // This is the result code the record had on load, kept so that later steps
                        // have the original value to refer to.
                        this.InitialResultCode = insp.InspectionResult.Code;
                    }
                }
                // Passing false means the save buttons are only re-evaluated when the inspection
                // type differs from CurrentInspType.
                result += this.SetAccessFromInspectionType(false);
            }
            else if(currPage.Length > 0 && currPage.CompareTo("CaseReInspection.aspx") == 0)
            {
                IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
                IInspection obReInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseReInspection);
                if(obInspection != null && obReInspection != null)
                {
                    IEmployee assignedEmp = null;
                    // Asks the case for the inspector assigned to this inspection; the
                    // re-inspection is prefilled only when that call succeeds and returns an
                    // employee.
                    result = obInspection.Case.GetAssignedInspector(obInspection, ref assignedEmp);
                    if(result.IsSuccess && assignedEmp != null)
                    {
                        obReInspection.AssignedTo = assignedEmp;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the inspection-detail picker with the inspection as its argument. The current
        /// source control ID is stored first so the popup result can be routed back. Nothing
        /// happens, and Success is returned, if the inspection is missing.
        /// </summary>
        public Result OnAddInspectionDetail()
        {
            Result result = Result.Success;

            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(obInspection != null)
            {
                this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
                result = this.CallChildApplet(CaseInspectionRecordResultApplet.InspectionDetailsPopupAppletMoniker, new EventDelegate(this.OnInspectionDetailPopupClosed), obInspection, true);
            }

            return result;
        }

        /// <summary>
        /// Close callback of the inspection-detail picker. val[2] is read as the chosen detail type
        /// key in text form. If the inspection already has a detail of that type nothing is added;
        /// otherwise a detail is created in the store, appended to the in-memory list, and the grid
        /// refreshed. Example: val[2] = "12" with no existing type-12 detail creates one; a second
        /// pick of 12 does nothing. Arrays of fewer than three elements, or an empty val[2], are
        /// ignored.
        /// </summary>
        public Result OnInspectionDetailPopupClosed(params object[] val)
        {
            Result result = Result.Success;

            GridState gridState = this.FindGridState("gridInspectionDetails");
            // The grid must exist on the page, since the new row is only shown by refreshing it.
            if(gridState != null && val.Length > 2 && val[2].ToString().Length > 0)
            {
                bool bDup = false;
                int intInspectionDetailTypeKey = int.Parse(val[2].ToString());
                IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
                foreach(IInspectionDetail obInspDetail in obInspection.InspectionDetails)
                {
                    if(obInspDetail.InspectionDetailType.InspectionDetailTypeKey == intInspectionDetailTypeKey)
                    {
                        bDup = true;
                        break;
                    }
                }

                if(!bDup)
                {
                    IInspectionDetail newDetail = (IInspectionDetail)this.NewComponent(CaseInspectionRecordResultApplet.InspectionDetailMoniker);

                    newDetail.InspectionDetailType.InspectionDetailTypeKey = intInspectionDetailTypeKey;
                    newDetail.Inspection.CaseInspectionKey = obInspection.CaseInspectionKey;

                    // The detail is written to the store first, and added to the in-memory list
                    // only if that write succeeded, so the list never shows a row that was not
                    // saved.
                    result = newDetail.AddInspectionDetail();

                    if(result.IsSuccess)
                    {
                        obInspection.InspectionDetails.Add(newDetail);

                        gridState.Refresh(true);
                    }
                }

            }

            return result;
        }

        /// <summary>
        /// Tab handler: keys[0] is the tab page ID. It loads the case-details user control into
        /// that tab and, if the load succeeds, applies the case-detail access rights to its grid.
        /// </summary>
        public Result Rule_swpCaseDetails(params object[] keys)
        {
            Result result = Result.Success;

            result = this.FillTab(this.VContext.SourceID, (string)keys[0], this.PagePath + "/CaseInspectionDetails.ascx");
            if(result.IsSuccess)
            {
                result = this.SetAccessOnCaseDetailArea();
            }

            return result;
        }

        /// <summary>
        /// Tab handler that loads the inspection-details user control into tab keys[0], then
        /// applies the inspection-detail grid rights.
        /// </summary>
        public Result Rule_swpInspectionDetails(params object[] keys)
        {
            Result result = Result.Success;

            result = this.FillTab(this.VContext.SourceID, (string)keys[0], this.PagePath + "/InspectionViewerDetails.ascx");
            if(result.IsSuccess)
            {
                result = this.SetAccessOnInspectionDetailArea();
            }

            return result;
        }

        /// <summary>
        /// Tab handler for the comments tab; no access check is applied after the load.
        /// </summary>
        public Result Rule_swpComments(params object[] keys)
        {
            Result result = Result.Success;

            result = this.FillTab(this.VContext.SourceID, (string)keys[0], this.PagePath + "/CaseInspRecResultsTabComments.ascx");

            return result;
        }

        /// <summary>
        /// Tab handler for the code-violations tab; after the load it shows or hides the
        /// update-status link, and the result of that step is not added to the returned result.
        /// </summary>
        public Result Rule_swpCodeViolations(params object[] keys)
        {
            Result result = Result.Success;

            result = this.FillTab(this.VContext.SourceID, (string)keys[0], this.PagePath + "/CaseInspRecResultsTabCodeViols.ascx");

            if(result.IsSuccess)
            {
                this.SetAccessOnUpdateStatusLink();
            }
            return result;
        }

        /// <summary>
        /// Reloads the current inspection from the store when its key is above 1. The key is saved
        /// before Clear and written back afterwards, because Clear also resets the key that
        /// LoadByKey needs. The grids are updated only after a successful load. The arguments are
        /// not read.
        /// </summary>
        public Result ReloadInfoViewer(params object[] val)
        {

            Result result = Result.Success;

            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(obInspection != null && obInspection.CaseInspectionKey > 1)
            {
                int intCaseInspectionKey = obInspection.CaseInspectionKey;

                obInspection.Clear();
                obInspection.CaseInspectionKey = intCaseInspectionKey;

                result += obInspection.LoadByKey();
                if(result.IsSuccess)
                {
                    this.UpdateGridStates();
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the violated-code grid by key suffix and refreshes it. Exceptions are shown in an
        /// error box, and it returns Success in every case, so callers cannot detect a failure.
        /// </summary>
        private Result SetViolatedCodeGridStateProperty()
        {
            Result objResult = Result.Success;
            try
            {
                string ctrlname = this.GetControlName(m_GRID_ID);
                if(ctrlname != NullDefault.StringDefault && ctrlname.Length > 0)
                {
                    GridState grdViolatedCode = this.GetControlValue(ctrlname) as GridState;
                    if(grdViolatedCode != null)
                    {
                        grdViolatedCode.Refresh(true);
                    }
                }
            }
            catch(Exception exp)
            {
                this.OpenErrorBox(exp);
            }
            return objResult;
        }

        /// <summary>
        /// Returns the full control-value key that ends with sName, or an empty string when none
        /// does. When several keys match, the first one in the dictionary's enumeration order is
        /// used. Example: "ctl00_app1_gViolatedCode" matches "gViolatedCode".
        /// </summary>
        private string GetControlName(string sName)
        {
            string stmp = "";
            System.Collections.IDictionaryEnumerator ienum = this.VContext.ControlValues.GetEnumerator();
            if(ienum != null)
            {
                while(ienum.MoveNext())
                {
                    if(ienum.Key.ToString().EndsWith(sName) == true)
                    {
                        stmp = ienum.Key.ToString();
                        break;
                    }
                }
            }

            return stmp;
        }

        /// <summary>
        /// Tab handler for the log tab, with no access step after the load.
        /// </summary>
        public Result Rule_swpLog(params object[] keys)
        {
            Result result = Result.Success;

            result = this.FillTab(this.VContext.SourceID, (string)keys[0], this.PagePath + "/CaseInspRecResultsTabLog.ascx");

            return result;
        }

        /// <summary>
        /// Tab handler for the conditions tab, with no access step after the load.
        /// </summary>
        public Result Rule_swpConditions(params object[] keys)
        {
            Result result = Result.Success;

            result = this.FillTab(this.VContext.SourceID, (string)keys[0], this.PagePath + "/CaseInspRecResultsTabConditions.ascx");

            return result;
        }

        /// <summary>
        /// Tab handler for attachments; after a successful load it sets the attachment control's
        /// view, add and delete rights. The result of that step is not added to the returned
        /// result.
        /// </summary>
        public Result Rule_swpAttachments(params object[] keys)
        {
            Result result = Result.Success;

            result = this.FillTab(this.VContext.SourceID, (string)keys[0], this.PagePath + "/CaseInspViewerAttachmentsTab.ascx");

            if(result.IsSuccess)
            {
                this.SetAccessOnAttachmentArea();
            }

            return result;
        }

        /// <summary>
        /// Viewer navigation to the previous record. A string val is passed straight to the base
        /// class; any other val must be an int inspection key, which is loaded before the base
        /// runs. Access is applied with the navigation flag set, so the save buttons are reset for
        /// the new record even when its inspection type matches the last one. Afterwards the
        /// attachment, case-detail and inspection-detail rights are applied in that order, each
        /// only while the result so far is a success.
        /// </summary>
        public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
        {
            Result retResult = Result.Success;

            if(!(val is string))
            {
                IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
                if(obInspection != null)
                {
                    obInspection.CaseInspectionKey = (int)val;

                    retResult += obInspection.LoadByKey();

                    // Stores the loaded record's result code as its starting value.
                    this.InitialResultCode = obInspection.InspectionResult.Code;
                }

                retResult = retResult + this.SetAccessFromInspectionType(true);
            }

            retResult = retResult + base.InfoPreviousButtonClicked(val, windowClosed);

            if(retResult.IsSuccess)
            {
                // The attachment step's own result is not kept, so a failure there does not stop
                // the two checks below.
                this.SetAccessOnAttachmentArea();
            }
            if(retResult.IsSuccess)
            {
                retResult = this.SetAccessOnCaseDetailArea();
            }
            if(retResult.IsSuccess)
            {
                retResult = this.SetAccessOnInspectionDetailArea();
            }

            return retResult;

        }

        /// <summary>
        /// Navigation to the next record; it follows the same steps as InfoPreviousButtonClicked,
        /// but calls the base class's next handler.
        /// </summary>
        public override Result InfoNextButtonClicked(object val, bool windowClosed)
        {
            Result retResult = Result.Success;

            if(!(val is string))
            {
                IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
                if(obInspection != null)
                {
                    obInspection.CaseInspectionKey = (int)val;

                    retResult += obInspection.LoadByKey();

                    this.InitialResultCode = obInspection.InspectionResult.Code;
                }

                retResult = retResult + this.SetAccessFromInspectionType(true);
            }

            retResult = retResult + base.InfoNextButtonClicked(val, windowClosed);

            if(retResult.IsSuccess)
            {
                this.SetAccessOnAttachmentArea();
            }

            if(retResult.IsSuccess)
            {
                retResult = this.SetAccessOnCaseDetailArea();
            }

            if(retResult.IsSuccess)
            {
                retResult = this.SetAccessOnInspectionDetailArea();
            }

            return retResult;

        }

        /// <summary>
        /// Opens the filter-code picker for inspection result codes. The code currently typed in
        /// the result box is carried on a new result component, and the picker is limited to the
        /// inspection's type key. PopupClosed later writes the chosen code into the control that
        /// raised this event.
        /// </summary>
        public Result OnResultCodePopup()
        {
            Result result = Result.Success;

            IInspectionResult obCode = (IInspectionResult)ServerApplication.NewComponent("Welririx.CDR.CodeEnforcement.InspectionResult", null, this.CurrentUser);
            if(obCode != null)
            {
                obCode.Code = (string)this.GetControlValueContaining("ebInspectionResult");
            }
            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(obInspection != null)
            {
                // Remembers which control raised the event, because PopupClosed writes the chosen
                // code into exactly that control.
                this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
                result = this.CallChildApplet("Welririx.CDR.CodeEnforcement.CaseFilterCodePopupApplet", new EventDelegate(this.PopupClosed), CDRFilterCodeGroupType.CaseInspResultCode, obInspection.InspectionType.CaseInspTypeKey, obCode.Code);
            }
            return result;
        }

        /// <summary>
        /// Discards all components and closes the view without passing an update flag back.
        /// </summary>
        public void OnRecordResultCancel()
        {
            this.CompList.Clear();
            this.CloseView();
        }
        /// <summary>
        /// Closes the modal window and passes back whether anything was saved. This relies on
        /// SetDefaultValues having stored the flag; an unset value would fail the cast.
        /// </summary>
        public Result OnCancelClick()
        {
            bool bUpdated = (bool)this.GetStateValue(CaseInspectionRecordResultApplet.UPDATED);

            return this.CloseModalView(bUpdated);
        }

        /// <summary>
        /// OK handler of the re-inspection page. An EmployeeID that is empty or a single space
        /// counts as no assignee and clears IsAssigned. A filled-in employee must be an inspector;
        /// otherwise a message is shown and the window stays open. On success the update flag is
        /// set, and the modal closes with the name SaveInspection and two false arguments, which
        /// match that method's two bool parameters.
        /// </summary>
        public Result OnReInspectionOkay()
        {
            Result result = Result.Success;

            if(this.ValidatePageControls())
            {
                bool bCanContinue = true;
                IInspection obReInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseReInspection);
                if(obReInspection != null)
                {
                    if(obReInspection.AssignedTo != null && obReInspection.AssignedTo.EmployeeID.Length > 0 && obReInspection.AssignedTo.EmployeeID.CompareTo(" ") != 0)
                    {
                        if(obReInspection.AssignedTo.IsInspector)
                        {
                            obReInspection.IsAssigned = true;
                        }
                        else
                        {
                            bCanContinue = false;
                            this.OpenMessageBox("The assigned employee is not an inspector");
                        }
                    }
                    else
                    {
                        obReInspection.IsAssigned = false;
                    }

                    if(bCanContinue)
                    {
                        this.SaveStateValue(CaseInspectionRecordResultApplet.UPDATED, true);
                        result = this.CloseModalView("SaveInspection", false, false);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// OK handler of the compliance pages. After page validation it marks the window as updated
        /// and closes with SaveInspection, just as OnReInspectionOkay does.
        /// </summary>
        public Result OnComplyOkay()
        {
            Result result = Result.Success;

            if(this.ValidatePageControls())
            {
                this.SaveStateValue(UPDATED, true);
                result = this.CloseModalView("SaveInspection", false, false);
            }

            return result;
        }

        /// <summary>
        /// Saves the result once a modal page has returned. All three components must be present,
        /// or it returns Success having done nothing. An optional scheduling rule can cancel the
        /// planned re-inspection date. The inspection then records its result together with the
        /// re-inspection and compliance data, and child applets push their values. Finally, a
        /// pending Save&amp;Close marks the window as updated and closes it; otherwise the
        /// inspection is reloaded so the page shows the stored data.
        /// </summary>
        public Result SaveInspection(bool bUseDefault, bool bCloseStatus)
        {
            Result result = Result.Success;



            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            IInspection obReInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseReInspection);
            IViolatedCode obComplianceInfo = (IViolatedCode)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseComplianceInfo);

            if(obInspection != null && obReInspection != null && obComplianceInfo != null)
            {
                this.InitialResultCode = obInspection.InspectionResult.Code;

                // The rule runs only when a re-inspection date was entered and the inspection type
                // has a handler key above 1. The handler receives the case and the re-inspection.
                if(obReInspection.ScheduledDateTime != NullDefault.DateTimeDefault && obInspection.InspectionType.ScheduleConditionFormula.HandlerKey > 1)
                {
                    object vResult = null;

                    result = ServerApplication.InvokeSpecificEvent
                             (
                                 obInspection.InspectionType.ScheduleConditionFormula.HandlerKey,
                                 this.CurrentUser.UserInfo,
                                 out vResult,
                                 obInspection.Case,
                                 obReInspection
                             );

                    // Only a bool return counts as an answer. A false clears the scheduled date
                    // and shows the localized "sNotSchedule" text, and the save still goes on
                    // without the date. Any other type leaves the date in place.
                    if(result.IsSuccess && vResult != null && vResult.GetType() == typeof(bool))
                    {
                        bool bOk = (bool)vResult;
                        if(!bOk)
                        {
                            obReInspection.ScheduledDateTime = NullDefault.DateTimeDefault;
                            string strErr = this.LoadLocalString("sNotSchedule");
                            // The message-box result replaces the handler's result before the
                            // recording step is added on.
                            result = this.OpenMessageBox(strErr);
                        }
                    }
                }

                result += obInspection.RecordInspectionResult(obReInspection, obComplianceInfo);
                if(result.IsSuccess)
                {
                    result += this.ToChildApplets();
                    if(result.IsSuccess)
                    {
                        // CurrentAction is set by OnRecordResultSave only when it is called with
                        // an action argument, so it can hold a value from an earlier save in this
                        // window.
                        if(this.GetStateValue("CurrentAction") != null)
                        {
                            string action = Converter.CastToString(this.GetStateValue("CurrentAction"));
                            if(action.Equals("Save&Close"))
                            {
                                this.SaveStateValue(UPDATED, true);
                                result += this.OnClose();
                            }
                            else
                            {
                                result += obInspection.Load();
                            }
                        }
                        else
                        {
                            result += obInspection.Load();
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Toolbar handler that runs the normal save with the "Save&amp;Close" action, so a
        /// successful save closes the window.
        /// </summary>
        public Result OnClickRecordCodeViolationSaveAndClose()
        {
            Result result = Result.Success;

            result += this.OnRecordResultSave("Save&Close");

            return result;
        }
        /// <summary>
        /// Main save handler. objValues[0], when given, is the action, and "Save&amp;Close" closes
        /// the window after saving. It checks the result code against the inspection type's allowed
        /// codes, runs page validation and checks the inspector. It then loads the result
        /// definition and picks one of four paths: open the re-inspection or
        /// compliance-plus-re-inspection page, open the manual compliance page, record an automatic
        /// compliance status, or record the result directly. The page-opening paths return at once
        /// and finish later through SaveInspection.
        /// </summary>
        public Result OnRecordResultSave(params object[] objValues)
        {
            Result result = Result.Success;

            string strValidSuccessMessageKey = "RecordResultSuccess";

            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);

            if(obInspection != null)
            {
                bool bValid = true;

                // A blank result code skips the filter check; a non-blank code must be valid for
                // this inspection type.
                if((obInspection.InspectionResult.Code).Trim() != "" && !CDRUtils.ValidateFilterCode(CDRProductFamily.CaseInspections, CDRFilterCodeGroupType.CaseInspResultCode, obInspection.InspectionType.CaseInspTypeKey, obInspection.InspectionResult.Code, this.CurrentUser))
                {
                    result += this.SetValidationMessage(this.GetDecoratedName("ebInspectionResult"), "Invalid Inspection Result");

                    bValid = false;
                }

                // Page validation still runs when the code was invalid, so that control messages
                // appear in the same round trip; saving itself needs both checks to pass.
                if(this.ValidatePageControls())
                {
                    if(bValid)
                    {
                        // An inspected-by employee left blank or as a single space is accepted; a
                        // filled-in one must be an inspector.
                        if(obInspection.InspectedBy.EmployeeID != null && obInspection.InspectedBy.EmployeeID.Length > 0 && obInspection.InspectedBy.EmployeeID.CompareTo(" ") != 0 && !obInspection.InspectedBy.IsInspector)
                        {
                            this.SetValidationMessage(this.GetDecoratedName("ebInspBy"),"Invalid Inspector");
                        }
                        else
                        {
                            string strAction = NullDefault.StringDefault;
                            // With no arguments CurrentAction is left as it was, and strAction
                            // stays at its default, so the path below treats the save as a plain
                            // save.
                            if(objValues != null && objValues.Length > 0)
                            {
                                strAction = Converter.CastToString(objValues[0]);
                                if(strAction.Equals("Save&Close"))
                                {
                                    this.SaveStateValue("CurrentAction", "Save&Close");
                                }
                                else
                                {
                                    this.SaveStateValue("CurrentAction", "Save");
                                }
                            }
                            // The signed-in user's employee is recorded as the one who entered the
                            // result.
                            obInspection.ResultBy.EmployeeID = this.CurrentUser.Employee.EmployeeID;

                            // Loads the full result definition for the chosen code; the result
                            // action, partial flag and automatic status below all come from it.
                            result = obInspection.InspectionResult.LoadByKey();

                            bool bHasOpenViolations = false;
                            if(obInspection.GetOpenCodeViolationCount() > 0)
                            {
                                bHasOpenViolations = true;
                            }
                            bool bIsPartial = false;
                            // The inspection's own partial flag counts only when the result
                            // definition says to check for partial results.
                            if(obInspection.InspectionResult.CheckForPartial && (obInspection.IsPartial))
                            {
                                bIsPartial = true;
                            }
                            if(result.IsSuccess)
                            {
                                // Result actions that create compliance data, and partial results,
                                // need a re-inspection, so a modal page opens instead of saving
                                // now. The inner test can only be true for partial results.
                                // Example: action UPDUpdateCIInfo, partial, blank automatic
                                // status, two open violations: the compliance-plus-re-inspection
                                // page opens; any other combination that reaches here opens the
                                // plain re-inspection page.
                                if((obInspection.InspectionResult.ResultAction == CaseInspectionResultAction.INITCreateComplianceInfo) || bIsPartial == true)
                                {
                                    if((obInspection.InspectionResult.ResultAction == CaseInspectionResultAction.UPDUpdateCIInfo) && ((System.String.IsNullOrEmpty((obInspection.InspectionResult.AutoComplianceCodeViolationStatus.Code).Trim()) && bHasOpenViolations != false)))
                                    {
                                        result = this.OpenModalWindow(this.PagePath + "/CaseComplianceInfoReInspection.aspx", 700, 636, "Schedule Re-Inspection");
                                        // CurrentPage tells InitialLoad which branch to run when
                                        // the modal page loads.
                                        this.SaveStateValue("CurrentPage", "CaseComplianceInfoReInspection.aspx");
                                    }
                                    else
                                    {
                                        result = this.OpenModalWindow(this.PagePath + "/CaseReInspection.aspx", 700, 636, "Schedule Re-Inspection");
                                        this.SaveStateValue("CurrentPage", "CaseReInspection.aspx");
                                    }

                                    return result;
                                }
                            }

                            // Updating compliance data applies only when the inspection has open
                            // code violations; without any, the save falls through to the direct
                            // recording path below.
                            if((result.IsSuccess) && (obInspection.InspectionResult.ResultAction == CaseInspectionResultAction.UPDUpdateCIInfo) && (bHasOpenViolations != false))
                            {
                                // No automatic status configured, meaning an empty code or exactly
                                // one space, so the user enters compliance details on a 500×336
                                // modal page instead.
                                if((obInspection.InspectionResult.AutoComplianceCodeViolationStatus.Code).Length == 0 || (obInspection.InspectionResult.AutoComplianceCodeViolationStatus.Code).CompareTo(" ") == 0)
                                {
                                    result = this.OpenModalWindow(this.PagePath + "/CaseComplianceInfo.aspx", 500, 336, "Compliance Information");
                                    this.SaveStateValue("CurrentPage", "CaseComplianceInfo.aspx");
                                    return result;
                                }
                                else
                                {
                                    // With an automatic status, a compliance record is built from
                                    // that status and the server's current local time. It is
                                    // recorded without a re-inspection, which is why null is
                                    // passed below.
                                    IViolatedCode obInspComplianceInfo = this.NewComponent<IViolatedCode>();
                                    if(obInspComplianceInfo != null)
                                    {
                                        obInspComplianceInfo.ViolationStatus.Code = obInspection.InspectionResult.AutoComplianceCodeViolationStatus.Code;
                                        obInspComplianceInfo.StatusDateTime = System.DateTime.Now;

                                        result = obInspection.RecordInspectionResult(null, obInspComplianceInfo);
                                        if(result.IsSuccess)
                                        {
                                            this.IsClean = true;
                                            this.SaveStateValue(UPDATED, true);

                                            if(strAction.Equals("Save&Close"))
                                            {
                                                result = this.OnClose();
                                            }
                                            else
                                            {
                                                this.OpenMessageBox(this.LoadLocalString(strValidSuccessMessageKey));
                                                // Reloading the child grid shows the new violation
                                                // statuses; its result replaces the recording
                                                // result.
                                                result = this.ReloadCodeViolGrid();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        result = this.OpenMessageBox("Cannot create ViolatedCode Component");
                                    }
                                }
                            }
                            else if(result.IsSuccess)
                            {
                                // Plain result with no compliance work; it is recorded directly,
                                // and the window closes or confirms according to the action.
                                result = obInspection.RecordInspectionResult();
                                if(result.IsSuccess)
                                {
                                    this.IsClean = true;
                                    this.SaveStateValue(UPDATED, true);

                                    if(strAction.Equals("Save&Close"))
                                    {
                                        result += this.OnClose();
                                    }
                                    else
                                    {
                                        this.OpenMessageBox(this.LoadLocalString(strValidSuccessMessageKey));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Asks each child applet with the code-violation grid moniker to reload its grid. The call
        /// targets the child through a context built from this window's instance ID and page plus
        /// the child's applet ID. Results from all children are combined.
        /// </summary>
        public Result ReloadCodeViolGrid()
        {
            Result result = Result.Success;
            foreach(VisualDelegate applet in this.ChildDelegates)
            {
                if(applet.Moniker.Equals("Welririx.CDR.CodeEnforcement.CaseInspCodeViolationGridApplet"))
                {
                    result += VisualApplet.CallEventProc(
                                  new VisualContext(this.VContext.InstanceId, this.VContext.Page, null, applet.AppletID, applet.Moniker, null, null),
                                  "ReloadCodeViolGrid", null, true);
                }
            }
            return result;
        }
        #endregion


        /// <summary>
        /// Opens the inspection-picker popup with a single true argument. Before that, the
        /// same-trip inspection number box is emptied when it holds the number 1, or when its text
        /// is not a number, because int.Parse then throws into the catch. The source control is
        /// stored so PopupClosed can write the chosen key back.
        /// </summary>
        public Result OnCaseInspectionPopup()
        {
            Result result = Result.Success;
            object[] args = new object[1];
            args[0] = true;
            try
            {
                object objsameTripInsp = this.GetControlValueContaining("ebSameTripInspNo");
                if(objsameTripInsp != null && Converter.CastToString(objsameTripInsp).Length > 0 && (int.Parse(Converter.CastToString((objsameTripInsp))) == 1))
                {
                    this.SetControlValueContaining("ebSameTripInspNo", "");
                }
            }
            catch
            {
                this.SetControlValueContaining("ebSameTripInspNo", "");
            }
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            result = this.CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet", new EventDelegate(this.PopupClosed), args);

            return result;
        }

        /// <summary>
        /// Shared close callback for pickers. If the first element is a GridState, its selected key
        /// is written into the control that opened the popup, and PerformToWindow is turned off.
        /// Any other first element is written as text. The stored source ID is removed before
        /// writing, so a later close cannot write into the same control again. When no source ID is
        /// stored, nothing happens. It returns Success except when the grid branch passes on
        /// SetControlValue's result.
        /// </summary>
        public Result PopupClosed(params object[] info)
        {
            if(info != null && info.Length > 0 && info[0] is GridState)
            {
                if(this.VContext.Session[this.SessionPopupSource] != null)
                {
                    this.PerformToWindow = false;
                    string strControlID = (string)this.VContext.Session[this.SessionPopupSource];
                    this.VContext.Session.Remove(this.SessionPopupSource);
                    GridState obInspGridState = (GridState)info[0];

                    // A grid closed with no selection removes the stored source ID without writing
                    // anything.
                    if(obInspGridState.SelectedKey != null)
                    {
                        return this.SetControlValue(strControlID, Converter.CastToString(obInspGridState.SelectedKey));
                    }
                }
            }
            else if(info != null && info.Length > 0 && this.VContext.Session[this.SessionPopupSource] != null)
            {
                string strControlID = (string)this.VContext.Session[this.SessionPopupSource];
                this.VContext.Session.Remove(this.SessionPopupSource);
                this.SetControlValue(strControlID, info[0].ToString());
            }
            return Result.Success;
        }

        /// <summary>
        /// Opens the case viewer for the inspection's case when the case key is above 1. No close
        /// callback is given, and the child call's result is not returned, so this always reports
        /// Success.
        /// </summary>
        public Result OnCaseViewer()
        {
            Result result = Result.Success;

            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(obInspection != null)
            {
                if(obInspection.Case.CaseKey > 1)
                {
                    this.CallChildApplet("Welririx.CDR.CodeEnforcement.CaseViewerApplet", null, obInspection.Case.CaseKey);
                }
            }
            return result;
        }


        /// <summary>
        /// Reloads the attachments user control into the "Attachments" page of the result-info tab
        /// pane.
        /// </summary>
        private Result ReloadAttachments()
        {
            Result result = Result.Success;
            result = this.FillTab("tpResultInfo", "Attachments", this.PagePath + "/CaseInspViewerAttachmentsTab.ascx");
            return result;
        }

        /// <summary>
        /// Closes the view and passes the update flag as the single returned parameter, so the
        /// opener can tell whether a result was saved.
        /// </summary>
        public Result OnClose()
        {
            object[] paramList = {(bool)this.GetStateValue(CaseInspectionRecordResultApplet.UPDATED)};
            return this.CloseView(true, paramList);
        }

        /// <summary>
        /// Finds a grid's state by its ID in the control values. The key either equals the ID
        /// exactly or contains "$" plus the ID, which covers names qualified by naming containers;
        /// for example "ctl00$tabs$gridCaseDetails" matches "gridCaseDetails". The value's type
        /// name must be exactly GridState, so derived types are skipped. It returns null when
        /// nothing matches.
        /// </summary>
        private GridState FindGridState(string sGridID)
        {
            string sSubGridID = "$" + sGridID;
            System.Collections.IDictionaryEnumerator Enumerator = this.VContext.ControlValues.GetEnumerator();
            while(Enumerator.MoveNext())
            {
                if(Enumerator.Key.ToString() == sGridID || Enumerator.Key.ToString().IndexOf(sSubGridID) != -1)
                {
                    if(Enumerator.Value.GetType().FullName == "Welririx.UI.Web.Controls.GridState")
                    {
                        return (GridState)Enumerator.Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Close callback of the case-detail editor: it refreshes the case-details grid if that
        /// grid is on the page. The arguments are ignored.
        /// </summary>
        public Result UpdateDetailsGrid(params object[] val)
        {
            Result result = Result.Success;

            GridState gridState = this.FindGridState("gridCaseDetails");
            if(gridState != null)
            {
                gridState.Refresh(true);
            }

            return result;

        }

        /// <summary>
        /// Opens the case-detail picker limited to the case's type; its close callback is
        /// DetailPopupClosed.
        /// </summary>
        public Result OnAddDetail()
        {
            Result result = Result.Success;

            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(obInspection != null)
            {
                this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
                result = this.CallChildApplet("Welririx.CDR.CodeEnforcement.CaseDetailsPopupApplet", new EventDelegate(this.DetailPopupClosed), obInspection.Case.CaseType.CaseTypeKey);
            }

            return result;
        }

        /// <summary>
        /// Close callback of the case-detail picker, following the same steps as
        /// OnInspectionDetailPopupClosed but for case details. val[2] is the chosen detail type key
        /// as text. An existing detail of that type on the case blocks the add. Otherwise a detail
        /// is created in the store, and only on success is it added to the case's list and the grid
        /// refreshed.
        /// </summary>
        public Result DetailPopupClosed(params object[] val)
        {
            Result result = Result.Success;

            GridState gridState = this.FindGridState("gridCaseDetails");
            if(gridState != null && val.Length > 2 && val[2].ToString().Length > 0)
            {
                bool bDup = false;
                int intCaseDetailTypeKey = int.Parse(val[2].ToString());
                IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
                foreach(ICaseDetail obCaseDetail in obInspection.Case.Details)
                {
                    if(obCaseDetail.CaseDetailType.CaseDetailTypeKey == intCaseDetailTypeKey)
                    {
                        bDup = true;
                        break;
                    }
                }

                if(!bDup)
                {
                    ICaseDetail newDetail = (ICaseDetail)this.NewComponent("Welririx.CDR.CodeEnforcement.CaseDetail");

                    newDetail.CaseDetailType.CaseDetailTypeKey = intCaseDetailTypeKey;
                    newDetail.Case.CaseKey = obInspection.Case.CaseKey;

                    result = newDetail.AddCaseDetail();

                    if(result.IsSuccess)
                    {
                        obInspection.Case.Details.Add(newDetail);

                        gridState.Refresh(true);
                    }
                }

            }

            return result;
        }

        /// <summary>
        /// Opens the case-detail editor for the inspection and refreshes the case-details grid when
        /// it closes. The child call's result is not returned.
        /// </summary>
        public Result OnEditDetail()
        {
            Result result = Result.Success;

            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(obInspection != null)
            {
                this.CallChildApplet("Welririx.CDR.CodeEnforcement.CaseDetailApplet", new EventDelegate(this.UpdateDetailsGrid), obInspection);

            }

            return result;
        }

        /// <summary>
        /// Opens the status-update popup only when at least one code-violation row is selected.
        /// Otherwise it puts the localized "GridEntryMustBeSelected" message on the grid as a
        /// validation message.
        /// </summary>
        public Result OnClickUpdateStatus()
        {
            Result result = Result.Success;
            GridState grdCodeViolationState = this.GetControlValue(this.GetDecoratedName(CaseInspectionRecordResultApplet.m_GRID_ID)) as GridState;
            if(grdCodeViolationState != null && grdCodeViolationState.SelectedRows.Count > 0)
            {
                result = this.CallChildApplet("Welririx.CDR.CodeEnforcement.CaseUpdateCodeViolationStatusApplet", new EventDelegate(this.UpdateCodeViolationStatus));
            }
            else
            {
                result += this.DisplayMessage("GridEntryMustBeSelected", this.GetDecoratedName(CaseInspectionRecordResultApplet.m_GRID_ID));
            }
            return result;
        }

        /// <summary>
        /// Close callback of the status popup. obj[0] is the new status code, obj[1] the status
        /// date and obj[2] a comment. One violated-code component is reused for every selected row
        /// inside a single transaction. After a successful commit, the case moves to its next state
        /// and the grids are refreshed. Any failure rolls back the whole transaction.
        /// </summary>
        public Result UpdateCodeViolationStatus(params object[] obj)
        {
            Result result = Result.Success;
            if(obj != null && obj.Length > 0)
            {
                GridState grdCodeViolationState = this.GetControlValue(this.GetDecoratedName(CaseInspectionRecordResultApplet.m_GRID_ID)) as GridState;
                if(grdCodeViolationState != null && grdCodeViolationState.SelectedRows.Count > 0)
                {
                    GridState.GridRowCollection gridRows = grdCodeViolationState.SelectedRows;

                    IViolatedCode compViolatedCode = (IViolatedCode)this.NewComponent
                                                     (
                                                         "Welririx.CDR.CodeEnforcement.ViolatedCode",
                                                         this.CurrentUser
                                                     );
                    if(compViolatedCode != null)
                    {
                        result += compViolatedCode.BeginTransaction();

                        if(result.IsSuccess)
                        {
                            foreach(GridState.GridRow row in gridRows)
                            {
                                if(!result.IsSuccess)   // ie. Start the RollBackTransaction process below
                                {
                                    break;
                                }

                                // Clearing between rows stops values from the previous row from
                                // being carried into the next load and update.
                                result += compViolatedCode.Clear();     // Reset Data
                                // The row's key comes from the grid's internal
                                // CaseInspectionCodeViolationKey column.
                                compViolatedCode.CaseInspectionCodeViolationKey = Converter.CastToInt(row.Cells.GetByInternalColumnID("CaseInspectionCodeViolationKey").Value);

                                result += compViolatedCode.LoadByKey();
                                if(result.IsSuccess)
                                {
                                    string strViolationCodeStatus = Converter.CastToString(obj[0]);

                                    DateTime dtStatusDate = (DateTime)obj[1];
                                    string strComment = Converter.CastToString(obj[2]);
                                    // The status and the date overwrite the stored values only
                                    // when they are not the default values, so leaving a field
                                    // empty in the popup keeps the current value.
                                    if(!strViolationCodeStatus.Equals(NullDefault.StringDefault))
                                    {
                                        compViolatedCode.ViolationStatus.Code = strViolationCodeStatus;
                                    }
                                    if(!dtStatusDate.Equals(NullDefault.DateTimeDefault))
                                    {
                                        compViolatedCode.StatusDateTime = dtStatusDate;
                                    }
                                    // A new comment is appended after a blank line. Before
                                    // appending, double breaks in the old text are collapsed to
                                    // single ones. Example: "A<br><br>B" plus "C" becomes
                                    // "A<br>B<br><br>C". When there are no old comments, the new
                                    // comment replaces them even if it is empty.
                                    if(!compViolatedCode.Comments.Equals(NullDefault.StringDefault))
                                    {
                                        if(!strComment.Equals(NullDefault.StringDefault))
                                        {
                                            compViolatedCode.Comments = compViolatedCode.Comments.Replace("<br><br>", "<br>") + "<br><br>" + strComment;
                                        }
                                    }
                                    else
                                    {
                                        compViolatedCode.Comments = strComment;
                                    }

                                    result += compViolatedCode.Update();
                                }
                            }

                            if(result.IsSuccess)
                            {
                                result += compViolatedCode.CommitTransaction();
                                if(result.IsSuccess)
                                {
                                    // Uses the case of the last row loaded in the loop.
                                    result += compViolatedCode.Case.ProcessNextState();
                                    if(result.IsSuccess)
                                    {
                                        result += this.RefreshGrids(grdCodeViolationState);
                                    }
                                }
                            }
                            else
                            {
                                // Rollback all works done
                                result += compViolatedCode.RollBackTransaction();
                            }
                        }
                        else
                        {
                            // The transaction never started, so no rows were touched and no
                            // rollback is needed.
                            result += new Result(CaseInspectionRecordResultApplet.ResultCodesApplet.NOTBEGINTransaction, ResultSeverity.Error, "Fail to begin transaction in UpdateCodeViolationStatus() function");
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reloading the inspection first means the grids read the statuses that were just
        /// committed, and the child grid applets are asked to reload only after the own grid
        /// refreshed successfully.
        /// </summary>
        private Result RefreshGrids(GridState grdCodeViolationState)
        {
            Result result = Result.Success;
            // The Complist has to be refreshed because of the ValidationTable events triggered
            result += this.RefreshComplist();
            if(result.IsSuccess)
            {
                result += grdCodeViolationState.Refresh(true);  // Grid #1: Refresh to take into account manual changes
                if(result.IsSuccess)
                {
                    foreach(VisualDelegate applet in this.ChildDelegates)
                    {
                        if(applet.Moniker.Equals("Welririx.CDR.CodeEnforcement.CaseInspCodeViolationGridApplet"))
                        {
                            result += VisualApplet.CallEventProc(
                                          new VisualContext(this.VContext.InstanceId, this.VContext.Page, null, applet.AppletID, applet.Moniker, null, null),
                                          "ReloadCodeViolGrid", null, true);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reloads the inspection from the store while keeping its key, since Clear would reset it.
        /// Keys of 1 or below are left untouched and count as success. A missing inspection returns
        /// a NULLComplist error.
        /// </summary>
        private Result RefreshComplist()
        {
            Result result = Result.Success;
            IInspection insp = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(insp != null)
            {
                if(insp.CaseInspectionKey > 1)
                {
                    int intCaseInspectionKey = insp.CaseInspectionKey;
                    insp.Clear();
                    insp.CaseInspectionKey = intCaseInspectionKey;
                    result += insp.LoadByKey();
                }
            }
            else
            {
                result += new Result(CaseInspectionRecordResultApplet.ResultCodesApplet.NULLComplist, ResultSeverity.Error, "Unable to retrive Inspection object from the complist in RefreshComplist()");
            }

            return result;
        }

        /// <summary>
        /// Loads the localized text for p_strMsgID. When p_strControlID is the default string, the
        /// text is shown in an information box; otherwise it is attached to that control as a
        /// validation message. Failing to load the string adds UNABLEToReadResource, and failing to
        /// show it adds FAILEDOperation.
        /// </summary>
        private Result DisplayMessage(string p_strMsgID, string p_strControlID)
        {
            Result result = Result.Success;
            string strMsg = NullDefault.StringDefault;

            result += ServerApplication.Strings.LoadLocalString(ref strMsg, this, p_strMsgID );

            if(result.IsSuccess)
            {
                if(p_strControlID.Equals(NullDefault.StringDefault))
                {
                    result += this.OpenMessageBox(strMsg, CmdShowMessageBox.MessageBoxType.STYLE_INFORMATION);
                }
                else
                {
                    result += this.Page.AddCommand(new CmdSetValidationMsg(p_strControlID, strMsg));
                }
                if(!result.IsSuccess)
                {
                    result += new Result(this, CaseInspectionRecordResultApplet.ResultCodesApplet.FAILEDOperation, ResultSeverity.Error,"DisplayMessage() failed.");
                }
            }
            else
            {
                result += new Result(this, CaseInspectionRecordResultApplet.ResultCodesApplet.UNABLEToReadResource, ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");
            }

            return result;
        }

        /// <summary>
        /// Sets the attachment control's view, delete and add rights. Nothing happens unless the
        /// case type, inspection type and case status are all non-blank, which also covers a
        /// missing inspection. Each right needs both the case-type/inspection-type path and the
        /// status path. The non-short-circuit &amp; runs both checks every time.
        /// </summary>
        private Result SetAccessOnAttachmentArea()
        {
            Result result = Result.Success;

            // if have Access Configuration defined
            string strCaseType = "";
            string strInspType = "";
            string strStatus = "";

            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(obInspection != null)
            {
                strCaseType = obInspection.Case.CaseType.CaseType;
                strInspType = obInspection.InspectionType.Code;
                strStatus = obInspection.Case.CaseInfoStatus.Code;
            }

            if(!string.IsNullOrEmpty(strCaseType.Trim()) && !string.IsNullOrEmpty(strInspType.Trim()) && !string.IsNullOrEmpty(strStatus.Trim()))
            {
                bool bVCAC = this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", strCaseType, CaseInspectionRecordResultApplet.m_CaseInspection, strInspType, "Record Inspection Results", "View Attachments", "View Attachments");
                bool bVC = bVCAC & this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", CaseInspectionRecordResultApplet.m_CaseInspection, "Record Inspection Results", "View Attachments", "View", "Status", strStatus);
                bool bDAC = this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", strCaseType, CaseInspectionRecordResultApplet.m_CaseInspection, strInspType, "Record Inspection Results", "View Attachments", "Delete");
                bool bDC = bDAC & this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", CaseInspectionRecordResultApplet.m_CaseInspection, "Record Inspection Results", "View Attachments", "Delete", "Status", strStatus);
                bool bAAC = this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", strCaseType, CaseInspectionRecordResultApplet.m_CaseInspection, strInspType, "Record Inspection Results", "View Attachments", "Add");
                bool bAC = bAAC & this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", CaseInspectionRecordResultApplet.m_CaseInspection, "Record Inspection Results", "View Attachments", "Add", "Status", strStatus);

                // When the control exists on the server, rights are applied as access IDs, 0 when
                // allowed and -1 when denied. Otherwise client commands set the matching
                // attributes and then ask the control to refresh its buttons.
                AttachmentsCtl attCtl = (AttachmentsCtl)this.FindControl(this.GetDecoratedName("AttachmentsCtl1"));
                if(attCtl != null)
                {
                    attCtl.ViewAccessId = (bVC ? 0 : -1);
                    attCtl.DeleteAccessId = (bDC ? 0 : -1);
                    attCtl.AddAccessId = (bAC ? 0 : -1);
                }
                else
                {
                    result += this.Page.AddCommand(new CmdSetControlAttribute(this.GetDecoratedName("AttachmentsCtl1"), "CanView", bVC));
                    result += this.Page.AddCommand(new CmdSetControlAttribute(this.GetDecoratedName("AttachmentsCtl1"), "CanDelete", bDC));
                    result += this.Page.AddCommand(new CmdSetControlAttribute(this.GetDecoratedName("AttachmentsCtl1"), "CanAdd", bAC));
                    result += this.Page.AddCommand(new CmdInvokeMethod(this.GetDecoratedName("AttachmentsCtl1"), "RefreshButtonAccess"));
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the same pair of access checks as SetAccessOnAttachmentArea to the case-details
        /// grid. A server Grid gets 0 or -1 access IDs. Without one, the grid's state gets the add
        /// and delete flags, and view access shows or hides the grid's "_Outer" wrapper.
        /// </summary>
        private Result SetAccessOnCaseDetailArea()
        {
            Result result = Result.Success;

            string strCaseType = "";
            string strInspType = "";
            string strStatus = "";

            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(obInspection != null)
            {
                strCaseType = obInspection.Case.CaseType.CaseType;
                strInspType = obInspection.InspectionType.Code;
                strStatus = obInspection.Case.CaseInfoStatus.Code;
            }

            if(!string.IsNullOrEmpty(strCaseType.Trim()) && !string.IsNullOrEmpty(strInspType.Trim()) && !string.IsNullOrEmpty(strStatus.Trim()))
            {
                bool bVCAC = this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", strCaseType, CaseInspectionRecordResultApplet.m_CaseInspection, strInspType, "Record Inspection Results", "View Case Details", "View Case Details");
                bool bVC = bVCAC & this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", CaseInspectionRecordResultApplet.m_CaseInspection, "Record Inspection Results", "View Case Details", "View", "Status", strStatus);
                bool bDAC = this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", strCaseType, CaseInspectionRecordResultApplet.m_CaseInspection, strInspType, "Record Inspection Results", "View Case Details", "Delete");
                bool bDC = bDAC & this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", CaseInspectionRecordResultApplet.m_CaseInspection, "Record Inspection Results", "View Case Details", "Delete", "Status", strStatus);
                bool bAAC = this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", strCaseType, CaseInspectionRecordResultApplet.m_CaseInspection, strInspType, "Record Inspection Results", "View Case Details", "Add");
                bool bAC = bAAC & this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", CaseInspectionRecordResultApplet.m_CaseInspection, "Record Inspection Results", "View Case Details", "Add", "Status", strStatus);

                string strControlID = "gridCaseDetails";

                Grid ctlCD = (Grid)this.FindControl(this.GetDecoratedName(strControlID));
                if(ctlCD != null)
                {
                    ctlCD.ViewAccessID = (bVC ? 0 : -1);
                    ctlCD.DeleteAccessID = (bDC ? 0 : -1);
                    ctlCD.AddAccessID = (bAC ? 0 : -1);
                }
                else
                {
                    // The grid is not built on this request, for example when its tab was loaded
                    // earlier, so its state and the client wrapper are changed instead.
                    GridState ctlNotControl = this.GetControlValueContaining<GridState>(this.GetDecoratedName(strControlID));
                    if(ctlNotControl != null)
                    {
                        ctlNotControl.CanDelete = bDC;
                        ctlNotControl.CanAdd = bAC;
                        result += this.ShowControl(this.GetDecoratedName(strControlID) + "_Outer", bVC);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same pattern as SetAccessOnCaseDetailArea, applied to the inspection-details grid with
        /// the inspection-details rights.
        /// </summary>
        private Result SetAccessOnInspectionDetailArea()
        {
            Result result = Result.Success;

            string strCaseType = "";
            string strInspType = "";
            string strStatus = "";

            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(obInspection != null)
            {
                strCaseType = obInspection.Case.CaseType.CaseType;
                strInspType = obInspection.InspectionType.Code;
                strStatus = obInspection.Case.CaseInfoStatus.Code;
            }

            if(!string.IsNullOrEmpty(strCaseType.Trim()) && !string.IsNullOrEmpty(strInspType.Trim()) && !string.IsNullOrEmpty(strStatus.Trim()))
            {
                bool bVCAC = this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", strCaseType, CaseInspectionRecordResultApplet.m_CaseInspection, strInspType, "Record Inspection Results", "View Inspection Details", "View Inspection Details");
                bool bVC = bVCAC & this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", CaseInspectionRecordResultApplet.m_CaseInspection, "Record Inspection Results", "View Inspection Details", "View", "Status", strStatus);
                bool bDAC = this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", strCaseType, CaseInspectionRecordResultApplet.m_CaseInspection, strInspType, "Record Inspection Results", "View Inspection Details", "Delete");
                bool bDC = bDAC & this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", CaseInspectionRecordResultApplet.m_CaseInspection, "Record Inspection Results", "View Inspection Details", "Delete", "Status", strStatus);
                bool bAAC = this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", strCaseType, CaseInspectionRecordResultApplet.m_CaseInspection, strInspType, "Record Inspection Results", "View Inspection Details", "Add");
                bool bAC = bAAC & this.CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", CaseInspectionRecordResultApplet.m_CaseInspection, "Record Inspection Results", "View Inspection Details", "Add", "Status", strStatus);

                string strControlID = "gridInspectionDetails";

                Grid ctlID = (Grid)this.FindControl(this.GetDecoratedName(strControlID));
                if(ctlID != null)
                {
                    ctlID.ViewAccessID = (bVC ? 0 : -1);
                    ctlID.DeleteAccessID = (bDC ? 0 : -1);
                    ctlID.AddAccessID = (bAC ? 0 : -1);
                }
                else
                {
                    GridState ctlNotControl = this.GetControlValueContaining<GridState>(this.GetDecoratedName(strControlID));
                    if(ctlNotControl != null)
                    {
                        ctlNotControl.CanDelete = bDC;
                        ctlNotControl.CanAdd = bAC;
                        result += this.ShowControl(this.GetDecoratedName(strControlID) + "_Outer", bVC);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Works out the record-results right for the current case type, inspection type and case
        /// status. When the type pair differs from CurrentInspType, it stores the new pair,
        /// re-evaluates the tab rights and sets the save buttons. When the pair is unchanged, the
        /// buttons are only reset if cameFromNextPrevious is true. Example: "Housing/Initial"
        /// followed by "Housing/Follow" re-evaluates the tabs. The update-status link is
        /// re-evaluated on every call where the inspection exists.
        /// </summary>
        private Result SetAccessFromInspectionType(bool cameFromNextPrevious)
        {
            Result result = Result.Success;
            bool hasAccess = false;
            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(obInspection != null)
            {
                string strCaseType = obInspection.Case.CaseType.CaseType;
                string strInspType = obInspection.InspectionType.Code;
                // Both paths are passed in one call, the case-type/inspection-type path and the
                // case-status path.
                hasAccess = this.CurrentUser.HaveAccRight("CDR/Code Enforcement/Case Types/" + strCaseType + "/Inspection/" + strInspType + "/Record Inspection Results/Record Inspection Results", "CDR/Code Enforcement/Status Codes/Inspection/Record Inspection Results/View/Status/" + obInspection.Case.CaseInfoStatus.Code);

                if(CurrentInspType == null || CurrentInspType != strCaseType + "/" + strInspType)
                {
                    CurrentInspType = strCaseType + "/" + strInspType;

                    result += SetAccessOnTabPanes(strCaseType, strInspType);

                    this.DisableSaveButton(!hasAccess);
                }
                else if(cameFromNextPrevious)   // Because this function is also called on results keying, we want to make sure we dont override the DisableSaveButton state (ie. CurrentInspType will still be the same)
                {
                    this.DisableSaveButton(!hasAccess);
                }
                result += this.SetAccessOnUpdateStatusLink();
            }
            return result;
        }

        private Result SetAccessOnTabSwap()
        {
            Result result = Result.Success;

            return result;
        }

        private Result SetAccessGridItems(string caseType, string inspType)
        {
            Result result = Result.Success;

            return result;
        }

        private Result SetAccessGridItemsInOnLoad(string caseType, string inspType)
        {
            Result result = Result.Success;

            return result;
        }

        /// <summary>
        /// Shows or hides six tabs of the result-info pane through client commands. Each tab's view
        /// right pairs a path under the case type and inspection type with a path under the current
        /// case status. The tab IDs are fixed page control IDs. A missing inspection leaves the
        /// tabs as they are.
        /// </summary>
        private Result SetAccessOnTabPanes(string caseType, string inspType)
        {
            Result result = Result.Success;
            bool bRead;

            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(obInspection != null)
            {
                string accPath = "CDR/Code Enforcement/Case Types/" + caseType + "/Inspection/" + inspType + "/Record Inspection Results/";
                string statusPath = "CDR/Code Enforcement/Status Codes/Inspection/Record Inspection Results/";

                // Tab Page - Read Only
                bRead = this.CurrentUser.HaveAccRight(accPath + "View Inspection Details/View Inspection Details", statusPath + "View Inspection Details/View/Status/" + obInspection.Case.CaseInfoStatus.Code);
                result += this.Page.AddCommand(new CmdShowTab("tpResultInfo", "tabPage8", bRead));

                bRead = this.CurrentUser.HaveAccRight(accPath + "View Case Details/View Case Details", statusPath + "View Case Details/View/Status/" + obInspection.Case.CaseInfoStatus.Code);
                result += this.Page.AddCommand(new CmdShowTab("tpResultInfo", "tabPage7", bRead));

                bRead = this.CurrentUser.HaveAccRight(accPath + "View Attachments/View Attachments", statusPath + "View Attachments/View/Status/" + obInspection.Case.CaseInfoStatus.Code);
                result += this.Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgAttachments", bRead));

                bRead = this.CurrentUser.HaveAccRight(accPath + "View Conditions/View Conditions", statusPath + "View Conditions/View Conditions/View/Status/" + obInspection.Case.CaseInfoStatus.Code);
                result += this.Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgConditions", bRead));

                bRead = this.CurrentUser.HaveAccRight(accPath + "View Log/View Log", statusPath + "View Log/View Log/View/Status/" + obInspection.Case.CaseInfoStatus.Code);
                result += this.Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgLog", bRead));

                bRead = this.CurrentUser.HaveAccRight(accPath + "View Code Violations/View Code Violations", statusPath + "View Code Violations/View/Status/" + obInspection.Case.CaseInfoStatus.Code);
                result += this.Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgCodeViolations", bRead));
            }
            return result;
        }

        /// <summary>
        /// Routes every grid to the one-argument override below, whatever the component ID, so the
        /// access checks there also apply to deletes that come through this path.
        /// </summary>
        protected override Result DeleteGridRows(GridState gs, string compID)
        {
            return DeleteGridRows(gs);
        }

        /// <summary>
        /// Shows the update-status link only when the user holds the Update right under both the
        /// case-type path and the status path. A server label gets IsVisible. Otherwise the first
        /// control key ending in "lblUpdateStatus" gets its Visible attribute set. A missing
        /// inspection returns a NULLComplist error.
        /// </summary>
        private Result SetAccessOnUpdateStatusLink()
        {
            Result result = Result.Success;

            IInspection obInspection = (IInspection)this.CompList.GetByID(CaseInspectionRecordResultApplet.m_CaseInspection);
            if(obInspection != null)
            {
                string[] sAccessPath = new string[]
                {
                    "CDR", "Code Enforcement", "Case Types", obInspection.Case.CaseType.CaseType, CaseInspectionRecordResultApplet.m_CaseInspection, obInspection.InspectionType.Code, "Record Inspection Results", "View Code Violations", "Update"
                };
                string[] sStatusPath = new string[]
                {
                    "CDR", "Code Enforcement", "Status Codes",
                    CaseInspectionRecordResultApplet.m_CaseInspection, "Record Inspection Results",
                    "View Code Violations", "Update",
                    "Status", obInspection.Case.CaseInfoStatus.Code
                };
                bool hasAccess = this.CurrentUser.HasAccess(sAccessPath) && this.CurrentUser.HasAccess(sStatusPath);

                Label lblCtl = (Label)this.FindControl("lblUpdateStatus");
                if(lblCtl != null)
                {
                    lblCtl.IsVisible = hasAccess;
                }
                else
                {
                    string strCtrlID = GetControlName("lblUpdateStatus");
                    if(!strCtrlID.Equals(NullDefault.StringDefault))
                    {
                        result += this.SetControlAttribute(strCtrlID, "Visible", hasAccess);
                    }
                }
            }
            else
            {
                result += new Result(CaseInspectionRecordResultApplet.ResultCodesApplet.NULLComplist, ResultSeverity.Error, "Unable to retrive Inspection object from the complist in SetAccessOnUpdateStatusLink()");
            }

            return result;
        }

        // INSPECTION DETAILS: overridden in order to call ChildComponent.DeleteByKey()
        // CASE DETAILS: overridden in order to check access before performing the delete
        protected override Result DeleteGridRows(GridState gs)
        {
            Result result = Result.Success;
            var hasAccess = false;

            if(gs.ID.IndexOf("gridCaseDetails") != -1)
            {
                foreach(int caseDetailKey in gs.DeletedKeys)
                {
                    ICaseDetail cd = (ICaseDetail)this.NewComponent("Welririx.CDR.CodeEnforcement.CaseDetail");
                    cd.CaseDetailKey = caseDetailKey;

                    result += cd.LoadByKey();
                    if(result.IsSuccess)
                    {
                        int accID = cd.CaseDetailType.AccessItem.AccessId;
                        if(accID != (int)Welririx.Core.AccessType.NoRights && accID != (int)Welririx.Core.AccessType.FullRights)
                        {
                            string accessPath = "";
                            Result accJoinRes = this.CurrentUser.GetAccPath(accID, ref accessPath);
                            if(accJoinRes.IsSuccess)
                            {
                                // chop off the end after the last "/"
                                int lastSlashInd = accessPath.LastIndexOf("/");
                                // Example: "A/B/View" becomes "A/B", and "/Delete" is appended
                                // below to give "A/B/Delete".
                                accessPath = accessPath.Remove(lastSlashInd, accessPath.Length - lastSlashInd);

                                hasAccess = this.CurrentUser.HaveAccRight(accessPath + "/Delete",
                                            "CDR/Code Enforcement/Status Codes/Case Detail/Delete/Status/" + cd.Case.CaseInfoStatus.Code);

                                if(hasAccess)
                                {
                                    result += cd.Delete();
                                }
                                else
                                {
                                    // A refused row only adds a validation message; the remaining
                                    // selected rows are still processed.
                                    this.SetValidationMessage(gs.ID, "User does not have access to delete " + cd.CaseDetailType.Description + " case details.");
                                }
                            }
                            else
                            {
                                this.OpenMessageBox("There was an error getting the access path from the access id.");
                            }
                        }
                        else
                        {
                            this.SetValidationMessage(gs.ID, "User does not have access to delete " + cd.CaseDetailType.Description + " case details.");
                        }
                    }
                }

                gs.Refresh(true);
            }
            else if(gs.ID.IndexOf("gridInspectionDetails") != -1)
            {
                foreach(int inspDetailKey in gs.DeletedKeys)
                {
                    IInspectionDetail id = (IInspectionDetail)this.NewComponent(CaseInspectionRecordResultApplet.InspectionDetailMoniker);
                    id.InspDetailKey = inspDetailKey;

                    result += id.LoadByKey();
                    if(result.IsSuccess)
                    {
                        // Inspection details follow the same steps as case details, with their own
                        // status path built from the detail's inspection case.
                        int accID = id.InspectionDetailType.AccessItem.AccessId;
                        if(accID != (int)Welririx.Core.AccessType.NoRights && accID != (int)Welririx.Core.AccessType.FullRights)
                        {
                            string accessPath = "";
                            Result accJoinRes = this.CurrentUser.GetAccPath(accID, ref accessPath);
                            if(accJoinRes.IsSuccess)
                            {
                                // chop off the end after the last "/"
                                int lastSlashInd = accessPath.LastIndexOf("/");
                                accessPath = accessPath.Remove(lastSlashInd, accessPath.Length - lastSlashInd);

                                hasAccess = this.CurrentUser.HaveAccRight(accessPath + "/Delete",
                                            "CDR/Code Enforcement/Status Codes/Inspection/Inspection Detail/Delete/Status/" + id.Inspection.Case.CaseInfoStatus.Code);

                                if(hasAccess)
                                {
                                    result += id.Delete();
                                }
                                else
                                {
                                    this.SetValidationMessage(gs.ID, "User does not have access to delete " + id.InspectionDetailType.Description + " inspection details.");
                                }
                            }
                            else
                            {
                                this.OpenMessageBox("There was an error getting the access path from the access id.");
                            }
                        }
                        else
                        {
                            this.SetValidationMessage(gs.ID, "User does not have access to delete " + id.InspectionDetailType.Description + " inspection details.");
                        }
                    }
                }

                gs.Refresh(true);
            }
            else
            {
                // Grids other than the two detail grids use the base class's delete behaviour.
                result = base.DeleteGridRows(gs);
            }

            return result;
        }
    }
}
