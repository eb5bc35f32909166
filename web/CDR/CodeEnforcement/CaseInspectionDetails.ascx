<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:Grid ID="gridCaseDetails" runat="server" KeyColumn="CaseDetail.CaseDetailKey" Bind="Inspection.Case.Details" CanDelete="true">
	<w:GridColumn ID="gcKey" runat="server" HeaderText="#" Bind="CaseDetail.CaseDetailKey" />
	<w:GridColumn ID="gcDescription" runat="server" HeaderText="Case Detail" Bind="CaseDetail.CaseDetailType.Description" />
</w:Grid>
<w:Button ID="btnAddDetail" runat="server" Text="Add" Method="OnAddDetail" />
<w:Button ID="btnEditDetail" runat="server" Text="Edit" Method="OnEditDetail" />
