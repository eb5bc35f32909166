<%@ Page Language="C#" %>
<!DOCTYPE html>
<html><head><title>Welririx CDR - Code Enforcement case inspections</title></head>
<body>
<h1>Code Enforcement: case inspections</h1>
<ul>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet">Case inspection popup</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionScheduleSearchApplet">Schedule inspections</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionScheduleSearchApplet&amp;args=11001,false">Schedule inspections of case J11-1001</a></li>
	<li><a href="Calendar.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionCalendarApplet">Inspection calendar</a></li>
</ul>
</body></html>
