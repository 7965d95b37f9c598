<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LoginPage.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Public.LoginPage" %>
<html>
<head><title>Sign in</title></head>
<body>
<form id="Form1" runat="server">
    <div id="div_loginbox" runat="server">
    <asp:Label ID="Label1" runat="server" Text="Sign in" />
    <div id="div_ContextRow" runat="server">
    <asp:Label ID="lbl_currentconnector" runat="server" />
    <asp:LinkButton ID="lnk_AdvancedOptions" runat="server" Text="Sign in another way" OnClick="lnk_AdvancedOptions_Click" />
    </div>
    <div id="valfail" runat="server">
    <asp:Label ID="lbl_Message" runat="server" />
    </div>
    <asp:Label ID="Label3" runat="server" Text="User name" />
    <asp:TextBox ID="txt_UserName" runat="server" />
    <asp:Label ID="lbl_UserName" runat="server" />
    <asp:Label ID="Label4" runat="server" Text="Password" />
    <asp:TextBox ID="txt_Password" runat="server" TextMode="Password" />
    <asp:Panel ID="pnl_UserArg1" runat="server">
    <asp:Label ID="LabelUserArg1" runat="server" />
    <asp:TextBox ID="TextUserArg1" runat="server" />
    <asp:DropDownList ID="ListUserArg1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="pnl_UserArg2" runat="server">
    <asp:Label ID="LabelUserArg2" runat="server" />
    <asp:TextBox ID="TextUserArg2" runat="server" />
    <asp:DropDownList ID="ListUserArg2" runat="server" />
    </asp:Panel>
    <div id="nav_passwordmanagement" runat="server">
    <div id="divRememberMe" runat="server">
    <div id="lbl_RememberMe" runat="server">
        <input type="checkbox" id="chk_RememberMe" runat="server" /> Remember me
    </div>
    </div>
    <div id="divForgottenPassword" runat="server">
    <asp:HyperLink ID="lnk_ForgottenPassword" runat="server" Text="Forgotten password" NavigateUrl="~/Public/ForgottenPassword.aspx" />
    </div>
    </div>
    <asp:Button ID="Button1" runat="server" Text="Sign in" OnClick="Button1_Click" />
    </div>
    <div id="div_loginsources" runat="server">
        <asp:Repeater ID="rep_LoginSources" runat="server" OnItemCommand="rep_LoginSources_Click">
            <ItemTemplate><asp:LinkButton runat="server" CommandName="Login" CausesValidation="False"><img src='<%# Eval("iconimage") %>' alt="" /> <%# Eval("connectorname") %></asp:LinkButton></ItemTemplate>
        </asp:Repeater>
    <div id="div_SsoFail" runat="server">
    <asp:Literal ID="Literal1" runat="server" Text="Automatic sign-in failed with " />
    <asp:Literal ID="lit_SsoFailLoginMethod" runat="server" />
    <asp:Literal ID="lit_SsoFailNoLoginMethods" runat="server" Text=" and there is no other way to sign in." />
    <asp:LinkButton ID="lnk_SsoFailChange" runat="server" Text="Sign in another way" />
    </div>
    </div>
    <asp:Label ID="lbl_TabletDisplay" runat="server" />
    <input type="hidden" id="hid_anchor" runat="server" />
    <asp:Literal ID="lit_rebrandPage" runat="server" />
    <asp:Label ID="lbl_NewTitle" runat="server" />
</form>
</body>
</html>
