<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionSchedule" %>
<!DOCTYPE html>
<html><head runat="server"><title>Schedule Case Inspections</title></head>
<body>
<form id="form1" runat="server">
<p>Tick "apply" beside each field to write it to every selected inspection.</p>
<w:GroupBox ID="Groupbox1" runat="server" Text="Dates">
	<w:CheckBox ID="cbCallDate" runat="server" Text="apply" /> <w:EditBox ID="ebCallDateTime" runat="server" Label="Call Date" /><br />
	<w:CheckBox ID="cbScheduleDate" runat="server" Text="apply" /> <w:EditBox ID="ebScheduledDateTime" runat="server" Label="Scheduled Date" /><br />
	<w:CheckBox ID="cbTimePref" runat="server" Text="apply" /> <w:EditBox ID="ebTimePreference" runat="server" Label="Time Preference" />
</w:GroupBox>
<w:GroupBox ID="Groupbox2" runat="server" Text="Inspector">
	<w:CheckBox ID="cbAssignedTo" runat="server" Text="apply" /> <w:EditBox ID="ebAssignedTo" runat="server" Label="Assigned To" />
</w:GroupBox>
<w:GroupBox ID="Groupbox5" runat="server" Text="Comments">
	<w:CheckBox ID="cbComments" runat="server" Text="apply" /> <w:HTMLComments ID="hcComments" runat="server" Label="Comments" />
</w:GroupBox>
<w:NavigationBar ID="nbCaseInspSchedule" runat="server">
	<w:Button ID="btnSave" runat="server" Text="Save" Method="OnSave" />
	<w:Button ID="btnCancel" runat="server" Text="Cancel" Method="OnCancel" />
</w:NavigationBar>
</form>
</body></html>
