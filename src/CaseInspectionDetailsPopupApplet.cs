/*
 * Runs a modal popup that lists inspection detail types for a case inspection and returns the
 * chosen one to the caller. SetDefaultValues registers a detail type component under m_DETAIL.
 * InitView(object) stores the inspection as "Inspection" and copies its inspection type key onto
 * that component before opening the window. InitialLoad queries the detail types and binds them to
 * the grid, optionally re-querying without entries the user cannot use, then disables Select until
 * OnRowSelected sees a selection. OnGridSelected closes the popup with the namespace, class name
 * and key of the chosen row, and CleanUpStateSettings clears the two state flags.
 */
using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	/// Summary description for CaseInspectionDetailsPopup
	/// </summary>
	public class CaseInspectionDetailsPopupApplet : Welririx.UI.Web.ChildVisualApplet
	{
		private const string POPUPTITLE = "Inspection Detail Types";
		private const string m_DETAIL = "InspectionDetailType";
		private const string InspectionDetailTypeMoniker = "Welririx.CDR.CodeEnforcement.InspectionDetailType";
		private const string NavigationBarID = "PageNavBar";
		private const string NavigationBarSelectButtonID = "NavBarSelectButton";
		private const string InspectionDetailTypeGridID = "InspectionDetailTypeGrid";

		/// <summary>
		/// Constructor
		/// </summary>
		public CaseInspectionDetailsPopupApplet()
		{
		}

		//------------------------------------------------------------------------------
		protected override string PageUrl
		{
			get
			{
				return PagePath + "/CaseInspectionDetailsPopup.aspx";
			}
		}

		//------------------------------------------------------------------------------
		// indicate whether the results are restricted to the user's access items
		protected bool RestrictResults
		{
			get
			{
				// A missing state value reads as false, so results are restricted only after true
				// has been stored.
				return ((GetStateValue("RestrictResults") != null) && (Boolean)GetStateValue("RestrictResults"));
			}
			set
			{
				SaveStateValue("RestrictResults", value);
			}
		}

		//------------------------------------------------------------------------------
		// indicate whether the Select button is disabled or not
		protected bool SelectBtnDisabled
		{
			get
			{
				// An unset value means the Select button is treated as enabled.
				if (GetStateValue("SelectBtnDisabled") == null) return false;
				return (Boolean)GetStateValue("SelectBtnDisabled");
			}
			set
			{
				SaveStateValue("SelectBtnDisabled", value);
			}
		}

		//------------------------------------------------------------------------------
		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();
			if (result.IsSuccess)
			{
				// Registered only when the base defaults succeed; InitView(object) and InitialLoad
				// both fetch this component by the m_DETAIL ID.
				CompList.Add(InspectionDetailTypeMoniker, m_DETAIL);
			}
			return result;
		}

		//------------------------------------------------------------------------------
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// Clearing both keys keeps a restriction or button state from one use of the popup
			// from carrying into the next.
			ClearStateValue("RestrictResults");
			ClearStateValue("SelectBtnDisabled");
		}

		//------------------------------------------------------------------------------
		public override Result InitView()
		{
			Result result = Result.Success;

			try
			{
				// If an exception is thrown it is shown in an error box, and the method still
				// returns Success because result is never reassigned.
				result = OpenModalWindow(PageUrl, 625, 296, POPUPTITLE);
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return result;
		}

		//------------------------------------------------------------------------------
		public override Result InitView(object oInsp)
		{
			Result result = Result.Success;
			try
			{
				// The casts of oInsp to IInspection and IInspectionBase throw for a wrong
				// argument, which the catch reports without opening the window.
				IInspectionDetailType iInspDetail = (IInspectionDetailType)CompList.GetByID(m_DETAIL);
				// add component for reuse later
				CompList.Add((IInspection)oInsp, "Inspection");

				// populate inspection type key explicitly on the passed in inspection detail type
				if (iInspDetail != null)
					((IInspectionTypeBase)iInspDetail.InspectionType).CaseInspTypeKey = ((IInspectionTypeBase)((IInspectionBase)oInsp).InspectionType).CaseInspTypeKey;

				// The window opens only after the inspection is stored, because
				// LoadInspectionDetailType reads it back as "Inspection" when results are
				// restricted.
				result = OpenModalWindow(PageUrl, 625, 296, POPUPTITLE);
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return result;
		}

		//------------------------------------------------------------------------------
		/// <summary>
		/// InitView method that allow caller to restrict to results based on access items
		/// </summary>
		/// <param name="oInsp">Inspection</param>
		/// <param name="restrictResults">Restrict results</param>
		/// <returns></returns>
		public Result InitView(object oInsp, bool restrictResults)
		{
			// Saved to state before delegating, so the flag is still there when InitialLoad
			// reaches LoadInspectionDetailType.
			RestrictResults = restrictResults;
			return InitView(oInsp);
		}

		//------------------------------------------------------------------------------
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result += base.InitialLoad();

			// get the inspection detail type and load the grid
			IInspectionDetailType inspectionDetailType = (IInspectionDetailType)CompList.GetByID(m_DETAIL);
			// Without a registered detail type the grid is not loaded, but Select is still
			// disabled below.
			if (inspectionDetailType != null)
				result += LoadInspectionDetailType(inspectionDetailType);

			// Disable the navigation bar Select button until we find out if we have a selected row
			if (result.IsSuccess)
			{
				// Select starts disabled because no row is selected on first load; OnRowSelected
				// enables it once a row is chosen.
				SelectBtnDisabled = true;
				result += Page.AddCommand(new CmdSetInternalButtonDisabled(NavigationBarSelectButtonID, true));
			}

			return result;
		}

		//------------------------------------------------------------------------------
		public Result OnRowSelected()
		{
			Result result = Result.Success;
			bool bSelectDisabled = false;

			GridState gs = (GridState)GetControlValueContaining(InspectionDetailTypeGridID);
			if (gs != null)
			{
				// Disabled exactly when no rows are selected; for example, one selected row gives
				// false and enables Select.
				bSelectDisabled = (gs.SelectedRows.Count > 0 ? false : true);
			}
			SelectBtnDisabled = bSelectDisabled;
			result += Page.AddCommand(new CmdSetInternalButtonDisabled(NavigationBarSelectButtonID, bSelectDisabled));
			return result;
		}

		//------------------------------------------------------------------------------
		public Result OnGridSelected()
		{
			// Defaults returned when nothing is selected: two empty strings and a key of 1.
			object[] returnValues = new object[3] { "", "", 1 };
			GridState gs = (GridState)GetControlValue(InspectionDetailTypeGridID);
			if (gs.SelectedRows.Count > 0)
			{
				string className = gs.SelectedRows[0].Cells["InspectionDetailType.ClassName"].Value.ToString();

				if (className.Length > 0)
				{
					// Splits on the last dot: "A.B.C" gives "A.B" as element 0 and "C" as element
					// 1.
					returnValues[0] = className.Substring(0, className.LastIndexOf("."));
					returnValues[1] = className.Substring(className.LastIndexOf(".") + 1);
				}
				// The selected key replaces the default of 1.
				returnValues[2] = gs.SelectedKey;
			}
			return CloseModalView(returnValues);
		}

		//------------------------------------------------------------------------------
		/// <summary>
		/// Load the Inspection Detail Types
		/// </summary>
		private Result LoadInspectionDetailType(IInspectionDetailType inspectionDetailType)
		{
			Result result = Result.Success;
			// The query runs against the default provider of the component's user.
			SqlBuilder sqlBuilder = new SqlBuilder(((IComponent)inspectionDetailType).UserInfo.UsersDefaultProvider);

			sqlBuilder.InitializeQuery();

			// Filter By Case Type if case type >1
			DBOperativeCollection _dbOpColl = new DBOperativeCollection();

			// A case type key above 1 limits rows to that case type; a key of 1 or less keeps rows
			// whose ClassName does not equal "null".
			if (((ICaseTypeBase)((IInspectionTypeBase)inspectionDetailType.InspectionType).CaseType).CaseTypeKey > 1)
				_dbOpColl.Add(new IDOperativeByCommonID("CDR.CodeEnforcement",
					"InspectionDetailType.InspectionType.CaseType",
					ComparisonOperator.Equals,
					((ICaseTypeBase)((IInspectionTypeBase)inspectionDetailType.InspectionType).CaseType).CaseTypeKey));
			else
				_dbOpColl.Add(new IDOperativeByCommonID("CDR.CodeEnforcement",
					"InspectionDetailType.ClassName",
					ComparisonOperator.NotEquals,
					"null"));

			if (_dbOpColl.Count > 0)
				sqlBuilder.SetAllWhereOperatives(_dbOpColl);

			// These tables are joined so the case type filter and the HandlerDisplayName column
			// can resolve.
			sqlBuilder.AddTableToQuery("CDR.CodeEnforcement", m_DETAIL);
			sqlBuilder.AddTableToQuery("CDR.CodeEnforcement", "InspectionDetailType.InspectionType.CaseType");
			sqlBuilder.AddTableToQuery("CDR.CodeEnforcement", "InspectionDetailType.AddOnConditionFormula");
			sqlBuilder.AddTableToQuery("CDR.CodeEnforcement", "InspectionDetailType.InspectionType.AddOnProcessState");

			sqlBuilder.AddSelectColumn("CDR.CodeEnforcement", "InspectionDetailType.InspectionDetailTypeKey");
			sqlBuilder.AddSelectColumn("CDR.CodeEnforcement", "InspectionDetailType.Description");
			sqlBuilder.AddSelectColumn("CDR.CodeEnforcement", "InspectionDetailType.AddOnConditionFormula.HandlerDisplayName");
			sqlBuilder.AddSelectColumn("CDR.CodeEnforcement", "InspectionDetailType.DisplayOrder");
			sqlBuilder.AddSelectColumn("CDR.CodeEnforcement", "InspectionDetailType.ClassName");
			// The restriction pass below reads the INSPDETAILTYPEKEY and ACCESSID columns from
			// this result.
			sqlBuilder.AddSelectColumn("CDR.CodeEnforcement", "InspectionDetailType.AccessItem");

			sqlBuilder.AddOrderBy("CDR.CodeEnforcement", "InspectionDetailType.Description");
			DataSetPager dataSetPager;
			result = sqlBuilder.ExecuteSql(out dataSetPager);

			#region Restrict Results to Users access Items
			bool deleteAccState = false;
			if (result.IsSuccess && RestrictResults)
			{
				System.Collections.ArrayList accessExclusion = new System.Collections.ArrayList();
				DataTablePager pager = dataSetPager.Tables[0];
				// Uses the inspection stored by InitView(object); its case status code is appended
				// to the status access path checked for each row.
				IInspection iInsp = (IInspection)CompList.GetByID("Inspection");
				foreach (System.Data.DataRow dr in pager.Rows)
				{
					int inspDetailTypeKey = Converter.CastToInt(dr["INSPDETAILTYPEKEY"]);
					int accPathKey = CurrentUser.GetProvider().GetInt(dr["ACCESSID"]);

					// NoRights rows are always excluded and FullRights rows are always kept; any
					// other access key is resolved to a path and checked.
					if (accPathKey != (int)AccessType.NoRights && accPathKey != (int)AccessType.FullRights)
					{
						string accPath = "";
						// If the access path cannot be looked up, the row is excluded.
						Result inlineResult = CurrentUser.GetAccPath(accPathKey, ref accPath);
						if (inlineResult.IsSuccess)
						{
							// Drops the last path segment, so "X/Y/Z" becomes "X/Y"; then
							// "/Delete" is appended and checked together with the case-status
							// right.
							int _lastIndex = accPath.LastIndexOf("/");
							accPath = accPath.Remove(_lastIndex, accPath.Length - _lastIndex);
							deleteAccState = CurrentUser.HaveAccRight(accPath + "/Delete", "CDR/Code Enforcement/Status Codes/Inspection/Inspection Detail/Delete/Status/" + iInsp.Case.CaseInfoStatus.Code);
							if (!deleteAccState)
								accessExclusion.Add(inspDetailTypeKey);
						}
						else
							accessExclusion.Add(inspDetailTypeKey);
					}
					else if (accPathKey == (int)AccessType.NoRights)
						accessExclusion.Add(inspDetailTypeKey);
				}
				// Re-runs the same query with the excluded keys added as a NotInList operative,
				// replacing dataSetPager; with no exclusions the first result stands.
				if (result.IsSuccess && accessExclusion.Count > 0)
				{
					_dbOpColl.Add(new IDOperativeByCommonID("CDR.CodeEnforcement",
						"InspectionDetailType.InspectionDetailTypeKey",
						ComparisonOperator.NotInList,
						accessExclusion));

					sqlBuilder.SetAllWhereOperatives(_dbOpColl);
					result = sqlBuilder.ExecuteSql(out dataSetPager);
				}
			}
			#endregion

			if (result.IsSuccess)
			{
				// Bind data to the Grid
				GridState inspectionDetailTypeGridState = (GridState)GetControlValue(InspectionDetailTypeGridID);
				// Binds to the grid's state when present, otherwise directly to the Grid control
				// found by ID; if neither exists, nothing is bound.
				if (dataSetPager.Tables.Count > 0)
				{
					DataTablePager pager = dataSetPager.Tables[0];

					if (inspectionDetailTypeGridState != null)
						inspectionDetailTypeGridState.AddData(pager);
					else if (inspectionDetailTypeGridState == null)
					{
						Grid grid = (Grid)FindControl(InspectionDetailTypeGridID);
						if (grid != null)
							grid.AddData(pager);
					}
				}
			}

			return result;
		}
	}
}
