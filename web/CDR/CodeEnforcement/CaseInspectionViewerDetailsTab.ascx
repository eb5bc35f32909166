<%@ Control Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseInspectionViewerDetailsTab" %>
<w:EditBox ID="ebDetailKey" runat="server" Label="Detail #" Bind="InspectionDetail.InspDetailKey" ReadOnly="true" />
<w:EditBox ID="ebDetailType" runat="server" Label="Detail Type" Bind="InspectionDetail.InspectionDetailType.Description" ReadOnly="true" />
<w:EditBox ID="ebInspection" runat="server" Label="Inspection #" Bind="InspectionDetail.Inspection.CaseInspectionKey" ReadOnly="true" />
<w:UserControlContainer ID="UserControlUcc" runat="server" />
