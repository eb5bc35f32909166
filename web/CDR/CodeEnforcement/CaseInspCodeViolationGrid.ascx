<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspCodeViolationGrid" %>
<w:Grid ID="gInspCodeViolations" runat="server" Bind="Inspection.InspectionCodeViolations" KeyColumn="ViolatedCode.CaseInspectionCodeViolationKey">
	<w:GridColumn ID="CaseInspectionCodeViolationKey" runat="server" HeaderText="Violation #" Bind="ViolatedCode.CaseInspectionCodeViolationKey" />
	<w:GridColumn ID="gcCodeViolationType" runat="server" HeaderText="Code Violation Type" Bind="ViolatedCode.CodeViolationType" />
	<w:GridColumn ID="gcDescription" runat="server" HeaderText="Description" Bind="ViolatedCode.Description" />
	<w:GridColumn ID="gcStatus" runat="server" HeaderText="Status" Bind="ViolatedCode.ViolationStatus.Code" />
	<w:GridColumn ID="gcStatusDate" runat="server" HeaderText="Status Date" Bind="ViolatedCode.StatusDateTime" />
	<w:GridColumn ID="gcComments" runat="server" HeaderText="Comments" Bind="ViolatedCode.Comments" />
</w:Grid>
<w:EditBox ID="ebCodeViolationType" runat="server" Label="Code Violation Type" Method="OnCaseCVTypePopup" />
