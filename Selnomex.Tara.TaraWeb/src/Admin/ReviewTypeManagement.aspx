<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReviewTypeManagement.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.ReviewTypeManagement" %>
<%@ Register TagPrefix="tb" Namespace="Selnomex.Tara.TaraWeb.Code.TagBlock" Assembly="Selnomex.Tara.TaraWeb" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <tb:TagBlock ID="TagBlock1" runat="server" />
    <tb:StyleTag ID="StyleTag1" runat="server" />
    <asp:Label ID="lblReviewTypeManagement" runat="server" />
    <asp:Literal ID="litNavigationBreadcrumbWorkgroup" runat="server" />
    <asp:Literal ID="litNavigationBreadcrumbReviewType" runat="server" />
    <asp:Label ID="lblError" runat="server" />
    <asp:Label ID="lblCurrentReviewTypes" runat="server" />
    <asp:DataGrid ID="grdReviewType" runat="server" AutoGenerateColumns="False" OnItemDataBound="grdReviewType_OnItemDataBound">
        <Columns>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblReviewTypeName" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblIsEnabled" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:LinkButton ID="lnkSelect" runat="server" /></ItemTemplate></asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    <asp:Panel ID="pnNoRecord" runat="server"></asp:Panel>
    <asp:Label ID="lblReviewTypeNameHeader" runat="server" />
    <asp:Label ID="lblNoRecord" runat="server" />
    <asp:LinkButton ID="lnkSetting" runat="server" Text="lnk Setting" OnClick="lnkSetting_OnClick" />
    <asp:LinkButton ID="lnkEdit" runat="server" Text="lnk Edit" OnClick="lnkEdit_OnClick" />
    <asp:LinkButton ID="lnkDelete" runat="server" Text="lnk Delete" OnClick="lnkDelete_OnClick" />
    <li id="li_AddNew" runat="server"></li>
    <asp:LinkButton ID="btnAddNew" runat="server" Text="btn Add New" OnClick="btnAddNew_OnClick" />
    <li id="li2" runat="server"></li>
    <asp:LinkButton ID="btnBack" runat="server" Text="btn Back" OnClick="btnBack_OnClick" />
    <asp:HiddenField ID="hdnMsgConfirmDeleteReviewType" runat="server" />
</form>
</body>
</html>
