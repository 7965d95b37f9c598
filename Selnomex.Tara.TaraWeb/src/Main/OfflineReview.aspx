<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OfflineReview.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.OfflineReview" %>
<%@ Register TagPrefix="uc" TagName="ParticipantStatusCtrl" Src="~/CommonControls/ParticipantStatusCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TabStripCtrl" Src="~/CommonControls/TabStripCtrl.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <uc:TabStripCtrl ID="tab_Action" runat="server" />
    <asp:Literal ID="lit_PageTitle" runat="server" />
    <asp:Literal ID="lit_Title" runat="server" />
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <asp:Label ID="lbl_DisplayMsg" runat="server" />
    <asp:Panel ID="pnl_TabDownload" runat="server">
        <asp:Label ID="lbl_SelectComments" runat="server" Text="Choose which comments the downloaded documents show." />
        <asp:DataGrid ID="grd_DownloadDocs" runat="server" AutoGenerateColumns="False"><Columns><asp:BoundColumn DataField="Title" /><asp:BoundColumn DataField="ExtSource" /><asp:HyperLinkColumn Text="Original" /><asp:HyperLinkColumn Text="With comments" /><asp:HyperLinkColumn Text="Download original" /><asp:HyperLinkColumn Text="Download latest" /><asp:HyperLinkColumn Text="Comparison" /></Columns></asp:DataGrid>
        <asp:Label ID="lbl_SelectCommentInstruction" runat="server" Text="Documents downloaded with comments show only the comments in your comment selection." />
    </asp:Panel>
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:Panel ID="pnl_ParticipantStatus" runat="server">
        <uc:ParticipantStatusCtrl ID="ctl_ParticipantStatus" runat="server" />
        <asp:LinkButton ID="cmd_SaveStatus" runat="server" OnClick="cmd_SaveStatus_Click" Text="Save Status" />
    </asp:Panel>
    <asp:HyperLink ID="lnk_Back" runat="server" Text="Back" />
</form>
</body>
</html>
