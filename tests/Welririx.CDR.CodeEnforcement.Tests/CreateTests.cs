/*
 * Drives the inspection create form through a Browser on the shared site fixture. Each test fills
 * fields, clicks controls, and checks the resulting page: its URL, its text with whitespace
 * collapsed, input values and validation messages read from the HTML, or the keys listed in a
 * grid. Saves go to the shared store, so a test checks only the inspection it created. It finds
 * that inspection by the number in the success message and then by a range search in the
 * inspection popup.
 */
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

		/// <summary>
		/// With a user, the session first signs in through SignIn.axd as that seed user; an id that
		/// is not a seed user gets the demo user. It then opens the create applet.
		/// </summary>
		private Browser Form(string user = null)
		{
			Browser b = new Browser(m_site);
			if (user != null) b.Open("SignIn.axd?user=" + user);
			return b.Start(Create);
		}

		/// <summary>
		/// Passes only on the status page. For example, "Successfully created Inspection #, 42,"
		/// yields "42".
		/// </summary>
		private static string Created(Browser b)
		{
			Assert.Contains("CodeEnforcementStatusApplet", b.Text);
			Match m = Regex.Match(b.Text, "Successfully created Inspection #, (\\d+),");
			Assert.True(m.Success, b.Text);
			return m.Groups[1].Value;
		}

		/// <summary>
		/// Reads the value of the input with that name; the value attribute must come before the
		/// name attribute. It returns an empty string when no input matches.
		/// </summary>
		private static string Box(Browser b, string id)
		{
			return Regex.Match(b.Html, "<input[^>]*value=\"([^\"]*)\" name=\"" + Regex.Escape(id) + "\"[^>]*>").Groups[1].Value;
		}

		/// <summary>
		/// Reads the validation span that follows the named input, possibly after its picker
		/// button. It returns an empty string when the field shows no message.
		/// </summary>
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
			// The date entered as 2026-12-20 09:00 must come back from the search as 12/20/2026
			// 09:00.
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6001", ebInspectionType = "INITIAL", ebScheduledDateTime = "2026-12-20 09:00", ebAssignedTo = "INSP3", ebInspHrs = "2" });
			string key = Created(b);
			Browser s = Search(key, key);
			Assert.Equal(new[] { key }, s.Rows("gdSearch"));
			Assert.Contains("CE-6001 INITIAL 12/20/2026 09:00 INSP3", Regex.Replace(s.Text, "\\s+", " "));
		}

		[Fact]
		public void AssigneeWhoIsNoInspectorIsRefusedAndTheTypeDescriptionIsFilled()
		{
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6001", ebInspectionType = "INITIAL", ebAssignedTo = "CLERK2" });
			Assert.Equal("The assigned employee is not an inspector.", Validation(b, "ebAssignedTo"));
			// The description is filled from the type code even though the save is refused.
			Assert.Equal("Initial inspection", Box(b, "ebInspectionDescription"));
		}

		[Fact]
		public void ResultCodeOutsideTheTypesFilterGroupIsRefused()
		{
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6001", ebInspectionType = "INITIAL", ebInspectionResult = "NOTLISTED" });
			Assert.Equal("The inspection result is not valid for this inspection type.", Validation(b, "ebInspectionResult"));
		}

		[Fact]
		public void NegativeHoursShowTheMessage()
		{
			// Running the same search before and after must give the same row count, which shows
			// the refused save stored nothing.
			int before = Search("1", "").Rows("gdSearch").Count;
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6001", ebInspectionType = "INITIAL", ebInspHrs = "-2" });
			Assert.Equal("Inspection hours cannot be negative.", Validation(b, "ebInspHrs"));
			Assert.Equal(before, Search("1", "").Rows("gdSearch").Count);
		}

		[Fact]
		public void UserWithoutTheCreateRightForTheTypeIsRefused()
		{
			Browser b = Form("USER1").Click("btnSave", new { ebCaseNumber = "CE-6001", ebInspectionType = "BOARDING" });
			Assert.Equal("You do not have access to create inspections of this type.", Validation(b, "ebInspectionType"));
			// Only the type is resent, so the case number must survive the refusal for this save
			// to succeed.
			Created(b.Click("btnSave", new { ebInspectionType = "INITIAL" }));
		}

		[Fact]
		public void TypePopupOffersOnlyTheTypesTheUserMayCreate()
		{
			Assert.Equal(new[] { "INITIAL" }, Form("USER1").Click("ebInspectionType$pick", new { ebCaseNumber = "CE-6001" }).Rows("gdSearch"));
		}

		[Fact]
		public void ResultThatCreatesAReinspectionOpensTheModalAndOkSchedulesIt()
		{
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6002", ebInspectionType = "INITIAL", ebAssignedTo = "INSP3", ebInspectionResult = "REINSPECT" });
			// The reinspection result opens the modal page instead of saving.
			Assert.Contains("CaseReInspection.aspx", b.Url);
			b.Click("btnCancel");
			Assert.Contains("CreateCaseInspection.aspx", b.Url);
			// Cancelling the modal returns to the form with the entered result still in place.
			Assert.Equal("REINSPECT", Box(b, "ebInspectionResult"));
			// The modal's inputs are named with capital EB, unlike the form's.
			b.Click("btnSave").Click("btnOK", new { EBScheduledDateTime = "2027-01-05 10:00", EBAssignedTo = "INSP3" });
			string key = Created(b);
			string text = Regex.Replace(Search(key, "").Text, "\\s+", " ");
			// The search starting at the new key must show the saved inspection and a second row
			// carrying the modal's date and assignee.
			Assert.Contains(key + " CE-6002 INITIAL INSP3 REINSPECT", text);
			Assert.Contains("CE-6002 INITIAL 01/05/2027 10:00 INSP3", text);
		}

		[Fact]
		public void ReinspectionAssigneeWhoIsNoInspectorKeepsTheModal()
		{
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6002", ebInspectionType = "INITIAL", ebInspectionResult = "REINSPECT" })
				.Click("btnOK", new { EBScheduledDateTime = "2027-01-06 10:00", EBAssignedTo = "CLERK2" });
			Assert.Contains("CaseReInspection.aspx", b.Url);
			Assert.Contains("The assigned employee is not an inspector.", b.Text);
		}

		[Fact]
		public void OpenedForACaseTheCaseNumberIsFilledAndStaysLocked()
		{
			Browser b = new Browser(m_site).Start(Create, "CE-6001");
			Assert.Matches("value=\"CE-6001\" name=\"ebCaseNumber\" disabled", b.Html);
			b.Click("ebInspectionResult$pick").Click("btnCancel");
			// The lock must hold after a picker round trip that was cancelled.
			Assert.Matches("value=\"CE-6001\" name=\"ebCaseNumber\" disabled", b.Html);
			Assert.Contains("Successfully created Inspection #", b.Click("btnSave", new { ebInspectionType = "INITIAL" }).Text);
			Assert.Contains("6001, Successfully created", b.Text);
		}

		[Fact]
		public void PickersWriteTheChosenValueBack()
		{
			Browser b = Form().Click("ebCaseNumber$pick");
			Assert.Contains("CodeEnforcementPopupApplet", b.Text);
			b.Click("btnReturn", new { ebValue = "CE-6002" });
			Assert.Equal("CE-6002", Box(b, "ebCaseNumber"));
			b.Click("ebInspectionResult$pick", new { ebInspectionType = "INITIAL" });
			Assert.Contains("CaseFilterCodePopupApplet", b.Text);
			Assert.Equal("ACCEPTED", Box(b.Click("btnReturn", new { ebValue = "ACCEPTED" }), "ebInspectionResult"));
			// The inspection picker returns the ticked grid row rather than a typed value.
			b.Click("ebSameTripInspNo$pick").Click("btnSearch", new { srInspNo__from = "6001", srInspNo__to = "6001" }).Click("btnSelect", new { gdSearch__sel = new[] { "6001" } });
			Assert.Equal("6001", Box(b, "ebSameTripInspNo"));
		}

		[Fact]
		public void CancelledPickerLeavesTheFieldAlone()
		{
			// The result typed before opening the picker must still be there after the cancel.
			Browser b = Form().Click("ebInspectionResult$pick", new { ebInspectionResult = "ACCEPTED" }).Click("btnCancel");
			Assert.Equal("ACCEPTED", Box(b, "ebInspectionResult"));
		}

		[Fact]
		public void TypeCodeOfSeveralTypesOpensThePopupAndSaveStoresThePickedOne()
		{
			Browser b = Form().Click("btnSave", new { ebCaseNumber = "CE-6002", ebInspectionType = "MONTHLY" });
			// A code that matches two types lists both, and the pick fills the description and the
			// exact code.
			Assert.Equal(new[] { "MONTHLY1", "MONTHLY2" }, b.Rows("gdSearch"));
			Assert.Equal("Monthly second", Box(b.Click("btnSelect", new { gdSearch__sel = new[] { "MONTHLY2" } }), "ebInspectionDescription"));
			Assert.Equal("MONTHLY2", Box(b, "ebInspectionType"));
			string key = Created(b.Click("btnSave"));
			Assert.Contains(key + " CE-6002 MONTHLY2 ", Regex.Replace(Search(key, key).Text, "\\s+", " "));
		}
	}
}
