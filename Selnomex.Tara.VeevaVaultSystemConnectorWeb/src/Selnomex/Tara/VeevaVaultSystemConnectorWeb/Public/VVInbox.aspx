<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VVInbox.aspx.cs" Inherits="Selnomex.Tara.VeevaVaultSystemConnectorWeb.Public.VVInbox" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>SelleTra</title>
    <script type="text/javascript">
        // Vault shows this page in a frame; the review task opens in its own window.
        function launchPR() {
            window.open('../VaultInbox.aspx', '_blank');
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lbl_Views" runat="server" />
        <asp:Panel ID="pnl_ViewReviewIn" runat="server">
            <asp:LinkButton ID="lnk_ReviewsImIn" runat="server">
                <asp:Label ID="lbl_ReviewsImIn" runat="server" Text="Reviews I'm in" />
            </asp:LinkButton>
        </asp:Panel>
        <asp:Label ID="lbl_InboxTitle" runat="server" />
        <asp:Panel ID="pnl_NoReviewsMessage" runat="server">
            <asp:Label ID="lbl_NotLicencedMessage" runat="server" />
        </asp:Panel>
    </form>
</body>
</html>
