<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NotImplemented.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.NotImplemented" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" Text="Not Available" />
    <asp:Label ID="Label2" runat="server" Text="This function is not available." />
    <asp:Label ID="Label3" runat="server" Text="Use the Back link to return to the previous page." />
    <asp:HyperLink ID="lnk_Back" runat="server" Text="Back" NavigateUrl="javascript:history.back();" />
</form>
</body>
</html>
