<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddDelegate.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.AddDelegate" %>
<%@ Register TagPrefix="uc" TagName="AddDelegateCtrl" Src="~/AddDelegateCtrl.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lblMessage" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <ul id="ul_AddUsers" runat="server"></ul>
    <asp:DataGrid ID="grd_Participants" runat="server" OnItemDataBound="grd_Participants_ItemDataBound" AutoGenerateColumns="False" DataKeyField="ObjectId"><Columns><asp:BoundColumn DataField="MailAddress" /><asp:BoundColumn DataField="Capacity" /><asp:TemplateColumn><ItemTemplate><asp:Label ID="lblNotesValue" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:BoundColumn DataField="Role" /><asp:ButtonColumn CommandName="Edit" Text="Edit" /><asp:TemplateColumn><ItemTemplate><asp:LinkButton runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateColumn><asp:TemplateColumn><ItemTemplate><asp:Label ID="lblAddDelegateUserValue" runat="server" /></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
    <asp:Panel ID="pnl_Edit" runat="server">
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:Label ID="lbl_FullName" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <asp:Label ID="lbl_MailAddress" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:Label ID="lbl_ParticipantRole" runat="server" />
        <asp:Label ID="Label6" runat="server" Text="Notes:" />
        <asp:TextBox ID="txt_Description" runat="server" />
        <asp:Button ID="cmd_Update" runat="server" OnClick="cmd_Update_Click" Text="Update" />
        <asp:Button ID="cmd_Cancel" runat="server" OnClick="cmd_Cancel_Click" Text="Cancel" />
    </asp:Panel>
    <uc:AddDelegateCtrl ID="AddDelegateCtrl" runat="server" />
    <div id="pnl_OK" runat="server">
        <asp:LinkButton ID="cmd_OK" runat="server" OnClick="cmd_OK_Click" Text="OK" />
    </div>
    <li id="li_Back" runat="server">
        <asp:LinkButton ID="cmd_Back" runat="server" OnClick="cmd_Back_Click" Text="Back" />
    </li>
</form>
</body>
</html>
