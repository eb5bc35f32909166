<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionNoAccessTab" %>
<p id="noAccess">You do not have access to view this inspection.</p>
