namespace Welririx.CDR.CodeEnforcement {
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using System.Collections;
	using System.Web.UI;

	/// <summary>
	/// Summary description for CaseInspCodeViolationGridApplet.
	/// </summary>
	public class CaseInspCodeViolationGridApplet : ContainedVisualApplet {
		
		// This string is used to access the component in all methods
		private const string m_CaseInsp = "Inspection";
		/// <summary>
		/// Action flags for GetGridCellData: 1 reads the grid's added rows, and any other value
		/// reads its updated rows.
		/// </summary>
		private const int m_nActionAdd = 1;
		private const int m_nActionUpd = 2;
		private const string m_GridNames = "GridNames";
		/// <summary>
		/// Client IDs of this applet's grids, filled in InitialLoad and InitViewEx. They are kept
		/// across requests through session state under the GridNames key.
		/// </summary>
		private ArrayList m_GridNamesList = null;

		public struct ResultCodesApplet 
		{
			/// <summary>
			/// Result code used when the Inspection component is missing from the component list.
			/// </summary>
			public static long NULLCodeViolation;
		}
		
		#region Applet Setup

		// this is the url for the ascx for your applet
		protected override string PageUrl 
		{
			get 
			{
				return PagePath + "/CaseInspCodeViolationGrid.ascx";
			}
		}

		// Session Variable
		protected string SessionPopupSource 
		{
			get 
			{
				// Keyed by applet instance so several instances on one page keep separate popup
				// sources.
				return VContext.InstanceId + "_SOURCE";
			}
		}

		// array of all the key component IDs used in the component list
		// managed by the applet                                        
		protected override Result SetDefaultValues() 
		{
			Result res = base.SetDefaultValues();
			// Created before the base result is checked, so the list exists even when base setup
			// fails. RetrieveStateSettings later replaces it with the session copy.
			m_GridNamesList = new ArrayList();

			if (res.IsSuccess) 
			{
				CompList.Add("Welririx.CDR.CodeEnforcement.Inspection", m_CaseInsp);
			}

			return res;
		}

		// Method for cleaning the state of the applet
		protected override void CleanUpStateSettings() 
		{
			base.CleanUpStateSettings();

			// clear out all the values stored in the session
			ClearStateValue(m_GridNames);
		}

		// method for restting the state of the applet
		protected override Result RetrieveStateSettings() 
		{
			Result res = base.RetrieveStateSettings();

			// retreive all the values stored in the session
			m_GridNamesList = (ArrayList)GetStateValue(m_GridNames);

			return res;
		}

		// method for saving the state of the applet
		protected override void SaveStateSettings(bool final) 
		{
			base.SaveStateSettings(final);

			// store all the values in the session
			SaveStateValue(m_GridNames, m_GridNamesList);
		}

		#endregion

		// Called when a search is performed. Determines what initial 
		// values are to be displayed in the applet.
		public override Result InitView(object key) 
		{
			Result res = Result.Success;

			// Call the base InitView implementation
			res = base.InitView(key);

			// Only an int key above 1 loads the inspection. Null, other types, 0, 1 and negative
			// keys leave the component untouched.
			if (res.IsSuccess && key != null && key is int && (int)key > 1) {
				// Need to load common component for violation history grid
				IInspection compInsp = (IInspection)CompList.GetByID(m_CaseInsp);
				// Cleared first so values from a previously viewed inspection do not carry into
				// the new load.
				compInsp.Clear();
				compInsp.InspectionCodeViolations.Inspection = (int)key;
				compInsp.CaseInspectionKey = (int)key;
				res = compInsp.LoadByKey();
			}

			return res;
		}

		public override Result InitViewEx(object key, UserControlContainer ucc) {
			Result res = Result.Success;

			// Call the base InitView implementation
			res = base.InitViewEx(key, ucc);
			
			if (res.IsSuccess) {
				// Only the container's children and grandchildren are searched, so a grid nested
				// deeper is not recorded.
				if(ucc.Controls.Count > 0) {
					foreach(Control ctrlChild in ucc.Controls) {
						foreach(Control ctrl in ctrlChild.Controls) {
							if(ctrl != null) {
								Grid grdTemp = ctrl as Grid;
								if(grdTemp != null && m_GridNamesList != null && grdTemp.ClientID.Length > 0) {
									this.m_GridNamesList.Add(grdTemp.ClientID.ToString());
								}
							}
						}
					}
				}


				// Same key rule as InitView, but this path sets only CaseInspectionKey before
				// loading.
				if (key != null && key is int && (int)key > 1) {
					// Need to load common component for violation history grid
					IInspection compInsp1 = (IInspection)CompList.GetByID(m_CaseInsp);
					compInsp1.Clear();
					compInsp1.CaseInspectionKey = (int)key;
					res = compInsp1.LoadByKey();

				}
			}

			return res;
		}


		// Initial loading of the applet by the framework.
		protected override Result InitialLoad() {
			Result res = base.InitialLoad();
			
			//application ID
			string appID = ParentDelegate.AppletID;

			Grid grd = (Grid)FindControl("gInspCodeViolations");
			if(grd != null) {
				// The applet ID is matched by case-insensitive substring. If neither name appears,
				// the grid keeps the access IDs it already had.
				if(appID.ToUpper().IndexOf("CASEINSPECTIONRECORDRESULT") != -1) {
					grd.AddAccessID = 1392;
					grd.EditAccessID = 1393;
					grd.DeleteAccessID = 1394;
					grd.ViewAccessID = 1395;
				}
				else if(appID.ToUpper().IndexOf("CASEINSPECTIONVIEWER") != -1) {
					grd.AddAccessID = 1416;
					grd.EditAccessID = 1417;
					grd.DeleteAccessID = 1418;
					grd.ViewAccessID = 1419;
				}
				if(m_GridNamesList != null && grd.ClientID.Length > 0) {
					this.m_GridNamesList.Add(grd.ClientID.ToString());
				}
			}
			return res;
		}


