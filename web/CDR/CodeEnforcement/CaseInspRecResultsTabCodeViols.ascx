<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:Grid ID="gViolatedCode" runat="server" KeyColumn="ViolatedCode.CaseInspectionCodeViolationKey" Bind="Inspection.Case.CodeViolations">
	<w:GridColumn ID="CaseInspectionCodeViolationKey" runat="server" HeaderText="#" Bind="ViolatedCode.CaseInspectionCodeViolationKey" />
	<w:GridColumn ID="gcViolationType" runat="server" HeaderText="Code" Bind="ViolatedCode.CodeViolationType" />
	<w:GridColumn ID="gcDescription" runat="server" HeaderText="Description" Bind="ViolatedCode.Description" />
	<w:GridColumn ID="gcStatus" runat="server" HeaderText="Status" Bind="ViolatedCode.ViolationStatus.Code" />
	<w:GridColumn ID="gcStatusDate" runat="server" HeaderText="Status Date" Bind="ViolatedCode.StatusDateTime" />
	<w:GridColumn ID="gcComments" runat="server" HeaderText="Comments" Bind="ViolatedCode.Comments" />
</w:Grid>
<w:Label ID="lblUpdateStatus" runat="server"><w:TextButton ID="btnUpdateStatus" runat="server" Text="Update Status" Method="OnClickUpdateStatus" /></w:Label>
<w:UserControlContainer ID="uccInspCodeViolations" runat="server" AppletMoniker="Welririx.CDR.CodeEnforcement.CaseInspCodeViolationGridApplet" />
