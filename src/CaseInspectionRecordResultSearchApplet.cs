/*
 * Searches code enforcement inspections that have no recorded result and opens child applets that
 * record results for the inspections the user selects. Each InitView overload builds starting
 * filters: a blank result code, optionally a case key, and the current employee as assignee. It
 * passes these with the control path to the base InitView. PerformSearch narrows the search to
 * result codes that are NULL, empty or a single space. OnRecordResult reads the selected keys from
 * the grid state and opens a single or a group record applet, and OnUpdateGrid reruns the search
 * when that applet reports a save. OnGroupNamePopup and OnGroupClosePopup work as a pair that
 * round-trips an application group choice.
 */
using System;
using System.Linq;

using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.CDR.CodeEnforcement
{
    public class CaseInspectionRecordResultSearchApplet : SearchApplet
    {
        /// <summary>
        /// Shown by OnRecordResult when GetMultipleInspectionKeys returns null, meaning there is no
        /// grid or no selected row.
        /// </summary>
        private const string NOINSPECTIONMSG = "No inspections are selected in the grid.";
        /// <summary>
        /// The key is made from the applet instance id plus "_SOURCE", so two instances never share
        /// it; for example, instance "A7" gives "A7_SOURCE".
        /// </summary>
        protected string SessionPopupSource
        {
            get { return VContext.InstanceId + "_SOURCE"; }
        }

        public override Result InitView()
        {
            DBOperativeCollection dbOps = new DBOperativeCollection();
            // A result code of a single space counts as "not yet recorded" for the initial view.
            dbOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionResult.Code", ComparisonOperator.EQ, " "));
            // The assignee filter is added only when the employee ID differs from a single space,
            // so an employee with a blank ID sees inspections for every inspector.
            if (CurrentUser.Employee.EmployeeID != " ")
                dbOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.AssignedTo.EmployeeID", ComparisonOperator.EQ, CurrentUser.Employee.EmployeeID.ToString()));
            return InitView(true,
                            PagePath + "/CaseInspectionRecordResultSearch.ascx",
                            dbOps);
        }

        /// <summary>
        /// This overload adds a case-key filter to the default view and lets the caller choose
        /// whether the control opens in a window.
        /// </summary>
        public Result InitView(int key, bool bOpenInWindow)
        {
            DBOperativeCollection dbOps = new DBOperativeCollection();
            dbOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.Case.CaseKey", ComparisonOperator.EQ, key));
            dbOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionResult.Code", ComparisonOperator.EQ, " "));
            if (CurrentUser.Employee.EmployeeID != " ")
                dbOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.AssignedTo.EmployeeID", ComparisonOperator.EQ, CurrentUser.Employee.EmployeeID.ToString()));

            return InitView(
                bOpenInWindow,
                true,
                PagePath + "/CaseInspectionRecordResultSearch.ascx",
                dbOps
                );
        }

        /// <summary>
        /// Builds the same filters as the two-argument overload but calls the base InitView without
        /// a window flag.
        /// </summary>
        public Result InitView(int key)
        {
            DBOperativeCollection dbOps = new DBOperativeCollection();
            dbOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.Case.CaseKey", ComparisonOperator.EQ, key));
            dbOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionResult.Code", ComparisonOperator.EQ, " "));
            if (CurrentUser.Employee.EmployeeID != " ")
                dbOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.AssignedTo.EmployeeID", ComparisonOperator.EQ, CurrentUser.Employee.EmployeeID.ToString()));
            
            return InitView(true,
                PagePath + "/CaseInspectionRecordResultSearch.ascx",
                dbOps
                );
        }

        public override Result PerformSearch()
        {
            Result result = Result.Success;
            DBOperativeCollection dbOps = new DBOperativeCollection();
            DBOperativeCollection existing = new DBOperativeCollection();
            // These three conditions cover every way the result code can be stored as missing:
            // NULL, empty, or one space.
            existing.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionResult.Code", ComparisonOperator.IsNULL));
            existing.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionResult.Code", ComparisonOperator.EQ, ""));
            existing.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionResult.Code", ComparisonOperator.EQ, " "));
            // The three conditions are wrapped in one nested collection, built with
            // Concatinator.AND and Concatinator.OR, so a row matches when its code has any one of
            // the three missing forms.
            dbOps.Add(new IDOpNestCollection(
                    existing,
                    Concatinator.AND,
                    Concatinator.OR)
                );
            // The nested group is handed to PerformSearchAddingWhereOps as extra where operatives
            // for the search.
            result = PerformSearchAddingWhereOps(dbOps);
            return result;
        }

        public Result OnGroupNamePopup()
        {
            Result result = Result.Success;
            // The text already typed into the group-name edit box becomes the third argument to
            // the popup applet.
            string sGroupName = GetControlValueContaining("ebGroupName").ToString();
            // The popup's result is combined into this method's result, and OnGroupClosePopup is
            // registered to run when the popup closes.
            result += CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet",
                new EventDelegate(OnGroupClosePopup),
                new object[] { 
                    true,
                    Welririx.CDR.CDRProductFamily.CodeEnforcement,
                    sGroupName});
            return result;
        }

        public Result OnGroupClosePopup(params object[] val)
        {
            Result result = Result.Success;
            // If the first argument is anything other than a GridState, nothing changes and the
            // method still returns Success.
            if (val != null && val.Length > 0 && val[0] is GridState)
            {
                GridState retResults = val[0] as GridState;
                if (retResults != null && retResults.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridRow row in retResults.SelectedRows)
                    {
                        foreach (GridState.GridCell cell in row.Cells)
                        {
                            if (cell.Column.ID != null)
                            {
                                // Cells are recognised by their binding string, not by their
                                // position in the row.
                                if (cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey") == 0)
                                {
                                    int key = int.Parse(cell.Value.ToString());
                                    // Only group keys greater than 1 are saved; a key of 0 or 1
                                    // leaves the stored "ApGroupKey" unchanged.
                                    if (key > 1)
                                    {
                                        SaveStateValue("ApGroupKey", key);
                                    }
                                }
                                else if (cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupName") == 0)
                                {
                                    // The chosen group name is written into the control identified
                                    // by VContext.SourceID, which is the control that opened the
                                    // popup.
                                    SetControlValue(VContext.SourceID,
                                        cell.Value.ToString());
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        public Result OnRecordResult()
        {
            Result result = Result.Success;
            int[] keys = GetMultipleInspectionKeys();


            if (keys != null)
            {
                // One selected row opens the single-record applet with that key; for example,
                // three selected rows send the whole int[3] to the group applet. Both applets
                // report back through OnUpdateGrid.
                if (keys.Length == 1)
                    result = CallChildApplet("CaseInspectionRecordResultApplet", new EventDelegate(OnUpdateGrid),new object[] { keys[0] });
                else
                    result = CallChildApplet("CaseInspectionRecordResultGroupApplet", new EventDelegate(OnUpdateGrid), new object[] { keys });
            }
            else
                OpenMessageBox(NOINSPECTIONMSG);

            return result;
        }

        /// <summary>
        /// If the child applet returns true (was saved) do an update grid otherwise do nothing
        /// </summary>
        public Result OnUpdateGrid(params object[] vals)
        {
            Result result = Welririx.Core.Result.Success;
            // The first value is cast to bool, and true means the child applet saved. Any other
            // callback leaves the grid as it is.
            if (vals.Length > 0 && (bool)vals[0])
            {
                result = PerformSearch();

                if (result.IsSuccess)
                {
                    // Once the refresh succeeds, the selections are cleared so the next record
                    // action does not reuse rows from before the refresh.
                    GridState childgrid = (GridState)GetControlValContaining("gCaseInspections");
                    if (childgrid != null)
                    {
                        result = childgrid.ClearSelections();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// If there's one key, open the popup to record the result of that inspection, 
        /// else open a popup to record results 
        /// for all the keys passed in through the componentlist.
        /// </summary>
        public Result OnRecordResultFromGIS(ComponentList cl)
        {
            Result result = Welririx.Core.Result.Success;
            // An empty list opens no applet and returns Success.
            if (cl.Count > 0)
            {
                // The query casts each component to IInspection, so a component of any other type
                // throws an InvalidCastException when ToArray runs.
                var inspKeys = from IInspection x in cl
                               select x.CaseInspectionKey;

                int[] keys = inspKeys.ToArray();
                
                if (keys.Length > 1)
                {
                    // No callback is passed to either applet here, so the search grid is not
                    // refreshed after results are recorded from this path.
                    result += CallChildApplet("CaseInspectionRecordResultGroupApplet", null, new object[] { keys });
                }
                else
                {
                    result += CallChildApplet("CaseInspectionRecordResultApplet", null, new object[] { keys[0] });
                }
            }
            return result;
        }

        private int[] GetMultipleInspectionKeys()
        {
            int[] ret = null;
            int idx = 0;
            // The grid's control name is looked up in the control values under the search applet's
            // EditBoxGridName key, and its state is then read by that name.
            string key = this.VContext.ControlValues[Welririx.Search.SearchApplet.EditBoxGridName] as string;
            
            if (key != null)
            {
                GridState gs = this.GetControlValue(key) as GridState;
                if (gs != null && gs.SelectedRows.Count > 0)
                {
                    // The array has one slot per selected row; a row with no cell bound to the
                    // inspection key leaves its slot at 0.
                    ret = new int[gs.SelectedRows.Count];
                    foreach (GridState.GridRow tRow in gs.SelectedRows)
                    {
                        foreach (GridState.GridCell gc in tRow.Cells)
                        {
                            if (gc.Column.ID != null)
                            {
                                // The first cell bound to the inspection key supplies that row's
                                // value, and break skips the rest of that row's cells.
                                if (gc.Column.Bind.CompareTo("Inspection.CaseInspectionKey") == 0)
                                {
                                    ret[idx] = int.Parse(gc.Value.ToString());
                                    idx += 1;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }
    }
}
