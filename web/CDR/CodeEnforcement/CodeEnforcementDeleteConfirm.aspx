<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CodeEnforcementInspDeleteConfirm" %>
<!DOCTYPE html>
<html><head runat="server"><title>Inspection Delete Confirm</title></head>
<body>
<form id="form1" runat="server">
<w:GroupBox ID="GroupBox1" runat="server" Text="Delete Inspection">
	<w:Label ID="lblCaseDeleteConfirm" runat="server" />
</w:GroupBox>
<w:NavigationBar ID="NavigationBar1" runat="server">
	<w:TextButton ID="tbCaseDeleteConfirm" runat="server" Text="OK" Method="OnDeleteConfirmOK" />
	<w:Button ID="btnCancel" runat="server" Text="Cancel" Method="OnDeleteConfirmCancel" />
</w:NavigationBar>
</form>
</body></html>
