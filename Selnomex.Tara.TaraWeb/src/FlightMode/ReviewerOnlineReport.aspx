<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReviewerOnlineReport.aspx.cs" Inherits="Selnomex.SelleTra.FlightMode.ReviewerOnlineReport" %>
<%@ Register TagPrefix="uc" TagName="ParticipantSummaryCtrl" Src="~/CommonControls/ParticipantSummaryCtrl.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title id="title" runat="server"></title></head>
<body>
<form id="form1" runat="server">
    <asp:LinkButton ID="btnClose" runat="server" Text="Close" />
    <asp:Label ID="lbl_ReportTitle" runat="server" />
    <asp:Label ID="lbl_ReviewTitle" runat="server" />
    <asp:Label ID="lbl_ReportGeneratedFor" runat="server" />
    <asp:Label ID="lbl_SubjectFullName" runat="server" />
    <asp:Label ID="lbl_GeneratedOn" runat="server" />
    <asp:Label ID="lbl_ReportDate" runat="server" />
    <asp:Label ID="lbl_SummaryTitle" runat="server" />
    <table>
        <tr><td><asp:Label ID="lbl_TitleLabel" runat="server" /></td><td><asp:Literal ID="lbl_Title" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbl_Id" runat="server" /></td><td><asp:Label ID="lbl_ReviewId" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbl_DescriptionLabel" runat="server" /></td><td><asp:Literal ID="lbl_Description" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbl_StartDateLabel" runat="server" /></td><td><asp:Literal ID="lbl_StartDate" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbl_EndDateLabel" runat="server" /></td><td><asp:Literal ID="lbl_EndDate" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbl_ClosedOutDateLabel" runat="server" /></td><td><asp:Literal ID="lbl_ClosedOutDate" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbl_CompletedDateLabel" runat="server" /></td><td><asp:Literal ID="lbl_CompletedDate" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbl_StatusLabel" runat="server" /></td><td><asp:Literal ID="lbl_Status" runat="server" /></td></tr>
        <tr id="tr_TotalReviewTime" runat="server"><td><asp:Label ID="lbl_TotalReviewTimeLabel" runat="server" /></td><td><asp:Literal ID="lit_TotalReviewTime" runat="server" /></td></tr>
    </table>
    <asp:Panel ID="pnl_ReviewMetrics" runat="server" Visible="false">
        <asp:Label ID="lbl_ReviewMetricsTitle" runat="server" />
        <asp:Repeater ID="rep_ReviewMetrics" runat="server">
            <ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Name", "{0}")) %>: <%# HttpUtility.HtmlEncode(Eval("MetricsValue", "{0}")) %></div></ItemTemplate>
        </asp:Repeater>
    </asp:Panel>
    <uc:ParticipantSummaryCtrl ID="CtlParticipantSummary" runat="server" />
    <p id="paraType" runat="server"><asp:Label ID="lbl_TypeLegend" runat="server" /></p>
    <p id="paraStatus" runat="server"><asp:Label ID="lbl_StatusLegend" runat="server" /></p>
    <asp:Repeater ID="RptDocuments" runat="server" />
    <asp:Repeater ID="rep_Documents" runat="server">
        <ItemTemplate>
            <h3><img src='../Images/fileformat/<%# GetFormatName(Eval("DocumentDTO")) %>.gif' alt="" /> <%# HttpUtility.HtmlEncode(Eval("Title", "{0}")) %></h3>
            <asp:PlaceHolder ID="plc_ReportBody" runat="server" />
        </ItemTemplate>
    </asp:Repeater>
    <div id="divDocuments" runat="server">
        <div id="divDocumentsTitleBlock" runat="server"><asp:Literal ID="litDocumentsTitleBlock" runat="server" /></div>
        <ul id="documentList" runat="server"></ul>
    </div>
</form>
</body>
</html>
