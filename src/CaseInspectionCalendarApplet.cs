/*
 * Turns inspections into calendar entries for a set of employees, either as one count per day or
 * as one item per inspection. Both loaders filter on assignee, on the whole days of the calendar
 * range and, optionally, on the result code, then read the loaded collection. Detail items carry
 * the inspection key as text, which OnZoom and OnRescheduleItem turn back into an integer to open
 * the viewer or to move the inspection. A move is first checked by the inspection type's schedule
 * condition formula, then saved, and a replacement detail item is added.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Core.Calendar;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.CDR.CodeEnforcement;


namespace Welririx.CDR.CodeEnforcement
{
	public class CaseInspectionCalendarApplet: ContainedVisualApplet, ICalendarPopulator
	{
		public CaseInspectionCalendarApplet()
		{
		}

		public override Result InitView()
		{
			return Result.Success;
		}

		/// <summary>
		/// When oEmployeeIds is empty nothing is loaded and Success is returned, even if
		/// showUnassigned is set.
		/// </summary>
		public Result GetSummaryCalendarItems( ISummaryCalendarItemCollection oItems, string[] oEmployeeIds, bool showCompleted, bool showUnassigned  )
		{
			Result oResult=Result.Success;
			string sDisplayName = "InspectionMonthAssignedDisplay";

			if ( oEmployeeIds.Length > 0 )
			{
				ArrayList listOfEmployees = new ArrayList();
				foreach (string s in oEmployeeIds)
				{
					listOfEmployees.Add(s);
				}
				// A single space stands in the In list for an unassigned inspection, so adding it
				// also matches inspections whose assignee id is that value.
				if (showUnassigned)
					listOfEmployees.Add(" ");
				IInspectionCollection oInspections = (IInspectionCollection)NewComponent("Welririx.CDR.CodeEnforcement.InspectionCollection");
				oInspections.Clear();
				DBOperativeCollection oOperCol = new DBOperativeCollection();
				oOperCol.Add(new IDOperativeByCommonID( "CDR.CodeEnforcement", "Inspection.AssignedTo.EmployeeID", ComparisonOperator.In, listOfEmployees ));
				// The range is widened to whole days: the start is cut back to midnight and the
				// end pushed to 23:59:59. Both comparisons are strict, so a time exactly on either
				// bound is not matched.
				oOperCol.Add(new IDOperativeByCommonID( "CDR.CodeEnforcement", "Inspection.ScheduledDateTime",  ComparisonOperator.Greater,new DateTime( oItems.BeginRange.Year, oItems.BeginRange.Month, oItems.BeginRange.Day, 0,0,0 )));
				oOperCol.Add(new IDOperativeByCommonID( "CDR.CodeEnforcement", "Inspection.ScheduledDateTime",  ComparisonOperator.Less,new DateTime( oItems.EndRange.Year,oItems.EndRange.Month,oItems.EndRange.Day, 23,59,59 )));
				// Unless completed inspections are wanted, only rows whose result code equals a
				// single space are kept.
				if (showCompleted == false)
					oOperCol.Add(new IDOperativeByCommonID( "CDR.CodeEnforcement", "Inspection.InspectionResult.Code",  ComparisonOperator.Equal," "));
				oResult += oInspections.Load( oOperCol );

				if (oResult.IsSuccess == true && oInspections.Count > 0)
				{
					// Walks the range one day at a time and counts the loaded inspections whose
					// scheduled date falls on that day. For example, a range of the 1st to the 3rd
					// with two inspections on the 2nd yields one summary item, on the 2nd,
					// formatted with the count 2. Days with no inspections get no item.
					for(DateTime i= oItems.BeginRange; i <= oItems.EndRange; i = i.AddDays(1.0f))
					{
						int nCount = 0;
						foreach (IInspection oInspection in oInspections)
						{
							if(oInspection.ScheduledDateTime.Date == i.Date)
								nCount++;
						}
						if (nCount > 0)
						{

							// The key is reset each day because LoadLocalString overwrites
							// sDisplayName with the resolved text, which would otherwise be used
							// as the key on the next pass.
							sDisplayName =  "InspectionMonthAssignedDisplay";
							oResult+= this.LoadLocalString(ref sDisplayName,sDisplayName, nCount.ToString());
							oItems.Add(new SummaryCalendarItem(i, sDisplayName));

						}
					}
				}
			}
			return oResult;
		}

		/// <summary>
		/// Uses the same filter as the summary loader, but each loaded inspection becomes its own
		/// detail item. Returns Success without loading anything when no employee ids are given.
		/// </summary>
		public Result GetDetailCalendarItems( IDetailCalendarItemCollection oItems, string[] oEmployeeIds, bool showCompleted, bool showUnassigned )
		{
			Result oResult=Result.Success;
			string sDisplayName = "InspectionAssignedDailyType";
			string sDescription ="InspectionAssignedDailyDesc";

			if ( oEmployeeIds.Length > 0 )
			{
				ArrayList listOfEmployees = new ArrayList();
				foreach (string s in oEmployeeIds)
				{
					listOfEmployees.Add(s);
				}
				if (showUnassigned)
					listOfEmployees.Add(" ");
				IInspectionCollection oInspections = (IInspectionCollection)NewComponent("Welririx.CDR.CodeEnforcement.InspectionCollection");
				if (oInspections != null)
				{
					oInspections.Clear();
					DBOperativeCollection oOperCol = new DBOperativeCollection();
					oOperCol.Add(new IDOperativeByCommonID( "CDR.CodeEnforcement", "Inspection.ScheduledDateTime",  ComparisonOperator.Greater,new DateTime( oItems.BeginRange.Year, oItems.BeginRange.Month,oItems.BeginRange.Day,0,0,0)));
					oOperCol.Add(new IDOperativeByCommonID( "CDR.CodeEnforcement", "Inspection.ScheduledDateTime",  ComparisonOperator.Less,new DateTime(oItems.EndRange.Year, oItems.EndRange.Month,oItems.EndRange.Day, 23,59,59)));
					oOperCol.Add(new IDOperativeByCommonID( "CDR.CodeEnforcement", "Inspection.AssignedTo.EmployeeID",  ComparisonOperator.In, listOfEmployees ));
					if (showCompleted == false)
						oOperCol.Add(new IDOperativeByCommonID( "CDR.CodeEnforcement", "Inspection.InspectionResult.Code",  ComparisonOperator.Equal," "));
					 oResult += oInspections.Load( oOperCol );
					if (oResult.IsSuccess == true && oInspections.Count > 0)
					{
						foreach (IInspection oInspection in oInspections)
						{
							// Both keys are reset for each inspection because LoadLocalString
							// replaces them with localized text. The description is formatted with
							// the inspection type code.
							sDisplayName = "InspectionAssignedDailyType";
							sDescription = "InspectionAssignedDailyDesc";
							this.LoadLocalString(ref sDisplayName, sDisplayName);
							this.LoadLocalString(ref sDescription, sDescription, oInspection.InspectionType.Code);
							// Start and end are both the scheduled time. The item key is the
							// primary key as text, which OnZoom and OnRescheduleItem parse back to
							// an integer.
							DetailCalendarItem oNewItem = new DetailCalendarItem(oInspection.PrimaryKey.ToString(), oInspection.ScheduledDateTime, oInspection.ScheduledDateTime, sDisplayName,oInspection.AssignedTo.EmployeeID, sDescription,oInspection);
							oItems.Add(oNewItem);
						}
						// Rescheduling is enabled only when at least one inspection was loaded,
						// and it is keyed by the display text left from the last item.
						oItems.SetCanReschedule(true,sDisplayName);
					}
				}
			}
			return oResult;

		}

		/// <summary>
		/// Opens the inspection viewer as a child applet for the integer form of sKey. When the
		/// viewer closes, ViewerClosed asks the parent to refresh.
		/// </summary>
		public Result OnZoom(string sKey)
		{
			Result oResult = Result.Success;
			oResult += CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet", new EventDelegate(this.ViewerClosed),  Converter.CastToInt(sKey), true);
			return oResult;
		}

		public Result ViewerClosed( params object[] returnValues )
		{
			return this.CallParentDelegate("RefreshForChild");
		}

		/// <summary>
		/// Reloads the inspection from key and lets its type's schedule condition formula veto the
		/// move. It then stores the new assignee, the new start time and the current user as
		/// scheduler. After a successful update it adds a fresh reschedulable detail item to items.
		/// </summary>
		public Result OnRescheduleItem( string key, string empid, DateTime startDate, IDetailCalendarItemCollection items )
		{
			Result oResult = Result.Success;
			IInspection oInspection = (IInspection)NewComponent("Welririx.CDR.CodeEnforcement.Inspection");
			oInspection.CaseInspectionKey=int.Parse(key);
			oResult=oInspection.LoadByKey();
			if (oResult.IsSuccess == true)
			{
				object oConditionResult;
				// The formula handler receives the case and the inspection. oResult is replaced
				// here, so a failed invocation also stops the update.
				oResult = Welririx.Core.ServerApplication.InvokeSpecificEvent(oInspection.InspectionType.ScheduleConditionFormula.HandlerKey, this.CurrentUser.UserInfo, out oConditionResult, oInspection.Case, oInspection );
				// Only a Boolean false blocks the move; a null or non-Boolean formula result lets
				// it proceed.
				if (oResult.IsSuccess == true && oConditionResult != null && oConditionResult.GetType() == typeof(System.Boolean))
				{
					if ((bool)oConditionResult == false)
					{
						oResult = new Result(3507992, ResultSeverity.Error, (oInspection.InspectionType.Code + " cannot be scheduled."));
					}
				}
				
				if (oResult.IsSuccess == true)
				{
					oInspection.AssignedTo.EmployeeID = empid;
					oInspection.ScheduledDateTime = startDate;
					oInspection.ScheduledBy.EmployeeID = this.CurrentUser.Employee.EmployeeID;
					oResult = oInspection.Update();
					if (oResult.IsSuccess == true)
					{
						string sDisplayName = "InspectionAssignedDailyType";
						string sDescription ="InspectionAssignedDailyDesc";
						this.LoadLocalString(ref sDisplayName, sDisplayName);
						this.LoadLocalString(ref sDescription, sDescription, oInspection.InspectionType.Code);
						DetailCalendarItem oNewItem = new DetailCalendarItem(oInspection.CaseInspectionKey.ToString(), oInspection.ScheduledDateTime, oInspection.ScheduledDateTime, sDisplayName, oInspection.AssignedTo.EmployeeID, sDescription, oInspection);
						oNewItem.CanReschedule = true;
						items.Add(oNewItem);
					}
				}
			}
			return oResult;
		}
	}
}
