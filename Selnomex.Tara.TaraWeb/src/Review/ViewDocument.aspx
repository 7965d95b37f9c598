<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ViewDocument.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ViewDocument" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<asp:Literal ID="lit_PreparationFailed" runat="server" Text="The document could not be prepared." />
<asp:Literal ID="lit_Preparing" runat="server" Text="The document is still being prepared." />
<asp:Literal ID="lit_UnsupportedFormat1" runat="server" Text="Files of the format" />
<asp:Literal ID="lit_Format" runat="server" />
<asp:Literal ID="lit_UnsupportedFormat2" runat="server" Text="cannot be shown in the review." />
<asp:Literal ID="lit_ClickToDownload" runat="server" Text="Click the file name to download the document:" />
<asp:LinkButton ID="lnk_Download" runat="server" />
<asp:Literal ID="lit_InstructionsForPopup" runat="server" Text="To comment on this document, use General comment in the toolbar; comments open in a separate window." />
<asp:Literal ID="lit_InstructionsForLeftRight" runat="server" Text="To comment on this document, use the comment panel next to it." />
<asp:HyperLink ID="lnk_Close" runat="server" Text="Close" NavigateUrl="javascript:window.close();" />
</form>
</body>
</html>
