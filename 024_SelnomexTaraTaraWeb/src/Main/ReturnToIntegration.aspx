<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReturnToIntegration.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.ReturnToIntegration" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="lbl_SecurityChange" runat="server" />
    <asp:Label ID="lbl_CurrentWorkgroupChange" runat="server" />
</form>
</body>
</html>
