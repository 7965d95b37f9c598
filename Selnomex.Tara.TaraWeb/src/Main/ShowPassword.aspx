<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ShowPassword.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.ShowPassword" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:TextBox ID="txt_SharePointPassword" runat="server" />
</form>
</body>
</html>
