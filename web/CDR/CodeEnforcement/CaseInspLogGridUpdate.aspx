<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspLogGridUpdate" %>
<!DOCTYPE html>
<html><head runat="server"><title>Log</title></head>
<body>
<form id="Form1" runat="server">
	<w:GroupBox ID="GroupBox1" runat="server" Text="Log">
		<w:EditBox ID="ebLogType" runat="server" Label="Log Type" Bind="Log.LogType" Required="true" />
		<w:EditBox ID="ebLogFromDate" runat="server" Label="From" Bind="Log.LogDateTime" />
		<w:EditBox ID="ebLogToDate" runat="server" Label="To" Bind="Log.LogToDateTime" />
		<w:EditBox ID="ebTotalTime" runat="server" Label="Total Time" Bind="Log.TotalTime" />
		<w:EditBox ID="ebStartedBy" runat="server" Label="Started By" Bind="Log.StartedBy.EmployeeID" Method="OnEmployeePopup" />
		<w:EditBox ID="ebStoppedBy" runat="server" Label="Stopped By" Bind="Log.StoppedBy.EmployeeID" Method="OnEmployeePopup" />
		<w:HTMLComments ID="HTMLComments1" runat="server" Label="Comments" Bind="Log.Comments" />
	</w:GroupBox>
	<w:NavigationBar ID="NavigationBar1" runat="server">
		<w:Button ID="btnSave" runat="server" Text="Save" Method="OnClickSaveEventLog" />
		<w:Button ID="btnClose" runat="server" Text="Close" Method="OnCloseLogGrid" />
	</w:NavigationBar>
</form>
</body></html>
