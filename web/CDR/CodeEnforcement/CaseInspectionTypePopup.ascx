<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionTypePopup" %>
<w:EditBox ID="ebInspType" runat="server" Label="Inspection Type" Bind="InspectionType.Code" />
<w:CheckBox ID="ckEffectiveOnly" runat="server" Text="Effective only" Checked="true" />
<w:Button ID="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
<w:SearchGridLayout ID="RG" runat="server" />
<w:Grid ID="gdSearch" runat="server" KeyColumn="InspectionType.Code" MultiSelect="false">
	<w:GridColumn ID="gridColumn1" runat="server" Bind="InspectionType.CaseInspTypeKey" HideAlways="true" />
	<w:GridColumn ID="gridColumn2" runat="server" HeaderText="Inspection Type" Bind="InspectionType.Code" />
	<w:GridColumn ID="gcDescription" runat="server" HeaderText="Description" Bind="InspectionType.Description" />
	<w:GridColumn ID="gcApplicationType" runat="server" HeaderText="Case Type" Bind="InspectionType.CaseType.CaseType" HideAlways="true" />
	<w:GridColumn ID="gcApplKey" runat="server" Bind="InspectionType.CaseType.CaseTypeKey" HideAlways="true" />
	<w:GridColumn ID="gridColumn3" runat="server" HeaderText="Effective" Bind="InspectionType.EffectiveDate" />
	<w:GridColumn ID="gridColumn4" runat="server" HeaderText="Expires" Bind="InspectionType.ExpireDate" />
	<w:GridColumn ID="gridColumn5" runat="server" HeaderText="Add-on State" Bind="InspectionType.AddOnProcessState.Description" />
	<w:GridColumn ID="gcStatus" runat="server" Bind="InspectionType.AddOnProcessState.ProcessStateKey" HideAlways="true" />
	<w:GridColumn ID="gridColumn6" runat="server" Bind="InspectionType.FilterGroup" HideAlways="true" />
	<w:GridColumn ID="gridColumn10" runat="server" Bind="InspectionType.ScheduleConditionFormula.HandlerKey" HideAlways="true" />
</w:Grid>
<w:Button ID="btnSelect" runat="server" Text="Select" Method="SelectRow" />
<w:Button ID="btnClose" runat="server" Text="Close" Method="CancelSearch" />
