<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionCodeViolationGrid" %>
<h3>Open code violations</h3>
<w:Grid ID="gInspCodeViols" runat="server" Bind="ViolatedCodes" KeyColumn="ViolatedCode.CaseInspectionCodeViolationKey">
	<w:GridColumn ID="CaseInspectionCodeViolationKey" runat="server" HeaderText="Violation #" Bind="ViolatedCode.CaseInspectionCodeViolationKey" />
	<w:GridColumn ID="gcCaseNumber" runat="server" HeaderText="Case #" Bind="ViolatedCode.Case.CaseNumber" />
	<w:GridColumn ID="gcType" runat="server" HeaderText="Violation" Bind="ViolatedCode.CodeViolationType" />
	<w:GridColumn ID="gcDescription" runat="server" HeaderText="Description" Bind="ViolatedCode.Description" />
	<w:GridColumn ID="gcStatus" runat="server" HeaderText="Status" Bind="ViolatedCode.ViolationStatus.Code" />
	<w:GridColumn ID="gcStatusDate" runat="server" HeaderText="Status Date" Bind="ViolatedCode.StatusDateTime" />
</w:Grid>
<w:Button ID="btnUpdateStatus" runat="server" Text="Update Status" Method="OnClickUpdateStatus" />
