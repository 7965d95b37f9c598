<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LicenseManagement.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Subs.LicenseManagement" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:CheckBox ID="chk_Expired" runat="server" Text="Expired" />
    <asp:Label ID="Label4" runat="server" />
    <asp:DataGrid ID="grd_workgroups" runat="server" AutoGenerateColumns="False" OnItemDataBound="grd_workgroups_ItemDataBound">
        <Columns>
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:HyperLinkColumn Text="..." />
        </Columns>
    </asp:DataGrid>
</form>
</body>
</html>
