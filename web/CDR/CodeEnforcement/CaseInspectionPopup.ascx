<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionPopup" %>
<w:GroupBox ID="gbSearchCriteria" runat="server" Text="Search Criteria">
	<w:SearchRange ID="srInspNo" runat="server" Label="Inspection #" Bind="Inspection.CaseInspectionKey" />
	<w:UserControlContainer ID="uccAddress" runat="server" />
	<w:Button ID="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
	<w:Button ID="btnClear" runat="server" Text="Clear" Method="ClearSearch" />
</w:GroupBox>
<w:SearchGridLayout ID="RG" runat="server" />
<w:Grid ID="gdSearch" runat="server" KeyColumn="Inspection.CaseInspectionKey" MultiSelect="false">
	<w:GridColumn ID="gridColumn1" runat="server" HeaderText="Inspection #" Bind="Inspection.CaseInspectionKey" />
	<w:GridColumn ID="gridColumn2" runat="server" HeaderText="Case #" Bind="Inspection.Case.CaseNumber" />
	<w:GridColumn ID="gridColumn3" runat="server" HeaderText="Type" Bind="Inspection.InspectionType.Code" />
	<w:GridColumn ID="gridColumn4" runat="server" HeaderText="Scheduled" Bind="Inspection.ScheduledDateTime" />
	<w:GridColumn ID="gridColumn5" runat="server" HeaderText="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
	<w:GridColumn ID="gridColumn6" runat="server" HeaderText="Result" Bind="Inspection.InspectionResult.Code" />
	<w:GridColumn ID="gridColumn10" runat="server" HeaderText="Description" Bind="Inspection.Description" />
</w:Grid>
<w:Button ID="btnSelect" runat="server" Text="Select" Method="SelectRow" />
<w:Button ID="btnClose" runat="server" Text="Close" Method="CancelSearch" />
