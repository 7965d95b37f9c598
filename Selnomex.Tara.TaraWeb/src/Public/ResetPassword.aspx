<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ResetPassword.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Public.ResetPassword" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <asp:Panel ID="pnl_New" runat="server"></asp:Panel>
    <asp:Label ID="Label2" runat="server" />
    <div id="p_errormessage" runat="server"></div>
    <asp:Label ID="Label3" runat="server" Text="Your password could not be reset." />
    <asp:Label ID="lbl_UserMessage" runat="server" />
    <asp:Panel ID="pnl_Failed" runat="server"></asp:Panel>
    <asp:Label ID="Label5" runat="server" />
    <asp:Label ID="lbl_Hour" runat="server" />
    <asp:Label ID="Label10" runat="server" />
    <asp:Label ID="Label6" runat="server" />
    <asp:HyperLink ID="lnk_ResendForgottenPasswordEmail" runat="server" Text="Resend Forgotten Password Email" NavigateUrl="~/Public/ForgottenPassword.aspx" />
    <asp:Panel ID="pnl_Worked" runat="server"></asp:Panel>
    <asp:Label ID="Label7" runat="server" />
    <asp:Panel ID="pnl_NewPassword" runat="server"></asp:Panel>
    <asp:Label ID="Label8" runat="server" Text="New password:" />
    <asp:TextBox ID="txt_Password1" runat="server" />
    <asp:Label ID="Label9" runat="server" Text="Confirm new password:" />
    <asp:TextBox ID="txt_Password2" runat="server" />
    <asp:Label ID="lblPasswordRules" runat="server" />
    <asp:RequiredFieldValidator ID="Requiredfieldvalidator2" runat="server" ControlToValidate="txt_Password2" Text="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_Password1" Text="*" />
    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txt_Password2" ControlToCompare="txt_Password1" Text="*" />
    <asp:LinkButton ID="lnk_ResetPassword" runat="server" Text="Reset Password" OnClick="lnk_ResetPassword_Click" />
    <asp:HyperLink ID="lnk_Return" runat="server" Text="Return" NavigateUrl="~/Public/LoginPage.aspx" />
</form>
</body>
</html>
