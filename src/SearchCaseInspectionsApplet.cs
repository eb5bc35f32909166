/*
 * Runs a case-inspection search screen: it loads the search view, can narrow a search to
 * inspections with no recorded result, and deletes a selected inspection after a confirmation
 * modal. Deletion takes several calls: OnDeleteInspection stores the selected key as "DeletedKey"
 * and sets "CurrentPage" to the confirm page, then opens the modal. InitialLoad then fills the
 * confirm label from that key, and OnDeleteConfirmOK passes the name DeleteCaseInspection to
 * CloseModalView; that method reads the same key and deletes. The lookup popups store the calling
 * control's ID in session so that PopupClosed can write the chosen key back to it.
 */
using Welririx.CDR;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System;

namespace Welririx.CDR.CodeEnforcement
{
    public class SearchCaseInspectionsApplet : SearchApplet
    {
        /// <summary>
        /// m_INSP is the CompList ID used to find the inspection template in
        /// CaseInspectionTypePopup, and m_Asset is the license name that HasAsset checks.
        /// </summary>
        const string m_INSP = "Inspection";
        const string m_Asset = "Asset Management";
        public SearchCaseInspectionsApplet() { }

        /// <summary>     
        ///  Whether Asset is shown, taken from the template setup and the purchased server license.     
        /// </summary>
        protected bool HasAsset
        {
            get
            {
                // The value is computed on the first read and kept in state, so later reads return
                // the cached flag until CleanUpStateSettings clears "HasAsset".
                if (null == this.GetStateValue("HasAsset"))
                {
                    Result hasAssetResult = Result.Success;
                    Welririx.CDR.ITemplateSetup objTS = NewComponent<ITemplateSetup>();
                    objTS.CDRProductFamily = CDRProductFamily.CDRCE;
                    hasAssetResult = objTS.LoadByKey();
                    // Asset is shown only when both the template's ShowAsset flag is set and the
                    // user has the purchased server license.
                    bool bHasAsset = (objTS.ShowAsset && CurrentUser.HasPurchasedServerLicense(m_Asset));
                    this.SaveStateValue("HasAsset", bHasAsset);
                    return bHasAsset;
                }
                else
                {
                    return (bool)this.GetStateValue("HasAsset");
                }
            }

            // Assigning a value replaces the cached flag, so the getter returns it without loading
            // the template setup again.
            set
            {
                this.SaveStateValue("HasAsset", value);
            }
        }

        protected string SessionPopupSource
        {
            get
            {
                // The session key is built from the instance ID, so each applet instance keeps its
                // own popup source entry.
                return VContext.InstanceId + "_SOURCE";
            }
        }

