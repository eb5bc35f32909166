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
	<li><a href="ToDo.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionCheckToDoListApplet">Inspector's to-do list</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionDetailsPopupApplet">Inspection detail types</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailApplet&amp;args=13001">Inspection detail 13001</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailApplet&amp;args=13002">Inspection detail 13002</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailApplet&amp;args=13003">Inspection detail 13003 (no update right)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionDetailLogApplet&amp;args=13001">Inspection detail log 13001</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultSearchApplet">Record inspection results: my open inspections</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultSearchApplet&amp;args=9001">Record inspection results: open inspections of case CE-J9-L1</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultGroupApplet&amp;args=[9081;9082]">Record one result for inspections 9081 and 9082</a></li>
</ul>
</body></html>
