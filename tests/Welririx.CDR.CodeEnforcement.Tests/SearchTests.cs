/*
 * Tests the case inspection search applet: its criteria and the no-result box, deleting a single
 * selected inspection through a confirm step, the type and case number pickers, the inspection
 * popup and the viewer reached by zoom. SearchCase opens the search and posts a case number. Box
 * reads a text input's value back from the HTML by matching the end of its name, which lets the
 * picker tests check what a popup wrote into the criteria.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.CDR.CodeEnforcement.Tests
{
	[Collection("Site")]
	public class SearchTests
	{
		private const string Search = "Welririx.CDR.CodeEnforcement.SearchCaseInspectionsApplet";
		private readonly SiteFixture m_site;
		public SearchTests(SiteFixture site) { m_site = site; }

		private Browser Open() { return new Browser(m_site).Start(Search); }

		private static string Box(Browser b, string id)
		{
			// The pattern expects the value attribute before the name, and the name to end in $
			// followed by the id; with no match it returns "".
			return Regex.Match(b.Html, "<input[^>]*value=\"([^\"]*)\"[^>]*name=\"[^\"]*\\$" + id + "\"").Groups[1].Value;
		}

		private Browser SearchCase(string caseNumber)
		{
			Browser b = Open();
			b.Click("btnSearch", new { ebApNumber = caseNumber });
			return b;
		}

		[Fact]
		public void SearchesByCriteriaAndNoResultRecorded()
		{
			Browser b = SearchCase("CE-5001");
			Assert.Equal(new[] { "5001", "5002" }, b.Rows("gCaseInspections"));
			b.Click("btnSearch", new { cbNoResultRecorded = true });
			Assert.Equal(new[] { "5001" }, b.Rows("gCaseInspections"));
			// With CE-500 the case criterion covers more than one case, and the inspector and date
			// range narrow the list to 5002.
			b.Click("btnSearch", new { cbNoResultRecorded = false, ebApNumber = "CE-500", ebAssignedTo = "INSP2", srScheduledDate__from = "2026-11-01", srScheduledDate__to = "2026-11-20" });
			Assert.Equal(new[] { "5002" }, b.Rows("gCaseInspections"));
			// After btnClear, neither end of the date range has a value.
			Assert.DoesNotMatch("srScheduledDate\\$(from|to)\" value=\"[^\"]", b.Click("btnClear").Html);
			Assert.Equal(new[] { "5003" }, b.Click("btnSearch", new { ebApNumber = "CE-5002" }).Rows("gCaseInspections"));
		}

		[Fact]
		public void DeletesTheSelectedInspectionAfterConfirmAndSearchesAgain()
		{
			Browser b = SearchCase("CE-5003");
			b.Click("mcDeleteInspection", new { gCaseInspections__sel = new[] { "5010" } });
			// The delete first shows a confirm message naming the inspection; nothing is removed
			// yet.
			Assert.Contains("Delete Inspection # 5010?", b.Text);
			b.Click("tbCaseDeleteConfirm");
			Assert.Contains("Inspection # 5010 has been deleted.", b.Text);
			// After confirming, the search runs again and lists the remaining two inspections.
			Assert.Equal(new[] { "5011", "5012" }, b.Rows("gCaseInspections"));
		}

		[Fact]
		public void CancelReturnsToTheSearchAndKeepsTheInspection()
		{
			Browser b = SearchCase("CE-5003");
			b.Click("mcDeleteInspection", new { gCaseInspections__sel = new[] { "5012" } });
			// Cancel on the confirm page goes back to the host search, with 5012 still listed.
			b.Click("btnCancel");
			Assert.Contains("Host.axd", b.Url);
			Assert.Contains("5012", b.Rows("gCaseInspections"));
		}

		[Fact]
		public void DeleteNeedsExactlyOneSelectedRow()
		{
			Browser b = SearchCase("CE-5003");
			b.Click("mcDeleteInspection");
			Assert.Contains("A grid entry must be selected.", b.Text);
			b.Click("mcDeleteInspection", new { gCaseInspections__sel = new[] { "5011", "5012" } });
			// Two selected rows are refused before any confirm message appears.
			Assert.Contains("Only one grid entry may be selected.", b.Text);
			Assert.DoesNotContain("Delete Inspection #", b.Text);
		}

		[Fact]
		public void InspectionWithLinkedRecordsIsNotDeleted()
		{
			Browser b = SearchCase("CE-5003");
			b.Click("mcDeleteInspection", new { gCaseInspections__sel = new[] { "5011" } });
			b.Click("tbCaseDeleteConfirm");
			// Inspection 5011 has linked records, so the confirmed delete is refused and the row
			// stays.
			Assert.Contains("The inspection cannot be deleted because other records are linked to it.", b.Text);
			Assert.Contains("5011", b.Rows("gCaseInspections"));
		}

		[Fact]
		public void CustomTypeSearchWindowWritesTheCodeIntoTheTypeCriterion()
		{
			Browser b = Open();
			// button1 opens the custom type search window, whose selection is written into
			// ebInspType.
			b.Click("button1");
			b.Click("btnSearch", new { Editbox1 = "NUISANCE" });
			Assert.Equal(new[] { "NUISANCE" }, b.Rows("gdSearch"));
			b.Click("btnSelect", new { gdSearch__sel = new[] { "NUISANCE" } });
			Assert.Equal("NUISANCE", Box(b, "ebInspType"));
		}

		[Fact]
		public void TypePopupListsTheTypesOfTheCaseTypeAndWritesTheCode()
		{
			Browser b = Open();
			// The case number posted with the pick limits the popup to the types of that case's
			// case type.
			b.Click("ebInspType$pick", new { ebApNumber = "CE-5002" });
			Assert.Equal(new[] { "NUISANCE" }, b.Rows("gdSearch"));
			b.Click("btnSelect", new { gdSearch__sel = new[] { "NUISANCE" } });
			Assert.Equal("NUISANCE", Box(b, "ebInspType"));
			b.Click("btnSearch");
			Assert.Equal(new[] { "5003" }, b.Rows("gCaseInspections"));
		}

		[Fact]
		public void TypePopupShowsExpiredTypesOnlyWhenEffectiveOnlyIsCleared()
		{
			Browser b = Open();
			b.Click("ebInspType$pick", new { ebApNumber = "CE-5001" });
			Assert.Contains("DWELLING", b.Rows("gdSearch"));
			Assert.DoesNotContain("OLDCHECK", b.Rows("gdSearch"));
			// Clearing effective-only adds the expired OLDCHECK, and the list still excludes
			// NUISANCE from another case type.
			b.Click("btnSearch", new { ckEffectiveOnly = false });
			Assert.Contains("OLDCHECK", b.Rows("gdSearch"));
			Assert.DoesNotContain("NUISANCE", b.Rows("gdSearch"));
		}

		[Fact]
		public void TypePopupWithoutACaseListsTheTypesOfEveryCaseType()
		{
			Browser b = Open();
			// With no case number posted, the popup lists the types of all case types.
			b.Click("ebInspType$pick");
			Assert.Contains("DWELLING", b.Rows("gdSearch"));
			Assert.Contains("NUISANCE", b.Rows("gdSearch"));
		}

		[Fact]
		public void CaseNumberPickerOpensTheOtherModulesPopupAndFillsTheCriterion()
		{
			Browser b = Open();
			b.Click("ebApNumber$pick");
			// The case picker popup is served by another module and named by its moniker in the
			// page text.
			Assert.Contains("Welririx.CDR.CodeEnforcement.CodeEnforcementPopupApplet", b.Text);
			b.Click("btnReturn", new { ebValue = "CE-5002" });
			Assert.Equal("CE-5002", Box(b, "ebApNumber"));
			b.Click("btnSearch");
			Assert.Equal(new[] { "5003" }, b.Rows("gCaseInspections"));
		}

		[Fact]
		public void InspectionPopupSearchesOnOpenAndHandsBackTheSelection()
		{
			// The "true" argument makes the popup search as soon as it opens.
			Browser b = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet", "true");
			Assert.Contains("5001", b.Rows("gdSearch"));
			b.Click("btnSelect");
			Assert.Contains("A grid entry must be selected.", b.Text);
			b.Click("btnSelect", new { gdSearch__sel = new[] { "5001" } });
			Assert.Contains("Default.aspx", b.Url);
		}

		[Fact]
		public void InspectionNumberZoomOpensTheViewerAndNextWalksTheGrid()
		{
			// Zooming the first grid column opens the viewer on 5001; btNext walks to 5002, and a
			// further btNext reports the last record.
			Browser b = SearchCase("CE-5001").Click("gCaseInspections$zoom$gridColumn1");
			Assert.Matches("value=\"5001\"[^>]*name=\"ebInspNo\"", b.Html);
			Assert.Matches("value=\"5002\"[^>]*name=\"ebInspNo\"", b.Click("btNext").Html);
			Assert.Contains("This is the last record.", b.Click("btNext").Text);
		}
	}
}
