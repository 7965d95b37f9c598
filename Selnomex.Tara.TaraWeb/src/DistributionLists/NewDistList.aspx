<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewDistList.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.DistributionLists.NewDistList" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:TextBox ID="txt_Title" runat="server" />
    <asp:Button ID="cmd_Save" runat="server" Text="Save" OnClick="cmd_Save_Click" />
    <asp:HyperLink ID="lnk_Cancel" runat="server" Text="Cancel" />
</form>
</body>
</html>
