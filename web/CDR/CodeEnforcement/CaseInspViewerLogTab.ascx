<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:UserControlContainer ID="uccLog" runat="server" AppletMoniker="Welririx.CDR.CodeEnforcement.CaseInspLogGridApplet" />
