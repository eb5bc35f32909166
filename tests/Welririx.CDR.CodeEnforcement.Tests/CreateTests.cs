using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.CDR.CodeEnforcement.Tests
{
	[Collection("Site")]
	public class CreateTests
	{
		private const string Create = "Welririx.CDR.CodeEnforcement.CreateCaseInspectionApplet";
		private readonly SiteFixture m_site;
		public CreateTests(SiteFixture site) { m_site = site; }

		private Browser Form(string user = null)
		{
			Browser b = new Browser(m_site);
			if (user != null) b.Open("SignIn.axd?user=" + user);
			return b.Start(Create);
		}

		private static string Created(Browser b)
		{
			Assert.Contains("CodeEnforcementStatusApplet", b.Text);
			Match m = Regex.Match(b.Text, "Successfully created Inspection #, (\\d+),");
			Assert.True(m.Success, b.Text);
			return m.Groups[1].Value;
		}

		private static string Box(Browser b, string id)
		{
			return Regex.Match(b.Html, "<input[^>]*value=\"([^\"]*)\" name=\"" + Regex.Escape(id) + "\"[^>]*>").Groups[1].Value;
		}

		private static string Validation(Browser b, string id)
		{
			return Regex.Match(b.Html, "name=\"" + Regex.Escape(id) + "\"[^>]*>(?: <button[^>]*>...</button>)? <span class=\"validation\">([^<]*)</span>").Groups[1].Value;
		}

		private Browser Search(string from, string to)
		{
			return new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet").Click("btnSearch", new { srInspNo__from = from, srInspNo__to = to });
		}

		[Fact]
		public void SaveFromTheMenuEndsOnTheStatusPageAndTheSearchFindsIt()
		{
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6001", ebInspectionType = "J6A", ebScheduledDateTime = "2026-12-20 09:00", ebAssignedTo = "J6INSP", ebInspHrs = "2" });
			string key = Created(b);
			Browser s = Search(key, key);
			Assert.Equal(new[] { key }, s.Rows("gdSearch"));
			Assert.Contains("CE-6001 J6A 12/20/2026 09:00 J6INSP", Regex.Replace(s.Text, "\\s+", " "));
		}

		[Fact]
		public void AssigneeWhoIsNoInspectorIsRefusedAndTheTypeDescriptionIsFilled()
		{
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6001", ebInspectionType = "J6A", ebAssignedTo = "J6CLERK" });
			Assert.Equal("The assigned employee is not an inspector.", Validation(b, "ebAssignedTo"));
			Assert.Equal("J6 Initial inspection", Box(b, "ebInspectionDescription"));
		}

		[Fact]
		public void ResultCodeOutsideTheTypesFilterGroupIsRefused()
		{
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6001", ebInspectionType = "J6A", ebInspectionResult = "J6R2" });
			Assert.Equal("The inspection result is not valid for this inspection type.", Validation(b, "ebInspectionResult"));
		}

		[Fact]
		public void NegativeHoursShowTheMessage()
		{
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6001", ebInspectionType = "J6A", ebInspHrs = "-2" });
			Assert.Equal("Inspection hours cannot be negative.", Validation(b, "ebInspHrs"));
		}

		[Fact]
		public void UserWithoutTheCreateRightForTheTypeIsRefused()
		{
			Browser b = Form("J6USER").Click("btnSave", new { ebCaseNumber = "CE-6001", ebInspectionType = "J6B" });
			Assert.Equal("You do not have access to create inspections of this type.", Validation(b, "ebInspectionType"));
			Created(b.Click("btnSave", new { ebInspectionType = "J6A" }));
		}

		[Fact]
		public void ResultThatCreatesAReinspectionOpensTheModalAndOkSchedulesIt()
		{
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6002", ebInspectionType = "J6A", ebAssignedTo = "J6INSP", ebInspectionResult = "J6RE" });
			Assert.Contains("CaseReInspection.aspx", b.Url);
			b.Click("btnCancel");
			Assert.Contains("CreateCaseInspection.aspx", b.Url);
			Assert.Equal("J6RE", Box(b, "ebInspectionResult"));
			b.Click("btnSave").Click("btnOK", new { EBScheduledDateTime = "2027-01-05 10:00", EBAssignedTo = "J6INSP" });
			string key = Created(b);
			string text = Regex.Replace(Search(key, "").Text, "\\s+", " ");
			Assert.Contains(key + " CE-6002 J6A J6INSP J6RE", text);
			Assert.Contains("CE-6002 J6A 01/05/2027 10:00 J6INSP", text);
		}

		[Fact]
		public void ReinspectionAssigneeWhoIsNoInspectorKeepsTheModal()
		{
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6002", ebInspectionType = "J6A", ebInspectionResult = "J6RE" })
				.Click("btnOK", new { EBScheduledDateTime = "2027-01-06 10:00", EBAssignedTo = "J6CLERK" });
			Assert.Contains("CaseReInspection.aspx", b.Url);
			Assert.Contains("The assigned employee is not an inspector.", b.Text);
		}

		[Fact]
		public void OpenedForACaseTheCaseNumberIsFilledAndStaysLocked()
		{
			Browser b = new Browser(m_site).Start(Create, "CE-6001");
			Assert.Matches("value=\"CE-6001\" name=\"ebCaseNumber\" disabled", b.Html);
			b.Click("ebInspectionResult$pick").Click("btnCancel");
			Assert.Matches("value=\"CE-6001\" name=\"ebCaseNumber\" disabled", b.Html);
			Assert.Contains("Successfully created Inspection #", b.Click("btnSave", new { ebInspectionType = "J6A" }).Text);
			Assert.Contains("6001, Successfully created", b.Text);
		}

		[Fact]
		public void PickersWriteTheChosenValueBack()
		{
			Browser b = Form().Click("ebCaseNumber$pick");
			Assert.Contains("CodeEnforcementPopupApplet", b.Text);
			b.Click("btnReturn", new { ebValue = "CE-6002" });
			Assert.Equal("CE-6002", Box(b, "ebCaseNumber"));
			b.Click("ebInspectionResult$pick", new { ebInspectionType = "J6A" });
			Assert.Contains("CaseFilterCodePopupApplet", b.Text);
			Assert.Equal("J6R1", Box(b.Click("btnReturn", new { ebValue = "J6R1" }), "ebInspectionResult"));
			b.Click("ebSameTripInspNo$pick").Click("btnSearch", new { srInspNo__from = "6001", srInspNo__to = "6001" }).Click("btnSelect", new { gdSearch__sel = new[] { "6001" } });
			Assert.Equal("6001", Box(b, "ebSameTripInspNo"));
		}

		[Fact]
		public void CancelledPickerLeavesTheFieldAlone()
		{
			Browser b = Form().Click("ebInspectionResult$pick", new { ebInspectionResult = "J6R1" }).Click("btnCancel");
			Assert.Equal("J6R1", Box(b, "ebInspectionResult"));
		}

		[Fact]
		public void TypeCodeOfSeveralTypesOpensThePopupAndSaveStoresThePickedOne()
		{
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6002", ebInspectionType = "J6M" });
			Assert.Equal(new[] { "J6M1", "J6M2" }, b.Rows("gdSearch"));
			Assert.Equal("J6 Monthly second", Box(b.Click("btnSelect", new { gdSearch__sel = new[] { "J6M2" } }), "ebInspectionDescription"));
			string key = Created(b.Click("btnSave"));
			Assert.Contains(key + " CE-6002 J6M2 ", Regex.Replace(Search(key, key).Text, "\\s+", " "));
		}
	}
}
