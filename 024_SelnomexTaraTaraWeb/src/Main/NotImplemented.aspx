<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NotImplemented.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.NotImplemented" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:HyperLink ID="lnk_Back" runat="server" />
</form>
</body>
</html>
