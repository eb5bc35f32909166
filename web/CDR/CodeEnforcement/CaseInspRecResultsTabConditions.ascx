<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<p>Schedule condition: <w:Label ID="lblScheduleCondition" runat="server" Bind="Inspection.InspectionType.ScheduleConditionFormula.HandlerDisplayName" /></p>
<p>Follow-up condition of the result: <w:Label ID="lblFollowUpCondition" runat="server" Bind="Inspection.InspectionResult.FollowUpInspectionConditionFormula.HandlerDisplayName" /></p>
