/*
 * Lists the inspections assigned to an employee that have a single-space result and whose case has
 * no expiry date or expires after today, in a grid hosted as a to-do list. The host calls
 * InitializeToDoListGrid to build the columns and load the first rows, and UpdateToDoListGrid to
 * refill a GridState. The "Record Results" command opens a child applet on the selected row; when
 * it closes, ReloadInspection reruns SearchToDoList and pushes the rows either to the Grid control
 * or to its GridState, depending on InViewPage. Grid ids and the inspector id are kept in applet
 * state so reloads can find the grid on later requests, and CleanUpStateSettings clears those
 * keys.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Specialized;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.CDR.CodeEnforcement;
using Welririx.Property;
using Welririx.Resources;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.CodeEnforcement
{
    /// <summary>
    /// The grid this applet fills gets its data only from SearchToDoList, so the columns defined in
    /// InitializeToDoListGrid must match the fields selected there.
    /// </summary>
    public class CaseInspectionCheckToDoListApplet : Welririx.UI.Web.VisualApplet, Welririx.UI.Web.Controls.IToDoList
    {
        private const string m_INSP = "Inspection";
        private const string m_INSP_GRID_ID = "gdInspection";
        /// <summary>
        /// Kept in applet state under "gdInspection" so it survives between requests. It is set by
        /// SetToDoListGridId and read by LoadNotResolvedInspection, and it is null until the host
        /// sets it.
        /// </summary>
        private string m_DispGridId { get { return GetStateValue(m_INSP_GRID_ID) as string; }set { SaveStateValue(m_INSP_GRID_ID, value); } }

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            try
            {
                result = base.SetDefaultValues();

                //Load up inspections
                if (result.IsSuccess)
                {
                    // The component list is cleared first, so repeated default-value loads leave
                    // just one "Inspection" entry.
                    result = CompList.Clear();

                    if (result.IsSuccess)
                    {
                        // If NewComponent returns null the list stays empty. Exceptions go to the
                        // error box, and the last assigned result is returned.
                        IInspection inspection = (IInspection)ServerApplication.NewComponent(
                            "Welririx.CDR.CodeEnforcement.Inspection", null, CurrentUser);
                        if (inspection != null)
                        {
                            inspection.AssignedTo.EmployeeID = CurrentUser.Employee.EmployeeID;
                            CompList.Add(inspection, m_INSP);
                        }
                    }
                }
            }
            catch (Exception exp) { OpenErrorBox(exp); }
            return result;
        }

        /// <summary>
        /// Clears every state key this applet writes, so the next use starts without a stale grid
        /// id or inspector id.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue(m_INSP_GRID_ID);
            ClearStateValue("CurrentPage");
            ClearStateValue("InspectorID");
            ClearStateValue("GridID");
        }

        /// <summary>
        ///  Implement this method if the applet is going to be used as a primary applet
        /// </summary>
        public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
        {
            BusObjColl = new BusObjPageCollection();
            // Uses the same "Inspection" key that SetDefaultValues adds to CompList.
            BusObjColl.Add(new BusObjPageItem("CaseInspectionCheckToDoList.aspx", "Welririx.CDR.CodeEnforcement.Inspection", m_INSP));
            return Result.Success;
        }

        public Result InitView(object key)
        {
            return Result.Success;
        }

        #region IToDoList Members
        /// <summary>
        /// The gridId and parameters arguments are not used; rows always come from the given user's
        /// employee id. If the search fails or gstate is null, nothing is added and Success is
        /// still returned.
        /// </summary>
        public Result UpdateToDoListGrid(string gridId, Welririx.UI.Web.Controls.GridState gstate, Welririx.Core.AccessControl.IAccessUser user, System.Collections.Specialized.StringDictionary parameters)
        {
            DataTablePager pager = null;
            DataSetPager dataSetPager = SearchToDoList(user.Employee.EmployeeID);
            if (dataSetPager != null)
                pager = dataSetPager.Tables[0];

            if (gstate != null && pager != null)
            {
                gstate.AddData(pager, false);
            }
            return Result.Success;
        }

        public Result SetToDoListGridId(string gridId)
        {
            m_DispGridId = gridId;
            return Result.Success;
        }

        /// <summary>
        /// Defines the columns, sorts by scheduled date and loads the current user's rows. It also
        /// saves the grid id under "GridID", which LoadDataTableToGridState falls back to when no
        /// display grid id was set.
        /// </summary>
        public Result InitializeToDoListGrid(Welririx.UI.Web.Controls.Grid grid, Welririx.Core.AccessControl.IAccessUser user, System.Collections.Specialized.StringDictionary parameters)
        {
            Welririx.UI.Web.Controls.Grid gd = grid;
            gd.Columns.Clear();
            gd.UseBindForId = true;
            gd.MultiSelect = false;
            gd.SortColumn = "SCHEDDTTM";
            SaveStateValue("GridID", grid.ID);

            string InspectorID = user.Employee.EmployeeID;
            SaveStateValue("InspectorID", InspectorID);
            DataTablePager pager = null;
            DataSetPager dataSetPager = SearchToDoList(user.Employee.EmployeeID);
            if (dataSetPager != null)
                pager = dataSetPager.Tables[0];

            // The zoom on this column opens the inspection viewer with the APCASEINSPKEY value of
            // the clicked row.
            GridColumn col = new GridColumn("APCASEINSPKEY",
              "Inspection #", "Inspection.CaseInspectionKey");
            col.DataType = Welririx.UI.Web.Controls.DataType.Int;
            col.ZoomColumn = "APCASEINSPKEY";
            col.DecimalPlaces = 0;
            col.Moniker = "Welririx.CDR.CodeEnforcement.Inspection";
            col.Zoom = "Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet";
            gd.Columns.Add(col);

            // The address is rendered by the address columns applet in compact mode. Its fields
            // come from the address search parameters that SearchToDoList adds under
            // "Inspection.Case.Address".
            col = new GridColumn("ADDRKEY",
              "Address", "Inspection.Case.Address");
            col.SourceMoniker = "Welririx.Property.AddressColumnsApplet";
            col.SourceMode = "Compact";
            col.Moniker = "Welririx.CDR.CodeEnforcement.Inspection";
            gd.Columns.Add(col);

            col = new GridColumn("LOC",
              "Location", "Inspection.Location");
            col.Moniker = "Welririx.CDR.CodeEnforcement.Inspection";
            gd.Columns.Add(col);

            col = new GridColumn("INSPTYPE", "Inspection Type", "Inspection.InspectionType.Code");
            col.Moniker = "Welririx.CDR.CodeEnforcement.Inspection";
            gd.Columns.Add(col);

            col = new GridColumn("TYPENO", "Inspection Type #", "Inspection.InspectionTypeNumber");
            col.Moniker = "Welririx.CDR.CodeEnforcement.Inspection";
            gd.Columns.Add(col);

            col = new GridColumn("SCHEDDTTM", "Scheduled On", "Inspection.ScheduledDateTime");
            col.Moniker = "Welririx.CDR.CodeEnforcement.Inspection";
            gd.Columns.Add(col);

            // The case-number zoom reads its key from APCASEKEY, which is why that column is added
            // below even though it is never shown.
            col = new GridColumn("APNO", "Case #", "Inspection.Case.CaseNumber");
            col.ZoomColumn = "APCASEKEY";
            col.Zoom = "Welririx.CDR.CodeEnforcement.CaseViewerApplet";
            col.Moniker = "Welririx.CDR.CodeEnforcement.Inspection";
            gd.Columns.Add(col);

            col = new GridColumn("APTYPE", "Case Type", "Inspection.Case.CaseType.CaseType");
            col.Moniker = "Welririx.CDR.CodeEnforcement.Inspection";
            gd.Columns.Add(col);

            col = new GridColumn("APCASEKEY", string.Empty, "Inspection.Case.CaseKey");
            col.HideAlways = true;
            col.Moniker = "Welririx.CDR.CodeEnforcement.Inspection";
            gd.Columns.Add(col);

            // The key column makes a row's SelectedKey the inspection key, which OnRecordResult
            // unboxes as an int.
            gd.KeyColumn = "APCASEINSPKEY";
            if (pager != null)
                gd.AddData(pager);

            return Result.Success;
        }

        public Result PopulateToDoListActionCommands(Welririx.UI.Web.Controls.MenuCommandCollection commands)
        {
            commands.Add(new MenuCommand("Record Results", "OnRecordResult"));
            return Result.Success;
        }

        public Result OnRecordResult(string sGridId)
        {
            Result result = Result.Success;
            // The grid is looked up by the id the host passes. Its state is read through
            // GetControlValue, so this works without the Grid control being on the page.
            GridState gdInspection = GetControlValue(sGridId) as GridState;

            int selectedId = 0;

            object o = gdInspection.SelectedKey;
            if (o != null)
            {
                // This unboxing only succeeds when the key is a boxed int; any other type throws
                // here, and this method does not catch it.
                selectedId = (int)o;
            }

            // With nothing selected, selectedId stays 0 and no child applet opens. Only keys
            // greater than 1 open the record-result applet.
            if (selectedId > 1)
            {
                // When the child applet closes, ReloadInspection2 runs and refreshes the grid with
                // the remaining unresolved inspections.
                CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet", new EventDelegate(ReloadInspection2), selectedId);
            }

            return result;
        }
        public Result OnValidate()
        {
            return Result.Success;
        }

        public Result ReloadInspection()
        {
            Result result = Result.Success;
            try
            {
                // If the inspector box has no value, a null id is passed on, and
                // LoadNotResolvedInspection then uses the current user's employee id.
                object o = GetControlValue("ebInspector");
                String sInspectorID = null;
                if (o != null)
                    sInspectorID = o.ToString();

                result = LoadNotResolvedInspection(sInspectorID);
            }
            catch (Exception exp) { OpenErrorBox(exp); }
            return result;
        }
        /// <summary>
        /// Adapts ReloadInspection to the EventDelegate signature; the arguments passed by the
        /// closing child applet are ignored.
        /// </summary>
        public Result ReloadInspection2(params object[] obj)
        {
            return ReloadInspection();
        }
        public Result InspectorPopupSearch()
        {
            return CallChildApplet(
                "Welririx.Resources.InspectorPopupApplet",
                 new EventDelegate(this.SystemPopupClosed),
                 true,
                 true,
                 "Welririx.Resources.Employee",
                 "Employee.EmployeeID");
            
        }
        #endregion

        #region Private Methods
        private Core.Result LoadNotResolvedInspection(String sInspectorID)
        {
            Result result = Result.Success;
            try
            {
                // In a view page the real Grid control exists and is filled directly. Otherwise
                // only its GridState, stored as a control value, can be updated.
                bool isInViewPageState = InViewPage;
                if (sInspectorID == null)
                    sInspectorID = CurrentUser.Employee.EmployeeID;

                DataSetPager pager = SearchToDoList(sInspectorID);

                // When the search returns null nothing is loaded and Success is returned, so the
                // grid keeps its old rows.
                if (pager != null)
                {
                    if (isInViewPageState)
                        result = LoadDataTableToGrid(pager.Tables[0], this.m_DispGridId);
                    else
                        result = LoadDataTableToGridState(pager.Tables[0], m_DispGridId);
                }
            }
            catch (Exception exp) { OpenErrorBox(exp); }
            return result;
        }
        #endregion

        private Welririx.Core.Result LoadDataTableToGrid(DataTablePager table, string sGridName)
        {
            Result result = Result.Success;

            try
            {
                // The cast throws if the control found is not a Grid; the catch below turns that
                // into an error box.
                Grid gd = (Grid)FindControl(sGridName);
                if (table != null && gd != null)
                {
                    result = gd.AddData(table);
                }
                else
                {
                    // The same error 32004 covers both a null table and a missing grid.
                    result = new Result(32004L, ResultSeverity.Error,
                            "Invalid data table or grid found while loading search results.");
                }
            }
            catch (Exception exp) { OpenErrorBox(exp); }
            return result;
        }

        private Result LoadDataTableToGridState(DataTablePager table, string sGridName)
        {
            Result result = Result.Success;

            try
            {
                // A null name falls back to the grid id saved by InitializeToDoListGrid. If
                // neither is set, gd is null and error 32004 is returned.
                if (sGridName == null)
                    sGridName = (string)GetStateValue("GridID");

                GridState gd = GetControlValue(sGridName) as GridState;

                if (table != null && gd != null)
                {
                    result = gd.AddData(table);
                }
                else
                {
                    result = new Result(32004L, ResultSeverity.Error,
                            "Invalid data table or grid found while loading search results.");
                }
            }
            catch (Exception exp) { OpenErrorBox(exp); }
            return result;
        }

        private DataSetPager SearchToDoList(String sInspectorID)
        {
            Result result = Result.Success;
            DataSetPager dataSetPager = null;

            try
            {
                // This collection lists the columns to select. GetSearchParams below appends the
                // address columns to it.
                DBOperativeCollection dbOpColl = new DBOperativeCollection();
                dbOpColl.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.CaseInspectionKey"));
                dbOpColl.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionType.Code"));
                dbOpColl.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionTypeNumber"));
                dbOpColl.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.Case.CaseNumber"));
                dbOpColl.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.Case.CaseType.CaseType"));
                dbOpColl.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.ScheduledDateTime"));
                dbOpColl.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.Location"));
                dbOpColl.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.Case.CaseKey"));

                IAddress addr = (IAddress)ServerApplication.NewComponent("Welririx.Property.Address", null, CurrentUser);
                result = addr.GetSearchParams("CDR.CodeEnforcement", "Inspection.Case.Address", dbOpColl, null, null, false, false);

                if(sInspectorID == null)
                    sInspectorID = CurrentUser.Employee.EmployeeID;

                DBOperativeCollection dbOpCollOne = new DBOperativeCollection();
                // This collection holds the row filter: the assigned employee must equal the
                // inspector id, and the inspection result must equal a single space.
                dbOpCollOne.Add(new IDOperativeByCommonID(
                    "CDR.CodeEnforcement", "Inspection.AssignedTo", ComparisonOperator.Equals, sInspectorID));//EmployeeID
                dbOpCollOne.Add(new IDOperativeByCommonID(
                    "CDR.CodeEnforcement", "Inspection.InspectionResult", ComparisonOperator.Equals, " "));

                DBOperativeCollection dbOpCollTwo = new DBOperativeCollection();
                // The two expiry conditions are combined with Or and then joined to the filter
                // with And. For example, a case that expired yesterday is dropped, while a case
                // with no expiry date is kept.
                dbOpCollTwo.Add<IInspection>(x => x.Case.ExpireDateTime > ServerApplication.GetDateToday());
                dbOpCollTwo.Add<IInspection>(x => x.Case.ExpireDateTime == null);
                dbOpCollOne.Add(new IDOpNestCollection(dbOpCollTwo, Concatinator.Or, Concatinator.And));
                
                DataSource ds = new Welririx.Core.Data.DataSource();
                if (ds != null)
                {
                    // The schema starts at Inspection.Case and grows step by step with case type,
                    // address and inspection type tables. Each step runs only if the previous one
                    // succeeded, and a failure leaves dataSetPager null.
                    SchemaLoader schemaLoader = ServerApplication.GetSchemaLoader(CurrentUser.GetProvider());
                    CDBSchema schema = null;

                    result = schemaLoader.GenerateSchemaByCommonID("CDR.CodeEnforcement", "Inspection.Case", out schema);

                    if (result.IsSuccess)
                    {
                        result = schemaLoader.AddToSchemaByCommonID("CDR.CodeEnforcement", "Inspection.Case.CaseType", ref schema);
                    }
                    if (result.IsSuccess)
                    {
                        result = addr.AddTablesToSchema(schemaLoader, "CDR.CodeEnforcement",
                                                        "Inspection.Case.Address", ref schema);
                    }
                    if (result.IsSuccess)
                    {
                        result = schemaLoader.AddToSchemaByCommonID("CDR.CodeEnforcement",
                             "Inspection.InspectionType", ref schema);

                        if (result.IsSuccess)
                        {
                            result = ds.Init(schema, CurrentUser.GetProvider());
                            if (result.IsSuccess)
                            {
                                // Callers read only Tables[0] of the returned pager. If this call
                                // or anything earlier throws, the error box is shown and whatever
                                // dataSetPager holds is returned.
                                result = ds.Select_AsSingleTable(dbOpColl, dbOpCollOne, null, out dataSetPager);
                                if (result.IsSuccess)
                                    return dataSetPager;
                            }
                        }
                    }
                }
            }
            catch (Exception exp) { OpenErrorBox(exp); }
            return dataSetPager;
        }
    }
}
