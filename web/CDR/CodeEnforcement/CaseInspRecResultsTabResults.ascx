<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspRecResultsTabResults" %>
<w:EditBox ID="ebInspectionResult" runat="server" Label="Result" Bind="Inspection.InspectionResult.Code" Method="OnResultCodePopup" Required="true" />
<w:Label ID="lblResultDescription" runat="server" Bind="Inspection.InspectionResult.Description" />
<w:CheckBox ID="cbPartial" runat="server" Text="Partial" Bind="Inspection.IsPartial" />
<w:EditBox ID="ebInspBy" runat="server" Label="Inspected By" Bind="Inspection.InspectedBy.EmployeeID" />
<w:EditBox ID="ebInspectionStartedDate" runat="server" Label="Started" Bind="Inspection.StartDateTime" />
<w:EditBox ID="ebInspectionComplDate" runat="server" Label="Completed" Bind="Inspection.CompletedDateTime" />
<w:EditBox ID="ebInspectionResultDate" runat="server" Label="Result Date" Bind="Inspection.ResultDateTime" />
<w:EditBox ID="ebInspHrs" runat="server" Label="Hours" Bind="Inspection.InspectionHours" />
<w:EditBox ID="ebOdometerStart" runat="server" Label="Odometer Start" Bind="Inspection.OdometerStart" />
<w:EditBox ID="ebOdometerStop" runat="server" Label="Odometer Stop" Bind="Inspection.OdometerStop" />
<w:EditBox ID="ebSameTripInspNo" runat="server" Label="Same Trip Inspection #" Bind="Inspection.SameTripInspection" Method="OnCaseInspectionPopup" />
