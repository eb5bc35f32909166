using System;
using System.ComponentModel;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Search;

namespace Welririx.CDR.CodeEnforcement
{
/// <summary>
/// Summary description for CaseInspLogGridApplet.
/// </summary>
public class CaseInspLogGridApplet : ContainedVisualApplet
{
	//#########################################################################
	//# All member variables
	//#########################################################################
	
	private const string m_CaseInsp = "Inspection";
	private const int    m_nActionAdd   = 1;
	private const int    m_nActionUpd   = 2;
	private const string m_GridNames    = "GridNames";
	private const string m_Log = "Log";
	/// <summary>
	/// Session flag set to true by OnLogAdd and to false by OnLogChange. OnClickSaveEventLog reads
	/// it to choose between AddLog and UpdateLog.
	/// </summary>
	private const string m_STATE_IsAddNotUpdate = "IsAddNotUpdate";
	/// <summary>
	/// Client IDs of this applet's grids. They are saved in session state between requests and
	/// searched by suffix in GetGridID.
	/// </summary>
	private System.Collections.ArrayList m_GridNamesList;
  //#########################################################################
	//# BEGIN: framework overrides
	//#########################################################################
	
	#region My Methods
	
	/// <summary>
	/// This method allows the developer to set the URL of the user 
	/// control. This URL will be used when the control is loaded.  
	/// </summary>
	protected override string PageUrl {
		get {
			return PagePath + "/CaseInspLogGrid.ascx"; 
		}
	}
	
	protected string SessionPopupSource {
		// Keyed by instance so concurrent applet instances keep separate popup sources.
		get { return this.VContext.InstanceId + "_SOURCE"; }
    }
    /// <summary>
	/// Called when applet is initialized.
	/// </summary>
	/// <remarks>All default initialization of the components should be done 
	/// here.</remarks>	
	protected override Result SetDefaultValues()
	{
		Result result = base.SetDefaultValues();
		if (result.IsSuccess)
		{
			//Create a grid names list
			m_GridNamesList = new System.Collections.ArrayList();
			
			
			//Add any components that need to be available to the applet's SELF
			// component list.
			IInspection app = (IInspection)CompList.GetByID(m_CaseInsp);
			// An Inspection component already in the list is reused. A new one is created only
			// when none exists, and it is added only if creation returned an object.
			if (app == null)
			{
				app = (IInspection)NewComponent
					("Welririx.CDR.CodeEnforcement.Inspection", CurrentUser);
				if (app != null)
				{
					CompList.Add(app, m_CaseInsp);
				}
			}			
			// The Log component is always added. It holds the single event log being added or
			// edited in the modal window.
			CompList.Add("Welririx.CDR.CodeEnforcement.Log",m_Log);
		}
		return result;
	}
	
	/// <summary>
	/// Removes state values used by this class.
	/// </summary>
	protected override void CleanUpStateSettings() 
	{
		base.CleanUpStateSettings();
		this.ClearStateValue(m_GridNames);
		// The save-mode flag is cleared together with the grid list, so the next use starts
		// without a mode.
		this.ClearStateValue(m_STATE_IsAddNotUpdate);
	}
	
	
	/// <summary>
	/// Retrieve state values used by this class.
	/// </summary>
	/// <returns>Returns a Welririx.Core.Result object.</returns>
	protected override Result RetrieveStateSettings() 
	{
		Result result = base.RetrieveStateSettings();
		m_GridNamesList = (System.Collections.ArrayList)this.GetStateValue(m_GridNames);
		return result;
	}
	
	
	/// <summary>
	/// Saves state values used by this class.
	/// </summary>
	protected override void SaveStateSettings(bool final) 
	{
		base.SaveStateSettings(final);
		this.SaveStateValue(m_GridNames, m_GridNamesList);
	}
	
	
	/// <summary>
	/// Called when the applet is initialized to view existing data.
	/// </summary>
	/// <param name="key">Key of the parent component to be initialized.</param>
	/// <returns>Returns a Result object.</returns>
	public override Result InitView(object key) 
	{
		Result result = Result.Success;
		result = base.InitView(key);
		// Only an int key above 1 loads the inspection; otherwise the component is left as it is.
		if ((result.IsSuccess) && (key != null) && (key is int) && 
				((int)key > 1))
		{
			//Load the inspection data
			IInspection app = (IInspection)CompList.GetByID(m_CaseInsp);
			app.CaseInspectionKey = (int)key;
			result = app.LoadByKey();
		}
		return result;
	}


