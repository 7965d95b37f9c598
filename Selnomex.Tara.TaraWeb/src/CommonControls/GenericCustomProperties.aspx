<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GenericCustomProperties.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.GenericCustomProperties" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Custom properties</title></head>
<body>
<form id="form1" runat="server">
    <asp:Panel ID="pnl_Msg" runat="server"><asp:Literal ID="lit_Msg" runat="server" /></asp:Panel>
    <asp:PlaceHolder ID="PlaceHolder1" runat="server" />
    <asp:LinkButton ID="cmd_OK" runat="server" Text="OK" OnClick="cmd_OK_Click" />
    <asp:HyperLink ID="Hyperlink2" runat="server" NavigateUrl="javascript:window.close();" Text="Close" />
</form>
</body>
</html>
