<%@ Page Language="C#" %>
<!DOCTYPE html>
<html><head><title>Welririx CDR - Code Enforcement case inspections</title></head>
<body>
<h1>Code Enforcement: case inspections</h1>
<ul>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet">Case inspection popup</a></li>
	<li><a href="Applet.axd?moniker=Welririx.UI.Web.ParentHostApplet&amp;args=Welririx.CDR.CodeEnforcement.CaseInspLogGridApplet,12001">Inspection log grid (in a host page)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.UI.Web.ParentHostApplet&amp;args=Welririx.CDR.CodeEnforcement.CaseInspCodeViolationGridApplet,12001">Inspection code violations grid (in a host page)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseUpdateCodeViolationStatusApplet&amp;args=[12201;12202]">Update code violation status</a></li>
	<li><a href="Applet.axd?moniker=Welririx.UI.Web.ParentHostApplet&amp;args=Welririx.CDR.CodeEnforcement.CaseUpdateCodeViolationStatusApplet,[12201;12202]">Update code violation status (called from a host page)</a></li>
</ul>
</body></html>
