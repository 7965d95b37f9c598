<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewReview6.cs" Inherits="Selnomex.Tara.TaraWeb.Main.NewReview6" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="lbl_Header" runat="server" />
    <asp:Label ID="lbl_TemplateStarted" runat="server" />
    <asp:Label ID="lbl_ReviewStarted" runat="server" />
    <asp:Label ID="lbl_OnHold" runat="server" />
    <asp:Label ID="lbl_Starting" runat="server" />
    <asp:Label ID="lbl_Message" runat="server" />
    <ul id="ul_buttons" runat="server">
        <li id="LI_EnterReview" runat="server">
            <asp:HyperLink ID="lnk_EnterReview" runat="server" />
        </li>
        <li id="LI2" runat="server">
            <asp:HyperLink ID="lnk_ControlPanel" runat="server" Text="Control Panel" />
        </li>
    </ul>
    <asp:HyperLink ID="lnk_BackToMyReview" runat="server" Text="Back to My Reviews" NavigateUrl="~/Main/Inbox.aspx" />
</form>
</body>
</html>
