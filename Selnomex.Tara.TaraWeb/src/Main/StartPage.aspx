<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StartPage.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.StartPage" %>
<%@ Register TagPrefix="uc" TagName="UserWarnings" Src="~/CommonControls/UserWarnings.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label2" runat="server" />
    <asp:Panel ID="pnDisplayNoRights" runat="server">
        <asp:Label ID="lblUserNoRights" runat="server" />
    </asp:Panel>
    <asp:Panel ID="pnDisplayWarning" runat="server">
        <uc:UserWarnings ID="UserWarnings1" runat="server" />
    </asp:Panel>
</form>
</body>
</html>
