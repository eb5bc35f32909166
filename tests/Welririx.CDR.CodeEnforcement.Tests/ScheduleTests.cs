/*
 * Covers the inspection schedule search, its schedule dialog and the inspection calendar reached
 * from a link on Default.aspx. Calendar finds that link in the home page HTML, opens it and shows
 * a month for the given inspectors. Total reads a day cell's total text, and Row flattens one grid
 * row to text. All three work by regex over the raw HTML, so they depend on the exact markup that
 * the pages render.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.CDR.CodeEnforcement.Tests
{
	[Collection("Site")]
	public class ScheduleTests
	{
		private const string Search = "Welririx.CDR.CodeEnforcement.CaseInspectionScheduleSearchApplet";
		private readonly SiteFixture m_site;
		public ScheduleTests(SiteFixture site) { m_site = site; }

		private Browser Calendar(string month, params string[] inspectors)
		{
			Browser b = new Browser(m_site).Open("Default.aspx");
			// The href is HTML-decoded because & separators in an attribute are written as &amp;.
			string link = WebUtility.HtmlDecode(Regex.Match(b.Html, "href=\"(Calendar\\.axd\\?moniker=[^\"]*CaseInspectionCalendarApplet)\"").Groups[1].Value);
			// An empty link means the pattern found no calendar link on the home page.
			Assert.NotEmpty(link);
			return b.Open(link).Click("btnShow", new { ebMonth = month, cbInspector = inspectors });
		}

		private static string Total(Browser b, string day)
		{
			// The total span is optional within the day cell, so a day without one yields an empty
			// group and "".
			return Regex.Match(b.Html, "id=\"d" + day + "\">[^\\n]*?(?:<span class=\"total\">([^<]*)</span>)?</td>").Groups[1].Value;
		}

		private static string Row(Browser b, string key)
		{
			// Row finds the row's check box by its value, takes the cells up to </tr> and replaces
			// tags with spaces; a key that is not found yields "".
			return Regex.Replace(Regex.Match(b.Html, "value=\"" + key + "\"[^>]*/></td>(.*?)</tr>").Groups[1].Value, "<[^>]+>", " ");
		}

		[Fact]
		public void SearchListsInspectionsWithoutResultNarrowedByTheBoxes()
		{
			Browser b = new Browser(m_site).Start(Search);
			b.Click("button1", new { ebApNumber = "CE-11001" });
			Assert.Equal(new[] { "11001", "11002", "11003", "11004" }, b.Rows("gCaseInspections"));
			b.Click("button1", new { cbUnscheduledOnly = true });
			// Unscheduled-only keeps 11002 and 11004; the next click untticks it so that only the
			// unassigned box applies.
			Assert.Equal(new[] { "11002", "11004" }, b.Rows("gCaseInspections"));
			b.Click("button1", new { cbUnscheduledOnly = false, cbUnassignedOnly = true });
			Assert.Equal(new[] { "11002", "11003" }, b.Rows("gCaseInspections"));
		}

		[Fact]
		public void OpenedForOneCaseListsItsOpenInspectionsOfTheUser()
		{
			// The args "11001,false" open the search already filtered to this case's open
			// inspections for the user.
			Browser b = new Browser(m_site).Start(Search, "11001,false");
			Assert.Equal(new[] { "11001", "11004" }, b.Rows("gCaseInspections"));
		}

		[Fact]
		public void ScheduleWritesTheTickedFieldsToEverySelectedInspection()
		{
			Browser b = new Browser(m_site).Start(Search).Click("button1", new { ebApNumber = "CE-11002" });
			b.Click("btnSchedule", new { gCaseInspections__sel = new[] { "11008", "11009" } });
			Assert.Contains("CaseInspectionSchedule.aspx", b.Url);
			// Only fields with their box ticked are written: the time preference is posted without
			// a box and is not stored, as checked below.
			b.Click("btnSave", new { cbScheduleDate = true, ebScheduledDateTime = "2031-05-20 08:30", cbAssignedTo = true, ebAssignedTo = "INSP6", ebTimePreference = "AM" });
			Assert.Contains("Host.axd", b.Url);
			foreach (string key in new[] { "11008", "11009" })
			{
				// The posted date format is shown back in the grid's own format.
				Assert.Contains("05/20/2031 08:30", Row(b, key));
				Assert.Contains("INSP6", Row(b, key));
			}
			Assert.DoesNotContain("AM", Row(b, "11008"));
			// Singleline lets the pattern span the whole grid table, and no row is left checked
			// after the save.
			Assert.DoesNotContain("checked", Regex.Match(b.Html, "<table class=\"grid\".*?</table>", RegexOptions.Singleline).Value);
		}

		[Fact]
		public void ScheduleWithNothingSelectedShowsTheMessage()
		{
			Browser b = new Browser(m_site).Start(Search).Click("button1", new { ebApNumber = "CE-11002" });
			b.Click("btnSchedule");
			Assert.Contains("A grid entry must be selected.", b.Text);
			Assert.Contains("Host.axd", b.Url);
		}

		[Fact]
		public void ScheduleRefusesABadDateAndANonInspectorThenSavesTheCorrection()
		{
			Browser b = new Browser(m_site).Start(Search).Click("button1", new { ebApNumber = "CE-11002" });
			b.Click("btnSchedule", new { gCaseInspections__sel = new[] { "11010" } });
			b.Click("btnSave", new { cbScheduleDate = true, ebScheduledDateTime = "someday", cbAssignedTo = true, ebAssignedTo = "CLERK1" });
			Assert.Contains("Invalid date.", b.Text);
			// Both errors are shown together after one save.
			Assert.Contains("The assigned employee is not an inspector.", b.Text);
			// The correction posts only the two values; the boxes ticked on the refused post still
			// apply.
			b.Click("btnSave", new { ebScheduledDateTime = "2031-06-02 13:00", ebAssignedTo = "INSP1" });
			Assert.Contains("Host.axd", b.Url);
			Assert.Contains("06/02/2031 13:00", Row(b, "11010"));
			Assert.Contains("INSP1", Row(b, "11010"));
		}

		[Fact]
		public void CalendarMonthCountsScheduledCompletedAndUnassignedWhenAsked()
		{
			Browser b = Calendar("2031-03", "INSP1");
			Assert.Equal("1 Inspection(s)", Total(b, "2031-03-10"));
			// By default only scheduled inspections are counted, so the 11th has no total until
			// completed and unassigned ones are added.
			Assert.Equal("", Total(b, "2031-03-11"));
			Assert.Equal("1 Inspection(s)", Total(b, "2031-03-31"));
			b.Click("btnShow", new { cbCompleted = true, cbUnassigned = true });
			Assert.Equal("2 Inspection(s)", Total(b, "2031-03-10"));
			Assert.Equal("1 Inspection(s)", Total(b, "2031-03-11"));
		}

		[Fact]
		public void CalendarDayReschedulesAnItemUnlessItsConditionAnswersNo()
		{
			// btnDay takes the day as its argument and lists that day's items for both inspectors.
			Browser b = Calendar("2031-04", "INSP1", "INSP6").Click("btnDay", null, "2031-04-15");
			Assert.Equal(new[] { "11006", "11007" }, b.Rows("gDay"));
			Assert.Contains("Inspection Type: REGULAR", Row(b, "11007"));
			b.Click("btnReschedule", new { gDay__sel = "11006", ebNewStart = "2031-04-16" });
			// Item 11006 is refused, and the message names its type ONHOLD.
			Assert.Contains("ONHOLD cannot be scheduled.", b.Text);
			b.Click("btnReschedule", new { gDay__sel = "11007", ebNewInspector = "INSP1", ebNewStart = "2031-04-16" });
			// Moving 11007 to another day removes it from this day's list.
			Assert.Equal(new[] { "11006" }, b.Rows("gDay"));
			b.Click("btnDay", null, "2031-04-16");
			// Only a date was posted, and the moved item keeps its 11:00 start on the new day.
			Assert.Contains("2031-04-16 11:00", Row(b, "11007"));
			Assert.Contains("INSP1", Row(b, "11007"));
		}

		[Fact]
		public void CaseNumberPickerWritesTheReturnedValueBack()
		{
			Browser b = new Browser(m_site).Start(Search).Click("ebApNumber$pick");
			Assert.Contains("CodeEnforcementPopupApplet", b.Text);
			b.Click("btnReturn", new { ebValue = "CE-11001" });
			// The returned case number is written into the box, and the following search uses it.
			Assert.Contains("value=\"CE-11001\"", b.Html);
			b.Click("button1");
			Assert.Equal(new[] { "11001", "11002", "11003", "11004" }, b.Rows("gCaseInspections"));
		}

		[Fact]
		public void CalendarZoomOpensTheViewerForTheItem()
		{
			Browser b = Calendar("2031-04", "INSP1", "INSP6").Click("btnDay", null, "2031-04-15").Click("btnZoom", null, "11006");
			// Zoom opens the viewer with the item's number in ebInspNo.
			Assert.Matches("value=\"11006\"[^>]*name=\"ebInspNo\"", b.Html);
			b.Click("btEdit").Click("btSave", new { ebInspSched = "04/20/2031 10:00" });
			Assert.Contains("ONHOLD cannot be scheduled.", b.Text);
			// After the refused save the schedule box is still rendered as an editable input.
			Assert.Matches("name=\"[^\"]*ebInspSched\" id=", b.Html);
		}
	}
}
