<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DiffFrame.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.DiffView.DiffFrame" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
</form>
</body>
</html>
