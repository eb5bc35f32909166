<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetail" %>
<!DOCTYPE html>
<html><head><title>Inspection Detail</title></head>
<body><form id="form1" runat="server">
<h2>Inspection Detail</h2>
<w:NavigationBar ID="nbDetail" runat="server">
	<w:Button ID="btPrevious" runat="server" Text="Previous" Method="InfoPrevious" />
	<w:Button ID="btNext" runat="server" Text="Next" Method="InfoNext" />
	<w:Button ID="btSaveOnNavBar" runat="server" Text="Save" Method="OnSave" />
	<w:Button ID="btnSaveClose" runat="server" Text="Save &amp; Close" Method="OnClickSaveAndClose" />
	<w:Button ID="btnClose" runat="server" Text="Close" Method="CancelView" />
</w:NavigationBar>
<w:TabPane ID="tpViewerDetail" runat="server">
	<w:TabPage ID="tbDetail" runat="server" Text="Details" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailApplet" Method="Rule_swpDetails" />
	<w:TabPage ID="tbComment" runat="server" Text="Comments" Moniker="Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailApplet" Method="Rule_swpComments" />
</w:TabPane>
</form></body></html>
