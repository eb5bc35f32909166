<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.SearchCaseInspections" %>
<w:GroupBox ID="gbSearchCriteria" runat="server" Text="Search Criteria">
	<w:EditBox ID="ebInspNo" runat="server" Label="Inspection #" Bind="Inspection.CaseInspectionKey" DataType="Int" /><br />
	<w:EditBox ID="ebApNumber" runat="server" Label="Case #" Bind="Inspection.Case.CaseNumber" Method="CodeEnforcementPopup" /><br />
	<w:EditBox ID="ebApplName" runat="server" Label="Case Name" Bind="Inspection.Case.CaseName" /><br />
	<w:EditBox ID="ebApplType" runat="server" Label="Case Type" Bind="Inspection.Case.CaseType.CaseType" /><br />
	<w:EditBox ID="ebPriority" runat="server" Label="Priority" Visible="false" />
	<w:EditBox ID="ebInspType" runat="server" Label="Inspection Type" Bind="Inspection.InspectionType.Code" Method="CaseInspectionTypePopup" />
	<w:Button ID="button1" runat="server" Text="Find Type" Method="ShowInspectionCaseTypePopup" /><br />
	<w:EditBox ID="ebResult" runat="server" Label="Result" Bind="Inspection.InspectionResult.Code" />
	<w:CheckBox ID="cbNoResultRecorded" runat="server" Text="No result recorded" /><br />
	<w:EditBox ID="ebAssignedTo" runat="server" Label="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" /><br />
	<w:EditBox ID="ebInspBy" runat="server" Label="Inspected By" Bind="Inspection.InspectedBy.EmployeeID" /><br />
	<w:SearchRange ID="srCallDate" runat="server" Label="Call Date" Bind="Inspection.CallDateTime" DataType="DateTime" /><br />
	<w:SearchRange ID="srScheduledDate" runat="server" Label="Scheduled Date" Bind="Inspection.ScheduledDateTime" DataType="DateTime" /><br />
	<w:SearchRange ID="srStartedDate" runat="server" Label="Started Date" Bind="Inspection.StartDateTime" DataType="DateTime" /><br />
	<w:SearchRange ID="srCompletedDate" runat="server" Label="Completed Date" Bind="Inspection.CompletedDateTime" DataType="DateTime" />
	<w:UserControlContainer ID="UserControlContainer2" runat="server" />
	<w:Label ID="lblAddress" runat="server" />
	<w:AssetControl ID="assetControl" runat="server" />
</w:GroupBox>
<w:NavigationBar ID="nbSearchCaseInsp" runat="server">
	<w:Button ID="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
	<w:Button ID="btnClear" runat="server" Text="Clear" Method="ClearSearch" />
	<w:MenuCommand ID="mcDeleteInspection" runat="server" Text="Delete Inspection" Method="OnDeleteInspection" />
</w:NavigationBar>
<w:MapDrawer ID="MapDrawer1" runat="server" />
<w:SearchGridLayout ID="RG" runat="server" />
<w:Grid ID="gCaseInspections" runat="server" KeyColumn="Inspection.CaseInspectionKey">
	<w:GridColumn ID="gridColumn1" runat="server" HeaderText="Inspection #" Bind="Inspection.CaseInspectionKey" Zoom="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" />
	<w:GridColumn ID="gridColumn2" runat="server" HeaderText="Case #" Bind="Inspection.Case.CaseNumber" />
	<w:GridColumn ID="gridColumn3" runat="server" HeaderText="Inspection Type" Bind="Inspection.InspectionType.Code" />
	<w:GridColumn ID="gridColumn4" runat="server" HeaderText="Scheduled" Bind="Inspection.ScheduledDateTime" />
	<w:GridColumn ID="gridColumn5" runat="server" HeaderText="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
	<w:GridColumn ID="gridColumn6" runat="server" HeaderText="Result" Bind="Inspection.InspectionResult.Code" />
	<w:GridColumn ID="gridColumn10" runat="server" HeaderText="Description" Bind="Inspection.Description" />
	<w:GridColumn ID="gcInspApplKey" runat="server" Bind="Inspection.Case.CaseKey" HideAlways="true" />
</w:Grid>
