/*
 * Drives a search screen for open code enforcement inspections and the actions started from its
 * results. SetDefaultValues loads the template setup into CompList, and every InitView overload
 * reads it back to choose between the parcel layout and the standard layout. PerformSearch reads
 * the two checkbox values from VContext.ControlValues and adds them as filters. LoadGridData
 * removes rows the user may not schedule before the grid is filled. Selected inspection keys are
 * gathered from the grid, the map drawer or a GIS component list and passed to the scheduling
 * child applet, whose close callback clears the selection and searches again. The popup handlers
 * write their selected values back into edit boxes of this form.
 */
#region using statements 

using System;
using System.Data;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.CDR;
using Welririx.Core.AccessControl;
using Welririx.Resources;
using Welririx.Core.Data.Paging;
#endregion

namespace Welririx.CDR.CodeEnforcement
{
    /// <summary>
    /// Custom Class derived from SearchApplet. Serves inplementing generated code from
    /// vb.search applet layout into C#.  It implement custom methods coded already. 
    /// </summary>
	public class CaseInspectionScheduleSearchApplet : Welririx.Search.SearchApplet 
	{
        #region Variable Declarations
		/*
			Begin variable definitions area
			-------------------------------
			[local form specific variable definitons]
			Use this area to define page specific local variables.
			This area to be inserted after generation or automated template default settings
		*/
		
		
		
		
		
		/*  End variable definitions.  Insert before. 
			-------------------------  
		*/
        private const string m_TMPL = "TemplateSetup";
               
        #endregion

        #region Public Properties
        /// <summary>
        /// Session key that holds the ID of the control which opened the case popup. It is prefixed
        /// with the applet instance ID so that two open instances in the same session do not
        /// overwrite each other's entry. CodeEnforcementPopup sets it, and both PopupClosed and
        /// CleanUpStateSettings remove it.
        /// </summary>
        protected string SessionPopupSource
        {
            get
            {
                return VContext.InstanceId + "_SOURCE";
            }
        }

        #endregion 

        protected override Welririx.Core.Result SetDefaultValues()
        {
            Welririx.Core.Result res;
                    
            // The base defaults must succeed before this applet's own components are set up; on
            // failure res is returned unchanged and CompList is left alone.
            res = base.SetDefaultValues();

            if (res.IsSuccess) 
                if (CompList != null)
                    CompList.Clear(); // Explicitly removing this member from Complist, since it has some values Carrying from Parent applet(Bug#59144)

            if (res.IsSuccess) {
                ITemplateSetup oTMPL;

                // The template setup is keyed by the code enforcement product family and stored
                // under m_TMPL ("TemplateSetup"). Both InitView overloads look it up by that same
                // literal string, so the two names must stay equal.
                oTMPL = (ITemplateSetup)NewComponent("Welririx.CDR.TemplateSetup",this.CurrentUser);
                if (oTMPL != null) 
                {
                    oTMPL.PrimaryKey = CDRProductFamily.CodeEnforcement;
                    oTMPL.LoadByKey();
                    CompList.Add(oTMPL,m_TMPL);
                }
            }
    
    
            return res;
        }

        

        #region public methods
        /// <summary>
        /// This method serves to open/initailize this search applet 
        /// for Inspection (new Dev. Inspection processing)
        /// </summary>
        /// <param name="iKey">Case key passed to load inspections</param>
        /// <param name="bOpenInWindow">True when opened modal and from main task pane</param>
        public Result InitView(int iKey, bool bOpenInWindow)
        {
            // If the template setup is missing from CompList, no view is opened and Success is
            // still returned.
            Welririx.Core.Result res = Welririx.Core.Result.Success;
            ITemplateSetup oTPL;

            oTPL = (ITemplateSetup)CompList.GetByID("TemplateSetup");

            if (oTPL != null)
            {
                DBOperativeCollection Wheres = new DBOperativeCollection();  //where collection 

                // The filters limit the search to inspections of case iKey whose result code
                // equals a single space. When the current employee ID is not a single space, they
                // also limit it to inspections assigned to that employee.
                Wheres.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.Case.CaseKey", ComparisonOperator.Equal, iKey));
                Wheres.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionResult.Code", ComparisonOperator.Equal, " "));
            
                if (CurrentUser.Employee.EmployeeID != " ")
                    Wheres.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.AssignedTo.EmployeeID", ComparisonOperator.Equal, ((IEmployeeBase)CurrentUser.Employee).EmployeeID.ToString()));
               
                // A Parcel site option selects the parcel layout, which has parcel and case fields
                // instead of the standard address and application fields.
                if (oTPL.PropertyOption == ApplicationSiteOption.Parcel)
                {
                    res = InitView(bOpenInWindow, true, PagePath + "/CaseInspectionScheduleSearchParcel.ascx", Wheres);
                }
                else
                {
                    res = InitView(bOpenInWindow, true, PagePath + "/CaseInspectionScheduleSearch.ascx", Wheres);   // display the generated form template
                }
            }

            return res;

        }

