<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseReInspectionFrmlaPopup" %>
<!DOCTYPE html>
<html><head><title>Formula Popup</title></head>
<body>
<form id="form1" runat="server">
	<w:Grid ID="CalcGrid" runat="server" KeyColumn="intName" MultiSelect="false" CanDelete="true">
		<w:GridColumn ID="FormulaName" runat="server" HeaderText="Formula" Bind="dispName" Method="EditCalculation" />
		<w:GridColumn ID="intName" runat="server" HeaderText="Key" Bind="intName" />
	</w:Grid>
	<w:NavigationBar ID="PageNavBar" runat="server">
		<w:Button ID="button1" runat="server" Text="New" Method="CodeNewCalculation" />
		<w:Button ID="button2" runat="server" Text="Delete" Method="OnDeleteCalculation" />
		<w:Button ID="button3" runat="server" Text="Select" Method="OnNavSelect" />
	</w:NavigationBar>
</form>
</body></html>
