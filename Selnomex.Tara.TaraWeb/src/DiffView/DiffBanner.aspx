<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DiffBanner.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.DiffView.DiffBanner" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:HyperLink ID="lnk_Close" runat="server" NavigateUrl="javascript:top.close();" Text="Close" />
    <asp:Label ID="lbl_Title" runat="server" />
</form>
</body>
</html>