        /// <summary>
        /// This method serves to open/initailize this search applet
        /// </summary>
        public override Welririx.Core.Result InitView()
        {
            // Same template lookup and layout choice as the keyed overload, but opened non-modal
            // and without preset filters.
            Welririx.Core.Result res = Welririx.Core.Result.Success;
            ITemplateSetup oTPL;

            oTPL = (ITemplateSetup)CompList.GetByID("TemplateSetup");

            if (oTPL != null)
            {
                if (oTPL.PropertyOption == ApplicationSiteOption.Parcel)
                {
                    res = InitView(false, PagePath + "/CaseInspectionScheduleSearchParcel.ascx");
                }
                else
                {
                    res = InitView(false, PagePath + "/CaseInspectionScheduleSearch.ascx");   // display the generated form template
                }
            }

            return res;

        }

        /// <summary>
        /// Method should be implement on custom SearchApplet to used for specifying
        /// your own search criteria.  Once you are done, you can call base.PerformSearch().
        /// to continue with default behavior.
        /// </summary> 
        public override Welririx.Core.Result PerformSearch()
        {
            Welririx.Core.Result res = Welririx.Core.Result.Success;
            string csKey = null;
            bool cbValue = false;

            // nest gathers all extra conditions. Its first entry is one nested group of four tests
            // on the inspection result code: IsNull, IsNull with the value "null", equal to an
            // empty string, and equal to a single space. Together they pick inspections that have
            // no recorded result.
            DBOperativeCollection nest = new DBOperativeCollection();
            DBOperativeCollection Wheres = new DBOperativeCollection();  //where collection  

            Wheres.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionResult.Code", ComparisonOperator.IsNull));
            Wheres.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionResult.Code", ComparisonOperator.IsNull, "null"));
            Wheres.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionResult.Code", ComparisonOperator.Equal, ""));
            Wheres.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.InspectionResult.Code", ComparisonOperator.Equal, " "));
            nest.Add(new IDOpNestCollection(Wheres));
            
            // Control value keys carry decorated names, so the checkboxes are matched on the key's
            // ending rather than the whole key. Each value is cast straight to bool, so a non-bool
            // value throws. A checkbox adds its "N" filter only when it is checked; an unchecked
            // box adds nothing.
            IDictionaryEnumerator myEnumerator = this.VContext.ControlValues.GetEnumerator();   // looks at the checkboxes for unscheduled or unassigned only
            if (myEnumerator != null)
            {
                while (myEnumerator.MoveNext())
                {
                    csKey = myEnumerator.Key.ToString();
                    if (csKey.EndsWith("cbUnscheduledOnly")) 
                    {
                        cbValue = (bool)myEnumerator.Value;
                        if (cbValue == true)
                            nest.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.IsScheduled", ComparisonOperator.Equal, "N"));

                    }
                    else if (csKey.EndsWith("cbUnassignedOnly"))
                    {    
                        cbValue = (bool)myEnumerator.Value;
                        if (cbValue == true)
                            nest.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Inspection.IsAssigned", ComparisonOperator.Equal, "N"));

                    }
                }
            }
            // nest already holds the result code group from above, so its count is at least one at
            // this point.
            if (nest.Count > 0)
                res = PerformSearchAddingWhereOps(nest);
            else
                res = base.PerformSearch();
            return res;
        }
        #endregion

        #region protected methods
        protected override Result LoadGridData(DataTablePager table, GridState gridState)
        {
            Welririx.Core.Result res = Welririx.Core.Result.Success;

            // Rows are filtered before the base class loads the table, so the grid only receives
            // inspections the user may schedule.
            res += RemoveTypesWithoutAccess(ref table);
            res += base.LoadGridData(table, gridState);
            return res;
        }
        #endregion