  /// <summary>
	/// Called when the applet is initialized to view existing data in the
	/// collapsible panel mode.
	/// </summary>
	/// <param name="key">Key of the parent component to be initialized.</param>
	/// <param name="ucc">UserControlContainer used to display the user interface.
	/// </param>
	/// <returns>Returns a Result object.</returns>
	public override Result InitViewEx(object key, UserControlContainer ucc)
	{
		Welririx.Core.Result result = Welririx.Core.Result.Success;
		// The inspection is loaded before base.InitViewEx so the user interface is built over
		// loaded data. If the load fails, the interface is not initialized and the failure is
		// returned.
		if ((key != null) && (key is int) && ((int)key > 1))
		{
			//Load the inspection data
			IInspection app = (IInspection)CompList.GetByID(m_CaseInsp);
			app.CaseInspectionKey = (int)key;
			result = app.LoadByKey();
		}
		//Load the user interface
		if (result.IsSuccess)
		{
			result = base.InitViewEx(key, ucc);
		}

		return result;
	} 
	/// <summary>
	/// Called when the page is loaded for the first time for this applet.
	/// </summary>
	/// <remarks>The existing key must be used to load data into the form.  
	/// This method is called before the control is loaded and AppletID 
	/// is refreshed with a new ID.  In this instance, <b>PrimaryKey</b> 
	/// is the old ID.</remarks>
	protected override Result InitialLoad() 
	{
		Result result = base.InitialLoad();
			
		string nAppletID = ParentDelegate.AppletID;
		Grid gridEventLog =  (Grid)FindControl("gEventLog");

		if (gridEventLog != null)
		{
			// Access rights are applied only when the event log grid is found, and their result is
			// added to the base result.
			result += SetAccessIdsFromInspType();

			if ((m_GridNamesList != null) && (gridEventLog.ClientID.Length > 0))
				m_GridNamesList.Add(gridEventLog.ClientID.ToString());
		}
         
		return result;
	}

	/// <summary>
	/// Called when validation is required.  Custom validation for the current
	/// user control must be done in this method.
	/// </summary>
	/// <returns>Returns a Welririx.Core.Result</returns>
	public override Result OnValidate() 
	{
		Result result = Result.Success;
		result = base.OnValidate();
		return result;
	}

