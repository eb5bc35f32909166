/*
 * Drives the record-result search applet and the group applet through a Browser built on the
 * shared SiteFixture, and asserts on the grids, URLs and page text that each click produces.
 * SearchCase and OpenGroup chain the steps: a search by case number with button1, then button3
 * with the selected inspection keys. Each group test therefore starts from the search page, and
 * the group page returns there after a save or cancel. Tests that save work on case numbers that
 * no other test here uses, because results written by one test stay in the shared site.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.CDR.CodeEnforcement.Tests
{
	/// <summary>Record one result for several inspections, and the record-result search (seed 09-group.txt).</summary>
	[Collection("Site")]
	public class GroupTests
	{
		/// <summary>
		/// Started through Browser.Start, so the page runs inside Host.axd, which the tests check
		/// after cancel and save.
		/// </summary>
		private const string Search = "Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultSearchApplet";
		/// <summary>
		/// Opened directly through Applet.axd with a bracketed, semicolon-separated list of
		/// inspection numbers as args, such as [9051;9052].
		/// </summary>
		private const string Group = "Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultGroupApplet";
		private readonly SiteFixture m_site;
		public GroupTests(SiteFixture site) { m_site = site; }

		private Browser SearchCase(string caseNumber)
		{
			// The anonymous object maps control names to the values posted with the click, so
			// ebCaseNumber fills the case criterion before button1 runs the search.
			return new Browser(m_site).Start(Search).Click("button1", new { ebCaseNumber = caseNumber });
		}

		private Browser OpenGroup(string caseNumber, params string[] keys)
		{
			// A field name ending in __sel with an array posts those row keys as the grid
			// selection, so button3 opens the group page for exactly the keys given.
			return SearchCase(caseNumber).Click("button3", new { gCaseInspections__sel = keys });
		}

		[Fact]
		public void SearchListsTheUsersOpenInspectionsAndOpensTheGroupForSeveral()
		{
			// Opening the search with the argument 9001 already lists rows without a click, the
			// same two that the case search for CE-9010 returns.
			Assert.Equal(new[] { "9011", "9012" }, new Browser(m_site).Start(Search, "9001").Rows("gCaseInspections"));
			Browser b = SearchCase("CE-9010");
			Assert.Equal(new[] { "9011", "9012" }, b.Rows("gCaseInspections"));
			// With no selection, button3 only shows the message, and the same Browser is then
			// reused with a selection.
			Assert.Contains("No inspections are selected in the grid.", b.Click("button3").Text);
			b.Click("button3", new { gCaseInspections__sel = new[] { "9011", "9012" } });
			Assert.Contains("CaseInspectionRecordResultGroup.aspx", b.Url);
			Assert.Contains("have no open code violations", b.Text);
			b.Click("nbCancel");
			// Cancel returns to the host page, and the grid still lists both inspections, so
			// nothing was recorded.
			Assert.Contains("Host.axd", b.Url);
			Assert.Equal(new[] { "9011", "9012" }, b.Rows("gCaseInspections"));
		}

		[Fact]
		public void GroupNamePickerOpensTheOtherModulesPopup()
		{
			// A $pick suffix clicks the picker of that box; the popup belongs to another module
			// and is served through HostApplet.axd, whose text names the applet moniker.
			Browser b = SearchCase("CE-9010").Click("ebGroupName$pick", new { ebGroupName = "North" });
			Assert.Contains("HostApplet.axd", b.Url);
			Assert.Contains("Welririx.CDR.ApplicationGroupPopupApplet", b.Text);
			// Returning a value from the popup brings back the search page with its grid
			// unchanged.
			b.Click("btnReturn", new { ebValue = "North district" });
			Assert.Equal(new[] { "9011", "9012" }, b.Rows("gCaseInspections"));
		}

		[Fact]
		public void GroupRecordStoresTheResultOnEveryInspectionAndSearchesAgain()
		{
			Browser b = OpenGroup("CE-9020", "9021", "9022");
			// Two inspections are selected, but the violation grid holds one row, 9021.
			Assert.Equal(new[] { "9021" }, b.Rows("gInspCodeViols"));
			// Besides the result and inspector, the save posts a start date, odometer readings and
			// a same-trip inspection number, which the viewer checks below read back from 9022.
			b.Click("nbSave", new { ebInspResult = "CLEARED", ebInspBy = "INSP1", ebInspStartedDate = "11/05/2026 09:00", ebInspOdometerStart = "1200", ebInspOdometerStop = "1234", ebSameTripInspNo = "9021" });
			Assert.Contains("Host.axd", b.Url);
			// After the save the case has no open inspections left, so both selected inspections
			// were recorded.
			Assert.Empty(b.Rows("gCaseInspections"));
			Browser p = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet")
				.Click("btnSearch", new { srInspNo__from = "9021", srInspNo__to = "9022" });
			Assert.Equal(new[] { "9021", "9022" }, p.Rows("gdSearch"));
			// Splitting on "CLEARED" yields one more piece than there are occurrences, so a count
			// of 2 means both inspections in the 9021 to 9022 range show the result.
			Assert.Equal(2, p.Text.Split(new[] { "CLEARED" }, System.StringSplitOptions.None).Length - 1);
			// what the page does not set stays, what it sets is stored
			Browser v = new Browser(m_site).Open("Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&args=9022");
			// The viewer is opened directly for 9022 only, the second inspection of the group.
			Assert.Contains("Gate code 1234", v.Text);
			// Whitespace is collapsed to single spaces so that the start and stop readings compare
			// as one phrase, whatever markup lies between them.
			Assert.Contains("1200 Odometer Stop 1234", Regex.Replace(v.Click("tpCaseInfo$tab", null, "tabPage4").Text, "\\s+", " "));
			// The same-trip box of 9022 carries 9021, the value posted as ebSameTripInspNo.
			Assert.Matches("value=\"9021\"[^>]*ebInspSameTripInsp\"", v.Html);
		}

		[Fact]
		public void AnInspectionThatFailsToLoadOpensNoWindow()
		{
			// The list holds 9099 next to 9091; one failed load is enough for the applet to open
			// no view, and the page names the inspection it could not load.
			Browser b = new Browser(m_site).Open("Applet.axd?moniker=" + Group + "&args=[9091;9099]");
			Assert.Contains("opened no view", b.Text);
			Assert.Contains("Unable to load Inspection # 9099.", b.Text);
		}

		[Fact]
		public void InspectionsWithoutTheRecordRightAreSkippedAndNamed()
		{
			// Save records what it can: 9031 leaves the open list while 9041, without the right,
			// is named in the message.
			Browser b = OpenGroup("CE-903", "9031", "9041").Click("nbSave", new { ebInspResult = "CLEARED", ebInspBy = "INSP1" });
			Assert.Contains("You do not have access to record results for Inspection # 9041.", b.Text);
			// Only the skipped inspection is still open on the case after the page returns to the
			// search.
			Assert.Equal(new[] { "9041" }, b.Rows("gCaseInspections"));
		}

		[Fact]
		public void InspectedByWhoIsNotAnInspectorIsRefused()
		{
			Browser b = OpenGroup("CE-9090", "9091", "9092").Click("nbSave", new { ebInspResult = "CLEARED", ebInspBy = "CLERK1" });
			// A refused inspector keeps the browser on the group page with the error instead of
			// returning to the search.
			Assert.Contains("CaseInspectionRecordResultGroup.aspx", b.Url);
			Assert.Contains("The employee is not an inspector.", b.Text);
		}

		[Fact]
		public void ComplyResultWithAnAutomaticStatusClosesTheCasesViolations()
		{
			Browser b = OpenGroup("CE-9050", "9051", "9052");
			Assert.Equal(new[] { "9051" }, b.Rows("gInspCodeViols"));
			// The AUTOCLOSE result is posted with no status update on the violation grid.
			b.Click("nbSave", new { ebInspResult = "AUTOCLOSE", ebInspBy = "INSP1" });
			Assert.Empty(b.Rows("gCaseInspections"));
			// Reopening the same pair shows that the case now has no open violations.
			Browser g = new Browser(m_site).Open("Applet.axd?moniker=" + Group + "&args=[9051;9052]");
			Assert.Contains("have no open code violations", g.Text);
		}

		[Fact]
		public void UpdateStatusWithoutASelectedViolationAsksForOne()
		{
			Browser b = OpenGroup("CE-9070", "9071", "9072");
			Assert.Equal(new[] { "9071", "9072" }, b.Rows("gInspCodeViols"));
			// Clicking btnUpdateStatus without a gInspCodeViols__sel entry leaves the group page
			// in place with the selection message.
			b.Click("btnUpdateStatus");
			Assert.Contains("CaseInspectionRecordResultGroup.aspx", b.Url);
			Assert.Contains("A grid entry must be selected.", b.Text);
		}

		[Fact]
		public void SameTripPickerWritesTheChosenInspectionBack()
		{
			// The group applet is started directly with two inspections, and the same-trip picker
			// opens the inspection popup.
			Browser b = new Browser(m_site).Start(Group, "[9081;9082]").Click("ebSameTripInspNo$pick");
			b.Click("btnSearch", new { srInspNo__from = "9082", srInspNo__to = "9082" }).Click("btnSelect", new { gdSearch__sel = "9082" });
			Assert.Contains("CaseInspectionRecordResultGroup.aspx", b.Url);
			// First throws if the field is missing, so this also asserts that the box is present
			// on the page that comes back.
			Assert.Equal("9082", b.Fields().First(f => f.Key == "ebSameTripInspNo").Value);
		}

		[Fact]
		public void StatusUpdateLeavesTheOpenListAndRescheduleRecordsAndReschedulesEach()
		{
			// Selecting 9061 in the violation grid opens the status modal for that violation.
			Browser b = OpenGroup("CE-9060", "9061", "9062").Click("btnUpdateStatus", new { gInspCodeViols__sel = new[] { "9061" } });
			b.Click("btnSave", new { ebStatus = "FIXED", ebStatusDate = "11/20/2026 10:00" });
			// Once a violation has the new status, it drops out of the open-violation grid.
			Assert.Empty(b.Rows("gInspCodeViols"));
			b.Click("nbSave", new { ebInspResult = "RESCHED", ebInspBy = "INSP1" });
			// RESCHED leads to the re-inspection page before anything returns to the search.
			Assert.Contains("CaseReInspection.aspx", b.Url);
			b.Click("btnOK", new { EBScheduledDateTime = "12/01/2026 09:00", EBAssignedTo = "INSP1" });
			// Except removes the two recorded inspections and also removes duplicates, so a count
			// of 2 means two distinct new inspection keys, one rescheduled from each.
			Assert.Equal(2, b.Rows("gCaseInspections").Except(new[] { "9061", "9062" }).Count());
			Browser p = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet").Click("btnSearch", new { srInspNo__from = "9061", srInspNo__to = "9062" });
			// Both original inspections carry the RESCHED result after the re-inspection is
			// confirmed.
			Assert.Equal(2, p.Text.Split(new[] { "RESCHED" }, System.StringSplitOptions.None).Length - 1);
		}
	}
}
