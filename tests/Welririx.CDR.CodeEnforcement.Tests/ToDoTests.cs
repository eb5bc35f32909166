/*
 * Exercises the inspection to-do and inspection detail applets end to end against the running
 * site, starting each applet from the start page's link. Each test builds its own Browser, so no
 * session cookie carries over between tests. Assertions read grid row keys, the landing URL, raw
 * HTML for disabled buttons, or the tag-free text.
 */
using Xunit;

namespace Welririx.CDR.CodeEnforcement.Tests
{
	/// <summary>
	/// Joining the "Site" collection makes xUnit hand every test one shared SiteFixture, so the
	/// site starts once and any change a test saves is seen by later tests.
	/// </summary>
	[Collection("Site")]
	public class ToDoTests
	{
		private readonly SiteFixture m_site;
		public ToDoTests(SiteFixture site) { m_site = site; }

		[Fact]
		public void ToDoListHoldsTheInspectorsOpenInspectionsOfUnexpiredCases()
		{
			Browser b = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionCheckToDoListApplet");
			var rows = b.Rows("gdToDo");
			Assert.Contains("13100", rows);
			Assert.DoesNotContain("13101", rows);
			Assert.DoesNotContain("13102", rows);
			Assert.Contains("Record Results", b.Html);
		}

		[Fact]
		public void RecordedInspectionLeavesTheToDoList()
		{
			Browser b = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionCheckToDoListApplet");
			// The "__" in gdToDo__sel becomes "$" in Click, so row 13103 is ticked before mcToDo0
			// is clicked.
			b.Click("mcToDo0", new { gdToDo__sel = "13103" });
			Assert.Contains("CaseInspectionRecordResult.aspx", b.Url);
			b.Click("btnSaveClose", new { ebInspectionResult = "OK", ebInspBy = "INSP1" });
			Assert.Contains("ToDo.axd", b.Url);
			Assert.DoesNotContain("13103", b.Rows("gdToDo"));
		}

		[Fact]
		public void DetailTypeSelectIsOffUntilARowIsPicked()
		{
			Browser b = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionDetailsPopupApplet");
			Assert.Matches("name=\"NavBarSelectButton\"[^>]*disabled", b.Html);
			Assert.Contains("13301", b.Rows("InspectionDetailTypeGrid"));
			// The value posted with the pickrow control is the row key, here 13301.
			b.Click("InspectionDetailTypeGrid$pickrow", value: "13301");
			Assert.DoesNotMatch("name=\"NavBarSelectButton\"[^>]*disabled", b.Html);
		}

		[Fact]
		public void DetailViewerSavesCommentsAndDetailLogListsEntries()
		{
			Browser b = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailApplet", "13002");
			Assert.Contains("Measure", b.Html);
			b.Click("tpViewerDetail$tab", value: "tbComment");
			b.Click("btSaveOnNavBar", new { hcComments = "Fence is 1.8 m high" });
			// A fresh Browser has no session cookie, so finding the comment proves it was saved.
			b = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailApplet", "13002").Click("tpViewerDetail$tab", value: "tbComment");
			Assert.Contains("Fence is 1.8 m high", b.Html);

			b = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionDetailLogApplet", "13001");
			// Assert.Equal on the lists also checks that the rows come in this order.
			Assert.Equal(new[] { "13500", "13501" }, b.Rows("gDetailsLog"));
		}

		[Fact]
		public void DetailViewerSaveIsOffWithoutTheUpdateRight()
		{
			Browser b = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailApplet", "13003");
			Assert.Matches("name=\"btSaveOnNavBar\"[^>]*disabled", b.Html);
			Assert.DoesNotContain("There was a problem getting the access id", b.Text);
		}
	}
}
