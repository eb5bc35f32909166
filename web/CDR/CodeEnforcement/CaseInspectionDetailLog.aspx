<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionDetailLog" %>
<!DOCTYPE html>
<html><head><title>Inspection Detail Log</title></head>
<body><form id="form1" runat="server">
<h2>Inspection Detail Log</h2>
<w:GroupBox ID="GroupBox1" runat="server" Text="Inspection Detail">
	<w:EditBox ID="ebDescription" runat="server" Label="Detail Type" Bind="Detail.InspectionDetailType.Description" ReadOnly="true" />
</w:GroupBox>
<w:Grid ID="gDetailsLog" runat="server" Bind="DetailLog" KeyColumn="Log.CaseEventLogKey">
	<w:GridColumn ID="gcLogKey" runat="server" Bind="Log.CaseEventLogKey" HideAlways="true" />
	<w:GridColumn ID="gridColumn1" runat="server" HeaderText="Date" Bind="Log.LogDateTime" />
	<w:GridColumn ID="gridColumn2" runat="server" HeaderText="Employee" Bind="Log.Employee.EmployeeID" />
	<w:GridColumn ID="gridColumn3" runat="server" HeaderText="Description" Bind="Log.Description" />
</w:Grid>
<w:NavigationBar ID="nbDetail" runat="server">
	<w:Button ID="button1" runat="server" Text="Close" Method="CancelView" />
</w:NavigationBar>
</form></body></html>
