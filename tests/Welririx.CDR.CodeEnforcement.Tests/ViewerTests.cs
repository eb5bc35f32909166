using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.CDR.CodeEnforcement.Tests
{
	/// <summary>The case inspection viewer (seed 07-viewer.txt).</summary>
	[Collection("Site")]
	public class ViewerTests
	{
		private const string Viewer = "Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet";
		private readonly SiteFixture m_site;
		public ViewerTests(SiteFixture site) { m_site = site; }

		private Browser Open(string key) { return new Browser(m_site).Start(Viewer, key); }
		/// <summary>
		/// Tabs are switched by posting the page name as the value of "tpCaseInfo$tab".
		/// </summary>
		private static Browser Tab(Browser b, string tab) { return b.Click("tpCaseInfo$tab", null, tab); }
		private static string Value(Browser b, string id)
		{
			// The "$" prefix is optional and value must come before name. No match gives "".
			return Regex.Match(b.Html, "<input[^>]*value=\"([^\"]*)\"[^>]*name=\"([^\"]*\\$)?" + Regex.Escape(id) + "\"").Groups[1].Value;
		}
		private static string[] Tabs(Browser b)
		{
			// Tab page names come from the values of "$tab" inputs, in page order.
			return Regex.Matches(b.Html, "\\$tab\" value=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
		}

		[Fact]
		public void ViewShowsTheInspectionItsCaseAndItsType()
		{
			Browser b = Open("7001");
			Assert.Equal("VISIT", Value(b, "ebInspType"));
			// Dates render as month/day/year and 24-hour time.
			Assert.Equal("12/14/2026 09:00", Value(b, "ebInspSched"));
			Assert.Contains("tabHistory", Tabs(b));
			Assert.DoesNotContain("tabPageHidden", Tabs(b));
			Tab(b, "tabPage2");
			Assert.Equal("CE-7000", Value(b, "ebCaseNo"));
			Assert.Equal("Housing", Value(b, "ebCaseType"));
			Tab(b, "tabHistory");
			// The history lists the inspection itself along with the others: 7001 through 7004.
			Assert.Equal(new[] { "7001", "7002", "7003", "7004" }, b.Rows("historyGrid"));
		}

		[Fact]
		public void WithoutViewRightsOnlyTheNoAccessTabShows()
		{
			Browser b = Open("7004");
			Assert.Equal(new[] { "tabPageHidden" }, Tabs(b));
			Assert.Contains("You do not have access to view this inspection.", b.Text);
		}

		[Fact]
		public void NextAndPreviousWalkTheRowsOfTheZoomedGrid()
		{
			Browser b = Tab(Open("7001"), "tabHistory").Click("historyGrid$zoom$gcKey");
			Assert.Equal("7001", Value(b, "ebInspNo"));
			// Edit, then Next twice, goes from 7001 to 7003.
			Assert.Equal("7003", Value(b.Click("btEdit").Click("btNext").Click("btNext"), "ebInspNo"));
			// Moving to another record leaves edit mode, so fields are disabled again.
			Assert.Matches("name=\"[^\"]*ebInspLocation\" disabled", b.Html);
			Assert.Equal("7002", Value(b.Click("btPrevious"), "ebInspNo"));
			// Previous on the first row stays put and reports it.
			Assert.Contains("This is the first record.", b.Click("btPrevious").Click("btPrevious").Text);
			Assert.Equal("7001", Value(b, "ebInspNo"));
		}

		[Fact]
		public void EditAndSaveStoresTheChanges()
		{
			Browser b = Open("7101").Click("btEdit").Click("btSave", new { ebInspSched = "12/23/2026 14:00", htmlcComments = "Rescheduled", ebInspAssignedTo = "INSP2" });
			Assert.Matches("value=\"12/23/2026 14:00\" name=\"[^\"]*ebInspSched\" disabled", b.Html);
			// "id=" right after the name means there is no disabled attribute, so Edit re-enabled
			// the field.
			Assert.Matches("name=\"[^\"]*ebInspSched\" id=", b.Click("btEdit").Html);
			// Reopening checks the stored values, not the echoed form.
			b = Open("7101");
			Assert.Equal("12/23/2026 14:00", Value(b, "ebInspSched"));
			Assert.Equal("INSP2", Value(b, "ebInspAssignedTo"));
			Assert.Contains("Rescheduled", b.Text);
		}

		[Fact]
		public void WithoutTheUpdateRightTheFieldsStayReadOnlyAndSaveStoresNothing()
		{
			Browser b = Open("7003");
			Assert.Matches("name=\"[^\"]*ebInspLocation\" disabled", b.Html);
			Assert.Contains("You do not have access to edit this inspection.", b.Click("btEdit").Text);
			b.Click("btSave", new { ebInspLocation = "Front porch" });
			Assert.DoesNotContain("Front porch", Open("7003").Html);
		}

		[Fact]
		public void DeleteKeepsTheDetailsTheUserMayNotDelete()
		{
			Browser b = Tab(Open("7201"), "tabPage9");
			// Both rows are posted for delete. Only 7201 goes, and 7202 stays because its detail
			// type is Locked.
			b.Click("gridInspectionDetails$delete", new { gridInspectionDetails__del = new[] { "7201", "7202" } });
			Assert.Contains("User does not have access to delete Locked detail inspection details.", b.Text);
			Assert.Equal(new[] { "7202" }, b.Rows("gridInspectionDetails"));
			Tab(b, "tabPage7").Click("btnAddDetail");
			Assert.Contains("Welririx.CDR.CodeEnforcement.CaseDetailsPopupApplet", b.Html);
			Assert.Equal(new[] { "7201" }, b.Click("btnCancel").Rows("gridCaseDetails"));
		}

		[Fact]
		public void UpdateStatusWithNoViolationSelectedAsksForOne()
		{
			Browser b = Tab(Open("7301"), "tabPage5");
			Assert.Equal(new[] { "7301", "7302" }, b.Rows("gViolatedCode"));
			Assert.Contains("<span class=\"validation\">A grid entry must be selected.</span>", b.Click("btnUpdateStatus").Html);
		}

		[Fact]
		public void RecordResultsFromHistoryWithNoRowSelectedSaysSo()
		{
			Browser b = Tab(Open("7401"), "tabHistory").Click("btnRecordResults");
			Assert.Contains("No inspections are selected in the grid.", b.Text);
		}

		[Fact]
		public void DrillDownsReachTheOtherModulesWithTheCaseKeys()
		{
			Browser b = Tab(Open("7001"), "tabPage3");
			Assert.DoesNotContain("ebAsset", b.Html);
			b.Click("ebParcel$pick");
			// Drill-down pages echo the moniker and arguments. The parcel viewer gets key 7040.
			Assert.Contains("Welririx.Property.ParcelViewerApplet</span></p><p>Arguments: <span id=\"args\">7040<", b.Html);
			Tab(b.Click("btnCancel"), "tabPage3").Click("ebAddress$pick");
			Assert.Contains("Welririx.Property.AddressViewerApplet</span></p><p>Arguments: <span id=\"args\">7050, True<", b.Html);
			Tab(b.Click("btnCancel"), "tabPage2").Click("ebCaseNo$pick");
			Assert.Contains("Welririx.CDR.CodeEnforcement.CaseViewerApplet</span></p><p>Arguments: <span id=\"args\">7000<", b.Html);
		}

		[Fact]
		public void SameTripPickerWritesTheChosenInspectionBack()
		{
			Browser b = Tab(Open("7001"), "tabPage4").Click("ebInspSameTripInsp$pick");
			// Equal from and to bounds narrow the search to the single inspection 7002.
			b.Click("btnSearch", new { srInspNo__from = "7002", srInspNo__to = "7002" });
			b.Click("btnSelect", new { gdSearch__sel = new[] { "7002" } });
			Assert.Equal("7002", Value(b, "ebInspSameTripInsp"));
		}

		[Fact]
		public void SitePropertyConstraintOfTheMilestoneHidesTheSiteTab()
		{
			Assert.DoesNotContain("tabPage3", Tabs(Open("7501")));
			// 7001 serves as the control case: without that constraint the site tab shows.
			Assert.Contains("tabPage3", Tabs(Open("7001")));
		}

		[Fact]
		public void UpdateStatusIsStoredAndRecordedResultShowsBackInTheViewer()
		{
			Browser b = Tab(Open("7301"), "tabPage5").Click("btnUpdateStatus", new { gViolatedCode__sel = new[] { "7302" } });
			b.Click("btnSave", new { ebStatus = "CLOSED", ebStatusDate = "12/20/2026 10:00" });
			// Whitespace is collapsed because Text puts spaces around every tag.
			Assert.Contains("Junk car CLOSED 12/20/2026 10:00", Regex.Replace(b.Text, "\\s+", " "));
			// Recording a result from the viewer's menu must show up on tabPage4.
			b.Click("mcInspRecordResults").Click("btnSaveClose", new { ebInspectionResult = "SATISFIED", ebInspBy = "INSP1" });
			Assert.Equal("SATISFIED", Value(Tab(b, "tabPage4"), "ebInspResult"));
		}
	}
}
