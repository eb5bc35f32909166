<%@ Control Language="C#" Inherits="CodeEnforcementInspectionApplet.CaseInspectionHistory" %>
<w:Grid ID="historyGrid" runat="server" KeyColumn="Inspection.CaseInspectionKey" Bind="Inspection.Case.Inspections">
	<w:GridColumn ID="gcKey" runat="server" HeaderText="Inspection #" Bind="Inspection.CaseInspectionKey" Zoom="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" />
	<w:GridColumn ID="gcType" runat="server" HeaderText="Type" Bind="Inspection.InspectionType.Code" />
	<w:GridColumn ID="gcTypeNo" runat="server" HeaderText="Type #" Bind="Inspection.InspectionTypeNumber" />
	<w:GridColumn ID="gcResult" runat="server" HeaderText="Result" Bind="Inspection.InspectionResult.Code" />
	<w:GridColumn ID="gcPartial" runat="server" HeaderText="Partial" Bind="Inspection.IsPartial" />
	<w:GridColumn ID="gcResultDate" runat="server" HeaderText="Result Date" Bind="Inspection.ResultDateTime" />
	<w:GridColumn ID="gcResultBy" runat="server" HeaderText="Result By" Bind="Inspection.ResultBy.EmployeeID" />
	<w:GridColumn ID="gdAssignedTo" runat="server" HeaderText="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
	<w:GridColumn ID="gcCallDateTime" runat="server" HeaderText="Called" Bind="Inspection.CallDateTime" />
	<w:GridColumn ID="gcCallBy" runat="server" HeaderText="Called By" />
	<w:GridColumn ID="gcScheduleDate" runat="server" HeaderText="Scheduled" Bind="Inspection.ScheduledDateTime" />
	<w:GridColumn ID="gcScheduledBy" runat="server" HeaderText="Scheduled By" Bind="Inspection.ScheduledBy.EmployeeID" />
	<w:GridColumn ID="gcTimePreference" runat="server" HeaderText="Time Preference" Bind="Inspection.TimePreference" />
	<w:GridColumn ID="gcInspectedBy" runat="server" HeaderText="Inspected By" Bind="Inspection.InspectedBy.EmployeeID" />
	<w:GridColumn ID="gcStartDateTime" runat="server" HeaderText="Started" Bind="Inspection.StartDateTime" />
	<w:GridColumn ID="gcCompletedDateTime" runat="server" HeaderText="Completed" Bind="Inspection.CompletedDateTime" />
	<w:GridColumn ID="gcLocation" runat="server" HeaderText="Location" Bind="Inspection.Location" />
	<w:GridColumn ID="gcComments" runat="server" HeaderText="Comments" Bind="Inspection.Comments" />
</w:Grid>
<w:Label ID="recordResultsLink" runat="server"><w:TextButton ID="btnRecordResults" runat="server" Text="Record Results" Method="OnRecordResult" /></w:Label>
