<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DiffMenu.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.DiffView.DiffMenu" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:DataList ID="dl_Diffs" runat="server">
        <ItemTemplate></ItemTemplate>
    </asp:DataList>
</form>
</body>
</html>
