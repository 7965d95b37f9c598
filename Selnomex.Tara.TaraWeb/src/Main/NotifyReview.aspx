<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NotifyReview.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.NotifyReview" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:ValidationSummary ID="Validationsummary1" runat="server" />
    <asp:Label ID="lbl_ErrMesg" runat="server" />
    <asp:Panel ID="pnl_MainScreen" runat="server">
        <asp:DataGrid ID="grd_Participants" runat="server" AutoGenerateColumns="False" DataKeyField="ObjectId"><Columns><asp:TemplateColumn><ItemTemplate><asp:CheckBox ID="chk_Selected" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:BoundColumn DataField="MailAddress" /><asp:BoundColumn DataField="Role" /></Columns></asp:DataGrid>
        <input type="button" id="cmd_SelectAll" runat="server" />
        <input type="button" id="cmd_SelectAllDelegate" runat="server" />
        <input type="button" id="cmd_DeselectAll" runat="server" />
        <asp:TextBox ID="txt_Subject" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_Subject" />
        <asp:TextBox ID="txt_Description" runat="server" />
        <asp:CustomValidator ID="CustomValidator1" runat="server" />
        <asp:LinkButton ID="lnk_Send" runat="server" OnClick="lnk_Send_Click" Text="Send" />
        <asp:HyperLink ID="lnk_Cancel" runat="server" Text="Cancel" />
    </asp:Panel>
    <asp:Label ID="Label2" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:Label ID="Label4" runat="server" />
    <asp:Label ID="Label5" runat="server" />
    <div id="pnl_Done" runat="server">
        <asp:HyperLink ID="lnk_Close" runat="server" Text="Close" />
    </div>
    <asp:Label ID="Label6" runat="server" />
</form>
</body>
</html>
