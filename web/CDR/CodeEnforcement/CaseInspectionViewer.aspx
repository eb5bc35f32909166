<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionViewer" %>
<%@ Register TagPrefix="uc" TagName="NoAccess" Src="CaseInspectionNoAccessTab.ascx" %>
<!DOCTYPE html>
<html><head runat="server"><title>Case Inspection Viewer</title></head>
<body>
<form id="form1" runat="server">
<h2><asp:Label ID="Label1" runat="server" Text="Case Inspection Viewer" /></h2>
<w:NavigationBar ID="nbCaseInspectionViewer" runat="server">
	<w:Button ID="btPrevious" runat="server" Text="Previous" Method="InfoPrevious" />
	<w:Button ID="btNext" runat="server" Text="Next" Method="InfoNext" />
	<w:Button ID="btEdit" runat="server" Text="Edit" Method="InfoEdit" />
	<w:Button ID="btSave" runat="server" Text="Save" Method="UpdateRule" />
	<w:Button ID="btReports" runat="server" Text="Reports" />
	<w:Button ID="btClose" runat="server" Text="Close" Method="CloseView" />
</w:NavigationBar>
<w:NavigationBar ID="btAction" runat="server">
	<w:MenuCommand ID="mcInspRecordResults" runat="server" Text="Record Results" Method="OnInspRecordResults" />
</w:NavigationBar>
<w:GroupBox ID="ivpInspInfo" runat="server" Text="Inspection">
	<w:EditBox ID="ebInspNo" runat="server" Label="Inspection #" Bind="Inspection.CaseInspectionKey" Enabled="false" />
	<w:EditBox ID="ebInspType" runat="server" Label="Type" Bind="Inspection.InspectionType.Code" Enabled="false" />
	<w:EditBox ID="ebInspTypeNo" runat="server" Label="Type #" Bind="Inspection.InspectionTypeNumber" Enabled="false" />
</w:GroupBox>
<w:GroupBox ID="GroupBox1" runat="server">
<w:TabPane ID="tpCaseInfo" runat="server"><w:TabPage ID="tabPage1" runat="server" Text="Inspection" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" Method="Rule_swpInsp"
	/><w:TabPage ID="tabPage2" runat="server" Text="Case Information" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" Method="Rule_swpInfo"
	/><w:TabPage ID="tabPage3" runat="server" Text="Site" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" Method="Rule_swpSite"
	/><w:TabPage ID="tabPage4" runat="server" Text="Results" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" Method="Rule_swpResults"
	/><w:TabPage ID="tabPage5" runat="server" Text="Code Violations" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" Method="Rule_swpCodeViol"
	/><w:TabPage ID="tabPage6" runat="server" Text="Attachments" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" Method="Rule_swpAttachments"
	/><w:TabPage ID="tabPage7" runat="server" Text="Case Details" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" Method="Rule_swpCaseDetails"
	/><w:TabPage ID="tabPage8" runat="server" Text="Log" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" Method="Rule_swpLog"
	/><w:TabPage ID="tabPage9" runat="server" Text="Inspection Details" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" Method="Rule_swpInspectionDetails"
	/><w:TabPage ID="tabHistory" runat="server" Text="History" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" Method="Rule_swpHistory"
	/><w:TabPage ID="tabPageHidden" runat="server" Text="No Access" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet" Method="Rule_swpPermission"><uc:NoAccess ID="ucNoAccess" runat="server" /></w:TabPage></w:TabPane>
</w:GroupBox>
<w:NavigationBar ID="NavigationBar1" runat="server" Visible="false">
	<asp:TextBox ID="TextBox1" runat="server" />
	<w:GroupBox ID="ivpProperty" runat="server" Text="Property">
		<w:UserControlContainer ID="uccAddress" runat="server" />
	</w:GroupBox>
	<w:GroupBox ID="ivpApplInfo" runat="server" Text="Applicants">
		<w:GridColumn ID="gcPrimaryApplicant" runat="server" HeaderText="Primary" />
		<w:GridColumn ID="gcApplicantCoName" runat="server" HeaderText="Company" />
		<w:GridColumn ID="gcApplicantCapacity" runat="server" HeaderText="Capacity" />
		<w:GridColumn ID="gcApplicantCapacityType" runat="server" HeaderText="Capacity Type" />
		<w:GridColumn ID="gcApplicantEffective" runat="server" HeaderText="Effective" />
		<w:GridColumn ID="gcApplicantExpire" runat="server" HeaderText="Expire" />
		<w:GridColumn ID="gcApplicantComments" runat="server" HeaderText="Comments" />
	</w:GroupBox>
	<w:GroupBox ID="ivpResults" runat="server" Text="Code Violations">
		<w:Grid ID="gInspCodeViols" runat="server" KeyColumn="ViolatedCode.CaseInspectionCodeViolationKey" Bind="Inspection.InspectionCodeViolations">
			<w:GridColumn ID="gcCodeViolCode" runat="server" HeaderText="Code" Bind="ViolatedCode.CodeViolationType" />
			<w:GridColumn ID="gcCodeViolDateTime" runat="server" HeaderText="Date" />
			<w:GridColumn ID="gcCodeViolStatus" runat="server" HeaderText="Status" Bind="ViolatedCode.ViolationStatus.Code" />
			<w:GridColumn ID="gcCodeViolStatusDateTime" runat="server" HeaderText="Status Date" Bind="ViolatedCode.StatusDateTime" />
			<w:GridColumn ID="gcCodeViolLocation" runat="server" HeaderText="Location" />
			<w:GridColumn ID="gcCodeViolComments" runat="server" HeaderText="Comments" Bind="ViolatedCode.Comments" />
		</w:Grid>
	</w:GroupBox>
</w:NavigationBar>
</form>
</body></html>
