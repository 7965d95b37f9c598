<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NotLoggedIn.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Public.NotLoggedIn" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <div id="div_rememberme" runat="server"></div>
    <asp:Label ID="Label2" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <div id="div_windowsauth" runat="server">
        <asp:Label ID="lbl_windowsauth" runat="server" />
    </div>
    <asp:LinkButton ID="lnk_ForgetMe" runat="server" Text="Forget Me" OnClick="lnk_ForgetMe_Click" />
    <asp:HyperLink ID="lnk_Return" runat="server" Text="Return" NavigateUrl="~/Public/LoginPage.aspx" />
    <asp:LinkButton ID="lnk_LoginSources" runat="server" Text="Login Sources" OnClick="lnk_LoginSources_Click" />
</form>
</body>
</html>
