<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ManageReview.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.ManageReview" %>
<%@ Register TagPrefix="uc" TagName="DocumentSummaryCtrl" Src="~/CommonControls/DocumentSummaryCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ParticipantSummaryCtrl" Src="~/CommonControls/ParticipantSummaryCtrl.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <uc:ParticipantSummaryCtrl ID="ctl_ParticipantSummary" runat="server" />
    <uc:DocumentSummaryCtrl ID="ctl_DocumentSummary" runat="server" />
    <div id="css_ReportStylesheet" runat="server" visible="false"><link rel="stylesheet" type="text/css" href="../Reports/Report.css" /></div>
    <asp:Label ID="lbl_TitlePrefix" runat="server" />
    <asp:Literal ID="lbl_Title2" runat="server" />
    <asp:Label ID="lbl_Warning" runat="server" />
    <div id="div_ReviewDetails" runat="server"></div>
    <asp:Literal ID="lbl_Title" runat="server" />
    <asp:Label ID="Label1" runat="server" />
    <asp:Literal ID="lbl_ReviewId" runat="server" />
    <table><tr id="tr_Description" runat="server"><td>
        <asp:Literal ID="lbl_Description" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label3" runat="server" />
    <table><tr id="tr_ReviewStatus" runat="server"><td>
        <asp:Literal ID="lbl_Status" runat="server" />
        <asp:LinkButton ID="lnk_StartReview" runat="server" OnClick="lnk_StartReview_Click" Text="Start Review" />
        <asp:LinkButton ID="lnk_ExtendDeadline" runat="server" OnClick="lnk_ExtendDeadline_Click" Text="Extend Deadline" />
    </td></tr></table>
    <asp:Label ID="Label4" runat="server" />
    <table><tr id="tr_StartDate" runat="server"><td>
        <asp:Literal ID="lit_StartDate" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label5" runat="server" />
    <table><tr id="tr_ReviewTime" runat="server"><td>
        <asp:Literal ID="lit_ReviewTime" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label6" runat="server" />
    <asp:Label ID="Label7" runat="server" />
    <table><tr id="tr_Linking" runat="server"><td>
        <asp:Literal ID="lit_LinkedDocs" runat="server" Text="The documents of this review are linked for comparison." />
        <asp:Literal ID="lit_LinkedReviews" runat="server" Text="The documents of this review are compared with those of the review:" />
        <asp:Literal ID="lit_LinkedReviewName" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label8" runat="server" />
    <div id="pnl_AuthorOnly" runat="server"></div>
    <table><tr id="tr_EmailStatus" runat="server"><td>
        <asp:Label ID="lbl_EmailStatus" runat="server" />
        <asp:HyperLink ID="lnk_ShowEmail" runat="server" Text="Show Emails" />
    </td></tr></table>
    <asp:Label ID="Label9" runat="server" />
    <table><tr id="tr_DocStatus" runat="server"><td>
        <asp:Label ID="lbl_DocStatus" runat="server" />
        <asp:HyperLink ID="lnk_EditDocs" runat="server" Text="Edit Documents" />
    </td></tr></table>
    <asp:Label ID="Label10" runat="server" />
    <div id="pnl_ReviewerOnly" runat="server">
        <asp:Literal ID="lit_Instructions" runat="server" />
    </div>
    <asp:Label ID="Label11" runat="server" />
    <asp:Panel ID="pnl_PhaseSummary" runat="server">
        <asp:DataGrid ID="grd_Phases" runat="server" AutoGenerateColumns="False"><Columns><asp:BoundColumn DataField="Title" /><asp:BoundColumn DataField="EndDate" /><asp:BoundColumn DataField="ReviewStatus" /><asp:TemplateColumn><ItemTemplate><asp:HyperLink ID="lnk_Manage" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:TemplateColumn><ItemTemplate><asp:HyperLink ID="lnk_Enter" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:TemplateColumn><ItemTemplate><asp:HyperLink ID="lnk_Closeout" runat="server" /></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
    </asp:Panel>
    <asp:Label ID="Label12" runat="server" />
    <asp:Panel ID="pnl_Buttons" runat="server" />
    <asp:Panel ID="pnl_AuthorLinks" runat="server">
        <asp:HyperLink ID="lnk_Printable" runat="server" Text="Printable Version" />
        <asp:HyperLink ID="lnk_ShowUrls" runat="server" Text="Show Review URLs" />
        <asp:HyperLink ID="lnk_EmailStatus" runat="server" Text="Email Status" />
        <asp:HyperLink ID="lnk_EditReview" runat="server" Text="Edit Review" />
        <asp:LinkButton ID="lnk_DeleteReview" runat="server" OnClick="lnk_DeleteReview_Click" />
        <asp:LinkButton ID="lnk_CreateSubReview" runat="server" OnClick="lnk_CreateSubReview_Click" Text="Create Sub-Review" />
        <asp:LinkButton ID="lnk_CloneAsReview" runat="server" OnClick="lnk_CloneAsReview_Click" />
    </asp:Panel>
    <asp:Panel ID="pnl_ReviewerLinks" runat="server">
        <asp:HyperLink ID="lnk_Status" runat="server" Text="Set Status" />
        <asp:HyperLink ID="lnk_Download" runat="server" Text="Download Copy" />
        <asp:HyperLink ID="lnk_Notify" runat="server" Text="Notify Participants" />
        <asp:HyperLink ID="lnk_ViewEditHistory" runat="server" Text="View Edit History" />
        <asp:HyperLink ID="lnk_Delegate" runat="server" Text="Delegate Review" />
        <asp:HyperLink ID="lnk_DelegatorAddParticipants" runat="server" Text="Add Participants" />
        <asp:HyperLink ID="lnk_CopyEmail" runat="server" Text="Copy E-mail Addresses" />
        <asp:HyperLink ID="lnk_ImportAnnotation" runat="server" Text="Import Annotations" />
    </asp:Panel>
    <ul id="ul_Buttons" runat="server"></ul>
    <span id="plc_ViewReport" runat="server">
        <asp:HyperLink ID="lnk_ViewReport" runat="server" Text="View Reconciliation Report" />
        <asp:LinkButton ID="lnk_DownloadExcelReport" runat="server" OnClick="lnk_DownloadExcelReport_Click" Text="Download Report as Excel" />
        <asp:LinkButton ID="lnk_DownloadWordReport" runat="server" Text="Download Report as Word" />
    </span>
    <span id="plc_EnterButton" runat="server">
        <asp:HyperLink ID="lnk_EnterReview" runat="server" Text="Enter Review" />
    </span>
    <span id="plc_EnterTemplateButton" runat="server">
        <asp:HyperLink ID="lnk_EnterTemplate" runat="server" Text="Enter Template" />
    </span>
    <span id="plc_CloseoutButton" runat="server">
        <asp:HyperLink ID="lnk_Closeout" runat="server" />
    </span>
    <span id="plc_CustomMetrics" runat="server">
        <asp:HyperLink ID="hplCustomControlLink" runat="server" />
    </span>
    <span id="plc_BackButton" runat="server">
        <asp:HyperLink ID="lnk_Back" runat="server" Text="Back" />
    </span>
    <span id="plc_DoneButton" runat="server">
        <asp:LinkButton ID="lnk_Done" runat="server" OnClick="lnk_Done_Click" Text="Done" />
    </span>
    <span id="plc_Restore" runat="server">
        <asp:LinkButton ID="lnk_Restore" runat="server" OnClick="lnk_Restore_Click" Text="Restore Review" />
    </span>
    <span id="plc_Purge" runat="server">
        <asp:LinkButton ID="lnk_Purge" runat="server" OnClick="lnk_Purge_Click" Text="Purge Review" />
    </span>
</form>
</body>
</html>
