<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:EditBox ID="ebAddress" runat="server" Label="Address" Bind="Inspection.Case.Address.AddressKey" Enabled="false" Method="OnAddressInfoViewer" /><br />
<w:EditBox ID="ebParcel" runat="server" Label="Parcel" Bind="Inspection.Case.Parcel.ParcelKey" Enabled="false" Method="OnParcelInfoViewer" /><br />
<w:EditBox ID="ebPropertyID" runat="server" Label="Property" Bind="Inspection.Case.Property.PropertyKey" Enabled="false" Method="OnPropertyInfoViewer" /><br />
<w:EditBox ID="ebAsset" runat="server" Label="Asset" Bind="Inspection.Case.Asset.AssetKey" Enabled="false" Method="OnAssetInfoViewer" /><br />
<w:EditBox ID="ebApplLocation" runat="server" Label="Location" Bind="Inspection.Location" Enabled="false" />
