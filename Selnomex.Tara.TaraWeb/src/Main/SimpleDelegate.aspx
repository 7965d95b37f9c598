<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SimpleDelegate.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.SimpleDelegate" %>
<%@ Register TagPrefix="uc" TagName="AddDelegateCtrl" Src="~/AddDelegateCtrl.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <div id="div_SearchUser" runat="server">
        <uc:AddDelegateCtrl ID="ctr_AddDelegateCtrl" runat="server" />
        <asp:Literal ID="lit_SearchInstruction" runat="server" />
    </div>
    <asp:Label ID="lbl_Message" runat="server" />
    <asp:Panel ID="pnl_Edit" runat="server">
        <asp:Label ID="lbl_EditParticipant" runat="server" />
        <asp:Label ID="lbl_Name" runat="server" />
        <asp:Label ID="lbl_FullName" runat="server" />
        <asp:HiddenField ID="hid_TransferTo" runat="server" />
        <asp:Label ID="lbl_Email" runat="server" />
        <asp:Label ID="lbl_MailAddress" runat="server" />
        <asp:Label ID="lbl_SpecialInstruction" runat="server" Text="Special instructions:" />
        <asp:TextBox ID="txt_Description" runat="server" />
        <asp:Label ID="lbl_WarningDelegate" runat="server" />
        <li id="li_Update" runat="server">
            <asp:LinkButton ID="cmd_Update" runat="server" OnClick="cmd_Update_Click" Text="Delegate" />
        </li>
        <li id="li_Cancel" runat="server">
            <asp:LinkButton ID="cmd_Cancel" runat="server" OnClick="cmd_Cancel_Click" Text="Cancel" />
        </li>
    </asp:Panel>
    <li id="li_Back" runat="server">
        <asp:LinkButton ID="cmd_Back" runat="server" OnClick="cmd_Back_Click" Text="Back" />
    </li>
</form>
</body>
</html>
