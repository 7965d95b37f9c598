<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ViewDocument.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ViewDocument" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<asp:Literal ID="lit_PreparationFailed" runat="server" />
<asp:Literal ID="lit_Preparing" runat="server" />
<asp:Literal ID="lit_UnsupportedFormat1" runat="server" />
<asp:Literal ID="lit_Format" runat="server" />
<asp:Literal ID="lit_UnsupportedFormat2" runat="server" />
<asp:Literal ID="lit_ClickToDownload" runat="server" />
<asp:LinkButton ID="lnk_Download" runat="server" />
<asp:Literal ID="lit_InstructionsForPopup" runat="server" />
<asp:Literal ID="lit_InstructionsForLeftRight" runat="server" />
<asp:HyperLink ID="lnk_Close" runat="server" />
</form>
</body>
</html>
