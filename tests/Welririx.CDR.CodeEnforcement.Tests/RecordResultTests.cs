/*
 * Opens the single-inspection record-result applet for one inspection number and posts result
 * fields with btnAssignInspection. It then follows the pages that this opens, the compliance info
 * and the re-inspection pages, and reopens the inspection in a fresh Browser to see what was
 * stored. Value reads a field back by control id. Inspections lists, as one whitespace-normalised
 * string, the inspections found by the popup from 8011 upward, so tests can find the ones a
 * re-inspection created. Each test works on its own inspection number because stored results stay
 * in the shared site.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Welririx.CDR.CodeEnforcement.Tests
{
	/// <summary>Recording the result of one inspection (CaseInspectionRecordResultApplet), on the rows of seed 08-recordresult.txt.</summary>
	[Collection("Site")]
	public class RecordResultTests
	{
		private const string Applet = "Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet";
		/// <summary>
		/// Message shown when btnAssignInspection stores the result without opening another page.
		/// </summary>
		private const string Recorded = "The inspection result has been recorded.";
		private readonly SiteFixture m_site;
		public RecordResultTests(SiteFixture site) { m_site = site; }

		/// <summary>
		/// A new Browser each time means that no posted but unsaved values carry over from earlier
		/// clicks.
		/// </summary>
		private Browser Open(int inspection) { return new Browser(m_site).Start(Applet, inspection.ToString()); }

		private static string Value(Browser b, string id)
		{
			// Fields are keyed by posted name, so the control id is first mapped through Name.
			string name = b.Name(id);
			KeyValuePair<string, string> f = b.Fields().FirstOrDefault(kv => kv.Key == name);
			// A missing field gives the default pair, whose Value is null, so an absent field and
			// an empty field both read as "".
			return f.Value ?? "";
		}

		[Fact]
		public void PlainResultIsStoredAndSaveCloseReturnsToTheCaller()
		{
			Browser b = Open(8000).Click("btnAssignInspection", new { ebInspectionResult = "PASS", ebInspBy = "INSP5", ebInspectionStartedDate = "12/14/2026 09:05", ebInspHrs = "0.75" });
			Assert.Contains(Recorded, b.Text);
			// Save-and-close posts the form again, so the 1.25 hours override the 0.75 stored a
			// step earlier, and the browser returns to the caller page.
			b.Click("btnSaveClose", new { ebInspHrs = "1.25" });
			Assert.EndsWith("/Default.aspx", b.Url);
			b = Open(8000);
			Assert.Equal("PASS", Value(b, "ebInspectionResult"));
			Assert.Equal("1.25", Value(b, "ebInspHrs"));
			// The start date posted with the first click is still stored after save-and-close.
			Assert.Equal("12/14/2026 09:05", Value(b, "ebInspectionStartedDate"));
		}

		[Fact]
		public void CodeOutsideTheTypesGroupAndInspectorWhoIsNotOneAreRefused()
		{
			// A result code outside the type's group is refused with the first message.
			Browser b = Open(8001).Click("btnAssignInspection", new { ebInspectionResult = "EXCLUDED", ebInspBy = "INSP5" });
			Assert.Contains("Invalid Inspection Result", b.Html);
			// The second click posts only the result and inspector again, and this time the
			// inspector check fails.
			b.Click("btnAssignInspection", new { ebInspectionResult = "PASS", ebInspBy = "CLERK3" });
			Assert.Contains("Invalid Inspector", b.Html);
			Assert.DoesNotContain(Recorded, b.Text);
			// After both refusals the reopened inspection still has an empty result.
			Assert.Equal("", Value(Open(8001), "ebInspectionResult"));
		}

		[Fact]
		public void PartialResultSchedulesTheReInspectionOfAnInspectorOnly()
		{
			// PARTIAL with cbPartial ticked leads to the compliance re-inspection page rather than
			// the plain stored message.
			Browser b = Open(8005).Click("btnAssignInspection", new { ebInspectionResult = "PARTIAL", ebInspBy = "INSP5", cbPartial = true });
			Assert.Contains("CaseComplianceInfoReInspection.aspx", b.Url);
			// CLERK3 is refused as the assignee, and the page stays open for a corrected post.
			b.Click("btnOK", new { EBViolationStatus = "FIXED", EBAssignedTo = "CLERK3", EBScheduledDateTime = "12/22/2026 09:00" });
			Assert.Contains("The assigned employee is not an inspector", b.Text);
			// Only the assignee is posted again; the status and date from the refused post still
			// hold for this test to pass.
			b.Click("btnOK", new { EBAssignedTo = "INSP5" });
			Assert.Contains("CaseInspectionRecordResult.aspx", b.Url);
			// The new inspection appears with its case number, type, scheduled time and inspector
			// in one whitespace-normalised line.
			Assert.Contains("CE-8003 ROUTINE 12/22/2026 09:00 INSP5", Inspections(b));
		}

		/// <summary>The inspections above the seeded ones, as the inspection popup lists them.</summary>
		private string Inspections(Browser b)
		{
			// Only a lower bound is posted, so every inspection from 8011 up is listed.
			b = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet").Click("btnSearch", new { srInspNo__from = "8011" });
			// Splitting on a null separator array splits on whitespace, and joining with one space
			// flattens the page text for phrase matching.
			return string.Join(" ", b.Text.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries));
		}

		[Fact]
		public void ComplianceResultRecordsTheStatusOnTheOpenViolations()
		{
			Browser b = Open(8003).Click("btnAssignInspection", new { ebInspectionResult = "COMPLIED", ebInspBy = "INSP5" });
			// COMPLIED opens the compliance info page, which lists the open violation with its
			// current CITED status.
			Assert.Contains("CaseComplianceInfo.aspx", b.Url);
			Assert.Contains("CITED", b.Text);
			b.Click("btnOK");
			// OK with no status posted is refused with a Required marker.
			Assert.Contains("Required", b.Html);
			b.Click("btnOK", new { EBViolationStatus = "FIXED", EBStatusDateTime = "12/15/2026 09:30" });
			Assert.Contains("CaseInspectionRecordResult.aspx", b.Url);
			// Clicking btnAssignInspection with nothing posted reopens the record page showing the
			// violation with its new status and date.
			b = Open(8003).Click("btnAssignInspection");
			Assert.Contains("Fence down FIXED 12/15/2026 09:30", string.Join(" ", b.Text.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries)));
		}

		[Fact]
		public void AutomaticComplianceStatusUpdatesTheViolationsWithoutTheModal()
		{
			// AUTOCOMPLY stores the result and shows the stored message directly, with no
			// compliance page in between.
			Browser b = Open(8004).Click("btnAssignInspection", new { ebInspectionResult = "AUTOCOMPLY", ebInspBy = "INSP5" });
			Assert.Contains(Recorded, b.Text);
			b = Open(8009).Click("btnAssignInspection", new { ebInspectionResult = "COMPLIED", ebInspBy = "INSP5" });
			Assert.Contains("CaseComplianceInfo.aspx", b.Url);
			Assert.Contains("AUTOFIXED", b.Text);
			// The compliance page for 8009 shows AUTOFIXED and no CITED status.
			Assert.DoesNotContain("CITED", b.Text);
		}

		[Fact]
		public void ScheduleConditionThatAnswersNoLeavesTheReInspectionUnscheduled()
		{
			Browser b = Open(8010).Click("btnAssignInspection", new { ebInspectionResult = "PARTIAL", ebInspBy = "INSP5", cbPartial = true });
			b.Click("btnOK", new { EBViolationStatus = "FIXED", EBScheduledDateTime = "12/23/2026 09:00" });
			// When the schedule condition answers no, the page reports that the re-inspection was
			// not scheduled.
			Assert.Contains("could not be scheduled because the schedule condition was not met", b.Text);
			Assert.Equal("PARTIAL", Value(b, "ebInspectionResult"));
			// The PARTIAL result is still kept, yet no new inspection for CE-8005 appears among
			// those from 8011 up.
			Assert.DoesNotContain("CE-8005", Inspections(b));
		}

		[Fact]
		public void TabsFillWhenTheyAreShown()
		{
			Browser b = Open(8006);
			// The log grid is not in the markup until its tab is shown; the tab click passes the
			// page name as its argument.
			Assert.DoesNotContain("gInspLog", b.Html);
			b.Click("tpResultInfo$tab", null, "tpgLog");
			Assert.Equal(new[] { "8000" }, b.Rows("gInspLog"));
			Assert.Contains("Inspection scheduled", b.Text);
			b.Click("tpResultInfo$tab", null, "tpgComments");
			Assert.Contains("hcInspComments", b.Html);
		}

		[Fact]
		public void PickersWriteBackAndTheCaseViewerIsTheOtherModulesPage()
		{
			// The result picker opens the filter code popup, and btnReturn writes the returned
			// code into the result box.
			Browser b = Open(8007).Click("ebInspectionResult$pick");
			Assert.Contains("CaseFilterCodePopupApplet", b.Text);
			b.Click("btnReturn", new { ebValue = "PASS" });
			Assert.Equal("PASS", Value(b, "ebInspectionResult"));
			// The same-trip picker opens the inspection popup; a search from 8000 to 8001 and a
			// selection write 8001 back.
			b.Click("ebSameTripInspNo$pick").Click("btnSearch", new { srInspNo__from = "8000", srInspNo__to = "8001" }).Click("btnSelect", new { gdSearch__sel = new[] { "8001" } });
			Assert.Equal("8001", Value(b, "ebSameTripInspNo"));
			b.Click("btnCaseViewer");
			Assert.Contains("CaseViewerApplet", b.Text);
			// The case viewer page belongs to another module and receives 8004 as its args.
			Assert.Contains("<span id=\"args\">8004</span>", b.Html);
		}

		[Fact]
		public void CancelReturnsWithoutStoringTheResult()
		{
			// The values posted with btnCancel are discarded: the browser returns to the caller
			// and the reopened result is empty.
			Browser b = Open(8006).Click("btnCancel", new { ebInspectionResult = "PASS", ebInspBy = "INSP5" });
			Assert.EndsWith("/Default.aspx", b.Url);
			Assert.Equal("", Value(Open(8006), "ebInspectionResult"));
		}

		[Fact]
		public void ReInspectionModalOffersTheCasesInspectorAndOkSchedulesIt()
		{
			// FAIL opens the re-inspection page with the assignee already filled in as INSP5.
			Browser b = Open(8002).Click("btnAssignInspection", new { ebInspectionResult = "FAIL", ebInspBy = "INSP5" });
			Assert.Contains("CaseReInspection.aspx", b.Url);
			Assert.Equal("INSP5", Value(b, "EBAssignedTo"));
			b.Click("btnOK", new { EBScheduledDateTime = "12/28/2026 09:00" });
			// The FAIL result is stored as well as the new inspection.
			Assert.Equal("FAIL", Value(Open(8002), "ebInspectionResult"));
			Assert.Contains("CE-8000 ROUTINE 12/28/2026 09:00 INSP5", Inspections(b));
		}

		[Fact]
		public void NextInspectionOfTheSameTypeKeepsSaveOffWithoutTheRecordRight()
		{
			Browser b = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultSearchApplet").Click("button1", new { ebCaseNumber = "CE-103" });
			// Opening case CE-103's inspection from the search leads to the record page for 103.
			b.Click("button3", new { gCaseInspections__sel = new[] { "103" } });
			// The pattern requires the disabled attribute within the btnSaveClose tag itself, on
			// this page and again after btnNext.
			Assert.Matches("name=\"btnSaveClose\"[^>]*disabled", b.Html);
			Assert.Matches("name=\"btnSaveClose\"[^>]*disabled", b.Click("btnNext").Html);
		}

		[Fact]
		public void DetailAddedThroughTheTypePopupAndViolationStatusUpdateAreStored()
		{
			// The detail tab is tabPage8; btnAddInspectionDetail opens the detail type grid, which
			// includes type 8003.
			Browser b = Open(8007).Click("tpResultInfo$tab", null, "tabPage8").Click("btnAddInspectionDetail");
			Assert.Contains("8003", b.Rows("InspectionDetailTypeGrid"));
			// Picking row 8000 and selecting it adds one detail, shown as Noise.
			b.Click("InspectionDetailTypeGrid$pickrow", null, "8000").Click("NavBarSelectButton");
			Assert.Contains("Noise", b.Text);
			Assert.Single(b.Rows("gridInspectionDetails"));
			// The status update works on the violation chosen in gViolatedCode, here 8004.
			b.Click("tpResultInfo$tab", null, "tpgCodeViolations").Click("btnUpdateStatus", new { gViolatedCode__sel = new[] { "8004" } });
			b.Click("btnSave", new { ebStatus = "FIXED", ebStatusDate = "12/20/2026 10:00" });
			b = Open(8007).Click("tpResultInfo$tab", null, "tpgCodeViolations");
			// After reopening, the violation line carries the posted status and date.
			Assert.Contains("Grass clippings FIXED 12/20/2026 10:00", string.Join(" ", b.Text.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries)));
		}
	}
}
