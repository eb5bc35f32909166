<%@ Page Language="C#" %>
<!DOCTYPE html>
<html><head><title>Welririx CDR - Code Enforcement case inspections</title></head>
<body>
<h1>Code Enforcement: case inspections</h1>
<ul>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet">Case inspection popup</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CreateCaseInspectionApplet">Create case inspection</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CreateCaseInspectionApplet&amp;args=CE-6001">Create case inspection for case CE-6001</a></li>
</ul>
</body></html>
