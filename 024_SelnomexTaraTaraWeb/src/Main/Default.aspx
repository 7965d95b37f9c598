<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="_Default.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main._Default" %>
<%@ Register TagPrefix="tb" Namespace="Selnomex.Tara.TaraWeb.Code.TagBlock" Assembly="Selnomex.Tara.TaraWeb" %>
<html>
<head><title></title></head>
<body>
    <tb:TagBlock ID="TagBlock1" runat="server" />
    <tb:StyleTag ID="StyleTag1" runat="server" />
    <tb:StyleTag ID="StyleTag2" runat="server" />
    <tb:StyleTag ID="StyleTag3" runat="server" />
    <tb:ScriptTag ID="ScriptTag1" runat="server" />
    <tb:ScriptTag ID="ScriptTag2" runat="server" />
    <asp:Literal ID="ltrAdditionHeader" runat="server" />
    <asp:Label ID="Label1" runat="server" />
    <asp:Literal ID="lit_DialogMessage" runat="server" />
</body>
</html>
