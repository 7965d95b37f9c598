<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ShowUrls.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.ShowUrls" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:Literal ID="lit_Title" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:Literal ID="lit_EnterReviewUrl" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:Literal ID="lit_ControlPanelUrl" runat="server" />
    <asp:Label ID="Label4" runat="server" />
    <asp:Label ID="Label5" runat="server" />
    <asp:Label ID="Label6" runat="server" />
    <asp:Label ID="Label7" runat="server" />
</form>
</body>
</html>
