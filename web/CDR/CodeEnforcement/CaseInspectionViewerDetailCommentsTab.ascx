<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailCommentsTab" %>
<w:HTMLComments ID="hcComments" runat="server" Label="Comments" Bind="InspectionDetail.Comments" />
