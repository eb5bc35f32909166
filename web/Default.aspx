<%@ Page Language="C#" %>
<!DOCTYPE html>
<html><head><title>Welririx CDR - Code Enforcement case inspections</title></head>
<body>
<h1>Code Enforcement: case inspections</h1>
<ul>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet">Case inspection popup</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8000">Record result: plain (J8)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8001">Record result: validation (J8)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8002">Record result: re-inspection (J8)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8003">Record result: compliance (J8)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8004">Record result: automatic compliance (J8)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8005">Record result: partial compliance (J8)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8006">Record result: details (J8)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8007">Record result: code violation status (J8)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8008">Record result: re-inspection with condition (J8)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8009">Record result: second visit of a case with violations (J8)</a></li>
	<li><a href="Applet.axd?moniker=Welririx.CDR.CodeEnforcement.CaseInspectionRecordResultApplet&amp;args=8010">Record result: partial compliance, conditional type (J8)</a></li>
</ul>
</body></html>
