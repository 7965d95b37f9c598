<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PRSessionTimeout.aspx.cs" Inherits="Selnomex.Tara.VeevaVaultSystemConnectorWeb.Public.PRSessionTimeout" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Session expired</title>
</head>
<body>
    <asp:Panel ID="pnl_NoSessionMessage" runat="server">
        <asp:Label ID="lbl_NoSessionMessage" runat="server" />
    </asp:Panel>
</body>
</html>