	/// <summary>
	/// Called when a event to be saved in Detail Event Log window in Add/Update of Event Log of the Inspection.
	/// </summary>
	/// <param name="obj">Any parameters that need to be passed.</param>
	/// <returns>Returns a Result object.</returns>
	public Result OnClickSaveEventLog(params object[] obj)
	{
		
		Result result = Result.Success;
		// Nothing is saved unless every page control passes validation.
		if (this.ValidatePageControls()) 
		{	
			ILog eventlog = (ILog)CompList.GetByID(m_Log);
			if (eventlog != null) 
			{
				IInspection app = (IInspection)CompList.GetByID(m_CaseInsp);
				// The save mode comes from the flag stored when the window was opened. Without
				// that flag, no add or update is attempted.
				if ((app != null) && (this.GetStateValue(m_STATE_IsAddNotUpdate) != null)) 
				{
					bool bIsAddNotUpdate = (bool)this.GetStateValue(m_STATE_IsAddNotUpdate);
					if (!bIsAddNotUpdate)//Update
					{
						result += UpdateEventLog(eventlog,app);	
					}	
					else//Add
					{
						result += AddEventLog(eventlog,app);	
					}
				}
				if (result.IsSuccess)
				{
					// The flag is cleared and the window closed only on success. A failed save
					// keeps the window open in the same mode for another try.
					this.ClearStateValue(m_STATE_IsAddNotUpdate);
					// The name matches UpdateEventLogGrid in this class, which reloads the
					// inspection and refreshes the grid.
					CloseModalView("UpdateEventLogGrid");
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Refresh Log Grid after Logs is Added/Changed/Deleted
	/// </summary>
	/// <param name="obj">Any parameters that need to be passed.</param>
	/// <returns>Returns a Result object.</returns>
	public Result UpdateEventLogGrid(params object[] obj)
	{
		Result result = Result.Success;
		IInspection app = (IInspection)CompList.GetByID(m_CaseInsp);
		if (app != null) 
		{
			// The grid is refreshed only after the inspection reloads successfully.
			result += app.LoadByKey();
			if (result.IsSuccess)
			{
				GridState gridEventLog = (GridState)this.GetControlValueContaining("gEventLog");
				if (gridEventLog != null)
				{
					result += gridEventLog.Refresh(true);
				}
			}

		}
		return result;
	}
	/// <summary>
	/// Add Event Log data to the Event Log component.
	/// </summary>
	/// <param name="eventlog">An instance of the Event Log component.</param>
	/// <param name="app">An instance of the App component.</param>
	/// <returns>Returns a Welririx.Core.Result object.</returns>
	public Result AddEventLog(ILog eventlog, IInspection app)
	{
		Result result = Result.Success;
		// The new log is tied to the current inspection and its case before it is stored.
		eventlog.Inspection.CaseInspectionKey = app.CaseInspectionKey;
		eventlog.Case.CaseKey = app.Case.CaseKey;
		result += eventlog.AddLog();
		return result;
	}

	/// <summary>
	/// Modifies Event Log detail.
	/// </summary>
	/// <param name="eventlog">An instance of the Event Log component.</param>
	/// <param name="app">An instance of the APp component.</param>
	/// <returns>Returns a Welririx.Core.Result object.</returns>
	public Result UpdateEventLog(ILog eventlog, IInspection app)
	{
		Result result = Result.Success;
		// The log component already holds the record loaded by OnLogChange, so no keys are set
		// here.
		result += eventlog.UpdateLog();
		return result;
	}

	/// <summary>
	/// Applet method to close Event Log Popup with Validation.
	/// </summary>
	/// <returns>Returns a Welririx.Core.Result object.</returns>
	public Result OnCloseLogGrid()
	{
		Result result = Result.Success;
		result = this.CloseModalView(false, false);
		return result;
	}

	/// <summary>
	/// Applet method to Add 
	/// </summary>
	/// <returns>Returns a Welririx.Core.Result object.</returns>
	public Result OnLogAdd()
	{
		Result result = Result.Success;
		ILog eventlog = (ILog)CompList.GetByID(m_Log);
		if (eventlog != null) 
		{
			// Cleared so fields from a previously opened log do not prefill the new one. The add
			// flag is stored before the window opens because the save runs in a later request.
			result += eventlog.Clear();
			SaveStateValue(m_STATE_IsAddNotUpdate,true);
			result += this.OpenModalWindow(PagePath + "/CaseInspLogGridUpdate.aspx", 620, 436, m_Log);
		}
		return result;
	}

    /// <summary>
	/// Applet method to Modify an existing log.
	/// </summary>
	/// <param name="obj">Any parameters that need to be passed.</param>
	/// <returns>Returns a Welririx.Core.Result object.</returns>
	public Result OnLogChange(params object[] obj)
	{
		Result result = Result.Success;
		if (obj != null) 
		{
			ILog eventlog = (ILog)CompList.GetByID(m_Log);
			if (eventlog != null) 
			{
				result += eventlog.Clear();
				if (result.IsSuccess)
				{
					GridState gridEventLog = (GridState)this.GetControlValueContaining("gEventLog");
					// obj[0] must be a boxed int log key, since any other type throws
					// InvalidCastException. The window opens only if Clear and LoadByKey both
					// succeed.
					eventlog.CaseEventLogKey = (int)obj[0];
					result += eventlog.LoadByKey();
				}
				if (result.IsSuccess)
				{
					SaveStateValue(m_STATE_IsAddNotUpdate,false);
					result += this.OpenModalWindow(PagePath + "/CaseInspLogGridUpdate.aspx" , 620, 436, m_Log);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Applet method to delete the event log.
	/// </summary>
	/// <returns>Returns a Welririx.Core.Result object.</returns>
	public Result OnLogDelete()
	{
		Result result = Result.Success;
		// A separate Log component is created, so the one in the component list used by the edit
		// window is not touched.
		ILog eventlog = (ILog)NewComponent("Welririx.CDR.CodeEnforcement.Log");
		string sGridName = this.GetGridID("gEventLog");
		if(sGridName != null)
		{
			object objGridState = GetControlValue(sGridName);
			if(objGridState is GridState)
			{
				System.Collections.ArrayList DeletedKeys = ((GridState)objGridState).DeletedKeys;
				// Only a single deleted row is handled. With zero or several deleted keys nothing
				// is removed, but the grid is still refreshed below.
				if(DeletedKeys.Count == 1)
				{
					String DKey = DeletedKeys[0].ToString();
					try
					{
						// The key is parsed from its string form. A non-numeric key becomes error
						// 1004 carrying the exception text, and the delete is skipped.
						eventlog.CaseEventLogKey = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(DKey);
					}
					catch(Exception e)
					{
						result = new Result(1004, ResultSeverity.Error, e.ToString());
					}
					// Keys of 1 or less are neither loaded nor deleted. The record is loaded
					// before Delete is called.
					if (result.IsSuccess && eventlog.CaseEventLogKey > 1)
					{
						result = eventlog.LoadByKey();
						if(result.IsSuccess)
						{
							result = eventlog.Delete();
						}
					}
				}
				//Refresh Log grid
				IInspection app = (IInspection)CompList.GetByID(m_CaseInsp);
				// This refresh runs whether or not a row was deleted, so the grid shows the stored
				// state again.
				if (app != null && app.CaseInspectionKey > 1)
				{
					app.LoadByKey();
					GridState gridEventLog = (GridState)this.GetControlValue(sGridName);
					if (gridEventLog != null)
					{
						gridEventLog.Refresh(true);
					}
				}
			}

		}
		return result;
	}

	/// <summary>
	/// Set the EmployeeID of the selected employee from Employee Popup Window
	/// </summary>
	/// <returns>Returns a Welririx.Core.Result object.</returns>    
	public Result EmployeePopupClosed(params object[] info)
	{
		Result result = Result.Success;
		// Runs in the request after the employee popup closes. The target control ID comes from
		// the session entry written by OnEmployeePopup.
		if (info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null)
		{
			string sPopupSource = VContext.Session[SessionPopupSource].ToString();
			// Removed before the selection is checked, so a cancelled popup does not leave the
			// entry behind.
			VContext.Session.Remove(SessionPopupSource);

			GridState grdState = info[0] as GridState;

			if (grdState.SelectedKey != null)
			{
				result = SetControlValue(sPopupSource, Converter.CastToString(grdState.SelectedKey));
			}
		}
		return result;
	}

	/// <summary>
	/// Applet method to Popup Employee Id Screen..
	/// </summary>
	/// <returns>Returns a Welririx.Core.Result object.</returns>
	public Result OnEmployeePopup()
	{
		Result result = Result.Success;
		// Records which control opened the popup so EmployeePopupClosed can write the selected key
		// back into it.
		VContext.Session[SessionPopupSource] = VContext.SourceID;
		result += CallChildApplet("Welririx.Resources.EmployeePopupIDApplet", 
			new EventDelegate(EmployeePopupClosed), new object[] {false});
		return result;
	}	
	private string GetGridCellData(string sBind, string sGridName, int nActionFlag)
	{
		string sExtValue = "";
		string sGridIDName = "";
		if (sGridName != null && sGridName.Length > 0)
		{
			sGridIDName = GetGridID(sGridName);
			if (sGridIDName != null)
			{
				Welririx.UI.Web.Controls.GridState gridItems = GetControlValue(sGridIDName) as Welririx.UI.Web.Controls.GridState;
				if(gridItems != null)
				{
					Welririx.UI.Web.Controls.GridState.GridRowCollection AddOrChgRows = null;

					//Get only the added rows (nActionFlag =1), or only the changed rows (nActionFlag =2)
					//====================================================================================
					if(nActionFlag == m_nActionAdd)
						AddOrChgRows = gridItems.AddedRows;
					else
						AddOrChgRows = gridItems.UpdatedRows;

					// Exactly one added or updated row is required; otherwise an empty string is
					// returned. The break leaves only the cell loop, which is enough because there
					// is a single row.
					if(AddOrChgRows.Count == 1)
					{
						Welririx.UI.Web.Controls.GridState.GridCell gridCell;
						string sCurrentBind;
						foreach (Welririx.UI.Web.Controls.GridState.GridRow gridRow in AddOrChgRows)
						{
							foreach (Welririx.UI.Web.Controls.GridState.GridCell gridDataCell in gridRow.Cells)
							{
								gridCell = gridDataCell;
								// Columns without an ID are skipped. The value comes from the
								// first column whose Bind compares equal to sBind.
								if (gridCell.Column.ID != null)
								{
									sCurrentBind = gridCell.Column.Bind;
									if(sCurrentBind.CompareTo(sBind) == 0)
									{
										sExtValue = gridCell.Value.ToString();
										break;
									}
								}
							}
						}
					}
				}
			}
		}
		return sExtValue;
	}	

	private string GetGridID(string sGridID)
	{
		string sGridName = "";
		foreach (object i in m_GridNamesList)
		{
			string sGridItem = (string)i;
			// Stored IDs are client IDs with container prefixes, so the short name is matched as a
			// suffix. The first match wins, and no match yields an empty string.
			if (sGridItem.EndsWith(sGridID))
			{
				sGridName = sGridItem;
				break;
			}
		}
		return sGridName;
	}		


	private Welririx.Core.Result SetAccessIdsFromInspType()
	{	
		Welririx.Core.Result res = Welririx.Core.Result.Success;
		// Cast to object so the null test is a plain reference comparison, not any operator
		// defined on the delegate's type.
		if ((object)ParentDelegate != null)
		{
			//Get AccessType from the Parent (Inspection Viewer for Residentail,General)
			//==========================================================================
			string sBaseAccPath = (string)GetDelegateProperty(ParentDelegate, "BaseAccessPath");
			string sAccType = (string)GetDelegateProperty(ParentDelegate, "AccessType");
			string sBaseResultPath = "";

			// Both parent properties must be present; otherwise the grid's permissions and
			// visibility are left as they are.
			if(sBaseAccPath != null && sAccType != null)
			{
				bool bAllowAdd, bAllowUpd, bAllowDel, bCanView;
				// Every right starts as false, so without the Inspection component the grid cannot
				// add, edit or delete and is hidden.
				bAllowAdd=bAllowUpd=bAllowDel=bCanView = false;

				//Get Result Tab's Base AccessID (Record Result Tab)
				//==================================================
				switch(sAccType)
				{
					// An AccessType other than these two leaves the result path empty, so the
					// second path passed to HaveAccRight is only the action and status suffix.
					case "InspectionViewer":
						sBaseResultPath = "CDR/Code Enforcement/Status Codes/Inspection/View Inspection/View Log/View Log/";
						break;
					case "RecordResult":	
						sBaseResultPath = "CDR/Code Enforcement/Status Codes/Inspection/Record Inspection Results/View Log/View Log/";
						break;
				}//Switch

				IInspection app = (IInspection)CompList.GetByID(m_CaseInsp);
				// Each right is checked against two paths, and the second ends in the case status
				// code, so rights vary with case status. For RecordResult and status code C, the
				// add check uses ".../Record Inspection Results/View Log/View Log/Add/Status/C".
				if (app != null)
				{
					//Set Grid's Add,Update and Delete Permissions
					//============================================
					bAllowAdd = CurrentUser.HaveAccRight(sBaseAccPath + "View Log/View Log/Add"     , sBaseResultPath + "Add/Status/"  + app.Case.CaseInfoStatus.Code);
					bAllowUpd = CurrentUser.HaveAccRight(sBaseAccPath + "View Log/View Log/Update"  , sBaseResultPath + "Update/Status/"  + app.Case.CaseInfoStatus.Code);
					bAllowDel = CurrentUser.HaveAccRight(sBaseAccPath + "View Log/View Log/Delete"  , sBaseResultPath + "Delete/Status/"  + app.Case.CaseInfoStatus.Code);
					bCanView  = CurrentUser.HaveAccRight(sBaseAccPath + "View Log/View Log/View Log", sBaseResultPath + "View/Status/"    + app.Case.CaseInfoStatus.Code);
				}//Insp Comp

				//Try to access the Grid From Find Control
				//========================================
				Grid Grd1 = (Grid)this.FindControl(GetDecoratedName("gEventLog"));
				// When the grid control is reachable, its flags are set directly and its own ID is
				// shown or hidden. Otherwise the flags go to its GridState, and the wrapper with
				// the _Outer suffix is shown or hidden.
				if (Grd1 != null)
				{
					Grd1.CanAdd   = bAllowAdd;
					Grd1.CanEdit  = bAllowUpd;
					Grd1.CanDelete = bAllowDel;

					//The PT control's visibility is controlled here
					res += ShowControl(GetDecoratedName("gEventLog"), bCanView);
				}
				else
				{
					//If not able to access, then Get It using GetControlValContaining
					//================================================================
					GridState grdGetStat = this.GetControlValContaining<GridState> (GetDecoratedName("gEventLog"));

					if(grdGetStat != null)
					{	
						grdGetStat.CanAdd   = bAllowAdd;
						grdGetStat.CanEdit  = bAllowUpd;
						grdGetStat.CanDelete = bAllowDel;

						//The PT control's visibility is controlled here
						res += ShowControl(GetDecoratedName("gEventLog") + "_Outer", bCanView);
					}
				}
			}//Base Null
		}//Parent Null
		return res;
	}
	#endregion My Methods

	/// <summary>
	/// Performs initialization at the primary record level.  
	/// </summary>
	/// <remarks>
	/// This method is called once per record, after PrimaryKey is 
	/// set.  Methods overriding should be placed here.</remarks>
	protected override Result LoadPrimaryComponent()
	{
		Result result = Result.Success;
		IInspection app = (IInspection)CompList.GetByID(m_CaseInsp);
		if (app != null) 
		{
			app.Clear();
			// PrimaryKey must be a boxed int here. Clear runs first so no values from the previous
			// record remain.
			app.CaseInspectionKey = (int)PrimaryKey;
			result = app.LoadByKey();

			//Load All children event log component list
			//==========================================
			GridState gridEventLog = (GridState)this.GetControlValueContaining("gEventLog");
			// The grid is refreshed even when the load failed. Access rights are applied only
			// after a successful load.
			if (gridEventLog != null)
				gridEventLog.Refresh(true);
			
		}
		if (result.IsSuccess)
			result = SetAccessIdsFromInspType();
			
         return result;
	}
}
}
