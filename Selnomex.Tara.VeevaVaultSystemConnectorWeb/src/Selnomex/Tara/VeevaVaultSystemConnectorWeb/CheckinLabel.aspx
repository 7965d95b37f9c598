<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CheckinLabel.aspx.cs" Inherits="Selnomex.Tara.VeevaVaultSystemConnectorWeb.CheckinLabel" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Check in</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:TextBox ID="txt_Labels" runat="server" TextMode="MultiLine" />
        <ul>
            <li id="li_ok" runat="server"><asp:HyperLink ID="lnk_OK" runat="server" NavigateUrl="#" Text="OK" /></li>
            <li><asp:HyperLink ID="lnk_Close" runat="server" NavigateUrl="javascript:window.close();" Text="Close" /></li>
        </ul>
    </form>
</body>
</html>
