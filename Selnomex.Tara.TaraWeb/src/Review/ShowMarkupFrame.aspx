<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ShowMarkupFrame.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ShowMarkupFrame" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<asp:PlaceHolder ID="plc_Frameset" runat="server" />
</form>
</body>
</html>
