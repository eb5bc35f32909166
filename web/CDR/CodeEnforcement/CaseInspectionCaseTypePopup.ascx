<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionCaseTypePopup" %>
<w:GroupBox ID="GroupBox1" runat="server" Text="Search Criteria">
	<w:EditBox ID="Editbox1" runat="server" Label="Inspection Type" Bind="InspectionType.Code" />
	<w:EditBox ID="Editbox2" runat="server" Label="Description" Bind="InspectionType.Description" />
	<w:Button ID="btnSearch" runat="server" Text="Search" Method="PerformSearch" />
	<w:Button ID="btnClear" runat="server" Text="Clear" Method="ClearSearch" />
</w:GroupBox>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server" />
<w:Grid ID="gdSearch" runat="server" KeyColumn="InspectionType.Code" MultiSelect="false">
	<w:GridColumn ID="gridColumn1" runat="server" HeaderText="Inspection Type" Bind="InspectionType.Code" />
	<w:GridColumn ID="gcDescription" runat="server" HeaderText="Description" Bind="InspectionType.Description" />
</w:Grid>
<w:Button ID="btnSelect" runat="server" Text="Select" Method="SelectRow" />
<w:Button ID="btnClose" runat="server" Text="Close" Method="CancelSearch" />
