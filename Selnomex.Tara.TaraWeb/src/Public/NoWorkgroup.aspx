<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NoWorkgroup.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Public.NoWorkgroup" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Panel ID="pnl_NoWorkgroup" runat="server"></asp:Panel>
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:Panel ID="pnl_SysadminLoginOnly" runat="server"></asp:Panel>
    <asp:Label ID="Label4" runat="server" />
    <asp:Label ID="Label5" runat="server" />
    <asp:Label ID="Label6" runat="server" />
    <asp:Panel ID="pnl_LicenseExpired" runat="server"></asp:Panel>
    <asp:Label ID="Label7" runat="server" />
    <asp:Label ID="Label8" runat="server" />
    <asp:Label ID="Label9" runat="server" />
</form>
</body>
</html>
