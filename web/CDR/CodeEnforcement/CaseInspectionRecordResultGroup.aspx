<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultGroup" %>
<!DOCTYPE html>
<html><head runat="server"><title>Record Inspection Results</title></head>
<body>
<form id="form1" runat="server">
<w:GroupBox ID="gbMain" runat="server" Text="Result for the selected inspections">
	<w:EditBox ID="ebInspResult" runat="server" Label="Result" Bind="Inspection.InspectionResult.Code" Method="OnResultCodePopup" /><br />
	<w:EditBox ID="ebInspBy" runat="server" Label="Inspected By" Bind="Inspection.InspectedBy.EmployeeID" /><br />
	<w:EditBox ID="ebInspStartedDate" runat="server" Label="Started" Bind="Inspection.StartDateTime" /><br />
	<w:EditBox ID="ebInspComplDate" runat="server" Label="Completed" Bind="Inspection.CompletedDateTime" /><br />
	<w:EditBox ID="ebInspResultDate" runat="server" Label="Result Date" Bind="Inspection.ResultDateTime" /><br />
	<w:EditBox ID="ebInspHrs" runat="server" Label="Hours" Bind="Inspection.InspectionHours" /><br />
	<w:EditBox ID="ebInspOdometerStart" runat="server" Label="Odometer Start" Bind="Inspection.OdometerStart" /><br />
	<w:EditBox ID="ebInspOdometerStop" runat="server" Label="Odometer Stop" Bind="Inspection.OdometerStop" /><br />
	<w:EditBox ID="ebSameTripInspNo" runat="server" Label="Same Trip Inspection #" Bind="Inspection.SameTripInspection" Method="OnCaseInspectionPopup" /><br />
	<w:CheckBox ID="cbPartial" runat="server" Text="Partial" Bind="Inspection.IsPartial" />
</w:GroupBox>
<w:UserControlContainer ID="uccSwap" runat="server" />
<w:NavigationBar ID="nbInspectionResults" runat="server">
	<w:Button ID="nbSave" runat="server" Text="Save" Method="OnInspectionSave" />
	<w:Button ID="nbCancel" runat="server" Text="Cancel" Method="OnCancelClick" />
</w:NavigationBar>
</form>
</body></html>
