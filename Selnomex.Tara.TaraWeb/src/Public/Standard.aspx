<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Standard.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Public.Standard" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
</form>
</body>
</html>
