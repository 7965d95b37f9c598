<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LoadDocument.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.LoadDocument" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="pnl_PDFOfflineUpload" runat="server" />
<asp:Panel ID="pnl_Error" runat="server" />
<asp:Panel ID="pnl_Error2" runat="server" />
<asp:Literal ID="lit_ReviewRole" runat="server" />
<asp:Literal ID="lit_WorkgroupRole" runat="server" />
<asp:Literal ID="lit_Flag" runat="server" />
<asp:Literal ID="lit_Flag2" runat="server" />
<asp:Panel ID="pnl_OLCContributors" runat="server" />
</form>
</body>
</html>
