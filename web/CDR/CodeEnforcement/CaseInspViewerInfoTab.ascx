<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspViewerInfoTab" %>
<w:EditBox ID="ebCaseNo" runat="server" Label="Case #" Bind="Inspection.Case.CaseNumber" Enabled="false" Method="OnCodeEnforcementViewer" />
<w:EditBox ID="ebCaseType" runat="server" Label="Case Type" Bind="Inspection.Case.CaseType.CaseType" Enabled="false" />
<w:EditBox ID="ebCaseStatus" runat="server" Label="Status" Bind="Inspection.Case.CaseInfoStatus.Code" Enabled="false" /><br />
<w:EditBox ID="ebCaseName" runat="server" Label="Case Name" Bind="Inspection.Case.CaseName" Enabled="false" />
<w:EditBox ID="ebCaseGroup" runat="server" Label="Case Group" Enabled="false" />
<w:EditBox ID="ebExpireDateTime" runat="server" Label="Expires" Bind="Inspection.Case.ExpireDateTime" Enabled="false" /><br />
<w:EditBox ID="ebPriority" runat="server" Label="Priority" Enabled="false" />
<w:EditBox ID="ebPriorityDesc" runat="server" Enabled="false" />
<w:EditBox ID="ebSource" runat="server" Label="Source" Enabled="false" />
<w:EditBox ID="ebResolutionCode" runat="server" Label="Resolution" Enabled="false" /><br />
<w:HTMLComments ID="ebComments" runat="server" Enabled="false" />
<w:EditBox ID="ebAPNo" runat="server" Visible="false" />
<w:EditBox ID="ebParentAPNo" runat="server" Visible="false" />
<w:EditBox ID="ebNoOfPlans" runat="server" Visible="false" />
<w:EditBox ID="ebNoOfPages" runat="server" Visible="false" />
<w:EditBox ID="ebDeclaredValuation" runat="server" Visible="false" />
