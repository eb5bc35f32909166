<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspViewerInspectionTab" %>
<w:EditBox ID="ebInspCallDate" runat="server" Label="Call Date" Bind="Inspection.CallDateTime" />
<w:EditBox ID="ebInspCallTime" runat="server" Label="Call Time" Bind="Inspection.CallDateTime" Enabled="false" />
<w:EditBox ID="ebInspCallBy" runat="server" Label="Call By" Enabled="false" /><br />
<w:EditBox ID="ebInspSched" runat="server" Label="Scheduled" Bind="Inspection.ScheduledDateTime" />
<w:EditBox ID="ebInspSchedTime" runat="server" Label="Scheduled Time" Bind="Inspection.ScheduledDateTime" Enabled="false" />
<w:EditBox ID="ebInspSchedBy" runat="server" Label="Scheduled By" Bind="Inspection.ScheduledBy.EmployeeID" /><br />
<w:EditBox ID="ebInspAssignedTo" runat="server" Label="Assigned To" Bind="Inspection.AssignedTo.EmployeeID" />
<w:EditBox ID="ebInspTimePref" runat="server" Label="Time Preference" Bind="Inspection.TimePreference" />
<w:EditBox ID="ebInspLocation" runat="server" Label="Location" Bind="Inspection.Location" />
<w:GroupBox ID="gbComments" runat="server" Text="Comments">
	<w:HTMLComments ID="htmlcComments" runat="server" Bind="Inspection.Comments" />
</w:GroupBox>
