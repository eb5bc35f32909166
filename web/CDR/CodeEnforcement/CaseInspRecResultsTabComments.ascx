<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:HTMLComments ID="hcInspComments" runat="server" Bind="Inspection.Comments" />