		// Result OnValidate()
		// Validates data entered in the applet.
		public override Result OnValidate() 
		{
			Result res = Result.Success;

			// Call the base OnValidate implementation
			res = base.OnValidate();

			return res;
		}

		public Result OnCaseCVTypePopup() 
		{
			Result lRes = Result.Success;

			IInspection compInsp = (IInspection)CompList.GetByID(m_CaseInsp);
			// The source control ID is cached in session because PopupClosed runs in a later
			// request and needs it to know which control receives the selection.
			if (compInsp != null) {
				// cache the source controld id
				VContext.Session[SessionPopupSource] = VContext.SourceID;

				// The child receives true, the literal "Case" and the case type key of the loaded
				// inspection's case.
				lRes = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseCodeViolationTypePopupApplet", new EventDelegate(PopupClosed), new object[] {true, "Case", compInsp.Case.CaseType.CaseTypeKey});
			}
			else {
				OpenMessageBox("Unable to load Inspection component.");
			}

			return lRes;
		}

		public Result PopupClosed(params object[] info) {
			if (info != null && info.Length > 0 && info[0] is GridState) {
				// make sure we have a valid source control key
				if (VContext.Session[SessionPopupSource] != null) {
					string source = (string)VContext.Session[SessionPopupSource];
					// The cached source is removed before the selection is checked, so a popup
					// closed without a selection still clears it.
					VContext.Session.Remove(SessionPopupSource);

					GridState state = info[0] as GridState;

					if (state.SelectedKey != null) {
						return SetControlValue(source, Converter.CastToString(state.SelectedKey));
					}
				}
			}
			return Result.Success;
		}

		public Result ReloadCodeViolGrid(params object[] keys) {
			Result res = Result.Success;
			// The grid state is looked up under the decorated name. With no state, nothing is
			// refreshed and success is returned.
			GridState state = GetControlValue(GetDecoratedName("gInspCodeViolations")) as GridState;
			if (state != null)
				res = RefreshGrids(state);

			return res;
		}

		//Grid Refresh
		private Result RefreshGrids(GridState grdCodeViolationsState) {
			Result lresult = Result.Success;
			lresult = lresult + RefreshComplist();

			if (lresult.IsSuccess) {
				// The grid is refreshed only after the component reloaded successfully, so it
				// reads current data.
				lresult = lresult + grdCodeViolationsState.Refresh(true);
			}
			return lresult;
		}


		private Result RefreshComplist() {
			Result lresult = Result.Success;
			IInspection compInsp = (IInspection)CompList.GetByID(m_CaseInsp);
			if (compInsp != null) {
				// The key is captured before Clear and set again afterwards so LoadByKey reloads
				// the same inspection. Keys of 1 or less skip the reload.
				if(compInsp.CaseInspectionKey > 1) {
					int lInspKey = compInsp.CaseInspectionKey;
					lresult = lresult + compInsp.Clear();
					if(lresult.IsSuccess) {
						compInsp.CaseInspectionKey = lInspKey;
						lresult = lresult + compInsp.LoadByKey();
					}
				}
			}
			else {
				lresult = lresult + new Result(ResultCodesApplet.NULLCodeViolation, ResultSeverity.Error, "Unable to retrive Code Violation object from the complist in RefreshComplist()");
			}
			return lresult;
		}

		/// <summary>
		/// Function used to retrieve the value being entered for the aspect name defined
		/// passed in as a parameter from the grid specified.  
		/// </summary>
		/// <param name="sBind">The aspect name whose value is required. This must match one of the "Bind" propety for one of the columns in the grid object.</param>
		/// <param name="sGridName">The name of one of the two grids in this applet.</param>
		/// <param name="nActionFlag">Flag telling the grid whether the action is ADD or UPDATE</param>
		/// <returns>Returns the value inputted by the user otherwise returns an empty string.</returns>
		private string GetGridCellData(string sBind, string sGridName, int nActionFlag) {
			// An empty string is returned when the grid name is empty, the grid state is missing,
			// or there is not exactly one added or updated row.
			string sRetStr = "";

			string sGridID = "";
			if(sGridName != null && sGridName.Length > 0) {
				sGridID = GetGridID(sGridName);
				if(sGridID != null) {
					GridState grdState = GetControlValue(sGridID) as GridState;
					if(grdState != null) {
						GridState.GridRowCollection gridRows = null;
						//Determine if we are working with added or updated rows.
						if(nActionFlag == m_nActionAdd) {
							gridRows = grdState.AddedRows;
						}
						else {
							gridRows = grdState.UpdatedRows;
						}

						// should only be one row, since we are adding or updating only one at a time.
						if(gridRows.Count == 1) {
							// get the cells containing the information required.
							foreach(GridState.GridCell cell in gridRows[0].Cells) {
								// Columns without an ID are skipped. The first column whose Bind
								// compares equal to sBind supplies the value.
								if(cell.Column.ID != null && cell.Column.Bind.CompareTo(sBind) == 0) {
									sRetStr = cell.Value.ToString();
									break;
								}
							}
						}
					}
				}
			}
			return sRetStr;
		}


		private string GetGridID(string sGridID) {
			string rtnStr = "";
			foreach(object o in m_GridNamesList) {
				rtnStr = (string)o;
				// Stored IDs are client IDs carrying naming-container prefixes, so the short
				// control name is matched as a suffix.
				if(rtnStr.EndsWith(sGridID))
					break;
			}
			return rtnStr;
		}

	}
}
