<%@ Page Language="C#" %>
<!DOCTYPE html>
<html><head><title>Welririx CDR - Code Enforcement case inspections</title></head>
<body>
<h1>Code Enforcement: case inspections</h1>
<ul>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet">Case inspection popup</a></li>
	<li><a href="Applet.axd?moniker=Welririx.UI.Web.ParentHostApplet&amp;args=Welririx.CDR.CodeEnforcement.CaseInspLogGridApplet,12001">Inspection log grid (in a host page)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.UI.Web.ParentHostApplet&amp;args=Welririx.CDR.CodeEnforcement.CaseInspCodeViolationGridApplet,12001">Inspection code violations grid (in a host page)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseUpdateCodeViolationStatusApplet">Update code violation status</a></li>
	<li><a href="Applet.axd?moniker=Welririx.UI.Web.ParentHostApplet&amp;args=Welririx.CDR.CodeEnforcement.CaseUpdateCodeViolationStatusApplet,[12201;12202]">Update code violation status (called from a host page)</a></li>
	<li><a href="ToDo.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionCheckToDoListApplet">Inspector's to-do list</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionDetailsPopupApplet">Inspection detail types</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailApplet&amp;args=13001">Inspection detail 13001</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailApplet&amp;args=13002">Inspection detail 13002</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailApplet&amp;args=13003">Inspection detail 13003 (no update right)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionDetailLogApplet&amp;args=13001">Inspection detail log 13001</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultSearchApplet">Record inspection results: my open inspections</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultSearchApplet&amp;args=9001">Record inspection results: open inspections of case CE-9010</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultGroupApplet&amp;args=[9081;9082]">Record one result for inspections 9081 and 9082</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7001">Case inspection viewer: inspection 7001</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7003">Case inspection viewer: inspection 7003 (no update right)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7004">Case inspection viewer: inspection 7004 (no view right)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7101">Case inspection viewer: inspection 7101 (edit)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7201">Case inspection viewer: inspection 7201 (details)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7301">Case inspection viewer: inspection 7301 (code violations)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7401">Case inspection viewer: inspection 7401 (record results)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionViewerApplet&amp;args=7501">Case inspection viewer: inspection 7501 (site tab constrained)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionScheduleSearchApplet">Schedule inspections</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionScheduleSearchApplet&amp;args=11001,false">Schedule inspections of case CE-11001</a></li>
	<li><a href="Calendar.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionCalendarApplet">Inspection calendar</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionResultCodePopupApplet&amp;args=HSG,[10001]">Result code popup (inspection of a type with a filter group)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionResultCodePopupApplet&amp;args=HSG,[10002]">Result code popup (inspection of a type without a filter group)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CreateCaseInspectionApplet">Create case inspection</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CreateCaseInspectionApplet&amp;args=CE-6001">Create case inspection for case CE-6001</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.SearchCaseInspectionsApplet">Search case inspections</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet&amp;args=true">Case inspection popup (search on open)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8000">Record result: plain</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8001">Record result: validation</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8002">Record result: re-inspection</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8003">Record result: compliance</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8004">Record result: automatic compliance</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8005">Record result: partial compliance</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8006">Record result: details</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8007">Record result: code violation status</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8008">Record result: re-inspection with condition</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8009">Record result: second visit of a case with violations</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8010">Record result: partial compliance, conditional type</a></li>
</ul>
</body></html>
