<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CreateCaseInspection" %>
<!DOCTYPE html>
<html><head runat="server"><title>Create Case Inspection</title></head>
<body>
<form id="Form1" runat="server">
<w:GroupBox ID="GroupBox1" runat="server" Text="Inspection">
	<p><w:EditBox ID="ebCaseNumber" runat="server" Label="Case #" Bind="Inspection.Case.CaseNumber" Method="CodeEnforcementPopup" Required="true" /></p>
	<p><w:EditBox ID="ebInspectionType" runat="server" Label="Inspection Type" Bind="Inspection.InspectionType.Code" Method="CaseInspectionTypePopup" Required="true" /></p>
	<p><w:EditBox ID="ebInspectionDescription" runat="server" Label="Description" /></p>
	<p><w:EditBox ID="ebCallDateTime" runat="server" Label="Call Date" Bind="Inspection.CallDateTime" /></p>
	<p><w:EditBox ID="ebScheduledDateTime" runat="server" Label="Scheduled Date" Bind="Inspection.ScheduledDateTime" /></p>
	<p><w:EditBox ID="ebTimePreference" runat="server" Label="Time Preference" Bind="Inspection.TimePreference" /></p>
	<p><w:EditBox ID="ebAssignedTo" runat="server" Label="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" /></p>
	<p><w:EditBox ID="ebLocation" runat="server" Label="Location" Bind="Inspection.Location" /></p>
</w:GroupBox>
<w:GroupBox ID="Groupbox2" runat="server" Text="Result">
	<p><w:EditBox ID="ebInspectionResult" runat="server" Label="Result" Bind="Inspection.InspectionResult.Code" Method="OnResultCodePopup" /></p>
	<p><w:EditBox ID="ebInspHrs" runat="server" Label="Inspection Hours" Bind="Inspection.InspectionHours" /></p>
	<p><w:EditBox ID="ebSameTripInspNo" runat="server" Label="Same Trip Inspection #" Bind="Inspection.SameTripInspection" Method="OnCaseInspectionPopup" /></p>
	<p><w:HTMLComments ID="hcComments" runat="server" Label="Comments" Bind="Inspection.Comments" /></p>
</w:GroupBox>
<w:AttachmentsCtl ID="AttachmentsCtl1" runat="server" />
<w:NavigationBar ID="nbCreateCaseInspType" runat="server">
	<w:Button ID="btnSave" runat="server" Text="Save" Method="SaveCaseInspection" />
	<w:Button ID="btnCancel" runat="server" Text="Cancel" Method="OnCancelClick" />
</w:NavigationBar>
</form>
</body></html>
