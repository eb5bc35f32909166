/*
 * Exercises the result code popup, which is started with a type group and a bracketed inspection
 * list, and the re-inspection formula popup that its formula buttons open. Open optionally signs
 * in as another user, starts the popup for inspection 10002 and searches by description with the
 * effective-only box. Cell reads one grid cell back out of the raw HTML. Saves go through the
 * grid's $save control, posting deletions, row edits and a new row by field-name convention, and
 * tests reopen the popup to check what was stored.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.CDR.CodeEnforcement.Tests
{
	/// <summary>The result code popup (pick and maintain codes, formula pickers) and the formula popup.</summary>
	[Collection("Site")]
	public class ResultCodeTests
	{
		private const string Popup = "Welririx.CDR.CodeEnforcement.CaseInspectionResultCodePopupApplet";
		private readonly SiteFixture m_site;
		public ResultCodeTests(SiteFixture site) { m_site = site; }

		/// <summary>Opens the popup for inspection 10002 (a type without a filter group), listing the codes whose description is like desc.</summary>
		private Browser Open(string desc, bool effectiveOnly = true, string user = null)
		{
			Browser b = new Browser(m_site);
			// Signing in first makes the popup run as that user; without it the site's default
			// user is used.
			if (user != null) b.Open("SignIn.axd?user=" + user);
			// The search replaces the initial listing with codes whose description matches desc as
			// a pattern, for example "%" for all.
			return b.Start(Popup, "HSG,[10002]").Click("btnSearch", new { ebCodeDesc = desc, ckEffectiveOnly = effectiveOnly });
		}

		private static string Cell(Browser b, string key, string column)
		{
			// IndexOf gives the row position used in input names; a missing key gives -1, no input
			// matches, and Cell returns null.
			int i = b.Rows("gInspResult").IndexOf(key);
			// Cell inputs are named gInspResult$r{row}${column}, and the value is HTML-decoded so
			// that it compares with plain text.
			Match m = Regex.Match(b.Html, "name=\"[^\"]*gInspResult\\$r" + i + "\\$" + column + "\" value=\"([^\"]*)\"");
			return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
		}

		[Fact]
		public void PickListsTheFilterGroupCodesAndSelectHandsBackTheRow()
		{
			Browser b = new Browser(m_site).Start(Popup, "HSG,[10001]");
			// For inspection 10001 the list opens already searched, with effective codes only, so
			// HSGVOID appears only after the box is cleared.
			Assert.Equal(new[] { "HSGFAIL" }, b.Rows("gInspResult"));
			b.Click("btnSearch", new { ckEffectiveOnly = false });
			Assert.Equal(new[] { "HSGFAIL", "HSGVOID" }, b.Rows("gInspResult"));
			// The result code box starts with the group code HSG, and btnClear empties it.
			Assert.Contains("value=\"HSG\"", Regex.Match(b.Html, "<input[^>]*name=\"ebResultCode\"[^>]*>").Value);
			b.Click("btnClear");
			Assert.DoesNotContain("value=\"HSG\"", Regex.Match(b.Html, "<input[^>]*name=\"ebResultCode\"[^>]*>").Value);
			b.Click("btnSelect", new { gInspResult__sel = new[] { "HSGFAIL" } });
			// Selecting a row closes the popup and returns to Default.aspx.
			Assert.EndsWith("Default.aspx", b.Url);
		}

		[Fact]
		public void EffectiveOnlyHidesExpiredAndFutureCodesButKeepsUndatedOnes()
		{
			Browser b = Open("%");
			// Codes without dates count as effective, so they stay listed while HSGVOID and
			// HSGFUTURE drop out.
			Assert.Contains("HSGPASS", b.Rows("gInspResult"));
			Assert.Contains("HSGFAIL", b.Rows("gInspResult"));
			Assert.DoesNotContain("HSGVOID", b.Rows("gInspResult"));
			Assert.DoesNotContain("HSGFUTURE", b.Rows("gInspResult"));
			b.Click("btnSearch", new { ckEffectiveOnly = false });
			Assert.Contains("HSGVOID", b.Rows("gInspResult"));
			Assert.Contains("HSGFUTURE", b.Rows("gInspResult"));
		}

		[Fact]
		public void GridSaveAddsUpdatesAndDeletesCodes()
		{
			Browser b = Open("To %");
			Assert.Equal(new[] { "HSGDEL", "HSGEDIT" }, b.Rows("gInspResult"));
			// A __del array deletes rows by key, __r1__ edits the second listed row (rows count
			// from 0), and __new__ fields add a row, all in one save.
			b.Click("gInspResult$save", new
			{
				gInspResult__del = new[] { "HSGDEL" },
				gInspResult__r1__GDColDescription = "Edited",
				gInspResult__new__GDColInspectionResult = "HSGNEW",
				gInspResult__new__GDColDescription = "New code",
				gInspResult__new__GDColResultAction = "Comply",
			});
			Assert.Equal(new[] { "HSGEDIT", "HSGNEW" }, b.Rows("gInspResult"));
			// The popup is reopened without effective-only to read the stored state.
			b = Open("%", false);
			Assert.DoesNotContain("HSGDEL", b.Rows("gInspResult"));
			Assert.Equal("Edited", Cell(b, "HSGEDIT", "GDColDescription"));
			Assert.Equal("Comply", Cell(b, "HSGNEW", "GDColResultAction"));
		}

		[Fact]
		public void CodeUsedByAnInspectionIsNotDeleted()
		{
			Browser b = Open("Used");
			b.Click("gInspResult$save", new { gInspResult__del = new[] { "HSGUSED" } });
			// Deleting a code that an inspection uses is refused with a message.
			Assert.Contains("cannot be deleted because it is currently in use", b.Html);
			Assert.Equal(new[] { "HSGUSED" }, Open("Used").Rows("gInspResult"));
			// HSGVOID is posted for deletion together with HSGUSED, and the test expects it to
			// still be listed afterwards.
			Open("%", false).Click("gInspResult$save", new { gInspResult__del = new[] { "HSGVOID", "HSGUSED" } });
			Assert.Contains("HSGVOID", Open("%", false).Rows("gInspResult"));
		}

		[Fact]
		public void ConditionFormulaIsRefusedWhenReInspectionIsRequired()
		{
			Browser b = Open("Reinspect");
			// Giving row 0 a condition formula key is refused, because that code requires
			// re-inspection.
			b.Click("gInspResult$save", new { gInspResult__r0__gcReIspectionFrmlaKey = "10001" });
			Assert.Contains("Cannot add a ReInspection Condition Formula", b.Html);
			// The condition formula button for that code keeps the browser on the result code
			// popup, and the stored key stays empty.
			b.Click("btnConditionFormula", new { gInspResult__sel = new[] { "HSGREINSP" } });
			Assert.Contains("CaseInspectionResultCodePopup.aspx", b.Url);
			Assert.Equal("", Cell(Open("Reinspect"), "HSGREINSP", "gcReIspectionFrmlaKey"));
		}

		[Fact]
		public void FormulaPickersPutKeyAndNameInTheirOwnColumns()
		{
			Browser b = Open("Complied");
			b.Click("btnConditionFormula", new { gInspResult__sel = new[] { "HSGCOMP" } });
			// The condition formula popup lists the condition formula but not the schedule
			// formula.
			Assert.Contains("Follow-up needed", b.Html);
			Assert.DoesNotContain("In one week", b.Html);
			// button3 selects formula 10001 and returns it to the grid; the schedule popup then
			// lists only 10003.
			b.Click("button3", new { CalcGrid__sel = new[] { "10001" } });
			b.Click("btnScheduleFormula", new { gInspResult__sel = new[] { "HSGCOMP" } });
			Assert.Equal(new[] { "10003" }, b.Rows("CalcGrid"));
			b.Click("button3", new { CalcGrid__sel = new[] { "10003" } });
			// The formula keys and names land in separate columns only after the grid save.
			b.Click("gInspResult$save");
			b = Open("Complied");
			Assert.Equal("Follow-up needed", Cell(b, "HSGCOMP", "gcAddOnCondition"));
			Assert.Equal("10001", Cell(b, "HSGCOMP", "gcReIspectionFrmlaKey"));
			Assert.Equal("In one week", Cell(b, "HSGCOMP", "gcSheduleFormula"));
			Assert.Equal("10003", Cell(b, "HSGCOMP", "gcScheduleFrmlaKey"));
			// The automatic compliance status column stays empty for this code.
			Assert.Equal("", Cell(b, "HSGCOMP", "GDColAutoComplianceCodeViolationStatus"));
		}

		[Fact]
		public void FormulaPopupCodesEditsAndDeletesHandlers()
		{
			Browser b = Open("Passed");
			b.Click("btnConditionFormula", new { gInspResult__sel = new[] { "HSGPASS" } });
			// Rows carry a delete check box (CalcGrid$del), and there is no separate delete
			// button.
			Assert.Contains("name=\"CalcGrid$del\" value=\"10002\"", b.Html);
			Assert.DoesNotContain("CalcGrid$delete", b.Html);
			// button2 with 10002 ticked removes that formula from the grid.
			b.Click("button2", new { CalcGrid__del = new[] { "10002" } });
			Assert.DoesNotContain("10002", b.Rows("CalcGrid"));
			b.Click("button1");
			// button1 opens the code event applet with a context naming the case class, the
			// formula name and component.
			Assert.Contains("Welririx.EventMaintenance.CodeEventApplet", b.Text);
			Assert.Contains("Welririx.CDR.CodeEnforcement.Case, FollowUpInspectionConditionFormula, component", b.Text);
			// Returning any value brings the browser back to the formula popup.
			b.Click("btnReturn", new { ebValue = "x" });
			Assert.Contains("CaseReInspectionFrmlaPopup.aspx", b.Url);
			b.Click("CalcGrid$zoom$FormulaName");
			// Zooming the formula name shows the event context extended with key 10001.
			Assert.Contains("FollowUpInspectionConditionFormula, component, , 10001", b.Text);
			b.Click("btnCancel");
			b.Click("button3", new { CalcGrid__sel = new[] { "10001" } });
			b = Open("Passed");
			b.Click("btnConditionFormula", new { gInspResult__sel = new[] { "HSGPASS" } });
			Assert.Equal(new[] { "10001" }, b.Rows("CalcGrid"));
			// Signed in as USER1, the popup shows no delete boxes, even after a zoom and cancel.
			b = Open("Passed", user: "USER1").Click("btnConditionFormula", new { gInspResult__sel = new[] { "HSGPASS" } });
			Assert.DoesNotContain("CalcGrid$del\"", b.Click("CalcGrid$zoom$FormulaName").Click("btnCancel").Html);
			Assert.Contains("CaseReInspectionFrmlaPopup.aspx", b.Url);
			// Opened directly with a class and formula name as args, the popup lists the remaining
			// formula 10001.
			b = new Browser(m_site).Open("Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseReInspectionFrmlaPopupApplet&args=Welririx.CDR.CodeEnforcement.Case,FollowUpInspectionConditionFormula");
			Assert.Equal(new[] { "10001" }, b.Rows("CalcGrid"));
		}
	}
}
