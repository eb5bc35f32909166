<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.InspectionViewerDetails" %>
<w:Grid ID="gridInspectionDetails" runat="server" KeyColumn="InspectionDetail.InspDetailKey" Bind="Inspection.InspectionDetails" CanDelete="true">
	<w:GridColumn ID="gcKey" runat="server" HeaderText="#" Bind="InspectionDetail.InspDetailKey" Zoom="Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailApplet" />
	<w:GridColumn ID="gridColumn1" runat="server" HeaderText="Inspection Detail" Bind="InspectionDetail.Description" />
</w:Grid>
<w:Button ID="btnAddInspectionDetail" runat="server" Text="Add" Method="OnAddInspectionDetail" />
