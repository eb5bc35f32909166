<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionDetailsPopup" %>
<!DOCTYPE html>
<html><head><title>Inspection Detail Types</title></head>
<body><form id="form1" runat="server">
<h2>Inspection Detail Types</h2>
<w:Grid ID="InspectionDetailTypeGrid" runat="server" KeyColumn="InspectionDetailType.InspectionDetailTypeKey" MultiSelect="false" SelectMethod="OnRowSelected">
	<w:GridColumn ID="intName" runat="server" HeaderText="#" Bind="InspectionDetailType.InspectionDetailTypeKey" />
	<w:GridColumn ID="gridColumn1" runat="server" HeaderText="Description" Bind="InspectionDetailType.Description" />
	<w:GridColumn ID="gridColumn2" runat="server" HeaderText="Add-on Condition" Bind="InspectionDetailType.AddOnConditionFormula.HandlerDisplayName" />
	<w:GridColumn ID="gridColumn3" runat="server" HeaderText="Order" Bind="InspectionDetailType.DisplayOrder" />
	<w:GridColumn ID="gridColumn4" runat="server" HeaderText="Class" Bind="InspectionDetailType.ClassName" />
	<w:GridColumn ID="gridColumn5" runat="server" HeaderText="Access" Bind="InspectionDetailType.AccessItem" HideAlways="true" />
	<w:GridColumn ID="gridColumn6" runat="server" Bind="InspectionDetailType.InspectionDetailTypeKey" HideAlways="true" />
</w:Grid>
<w:NavigationBar ID="PageNavBar" runat="server">
	<w:Button ID="NavBarSelectButton" runat="server" Text="Select" Method="OnGridSelected" />
	<w:Button ID="button1" runat="server" Text="Close" Method="CancelView" />
	<w:Button ID="button2" runat="server" Visible="false" />
	<w:Button ID="button3" runat="server" Visible="false" />
</w:NavigationBar>
</form></body></html>
