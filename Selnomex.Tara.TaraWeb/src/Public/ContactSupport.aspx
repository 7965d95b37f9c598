<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContactSupport.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Public.ContactSupport" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Literal ID="lit_Heading" runat="server" />
    <asp:Panel ID="pnl_Email" runat="server"></asp:Panel>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <asp:Label ID="Label1" runat="server" Text="Name:" />
    <asp:TextBox ID="txt_Fullname" runat="server" />
    <asp:Literal ID="lit_Name" runat="server" />
    <asp:Label ID="Label2" runat="server" Text="Email address:" />
    <asp:TextBox ID="txt_MailAddress" runat="server" />
    <asp:Literal ID="lit_EmailAddress" runat="server" />
    <table><tr id="pnl_ErrorId" runat="server"><td>
        <asp:Literal ID="lit_ErrorId" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label3" runat="server" />
    <asp:Literal ID="lit_QuestionLabel" runat="server" />
    <asp:TextBox ID="txt_Question" runat="server" />
    <asp:LinkButton ID="cmd_Send" runat="server" Text="Send" OnClick="cmd_Send_Click" />
    <asp:LinkButton ID="cmd_Cancel" runat="server" Text="Cancel" />
    <asp:RegularExpressionValidator ID="regval_MailAddress" runat="server" ControlToValidate="txt_MailAddress" ValidationExpression="^[^@\s]+@[^@\s]+\.[^@\s]+$" Text="*" />
    <asp:RequiredFieldValidator ID="req_name" runat="server" ControlToValidate="txt_Fullname" />
    <asp:RequiredFieldValidator ID="reg_question" runat="server" ControlToValidate="txt_Question" />
    <asp:Panel ID="pnl_Thanks" runat="server"></asp:Panel>
    <asp:Label ID="Label4" runat="server" />
    <asp:Label ID="Label5" runat="server" />
    <asp:Label ID="Label6" runat="server" />
</form>
</body>
</html>
