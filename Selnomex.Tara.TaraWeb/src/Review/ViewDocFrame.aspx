<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ViewDocFrame.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ViewDocFrame" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title>
<asp:Literal ID="ltrAdditionHeader" runat="server" />
</head>
<body>
<asp:PlaceHolder ID="plc_Frameset" runat="server" />
</body>
</html>
