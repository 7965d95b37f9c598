<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EditSubjectExtSources.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.EditSubjectExtSources" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="lbl_ErrorMessage" runat="server" />
    <div id="div_currentAuth" runat="server">
        <asp:DataGrid ID="grd_CurrentSubjectExtSources" runat="server" AutoGenerateColumns="False" ShowFooter="True" OnPreRender="grd_CurrentSubjectExtSources_PreRender" OnItemDataBound="grd_CurrentSubjectExtSources_ItemDataBound" OnEditCommand="grd_CurrentSubjectExtSources_Edit" OnDeleteCommand="grd_CurrentSubjectExtSources_Delete">
            <Columns>
                <asp:BoundColumn DataField="SubjectRef" />
                <asp:BoundColumn DataField="ExtSource" />
                <asp:BoundColumn DataField="ExtRef" />
                <asp:BoundColumn DataField="Enabled" />
                <asp:TemplateColumn><ItemTemplate><asp:LinkButton ID="lnk_edit" runat="server" CommandName="Edit" CommandArgument='<%# Eval("ObjectId") %>' Text="Edit" /></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><asp:LinkButton ID="lnk_remove" runat="server" CommandName="Delete" CommandArgument='<%# Eval("ObjectId") %>' Text="Remove" /></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </asp:DataGrid>
        <table id="tbl_ExtSourceDetails" runat="server">
            <tr><td><asp:HiddenField ID="hid_SubjectExtSourceId" runat="server" /><asp:Label ID="lbl_ExtSource" runat="server" /></td></tr>
            <tr><td><asp:TextBox ID="txt_UserName" runat="server" /><asp:RequiredFieldValidator ID="reqval_UserName" runat="server" ControlToValidate="txt_UserName" Text="*" /></td></tr>
            <tr id="tr_DisplayExtIdentifier" runat="server"><td><asp:TextBox ID="txt_ExtIdentifier" runat="server" /><asp:RequiredFieldValidator ID="reqval_ExtIdentifier" runat="server" ControlToValidate="txt_ExtIdentifier" Text="*" /><asp:Image ID="img_ExtIdentifierTips" runat="server" /></td></tr>
            <tr id="tr_DisplayNewPassword1" runat="server"><td><asp:TextBox ID="txt_NewPassword1" runat="server" TextMode="Password" /></td></tr>
            <tr id="tr_DisplayNewPassword2" runat="server"><td><asp:TextBox ID="txt_NewPassword2" runat="server" TextMode="Password" /><asp:CompareValidator ID="cmpval_NewPassword" runat="server" ControlToValidate="txt_NewPassword2" ControlToCompare="txt_NewPassword1" Text="*" /></td></tr>
            <tr><td><asp:CheckBox ID="chk_Active" runat="server" Text="Active" /></td></tr>
        </table>
    </div>
    <div id="div_SearchByEmail" runat="server">
        <asp:DropDownList ID="cbo_LoginSource" runat="server" AutoPostBack="True" OnSelectedIndexChanged="cbo_LoginSource_SelectedIndexChanged" />
        <table><tr id="trSearch" runat="server"><td><asp:Label ID="lbl_EmailAddress" runat="server" /> <asp:Button ID="cmd_FindByEmailAddress" runat="server" Text="Find" OnClick="cmd_FindByEmailAddress_Click" CausesValidation="False" /></td></tr></table>
    </div>
    <div id="div_users" runat="server">
        <asp:GridView ID="gv_users" runat="server" AutoGenerateColumns="False" OnSelectedIndexChanged="gv_Users_Selected">
            <Columns>
                <asp:BoundField DataField="FullName" />
                <asp:BoundField DataField="MailAddress" />
                <asp:BoundField DataField="SubjectRef" />
                <asp:CommandField ShowSelectButton="True" SelectText="Add" />
            </Columns>
        </asp:GridView>
    </div>
    <ul>
        <li id="li_AddNewAuthSource" runat="server"><asp:LinkButton ID="lnk_AddNewAuthSource" runat="server" Text="Add authentication source" OnClick="lnk_AddNewAuthSource_Click" CausesValidation="False" /></li>
        <li id="li_AddAuthentication" runat="server"><asp:LinkButton ID="lnk_AddAuthentication" runat="server" Text="Add authentication" OnClick="lnk_AddAuthentication_Click" CausesValidation="False" /></li>
        <li id="li_Save" runat="server"><asp:LinkButton ID="cmd_Save" runat="server" Text="Save" OnClick="cmd_Save_Click" /></li>
        <li id="li_Back" runat="server"><asp:LinkButton ID="cmd_Back" runat="server" Text="Back" OnClick="cmd_Back_Click" CausesValidation="False" /></li>
        <li id="li_BackToAddAuth" runat="server"><asp:LinkButton ID="cmd_BackToAddAuth" runat="server" Text="Back" OnClick="cmd_BackToAddAuth_Click" CausesValidation="False" /></li>
        <li id="li_Close" runat="server"><a href="javascript:window.close();">Close</a></li>
    </ul>
</form>
</body>
</html>
