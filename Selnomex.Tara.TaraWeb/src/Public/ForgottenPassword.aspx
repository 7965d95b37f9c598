<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ForgottenPassword.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Public.ForgottenPassword" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label2" runat="server" Text="Enter the email address of your account and we will send you an email to reset your password." />
    <asp:Panel ID="pnl_NoNative" runat="server"></asp:Panel>
    <asp:Label ID="lblCannotReset" runat="server" />
    <asp:Label ID="lblContactItDept" runat="server" />
    <asp:Panel ID="pnl_Failed" runat="server"></asp:Panel>
    <asp:Label ID="Label10" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:Label ID="Label4" runat="server" />
    <asp:Label ID="Label5" runat="server" />
    <asp:Label ID="Label6" runat="server" />
    <asp:Label ID="Label11" runat="server" />
    <asp:Panel ID="pnl_Worked" runat="server"></asp:Panel>
    <asp:Label ID="Label7" runat="server" />
    <asp:Literal ID="lit_EmailAddress2" runat="server" />
    <asp:Label ID="Label8" runat="server" />
    <asp:Panel ID="pnl_Address" runat="server"></asp:Panel>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <asp:Label ID="Label9" runat="server" Text="Email address:" />
    <asp:TextBox ID="txt_EmailAddress" runat="server" />
    <asp:RegularExpressionValidator ID="regval_MailAddress" runat="server" ControlToValidate="txt_EmailAddress" />
    <asp:LinkButton ID="lnk_SendEmail" runat="server" Text="Send Email" />
    <asp:HyperLink ID="lnk_Return" runat="server" Text="Return" NavigateUrl="~/Public/LoginPage.aspx" />
</form>
</body>
</html>
