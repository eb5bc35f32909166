/*
 * Checks the inspection log grid and the code violations grid, each contained in the parent host
 * applet, together with the status update popup. Each test opens a page through the Browser and
 * works its grid commands and pickers. It then checks grid row keys, page text and URLs. Log and
 * violation rows come from the seed inspections whose keys the tests pass.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.CDR.CodeEnforcement.Tests
{
	/// <summary>The inspection log grid, the inspection's code violations grid (both contained in a host page) and the status update popup.</summary>
	[Collection("Site")]
	public class GridAppletTests
	{
		private const string Host = "Welririx.UI.Web.ParentHostApplet";
		private const string LogGrid = "Welririx.CDR.CodeEnforcement.CaseInspLogGridApplet";
		private const string ViolationGrid = "Welririx.CDR.CodeEnforcement.CaseInspCodeViolationGridApplet";
		private const string StatusPopup = "Welririx.CDR.CodeEnforcement.CaseUpdateCodeViolationStatusApplet";
		private readonly SiteFixture m_site;
		public GridAppletTests(SiteFixture site) { m_site = site; }

		/// <summary>
		/// Opens the host through Applet.axd; the arguments name the contained applet and the key
		/// of its inspection, separated by a comma.
		/// </summary>
		private Browser Open(string applet, string key)
		{
			Browser b = new Browser(m_site);
			b.Open("Applet.axd?moniker=" + Host + "&args=" + applet + "," + key);
			return b;
		}

		[Fact]
		public void LogEntryAddedWithPickedEmployeeShowsInTheInspectionsGrid()
		{
			Browser b = new Browser(m_site).Start(Host, LogGrid + ",12001");
			Assert.Equal(new[] { "12101", "12102" }, b.Rows("gEventLog"));
			b = Open(LogGrid, "12003");
			Assert.Empty(b.Rows("gEventLog"));
			// The grid command is clicked with "add" as its argument.
			b.Click("gEventLog$cmd", null, "add");
			Assert.Contains("CaseInspLogGridUpdate.aspx", b.Url);
			// The log type is posted with the picker click so that it survives the trip to the
			// employee popup.
			b.Click("ebStartedBy$pick", new { ebLogType = "PHONE" });
			Assert.Contains("Welririx.Resources.EmployeePopupIDApplet", b.Text);
			b.Click("btnReturn", new { ebValue = "INSP7" });
			Assert.Contains("value=\"INSP7\"", b.Html);
			Assert.Contains("value=\"PHONE\"", b.Html);
			b.Click("btnSave", new { ebLogFromDate = "2026-11-16 08:00", ebLogToDate = "2026-11-16 09:30", HTMLComments1 = "Called owner" });
			Assert.Contains("ParentHost.axd", b.Url);
			Assert.Single(b.Rows("gEventLog"));
			Assert.Contains("PHONE", b.Text);
			// The log runs from 08:00 to 09:30, which is the 1.5 expected here.
			Assert.Contains("1.5", b.Text);
			Assert.Contains("INSP7", b.Text);
		}

		[Fact]
		public void LogEntryEditedInPlaceThenOneTickedEntryDeleted()
		{
			Browser b = Open(LogGrid, "12004");
			// The edit command's argument is the key of the row to open.
			b.Click("gEventLog$edit", null, "12121");
			Assert.Contains("Final drive", b.Html);
			b.Click("btnSave", new { HTMLComments1 = "Final drive, edited", ebTotalTime = "0.75" });
			Assert.Equal(new[] { "12121", "12122" }, b.Rows("gEventLog"));
			Assert.Contains("Final drive, edited", b.Text);
			Assert.Contains("0.75", b.Text);
			// Only the ticked row is deleted; the other must remain.
			b.Click("gEventLog$cmd", new { gEventLog__del = new[] { "12122" } }, "delete");
			Assert.Equal(new[] { "12121" }, b.Rows("gEventLog"));
		}

		[Fact]
		public void LogEntryWithoutTypeIsNotStoredAndCloseLeavesTheGrid()
		{
			Browser b = Open(LogGrid, "12002");
			b.Click("gEventLog$cmd", null, "add");
			b.Click("btnSave", new { HTMLComments1 = "No type" });
			Assert.Contains("CaseInspLogGridUpdate.aspx", b.Url);
			// A save without a log type stays on the update page with a Required message.
			Assert.Contains("class=\"validation\">Required", b.Html);
			b.Click("btnClose");
			Assert.Contains("ParentHost.axd", b.Url);
			// Closing after the refusal stores nothing, so the grid keeps only its seed row.
			Assert.Equal(new[] { "12103" }, b.Rows("gEventLog"));
		}

		[Fact]
		public void CodeViolationsOfTheInspectionListPickAndReload()
		{
			Browser b = new Browser(m_site).Start(Host, ViolationGrid + ",12001");
			Assert.Equal(new[] { "12201", "12202" }, b.Rows("gInspCodeViolations"));
			b.Click("ebCodeViolationType$pick");
			Assert.Contains("CaseCodeViolationTypePopupApplet", b.Text);
			Assert.Contains("True, Case, 2", b.Text);
			b.Click("btnReturn", new { ebValue = "ROOF" });
			Assert.Contains("value=\"ROOF\"", b.Html);
			// Calls the grid's reload method by name; the page must show no messages block and the
			// same rows afterwards.
			b.Click("btnCall", new { ebMethod = "ReloadCodeViolGrid" });
			Assert.DoesNotContain("class=\"messages\"", b.Html);
			Assert.Equal(new[] { "12201", "12202" }, b.Rows("gInspCodeViolations"));
		}

		[Fact]
		public void ContainedViolationsGridFollowsTheRecordedInspectionAndItsStatusUpdate()
		{
			Browser b = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultSearchApplet").Click("button1", new { ebCaseNumber = "CE-12000" });
			b.Click("button3", new { gCaseInspections__sel = new[] { "12001" } }).Click("tpResultInfo$tab", null, "tpgCodeViolations");
			Assert.Equal(new[] { "12201", "12202" }, b.Rows("gInspCodeViolations"));
			// Moving to the next inspection reloads the contained grid with that inspection's
			// violations.
			Assert.Equal(new[] { "12203" }, b.Click("btnNext").Rows("gInspCodeViolations"));
			b.Click("btnUpdateStatus", new { gViolatedCode__sel = new[] { "12203" } }).Click("btnSave", new { ebStatus = "COMPLIANT", ebStatusDate = "12/20/2026 10:00" });
			// The lazy match spans lines and stops at the first closing table tag, so COMPLIANT
			// must appear inside the violations grid itself.
			Assert.Contains("COMPLIANT", Regex.Match(b.Html, "id=\"[^\"]*gInspCodeViolations\">.*?</table>", RegexOptions.Singleline).Value);
		}

		[Fact]
		public void StatusPopupHandsStatusDateAndCommentsToItsCaller()
		{
			// Both violation keys go in as one bracketed argument.
			Browser b = new Browser(m_site).Start(Host, StatusPopup + ",[12201;12202]");
			Assert.Contains("CaseUpdateCodeViolationStatus.aspx", b.Url);
			b.Click("btnSave", new { ebStatus = "COMPLIANT", ebStatusDate = "2026-11-20", hcComments = "Fence repaired" });
			// The status, the date entered as 2026-11-20 but shown as 11/20/2026 00:00, and the
			// comments reach the caller joined by " | ".
			Assert.Contains("COMPLIANT | 11/20/2026 00:00 | Fence repaired", b.Text);
		}

		[Fact]
		public void StatusPopupCancelHandsNothingBack()
		{
			// Started on its own, the popup still shows its page.
			Browser b = new Browser(m_site).Start(StatusPopup);
			Assert.Contains("CaseUpdateCodeViolationStatus.aspx", b.Url);
			b = Open(StatusPopup, "[12201;12202]");
			b.Click("btnCancel", new { ebStatus = "COMPLIANT" });
			Assert.Contains("(nothing)", b.Text);
		}
	}
}
