<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Inbox.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.Inbox" %>
<%@ Register TagPrefix="tara" Namespace="Selnomex.Tara.TaraWeb.CommonControls" Assembly="Selnomex.Tara.TaraWeb" %>
<%@ Register TagPrefix="uc" TagName="TabStripCtrl" Src="~/CommonControls/TabStripCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="UserWarnings" Src="~/CommonControls/UserWarnings.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <div id="css_ReportStylesheet" runat="server" visible="false"><link rel="stylesheet" type="text/css" href="../Reports/Report.css" /></div>
    <asp:Literal ID="lit_h1" runat="server" />
    <asp:Panel ID="pnl_TopSection" runat="server" />
    <uc:TabStripCtrl ID="tab_Action" runat="server" />
    <asp:Label ID="lbl_ErrorMesg" runat="server" />
    <asp:Panel ID="pnl_Warnings" runat="server">
        <asp:Label ID="Label2" runat="server" />
    </asp:Panel>
    <asp:Panel ID="pnl_ParticipantReviews" runat="server">
        <asp:Label ID="Label1" runat="server" />
        <asp:CheckBox ID="chk_ParticipantNotStarted" runat="server" Text="Not started" />
        <asp:CheckBox ID="chk_ParticipantInProgress" runat="server" Text="In progress" />
        <asp:CheckBox ID="chk_ParticipantCompleted" runat="server" Text="Completed" />
        <asp:Label ID="Label3" runat="server" />
        <asp:CheckBox ID="chk_ClosedReviews" runat="server" Text="Closed and completed reviews" />
        <asp:CheckBox ID="chk_ParticipantAllWorkgroups" runat="server" Text="All workgroups" />
    </asp:Panel>
    <asp:Panel ID="pnl_OwnerReviews" runat="server">
        <asp:Label ID="lbl_TitleOwner" runat="server" />
        <asp:CheckBox ID="chk_ReviewNotStarted" runat="server" Text="Not started" />
        <asp:CheckBox ID="chk_ReviewInProgress" runat="server" Text="In progress" />
        <asp:CheckBox ID="chk_ReviewClosed" runat="server" Text="Closed" />
        <asp:CheckBox ID="chk_ReviewCompleted" runat="server" Text="Completed" />
        <asp:Label ID="lbl_TitleInclude" runat="server" />
        <asp:CheckBox ID="chk_OwnerAllWorkgroups" runat="server" Text="All workgroups" />
    </asp:Panel>
    <asp:Panel ID="pnl_SearchReviews" runat="server">
        <asp:Label ID="lbl_Display" runat="server" Text="Review title or number:" />
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnGo" runat="server" OnClick="btnGo_Click" Text="Search" />
        <asp:Label ID="lbl_SearchInclude" runat="server" />
        <asp:CheckBox ID="chk_SearchDeleted" runat="server" OnCheckedChanged="chk_SearchDeleted_CheckedChanged" AutoPostBack="True" Text="Deleted reviews" />
        <asp:CheckBox ID="chk_SearchAllWorkgroups" runat="server" OnCheckedChanged="chk_SearchAllWorkgroups_CheckedChanged" AutoPostBack="True" Text="All workgroups" />
    </asp:Panel>
    <asp:Panel ID="pnl_RecycleBin" runat="server">
        <asp:Label ID="Label30" runat="server" />
        <asp:CheckBox ID="chk_RecycleBinAllWorkgroups" runat="server" Text="All workgroups" />
    </asp:Panel>
    <asp:Panel ID="pnl_Template" runat="server">
        <asp:Label ID="Label35" runat="server" />
        <asp:CheckBox ID="chk_TemplateAllWorkgroups" runat="server" Text="All workgroups" />
    </asp:Panel>
    <asp:LinkButton ID="lnk_Refresh" runat="server" Text="Refresh" />
    <table id="tbl_noPartReview" runat="server"><tr><td>
        <asp:Label ID="Label4" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <asp:Label ID="Label11" runat="server" />
    </td></tr></table>
    <tara:PaginatedGridView ID="gv_ParticipantReviews" runat="server" OnSorting="gv_ParticipantReviews_OnSorting" OnRowDataBound="gv_ParticipantReviews_OnRowDataBound" OnRowCreated="gv_ParticipantReviews_OnRowCreated" OnPageIndexChanging="gv_ParticipantReviews_OnPageIndexChanging" AutoGenerateColumns="False" AllowSorting="True"><Columns><asp:TemplateField><ItemTemplate><asp:Image ID="ImgReviewTitleFormatName" runat="server" /><asp:HyperLink ID="HyperLink3" runat="server" /></ItemTemplate></asp:TemplateField><asp:BoundField DataField="ReviewId" SortExpression="ReviewId" /><asp:BoundField DataField="OwnerFullName" SortExpression="OwnerFullName" /><asp:BoundField DataField="ReviewEndDate" SortExpression="ReviewEndDate" /><asp:BoundField DataField="Status" SortExpression="Status" /><asp:BoundField DataField="Role" SortExpression="Role" /><asp:BoundField DataField="ReviewStatus" SortExpression="ReviewStatus" /></Columns></tara:PaginatedGridView>
    <table id="tbl_noOwnerReview" runat="server"><tr><td>
        <asp:Label ID="Label13" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <asp:Label ID="Label16" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <asp:Label ID="Label12" runat="server" />
    </td></tr></table>
    <tara:PaginatedGridView ID="gv_OwnerReviews" runat="server" OnSorting="gv_OwnerReviews_OnSorting" OnRowDataBound="gv_OwnerReviews_OnRowDataBound" OnRowCreated="gv_OwnerReviews_OnRowCreated" OnPageIndexChanging="gv_OwnerReviews_OnPageIndexChanging" AutoGenerateColumns="False" AllowSorting="True"><Columns><asp:TemplateField><ItemTemplate><asp:Image ID="ImgOwnerReviewFormatName" runat="server" /></ItemTemplate></asp:TemplateField><asp:BoundField DataField="Title" SortExpression="Title" /><asp:BoundField DataField="ObjectId" SortExpression="ObjectId" /><asp:BoundField DataField="ReviewStatus" SortExpression="ReviewStatus" /><asp:BoundField DataField="EndDate" SortExpression="EndDate" /><asp:HyperLinkField Text="Open" /></Columns></tara:PaginatedGridView>
    <table id="tbl_noReview" runat="server"><tr><td>
        <asp:Label ID="Label15" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <asp:Label ID="Label24" runat="server" />
        <asp:Label ID="Label23" runat="server" />
    </td></tr></table>
    <tara:PaginatedGridView ID="gv_Reviews" runat="server" OnPageIndexChanging="gv_Reviews_OnPageIndexChanging" OnSorting="gv_Reviews_OnSorting" OnRowDataBound="gv_Reviews_OnRowDataBound" OnRowCreated="gv_Reviews_OnRowCreated" AutoGenerateColumns="False" AllowSorting="True"><Columns><asp:TemplateField><ItemTemplate><asp:Image ID="ImgSearchReviewFormatName" runat="server" /></ItemTemplate></asp:TemplateField><asp:BoundField DataField="Title" SortExpression="Title" /><asp:BoundField DataField="ObjectId" SortExpression="ObjectId" /><asp:BoundField DataField="OwnerFullName" SortExpression="OwnerFullName" /><asp:BoundField DataField="EndDate" SortExpression="EndDate" /><asp:BoundField DataField="ReviewStatus" SortExpression="ReviewStatus" /><asp:HyperLinkField Text="Open" /></Columns></tara:PaginatedGridView>
    <tara:PaginatedGridView ID="gv_Reviews2" runat="server" OnPageIndexChanging="gv_Reviews2_OnPageIndexChanging" OnSorting="gv_Reviews2_OnSorting" OnRowDataBound="gv_Reviews2_OnRowDataBound" OnRowCreated="gv_Reviews2_OnRowCreated" AutoGenerateColumns="False" AllowSorting="True"><Columns><asp:TemplateField><ItemTemplate><asp:Image ID="ImgReviewTitleFormatName" runat="server" /></ItemTemplate></asp:TemplateField><asp:BoundField DataField="ReviewTitle" SortExpression="ReviewTitle" /><asp:BoundField DataField="ReviewId" SortExpression="ReviewId" /><asp:BoundField DataField="OwnerFullName" SortExpression="OwnerFullName" /><asp:BoundField DataField="ReviewEndDate" SortExpression="ReviewEndDate" /><asp:BoundField DataField="ReviewStatus" SortExpression="ReviewStatus" /><asp:HyperLinkField Text="Open" /></Columns></tara:PaginatedGridView>
    <table id="tbl_noRecycleBin" runat="server"><tr><td></td></tr></table>
    <asp:Label ID="Label25" runat="server" />
    <asp:Label ID="Label26" runat="server" />
    <asp:Label ID="Label27" runat="server" />
    <asp:Label ID="Label28" runat="server" />
    <asp:Label ID="Label31" runat="server" />
    <tara:PaginatedGridView ID="gv_RecycleBin" runat="server" OnSorting="gv_RecycleBin_OnSorting" OnRowDataBound="gv_RecycleBin_OnRowDataBound" OnRowCreated="gv_RecycleBin_OnRowCreated" OnPageIndexChanging="gv_RecycleBin_OnPageIndexChanging" AutoGenerateColumns="False" AllowSorting="True"><Columns><asp:TemplateField><ItemTemplate><asp:Image ID="ImgRecycleBinReviewFormatName" runat="server" /></ItemTemplate></asp:TemplateField><asp:BoundField DataField="Title" SortExpression="Title" /><asp:BoundField DataField="ObjectId" SortExpression="ObjectId" /><asp:BoundField DataField="OwnerFullName" SortExpression="OwnerFullName" /><asp:BoundField DataField="UpdateDate" SortExpression="UpdateDate" /><asp:HyperLinkField Text="Open" /></Columns></tara:PaginatedGridView>
    <tara:PaginatedGridView ID="gv_Template" runat="server" OnRowDataBound="gv_Template_OnRowDataBound" OnSorting="gv_Template_OnSorting" OnRowCreated="gv_Template_OnRowCreated" OnPageIndexChanging="gv_Template_OnPageIndexChanging" AutoGenerateColumns="False" AllowSorting="True"><Columns><asp:TemplateField><ItemTemplate><asp:Image ID="ImgSearchReviewFormatName" runat="server" /></ItemTemplate></asp:TemplateField><asp:BoundField DataField="Title" SortExpression="Title" /><asp:BoundField DataField="ObjectId" SortExpression="ObjectId" /><asp:BoundField DataField="OwnerFullName" SortExpression="OwnerFullName" /><asp:BoundField DataField="IsShared" SortExpression="IsShared" /><asp:BoundField DataField="CreateDate" SortExpression="CreateDate" /><asp:BoundField DataField="UpdateDate" SortExpression="UpdateDate" /><asp:TemplateField><ItemTemplate><asp:HyperLink ID="lnk_Enter" runat="server" /></ItemTemplate></asp:TemplateField><asp:HyperLinkField Text="Open" /></Columns></tara:PaginatedGridView>
    <asp:Panel ID="pnl_BottomSection" runat="server" />
    <asp:HyperLink ID="lnk_Printable" runat="server" Text="Printable Version" />
    <uc:UserWarnings ID="UserWarnings1" runat="server" />
    <asp:Literal ID="lit_SearchInstructions" runat="server" Text="Enter a review number or the start of a review title, and use * as a wildcard." />
</form>
</body>
</html>
