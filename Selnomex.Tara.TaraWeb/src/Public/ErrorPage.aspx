<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ErrorPage.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Public.ErrorPage" %>
<html>
<head><title>Error</title></head>
<body>
<form id="Form1" runat="server">
    <asp:Panel ID="pnl_TitleLogged" runat="server">
    <asp:Label ID="Label26" runat="server" Text="Error" />
    <asp:Label ID="lblOpsLogged" runat="server" Text="Sorry, something went wrong." />
    <asp:Label ID="lblMsgLogged" runat="server" Text="The error has been recorded under the error id below." />
    </asp:Panel>
    <asp:Panel ID="pnl_TitleNotLogged" runat="server">
    <asp:Label ID="Label3" runat="server" Text="Error" />
    <asp:Label ID="lblOpsNotLogged" runat="server" Text="Sorry, your request could not be completed." />
    <asp:Label ID="lblMsgNotLogged" runat="server" Text="The reason is given below." />
    <asp:Label ID="lblMsgDetailNotLogged" runat="server" Text="If it keeps happening, contact your system administrator." />
    </asp:Panel>
    <asp:Panel ID="pnl_PARTICIPANT_PRIVILEGE" runat="server">
    <asp:Label ID="Label4" runat="server" Text="You are not a participant of this review." />
    <asp:Label ID="Label5" runat="server" Text="Ask the review's owner to add you to it." />
    </asp:Panel>
    <asp:Panel ID="pnl_T_SCHEMAINFO_NOT_EXIST" runat="server">
    <asp:Label ID="Label28" runat="server" Text="The database has no schema information (T_SchemaInfo)." />
    <asp:Label ID="Label29" runat="server" Text="Create the database's tables before starting the server." />
    </asp:Panel>
    <asp:Panel ID="pnl_VERSION_NOT_TALLY" runat="server">
    <asp:Label ID="lbl_SchemaInfo" runat="server" Text="The database's schema version does not match this server's version." />
    <asp:Label ID="Label31" runat="server" Text="Upgrade the database to this server's version." />
    </asp:Panel>
    <asp:Panel ID="pnl_NULL_REFERENCE" runat="server">
    <asp:Label ID="Label6" runat="server" Text="The server met an unexpected missing value." />
    </asp:Panel>
    <asp:Panel ID="pnl_HTTP_VALIDATION" runat="server">
    <asp:Label ID="Label7" runat="server" Text="The request was refused because it holds text that looks like markup or script." />
    <asp:Label ID="Label8" runat="server" Text="Remove angle brackets and similar characters from what you typed," />
    <asp:Label ID="Label9" runat="server" Text="then go back and try again." />
    </asp:Panel>
    <asp:Panel ID="pnl_PAGE_NOT_FOUND" runat="server">
    <asp:Label ID="Label10" runat="server" Text="The page was not found." />
    <asp:Label ID="Label11" runat="server" Text="Check the address, or go back and follow the link again." />
    </asp:Panel>
    <asp:Panel ID="pnl_COMPARISON_DOCUMENT" runat="server">
    <asp:Label ID="lblComparisonDocument" runat="server" Text="This document's format cannot be used for a comparison." />
    </asp:Panel>
    <asp:Panel ID="pnl_OTHER" runat="server">
    <asp:Label ID="Label30" runat="server" Text="The server met an unexpected error." />
    </asp:Panel>
    <asp:Panel ID="pnl_REVIEW_DOES_NOT_EXIST" runat="server">
    <asp:Label ID="Label12" runat="server" Text="The review does not exist." />
    <asp:Label ID="Label13" runat="server" Text="It may have been deleted." />
    </asp:Panel>
    <asp:Panel ID="pnl_NO_REVIEW_CONTROLLER" runat="server">
    <asp:Label ID="Label14" runat="server" Text="The review window has lost its review." />
    <asp:Label ID="Label15" runat="server" Text="This happens when the session has ended or the review was opened in another window." />
    <asp:Label ID="Label16" runat="server" Text="Close this window" />
    <asp:Label ID="Label17" runat="server" Text="and open the review again from your inbox." />
    </asp:Panel>
    <asp:Panel ID="pnl_SERVER_INIT_FAIL" runat="server">
    <asp:Label ID="Label18" runat="server" Text="The server did not start." />
    <asp:Label ID="Label19" runat="server" Text="Its business services stopped on the error below, so no page can be used until the server starts." />
    <asp:Label ID="Label20" runat="server" Text="Ask your system administrator to mend it and restart the web application." />
    </asp:Panel>
    <asp:Panel ID="pnl_OLD_DOCUMENT_NOT_SUPPORTED" runat="server">
    <asp:Label ID="Label1" runat="server" Text="This document was made by an older version and cannot be shown." />
    <asp:Label ID="Label2" runat="server" Text="Load the document again to use it." />
    </asp:Panel>
    <asp:Panel ID="pnl_ErrorInErrorPage" runat="server">
    <asp:Label ID="Label21" runat="server" Text="A further error stopped this page from showing the error." />
    <asp:Label ID="Label22" runat="server" Text="It has been written to the web application's log." />
    <asp:Label ID="Label25" runat="server" Text="Contact your system administrator." />
    </asp:Panel>
    <h3 id="h3ErrorId" runat="server">
    <asp:Label ID="Label24" runat="server" Text="Error id:" />
    <asp:Literal ID="lit_ErrorId" runat="server" />
    </h3>
    <%= errorDetail.Name %>
    <asp:Button ID="btnBack" runat="server" Text="Back" OnClientClick="history.back(); return false;" />
    <asp:Panel ID="pnl_ContactSupport" runat="server">
    <asp:Panel ID="pnl_ShowCompleteLog" runat="server">
    <asp:Label ID="Label27" runat="server" Text="The complete report:" />
    <asp:LinkButton ID="HyperLink2" runat="server" Text="Show" />
    <asp:Label ID="lblCompleteLog" runat="server" />
    </asp:Panel>
    <asp:Label ID="Label23" runat="server" Text="Quote the error id when you" />
    <asp:HyperLink ID="HyperLink1" runat="server" Text="contact support" />
    </asp:Panel>
</form>
</body>
</html>