        public override Welririx.Core.Result InitView()
        {
            // Recording the search control as the current page keeps InitialLoad out of the
            // delete-confirm branch on a normal load.
            this.SaveStateValue("CurrentPage", "SearchCaseInspections.ascx");
            return base.InitView(false, PagePath + "/SearchCaseInspections.ascx");
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue("CurrentPage");
            this.ClearStateValue("DeletedKey");
            this.ClearStateValue("HasAsset");
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            try
            {
                result = base.InitialLoad();

                if (result.IsSuccess)
                {
                    // InitialLoad serves both the search view and the confirm page, and
                    // "CurrentPage" tells them apart.
                    string sCurrentPage = (string)this.GetStateValue("CurrentPage");

                    if (sCurrentPage.CompareTo("CodeEnforcementDeleteConfirm.aspx") == 0)
                    {
                        int nInspectionKey = (int)GetStateValue("DeletedKey");
                        Label label = (Label)FindControl("lblCaseDeleteConfirm");
                        // Only keys above 1 are loaded, matching the check in OnDeleteInspection.
                        if (label != null && nInspectionKey > 1)
                        {
                            IInspection comp = (IInspection)ServerApplication.NewComponent("Welririx.CDR.CodeEnforcement.Inspection", null, CurrentUser);
                            if (comp != null)
                            {
                                comp.CaseInspectionKey = nInspectionKey;
                                result = comp.LoadByKey();
                                if (result.IsSuccess)
                                {
                                    // The number shown is the key as it stands on the loaded
                                    // component, for example "  Delete Inspection # 57?".
                                    label.Text = "  Delete Inspection # " + comp.CaseInspectionKey + "?";
                                }
                            }
                        }
                    }

                    // The asset control is hidden when HasAsset is false and is left as it is
                    // otherwise.
                    if (!HasAsset)
                    {
                        AssetControl assetControl = (AssetControl)FindControl("assetControl");
                        if (assetControl != null)
                            assetControl.Visible = false;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is shown in an error box, and the method still returns the last
                // result it assigned.
                this.OpenErrorBox(e);
            }

            return result;
        }

        public override Result PerformSearch()
        {
            Result result = Result.Success;
            string sControl = null;
            bool bValue = false;
            DBOperativeCollection where = new DBOperativeCollection();

            // Every control value is scanned. Each control whose key ends with
            // "cbNoResultRecorded" must hold a bool, and when it is checked a where-op is added
            // requiring the inspection result code to equal a single space.
            System.Collections.IDictionaryEnumerator iterator = VContext.ControlValues.GetEnumerator();
            if (iterator != null)
            {
                while (iterator.MoveNext())
                {
                    sControl = iterator.Key.ToString();
                    if (sControl.EndsWith("cbNoResultRecorded"))
                    {
                        bValue = (bool)iterator.Value;

                        if (bValue)
                        {
                            where.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionResult.Code", ComparisonOperator.Equal, " "));
                        }
                    }
                }
            }

            // With no extra where-ops, the plain base search runs instead.
            if (where.Count > 0)
            {
                result = base.PerformSearchAddingWhereOps(where);
            }
            else
            {
                result = base.PerformSearch();
            }

            return result;
        }

        protected override Result SetDefaultValues()
        {
            return base.SetDefaultValues();
        }

        public Result OnDeleteInspection()
        {
            Result result = Result.Success;
            int nSelectedKey = 0;

            // GetInspectionKey returns 0 when no row or several rows are selected, after showing
            // its own message, so neither branch below runs.
            nSelectedKey = GetInspectionKey();

            if (nSelectedKey > 1)
            {
                this.SaveStateValue("DeletedKey", nSelectedKey);
                this.SaveStateValue("CurrentPage", "CodeEnforcementDeleteConfirm.aspx");
                result = OpenModalWindow(PagePath + "/CodeEnforcementDeleteConfirm.aspx", 400, 236, "Inspection Delete Confirm");
            }
            else if (nSelectedKey == 1)
            {
                // A key of exactly 1 gets this message and no delete is started.
                OpenMessageBox("There is no APCASEKEY associated with the selected record");
            }

            return result;
        }

        public Result OnDeleteConfirmCancel()
        {
            // Cancel closes the modal with false and starts no delete.
            return this.CloseModalView(false);
        }

        public Result OnDeleteConfirmOK()
        {
            return CloseModalView("DeleteCaseInspection");
        }

        public Result DeleteCaseInspection()
        {
            Result result = Result.Success;

            try
            {
                // "DeletedKey" was stored by OnDeleteInspection and is cast straight to int.
                int nSelectedKey = (int)this.GetStateValue("DeletedKey");

                if (nSelectedKey > 1)
                {
                    result = DoCaseDelete(nSelectedKey);
                }
            }
            catch (Exception e)
            {
                this.OpenErrorBox(e);
            }

            return result;
        }

        public Result ShowInspectionCaseTypePopup()
        {
            // The custom search window reports back through InspectionCaseTypePopupClosed.
            return OpenCustomSearchWindow(new EventDelegate(InspectionCaseTypePopupClosed),
                                                true, true, PagePath + "/CaseInspectionCaseTypePopup.ascx");
        }

        public Result InspectionCaseTypePopupClosed(params object[] info)
        {
            if (info != null)
            {
                if (info.Length > 0)
                {
                    if (info[0] is GridState)
                    {
                        // The callback needs a GridState with a selected key and at least one
                        // selected row; otherwise it returns NoDataFound.
                        GridState state = info[0] as GridState;
                        string sCode = "InspectionType.Code";
                        if (state.SelectedKey != null && sCode != null)
                        {
                            if (state.SelectedRows.Count > 0)
                            {
                                int j = 0;
                                // Find the column that holds the inspection type code
                                for (j = 0; j < state.Columns.Count; j++)
                                {
                                    // The loop stops at the first column bound to the code, so j
                                    // is that column's index. If no column matches, j ends at the
                                    // column count.
                                    if (state.Columns[j].Bind == sCode)
                                        break;
                                }

                                System.Collections.IDictionaryEnumerator iterator = VContext.ControlValues.GetEnumerator();
                                while (iterator.MoveNext())
                                {
                                    if (iterator.Key.ToString().IndexOf("ebInspType") != -1)
                                    {
                                        // Only the first control whose key contains "ebInspType"
                                        // is set, with the code from the first selected row, and
                                        // the method returns right away.
                                        return SetControlValue(iterator.Key.ToString(), Converter.CastToString(state.SelectedRows[0].Cells[j].Value));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // NoDataFound is also returned when a row was selected but no "ebInspType" control
            // exists.
            return Result.NoDataFound;
        }

        // delete the selected case
        private Result DoCaseDelete(int nSelectedKey)
        {
            Result result = Result.Success;
            // The inspection is loaded by key and then deleted through its case. On success, the
            // "InspDeleted" message is shown with the key and the search is rerun, with its result
            // combined into result.
            IInspection comp = (IInspection)ServerApplication.NewComponent("Welririx.CDR.CodeEnforcement.Inspection", null, CurrentUser);
            if (comp != null)
            {
                comp.CaseInspectionKey = nSelectedKey;
                result = comp.LoadByKey();
                if (result.IsSuccess)
                {
                    result = comp.Case.DeleteInspection(comp);
                    if (result.IsSuccess)
                    {
                        DisplayMessage("InspDeleted", new object[] { nSelectedKey });
                        result += PerformSearch();
                    }

                    // A constraint violation from the delete is turned into a message and the
                    // method returns Success, so callers see no failure.
                    if (result.Code == ReturnCode.ConstraintViolation)
                    {
                        DisplayMessage("ConstraintViolation");
                        result = Result.Success;
                    }
                }
            }

            return result;
        }

        private int GetInspectionKey()
        {
            int retValue = 0;
            string sCtrl = "";
            // The first control whose key ends with "gCaseInspections" is taken as the results
            // grid.
            foreach (System.Collections.DictionaryEntry de in VContext.ControlValues)
            {
                if (de.Key.ToString().EndsWith("gCaseInspections"))
                {
                    sCtrl = de.Key.ToString();
                    break;
                }
            }

            GridState state;
            if (sCtrl != null)
            {
                state = GetControlValue(sCtrl) as GridState;
                if (state != null && state.SelectedRows.Count > 0)
                {
                    // Exactly one selected row is required. Several rows show
                    // "SingleGridEntryOnly" and no rows show "GridEntryMustBeSelected"; both cases
                    // return 0.
                    if (state.SelectedRows.Count == 1)
                    {
                        foreach (GridState.GridRow row in state.SelectedRows)
                        {
                            foreach (GridState.GridCell c in row.Cells)
                            {
                                // The key comes from the cell bound to
                                // "Inspection.CaseInspectionKey". int.Parse throws if that value
                                // is not numeric.
                                if (c.Column.ID != null && c.Column.Bind.CompareTo("Inspection.CaseInspectionKey") == 0)
                                {
                                    retValue = int.Parse(c.Value.ToString());
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        DisplayMessage("SingleGridEntryOnly");
                    }
                }
                else
                {
                    DisplayMessage("GridEntryMustBeSelected");
                }
            }

            return retValue;
        }

        // display a message from the message bank
        private Result DisplayMessage(string sMsgID)
        {
            Result result = Result.Success;
            string sMsg = null;

            // The message text is looked up by ID and shown unless the lookup reports NoDataFound.
            result = LoadLocalString(ref sMsg, sMsgID);
            if (!result.IsNoDataFound)
            {
                OpenMessageBox(sMsg);
            }

            return result;
        }


        // display a message from the message bank using paramaters
        private Result DisplayMessage(string sMsgID, object[] sParam)
        {
            Result result = Result.Success;
            string sMsg = "";

            // When ServerApplication.Strings is null, the lookup is skipped and result stays
            // Success, so the message box opens with an empty string.
            if (ServerApplication.Strings != null)
                result = LoadLocalString(ref sMsg, sMsgID);

            if (!result.IsNoDataFound)
            {
                if (sParam != null)
                {
                    int paramSize = sParam.Length;
                    // Only one to five parameters are formatted in. For example, "InspDeleted"
                    // with {57} replaces {0} with 57, and any other count leaves the text as
                    // loaded.
                    switch (paramSize)
                    {
                        case 1:
                            sMsg = string.Format(sMsg, sParam[0]);
                            break;
                        case 2:
                            sMsg = string.Format(sMsg, sParam[0], sParam[1]);
                            break;
                        case 3:
                            sMsg = string.Format(sMsg, sParam[0], sParam[1], sParam[2]);
                            break;
                        case 4:
                            sMsg = string.Format(sMsg, sParam[0], sParam[1], sParam[2], sParam[3]);
                            break;
                        case 5:
                            sMsg = string.Format(sMsg, sParam[0], sParam[1], sParam[2], sParam[3], sParam[4]);
                            break;
                    }
                }
                OpenMessageBox(sMsg);
            }
            return result;
        }

        public Result CodeEnforcementPopup()
        {
            Result result = Result.Success;

            // The child applet receives a one-element info array holding true.
            object[] info = new object[1];
            info[0] = true;

            // The source control ID is saved before the child opens because PopupClosed reads it
            // to know which control to fill.
            VContext.Session[SessionPopupSource] = VContext.SourceID;

            result = CallChildApplet("Welririx.CDR.CodeEnforcement.CodeEnforcementPopupApplet", new EventDelegate(PopupClosed), info);

            return result;
        }

        public Result PopupClosed(params object[] info)
        {
            // The result is used only when the child returns a GridState and a source is stored.
            // The session entry is removed so it is used once, and the selected key is written as
            // a string to that control.
            if (info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null)
            {
                string ctrl = (string)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);

                GridState ChildState = info[0] as GridState;
                if (ChildState.SelectedKey != null)
                    return SetControlValue(ctrl, Converter.CastToString(ChildState.SelectedKey));
            }

            return Result.Success;
        }

        public Result CaseInspectionTypePopup()
        {
            Result result = Result.Success;

            // info[1] stays null unless the inspection template is found in CompList.
            object[] info = new object[2];
            info[0] = true;

            IInspection objTemplate = (IInspection)CompList.GetByID(m_INSP);
            if (objTemplate != null)
            {
                // The case is loaded from the number typed into "ebApNumber", and its case type
                // key is passed to the child.
                objTemplate.Case.CaseNumber = (string)GetControlValue("ebApNumber");
                objTemplate.Case.LoadByID();
                info[1] = objTemplate.Case.CaseType.CaseTypeKey;
            }

            VContext.Session[SessionPopupSource] = VContext.SourceID;

            // This popup shares PopupClosed with CodeEnforcementPopup, so the selected key goes to
            // the control stored just above.
            result = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionTypePopupApplet", new EventDelegate(PopupClosed), info);

            return result;

        }

    }
}
