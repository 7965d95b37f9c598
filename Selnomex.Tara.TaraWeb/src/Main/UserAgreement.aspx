<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserAgreement.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.UserAgreement" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <asp:CustomValidator ID="cv_Agree" runat="server" />
    <asp:CheckBox ID="chk_Agree" runat="server" Text="I agree to the licence agreement" />
    <asp:LinkButton ID="cmd_Save" runat="server" OnClick="cmd_Save_Click" Text="Save and Continue" />
</form>
</body>
</html>
