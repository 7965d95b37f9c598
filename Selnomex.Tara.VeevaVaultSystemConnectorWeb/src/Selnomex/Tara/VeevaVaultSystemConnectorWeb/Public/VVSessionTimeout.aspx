<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VVSessionTimeout.aspx.cs" Inherits="Selnomex.Tara.VeevaVaultSystemConnectorWeb.Public.VVSessionTimeout" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>SelleTra</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lbl_Views" runat="server" />
        <asp:Label ID="lbl_InboxTitle" runat="server" />
        <asp:Panel ID="pnl_NoSessionMessage" runat="server">
            <asp:Label ID="lbl_NoSessionMessage" runat="server" />
        </asp:Panel>
    </form>
</body>
</html>
