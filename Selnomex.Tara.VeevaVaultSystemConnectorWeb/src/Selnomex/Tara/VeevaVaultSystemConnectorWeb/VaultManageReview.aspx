<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VaultManageReview.aspx.cs" Inherits="Selnomex.Tara.VeevaVaultSystemConnectorWeb.VaultManageReview" %>
<!DOCTYPE html>
<html>
<head>
    <title>SelleTra review</title>
    <script type="text/javascript">
        var reviewId = <%= _reviewId %>;
        // Opens the review document from the SelleTra site (Review/ViewDocument.aspx).
        function DoDownload(documentId) {
            window.open('../../Review/ViewDocument.aspx?documentid=' + documentId + '&reviewid=' + reviewId, '_blank');
        }
        function OpenReviewReport() {
            window.open('../../Reports/ReviewerReconcileReport.aspx?reviewid=' + reviewId, '_blank');
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
        <asp:Label ID="lbl_ViewMsg" runat="server" />
        <asp:Panel ID="pnl_ViewSummary" runat="server">
            <asp:Label ID="lbl_ReviewSummary" runat="server" Text="Summary" />
        </asp:Panel>
        <h1><asp:Label ID="lblManageReviewTitle" runat="server" /></h1>
        <asp:Panel ID="pnl_SimpleHeaderActions" runat="server">
            <a href="VaultInbox.aspx<%= _backURLParameters %>"><asp:Label ID="lbl_backToInbox" runat="server" Text="Back to inbox" /></a>
        </asp:Panel>
        <div>
            <asp:Label ID="Label1" runat="server" />
            <asp:Label ID="Label6" runat="server" />
            <asp:Label ID="lbl_FilterWorkgroup" runat="server" />
            <asp:Label ID="lbl_FilterVeevaUsers" runat="server" />
            <asp:Label ID="Label13" runat="server" />
            <asp:Label ID="Label14" runat="server" />
        </div>
        <asp:Panel ID="pnl_Summary" runat="server">
            <h2><asp:Label ID="lbl_ReviewDetailsTitle" runat="server" Text="Review details" /></h2>
            <asp:Label ID="lbl_Title" runat="server" Text="Title" />
            <asp:Label ID="lbl_titleValue" runat="server" />
            <asp:Label ID="lbl_EndDate" runat="server" Text="Due date" />
            <asp:Label ID="lbl_dueDateValue" runat="server" />
            <asp:Label ID="lbl_Status" runat="server" Text="Status" />
            <asp:Label ID="lbl_StatusValue" runat="server" />
            <asp:Panel ID="pnl_History" runat="server">
                <asp:Label ID="lbl_History" runat="server" Text="History" />
                <asp:Label ID="lbl_HistoryValue" runat="server" />
            </asp:Panel>
        </asp:Panel>
        <asp:Panel ID="pnl_ReviewDocuments" runat="server">
            <h2><asp:Label ID="lbl_DocumentsTitle" runat="server" Text="Documents" /></h2>
            <asp:GridView ID="gv_Documents" runat="server" AutoGenerateColumns="false" OnRowDataBound="gv_Documents_OnRowDataBound">
                <Columns>
                    <asp:TemplateField HeaderText="Document">
                        <ItemTemplate>
                            <asp:Image ID="img_DocSourceLogo" runat="server" />
                            <asp:Image ID="img_ReviewTitleFormatName" runat="server" />
                            <%# Eval("Title") %>
                            <asp:HyperLink ID="lnk_DownloadDocument" runat="server" NavigateUrl="#" Text="Download" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Type">
                        <ItemTemplate><asp:Label ID="lbl_DocType" runat="server" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Open">
                        <ItemTemplate><asp:Label ID="lbl_DocOpenComments" runat="server" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Accepted">
                        <ItemTemplate><asp:Label ID="lbl_DocAcceptedComments" runat="server" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Merged">
                        <ItemTemplate><asp:Label ID="lbl_DocMergedComments" runat="server" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Closed">
                        <ItemTemplate><asp:Label ID="lbl_DocClosedComments" runat="server" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Withdrawn">
                        <ItemTemplate><asp:Label ID="lbl_DocWithdrawnComments" runat="server" /></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Panel ID="pnl_ReviewParticipants" runat="server">
            <h2><asp:Label ID="lbl_ParticipantsTitle" runat="server" Text="Participants" /></h2>
            <asp:Panel ID="pnl_EditParticipants" runat="server">
                <asp:Label ID="lbl_AddParticipant" runat="server" Text="Add participant" />
            </asp:Panel>
            <div id="div_Participants"></div>
        </asp:Panel>
        <asp:Panel ID="pnl_ReviewActions" runat="server">
            <asp:HyperLink ID="lnk_ReviewReport" runat="server" NavigateUrl="javascript:OpenReviewReport();" Text="Review report" />
        </asp:Panel>
    </form>
</body>
</html>
