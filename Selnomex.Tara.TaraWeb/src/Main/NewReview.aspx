<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewReview.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.NewReview" %>
<%@ Register TagPrefix="uc" TagName="DateTimeSelector" Src="~/CommonControls/DateTimeSelector.ascx" %>
<%@ Register TagPrefix="uc" TagName="SystemIsBusy" Src="~/SystemIsBusy.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Literal ID="lit_BigHeader" runat="server" />
    <asp:Label ID="lbl_ErrorMessage" runat="server" />
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <table><tr id="tr_Workgroup" runat="server"><td>
        <asp:DropDownList ID="cbo_Workgroups" runat="server" OnSelectedIndexChanged="cbo_Workgroups_SelectedIndexChanged" OnDataBound="cbo_Workgroups_DataBound" AutoPostBack="True" />
        <asp:HyperLink ID="lnk_ShowMembers" runat="server" Text="Show Members" />
    </td></tr></table>
    <asp:Label ID="Label2" runat="server" />
    <asp:Label ID="Label1" runat="server" Text="Title:" />
    <asp:TextBox ID="txt_Title" runat="server" />
    <asp:Label ID="Label3" runat="server" Text="Description:" />
    <asp:TextBox ID="txt_Description" runat="server" />
    <table><tr id="tr_ReviewType" runat="server"><td>
        <asp:Label ID="lblReviewType" runat="server" Text="Review type:" />
        <asp:DropDownList ID="ddl_ReviewTypeId" runat="server" OnSelectedIndexChanged="ddl_ReviewTypeId_OnSelectedIndexChanged" AutoPostBack="True" />
        <asp:Label ID="lblreviewTypeDescription" runat="server" />
    </td></tr></table>
    <table><tr id="tr_EndDate" runat="server"><td>
        <uc:DateTimeSelector ID="ctl_DateTimeSelector" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label5" runat="server" />
    <table><tr id="tr_Public" runat="server"><td>
        <asp:Label ID="lblPublic" runat="server" />
        <asp:CheckBox ID="chk_Public" runat="server" Text="Public template" />
    </td></tr></table>
    <asp:LinkButton ID="cmd_Next" runat="server" OnClick="cmd_DocumentUploader_Click" />
    <asp:LinkButton ID="cmd_Cancel" runat="server" OnClick="cmd_Cancel_Click" CausesValidation="False" Text="Cancel" />
    <asp:RequiredFieldValidator ID="val_TitleValidator" runat="server" ControlToValidate="txt_Title" />
    <asp:CustomValidator ID="cv_TitleUnique" runat="server" />
    <asp:RegularExpressionValidator ID="val_DescriptionValidator" runat="server" ControlToValidate="txt_Description" />
    <asp:CustomValidator ID="cv_EndDateValidator" runat="server" />
    <uc:SystemIsBusy ID="ctl_SystemIsBusy" runat="server" />
</form>
</body>
</html>
