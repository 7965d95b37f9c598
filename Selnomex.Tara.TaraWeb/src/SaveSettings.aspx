<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SaveSettings.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.SaveSettings" %>
<html>
<head id="Head1" runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
