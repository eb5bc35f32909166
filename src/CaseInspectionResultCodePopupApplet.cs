/*
 * Runs a popup that lists inspection result codes, lets the user search, pick, add, edit and
 * delete them, and hands the selected grid back to the calling applet. A caller opens it through
 * an InitView overload. That overload copies the search code and description into the shared
 * "InspectionResult" component, and the overload that takes inspections also fills the shared
 * filter-group collection. LoadFilterCode reads both to refill "InspectionResults", either through
 * filter-group links or from all result codes. SetDefaultValues registers these components, so it
 * must run before InitialLoad, InitView or any search.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core.Data;
using Welririx.Core.Business;
using C = Welririx.CDR.CodeEnforcement;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	/// Popup applet whose working data lives in the CompList components registered in
	/// SetDefaultValues; other applets drive it through the public InitView overloads and receive
	/// the selected grid when it closes.
	/// </summary>
	public class CaseInspectionResultCodePopupApplet : Welririx.UI.Web.ChildVisualApplet
	{
		#region Constructor & APS Initialization

		public CaseInspectionResultCodePopupApplet() : base()
		{
		}
		#endregion
		#region Private Constants
		/// <summary>
		/// Shown by both DeleteGridRows overloads when OnInspectionResultDelete finds a case
		/// inspection still using a deleted code.
		/// </summary>
		private const string CODEINUSE = "The result code cannot be deleted because it is currently in use.";
        /// <summary>
        /// Component ID of the filter-group collection; InitView fills it and LoadFilterCode reads
        /// it, and an empty collection there means no group restriction, so all result codes are
        /// listed.
        /// </summary>
        private const string filterGroup = "FilterGroupCollection";
		#endregion
		#region Private Properties

		protected override string PageUrl
		{
			// Both InitView overloads open this page as the modal window.
			get { return this.PagePath + "/CaseInspectionResultCodePopup.aspx";	}
		}

		protected string SessionPopupSource
		{
			// Built from the instance ID, so each applet instance gets its own key.
			get { return VContext.InstanceId + "_SOURCE";}
		}
		#endregion

		#region Grid Control Methods

		/// <summary>
		/// Deletes only when OnInspectionResultDelete returns success with no data found, meaning
		/// no case inspection references any deleted code; the list named by comp is then reloaded
		/// so the grid matches the stored rows.
		/// </summary>
		protected override Result DeleteGridRows(GridState gs, string comp)
		{
			Result poResult = Result.Success;

			poResult = OnInspectionResultDelete();

            // For example, if code ABC is deleted and a case inspection has RESULT = 'ABC', that
            // load finds data, so this branch is skipped and the in-use message is shown instead.
            if (poResult.IsSuccess && poResult.IsNoDataFound)
            {
                poResult = base.DeleteGridRows(gs, comp);

                // for refreshing parent grid, so that it is in sync with the server's data
                IInspectionResultCollection lstInspResult = (IInspectionResultCollection)CompList.GetByID(comp);
                if (lstInspResult != null)
                {
                    poResult += lstInspResult.Load();
                }
            }
            else
            {
                // Nothing was deleted, so the grid is refreshed; a failed check, such as a missing
                // grid or no deleted keys, refreshes without a message and its failure is
                // returned, while a successful check that found data shows the message.
                gs.Refresh(true);
                if (poResult.IsSuccess)
                    OpenMessageBox(CODEINUSE);
            }

			return poResult;
		}

        /// <summary>
        /// Screens the updated rows of gInspResult before saving; the base save with gs runs only
        /// if no row is rejected, and a rejected save still returns Success with validation
        /// messages set.
        /// </summary>
        protected override Result UpdateGridRows(GridState gs)
        {
            Result result = Result.Success;

            GridState gsInspResult = (GridState)GetControlValueContaining("gInspResult");

            // Returns a fatal error with code 100 instead of saving when the grid is missing or
            // has no updated rows.
            if (gsInspResult == null || gsInspResult.UpdatedRows.Count == 0)
            {
                return new Result(100L, ResultSeverity.FatalError, "Could not find grid or updated rows in control list");
            }

            bool UpdateFlag = true;

            foreach (GridState.GridRow row in gsInspResult.UpdatedRows)
            {
                if (result.IsSuccess)
                {
                    string handlerKey = row.Cells.GetByInternalColumnID("HandlerKey").Value.ToString();
                    string resultAction = row.Cells.GetByInternalColumnID("ResultAction").Value.ToString();

                    // A row is rejected when it has a handler key and its action text equals the
                    // enum name ReInspectionIsRequired; e.g. HandlerKey 12 with that action blocks
                    // the save, while an empty HandlerKey lets the row pass whatever its action.
                    if (!string.IsNullOrEmpty(handlerKey))
                    {
                        if (resultAction == CaseInspectionResultAction.ReInspectionIsRequired.ToString())
                        {
                            UpdateFlag = false;
                            SetValidationMessage("gInspResult!ResultAction", "Cannot add a ReInspection Condition Formula if the Result Action is set to ReInspectionIsRequired");
                        }
                    }

                }
            }

            // A single rejected row stops the save for every row, because the flag covers the
            // whole batch.
            if (UpdateFlag)
                result = base.UpdateGridRows(gs);

            return result;
        }

        /// <summary>
        /// Same screening as UpdateGridRows, applied to the grid's added rows, so a formula handler
        /// cannot be combined with the ReInspectionIsRequired action on a new result code either.
        /// </summary>
        protected override Result AddGridRows(GridState gs)
        {
            Result result = Result.Success;

            GridState gsInspResult = (GridState)GetControlValueContaining("gInspResult");

            if (gsInspResult == null || gsInspResult.AddedRows.Count == 0)
            {
                return new Result(100L, ResultSeverity.FatalError, "Could not find grid or added rows in control list");
            }

            bool AddFlag = true;

            foreach (GridState.GridRow row in gsInspResult.AddedRows)
            {
                if (result.IsSuccess)
                {
                    string handlerKey   = row.Cells.GetByInternalColumnID("HandlerKey").Value.ToString();
                    string resultAction = row.Cells.GetByInternalColumnID("ResultAction").Value.ToString();

                    if (!string.IsNullOrEmpty(handlerKey))
                    {
                        if (resultAction == CaseInspectionResultAction.ReInspectionIsRequired.ToString() )
                        {
                           AddFlag = false;
                           SetValidationMessage("gInspResult!ResultAction", "Cannot add a ReInspection Condition Formula if the Result Action is set to ReInspectionIsRequired");
                        }
                    }

                }
            }

            if(AddFlag)
                result = base.AddGridRows(gs);

            return result;
        }

		/// <summary>
		/// Overload without a component ID; it applies the same in-use check but always reloads the
		/// InspectionResults list registered in SetDefaultValues.
		/// </summary>
		protected override Result DeleteGridRows(GridState gs)
		{
			Result poResult = Result.Success;

			poResult = OnInspectionResultDelete();

            if (poResult.IsSuccess && poResult.IsNoDataFound)
            {
                poResult = base.DeleteGridRows(gs);

                // for refreshing parent grid, so that it is in sync with the server's data
                IInspectionResultCollection lstInspResult = (IInspectionResultCollection)CompList.GetByID("InspectionResults");
                if (lstInspResult != null)
                {
                    poResult += lstInspResult.Load();
                }
            }
            else
            {
                gs.Refresh(true);
                if (poResult.IsSuccess)
                    OpenMessageBox(CODEINUSE);
            }

			return poResult;
		}
		#endregion

		#region GMEA Methods
		/// <summary>
		/// Registers the three components that the rest of the applet fetches by ID; every later
		/// GetByID of InspectionResult, InspectionResults or the filter-group list depends on these
		/// entries, and they are added only if the base call succeeds.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			// always call the base
			Result poResult = base.SetDefaultValues();
			if (poResult.IsSuccess)
			{
				CompList.Add("Welririx.CDR.CodeEnforcement.InspectionResult", "InspectionResult");
				CompList.Add("Welririx.CDR.CodeEnforcement.InspectionResultCollection", "InspectionResults");
                CompList.Add("Welririx.CDR.CodeEnforcement.FilterGroupCollection", filterGroup);
            }

			return poResult;
		}

		/// <summary>
		/// After the base load, fills the result grid using the search component's code and
		/// description and whatever filter groups are currently held.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result poResult = Result.Success;

			poResult += base.InitialLoad();
            IInspectionResult inspRes = (IInspectionResult)CompList.GetByID("InspectionResult");
            poResult += this.LoadFilterCode(inspRes);

			return poResult;
		}

		/// <summary>
		/// SelectedGridKey is dropped after the base cleanup so it does not carry over into later
		/// use of this applet.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			// clean up any unnecessary state here
			this.ClearStateValue("SelectedGridKey");
		}

		#endregion
		#region Public Methods (used for a callback from another applet)

		/// <summary>
		/// Copies the caller's code and description into the search component and opens a 600 x 536
		/// popup; the filter-group collection is not touched here, so it keeps whatever an earlier
		/// call left in it.
		/// </summary>
		public Result InitView(IInspectionResult oInspRes)
		{
			Result poResult = Result.Success;
			
			this.IsClean = true;

            if (poResult.IsSuccess)
            {
                IInspectionResult inspRes = (IInspectionResult)CompList.GetByID("InspectionResult");

                inspRes.Code = oInspRes.Code;
                inspRes.Description = oInspRes.Description;

                // Open this page in a modal window (a popup)
                poResult = this.OpenModalWindow(this.PageUrl, 600, 536, "Result Code Popup");
            }

			return poResult;
		}

        /// <summary>
        /// Limits the listed codes to the filter groups linked to the case's inspection type.
        /// Distinct inspection types are gathered from objInspections, their INSRES filter groups
        /// are loaded, and the groups are left in the shared collection for LoadFilterCode; an
        /// empty collection there means all codes are listed.
        /// </summary>
        public Result InitView(IInspectionResult oInspRes, IInspectionCollection objInspections)
        {
            Result poResult = Result.Success;

            this.IsClean = true;
            int inspTypeKey = 0;

            if (poResult.IsSuccess)
            {
                IInspectionResult inspRes = (IInspectionResult)CompList.GetByID("InspectionResult");

                inspRes.Code = oInspRes.Code;
                inspRes.Description = oInspRes.Description;

                Boolean bNoFilterGroup = false;
                Boolean bShowAllResult = false;

                IFilterGroupCollection filterGroupList = (IFilterGroupCollection)CompList.GetByID(filterGroup);
                IInspectionTypeCollection inspTypeList = (IInspectionTypeCollection)NewComponent("Welririx.CDR.CodeEnforcement.InspectionTypeCollection", CurrentUser.UserInfo);

                if (filterGroupList != null && inspTypeList != null)
                {
                    IInspectionType inspTypeAlreadyInList = null;

                    //find the list of inspection types
                    foreach (IInspection inspBase in objInspections)
                    {
                        inspTypeKey = Converter.CastToInt(inspBase.InspectionType.CaseInspTypeKey);
                        // Types whose key is 1 or less are skipped, so they never contribute
                        // filter groups.
                        if (inspTypeKey > 1)
                        {
                            // Looks the type up by key so the same type is added only once.
                            inspTypeList.FindByKey<IInspectionType>(inspTypeKey, ref inspTypeAlreadyInList);

                            if (inspTypeAlreadyInList == null)
                            {
                                inspTypeList.Add(inspBase.InspectionType);
                            }

                            //Since only checker is interested in the temp inspection(Set manually with InspectionType.Code and Description
                            //which are not coming from the same source as InspectionType), only checker is supposed to be stored in list. 
                            //If there are more than one inspections in invoked case, no need for looking any further.
                            if (inspTypeList.Count > 1)
                            {
                                inspTypeList.Clear();
                                break;
                            }
                        }
                    }

                    //clear the filter group code list for each use.
                    filterGroupList.Clear();

                    // The shared collection was cleared just above on every call, so groups from
                    // an earlier popup cannot restrict this one.
                    IFilterGroup filterGroupAlreadyInList = null;

                    // The loop above clears the list once it holds two types, so this loop sees at
                    // most the one type added there.
                    foreach (IInspectionType insType in inspTypeList)
                    {
                        DBOperativeCollection filter              = new DBOperativeCollection();
                        IFilterGroupCollection filterGroupListObj = (IFilterGroupCollection)NewComponent("Welririx.CDR.CodeEnforcement.FilterGroupCollection", CurrentUser.UserInfo);

                        if (filterGroupList != null && filterGroupListObj != null)
                        {
                            //get all filter groups with grouptype INSRES and whose inspectionTypeKey is same as Insptypkey 
                            //in our list of inspType.
                            filter.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "FilterGroup.GroupType", ComparisonOperator.Equal, CDRFilterCodeGroupType.INSRES));
                            // Together with the GroupType condition, this loads only INSRES filter
                            // groups linked to this inspection type.
                            filter.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "FilterGroup.InspectionTypeLinks.InspectionType", ComparisonOperator.Equal, insType.CaseInspTypeKey));
                            poResult += filterGroupListObj.Load(filter);
                            // A type with no linked group is not restricted, so the groups
                            // collected so far are discarded below and all codes are listed.
                            if (filterGroupListObj.Count == 0)
                            {
                                bNoFilterGroup = true;
                                break;
                            }

                            foreach (IFilterGroup filterGroupObj in filterGroupListObj)
                            {
                                // A group flagged ShowAllCode also lifts the restriction; both
                                // flags lead to the Clear below.
                                if (filterGroupObj.ShowAllCode)
                                {
                                    bShowAllResult = true;
                                    break;
                                }

                                // Groups are matched by FilterGroupKey so each one is added only
                                // once.
                                filterGroupList.FindByKey(filterGroupObj.FilterGroupKey, ref filterGroupAlreadyInList);

                                if (filterGroupAlreadyInList == null)
                                {
                                    poResult += filterGroupList.Add(filterGroupObj);
                                }
                            }

                            if (bShowAllResult)
                            {
                                break;
                            }
                        }
                    }

                    if (bShowAllResult || bNoFilterGroup)
                    {
                        poResult += filterGroupList.Clear();
                    }
                }

                // Open this page in a modal window (a popup)
                poResult += this.OpenModalWindow(this.PageUrl, 800, 536, "Result Code Popup");
            }

            return poResult;
        }

		/// <summary>
		/// Opens the formula popup for the follow-up condition formula unless the editor's result
		/// action is ReInspectionIsRequired, the pairing that AddGridRows and UpdateGridRows
		/// refuse; ConditionFormulaPopupClosed receives the choice.
		/// </summary>
		public Result OnAddConditionFormula()
		{
			Result result = Result.Success;

			//get the editor's
			string resultAction = (string)GetControlValue("gInspResult!ResultAction");
            if (resultAction != "ReInspectionIsRequired")
            {

                result = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseReInspectionFrmlaPopupApplet", new EventDelegate(ConditionFormulaPopupClosed), true, "Welririx.CDR.CodeEnforcement.Case", "FollowUpInspectionConditionFormula", -1, "Formula Popup", 7077, 7078, 7079);
            }
            else
            {
                OpenMessageBox("Cannot add a ReInspection Condition Formula if the Result Action is set to ReInspectionIsRequired");
            }

			return result;
		}

		/// <summary>
		/// It will help us retrieve the selected formula
		/// and populate the inspection result grid with its name and key
		/// </summary>
		/// <param name="val">a collection of object</param>
		/// <returns>
		///		1) Success if no error.
		///		2) Failure otherwise.
		/// </returns>
		public Result ConditionFormulaPopupClosed(params object[] val)
		{
			Result result = Result.Success;

			//check if we are putting value on grid 
			GridState grid = (GridState)GetControlValueContaining("gInspResult");

			if (val != null)
			{
				if (grid != null)
				{
					// val[0] is the popup's grid, and its selected key is the formula key; only
					// keys above 1 are written back to the editor.
					int handlerKey = int.Parse(((GridState)val[0]).SelectedKey.ToString());
					if (handlerKey > 1)
					{
						// The formula name goes to the editor's display cell and the key to the
						// editor record's HandlerKey column, the value that AddGridRows and
						// UpdateGridRows later test.
						base.SetControlValue("gInspResult!AddFollowUpInspectionFormula.HandlerDisplayName", ((GridState)val[0]).SelectedRows[0].Cells.GetByInternalColumnID("FormulaName").Value.ToString());
                        grid.SetCellValue("_EDITOR_RECORD_", grid.Columns["AddFollowUpInspectionFormula.HandlerKey"], handlerKey);
						grid.GridCommand.PostData = false;
					}
				}
			}

			return result;
		}

		public Result OnAddScheduleFormula()
		{
			Result result = Result.Success;

			// Same popup as OnAddConditionFormula, used for the schedule-date formula, with no
			// check on the result action; ScheduleFormulaPopupClosed handles the return.
			result = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseReInspectionFrmlaPopupApplet", new EventDelegate(ScheduleFormulaPopupClosed), true, "Welririx.CDR.CodeEnforcement.Case", "InspectionScheduleDate", -1, "Formula Popup", 7081, 7082, 7083);

			return result;
		}

		/// <summary>
		/// It will help us retrieve the selected formula
		/// and populate the inspection result grid with its name and key
		/// </summary>
		/// <param name="val">a collection of object</param>
		/// <returns>
		///		1) Success if no error.
		///		2) Failure otherwise.
		/// </returns>
		public Result ScheduleFormulaPopupClosed(params object[] val)
		{
			Result result = Result.Success;

			//check if we are putting value on grid 
			GridState grid = (GridState)GetControlValueContaining("gInspResult");

			if (val != null)
			{
				if (grid != null)
				{
					// Works like ConditionFormulaPopupClosed but writes into the
					// InspScheduleDateFormula columns.
					int handlerKey = int.Parse(((GridState)val[0]).SelectedKey.ToString());
					if (handlerKey > 1)
					{
						base.SetControlValue("gInspResult!InspScheduleDateFormula.HandlerDisplayName", ((GridState)val[0]).SelectedRows[0].Cells.GetByInternalColumnID("FormulaName").Value.ToString());
						grid.SetCellValue("_EDITOR_RECORD_", grid.Columns["InspScheduleDateFormula.HandlerKey"], handlerKey);
						grid.GridCommand.PostData = false;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// We are going to clean all the textboxes on the screen
		/// </summary>
		/// <returns>
		///		1) Success if no error.
		///		2) Failure otherwise.
		/// </returns>
		public Result OnClearSearchCriteria()
		{
			Result poResult = Result.Success;
			
			// Keys are collected first and cleared afterwards, so the control-value collection is
			// not changed while it is being enumerated.
			IDictionaryEnumerator cvEnumerator = this.VContext.ControlValues.GetEnumerator();
			ArrayList keyList = new ArrayList();
			while (cvEnumerator.MoveNext())
			{
				// Matches by suffix so that decorated control keys are found by their control
				// name.
				if (cvEnumerator.Key.ToString().EndsWith("ebResultCode") ||
					cvEnumerator.Key.ToString().EndsWith("ebCodeDesc"))
					keyList.Add(cvEnumerator.Key.ToString());
			}

			foreach (Object keyName in keyList)
			{
				if (((string)keyName).Length > 0)
					poResult = this.SetControlValue((string)keyName, "");
				// Stops at the first failed set and returns that failure.
				if (! poResult.IsSuccess)
					break;
			}			

			return poResult;

		}

		/// <summary>
		/// Reruns LoadFilterCode with the code and description currently bound to the search
		/// component.
		/// </summary>
		public Result OnInspectionResultSearch()
		{
			Result poResult = Result.Success;

            IInspectionResult objInspRes = (IInspectionResult)CompList.GetByID("InspectionResult");

            if (objInspRes != null)
            {
                poResult = this.LoadFilterCode(objInspRes);
            }

			return poResult;
		}

		public Result OnInspectionResultSelect()
		{
			Result poResult = Result.Success;
			//check if we are putting value on grid 
			string mbaGridName = "gInspResult";

			if (mbaGridName != null)
			{
				GridState mbaTable = this.GetControlValue(mbaGridName) as GridState;
				if (mbaTable != null)
				{
					// Closes the popup only when a row is selected, handing the whole grid back
					// inside a one-element array; with no selection it returns Success and the
					// popup stays open.
					if (mbaTable.SelectedRows.Count > 0)
					{
						// Close the pop-up window and pass back the whole table as the result.
						// The result must be an array of one or more values.
						this.CloseModalView(new object[] { mbaTable });

					}
				}
			}

			return poResult;
		}

		public void OnInspectionResultClose()
		{
			// Closes without passing a result back to the caller.
			this.CloseModalView();
		}
		#endregion

		#region Private Functions
		/// <summary>
		/// This sub is going to get the actual result code
		/// </summary>
		private Result LoadFilterCode(IInspectionResult objInsResult)
		{
			Result poResult = Result.Success;

            IInspectionResultCollection lstInspRes = (IInspectionResultCollection)CompList.GetByID("InspectionResults");
            IFilterGroupCollection lstFilterGroup = (IFilterGroupCollection)CompList.GetByID(filterGroup);

			DBOperativeCollection objCollection = new DBOperativeCollection();
			GridState grid = null;
            string componentID, tableID;
			
			if (poResult.IsSuccess && lstFilterGroup != null && lstInspRes != null)
			{
				if (poResult.IsSuccess)
				{
					// Cleared first so a search with fewer matches does not keep rows from the
					// previous search.
					lstInspRes.Clear();

					//check if we are putting value on grid
					grid = (GridState)GetControlValueContaining("gInspResult");
					if (lstFilterGroup.Count > 0)
					{
						//if there are filter groups available, only get the result code(s) related to the filter group(s)
						componentID = "InspectionResultGroupLink";
						tableID = "InspectionResult";

                        if (lstInspRes != null)
                        {
                            IInspectionResultGroupLinkCollection lstInspResGrpLink = (IInspectionResultGroupLinkCollection)NewComponent("Welririx.CDR.CodeEnforcement.InspectionResultGroupLinkCollection", CurrentUser);
                            DBOperativeCollection filter1 = new DBOperativeCollection();
                            DBOperativeCollection filter2 = new DBOperativeCollection();

                            //to only display the Available .... 
                            //Filter <--InspGroupModel------InspGroupLink---InspResultCodeModel--->
                            //combine a formula code (inspresgrouplink) and fliter group names, to show the right selection of result codes 
                            foreach (IFilterGroup filterGroup in lstFilterGroup)
                            {
                                // Each group adds one name match, and the Or nest below lets a
                                // link qualify if it belongs to any listed group; e.g. groups A
                                // and B give Name = A Or Name = B.
                                filter2.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", componentID + ".FilterGroup.Name", ComparisonOperator.Equal, filterGroup.Name));
                            }

                            objCollection.Add(new IDOpNestCollection(filter2, Concatinator.Or));

                            //to get result code by what the user has entered like the result code or description
                            if (objInsResult != null && objInsResult.Code.Length > 0 && !objInsResult.Code.Equals(" "))
                            {
                                objCollection.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", componentID + "." + tableID + ".Code", ComparisonOperator.Like, objInsResult.Code));
                            }

                            if (objInsResult.Description != null && objInsResult.Description.Length > 0 && !objInsResult.Description.Equals(" "))
                            {
                                objCollection.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", componentID + "." + tableID + ".Description", ComparisonOperator.Like, objInsResult.Description));
                            }
                            string oEffective = GetDecoratedName("ckEffectiveOnly");

                            // Date filters apply when the Effective Only checkbox is absent from
                            // the page or is checked.
                            if (oEffective == null || (bool)GetControlValue(oEffective))
                            {
                                // A code is effective when EffectiveDate is null or on or before
                                // today. It is unexpired when ExpireDate is null or after today,
                                // so a code that expires today is left out.
                                filter1.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", componentID + "." + tableID + ".EffectiveDate", ComparisonOperator.IsNull, "null"));
                                filter1.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", componentID + "." + tableID + ".EffectiveDate", ComparisonOperator.LessEqual, ServerApplication.GetDateToday()));
                                objCollection.Add(new IDOpNestCollection(filter1, Concatinator.Or));

                                DBOperativeCollection filter0 = new DBOperativeCollection();
                                filter0.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", componentID + "." + tableID + ".ExpireDate", ComparisonOperator.IsNull, "null"));
                                filter0.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", componentID + "." + tableID + ".ExpireDate", ComparisonOperator.Greater, ServerApplication.GetDateToday()));
                                objCollection.Add(new IDOpNestCollection(filter0, Concatinator.Or));
                            }

                            poResult = lstInspResGrpLink.Load(objCollection);

                            IInspectionResult objInspResAlreadyInList = null;

                            foreach (IInspectionResultGroupLink inspResLink in lstInspResGrpLink)
                            {
                                // Each link is reloaded as a full InspectionResult by code before
                                // it goes into the list.
                                IInspectionResult insResult = (IInspectionResult)NewComponent("Welririx.CDR.CodeEnforcement.InspectionResult", CurrentUser);

                                insResult.Code = inspResLink.InspectionResult.Code;

                                poResult += insResult.LoadByKey();
                                if (poResult.IsSuccess && !poResult.IsNoDataFound)
                                {
                                    // Codes reached through more than one group are added once;
                                    // e.g. code X linked to groups A and B yields a single row.
                                    lstInspRes.FindByKey(insResult.Code, ref objInspResAlreadyInList);

                                    if (objInspResAlreadyInList == null)
                                    {
                                        poResult = lstInspRes.Add(insResult);
                                    }
                                }
                            }
                        }
					}
					else
					{
						//otherwise if there are no groups available, capture all the result codes

						//again, only get the result code(s) which are effective and meet the search criteria
						DBOperativeCollection filter1 = new DBOperativeCollection();
						// Base table for the direct query; the search and date criteria go into
						// objCollection.
						filter1.Add(new IDOperative("CDR.CodeEnforcement", "CASEINSPRESULT"));

						if (objInsResult != null && objInsResult.Code.Length > 0 && !objInsResult.Code.Equals(" "))
						{
							objCollection.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "InspectionResult.Code", ComparisonOperator.Like, objInsResult.Code));
						}
						
						if (objInsResult.Description != null && objInsResult.Description.Length > 0 && !objInsResult.Description.Equals(" "))
						{
							objCollection.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "InspectionResult.Description", ComparisonOperator.Like, objInsResult.Description));
						}

						string oEffective = GetDecoratedName("ckEffectiveOnly");

						// Same effective and expiry rules as the grouped branch, but compared
						// against GetDateNow instead of GetDateToday.
						if (oEffective == null || (bool) GetControlValue(oEffective))
						{
							DBOperativeCollection filter0 = new DBOperativeCollection();
							filter0.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "InspectionResult.EffectiveDate", ComparisonOperator.IsNull, "null"));
							filter0.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "InspectionResult.EffectiveDate", ComparisonOperator.LessEqual, ServerApplication.GetDateNow()));

							objCollection.Add(new IDOpNestCollection(filter0, Concatinator.Or));

							DBOperativeCollection filter4 = new DBOperativeCollection();

							filter4.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "InspectionResult.ExpireDate", ComparisonOperator.IsNull, "null"));
							filter4.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "InspectionResult.ExpireDate", ComparisonOperator.Greater, ServerApplication.GetDateNow()));

							objCollection.Add(new IDOpNestCollection(filter4, Concatinator.Or));
						}

                        DBOperativeCollection objOrder = new DBOperativeCollection();
                        objOrder.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "InspectionResult.Code"));

                        poResult = lstInspRes.Load(filter1, objCollection, objOrder);
					}

					if (grid != null)
					{
						// Refreshes the grid so it shows the reloaded list.
						grid.Refresh(true);
					}
				}
			}

			return poResult;
		}
		#endregion


        /// <summary>
        /// Checks whether the result code of any deleted grid row
        /// is still used by any case inspection
        /// </summary>
        /// <returns>
        ///		1) Success if no error.
        ///		2) Failure otherwise.
        /// </returns>
        public Result OnInspectionResultDelete()
        {
            Result poResult = Result.Success;

            GridState gsInspResult = (GridState)GetControlValueContaining("gInspResult");

            if (gsInspResult == null || gsInspResult.DeletedKeys.Count == 0)
            {
                // A missing grid or an empty set of deleted keys yields a fatal error, which
                // DeleteGridRows treats as a blocked delete with no message.
                return new Result(100L, ResultSeverity.FatalError, "Could not find grid or grids deleted keys in control list");
            }

            foreach (object oIRKey in gsInspResult.DeletedKeys)
            {
                string strIRKey = (string)oIRKey;

                // Empty and single-space keys are not looked up.
                if (strIRKey != null && strIRKey.Length > 0 && strIRKey.CompareTo(" ") != 0)
                {
                    IInspectionCollection inspCollectionCase =
                        (IInspectionCollection)this.NewComponent("Welririx.CDR.CodeEnforcement.InspectionCollection");

                    if (inspCollectionCase != null)
                    {

                        DBOperativeCollection filter1 = new DBOperativeCollection();
                        DBOperativeCollection filter6 = new DBOperativeCollection();

                        if (filter1 != null && filter6 != null)
                        {
                            filter1.Add(new IDOperative("CDR.CodeEnforcement", "CASEINSP"));
                            // Single quotes in the key are doubled so the value stays inside the
                            // quoted literal; e.g. O'K becomes O''K.
                            filter6.Add(new IDOpFreeForm(" CASEINSP.RESULT = '" + strIRKey.Replace("'", "''") + "'"));

                            poResult = inspCollectionCase.Load(filter1, filter6);
                        }
                    }
                }

                // A key still in use, or a failed load, ends the loop so that DeleteGridRows sees
                // that result.
                if (!poResult.IsNoDataFound)
                {
                    break;
                }
            }

            return poResult;
        }

	}

}
