<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TaraWS3.cs" Inherits="Selnomex.Tara.TaraWeb.Services.TaraWsLogin3" %>
<html>
<body>
<form id="form1" runat="server">
<asp:Label ID="LoginContextId" runat="server" />
<asp:Label ID="ErrorMsg" runat="server" />
</form>
</body>
</html>
