<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NoWorkgroup.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.SubsPublic.NoWorkgroup" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:Panel ID="Panel1" runat="server"></asp:Panel>
    <asp:Label ID="Label2" runat="server" />
    <asp:Label ID="Label3" runat="server" />
</form>
</body>
</html>
