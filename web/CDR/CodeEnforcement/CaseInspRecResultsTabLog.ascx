<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:Grid ID="gInspLog" runat="server" Bind="Inspection.Logs" KeyColumn="Log.CaseEventLogKey" MultiSelect="false">
	<w:GridColumn ID="gcLogKey" runat="server" Bind="Log.CaseEventLogKey" HideAlways="true" />
	<w:GridColumn ID="gcLogDate" runat="server" HeaderText="Date" Bind="Log.LogDateTime" />
	<w:GridColumn ID="gcLogEmployee" runat="server" HeaderText="Employee" Bind="Log.Employee.EmployeeID" />
	<w:GridColumn ID="gcLogDescription" runat="server" HeaderText="Description" Bind="Log.Description" />
	<w:GridColumn ID="gcLogComments" runat="server" HeaderText="Comments" Bind="Log.Comments" />
</w:Grid>
