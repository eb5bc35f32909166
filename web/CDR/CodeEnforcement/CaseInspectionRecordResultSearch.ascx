<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultSearch" %>
<w:GroupBox ID="gbSearchCriteria" runat="server" Text="Search Criteria">
	<w:EditBox ID="ebCaseNumber" runat="server" Label="Case #" Bind="Inspection.Case.CaseNumber" />
	<w:EditBox ID="ebInspType" runat="server" Label="Inspection Type" Bind="Inspection.InspectionType.Code" />
	<w:EditBox ID="ebInspector" runat="server" Label="Inspector" Bind="Inspection.AssignedTo.EmployeeID" />
	<w:SearchRange ID="srScheduled" runat="server" Label="Scheduled" Bind="Inspection.ScheduledDateTime" DataType="DateTime" />
	<w:EditBox ID="ebGroupName" runat="server" Label="Group Name" Method="OnGroupNamePopup" />
	<w:Button ID="button1" runat="server" Text="Search" Method="PerformSearch" />
	<w:Button ID="button2" runat="server" Text="Clear" Method="ClearSearch" />
</w:GroupBox>
<w:SearchGridLayout ID="RG" runat="server" />
<w:Grid ID="gCaseInspections" runat="server" KeyColumn="Inspection.CaseInspectionKey" MultiSelect="true">
	<w:GridColumn ID="gcInspNo" runat="server" HeaderText="Inspection #" Bind="Inspection.CaseInspectionKey" Zoom="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" />
	<w:GridColumn ID="gcCaseNumber" runat="server" HeaderText="Case #" Bind="Inspection.Case.CaseNumber" />
	<w:GridColumn ID="gcInspType" runat="server" HeaderText="Type" Bind="Inspection.InspectionType.Code" />
	<w:GridColumn ID="gcInspTypeNo" runat="server" HeaderText="Type #" Bind="Inspection.InspectionTypeNumber" />
	<w:GridColumn ID="gcScheduled" runat="server" HeaderText="Scheduled" Bind="Inspection.ScheduledDateTime" />
	<w:GridColumn ID="gcAssignedTo" runat="server" HeaderText="Inspector" Bind="Inspection.AssignedTo.EmployeeID" />
	<w:GridColumn ID="gcDescription" runat="server" HeaderText="Description" Bind="Inspection.Description" />
</w:Grid>
<w:NavigationBar ID="NavigationBar1" runat="server">
	<w:Button ID="button3" runat="server" Text="Record Result" Method="OnRecordResult" />
	<w:Button ID="button4" runat="server" Text="Select" Method="SelectRow" />
	<w:Button ID="button5" runat="server" Text="Close" Method="CancelSearch" />
</w:NavigationBar>
