<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LeftMenu.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.LeftMenu" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
<div id="leftmenu" runat="server">
    <div id="div_PRmenu" runat="server">
        <div id="Div1" runat="server">
            <asp:Label ID="ReviewHeading" runat="server" Text="Review" />
            <ul id="Ul1" runat="server">
                <li id="li_Home" runat="server">
                    <asp:HyperLink ID="Home" runat="server" NavigateUrl="~/Main/StartPage.aspx" Target="main" Text="Home" />
                </li>
                <li id="li_NewReview" runat="server">
                    <asp:HyperLink ID="ReviewNewReview" runat="server" NavigateUrl="~/Main/NewReview.aspx" Target="main" Text="New Review" />
                </li>
                <li id="li_NewTemplate" runat="server">
                    <asp:HyperLink ID="ReviewNewTemplate" runat="server" Target="main" Text="<%$ Resources:NewReview, BigHeaderNewTemplate %>" />
                </li>
                <li id="li_DoReview" runat="server">
                    <asp:HyperLink ID="ReviewReviewDocument" runat="server" NavigateUrl="~/Main/Inbox.aspx" Target="main" Text="Inbox" />
                </li>
                <li id="li_FlightMode" runat="server">
                    <asp:HyperLink ID="FlightMode" runat="server" NavigateUrl="~/FlightMode/EnterOfflineReview.aspx" Target="main" Text="Flight Mode" />
                    <ul>
                        <li id="li_FlightModeSW" runat="server">
                            <asp:HyperLink ID="FlightModeLink" runat="server" NavigateUrl="~/OfflineWeb/EnterOfflineReview.aspx" Target="main" Text="Offline Web Review" />
                        </li>
                    </ul>
                </li>
                <li id="li_DistributionLists" runat="server">
                    <asp:Label ID="ContactsHeading" runat="server" Text="Contacts" />
                    <asp:HyperLink ID="ContactsManageGroups" runat="server" NavigateUrl="~/DistributionLists/DistListAdmin.aspx" Target="main" Text="Distribution Lists" />
                </li>
                <li id="li_License" runat="server">
                    <asp:HyperLink ID="lnk_License" runat="server" NavigateUrl="~/SysUtils/License.aspx" Target="main" Text="License" />
                </li>
            </ul>
        </div>
    </div>
    <div id="Div2" runat="server">
        <ul id="Ul2" runat="server">
            <li id="li_Admin" runat="server">
                <asp:Label ID="AdminHeading" runat="server" Text="Administration" />
            </li>
            <li id="li_AdminUsers" runat="server">
                <asp:HyperLink ID="AdminUsers" runat="server" NavigateUrl="~/Admin/UserAdmin.aspx" Target="main" Text="Users" />
            </li>
            <li id="li_UserTypes" runat="server">
                <asp:HyperLink ID="lnk_UserTypes" runat="server" NavigateUrl="~/Admin/UserTypes.aspx" Target="main" Text="User Types" />
            </li>
            <li id="li_WorkgroupManagement" runat="server">
                <asp:HyperLink ID="Hyperlink1" runat="server" NavigateUrl="~/Admin/WorkgroupManagement.aspx" Target="main" Text="<%$ Resources:TopBanner, Workgroups %>" />
            </li>
            <li id="li_EmailStatus" runat="server">
                <asp:HyperLink ID="AdminEmailSettings" runat="server" NavigateUrl="~/Main/EmailStatus.aspx" Target="main" Text="Email Status" />
            </li>
            <li id="li_LicenseManagement" runat="server">
                <asp:HyperLink ID="Hyperlink2" runat="server" NavigateUrl="~/Subs/LicenseManagement.aspx" Target="main" Text="License Management" />
            </li>
            <li>
                <asp:HyperLink ID="usagereport" runat="server" NavigateUrl="~/Reports/UsageReport.aspx" Target="main" Text="Usage Report" />
            </li>
            <li id="li_System" runat="server">
                <asp:Label ID="lbl_System" runat="server" Text="System" />
            </li>
            <li id="li_TrustedClients" runat="server">
                <asp:HyperLink ID="lnk_TrustedClients" runat="server" NavigateUrl="~/admin/TrustedClients" Target="main" Text="<%$ Resources:TrustedClientsMVC, PageTitle %>" />
            </li>
            <li id="li_SysUtils" runat="server">
                <asp:HyperLink ID="lnk_SysUtils" runat="server" NavigateUrl="~/AdminMVC/SysUtils" Target="main" Text="<%$ Resources:SysUtilsMVC, PageResourceTitle %>" />
            </li>
            <li id="li_SystemInfo" runat="server">
                <asp:HyperLink ID="lnk_SystemInfo" runat="server" NavigateUrl="~/admin/SystemInfo" Target="main" Text="<%$ Resources:SystemInfoMVC, PageTitle %>" />
            </li>
            <li id="li_LoggedOnUsers" runat="server">
                <asp:HyperLink ID="lnk_LoggedOnUsers" runat="server" NavigateUrl="~/admin/LoggedOnUsers" Target="main" Text="<%$ Resources:LoggedOnUsersMVC, PageTitle %>" />
            </li>
            <li id="li_AlertAdmin" runat="server">
                <asp:HyperLink ID="lnk_AlertAdmin" runat="server" NavigateUrl="~/admin/SystemAlert" Target="main" Text="<%$ Resources:SystemAlertMVC, PageTitle %>" />
            </li>
            <li id="li_ManageLogFiles" runat="server">
                <asp:HyperLink ID="lnk_ManageLogFiles" runat="server" NavigateUrl="~/admin/LogFiles" Target="main" Text="Log Files" />
            </li>
            <li id="li_PasswordEncryptionTool" runat="server">
                <asp:HyperLink ID="lnk_PasswordEncryptionTool" runat="server" NavigateUrl="~/admin/PasswordEncryption" Target="main" Text="<%$ Resources:PasswordEncryptionMVC, PageTitle %>" />
            </li>
        </ul>
    </div>
    <asp:Panel ID="pnl_Logo" runat="server">
        <asp:Label ID="lbl_LicenseText" runat="server" />
        <asp:Literal ID="lit_Version" runat="server" />
    </asp:Panel>
    <asp:HyperLink ID="lnk_Help" runat="server" Text="Help" />
</div>
</form>
</body>
</html>
