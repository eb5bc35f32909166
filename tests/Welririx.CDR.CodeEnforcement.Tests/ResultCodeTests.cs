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
		private Browser Open(string desc, bool effectiveOnly = true)
		{
			return new Browser(m_site).Start(Popup, "J10,[10002]").Click("btnSearch", new { ebCodeDesc = desc, ckEffectiveOnly = effectiveOnly });
		}

		private static string Cell(Browser b, string key, string column)
		{
			int i = b.Rows("gInspResult").IndexOf(key);
			Match m = Regex.Match(b.Html, "name=\"[^\"]*gInspResult\\$r" + i + "\\$" + column + "\" value=\"([^\"]*)\"");
			return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
		}

		[Fact]
		public void PickListsTheFilterGroupCodesAndSelectHandsBackTheRow()
		{
			Browser b = new Browser(m_site).Start(Popup, "J10,[10001]");
			Assert.Equal(new[] { "J10B" }, b.Rows("gInspResult"));
			b.Click("btnSearch", new { ckEffectiveOnly = false });
			Assert.Equal(new[] { "J10B", "J10X" }, b.Rows("gInspResult"));
			Assert.Contains("value=\"J10\"", Regex.Match(b.Html, "<input[^>]*name=\"ebResultCode\"[^>]*>").Value);
			b.Click("btnClear");
			Assert.DoesNotContain("value=\"J10\"", Regex.Match(b.Html, "<input[^>]*name=\"ebResultCode\"[^>]*>").Value);
			b.Click("btnSelect", new { gInspResult__sel = new[] { "J10B" } });
			Assert.EndsWith("Default.aspx", b.Url);
		}

		[Fact]
		public void EffectiveOnlyHidesExpiredAndFutureCodesButKeepsUndatedOnes()
		{
			Browser b = Open("J10 %");
			Assert.Contains("J10A", b.Rows("gInspResult"));
			Assert.Contains("J10B", b.Rows("gInspResult"));
			Assert.DoesNotContain("J10X", b.Rows("gInspResult"));
			Assert.DoesNotContain("J10F", b.Rows("gInspResult"));
			b.Click("btnSearch", new { ckEffectiveOnly = false });
			Assert.Contains("J10X", b.Rows("gInspResult"));
			Assert.Contains("J10F", b.Rows("gInspResult"));
		}

		[Fact]
		public void GridSaveAddsUpdatesAndDeletesCodes()
		{
			Browser b = Open("J10 To %");
			Assert.Equal(new[] { "J10D", "J10E" }, b.Rows("gInspResult"));
			b.Click("gInspResult$save", new
			{
				gInspResult__del = new[] { "J10D" },
				gInspResult__r1__GDColDescription = "J10 Edited",
				gInspResult__new__GDColInspectionResult = "J10N",
				gInspResult__new__GDColDescription = "J10 New code",
				gInspResult__new__GDColResultAction = "Comply",
			});
			Assert.Equal(new[] { "J10E", "J10N" }, b.Rows("gInspResult"));
			b = Open("J10 %", false);
			Assert.DoesNotContain("J10D", b.Rows("gInspResult"));
			Assert.Equal("J10 Edited", Cell(b, "J10E", "GDColDescription"));
			Assert.Equal("Comply", Cell(b, "J10N", "GDColResultAction"));
		}

		[Fact]
		public void CodeUsedByAnInspectionIsNotDeleted()
		{
			Browser b = Open("J10 Used");
			b.Click("gInspResult$save", new { gInspResult__del = new[] { "J10U" } });
			Assert.Contains("cannot be deleted because it is currently in use", b.Html);
			Assert.Equal(new[] { "J10U" }, Open("J10 Used").Rows("gInspResult"));
		}

		[Fact]
		public void ConditionFormulaIsRefusedWhenReInspectionIsRequired()
		{
			Browser b = Open("J10 Reinspect");
			b.Click("gInspResult$save", new { gInspResult__r0__gcReIspectionFrmlaKey = "10001" });
			Assert.Contains("Cannot add a ReInspection Condition Formula", b.Html);
			b.Click("btnConditionFormula", new { gInspResult__sel = new[] { "J10R" } });
			Assert.Contains("CaseInspectionResultCodePopup.aspx", b.Url);
			Assert.Equal("", Cell(Open("J10 Reinspect"), "J10R", "gcReIspectionFrmlaKey"));
		}

		[Fact]
		public void FormulaPickersPutKeyAndNameInTheirOwnColumns()
		{
			Browser b = Open("J10 Complied");
			b.Click("btnConditionFormula", new { gInspResult__sel = new[] { "J10C" } });
			Assert.Contains("J10 Follow-up needed", b.Html);
			Assert.DoesNotContain("J10 In one week", b.Html);
			b.Click("button3", new { CalcGrid__sel = new[] { "10001" } });
			b.Click("btnScheduleFormula", new { gInspResult__sel = new[] { "J10C" } });
			Assert.Equal(new[] { "10003" }, b.Rows("CalcGrid"));
			b.Click("button3", new { CalcGrid__sel = new[] { "10003" } });
			b.Click("gInspResult$save");
			b = Open("J10 Complied");
			Assert.Equal("J10 Follow-up needed", Cell(b, "J10C", "gcAddOnCondition"));
			Assert.Equal("10001", Cell(b, "J10C", "gcReIspectionFrmlaKey"));
			Assert.Equal("J10 In one week", Cell(b, "J10C", "gcSheduleFormula"));
			Assert.Equal("10003", Cell(b, "J10C", "gcScheduleFrmlaKey"));
			Assert.Equal("", Cell(b, "J10C", "GDColAutoComplianceCodeViolationStatus"));
		}

		[Fact]
		public void FormulaPopupCodesEditsAndDeletesHandlers()
		{
			Browser b = Open("J10 Passed");
			b.Click("btnConditionFormula", new { gInspResult__sel = new[] { "J10A" } });
			b.Click("button1");
			Assert.Contains("Welririx.EventMaintenance.CodeEventApplet", b.Text);
			Assert.Contains("Welririx.CDR.CodeEnforcement.Case, FollowUpInspectionConditionFormula, component", b.Text);
			b.Click("btnReturn", new { ebValue = "x" });
			Assert.Contains("CaseReInspectionFrmlaPopup.aspx", b.Url);
			b.Click("CalcGrid$zoom$FormulaName");
			Assert.Contains("FollowUpInspectionConditionFormula, component, , 10001", b.Text);
			b.Click("btnCancel");
			b.Click("button2", new { CalcGrid__del = new[] { "10002" } });
			Assert.DoesNotContain("10002", b.Rows("CalcGrid"));
			b.Click("button3", new { CalcGrid__sel = new[] { "10001" } });
			b = Open("J10 Passed");
			b.Click("btnConditionFormula", new { gInspResult__sel = new[] { "J10A" } });
			Assert.Equal(new[] { "10001" }, b.Rows("CalcGrid"));
		}
	}
}
