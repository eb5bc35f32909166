/*
 * Runs the page that creates an inspection for a code enforcement case. SetDefaultValues registers
 * the inspection, case, re-inspection and violated-code components in the component list, and
 * InitView opens the page, optionally with a case number filled in. SaveCaseInspection resolves
 * the typed inspection type, validates the entry, checks the user's access and adds the inspection
 * to the case. When the entered result calls for a re-inspection, saving stops and a modal
 * re-inspection page opens; its OK handler stores a "SaveInsp" flag, and the next save skips
 * validation and schedules the re-inspection. Every popup stores the requesting control's ID in
 * session under SessionPopupSource, and its close handler reads that ID to write the chosen value
 * back into that control.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.Core.AccessControl;
using Welririx.Resources;
using Welririx.CDR;
using Welririx.CDR.CodeEnforcement;

namespace Welririx.CDR.CodeEnforcement
{
    /// <summary>
    /// Summary description for CreateCaseInspection.
    /// </summary>
    public class CreateCaseInspectionApplet : ChildVisualApplet
    {
        #region Constants

        /// <summary>
        /// Component-list ID of the main inspection. Several handlers also use the same
        /// "Inspection" literal directly, so both must stay equal.
        /// </summary>
        private const string m_INSP = "Inspection";
        /// <summary>
        /// State key for the current application type. InitView() sets it to 1 and
        /// CleanUpStateSettings clears it.
        /// </summary>
        private const string m_CURRAPPLTYPE = "CurrentApplType";
        private const string m_CaseInspection = "Inspection";
        /// <summary>
        /// Component-list ID of a second inspection component that holds the re-inspection being
        /// scheduled, kept apart from the main inspection.
        /// </summary>
        private const string m_CaseReInspection = "ReInspection";
        /// <summary>
        /// Component-list ID of the violated-code component that ScheduleReInspection passes to
        /// RecordInspectionResult together with the re-inspection.
        /// </summary>
        private const string m_CaseComplianceInfo = "ViolatedCode";

        #endregion

        /// <summary>
        /// InitialLoad replaces this with the page's "ebInspHrs" box, and it is carried between
        /// requests through state, so SaveCaseInspection can attach the negative-hours message to
        /// its ID.
        /// </summary>
        private EditBox ebInspectionHours = new EditBox();

        #region Page Members

        protected override string PageUrl
        {
            get { return PagePath + "/CreateCaseInspection.aspx"; }
        }

        /// <summary>
        /// Session Variable name for popup source
        /// </summary>
        ///
        protected string SessionPopupSource
        {
            // Prefixed with the instance ID so each open instance of the applet keeps its own
            // popup source entry in the shared session.
            get { return VContext.InstanceId + "_SOURCE"; }
        }

        /// <summary>
        /// Default view for task.
        /// </summary>
        ///
        override public Result InitView()
        {
            // Shows the page in the current view; the case-number overload opens a separate window
            // instead.
            SaveStateValue(m_CURRAPPLTYPE, 1);
            return SetViewPage(PagePath + "/CreateCaseInspection.aspx" );
        }

        override protected Result InitialLoad()
        {
            Result oResult = base.InitialLoad();
            // InitView(object) stores "InitialCaseNo"; a non-empty value locks the case number
            // box.
            EditBox oCaseNumber = (EditBox)FindControl("ebCaseNumber");
            string case_number = (string)GetStateValue("InitialCaseNo");
            if(oCaseNumber != null && case_number != null && case_number.Length > 0)
            {
                // cannot edit case number if coming from case viewer
                oCaseNumber.Enabled = false;
            }

            // The key is read once and removed here, so it affects only this load.
            this.ClearStateValue("InitialCaseNo");

            // The hours box is saved to state at once so that RetrieveStateSettings finds it on
            // the next request.
            ebInspectionHours = this.FindControl<EditBox>("ebInspHrs");
            this.SaveStateValue("ebInspectionHours", ebInspectionHours);

            return oResult;
        }

        /// <summary>
        /// Default view for task.
        /// </summary>
        ///
        public Result InitView(ICase comp)
        {
            // Forwards the case's number as the key to the object overload.
            return InitView((object)((ICaseBase)comp).CaseNumber);
        }

        /// <summary>
        /// Default view for task.
        /// </summary>
        ///
        public Result InitView(object objKey)
        {
            Result oResult = Result.Success;
            // objKey must be a string or null; any other type throws InvalidCastException on this
            // cast.
            string CaseNumber = (string)objKey;

            this.SaveStateValue("InitialCaseNo", objKey);

            // The 800 x 636 window is opened first; the case number is then written into the
            // components that the page will read.
            oResult = OpenWindow(PagePath + "/CreateCaseInspection.aspx", 800, 636);
            
            if(CaseNumber != null)
            {
                // Both the inspection's own case and the standalone "Case" component get the
                // number, so later steps see the same case.
                IInspection oCaseInspection = (IInspection)CompList.GetByID(m_INSP);
                
                ((ICaseBase)oCaseInspection.Case).CaseNumber = CaseNumber;
                // The "Case" component may not be registered yet, so it is set only when present.
                ICase oCase = (ICase)CompList.GetByID("Case");
                if(oCase!=null)
                    ((ICaseBase)oCase).CaseNumber = CaseNumber;
            }
            return oResult;
        }

        override protected Result SetDefaultValues()
        {
            // Components are added only when the base defaults succeed and only when no component
            // is already registered under the ID, so repeated calls do not duplicate them.
            Result oResult = base.SetDefaultValues();
            if(oResult.IsSuccess)
            {
                if ( CompList.GetByID(m_INSP) == null )
                {
                    CompList.Add("Welririx.CDR.CodeEnforcement.Inspection", m_INSP);
                }
                if(CompList.GetByID("Case") == null)
                {
                    CompList.Add("Welririx.CDR.CodeEnforcement.Case", "Case");
                }
                // The re-inspection and violated-code components are created on every call but
                // stored only when their IDs are still free.
                IInspection oCompInsp = ServerApplication.NewComponent<IInspection>(CurrentUser);
                if (CompList.GetByID(m_CaseReInspection) == null)
                {
                    CompList.Add(oCompInsp, m_CaseReInspection);
                }
                IViolatedCode oViolCode = ServerApplication.NewComponent<IViolatedCode>(CurrentUser);
                if (CompList.GetByID(m_CaseComplianceInfo) == null)
                {
                    CompList.Add(oViolCode, m_CaseComplianceInfo);
                }
            }
            return oResult;
        }

        /// <summary>
        /// Main business object page collection.
        /// </summary>
        ///
        override public Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
        {
            // Maps the page to a single business object: the inspection type, registered under the
            // ID "Inspection".
            BusObjColl = new BusObjPageCollection();

            BusObjColl.Add(new BusObjPageItem("CreateCaseInspection.aspx", "Welririx.CDR.CodeEnforcement.Inspection", "Inspection"));
            
            return Result.Success;
        }

        /// <summary>
        /// Clean up state settings
        /// </summary>
        ///
        override protected void CleanUpStateSettings()
        {
            // Removes every state key this applet sets, including the popup source entry and the
            // "SaveInsp" flag, so a new session of the task starts clean.
            base.CleanUpStateSettings();

            this.ClearStateValue(m_CURRAPPLTYPE);
            this.ClearStateValue("InitialCaseNo");
            this.ClearStateValue("InspectionTypeKey");
            this.ClearStateValue(SessionPopupSource);
            this.ClearStateValue("SaveInsp");
            this.ClearStateValue("ebInspectionHours");
        }

        /// <summary>
        /// Save state settings
        /// </summary>
        ///
        override protected void SaveStateSettings()
        {
            base.SaveStateSettings();
            // Persists the hours box on every save of state, matching RetrieveStateSettings below.
            this.SaveStateValue("ebInspectionHours", ebInspectionHours);
        }

        /// <summary>
        /// Retrieve state settings
        /// </summary>
        ///
        override protected Result RetrieveStateSettings()
        {
            Result stateRetrieveResults = base.RetrieveStateSettings();
            // Restores the box before any handler runs, so SaveCaseInspection can use
            // ebInspectionHours.ID.
            ebInspectionHours = (EditBox)GetStateValue("ebInspectionHours");
            return stateRetrieveResults;
        }

        /// <summary>
        /// Save handler with two passes. The first pass validates and may hand off to the
        /// re-inspection modal. The second pass runs with "SaveInsp" = "true", skips validation and
        /// also schedules the re-inspection.
        /// </summary>
        public Result SaveCaseInspection()
        {
            Result oResult = Result.Success;
            bool bSchedReInsp = false;
            bool failed = false;
            // Stays empty unless OnReInspectionOkay has stored "true", so by default the first
            // pass runs.
            string strSaveInspResult = "";

            if(GetStateValue("SaveInsp") != null) 
            {
                 strSaveInspResult = (string)GetStateValue("SaveInsp");
            }

            IInspection oCaseInspection = (IInspection)CompList.GetByID(m_INSP);
            ICase oCase = (ICase) CompList.GetByID("Case");
            // If either component is missing, nothing is saved and Success is returned.
            if(oCaseInspection != null && oCase != null)
            {
                // Only the first pass reads the controls and runs validation.
                if (strSaveInspResult.CompareTo("true") != 0)
                {
                    string strInspType = "";
                    string strInspTypeDesc = "";
                    strInspType = (string)GetControlValContaining("ebInspectionType");
                    strInspTypeDesc = (string)GetControlValContaining("ebInspectionDescription");

                    ((ICaseBase)oCaseInspection.Case).CaseNumber = (string)GetControlValue("ebCaseNumber");
                    ((IComponent)oCaseInspection.Case).LoadByID();
                    ((ICaseTypeBase)((IInspectionTypeBase)oCaseInspection.InspectionType).CaseType).CaseTypeKey = ((ICaseTypeBase)((ICaseBase)oCaseInspection.Case).CaseType).CaseTypeKey;

                    // The case has just been reloaded from the typed number, and its case type key
                    // copied onto the inspection type. An empty description means the type code
                    // was typed rather than picked, so the code is looked up within that case
                    // type.
                    if(strInspTypeDesc == "")
                    {
                        //Check for multipule inspection types.
                        IInspectionTypeCollection collInspTyp = NewComponent<IInspectionTypeCollection>();
                        DBOperativeCollection coll = new DBOperativeCollection();
                        // Filters on the case's type key and on a Like match against the typed
                        // code.
                        coll.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "InspectionType.CaseType", ComparisonOperator.Equal, ((ICaseTypeBase)((ICaseBase)oCaseInspection.Case).CaseType).CaseTypeKey));
                        coll.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "InspectionType.Code", ComparisonOperator.Like, strInspType));
                        collInspTyp.Load(coll);

                        // With two or more matches the user must choose: the type popup opens and
                        // this pass ends; its close handler fills the code and description for the
                        // next save. With no match, control falls through to Validate without a
                        // description.
                        if (collInspTyp.Count > 1)
                        {
                            oResult += CaseInspectionTypePopup();
                            return oResult;
                        }
                        else if (collInspTyp.Count == 1)
                        {
                            // With exactly one match, the type is loaded by its code and case type
                            // key, and its description is filled into the page.
                            IInspectionType oCaseInspType = NewComponent<IInspectionType>();
                            oCaseInspType.Code = strInspType;
                            ((ICaseTypeBase)oCaseInspType.CaseType).CaseTypeKey = ((ICaseTypeBase)((ICaseBase)oCaseInspection.Case).CaseType).CaseTypeKey;
                            oCaseInspType.Load();
                            oResult += SetControlValueContaining("ebInspectionDescription", oCaseInspType.Description);
                        }
                    }

                    // Validate adds its messages to the result and sets failed on any rejected
                    // check.
                    oResult += Validate(oCaseInspection,oCase,out failed);
                }
                // A NoDataFound result or a failed validation stops the save without an error
                // beyond the messages already shown.
                if(oResult.IsSuccess && !oResult.IsNoDataFound && !failed)
                {
                    if(strSaveInspResult.CompareTo("true") != 0)
                    {
                        // A partial result on a result code that checks for partials forces a
                        // re-inspection, as does a result whose action is CreateReinspection.
                        if (oCaseInspection.InspectionResult.Code.Trim() != ""
                            && oCaseInspection.InspectionResult.CheckForPartial && oCaseInspection.IsPartial)
                        {
                            bSchedReInsp = true;
                        }
                        if ( bSchedReInsp || oCaseInspection.InspectionResult.ResultAction == CaseInspectionResultAction.CreateReinspection)
                        {
                            // The pass ends here; OnReInspectionOkay later sets "SaveInsp" so that
                            // the next save continues past this block.
                            oResult += OpenModalWindow(PagePath + "/CaseReInspection.aspx", 700, 636, "Schedule Re-Inspection");
                            return oResult;
                        }
                    }
                    // The schedule condition is checked only when a scheduled date was entered.
                    if (oCaseInspection.ScheduledDateTime != NullDefault.DateTimeDefault)
                    {
                        oResult += oCaseInspection.CheckScheduleCondition();
                    }
                    string sInspHours = Converter.CastToString(GetControlValueContaining("ebInspHrs"));
                    string s_NegativeHours = LoadLocalString("NegativeHours");
                    // Any minus sign blocks the save, for example "-2" and also "1-2"; the message
                    // is attached to the hours box and nothing is added.
                    if (sInspHours.Length > 0 && sInspHours.Contains("-"))
                    {
                        Page.AddCommand(new CmdSetValidationMsg(ebInspectionHours.ID, s_NegativeHours));
                    }
                    else if(oResult.IsSuccess)
                    {
                        // oResult is a success at this point, so replacing it with AddInspection's
                        // result loses no earlier message.
                        oResult = oCase.AddInspection(oCaseInspection);

                        if (oResult.HasFailed)
                        {
                            // On this specific failure code the InvalidInspType message goes to
                            // the type box; the failure is returned in every case.
                            if (oResult.Code == 3507003L)
                            {
                                oResult += DisplayMessage("InvalidInspType", "ebInspectionType");
                            }
                            return oResult;
                        }

                        // Second pass only: the re-inspection is scheduled after the inspection
                        // itself has been added.
                        if (strSaveInspResult.CompareTo("true") == 0)
                        {
                            oResult += ScheduleReInspection(oCaseInspection);
                        }
                        if(oResult.IsSuccess)
                        {
                            // The case moves to its next state only when a result code was
                            // recorded.
                            if ( oCaseInspection.InspectionResult.Code.Trim() != "" ) 
                            {
                                oResult += oCase.ProcessNextState();
                            }
                            if(oResult.IsSuccess)
                            {
                                // Keys are read after AddInspection so they refer to the saved
                                // inspection.
                                int caseKey = oCaseInspection.Case.CaseKey;
                                string iNo = oCaseInspection.CaseInspectionKey.ToString();
                                int iKey = oCaseInspection.CaseInspectionKey;
                                /*Closes the active window and send the case number of the saved inspection back to the calling class*/
                                if (ParentDelegate != null)
                                {
                                    // When opened from a parent applet, the view closes and passes
                                    // the case key, the message and the new inspection number
                                    // back. Otherwise the user returns home and the status applet
                                    // opens with the same values.
                                    CloseView(caseKey, null, true, true, caseKey, "Successfully created Inspection #", iNo, "", "Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet", iKey);
                                }
                                else
                                {
                                    ReturnToHomePage();
                                    CallChildApplet("Welririx.CDR.CodeEnforcement.CodeEnforcementStatusApplet", null, true, true, caseKey, "Successfully created Inspection #", iNo, "", "Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet", iKey);
                                }
                            }
                        }                        
                    }
                }
            }
            return oResult;
        }

        /// <summary>
        /// Returns the accumulated messages and reports rejection through failed. If either
        /// argument is null, it returns Success with failed false.
        /// </summary>
        public Result Validate(IInspection objCaseInspection, ICase oCase, out bool failed)
        {

            Result oResult = Result.Success;
            failed = false;
            if (objCaseInspection != null && oCase != null)
            {
                // The type is validated only when it has a key of at least 1 and a code that is
                // neither empty nor a single space.
                if (objCaseInspection.InspectionType.CaseInspTypeKey >= 1 && objCaseInspection.InspectionType.Code.Length > 0 && objCaseInspection.InspectionType.Code.CompareTo(" ") != 0)
                {
                    oResult += objCaseInspection.InspectionType.ValidateInspectionType();
                }

                // An empty result code clears both the result and the result-by employee, so no
                // partial result is saved.
                if (objCaseInspection.InspectionResult.Code.Trim().Equals(NullDefault.StringDefault))
                {
                    objCaseInspection.InspectionResult.Clear();
                    objCaseInspection.ResultBy.Clear();                    
                }

                // Failing page control validation sets failed without adding a message.
                if (ValidatePageControls() && oResult.IsSuccess)
                {
                    // Check accessibility for inspection
                    string caseType = objCaseInspection.InspectionType.CaseType.CaseType;
                    string inspCode = objCaseInspection.InspectionType.Code;
                    // Access paths for creating an inspection: one keyed by case type and
                    // inspection code, the other by the case's current status code.
                    string[] cases = { "CDR", "Code Enforcement", "Case Types", caseType, "Inspection", inspCode, "Create Inspection", "Create Inspection" };
                    string[] statuses = { "CDR", "Code Enforcement", "Status Codes", "Inspection", "Create Inspection", "Create", "Status", objCaseInspection.Case.CaseInfoStatus.Code };
                    Result resultCase;
                    Result resultStatus;
                    // If either access ID lookup fails, InvalidInspTypeAccess is shown. If the
                    // lookups succeed but access is denied, InvalidUserAccessInspType is shown
                    // instead.
                    this.CurrentUser.GetAccessId(cases , out resultCase);
                    this.CurrentUser.GetAccessId(statuses, out resultStatus);
                    if (resultCase.IsSuccess && resultStatus.IsSuccess)
                    {
                        if (this.CurrentUser.HasAccess(cases) && this.CurrentUser.HasAccess(statuses))
                        {
                            // A blank case number, empty or a single space, is taken from the
                            // inspection's case.
                            if (oCase.CaseNumber.Length == 0 || oCase.CaseNumber.CompareTo(" ") == 0)
                            {
                                oCase.CaseNumber = objCaseInspection.Case.CaseNumber;
                            }

                            // Since we don't have popups for AssignedTo or ResultBy, DBValidate would be useful
                            if (objCaseInspection.AssignedTo != null && objCaseInspection.AssignedTo.EmployeeID.Length > 0 && objCaseInspection.AssignedTo.EmployeeID.CompareTo(" ") != 0)
                            {
                                // A non-blank assignee must be an inspector; a blank assignee is
                                // accepted.
                                if (!objCaseInspection.AssignedTo.IsInspector)
                                {
                                    oResult += DisplayMessage("InvalidAssignee", "ebAssignedTo");
                                    failed = true;
                                }
                            }
                            // Second part of Case Inspection Validation
                            // Validate CaseInspection.ResultCode
                            // Check accessibility for inspection
                            cases = new string[] { "CDR", "Code Enforcement", "Case Types", caseType, "Inspection", inspCode, "Record Inspection Results", "Record Inspection Results" };
                            statuses = new string[] { "CDR", "Code Enforcement", "Status Codes", "Inspection", "Record Inspection Results", "View", "Status", objCaseInspection.Case.CaseInfoStatus.Code };
                            // The second pair of paths, for Record Inspection Results, is checked
                            // only when a result code was entered.
                            if (objCaseInspection.InspectionResult.Code.Trim() != "")
                            {
                                if (!this.CurrentUser.HasAccess(cases) || !this.CurrentUser.HasAccess(statuses))
                                {
                                    oResult += DisplayMessage("InvalidResultsAccess", "ebInspectionResult");
                                    failed = true;
                                }
                                else
                                {
                                    // The result code must belong to the InspectionResult filter
                                    // codes of this inspection type. ResultBy is then set to the
                                    // current user whether or not this check passed.
                                    if (!Welririx.CDR.CDRUtils.ValidateFilterCode(CDRProductFamily.CodeEnforcement, CDRFilterCodeGroupType.InspectionResult, objCaseInspection.InspectionType.CaseInspTypeKey, objCaseInspection.InspectionResult.Code, this.CurrentUser)) 
                                    {
                                        oResult += DisplayMessage("InvalidResult", "ebInspectionResult");
                                        failed = true;
                                    }
                                    //result by defaults to current user
                                    objCaseInspection.ResultBy.EmployeeID = this.CurrentUser.Employee.EmployeeID;
                                }

                            }
                        }
                        else
                        {
                            oResult += DisplayMessage("InvalidUserAccessInspType", "ebInspectionType");
                            failed = true;
                        }
                    }
                    else
                    {
                        oResult += DisplayMessage("InvalidInspTypeAccess", "ebInspectionType");
                        failed = true;
                    }
                    
                }
                else 
                { 
                    // Reached when page controls are invalid or type validation failed.
                    failed = true; 
                }
            }
            return oResult;
        }

        /// <summary>
        /// Runs only in the second save pass. An optional formula decides whether the re-inspection
        /// keeps its date, then the result is recorded together with the re-inspection and violated
        /// code.
        /// </summary>
        public Result ScheduleReInspection(IInspection objCaseInspection)
        {
            Result oResult = Result.Success;
            IInspection objCaseReinspection = (IInspection)CompList.GetByID(m_CaseReInspection);
            IViolatedCode oViolatedCode= (IViolatedCode)CompList.GetByID( m_CaseComplianceInfo );

            if (objCaseInspection != null && objCaseReinspection != null)
            {
                if (objCaseReinspection.ScheduledDateTime != NullDefault.DateTimeDefault)
                {
                    // The formula runs only when the re-inspection has a scheduled date and the
                    // formula's handler key is above 1.
                    if (objCaseInspection.InspectionType.ScheduleConditionFormula.HandlerKey > 1)
                    {
                        object okSchedule = null;
                        oResult = ServerApplication.InvokeSpecificEvent(objCaseInspection.InspectionType.ScheduleConditionFormula.HandlerKey, CurrentUser.UserInfo, out okSchedule, new Object[] { objCaseInspection.Case, objCaseReinspection });
                        // Only a boolean false from the handler clears the date and shows
                        // NotSchedule. A null or non-boolean return leaves the date unchanged, and
                        // in either case recording still follows.
                        if (oResult.IsSuccess && okSchedule != null && okSchedule.GetType() == typeof(bool) && !((bool)okSchedule))
                        {
                            objCaseReinspection.ScheduledDateTime = NullDefault.DateTimeDefault;
                            oResult += DisplayMessage("NotSchedule", "");
                        }
                    }
                }
                oResult += objCaseInspection.RecordInspectionResult(objCaseReinspection, oViolatedCode);
            }
            return oResult;
        }

        /// <summary>
        /// Loads the localized message by ID. If loading fails, nothing is shown and the failure is
        /// returned.
        /// </summary>
        private Result DisplayMessage(string p_strMsgID, string p_strControlID)
        {
            Result oResult = Result.Success;
            string strMsgToDisplay = NullDefault.StringDefault;
            oResult += ServerApplication.Strings.LoadLocalString(ref strMsgToDisplay, this, p_strMsgID);
            if (oResult.IsSuccess)
            {
                // An empty control ID shows a modal error box; otherwise the message is attached
                // to the named control.
                if (p_strControlID.Equals(NullDefault.StringDefault))
                {
                    oResult += OpenMessageBox(strMsgToDisplay, CmdShowMessageBox.MessageBoxType.ModalErrorMessageStop);
                }
                else
                {
                    oResult += SetValidationMessage(p_strControlID, strMsgToDisplay);
                }
            }

            return oResult;
        }

        public Result CodeEnforcementPopup()
        {
            Result oResult = Result.Success;

            ArrayList oParams = new ArrayList();
            oParams.Add(true);
            // The source control ID is stored so that PopupClosed can write the selected key back
            // into it.
            VContext.Session[SessionPopupSource] = VContext.SourceID;

            oResult = CallChildApplet("Welririx.CDR.CodeEnforcement.CodeEnforcementPopupApplet", new EventDelegate(PopupClosed), oParams.ToArray());

            return oResult;
        }
        /// <summary>
        /// Reloads the inspection's case from the case number box, then opens the type popup with
        /// the inspection and the typed code and description. InspectionTypePopupClosed handles the
        /// selection.
        /// </summary>
        public Result CaseInspectionTypePopup()
        {
            Result oResult = Result.Success;
            string strInspectionType = "";
            string strInspTypeDesc = "";
            strInspectionType = (string)GetControlValContaining("ebInspectionType");
            strInspTypeDesc = (string)GetControlValContaining("ebInspectionDescription");
            IInspection oCaseInspection = (IInspection)CompList.GetByID("Inspection");
            if (oCaseInspection != null)
            {
                ((ICaseBase)oCaseInspection.Case).CaseName = (string)GetControlValContaining("ebCaseNumber");
                ((IComponent)oCaseInspection.Case).LoadByID();
            }

            VContext.Session[SessionPopupSource] = VContext.SourceID;

            oResult = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionTypePopupApplet", new EventDelegate(InspectionTypePopupClosed), true, oCaseInspection, true, strInspectionType, strInspTypeDesc);

            return oResult;
        }
        /// <summary>
        /// Applies the first selected row only. The popup source entry is removed as soon as a grid
        /// result arrives, even when no row is selected.
        /// </summary>
        public Result InspectionTypePopupClosed(params object[] info)
        {
            Result oResult = Result.Success;
            // get the selected row information
            if (info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null)
            {
                string sourceId = (string)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);

                GridState gridState = info[0] as GridState;
                IInspection oCaseInspection = (IInspection)CompList.GetByID("Inspection");
                if (gridState != null && gridState.SelectedRows.Count > 0 && oCaseInspection != null)
                {
                    foreach (GridState.GridCell cell in gridState.SelectedRows[0].Cells)
                    {
                        if (cell.Column.ID != null)
                        {
                            // The key cell is parsed with int.Parse, which throws on non-numeric
                            // text. A key of 1 or less is ignored. For example, a key of 5 sets
                            // CaseInspTypeKey to 5 and saves 5 under "InspectionTypeKey".
                            if (cell.Column.Bind.CompareTo("InspectionType.CaseInspTypeKey") == 0)
                            {
                                //main driver for setting up the inspection object to save.
                                int iInspectionTypeKey;
                                iInspectionTypeKey = int.Parse(cell.Value.ToString());
                                if (iInspectionTypeKey > 1)
                                {
                                    IInspection objInspection = (IInspection)CompList.GetByID("Inspection");
                                    objInspection.InspectionType.CaseInspTypeKey = iInspectionTypeKey;
                                    //used in validation
                                    this.SaveStateValue("InspectionTypeKey", iInspectionTypeKey);

                                }
                            }
                            else if (cell.Column.Bind.CompareTo("InspectionType.Code") == 0)
                            {
                                // Code and description cells go straight into the page boxes, so a
                                // description is present on the next save and the type lookup is
                                // skipped.
                                SetControlValueContaining("ebInspectionType", cell.Value.ToString());
                            }
                            else if (cell.Column.Bind.CompareTo("InspectionType.Description") == 0)
                            {
                                SetControlValueContaining("ebInspectionDescription", cell.Value.ToString());
                            }
                        }
                    }
                    
                }
            }
            return oResult;
        }

        /// <summary>
        /// Shared close handler for several popups. A GridState result writes its selected key, and
        /// any other non-null first value writes its ToString(), into the control stored as the
        /// popup source.
        /// </summary>
        public Result PopupClosed(params object[] info)
        {
            // get the selected row information
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                // The session entry is removed once it has been used, so a second close event for
                // the same popup writes nothing.
                if (VContext.Session[SessionPopupSource] != null)
                {
                    string sourceId = (string)VContext.Session[SessionPopupSource];
                    VContext.Session.Remove(SessionPopupSource);
                    GridState gridState = info[0] as GridState;
                    if (gridState.SelectedKey != null)
                    {
                        return SetControlValue(sourceId, Converter.CastToString(gridState.SelectedKey));
                    }
                }
            }
            else if(info != null && info.Length > 0 && VContext.Session[SessionPopupSource] != null)
            {
                string sourceId = (string)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);
                SetControlValue(sourceId, info[0].ToString());
            }
            return Result.Success;
        }

        /// <summary>
        /// Loads the case by the typed number and attaches it to the inspection only when found. A
        /// blank number does nothing and returns Success.
        /// </summary>
        public Result OnCaseNumberChange()
        {
            Result oResult = Result.Success;
            string caseNumber = (string)GetControlValue("ebCaseNumber");
            if(caseNumber.Trim() != "")
            {
                ICase oCase = (ICase) NewComponent("Welririx.CDR.CodeEnforcement.Case", CurrentUser);
                if(oCase != null)
                {
                    oCase.CaseNumber = (string)GetControlValue("ebCaseNumber");
                    oResult = oCase.LoadByID();
                    if(oResult.IsSuccess && !oResult.IsNoDataFound)
                    {
                        IInspection oCaseInspection = (IInspection)CompList.GetByID("Inspection");
                        if(oCaseInspection != null)
                        {
                            oCaseInspection.Case = oCase;
                        }
                    }
                }
            }
            return oResult;

        }

        public Result OnResultCodePopup()
        {
            Result oResult = Result.Success;
            // A temporary result component only carries the typed code into the popup as its
            // starting value.
            IInspectionResult oCaseInspectionResult = (IInspectionResult)ServerApplication.NewComponent("Welririx.CDR.CodeEnforcement.InspectionResult", null, CurrentUser);

            if (oCaseInspectionResult != null)
            {
                oCaseInspectionResult.Code = (string)GetControlValueContaining("ebInspectionResult");
            }

            IInspection inspection = (IInspection)CompList.GetByID("Inspection");
            if (inspection != null)
            {
                VContext.Session[SessionPopupSource] = VContext.SourceID;
                // Opens the filter code popup for InspectionResult codes of the current inspection
                // type; the choice returns through PopupClosed.
                oResult = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseFilterCodePopupApplet", new EventDelegate(PopupClosed), CDRFilterCodeGroupType.InspectionResult, inspection.InspectionType.CaseInspTypeKey, oCaseInspectionResult.Code);
            }

            return oResult;
        }

        public Result OnCaseInspectionPopup()
        {
            Result oResult = Result.Success;
            ArrayList oParams = new ArrayList();
            oParams.Add(true);

            // check if "Same Trip Inspection No" control contains extra character; if so, clear it.
            try
            {
                object oSameTripInspectionNo = GetControlValueContaining("ebSameTripInspNo");
                // A value that parses to exactly 1 is cleared, and non-numeric text is cleared by
                // the catch. For example, "1" and "abc" are cleared, while "42" is kept.
                if (oSameTripInspectionNo != null && Converter.CastToString(oSameTripInspectionNo).Length > 0 && int.Parse(Converter.CastToString(oSameTripInspectionNo)) == 1)
                {
                    SetControlValueContaining("ebSameTripInspNo", "");
                }
            }
            catch
            {
                SetControlValueContaining("ebSameTripInspNo", "");
            }
            VContext.Session[SessionPopupSource] = VContext.SourceID;

            oResult = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet", new EventDelegate(PopupClosed), oParams.ToArray());

            return oResult;
        }
        /// <summary>
        /// OK handler of the re-inspection modal. It marks the re-inspection as assigned only for a
        /// valid inspector, then closes the modal and sets "SaveInsp" so that the next save runs
        /// the second pass.
        /// </summary>
        public Result OnReInspectionOkay()
        {
            Result oResult = Result.Success;
            bool okValidate = true;

            if (ValidatePageControls())
            {
                IInspection objInspection = (IInspection)CompList.GetByID(m_CaseReInspection);
                if (objInspection != null)
                {
                    if (objInspection.AssignedTo != null && objInspection.AssignedTo.EmployeeID.Length > 0 && objInspection.AssignedTo.EmployeeID.CompareTo(" ") != 0)
                    {
                        // A non-inspector assignee blocks closing with a modal error. A blank
                        // assignee is allowed and leaves the re-inspection unassigned.
                        if (objInspection.AssignedTo.IsInspector)
                        {
                            objInspection.IsAssigned = true;
                        }
                        else
                        {
                            okValidate = false;
                            oResult += DisplayMessage("InvalidAssignee", "");
                        }
                    }
                    else
                    {
                        objInspection.IsAssigned = false;
                    }
                    if (okValidate)
                    {
                        oResult += CloseModalView("SaveCaseInspection", false, false);
                        this.SaveStateValue("SaveInsp", "true"); 
                    }
                }
            }
            return oResult;
        }

        public Result OnCancelClick()
        {
            // Closes the modal without setting "SaveInsp", so a later save starts again with
            // validation.
            return CloseModalView( false );
        }


        #endregion
    }
}
