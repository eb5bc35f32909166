<%@ Page Language="C#" %>
<!DOCTYPE html>
<html><head><title>Welririx CDR - Code Enforcement case inspections</title></head>
<body>
<h1>Code Enforcement: case inspections</h1>
<ul>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet">Case inspection popup</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.SearchCaseInspectionsApplet">Search case inspections</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet&amp;args=true">Case inspection popup (search on open)</a></li>
</ul>
</body></html>
