<%@ Page Language="C#" %>
<!DOCTYPE html>
<html><head><title>Welririx CDR - Code Enforcement case inspections</title></head>
<body>
<h1>Code Enforcement: case inspections</h1>
<ul>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet">Case inspection popup</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7001">Case inspection viewer: inspection 7001</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7003">Case inspection viewer: inspection 7003 (no update right)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7004">Case inspection viewer: inspection 7004 (no view right)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7101">Case inspection viewer: inspection 7101 (edit)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7201">Case inspection viewer: inspection 7201 (details)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7301">Case inspection viewer: inspection 7301 (code violations)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7401">Case inspection viewer: inspection 7401 (record results)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7501">Case inspection viewer: inspection 7501 (site tab constrained)</a></li>
</ul>
</body></html>
