<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionScheduleSearchParcel" %>
<w:GroupBox ID="gbAPSearchCriteria" runat="server" Text="Case">
	<w:EditBox ID="ebCaseNumber" runat="server" Label="Case #" Bind="Inspection.Case.CaseNumber" Method="CodeEnforcementPopup" />
	<w:EditBox ID="ebCaseType" runat="server" Label="Case Type" Bind="Inspection.Case.CaseType.CaseType" />
	<w:EditBox ID="ebParcel" runat="server" Label="Parcel" Bind="Inspection.Case.Parcel.ParcelKey" />
	<w:EditBox ID="ebParcelArea" runat="server" Label="Parcel Area" Visible="false" />
	<w:EditBox ID="ebPriority" runat="server" Label="Priority" Visible="false" />
	<w:EditBox ID="ebSupervisor" runat="server" Label="Supervisor" Visible="false" />
</w:GroupBox>
<w:GroupBox ID="gbInspSearchCriteria" runat="server" Text="Inspection">
	<w:EditBox ID="ebInspType" runat="server" Label="Inspection Type" Bind="Inspection.InspectionType.Code" Method="ShowInspectionCaseTypePopup" />
	<w:EditBox ID="ebAssignedTo" runat="server" Label="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
	<w:EditBox ID="ebInspResult" runat="server" Label="Result" Bind="Inspection.InspectionResult.Code" />
	<w:SearchRange ID="srScheduleDate" runat="server" Label="Scheduled" Bind="Inspection.ScheduledDateTime" DataType="DateTime" />
	<w:CheckBox ID="cbUnscheduledOnly" runat="server" Text="Unscheduled only" />
	<w:CheckBox ID="cbUnassignedOnly" runat="server" Text="Unassigned only" />
</w:GroupBox>
<w:NavigationBar ID="nbSearchCase" runat="server">
	<w:Button ID="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
	<w:Button ID="btnClear" runat="server" Text="Clear" Method="ClearSearch" />
	<w:Button ID="btnSchedule" runat="server" Text="Schedule" Method="OnScheduleInspection" />
</w:NavigationBar>
<w:SearchGridLayout ID="RG" runat="server" />
<w:Grid ID="gCaseInspections" runat="server" KeyColumn="Inspection.CaseInspectionKey">
	<w:GridColumn ID="gcInspKey" runat="server" HeaderText="Inspection #" Bind="Inspection.CaseInspectionKey" Zoom="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" />
	<w:GridColumn ID="gcCaseNumber" runat="server" HeaderText="Case #" Bind="Inspection.Case.CaseNumber" />
	<w:GridColumn ID="gcParcel" runat="server" HeaderText="Parcel" Bind="Inspection.Case.Parcel.ParcelKey" />
	<w:GridColumn ID="gcInspType" runat="server" HeaderText="Type" Bind="Inspection.InspectionType.Code" />
	<w:GridColumn ID="gcScheduled" runat="server" HeaderText="Scheduled" Bind="Inspection.ScheduledDateTime" />
	<w:GridColumn ID="gcTimePref" runat="server" HeaderText="Time Preference" Bind="Inspection.TimePreference" />
	<w:GridColumn ID="gcAssignedTo" runat="server" HeaderText="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
	<w:GridColumn ID="gcDescription" runat="server" HeaderText="Description" Bind="Inspection.Description" />
</w:Grid>
<w:MapDrawer ID="MapDrawer1" runat="server" />
