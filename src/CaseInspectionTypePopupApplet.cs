/*
 * Runs a popup search over inspection types, narrowed to one case type and, optionally, to one
 * add-on process state. The InitView overloads open the popup layout and then store their inputs:
 * the case type key goes into the session under an instance key, and the restriction flag and
 * process state go into applet state. PerformSearch reads these values to add filters for case
 * type, process state and effective dates. When restriction is on and an inspection was passed in,
 * LoadGridData removes the types the user may not create. CleanUpStateSettings clears all of these
 * entries.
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
using Welririx.Core.Data.Paging;
#endregion

namespace Welririx.CDR.CodeEnforcement
{
    /// <summary>
    /// Custom Class derived from SearchApplet. Serves inplementing generated code from
    /// vb.search applet layout into C#.  It implement custom methods coded already. 
    /// </summary>
	public class CaseInspectionTypePopupApplet : Welririx.Search.SearchApplet 
	{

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

        public CaseInspectionTypePopupApplet()
        {
            DefaultTitle = "Inspection Type Popup";
        }
        #region Variable Declarations
        private const string m_Inspection = "Inspection";

        #endregion

        #region Public properties
        /// <summary>
        /// Session key for the case type key, prefixed with the instance ID. InitialLoad and
        /// PerformSearch unbox it to int without a null check, so an InitView overload that stores
        /// it must run first.
        /// </summary>
        protected string SessionTypeKey
        {
            get
            {
                return VContext.InstanceId + "_CASETYPEKEY";
            }
        }

        protected bool RestrictResults
        {
            get 
            {
                // Reads as false when the flag was never saved.
                return (GetStateValue("RestrictResults") != null && (Boolean)GetStateValue("RestrictResults") == true) ;
            }
            set 
            {
                SaveStateValue("RestrictResults", value);
            }
        }

        #endregion

        #region custom methods
        protected override Result InitialLoad()
        {
            int nCaseTypeKey = (int)VContext.Session[this.SessionTypeKey];
            // A stored key of 1 makes the column with ID gcApplicationType visible. PerformSearch
            // also treats keys of 1 or lower as "no case type filter".
            if(nCaseTypeKey == 1)
            {
                GridColumn gc = (GridColumn) this.FindControl("gcApplicationType");
                if(gc != null)
                    gc.HideAlways = false;
            }

            return base.InitialLoad();
        }

        /// <summary>
        /// This method serves to open/initailize this search applet
        /// </summary>
        public override Welririx.Core.Result InitView()
        {         
            return base.InitView(true,this.PagePath + "/CaseInspectionTypePopup.ascx");   
       }

        /// <summary>
        /// This method serves to open/initailize this search applet
        /// </summary>
        public Welririx.Core.Result InitView(bool modal)
        {
            return base.InitView(modal, true, this.PagePath + "/CaseInspectionTypePopup.ascx");
        }

        public Welririx.Core.Result InitView(bool modal, Welririx.Core.Data.DBOperativeCollection wheres)
        {
            return base.InitView(modal, true, this.PagePath + "/CaseInspectionTypePopup.ascx", wheres);
        }


        /// <summary>
        /// The layout is opened first, and the case type key is stored after it; the same order is
        /// used in the overloads below.
        /// </summary>
        public Welririx.Core.Result InitView(bool modal, int nCaseTypeKey)
        {
            Result res;
            res = InitView(modal);
            VContext.Session[this.SessionTypeKey] = nCaseTypeKey;
            return res;
        }

        public Welririx.Core.Result InitView(bool modal, int nCaseTypeKey, int nProcessStateKey )
        {
            Result res;
            res = InitView(modal);
            VContext.Session[this.SessionTypeKey] = nCaseTypeKey;
            // The process state key is read by PerformSearch, where a value above 1 adds a filter.
            SaveStateValue("ProcessStateKey", nProcessStateKey);
            return res;
        }

        public Welririx.Core.Result InitView(bool modal, int nCaseTypeKey, bool restrictResults)
        {
            Result res;
            res = InitView(modal);
            this.RestrictResults = restrictResults;
            VContext.Session[this.SessionTypeKey] = nCaseTypeKey;
            return res;
        }
        public Welririx.Core.Result InitView(bool modal, IInspection oInspection, bool restrictResults, string InspCode, string InspDescription)
        {
            Result res = Result.Success;

            DBOperativeCollection where = new DBOperativeCollection();

            // Accessing Length on a null code or description throws. A non-empty value becomes a
            // Like filter, and with no filters at all the plain modal view opens.
            if (InspCode.Length > 0)
            {
                where.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "InspectionType.Code", ComparisonOperator.Like, InspCode));
            }
            if (InspDescription.Length > 0) 
            {
                where.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "InspectionType.Description", ComparisonOperator.Like, InspDescription));
            }
            if (where.Count > 0)
            {
                res = InitView(modal, where);
            }
            else
            {
                res = InitView(modal);
            }
            this.RestrictResults = restrictResults;
            // The case type key comes from the inspection's case. Adding the inspection to
            // CompList under m_Inspection is what allows RemoveTypesWithoutAccess to run; the
            // other overloads never add it, so for them no rows are removed.
            VContext.Session[this.SessionTypeKey] = oInspection.Case.CaseType.CaseTypeKey;
            CompList.Add(oInspection, m_Inspection);

            return res;
        }
        /// <summary>
        /// Method should be implement on custom SearchApplet to used for specifying
        /// your own search criteria.  Once you are done, you can call base.PerformSearch().
        /// to continue with default behavior.
        /// </summary> 
        protected override Welririx.Core.Result PerformSearch(DBOperativeCollection wheres, bool substitute)
        {
            Welririx.Core.Result res = Welririx.Core.Result.Success;
            // nProcessState defaults to 1, which the check below treats as "no process state
            // filter".
            int nProcessState = 1;
            int nCaseTypeKey = (int)VContext.Session[this.SessionTypeKey];  

            if (GetStateValue("ProcessStateKey") != null)
            {
                nProcessState = (int) GetStateValue("ProcessStateKey");
            }

            if (wheres == null)
            {
                wheres = new DBOperativeCollection();  //where collection 

            }
            else
            {
                // A first operative with an empty value is dropped. Otherwise the first operative
                // is pointed at InspectionType.Code, so whatever the user typed there is matched
                // against the type code.
                if ((wheres.Count > 0) && (wheres[0].Value != null) && (wheres[0].Value.ToString().Length == 0))
                    wheres.RemoveAt(0); //removes the content evaluator 
                else if (wheres.Count > 0)
                {
                    wheres[0].QualifiedCommonID = "InspectionType.Code";
                }
                    
            }

            if (wheres != null)
            {             
                if (nCaseTypeKey > 1)
                    wheres.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "InspectionType.CaseType.CaseTypeKey",ComparisonOperator.Equal, nCaseTypeKey));

                if (nProcessState > 1)
                    wheres.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "InspectionType.AddOnProcessState.ProcessStateKey", ComparisonOperator.Equal, nProcessState));
                // The effective date filter applies when the checkbox is checked or cannot be
                // found by name. A found checkbox whose value is not a bool throws on the cast.
                String keyName = this.GetDecoratedName("ckEffectiveOnly");
                if (keyName == null || (Boolean)GetControlValue(keyName) == true)
                {
                    
                    string family = "CDR.CodeEnforcement";
                    string TableCommonId = "InspectionType";

                    // Each nested group is one date test: EffectiveDate is null or LessThanClosed
                    // today, and ExpireDate is null or later than today. Both groups are added, so
                    // a type must pass both.
                    DBOperativeCollection Wheres1 = new DBOperativeCollection();
                    Wheres1.Add(new IDOperativeByCommonID(family, TableCommonId + ".EffectiveDate", ComparisonOperator.IsNull, "null"));
                    Wheres1.Add(new IDOperativeByCommonID(family, TableCommonId + ".EffectiveDate", ComparisonOperator.LessThanClosed, Welririx.Core.ServerApplication.GetDateToday()));

                    wheres.Add(new IDOpNestCollection(Wheres1));

                    DBOperativeCollection Wheres2 = new DBOperativeCollection();
                    Wheres2.Add(new IDOperativeByCommonID(family, TableCommonId + ".ExpireDate", ComparisonOperator.IsNull, "null"));
                    Wheres2.Add(new IDOperativeByCommonID(family, TableCommonId + ".ExpireDate", ComparisonOperator.GreaterThan, Welririx.Core.ServerApplication.GetDateToday()));

                    wheres.Add(new IDOpNestCollection(Wheres2));
                }
                res = base.PerformSearch(wheres, substitute);
            }
           return res;
        }
        #endregion
        #region Cleanup 
        protected override void CleanUpStateSettings()
        {
            // The session entry is removed only when present. The state values are cleared after
            // the base cleanup, so a later InitView starts unrestricted with the default process
            // state.
            if (this.VContext.Session != null
                && this.VContext.Session[this.SessionTypeKey] != null)
            {
                this.VContext.Session.Remove(this.SessionTypeKey);
            }
            base.CleanUpStateSettings();
            ClearStateValue("RestrictResults");
            ClearStateValue("ProcessStateKey");
        }
        #endregion
        protected override Result LoadGridData(DataTablePager table, GridState gridState)
        {
            Welririx.Core.Result res = Welririx.Core.Result.Success;
            // Rows are filtered only when RestrictResults is set; otherwise every type the search
            // returns is shown.
            if(this.RestrictResults == true)
                res += RemoveTypesWithoutAccess(ref table);
            res += base.LoadGridData(table, gridState);
            return res;
        }//custom LoadGridData
        //this method removes the inspection types from the grid that the user may not create for the case type and the case status
        private Result RemoveTypesWithoutAccess(ref DataTablePager table)
        {
            Welririx.Core.Result res = Welririx.Core.Result.Success;

            ArrayList rowsToDel = new ArrayList();

            ICaseType caseTypeComp = (ICaseType)NewComponent("Welririx.CDR.CodeEnforcement.CaseType");

            // Filtering needs three things: the case type component, the stored case type key, and
            // the inspection from CompList. If any is missing, the table is returned unchanged.
            if (caseTypeComp != null && VContext.Session[SessionTypeKey] != null)
            {
                IInspection insp = (IInspection)CompList.GetByID(m_Inspection);
                if (insp != null)
                {
                    caseTypeComp.CaseTypeKey = (int)VContext.Session[SessionTypeKey];
                    caseTypeComp.LoadByKey();

                    // The case type text is loaded once and reused for every row.
                    String strCaseType = caseTypeComp.CaseType;

                    foreach (DataRow row in table.Rows)
                    {

                        String strInspCode = (string)row["INSPTYPE"];

                        // For case type A and inspection code B, the first right is {CDR, Code
                        // Enforcement, Case Types, A, Inspection, B, Create Inspection, Create
                        // Inspection}. The status right ends with the inspection's case status
                        // code, so it is the same for every row. A row is removed if either right
                        // is missing.
                        string[] accessRight = { "CDR", "Code Enforcement", "Case Types",
                                                    strCaseType, "Inspection", strInspCode, 
                                                    "Create Inspection", "Create Inspection" 
                                               };
                        string[] statusRight = { "CDR", "Code Enforcement", "Status Codes",
                                                    "Inspection", "Create Inspection", 
                                                    "Create", "Status", 
                                                    ((IComponentCode)insp.Case.CaseInfoStatus).Code 
                                               };

                        if (!CurrentUser.HasAccess(accessRight) || !CurrentUser.HasAccess(statusRight))
                        {
                            rowsToDel.Add(row);
                        }
                    }//end for each
                    // Collected rows are removed only after the enumeration ends, because removing
                    // rows during the foreach would throw.
                    foreach (DataRow rowItem in rowsToDel)
                    {
                        table.Rows.Remove(rowItem);
                    }
                }//end if insp != null
            }//end if caseTypeComp != null

            return res;
        }//end of RemoveTypesWithoutAccess
	}
}
