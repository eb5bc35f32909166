<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspLogGrid" %>
<w:Grid ID="gEventLog" runat="server" Bind="Inspection.Logs" KeyColumn="Log.CaseEventLogKey" MultiSelect="false" CanAdd="true" CanEdit="true" CanDelete="true" AddMethod="OnLogAdd" EditMethod="OnLogChange" DeleteMethod="OnLogDelete">
	<w:GridColumn ID="gcLogKey" runat="server" HeaderText="Log #" Bind="Log.CaseEventLogKey" />
	<w:GridColumn ID="gcLogType" runat="server" HeaderText="Type" Bind="Log.LogType" />
	<w:GridColumn ID="gcLogFrom" runat="server" HeaderText="From" Bind="Log.LogDateTime" />
	<w:GridColumn ID="gcLogTo" runat="server" HeaderText="To" Bind="Log.LogToDateTime" />
	<w:GridColumn ID="gdTotalTime" runat="server" HeaderText="Total Time" Bind="Log.TotalTime" />
	<w:GridColumn ID="gcStartedBy" runat="server" HeaderText="Started By" Bind="Log.StartedBy.EmployeeID" />
	<w:GridColumn ID="gcStoppedBy" runat="server" HeaderText="Stopped By" Bind="Log.StoppedBy.EmployeeID" />
	<w:GridColumn ID="gcComments" runat="server" HeaderText="Comments" Bind="Log.Comments" />
</w:Grid>
