<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ViewHFFrame.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ViewHFFrame" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<asp:Literal ID="lit_Descr" runat="server" />
<asp:Literal ID="lit_SameAs" runat="server" />
<asp:Panel ID="pnl_HFType" runat="server" />
<asp:HyperLink ID="lnk_Odd" runat="server" />
<asp:HyperLink ID="lnk_Even" runat="server" Text="Even page" />
<asp:HyperLink ID="lnk_First" runat="server" Text="First page" />
<asp:Literal ID="lit_Desc2" runat="server" />
</form>
</body>
</html>
