<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LeftMenu.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.LeftMenu" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <div id="div_PRmenu" runat="server"></div>
    <div id="leftmenu" runat="server"></div>
    <asp:Label ID="ReviewHeading" runat="server" />
    <li id="li_DistributionLists" runat="server">
        <asp:Label ID="ContactsHeading" runat="server" />
        <asp:HyperLink ID="ContactsManageGroups" runat="server" />
    </li>
    <li id="li_Admin" runat="server"></li>
    <asp:Label ID="AdminHeading" runat="server" />
    <li id="li_AdminUsers" runat="server"></li>
    <li id="li_UserTypes" runat="server"></li>
    <li id="li_WorkgroupManagement" runat="server"></li>
    <li id="li_EmailStatus" runat="server"></li>
    <li id="li_LicenseManagement" runat="server"></li>
    <li id="li_License" runat="server">
        <asp:HyperLink ID="lnk_License" runat="server" />
    </li>
    <li id="li_System" runat="server">
        <asp:Label ID="lbl_System" runat="server" />
    </li>
    <li id="li_TrustedClients" runat="server">
        <asp:HyperLink ID="lnk_TrustedClients" runat="server" />
    </li>
    <li id="li_SysUtils" runat="server">
        <asp:HyperLink ID="lnk_SysUtils" runat="server" />
    </li>
    <li id="li_SystemInfo" runat="server">
        <asp:HyperLink ID="lnk_SystemInfo" runat="server" />
    </li>
    <li id="li_LoggedOnUsers" runat="server">
        <asp:HyperLink ID="lnk_LoggedOnUsers" runat="server" />
    </li>
    <li id="li_AlertAdmin" runat="server">
        <asp:HyperLink ID="lnk_AlertAdmin" runat="server" />
    </li>
    <li id="li_ManageLogFiles" runat="server"></li>
    <li id="li_PasswordEncryptionTool" runat="server"></li>
    <asp:Panel ID="pnl_Logo" runat="server">
        <asp:Label ID="lbl_LicenseText" runat="server" />
        <asp:Literal ID="lit_Version" runat="server" />
    </asp:Panel>
    <asp:HyperLink ID="lnk_Help" runat="server" />
</form>
</body>
</html>