        #region Cleanup 
        /// <summary>
        /// Removes the popup source entry in addition to the base cleanup, so a stale source ID
        /// cannot be read by a later PopupClosed.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            VContext.Session.Remove(this.SessionPopupSource);
        }
        #endregion
        #region controls callbacks
        /// <summary>
        /// event handler - called when the schedule inspection window closes
        /// </summary> 
        public Result CaseInspectionScheduleClosed(params object[] info)
        {
            // Clears the stored selections first and then runs the search again, so the grid shows
            // the new schedule state and no old selection stays checked.
            GridState gsStored = this.GetControlValueContaining("gCaseInspections") as GridState;
            if(gsStored != null) gsStored.ClearSelections();

            return this.PerformSearch();
        }

         /// <summary>
        /// event handler - called from event button grid selection
        /// </summary> 
        public Result OnScheduleInspection()
        {
            Welririx.Core.Result res = Welririx.Core.Result.Success;
            ArrayList inspKeys = null;

            // GetSelectedInspections returns null when no grid rows are selected, and that case
            // opens the localized "GridEntryMustBeSelected" message instead of the child applet.
            inspKeys = this.GetSelectedInspections();

            if (inspKeys != null && inspKeys.Count > 0)
            {
                this.CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionScheduleApplet", new Welririx.UI.Web.Events.EventDelegate(this.CaseInspectionScheduleClosed), new object[] { inspKeys });
            }
            else
            {
                this.OpenMessageBox(this.LoadLocalString("GridEntryMustBeSelected"));
            }
            return res;
        }

        public Result OnScheduleInspectionFromMapDrawer(ComponentList complist)
        {
            Welririx.Core.Result res = Welririx.Core.Result.Success;
            ArrayList inspKeys = null;

            // Every component in complist is passed to the scheduling applet. Unlike the grid
            // path, an empty list still opens the child applet.
            inspKeys = this.GetInspectionKeys(complist);

            this.CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionScheduleApplet", new Welririx.UI.Web.Events.EventDelegate(this.CaseInspectionScheduleClosed), new object[] { inspKeys });

            return res;
        }

