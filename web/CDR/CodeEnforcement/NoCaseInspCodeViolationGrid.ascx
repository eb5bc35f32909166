<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.NoCaseInspCodeViolationGrid" %>
<w:Label ID="Label1" runat="server" Text="The cases of these inspections have no open code violations." />
