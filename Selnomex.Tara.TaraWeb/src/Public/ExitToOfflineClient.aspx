<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExitToOfflineClient.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Public.ExitToOfflineClient" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
</form>
</body>
</html>