        // for use from GIS client
        public Result OnScheduleInspectionFromGIS(ComponentList complist)
        {
            ArrayList inspKeys = this.GetInspectionKeys(complist);

            // A null delegate means no callback runs when the scheduling applet closes, so no
            // search is repeated for GIS callers.
            return this.CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionScheduleApplet", (EventDelegate)null,
                        new object[] {inspKeys });
        }

        private ArrayList GetSelectedInspections()
        {
            ArrayList res = null;
            string sKey = "";
            // Uses the first control value whose key ends with "gCaseInspections" as the grid's
            // state key.
            foreach (System.Collections.DictionaryEntry item in this.VContext.ControlValues)
            {
                if (item.Key.ToString().EndsWith("gCaseInspections"))
                {
                    sKey = item.Key.ToString();
                    break;
                }
            }
                                
            if (sKey != null)
            {
                GridState gsData = this.GetControlValue(sKey) as GridState;
                        
                if (gsData != null && gsData.SelectedRows.Count > 0)
                {
                    res = new ArrayList(gsData.SelectedRows.Count);

                    // In each selected row, only the first cell bound to
                    // "Inspection.CaseInspectionKey" is used. Its value is parsed with int.Parse,
                    // which throws on text that is not a number. A row without such a cell adds
                    // nothing, so the list can be shorter than the selection.
                    foreach (GridState.GridRow row in gsData.SelectedRows)
                    {
                        foreach (GridState.GridCell cell in row.Cells)
                        {
                            if (cell.Column.ID != null && cell.Column.Bind.CompareTo("Inspection.CaseInspectionKey") == 0)  
                            {
                                res.Add(int.Parse(cell.Value.ToString()));
                                break;
                            }
                        }
                    } // end foreach grid row
                }
            } //end sKey != null


            return res;
        }

        private ArrayList GetInspectionKeys(ComponentList complist)
        {
            ArrayList res = new ArrayList(complist.Count);
            IInspection oInsp;

            foreach (DictionaryEntry de in complist)
            {
                // Each entry value is cast to IInspection, so a different component type in the
                // list throws an InvalidCastException.
                oInsp = (IInspection) de.Value;
                res.Add(((IInspectionBase) oInsp).CaseInspectionKey);
            }
            return res;
        }
            
        /// <summary>
        /// Event to open popup search for selectable 
        /// parent or "associated" search result to link business records (like original/previous case number)
        /// </summary>
        public Result CodeEnforcementPopup()
        {
            Result res = Result.Success;

            object[] arg = new object[] { true };
            // Stores the ID of the control that raised the event, so the popup's result can later
            // be written back into that control.
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            res = CallChildApplet("Welririx.CDR.CodeEnforcement.CodeEnforcementPopupApplet", new EventDelegate(this.PopupClosed), arg);
            return res;
        }

        public Result PopupClosed(params object[] info)
        {
            // The result is applied only when the popup returned a GridState and the source entry
            // still exists in the session. The entry is removed before the value is set, so one
            // popup result is applied once at most. If no key was selected, nothing is set and
            // Success is returned.
            if (info != null && info.Length > 0 && info[0] is GridState && this.VContext.Session[this.SessionPopupSource] != null)
            {
                string editBoxControl = (string)this.VContext.Session[this.SessionPopupSource];
                this.VContext.Session.Remove(this.SessionPopupSource);

                GridState grid = info[0] as GridState;
                if (grid.SelectedKey != null)
                {
                    return SetControlValue(editBoxControl, Converter.CastToString(grid.SelectedKey));
                }
            }
            return Result.Success;
        }

        public Result ShowInspectionCaseTypePopup()
        {
            // Opens the inspection type popup layout, with InspectionCaseTypePopupClosed as the
            // callback when the window closes.
            return OpenCustomSearchWindow
            (       
                new EventDelegate(this.InspectionCaseTypePopupClosed), 
                true, 
                true, 
                PagePath + "/CaseInspectionCaseTypePopup.ascx"
            );

        }

        public Result InspectionCaseTypePopupClosed(params object[] info)
        {
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState grid = info[0] as GridState;
                string codeBind = "InspectionType.Code";
                if (grid.SelectedKey != null && codeBind != null && grid.SelectedRows.Count > 0)
                {
                    // Finds the index of the column bound to "InspectionType.Code". The first
                    // selected row's cell at that index is then copied into the first control
                    // whose key contains "ebInspType".
                    int colIndex = 0;
                    for (colIndex = 0; colIndex < grid.Columns.Count; colIndex++)
                    {
                        if (grid.Columns[colIndex].Bind == codeBind)
                        {
                            break;
                        }
                    }
                    IDictionaryEnumerator myenum = this.VContext.ControlValues.GetEnumerator();
                    while (myenum.MoveNext())
                    {
                        if (myenum.Key.ToString().IndexOf("ebInspType") != -1)
                        {
                            return SetControlValue(myenum.Key.ToString(), Converter.CastToString(grid.SelectedRows[0].Cells[colIndex].Value));
                        }
                    }
                }
            }
            // NoDataFound is returned when the popup gave no selection or when no ebInspType
            // control exists.
            return Result.NoDataFound;
        }
        //this method removes the inspections from the grid that the user has no right to schedule for their case type, inspection type and case status
        private Result RemoveTypesWithoutAccess(ref DataTablePager table)
        {
            Welririx.Core.Result res = Welririx.Core.Result.Success;

            bool bAccessGranted = false;
            ArrayList rowsToDel = new ArrayList();
            string inspType;
            string caseType;
            string inspCaseStatus;

            // The right path is built from each row's case type and inspection type. For example,
            // case type A and inspection type B check "CDR/Code Enforcement/Case
            // Types/A/Inspection/B/Schedule Inspections/Schedule Inspections". The second argument
            // is the status path ending in the row's CASEINFOSTATUS. The row columns are cast
            // straight to string, so a DBNull value throws.
            foreach (DataRow row in table.Rows)
            {
                inspType = (string)row["INSPTYPE"];
                caseType = (string)row["CASETYPE"];
                inspCaseStatus = (string)row["CASEINFOSTATUS"];
                bAccessGranted = CurrentUser.HaveAccRight("CDR/Code Enforcement/Case Types/" +
                                                              caseType + "/Inspection/"
                                                              + inspType + "/Schedule Inspections/Schedule Inspections",
                                                           "CDR/Code Enforcement/Status Codes/Inspection/Schedule Inspections/Status/" + inspCaseStatus);
                if (!bAccessGranted)
                {
                    rowsToDel.Add(row);
                }
            }//end for each
            // Rows are removed in a second pass because changing a DataRowCollection while a
            // foreach enumerates it throws.
            foreach (DataRow rowItem in rowsToDel)
            {
                table.Rows.Remove(rowItem);
            }

            return res;
        }//end of RemoveTypesWithoutAccess
	    #endregion
    }
}
