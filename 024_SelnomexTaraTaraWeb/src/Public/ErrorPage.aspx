<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ErrorPage.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Public.ErrorPage" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Panel ID="pnl_TitleLogged" runat="server">
    <asp:Label ID="Label26" runat="server" />
    <asp:Label ID="lblOpsLogged" runat="server" />
    <asp:Label ID="lblMsgLogged" runat="server" />
    <%= errorDetail.Name %>
    </asp:Panel>
    <asp:Panel ID="pnl_TitleNotLogged" runat="server"></asp:Panel>
    <asp:Label ID="Label3" runat="server" />
    <asp:Label ID="lblOpsNotLogged" runat="server" />
    <asp:Label ID="lblMsgNotLogged" runat="server" />
    <asp:Label ID="lblMsgDetailNotLogged" runat="server" />
    <asp:Panel ID="pnl_PARTICIPANT_PRIVILEGE" runat="server"></asp:Panel>
    <asp:Label ID="Label4" runat="server" />
    <asp:Label ID="Label5" runat="server" />
    <asp:Panel ID="pnl_T_SCHEMAINFO_NOT_EXIST" runat="server"></asp:Panel>
    <asp:Label ID="Label28" runat="server" />
    <asp:Label ID="Label29" runat="server" />
    <asp:Panel ID="pnl_VERSION_NOT_TALLY" runat="server"></asp:Panel>
    <asp:Label ID="lbl_SchemaInfo" runat="server" />
    <asp:Label ID="Label31" runat="server" />
    <asp:Panel ID="pnl_NULL_REFERENCE" runat="server"></asp:Panel>
    <asp:Label ID="Label6" runat="server" />
    <asp:Panel ID="pnl_HTTP_VALIDATION" runat="server"></asp:Panel>
    <asp:Label ID="Label7" runat="server" />
    <asp:Label ID="Label8" runat="server" />
    <asp:Label ID="Label9" runat="server" />
    <asp:Panel ID="pnl_PAGE_NOT_FOUND" runat="server"></asp:Panel>
    <asp:Label ID="Label10" runat="server" />
    <asp:Label ID="Label11" runat="server" />
    <asp:Panel ID="pnl_COMPARISON_DOCUMENT" runat="server"></asp:Panel>
    <asp:Label ID="lblComparisonDocument" runat="server" />
    <asp:Panel ID="pnl_OTHER" runat="server"></asp:Panel>
    <asp:Label ID="Label30" runat="server" />
    <asp:Panel ID="pnl_REVIEW_DOES_NOT_EXIST" runat="server"></asp:Panel>
    <asp:Label ID="Label12" runat="server" />
    <asp:Label ID="Label13" runat="server" />
    <asp:Panel ID="pnl_NO_REVIEW_CONTROLLER" runat="server"></asp:Panel>
    <asp:Label ID="Label14" runat="server" />
    <asp:Label ID="Label15" runat="server" />
    <asp:Label ID="Label16" runat="server" />
    <asp:Label ID="Label17" runat="server" />
    <asp:Panel ID="pnl_SERVER_INIT_FAIL" runat="server"></asp:Panel>
    <asp:Label ID="Label18" runat="server" />
    <asp:Label ID="Label19" runat="server" />
    <asp:Label ID="Label20" runat="server" />
    <asp:Panel ID="pnl_OLD_DOCUMENT_NOT_SUPPORTED" runat="server"></asp:Panel>
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:Panel ID="pnl_ErrorInErrorPage" runat="server"></asp:Panel>
    <asp:Label ID="Label21" runat="server" />
    <asp:Label ID="Label22" runat="server" />
    <asp:Label ID="Label25" runat="server" />
    <asp:Button ID="btnBack" runat="server" Text="btn Back" />
    <asp:Panel ID="pnl_ContactSupport" runat="server">
    <h3 id="h3ErrorId" runat="server">
    <asp:Label ID="Label24" runat="server" />
    <asp:Literal ID="lit_ErrorId" runat="server" />
    </h3>
    <asp:Panel ID="pnl_ShowCompleteLog" runat="server">
    <asp:Label ID="Label27" runat="server" />
    <asp:LinkButton ID="HyperLink2" runat="server" Text="Hyper Link2" />
    <asp:Label ID="lblCompleteLog" runat="server" />
    </asp:Panel>
    <asp:Label ID="Label23" runat="server" />
    <asp:HyperLink ID="HyperLink1" runat="server" Text="Hyper Link1" />
    </asp:Panel>
</form>
</body>
</html>
