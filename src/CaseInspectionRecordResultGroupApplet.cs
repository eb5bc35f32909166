/*
 * Records one inspection result for a group of code enforcement inspections from a single view.
 * InitView loads each inspection key into a shared collection and opens the group page.
 * SetDefaultValues registers several components in CompList, and every handler looks them up there
 * by ID: the collection, a template inspection that holds the values entered on the page, a
 * reinspection, a violated code and a violation collection. OnInspectionSave reads the template's
 * result code and action, then either records the result on each member or opens a reschedule or
 * compliance modal, whose OK handlers close it by naming SaveInspection. State values hold the
 * current page, an Updated flag, cached case keys and whether unresolved violations exist, and
 * CleanUpStateSettings clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.CDR;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Resources;
using Welririx.Core.AccessControl;

namespace Welririx.CDR.CodeEnforcement
{
	public class CaseInspectionRecordResultGroupApplet : ChildVisualApplet
	{
		/// <summary>
		/// Monikers passed to NewComponent to create the inspection and violated-code components
		/// and their collections.
		/// </summary>
		private const string INSPECTIONCOLLECTIONMONIKER = "Welririx.CDR.CodeEnforcement.InspectionCollection";
		private const string INSPECTIONMONIKER = "Welririx.CDR.CodeEnforcement.Inspection";
		private const string INSPECTIONCODEVIOLATIONMONIKER = "Welririx.CDR.CodeEnforcement.ViolatedCode";
		private const string INSPECTIONCODEVIOLATIONCOLLECTIONMONIKER = "Welririx.CDR.CodeEnforcement.ViolatedCodeCollection";

		/// <summary>
		/// The lower-case names are the IDs under which components are registered in CompList, and
		/// the upper-case M_SV names and UPDATED are keys for state values.
		/// </summary>
		private const string m_INSPECTION = "Inspection";
		private const string m_INSPECTIONS = "Inspections";
		private const string m_CASEREINSPECTION = "ReInspection";
		private const string m_CASECOMPLIANCEINFO = "ViolatedCode";
		private const string M_SVARRCASEKEYS = "ArrCaseKeys";
		private const string M_SVCURRENTPAGE = "CurrentPage";
		private const string M_SVISVIOLATION = "IsViolation";
		private const string m_CASEINSPECTIONCODEVIOLATIONINFO = "ViolatedCodes";
		private const string UPDATED = "Updated";

		/// <summary>
		/// Numeric codes placed in the Result objects this applet builds on its own failure paths.
		/// </summary>
		public struct ResultCodesApplet
		{
			public static long NOTBEGINTransaction = 0; // when BeginTransaction fails
			public static long FAILEDOperation = 1; // when an exception is caught.
			public static long UNABLEToReadResource = 2; // When LoadLocalString fails.
		};

		public CaseInspectionRecordResultGroupApplet()
		{
		}

		/// <summary>
		/// Session key prefixed with the instance ID, so each applet instance keeps its own record
		/// of which control opened a popup.
		/// </summary>
		protected string SessionPopupSource
		{
			get
			{
				return VContext.InstanceId + "_SOURCE";
			}
		}

		/// <summary>
		/// The stored value is cast straight to bool, so it is read only after
		/// LoadCodeViolationCollection has saved it.
		/// </summary>
		private bool DisplayViolations
		{
			get
			{
				return (bool)GetStateValue(M_SVISVIOLATION);
			}
			set
			{
				SaveStateValue(M_SVISVIOLATION, value);
			}
		}

		#region Private methods

		protected override Result RetrieveStateSettings()
		{
			return base.RetrieveStateSettings();
		}

		/// <summary>
		/// Removes every state key this applet writes, plus the popup-source session entry, so a
		/// later use of the same instance starts without a stale page, case list or Updated flag.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue(M_SVISVIOLATION);
			ClearStateValue(M_SVCURRENTPAGE);
			ClearStateValue(M_SVARRCASEKEYS);
			ClearStateValue(UPDATED);
			VContext.Session.Remove(SessionPopupSource);
		}

		/// <summary>
		/// Queues a client command that enables or disables nbSave inside nbInspectionResults, and
		/// returns the result of adding that command.
		/// </summary>
		private Result DisableSaveButton(bool Disable)
		{
			Result result = Result.Success;

			string InspResult = (string)GetControlValueContaining("ebInspResult");
			result += Page.AddCommand(new CmdSetInternalButtonDisabled("nbInspectionResults", "nbSave", Disable));

			return result;
		}

		/// <summary>
		/// Components are registered only when the base defaults succeed. A component whose
		/// creation returns null is left out, so its later CompList lookup returns null and the
		/// handlers that need it skip their work.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			result += base.SetDefaultValues();

			if (result.IsSuccess)
			{
				// Updated starts false, and CloseGroupView and OnCancelClick pass it on to report
				// whether anything was saved.
				SaveStateValue(UPDATED, false);

				IInspectionCollection insps = (IInspectionCollection)NewComponent(INSPECTIONCOLLECTIONMONIKER);
				if (insps != null)
					CompList.Add(insps, m_INSPECTIONS);

				IInspection insp = (IInspection)NewComponent(INSPECTIONMONIKER);
				if (insp != null)
					CompList.Add(insp, m_INSPECTION);

				IInspection reinsp = (IInspection) ServerApplication.NewComponent(INSPECTIONMONIKER, null, CurrentUser);
				if (reinsp != null)
					CompList.Add(reinsp, m_CASEREINSPECTION);

				IViolatedCode compinfo = (IViolatedCode)ServerApplication.NewComponent(INSPECTIONCODEVIOLATIONMONIKER, null, CurrentUser);
				if (compinfo != null)
					CompList.Add(compinfo, m_CASECOMPLIANCEINFO);
				IViolatedCodeCollection cols = (IViolatedCodeCollection)ServerApplication.NewComponent(INSPECTIONCODEVIOLATIONCOLLECTIONMONIKER, null, CurrentUser);
				if (cols != null)
					CompList.Add(cols, m_CASEINSPECTIONCODEVIOLATIONINFO);
			}

			return result;
		}

		/// <summary>
		/// Converts each untyped key with Converter.CastToInt and delegates to the int[] overload.
		/// </summary>
		public Result InitView(object[] InspectionKeys)
		{
			IList<int> keys = new List<int>();
			foreach(object o in InspectionKeys)
			{
				keys.Add(Converter.CastToInt(o));
			}
			return InitView(keys.ToArray());
		}
		/// <summary>
		/// Loads each key into a fresh inspection and adds it to the shared collection. For
		/// example, with keys {5, 9}, if 9 returns no data, LoadFailedMSG is shown with "9", the
		/// loop stops and the page is not opened, although 5 stays in the collection.
		/// </summary>
		public Result InitView(int[] InspectionKeys)
		{
			Result result = Result.Success;

			try
			{
				IInspectionCollection insps = (IInspectionCollection)CompList.GetByID(m_INSPECTIONS);
				IInspection insp = (IInspection)CompList.GetByID(m_INSPECTION);
				bool bAllLoaded = true;
				string strErrorMsg;

				if (insps != null && insp != null)
				{
					for (int i = 0; i < InspectionKeys.Length; i++)
					{
						IInspection tempInsp = (IInspection)NewComponent(INSPECTIONMONIKER);
						if (tempInsp != null)
						{
							tempInsp.CaseInspectionKey = InspectionKeys[i];
							result += tempInsp.LoadByKey();

							if (!result.IsSuccess || result.IsNoDataFound)
							{
								// The message is looked up only when loading fails, and the loop
								// breaks either way, so at most one key is reported.
								strErrorMsg = NullDefault.StringDefault;
								result += ServerApplication.Strings.LoadLocalString(ref strErrorMsg, this, "LoadFailedMSG");
								if (result.IsSuccess)
								{
									strErrorMsg = string.Format(strErrorMsg, InspectionKeys[i].ToString()); 
									OpenMessageBox(strErrorMsg, CmdShowMessageBox.MessageBoxType.Exclamation);
									bAllLoaded = false;
									break;
								}
								else
								{
									result += new Result(ResCodes.LocalStringLoadError);
									break;
								}
							}

							// Reached only when LoadByKey succeeded with data; every failure path
							// above breaks out of the loop first.
							result += insps.Add(tempInsp);
						}
					}
					if (result.IsSuccess)
					{
						if (bAllLoaded)
						{
							// Saving the page name lets InitialLoad on the newly opened page
							// recognise the group page and load the violation grid.
							SaveStateValue(M_SVCURRENTPAGE, "CaseInspectionRecordResultGroup.aspx");
							result = OpenWindow(this.PagePath + "/CaseInspectionRecordResultGroup.aspx", 800, 586);
						}
					}
				}
			}
			catch(Exception e)
			{
				// An exception is shown in an error box, and whatever result had accumulated
				// before it is returned.
				OpenErrorBox(e);
			}
			return result;
		}

		/// <summary>
		/// The save button is disabled only when the user lacks access for every inspection,
		/// because the flag starts true and is ANDed per member. With two inspections and access to
		/// one, the flag ends false and saving stays enabled. With an empty collection it stays
		/// true and saving is disabled.
		/// </summary>
		private Result SetAccessFromInspectionType()
		{
			Result result = Result.Success;

			IInspectionCollection insps = (IInspectionCollection)CompList.GetByID(m_INSPECTIONS);
			if (insps != null)
			{
				bool DisableSaveButtonFlag = true;

				foreach (IInspection insp in insps)
				{
					string strCaseType = insp.Case.CaseType.CaseType;
					string strInspectionTypeCode = insp.InspectionType.Code;

					// Access needs both the case-type/inspection-type right and the status-code
					// right for the case's current status; missing either one counts as no access.
					DisableSaveButtonFlag = DisableSaveButtonFlag && ((!CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", strCaseType, m_INSPECTION, strInspectionTypeCode,"Record Inspection Results", "Record Inspection Results")) || (!CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", m_INSPECTION, "Record Inspection Results", "View", "Status", insp.Case.CaseInfoStatus.Code)));
				}
				DisableSaveButton(DisableSaveButtonFlag);
			}

			return result;
		}

		/// <summary>
		/// On the group page, validation is switched off, unresolved violations are loaded, and
		/// uccSwap shows either the violation grid or the empty-state control. The save-button
		/// access check runs whichever page is current.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			string currentPage = "";

			currentPage = (string)GetStateValue(M_SVCURRENTPAGE);
			if (currentPage.Length > 0 &&
				currentPage.CompareTo("CaseInspectionRecordResultGroup.aspx") == 0)
			{
				PageValidationMode = PageValidationMode.DisableAll;
				result += LoadCodeViolationCollection();
				if (result.IsSuccess)
				{
					if (this.DisplayViolations)
					{
						CmdSwapView temp;
						SwapView("uccSwap", PagePath + "/CaseInspectionCodeViolationGrid.ascx", out temp);
					}
					else
					{
						CmdSwapView temp;
						SwapView("uccSwap", PagePath + "/NoCaseInspCodeViolationGrid.ascx", out temp);
					}
				}
			}
			result += SetAccessFromInspectionType();
			
			return result;
		}

		/// <summary>
		/// Passes the popup an InspectionResult preset with the code typed into ebInspResult,
		/// together with the collection. The saved source ID lets PopupClosed write the chosen key
		/// back into the control that raised the event.
		/// </summary>
		public Result OnResultCodePopup()
		{
			Result result = Result.Success;

			IInspectionCollection insps = (IInspectionCollection)this.CompList.GetByID(m_INSPECTIONS);
			IInspectionResult InspResult = (IInspectionResult)ServerApplication.NewComponent("Welririx.CDR.CodeEnforcement.InspectionResult", null, this.CurrentUser);
			if (InspResult != null)
			{
				InspResult.Code = (string)this.GetControlValueContaining("ebInspResult");
			}
			VContext.Session[this.SessionPopupSource] = VContext.SourceID;
			result = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionResultCodePopupApplet", new EventDelegate(this.PopupClosed), new object[] { InspResult, insps });
			return result;
		}

		public Result OnInspectionSave()
		{
			Result result = Result.Success;

			if (ValidatePageControls())
			{
				HashSet<string> NoAccessCaseInspectionIDs = new HashSet<string>();
				bool bNoAccessFound = false;
				bool bCaseRequiresCompliance = false;
				bool bRecordNow = false;

				IInspectionCollection insps = (IInspectionCollection)CompList.GetByID(m_INSPECTIONS);
				IInspection Insp = (IInspection)CompList.GetByID(m_INSPECTION);
				if (Insp != null && insps != null)
				{
					// An InspectedBy ID that is non-empty and not a single space must belong to an
					// inspector; otherwise NotAnInspector is attached to ebInspBy and nothing else
					// happens.
					if (Insp.InspectedBy.EmployeeID != null && Insp.InspectedBy.EmployeeID.Length > 0 && Insp.InspectedBy.EmployeeID.CompareTo(" ") != 0 && !Insp.InspectedBy.IsInspector) //"InspectedBy" not a inspector
					{
						result += DisplayMessage("NotAnInspector", GetDecoratedName("ebInspBy"));
					}
					else
					{
						foreach (IInspection ins in insps)
						{
							// Every member is stamped as resulted by the current user's employee
							// before any branch is chosen, including the branches that only open a
							// modal.
							ins.ResultBy.EmployeeID = CurrentUser.Employee.EmployeeID;
						}

						// A blank or single-space result code ends the handler with no effect.
						if (Insp.InspectionResult.Code.Length > 0 && Insp.InspectionResult.Code.CompareTo(" ") != 0)
						{
							bool bIsPartial = false;
							// When the result asks for a partial check, the group counts as
							// partial if the template or any member is partial.
							if (Insp.InspectionResult.CheckForPartial) /* if checking for partial inspection */
							{
								if (Insp.IsPartial)
								{
									bIsPartial = true; /* parent is partial */
								}
								else
								{
									foreach (IInspection ins in insps)
									{
										if (ins.IsPartial)
										{
											bIsPartial = true;
											break;
										}
									}
								}
							} 

							// A reschedule action or a partial group opens a modal instead of
							// recording. Neither branch sets bRecordNow, so recording continues
							// from the modal's OK handler.
							if (Insp.InspectionResult.ResultAction == CaseInspectionResultAction.ReSchedule || bIsPartial)
							{
								foreach (IInspection ins in insps)
								{
									if (ins.GetOpenCodeViolationCount() > 0)
									{
										bCaseRequiresCompliance = true;
										break;
									}
								}

								// The compliance-and-reinspection page is chosen only for a Comply
								// action with no auto-compliance status while some member has open
								// violations. Any other case gets the plain reinspection page.
								if (Insp.InspectionResult.ResultAction == CaseInspectionResultAction.Comply && string.IsNullOrEmpty(Insp.InspectionResult.AutoComplianceCodeViolationStatus.Code.Trim()) && bCaseRequiresCompliance != false)
								{
									result = OpenModalWindow(PagePath + "/CaseComplianceInfoReInspection.aspx", 700, 636, "Reschedule Inspection");
									SaveStateValue(M_SVCURRENTPAGE, "CaseComplianceInfoReInspection.aspx");
								}
								else
								{
									result = OpenModalWindow(PagePath + "/CaseReInspection.aspx", 700, 636, "Reschedule Inspection");
									SaveStateValue(M_SVCURRENTPAGE, "CaseReInspection.aspx");
									return result;
								}
							}
							else if (Insp.InspectionResult.ResultAction == CaseInspectionResultAction.Comply)
							{
								foreach (IInspection ins in insps)
								{
									if (ins.GetOpenCodeViolationCount() > 0)
									{
										bCaseRequiresCompliance = true;
										break;
									}
								}

								if (bCaseRequiresCompliance && (Insp.InspectionResult.AutoComplianceCodeViolationStatus.Code.Length == 0 || Insp.InspectionResult.AutoComplianceCodeViolationStatus.Code.CompareTo(" ") == 0))
								{
									result += OpenModalWindow(PagePath + "/CaseComplianceInfo.aspx", 500, 336, "Compliance Information");
									SaveStateValue(M_SVCURRENTPAGE, "CaseComplianceInfo.aspx");
									return result;
								}
								else
								{
									bRecordNow = true;
								}
							}
							else
							{
								bRecordNow = true;
							}

							if (bRecordNow)
							{
								string strNotScheduledList = "";
								string strNotRecordedList = "";
								foreach (IInspection ins in insps)
								{
									ins.ProcessCollectionsRecursively = true;
									// A member whose inspection type does not accept this result
									// code is skipped and listed, so keys 12 and 15 give " 12  15
									// ".
									if (CDRUtils.ValidateFilterCode(CDRProductFamily.CodeEnforcement, CDRFilterCodeGroupType.CodeEnforcementInspection, ins.InspectionType.CaseInspTypeKey, Insp.InspectionResult.Code, this.CurrentUser))
									{
										string strResCase = ins.Case.CaseType.CaseType;
										string strResInsp = ins.InspectionType.Code;

										// Members without access are collected by key and skipped,
										// while the rest of the group is still recorded.
										if ((!CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", strResCase, m_INSPECTION, strResInsp, "Record Inspection Results", "Record Inspection Results")) || (!CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", m_INSPECTION, "Record Inspection Results", "View", "Status", ins.Case.CaseInfoStatus.Code)))
										{
											NoAccessCaseInspectionIDs.Add(ins.CaseInspectionKey.ToString());
											bNoAccessFound = true;
											continue;
										}

										// Recording stops at the first failure. Members already
										// recorded are not undone, and the failed result
										// suppresses the summary message and the close.
										result = ins.RecordInspectionResult(Insp, null, null, false, false);
										if (result.IsSuccess)
										{
											continue;
										}
										else
										{
											break;
										}
									}
									else
									{
										strNotRecordedList += " " + ins.CaseInspectionKey + " ";
									}
								}

								// The HashSet keeps each inaccessible key once. They are listed
								// comma-separated in a single message after the loop.
								if (bNoAccessFound)
								{
									string[] csl = new string[NoAccessCaseInspectionIDs.Count];
									NoAccessCaseInspectionIDs.CopyTo(csl);
									OpenMessageBox(LoadLocalString("RecordResultsInsufficientAccessRights", string.Join(", ", csl)));
								}

								if (result.IsSuccess)
								{
									if (strNotRecordedList != "" || strNotScheduledList != "")
									{
										string strMsgKey;
										string strScheduled;
										string strRecorded;
										strMsgKey = "NotScheduleGroup";
										strScheduled = LoadLocalString(strMsgKey);
										strMsgKey = "NotRecordGroup";
										strRecorded = LoadLocalString(strMsgKey);
										string strAllMsg = "";
										if (strNotScheduledList != "")
										{
											strAllMsg += string.Format(strScheduled, strNotScheduledList);
										}
										if (strNotRecordedList != "")
										{
											// NotRecordGroup is formatted with the result code as
											// argument 0 and the key list as argument 1.
											strAllMsg += string.Format(strRecorded, Insp.InspectionResult.Code, strNotRecordedList);
										}

										if (strAllMsg != "")
										{
											result = this.OpenMessageBox(strAllMsg);
										}
									}
								}
								if (result.IsSuccess)
								{
									// Updated is set before closing so the caller learns that
									// results were saved.
									SaveStateValue(UPDATED, true);

									if (result.IsSuccess)
									{
										result = CloseGroupView();
									}
								}
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Validates the reinspection's AssignedTo. A non-empty ID must be an inspector, and that
		/// sets IsAssigned; an empty ID clears it. Then the modal closes naming SaveInspection with
		/// two false flags.
		/// </summary>
		public Result OnReInspectionOkay()
		{
			Result result = Result.Success;
			bool bAssignedToIsInspector = true;

			if (ValidatePageControls())
			{
				IInspection ReInsp = (IInspection)CompList.GetByID(m_CASEREINSPECTION);
				if (ReInsp != null)
				{
					if (ReInsp.AssignedTo != null && ReInsp.AssignedTo.EmployeeID.Length > 0 && ReInsp.AssignedTo.EmployeeID.CompareTo(" ") != 0)
					{
						if (ReInsp.AssignedTo.IsInspector)
						{
							ReInsp.IsAssigned = true;
						}
						else
						{
							bAssignedToIsInspector = false;
							// A non-inspector leaves bAssignedToIsInspector false, so the modal
							// stays open with the message on EBAssignedTo.
							result += DisplayMessage("NotAnInspector", GetDecoratedName("EBAssignedTo"));
						}
					}
					else
					{
						ReInsp.IsAssigned = false;
					}

					if (bAssignedToIsInspector)
					{
						SaveStateValue(UPDATED, true);
						result = CloseModalView("SaveInspection", false, false);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Closes the compliance modal naming SaveInspection, with Updated set, once the page
		/// validates.
		/// </summary>
		public Result OnComplyOkay()
		{
			Result result = Result.Success;

			if (ValidatePageControls())
			{
				SaveStateValue(UPDATED, true);
				result = CloseModalView("SaveInspection", false, false);
			}

			return result;
		}

		/// <summary>
		/// Repeats the group recording loop for the modal path, this time passing the compliance
		/// info, the reinspection and both flags to each member's RecordInspectionResult.
		/// </summary>
		public Result SaveInspection(bool bUseDefault, bool bCloseStatus)
		{
			Result result = Result.Success;
			bool bAssignedToIsInspector = true;

			if (ValidatePageControls())
			{
				HashSet<string> NoAccessCaseInspectionIDs = new HashSet<string>();
				bool bNoAccessFound = false;
				IInspection ReInsp = (IInspection)CompList.GetByID(m_CASEREINSPECTION);
				if (ReInsp != null)
				{
					// AssignedTo is checked again here so IsAssigned is correct before any member
					// is recorded.
					if (ReInsp.AssignedTo != null && ReInsp.AssignedTo.EmployeeID.Length > 0 && ReInsp.AssignedTo.EmployeeID.CompareTo(" ") != 0)
					{
						if (ReInsp.AssignedTo.IsInspector)
						{
							ReInsp.IsAssigned = true;
						}
						else
						{
							bAssignedToIsInspector = false;
							result += DisplayMessage("NotAnInspector", GetDecoratedName("ebInspBy"));
						}
					}
					else
					{
						ReInsp.IsAssigned = false;
					}

					if (bAssignedToIsInspector)
					{
						IInspection Insp = (IInspection)CompList.GetByID(m_INSPECTION);
						IInspectionCollection insps = (IInspectionCollection)CompList.GetByID(m_INSPECTIONS);
						IViolatedCode CompInfo = (IViolatedCode)CompList.GetByID(m_CASECOMPLIANCEINFO);
						if (Insp != null && ReInsp != null && insps != null && CompInfo != null)
						{
							string notScheduledCaseInspectionKeys = "";
							string notRecordedCaseInspectionKeys = "";
							foreach (IInspection ins in insps)
							{
								ins.ProcessCollectionsRecursively = true;
								if (CDRUtils.ValidateFilterCode(CDRProductFamily.CodeEnforcement, CDRFilterCodeGroupType.CodeEnforcementInspection, ins.InspectionType.CaseInspTypeKey, Insp.InspectionResult.Code, this.CurrentUser))
								{
									// The schedule condition is evaluated only when a reinspection
									// date is set and the formula's HandlerKey is above 1. A
									// boolean false from the handler lists the key as not
									// scheduled, but the member is still recorded below.
									if (ReInsp.ScheduledDateTime != NullDefault.DateTimeDefault && ins.InspectionType.ScheduleConditionFormula.HandlerKey > 1)
									{
										object outValue = null;
										result = ServerApplication.InvokeSpecificEvent(ins.InspectionType.ScheduleConditionFormula.HandlerKey, CurrentUser.UserInfo, out outValue, ins.Case, ReInsp);
										if (result.IsSuccess && outValue != null && outValue.GetType() == typeof(bool) && (bool)outValue == false)
										{
											notScheduledCaseInspectionKeys += " " + ins.CaseInspectionKey + " ";
										}
									}

									string strResCase = ins.Case.CaseType.CaseType;
									string strResInsp = ins.InspectionType.Code;

									if ((!CurrentUser.HasAccess("CDR", "Code Enforcement", "Case Types", strResCase, m_INSPECTION, strResInsp, "Record Inspection Results", "Record Inspection Results")) || (!CurrentUser.HasAccess("CDR", "Code Enforcement", "Status Codes", m_INSPECTION, "Record Inspection Results", "View", "Status", ins.Case.CaseInfoStatus.Code)))
									{
										NoAccessCaseInspectionIDs.Add(ins.CaseInspectionKey.ToString());
										bNoAccessFound = true;
										continue;
									}

									// Stops at the first failing member, as in OnInspectionSave;
									// earlier members keep their recorded results.
									result = ins.RecordInspectionResult(Insp, CompInfo, ReInsp, bUseDefault, bCloseStatus);
									if (result.IsSuccess)
									{
										continue;
									}
									else
									{
										break;
									}
								}
								else
								{
									notRecordedCaseInspectionKeys += " " +  ins.CaseInspectionKey + " ";
								}
							}
							if (bNoAccessFound)
							{
								string[] csl = new string[NoAccessCaseInspectionIDs.Count];
								NoAccessCaseInspectionIDs.CopyTo(csl);
								OpenMessageBox(LoadLocalString("RecordResultsInsufficientAccessRights", string.Join(", ", csl)));
							}
							if (result.IsSuccess)
							{
								if (notScheduledCaseInspectionKeys != "" || notRecordedCaseInspectionKeys != "")
								{
									string strMsgKey;
									string strScheduled;
									string strRecorded;
									strMsgKey = "NotScheduleGroup";
									strScheduled = LoadLocalString(strMsgKey);
									strMsgKey = "NotRecordGroup";
									strRecorded = LoadLocalString(strMsgKey);
									string strAllMsg = "";
									if (notScheduledCaseInspectionKeys != "")
									{
										// NotScheduleGroup takes only the key list, while
										// NotRecordGroup also takes the result code.
										strAllMsg += string.Format(strScheduled, notScheduledCaseInspectionKeys);
									}
									if (notRecordedCaseInspectionKeys != "")
									{
										strAllMsg += string.Format(strRecorded, Insp.InspectionResult.Code, notRecordedCaseInspectionKeys);
									}
									if (strAllMsg != "")
									{
										result = this.OpenMessageBox(strAllMsg);
									}
								}
								if (result.IsSuccess)
								{
									result = CloseGroupView();
								}
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Opens the inspection popup with a single true argument, saving the source ID first so
		/// PopupClosed can fill in the right control.
		/// </summary>
		public Result OnCaseInspectionPopup()
		{
			Result result = Result.Success;

			object[] Param = new object[1];

			Param[0] = true;
			VContext.Session[this.SessionPopupSource] = VContext.SourceID;
			result = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet", new EventDelegate(this.PopupClosed), Param);
			
			return result;
		}

		/// <summary>
		/// Acts only when the first argument is a GridState and a source ID was saved. Removing the
		/// session entry makes a second close do nothing. The selected key, as a string, is written
		/// into the control whose ID was saved.
		/// </summary>
		public Result PopupClosed(params object[] info)
		{
			if (info != null && info.Length > 0 && info[0] is GridState && VContext.Session[this.SessionPopupSource] != null)
			{
				this.PerformToWindow = false;
				string fieldName = (string)VContext.Session[this.SessionPopupSource];
				VContext.Session.Remove(this.SessionPopupSource);
				GridState state = info[0] as GridState;
				if (state.SelectedKey != null)
					return this.SetControlValue(fieldName, Converter.CastToString(state.SelectedKey));
			}
			return Result.Success;
		}

		/// <summary>
		/// Closes the modal, passing whether anything was saved during this view.
		/// </summary>
		public Result OnCancelClick()
		{
			bool bIsUpdated = (bool)GetStateValue(UPDATED);

			return CloseModalView(bIsUpdated);
		}

		/// <summary>
		/// Closes the group view and reports the Updated flag to the caller.
		/// </summary>
		public Result CloseGroupView()
		{
			bool bIsUpdated = (bool)GetStateValue(UPDATED);

			return CloseView(true, bIsUpdated);

		}

		/// <summary>
		/// Requires at least one selected row in gInspCodeViols. Otherwise GridEntryMustBeSelected
		/// is shown on the grid and no popup opens.
		/// </summary>
		public Result OnClickUpdateStatus()
		{
			Result result = Result.Success;

			GridState state = GetControlValue(GetDecoratedName("gInspCodeViols")) as GridState;
			if (state != null && state.SelectedRows.Count > 0)
			{
				result = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseUpdateCodeViolationStatusApplet",
					new EventDelegate(UpdateCodeViolationStatus));	
			}
			else
				result += DisplayMessage("GridEntryMustBeSelected", GetDecoratedName("gInspCodeViols"));

			return result;
		}

		/// <summary>
		/// Callback from the status popup, which expects obj[0] as a status code, obj[1] as a
		/// DateTime and obj[2] as a comment. All selected rows are updated in one transaction
		/// through a single component, which Clear resets before each row is loaded.
		/// </summary>
		public Result UpdateCodeViolationStatus(params object[] obj)
		{
			Result result = Result.Success;

			if (obj != null && obj.Length > 0)
			{
				GridState grdCodeViolationState = GetControlValue(GetDecoratedName("gInspCodeViols")) as GridState;
				if (grdCodeViolationState != null && grdCodeViolationState.SelectedRows.Count > 0)
				{
					GridState.GridRowCollection SelectedRows = grdCodeViolationState.SelectedRows;
					string strErrorMsg = NullDefault.StringDefault;
					List<int> lstCaseKeys = new List<int>();

					IViolatedCode compInfo = (IViolatedCode)NewComponent(INSPECTIONCODEVIOLATIONMONIKER, CurrentUser);
					if (compInfo != null)
					{
						result += compInfo.BeginTransaction();
						if (result.IsSuccess)
						{
							foreach (GridState.GridRow row in SelectedRows)
							{
								// After any failure the remaining rows are skipped, and the
								// rollback below undoes the rows already updated.
								if (!result.IsSuccess)
								{
									break;
								}

								result += compInfo.Clear();

								compInfo.CaseInspectionCodeViolationKey = Converter.CastToInt(row.Cells.GetByInternalColumnID("CaseInspectionCodeViolationKey").Value);
								result += compInfo.LoadByKey();
								if (result.IsSuccess)
								{
									string strUpdatedStatusCode = Converter.CastToString(obj[0]);
									DateTime dtUpdatedStatusDate = (DateTime)obj[1];
									string strUpdatedComment = Converter.CastToString(obj[2]);

									// A default-valued status or date leaves the stored value
									// unchanged, so the popup can update just one field.
									if (!strUpdatedStatusCode.Equals(NullDefault.StringDefault))
									{
										compInfo.ViolationStatus.Code = strUpdatedStatusCode;
									}

									if (!dtUpdatedStatusDate.Equals(NullDefault.DateTimeDefault))
									{
										compInfo.StatusDateTime = dtUpdatedStatusDate;
									}

									if (!compInfo.Comments.Equals(NullDefault.StringDefault))
									{
										if (!strUpdatedComment.Equals(NullDefault.StringDefault))
										{
											// Existing double breaks collapse to single ones and
											// the new comment is appended after a double break.
											// For example, "a<br><br>b" plus "c" becomes
											// "a<br>b<br><br>c".
											compInfo.Comments = compInfo.Comments.Replace("<br><br>", "<br>") + "<br><br>" + strUpdatedComment;
										}
									}
									else
									{
										compInfo.Comments = strUpdatedComment;
									}
									result += compInfo.Update();
									// Case keys are collected once each, so ProcessNextState runs
									// once per case even when several rows share it.
									if (!lstCaseKeys.Contains(compInfo.Case.CaseKey))
									{
										lstCaseKeys.Add(compInfo.Case.CaseKey);
									}
								}
							}
							// The transaction is committed only if every row succeeded; otherwise
							// it is rolled back.
							if (result.IsSuccess)
							{
								result += compInfo.CommitTransaction();

								if (result.IsSuccess)
								{
									// the rows may belong to several cases: each of them moves to its next state
									foreach (int nCaseKey in lstCaseKeys)
									{
										// Case processing runs after the commit, outside the
										// transaction, so a failure here leaves the status changes
										// saved.
										ICase compCase = (ICase)NewComponent("Welririx.CDR.CodeEnforcement.Case", CurrentUser);
										compCase.CaseKey = nCaseKey;
										result += compCase.LoadByKey();
										if (result.IsSuccess)
										{
											result += compCase.ProcessNextState();
										}
									}
									if (result.IsSuccess)
									{
										// The grid is refreshed only when all case processing
										// succeeded.
										result += RefreshGrids(grdCodeViolationState);
									}
								}
							}
							else
							{
								result += compInfo.RollBackTransaction();
							}
						}
						else
						{
							// A failed BeginTransaction is reported with NOTBEGINTransaction, and
							// no rows are touched.
							result += new Result(CaseInspectionRecordResultGroupApplet.ResultCodesApplet.NOTBEGINTransaction, ResultSeverity.Error, "Fail to begin transaction in UpdateCodeViolationStatus() function");
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Rebuilds the violation collection first, so the grid refresh that follows shows the
		/// updated statuses.
		/// </summary>
		private Result RefreshGrids(GridState grdCodeViolationState)
		{
			Result result = Result.Success;

			result += LoadCodeViolationCollection();
			if (result.IsSuccess)
			{
				result += grdCodeViolationState.Refresh(true);
			}

			return result;
		}

		/// <summary>
		/// With an empty control ID the message appears in a message box; otherwise it becomes a
		/// validation message on that control. Failures are tagged FAILEDOperation or
		/// UNABLEToReadResource.
		/// </summary>
		private Result DisplayMessage(string p_strMsgID, string p_strControlID)
		{
			Result result = Result.Success;
			string strMsg = NullDefault.StringDefault;

			result += ServerApplication.Strings.LoadLocalString(ref strMsg, this, p_strMsgID);

			if (result.IsSuccess)
			{
				if (p_strControlID.Equals(NullDefault.StringDefault))
				{
					result += OpenMessageBox(strMsg, CmdShowMessageBox.MessageBoxType.Exclamation); 
				}
				else
				{
					result += Page.AddCommand(new CmdSetValidationMsg(p_strControlID, strMsg));
				}

				if (!result.IsSuccess)
				{
					result += new Result(this, CaseInspectionRecordResultGroupApplet.ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "DisplayMessage() failed.");
				}
			}
			else
			{
				result += new Result(this, CaseInspectionRecordResultGroupApplet.ResultCodesApplet.UNABLEToReadResource, ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");
			}

			return result;
		}

		/// <summary>
		/// Resets DisplayViolations, clears the shared collection and rebuilds it from the
		/// violations of every case in the group. DisplayViolations becomes true only when at least
		/// one violation is kept.
		/// </summary>
		private Result LoadCodeViolationCollection()
		{
			Result result = Result.Success;
			ArrayList arrCaseKeys = new ArrayList();

			DisplayViolations = false;

			IInspectionCollection insps = (IInspectionCollection)CompList.GetByID(m_INSPECTIONS);
			IViolatedCodeCollection compCol = (IViolatedCodeCollection)CompList.GetByID(m_CASEINSPECTIONCODEVIOLATIONINFO);

			if (insps != null && compCol != null)
			{
				result += compCol.Clear();

				// create arraylist of case keys
				if (result.IsSuccess)
				{
					// The case-key list is computed once from the inspections, with duplicates
					// removed, and cached in state. Later reloads reuse it until
					// CleanUpStateSettings clears it.
					object SVarrCaseKeysFlag = GetStateValue(M_SVARRCASEKEYS);
					if (SVarrCaseKeysFlag != null)
					{
						arrCaseKeys = (ArrayList)GetStateValue(M_SVARRCASEKEYS);
					}
					else
					{
						foreach (IInspection insp in insps)
						{
							if (!arrCaseKeys.Contains(insp.Case.CaseKey))
							{
								arrCaseKeys.Add(insp.Case.CaseKey);
							}
						}

						SaveStateValue(M_SVARRCASEKEYS, arrCaseKeys);
					}

					// load the case inspection code violations grid
					if (arrCaseKeys.Count > 0)
					{
						for (int i = 0; i < arrCaseKeys.Count; i++)
						{
							IViolatedCodeCollection compInfoTempCol = (IViolatedCodeCollection)ServerApplication.NewComponent(INSPECTIONCODEVIOLATIONCOLLECTIONMONIKER, null, CurrentUser);
							if (compInfoTempCol != null)
							{
								compInfoTempCol.Case = Converter.CastToInt(arrCaseKeys[i]);
								result += compInfoTempCol.Load();
								// A failed load stops all further cases, so the grid is not filled
								// partially after a data error.
								if (!result.IsSuccess)
									break; // Do not add records during a DB error.

								foreach (IViolatedCode comp in compInfoTempCol)
								{
									if (comp != null)
									{
										// Only violations with no status, or a single-space status
										// code, are kept for the grid.
										if (comp.ViolationStatus == null || comp.ViolationStatus.Code.CompareTo(" ") == 0)
										{
											result += compCol.Add(comp);
											if (result.HasFailed)
												break; // Do not add records during a DB error.
										}
									}
								}
							}
						}
					}
				}

				if (result.IsSuccess && compCol.Count > 0)
				{
					this.DisplayViolations = true;
				}
			}

			return result;
		}
		#endregion
	}

}
