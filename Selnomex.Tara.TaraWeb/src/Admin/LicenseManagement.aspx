<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LicenseManagement.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.LicenseManagement" %>
<%@ Register TagPrefix="tb" Namespace="Selnomex.Tara.TaraWeb.Code.TagBlock" Assembly="Selnomex.Tara.TaraWeb" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <tb:TagBlock ID="TagBlock1" runat="server" />
    <tb:StyleTag ID="StyleTag1" runat="server" />
    <asp:Literal ID="litBreadcrumbTrail" runat="server" />
    <asp:Panel ID="pnl_LicenseSummary" runat="server"></asp:Panel>
    <asp:Label ID="lblCurrentWorkgroup" runat="server" />
    <table><tr id="tr_LicenseUsed" runat="server"><td>
        <asp:Label ID="lbl_LicenseUsed" runat="server" />
        <asp:Literal ID="lit_LicenseUsed" runat="server" />
    </td></tr></table>
    <table><tr id="tr_LicenseWorkgroup" runat="server"><td></td></tr></table>
    <asp:Label ID="lbl_Workgroup" runat="server" />
    <asp:Literal ID="lit_Workgroup" runat="server" />
    <table><tr id="tr_LicenseEndDate" runat="server"><td></td></tr></table>
    <asp:Label ID="lbl_EndDate" runat="server" />
    <asp:Literal ID="lit_EndDate" runat="server" />
    <table><tr id="tr_ExpiryPurgePeriod" runat="server"><td>
        <asp:Label ID="lbl_ExpiryPurgePeriod" runat="server" />
        <asp:Literal ID="lit_ExpiryPurgePeriod" runat="server" />
    </td></tr></table>
    <table><tr id="tr_Remarks" runat="server"><td>
        <asp:Label ID="lbl_Remarks" runat="server" />
    </td></tr></table>
    <asp:Label ID="lbl_RemarksValue" runat="server" />
    <table id="tableLicenseAvailable" runat="server"><tr><td></td></tr></table>
    <table><tr id="tr_Title" runat="server"><td>
        <asp:Label ID="lbl_title" runat="server" />
    </td></tr></table>
    <asp:Label ID="lbl_AvailableLicense" runat="server" />
    <asp:Label ID="lbl_LicenseType" runat="server" />
    <asp:Label ID="lbl_Licensed" runat="server" />
    <asp:Label ID="lbl_InSub" runat="server" />
    <asp:Label ID="lbl_InUse" runat="server" />
    <asp:Label ID="lbl_Available" runat="server" />
    <asp:Label ID="lbl_Remark" runat="server" />
    <table><tr id="tr_Standard" runat="server"><td></td></tr></table>
    <asp:Label ID="lbl_Standard_Title" runat="server" />
    <asp:Label ID="lit_Standard_LicenseType" runat="server" />
    <asp:Label ID="lit_Standard_Total" runat="server" />
    <asp:Label ID="lit_Standard_Sublicense" runat="server" />
    <asp:Label ID="lit_Standard_Allocated" runat="server" />
    <asp:Label ID="lit_Standard_Available" runat="server" />
    <asp:Label ID="lit_Standard_Remark" runat="server" />
    <table><tr id="tr_Enhanced" runat="server"><td></td></tr></table>
    <asp:Label ID="lbl_Enhanced_Title" runat="server" />
    <asp:Label ID="lit_Enhanced_LicenseType" runat="server" />
    <asp:Label ID="lit_Enhanced_Total" runat="server" />
    <asp:Label ID="lit_Enhanced_Sublicense" runat="server" />
    <asp:Label ID="lit_Enhanced_Allocated" runat="server" />
    <asp:Label ID="lit_Enhanced_Available" runat="server" />
    <asp:Label ID="lit_Enhanced_Remark" runat="server" />
    <table><tr id="tr_Power" runat="server"><td></td></tr></table>
    <asp:Label ID="lbl_Power_Title" runat="server" />
    <asp:Label ID="lit_Power_LicenseType" runat="server" />
    <asp:Label ID="lit_Power_Total" runat="server" />
    <asp:Label ID="lit_Power_Sublicense" runat="server" />
    <asp:Label ID="lit_Power_Allocated" runat="server" />
    <asp:Label ID="lit_Power_Available" runat="server" />
    <asp:Label ID="lit_Power_Remark" runat="server" />
    <asp:Label ID="Label4" runat="server" />
    <asp:Label ID="valTotalAvailable" runat="server" />
    <table><tr id="tr_Compose" runat="server"><td></td></tr></table>
    <asp:Label ID="lbl_Compose_Title" runat="server" />
    <asp:Label ID="lit_Compose_LicenseType" runat="server" />
    <asp:Label ID="lit_Compose_Total" runat="server" />
    <asp:Label ID="lit_Compose_Sublicense" runat="server" />
    <asp:Label ID="lit_Compose_Allocated" runat="server" />
    <asp:Label ID="lit_Compose_Available" runat="server" />
    <asp:Label ID="lit_Compose_Remark" runat="server" />
    <asp:Panel ID="pnl_LicenseSummaryManagement" runat="server"></asp:Panel>
    <asp:HyperLink ID="lnkCreateSubLicense" runat="server" Text="lnk Create Sub License" />
    <asp:HyperLink ID="lnkCreateMasterLicense" runat="server" Text="lnk Create Master License" />
    <asp:HyperLink ID="lnkEditSubLicense" runat="server" Text="lnk Edit Sub License" />
    <asp:HyperLink ID="lnkEditMasterLicense" runat="server" Text="lnk Edit Master License" />
    <asp:LinkButton ID="lnkDeleteSubLicense" runat="server" Text="lnk Delete Sub License" OnClick="lnkDeleteSubLicense_Click" />
    <asp:HiddenField ID="hdnMsgConfirmDeleteSubLicense" runat="server" />
    <asp:Panel ID="pnl_SubLicenseInfo" runat="server"></asp:Panel>
    <asp:Label ID="lbl_SublicenseList" runat="server" />
    <asp:DataGrid ID="grd_sublicense" runat="server" AutoGenerateColumns="False">
        <Columns>
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
        </Columns>
    </asp:DataGrid>
    <li id="li_Back" runat="server"></li>
    <asp:LinkButton ID="cmd_WorkgroupBack" runat="server" Text="Workgroup Back" OnClick="cmd_WorkgroupBack_Click" />
</form>
</body>
</html>
