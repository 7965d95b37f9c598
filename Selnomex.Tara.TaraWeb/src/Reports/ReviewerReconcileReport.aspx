<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReviewerReconcileReport.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Reports.ReviewerReconcileReport" %>
<%@ Register TagPrefix="tb" Namespace="Selnomex.Tara.TaraWeb.Code.TagBlock" Assembly="Selnomex.Tara.TaraWeb" %>
<%@ Register TagPrefix="uc" TagName="ParticipantSummaryCtrl" Src="~/CommonControls/ParticipantSummaryCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="PrintableWindowControls" Src="~/CommonControls/PrintableWindowControls.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Repeater ID="RptDocuments" runat="server">
        <ItemTemplate></ItemTemplate>
    </asp:Repeater>
    <uc:PrintableWindowControls ID="PrintableWindowControls1" runat="server" />
    <uc:ParticipantSummaryCtrl ID="CtlParticipantSummary" runat="server" />
    <asp:Label ID="LblDocumentParam" runat="server" />
    <asp:Label ID="LblStatusParam" runat="server" />
    <asp:Label ID="LblCommentTypeParam" runat="server" />
    <asp:Label ID="LblCommentCategoryParam" runat="server" />
    <asp:Label ID="LblParticipantParam" runat="server" />
    <asp:Label ID="LblDateParam" runat="server" />
    <asp:Label ID="LblShowTrackChangeParam" runat="server" />
    <tb:TagBlock ID="TagBlock1" runat="server" />
    <tb:StyleTag ID="StyleTag1" runat="server" />
    <tb:StyleTag ID="StyleTag2" runat="server" />
    <tb:StyleTag ID="StyleTag3" runat="server" />
    <tb:StyleTag ID="StyleTag4" runat="server" />
    <tb:StyleTag ID="StyleTag5" runat="server" />
    <tb:ScriptTag ID="ScriptTag1" runat="server" />
    <tb:ScriptTag ID="ScriptTag2" runat="server" />
    <tb:ScriptTag ID="ScriptTag3" runat="server" />
    <tb:ScriptTag ID="ScriptTag4" runat="server" />
    <div id="commentSelectorButton" runat="server"></div>
    <li id="li_close" runat="server">
        <asp:LinkButton ID="lnk_Close" runat="server" Text="Close" OnClick="lnk_Close_Click" />
    </li>
    <asp:Label ID="lbl_DisplayMessage1" runat="server" />
    <asp:Label ID="lbl_ReviewTitle" runat="server" />
    <asp:Label ID="lbl_DisplayMessage2" runat="server" />
    <asp:Label ID="lbl_SubjectFullName" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:Label ID="lbl_ReportDate" runat="server" />
    <asp:Panel ID="pnl_rptparam" runat="server"></asp:Panel>
    <asp:Label ID="lbl_SelectionParameters" runat="server" />
    <table id="tbl_param" runat="server"><tr><td></td></tr></table>
    <asp:Label ID="Label5" runat="server" />
    <asp:Label ID="Label6" runat="server" />
    <asp:Label ID="Label7" runat="server" />
    <asp:Label ID="Label8" runat="server" />
    <asp:Label ID="Label9" runat="server" />
    <asp:Label ID="lbl_ParticipantDesc" runat="server" />
    <asp:Label ID="Label10" runat="server" />
    <asp:Label ID="Label11" runat="server" />
    <asp:Label ID="lbl_SummaryTitle" runat="server" />
    <asp:Label ID="Label13" runat="server" />
    <asp:Literal ID="lbl_Title" runat="server" />
    <asp:Label ID="Label26" runat="server" />
    <asp:Label ID="lbl_ReviewId" runat="server" />
    <asp:Label ID="Label14" runat="server" />
    <asp:Literal ID="lbl_Description" runat="server" />
    <asp:Label ID="Label1" runat="server" />
    <asp:Literal ID="lbl_StartDate" runat="server" />
    <asp:Label ID="Label15" runat="server" />
    <asp:Literal ID="lbl_EndDate" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:Literal ID="lbl_ClosedOutDate" runat="server" />
    <asp:Label ID="Label4" runat="server" />
    <asp:Literal ID="lbl_CompletedDate" runat="server" />
    <asp:Label ID="Label16" runat="server" />
    <asp:Literal ID="lbl_Status" runat="server" />
    <table><tr id="tr_TotalReviewTime" runat="server"><td>
        <asp:Literal ID="lit_TotalReviewTime" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label17" runat="server" />
    <asp:Panel ID="pnl_ReviewMetrics" runat="server">
        <asp:Repeater ID="rep_ReviewMetrics" runat="server">
            <ItemTemplate></ItemTemplate>
        </asp:Repeater>
    </asp:Panel>
    <asp:Label ID="lbl_ReviewMetricsTitle" runat="server" />
    <div id="paraType" runat="server"></div>
    <asp:Label ID="Label18" runat="server" />
    <asp:Label ID="Label19" runat="server" />
    <div id="paraStatus" runat="server"></div>
    <asp:Label ID="Label20" runat="server" />
    <asp:Label ID="Label21" runat="server" />
    <asp:HyperLink ID="lnk_AllReconReport" runat="server" Text="All Recon Report" />
    <asp:Repeater ID="rep_Documents" runat="server">
        <ItemTemplate><asp:PlaceHolder ID="plc_ReportBody" runat="server" /> <asp:HyperLink ID="lnk_Download" runat="server" /> <asp:HyperLink ID="lnk_ReconReport" runat="server" /> <asp:HyperLink ID="lnk_DownloadPDFWithComments" runat="server" /></ItemTemplate>
    </asp:Repeater>
    <div id="divDocuments" runat="server"></div>
    <div id="divDocumentsTitleBlock" runat="server"></div>
    <asp:Literal ID="litDocumentsTitleBlock" runat="server" />
    <div id="documentList" runat="server"></div>
</form>
</body>
</html>
