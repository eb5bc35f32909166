<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseComplianceInfo" %>
<!DOCTYPE html>
<html><head runat="server"><title>Compliance Information</title></head>
<body>
<form id="form1" runat="server">
<w:TextTemplate ID="ttComplianceInfo" runat="server" Text="The case has open code violations: the status given here is recorded on them with the result." />
<w:Grid ID="gCaseViolations" runat="server" Bind="Inspection.Case.CodeViolations" KeyColumn="ViolatedCode.CaseInspectionCodeViolationKey" MultiSelect="false">
	<w:GridColumn ID="gcViolationKey" runat="server" HeaderText="#" Bind="ViolatedCode.CaseInspectionCodeViolationKey" />
	<w:GridColumn ID="gcViolationDescription" runat="server" HeaderText="Code Violation" Bind="ViolatedCode.Description" />
	<w:GridColumn ID="gcViolationStatus" runat="server" HeaderText="Status" Bind="ViolatedCode.ViolationStatus.Code" />
	<w:GridColumn ID="gcViolationStatusDate" runat="server" HeaderText="Status Date" Bind="ViolatedCode.StatusDateTime" />
</w:Grid>
<w:EditBox ID="EBViolationStatus" runat="server" Label="Violation Status" Bind="ViolatedCode.ViolationStatus.Code" Required="true" />
<w:EditBox ID="EBStatusDateTime" runat="server" Label="Status Date" Bind="ViolatedCode.StatusDateTime" />
<w:HTMLComments ID="hcComplianceComments" runat="server" Bind="ViolatedCode.Comments" />
<w:NavigationBar ID="NBCaseComplianceInfo" runat="server">
	<w:Button ID="btnOK" runat="server" Text="OK" Method="OnComplyOkay" />
	<w:Button ID="btnCancel" runat="server" Text="Cancel" Method="OnCancelClick" />
</w:NavigationBar>
</form>
</body></html>
