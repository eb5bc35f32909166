<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspViewerResultsTab" %>
<w:EditBox ID="ebInspResult" runat="server" Label="Result" Bind="Inspection.InspectionResult.Code" />
<w:EditBox ID="ebInspBy" runat="server" Label="Inspected By" Bind="Inspection.InspectedBy.EmployeeID" /><br />
<w:EditBox ID="ebInspStartedDate" runat="server" Label="Started" Bind="Inspection.StartDateTime" />
<w:EditBox ID="ebInspStartedTime" runat="server" Label="Started Time" Bind="Inspection.StartDateTime" Enabled="false" /><br />
<w:EditBox ID="ebInspComplDate" runat="server" Label="Completed" Bind="Inspection.CompletedDateTime" />
<w:EditBox ID="ebInspComplTime" runat="server" Label="Completed Time" Bind="Inspection.CompletedDateTime" Enabled="false" /><br />
<w:EditBox ID="ebInspResultDate" runat="server" Label="Result Date" Bind="Inspection.ResultDateTime" />
<w:EditBox ID="ebInspResultTime" runat="server" Label="Result Time" Bind="Inspection.ResultDateTime" Enabled="false" />
<w:EditBox ID="ebInspResultBy" runat="server" Label="Result By" Bind="Inspection.ResultBy.EmployeeID" /><br />
<w:EditBox ID="ebInspOdometerStart" runat="server" Label="Odometer Start" Bind="Inspection.OdometerStart" />
<w:EditBox ID="ebInspOdometerStop" runat="server" Label="Odometer Stop" Bind="Inspection.OdometerStop" />
<w:EditBox ID="ebInspHrs" runat="server" Label="Hours" Bind="Inspection.InspectionHours" /><br />
<w:EditBox ID="ebInspSameTripInsp" runat="server" Label="Same Trip Inspection" Bind="Inspection.SameTripInspection" Method="OnCaseInspectionPopup" />
