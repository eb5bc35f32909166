<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionResultCodePopup" %>
<!DOCTYPE html>
<html><head><title>Result Code Popup</title></head>
<body>
<form id="form1" runat="server">
	<w:EditBox ID="ebResultCode" runat="server" Label="Result Code" Bind="InspectionResult.Code" />
	<w:EditBox ID="ebCodeDesc" runat="server" Label="Description" Bind="InspectionResult.Description" />
	<w:CheckBox ID="ckEffectiveOnly" runat="server" Text="Effective only" Checked="true" />
	<w:NavigationBar ID="NBCaseInspectionResultCodePopup" runat="server">
		<w:Button ID="btnSearch" runat="server" Text="Search" Method="OnInspectionResultSearch" />
		<w:Button ID="btnClear" runat="server" Text="Clear" Method="OnClearSearchCriteria" />
		<w:Button ID="btnConditionFormula" runat="server" Text="Condition Formula..." Method="OnAddConditionFormula" />
		<w:Button ID="btnScheduleFormula" runat="server" Text="Schedule Formula..." Method="OnAddScheduleFormula" />
		<w:Button ID="btnSelect" runat="server" Text="Select" Method="OnInspectionResultSelect" />
		<w:Button ID="btnClose" runat="server" Text="Close" Method="OnInspectionResultClose" />
	</w:NavigationBar>
	<w:Grid ID="gInspResult" runat="server" Bind="InspectionResults" KeyColumn="InspectionResult.Code" MultiSelect="false" Editable="true" CanAdd="true" CanDelete="true">
		<w:GridColumn ID="GDColInspectionResult" runat="server" HeaderText="Code" Bind="InspectionResult.Code" />
		<w:GridColumn ID="GDColDescription" runat="server" HeaderText="Description" Bind="InspectionResult.Description" />
		<w:GridColumn ID="GDColResultAction" runat="server" HeaderText="Result Action" Bind="InspectionResult.ResultAction" />
		<w:GridColumn ID="GDColAutoComplianceCodeViolationStatus" runat="server" HeaderText="Auto Compliance Status" Bind="InspectionResult.AutoComplianceCodeViolationStatus.Code" />
		<w:GridColumn ID="GDColEffective" runat="server" HeaderText="Effective" Bind="InspectionResult.EffectiveDate" />
		<w:GridColumn ID="GDColExpire" runat="server" HeaderText="Expire" Bind="InspectionResult.ExpireDate" />
		<w:GridColumn ID="gcAddOnCondition" runat="server" HeaderText="Condition Formula" Bind="InspectionResult.AddFollowUpInspectionFormula.HandlerDisplayName" />
		<w:GridColumn ID="gcReIspectionFrmlaKey" runat="server" HeaderText="Condition Formula Key" Bind="InspectionResult.AddFollowUpInspectionFormula.HandlerKey" />
		<w:GridColumn ID="gcSheduleFormula" runat="server" HeaderText="Schedule Formula" Bind="InspectionResult.InspScheduleDateFormula.HandlerDisplayName" />
		<w:GridColumn ID="gcScheduleFrmlaKey" runat="server" HeaderText="Schedule Formula Key" Bind="InspectionResult.InspScheduleDateFormula.HandlerKey" />
	</w:Grid>
</form>
</body></html>
