<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionRecordResult" %>
<!DOCTYPE html>
<html><head runat="server"><title>Record Result</title></head>
<body>
<form id="form1" runat="server">
<w:GroupBox ID="GroupBox1" runat="server" Text="Inspection">
	<w:EditBox ID="ebInspectionNo" runat="server" Label="Inspection #" Bind="Inspection.CaseInspectionKey" Enabled="false" />
	<w:EditBox ID="ebCaseNumber" runat="server" Label="Case #" Bind="Inspection.Case.CaseNumber" Enabled="false" />
	<w:Button ID="btnCaseViewer" runat="server" Text="View Case" Method="OnCaseViewer" />
	<w:EditBox ID="ebInspectionType" runat="server" Label="Type" Bind="Inspection.InspectionType.Code" Enabled="false" />
	<w:EditBox ID="ebInspTypeNo" runat="server" Label="Type #" Bind="Inspection.InspectionType.CaseInspTypeKey" Enabled="false" />
	<w:EditBox ID="ebLocation" runat="server" Label="Location" Bind="Inspection.Location" Enabled="false" />
</w:GroupBox>
<w:TabPane ID="tpResultInfo" runat="server"><w:TabPage ID="tpgProblems" runat="server" Text="Results" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet" Method="Rule_swpResults"
/><w:TabPage ID="tpgComments" runat="server" Text="Comments" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet" Method="Rule_swpComments"
/><w:TabPage ID="tpgCodeViolations" runat="server" Text="Code Violations" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet" Method="Rule_swpCodeViolations"
/><w:TabPage ID="tabPage8" runat="server" Text="Inspection Details" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet" Method="Rule_swpInspectionDetails"
/><w:TabPage ID="tabPage7" runat="server" Text="Case Details" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet" Method="Rule_swpCaseDetails"
/><w:TabPage ID="tpgAttachments" runat="server" Text="Attachments" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet" Method="Rule_swpAttachments"
/><w:TabPage ID="tpgConditions" runat="server" Text="Conditions" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet" Method="Rule_swpConditions"
/><w:TabPage ID="tpgLog" runat="server" Text="Log" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet" Method="Rule_swpLog"
/></w:TabPane>
<w:NavigationBar ID="nbCaseInspectionRecordResult" runat="server">
	<w:Button ID="btnPrevious" runat="server" Text="Previous" Method="InfoPrevious" />
	<w:Button ID="btnNext" runat="server" Text="Next" Method="InfoNext" />
	<w:Button ID="btnAssignInspection" runat="server" Text="Save" Method="OnRecordResultSave" />
	<w:Button ID="btnSaveClose" runat="server" Text="Save &amp; Close" Method="OnClickRecordCodeViolationSaveAndClose" />
	<w:Button ID="btnCancel" runat="server" Text="Cancel" Method="OnRecordResultCancel" />
	<w:Button ID="btnClose" runat="server" Text="Close" Method="OnClose" />
</w:NavigationBar>
</form>
</body></html>
