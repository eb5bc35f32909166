<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseUpdateCodeViolationStatus" %>
<!DOCTYPE html>
<html><head runat="server"><title>Update Code Violation Status</title></head>
<body>
<form id="form1" runat="server">
	<w:GroupBox ID="gbStatus" runat="server" Text="Update Code Violation Status">
		<w:EditBox ID="ebStatus" runat="server" Label="Status" Bind="ViolatedCode.ViolationStatus.Code" />
		<w:EditBox ID="ebStatusDate" runat="server" Label="Status Date" Bind="ViolatedCode.StatusDateTime" />
		<w:HTMLComments ID="hcComments" runat="server" Label="Comments" Bind="ViolatedCode.Comments" />
	</w:GroupBox>
	<w:NavigationBar ID="nbUpdateStatus" runat="server">
		<w:Button ID="btnSave" runat="server" Text="Save" Method="OnClickSaveUpdateStatus" />
		<w:Button ID="btnCancel" runat="server" Text="Cancel" Method="CloseView" />
	</w:NavigationBar>
</form>
</body></html>
