<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseReInspection" %>
<!DOCTYPE html>
<html><head runat="server"><title>Schedule Re-Inspection</title></head>
<body>
<form id="Form1" runat="server">
<w:GroupBox ID="Groupbox5" runat="server" Text="Re-Inspection">
	<p><w:TextTemplate ID="ttNextSchedInfo" runat="server" Text="Schedule the next inspection." /></p>
	<p><w:EditBox ID="EBScheduledDateTime" runat="server" Label="Scheduled Date" Bind="ReInspection.ScheduledDateTime" /></p>
	<p><w:EditBox ID="EBTimePreference" runat="server" Label="Time Preference" Bind="ReInspection.TimePreference" /></p>
	<p><w:EditBox ID="EBAssignedTo" runat="server" Label="Assigned To" Bind="ReInspection.AssignedTo.EmployeeID" /></p>
	<p><w:HTMLComments ID="hcComments" runat="server" Label="Comments" Bind="ReInspection.Comments" /></p>
</w:GroupBox>
<w:NavigationBar ID="NBCaseReInspection" runat="server">
	<w:Button ID="btnOK" runat="server" Text="OK" Method="OnReInspectionOkay" />
	<w:Button ID="btnCancel" runat="server" Text="Cancel" Method="OnCancelClick" />
</w:NavigationBar>
<w:NavigationBar ID="NBBldgReInspection" runat="server" Visible="false" />
</form>
</body></html>
