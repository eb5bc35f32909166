<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseComplianceInfoReInspection" %>
<!DOCTYPE html>
<html><head runat="server"><title>Reschedule Inspection</title></head>
<body>
<form id="form1" runat="server">
<w:Grid ID="gCaseViolations" runat="server" Bind="Inspection.Case.CodeViolations" KeyColumn="ViolatedCode.CaseInspectionCodeViolationKey" MultiSelect="false">
	<w:GridColumn ID="gcViolationKey" runat="server" HeaderText="#" Bind="ViolatedCode.CaseInspectionCodeViolationKey" />
	<w:GridColumn ID="gcViolationDescription" runat="server" HeaderText="Code Violation" Bind="ViolatedCode.Description" />
	<w:GridColumn ID="gcViolationStatus" runat="server" HeaderText="Status" Bind="ViolatedCode.ViolationStatus.Code" />
	<w:GridColumn ID="gcViolationStatusDate" runat="server" HeaderText="Status Date" Bind="ViolatedCode.StatusDateTime" />
</w:Grid>
<w:GroupBox ID="gbCompliance" runat="server" Text="Compliance Information">
	<w:EditBox ID="EBViolationStatus" runat="server" Label="Violation Status" Bind="ViolatedCode.ViolationStatus.Code" Required="true" />
	<w:EditBox ID="EBStatusDateTime" runat="server" Label="Status Date" Bind="ViolatedCode.StatusDateTime" />
	<w:HTMLComments ID="hcComplianceComments" runat="server" Bind="ViolatedCode.Comments" />
</w:GroupBox>
<w:GroupBox ID="gbReInspection" runat="server" Text="Re-Inspection">
	<w:EditBox ID="EBScheduledDateTime" runat="server" Label="Scheduled" Bind="ReInspection.ScheduledDateTime" />
	<w:EditBox ID="EBTimePreference" runat="server" Label="Time Preference" Bind="ReInspection.TimePreference" />
	<w:EditBox ID="EBAssignedTo" runat="server" Label="Assigned To" Bind="ReInspection.AssignedTo.EmployeeID" />
	<w:HTMLComments ID="hcComments" runat="server" Bind="ReInspection.Comments" />
</w:GroupBox>
<w:NavigationBar ID="NBCaseComplianceInfoReInspection" runat="server">
	<w:Button ID="btnOK" runat="server" Text="OK" Method="OnReInspectionOkay" />
	<w:Button ID="btnCancel" runat="server" Text="Cancel" Method="OnCancelClick" />
</w:NavigationBar>
</form>
</body></html>
