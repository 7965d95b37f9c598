<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Admin/UserSettingsMaster.Master" CodeBehind="UserSettings.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.UserSettings" %>
<asp:Content ID="cnt_Content" ContentPlaceHolderID="cphContent" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:Literal ID="lit_FullName" runat="server" />
    <asp:Label ID="lbl_Message" runat="server" Text="Settings saved." />
    <div id="div_reviewpreference" runat="server"></div>
    <asp:Label ID="Label5" runat="server" />
    <table><tr id="td_AutoRefresh" runat="server"><td>
        <asp:CheckBox ID="chk_AutoRefresh" runat="server" Text="Auto Refresh" OnCheckedChanged="chk_AutoRefresh_CheckedChanged" AutoPostBack="True" />
    </td></tr></table>
    <asp:Label ID="Label6" runat="server" Text="Refresh interval:" />
    <asp:TextBox ID="txt_AutoRefreshInterval" runat="server" />
    <asp:Label ID="LabelInterval" runat="server" Text="seconds" />
    <asp:Label ID="lbl_RefreshIntervalMsg" runat="server" />
    <table><tr id="td_QuickAccept" runat="server"><td>
        <asp:DropDownList ID="cbo_QuickAccept" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label8" runat="server" />
    <table><tr id="tr_HighlightParagraph" runat="server"><td>
        <asp:CheckBox ID="chk_HighlightParagraph" runat="server" Text="Highlight Paragraph" />
    </td></tr></table>
    <asp:Label ID="Label9" runat="server" Text="Comment panel location:" />
    <table><tr id="tr_CommentLocation" runat="server"><td>
        <asp:DropDownList ID="ddl_commentlocation" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label10" runat="server" />
    <asp:Label ID="lbl_TabletNotice_CommentPanel" runat="server" Text="On a tablet, comments always open in a popup." />
    <table><tr id="tr_DefaultView" runat="server"><td>
        <asp:DropDownList ID="ddl_defaultView" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label11" runat="server" Text="Default track changes:" />
    <table><tr id="tr_DefaultTrack" runat="server"><td>
        <asp:DropDownList ID="ddl_defaultTrack" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label12" runat="server" Text="Default navigation:" />
    <table><tr id="tr_DefaultNavigation" runat="server"><td>
        <asp:DropDownList ID="ddl_defaultNavigation" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label13" runat="server" />
    <table><tr id="tr_pdfReview" runat="server"><td></td></tr></table>
    <asp:Label ID="Label14" runat="server" Text="PDF review:" />
    <asp:DropDownList ID="ddl_AcrobatePlugin" runat="server" />
    <asp:Label ID="lbl_TabletNotice_PdfViewer" runat="server" Text="On a tablet, PDF documents are always reviewed as images." />
    <table><tr id="tr_inlineEditing" runat="server"><td>
        <asp:DropDownList ID="ddl_InlineEditing" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label7" runat="server" />
    <asp:Label ID="lbl_TabletNotice_InlineEditing" runat="server" Text="On a tablet, this setting may not take effect." />
    <table><tr id="tr_embedreview" runat="server"><td>
        <asp:RadioButton ID="rdo_EmbedReview" runat="server" Text="Embed Review" />
    </td></tr></table>
    <asp:Label ID="Label18" runat="server" />
    <asp:RadioButton ID="rdo_DontEmbedReview" runat="server" Text="Dont Embed Review" />
    <table><tr id="tr_ShowPageBorder" runat="server"><td></td></tr></table>
    <asp:Label ID="Label20" runat="server" />
    <asp:CheckBox ID="chk_ShowPageBorders" runat="server" Text="Show Page Borders" />
    <table><tr id="tr_NothingToChange" runat="server"><td></td></tr></table>
    <asp:Label ID="lblNothingToChangeMessage" runat="server" />
    <li id="li_Save" runat="server"></li>
    <asp:LinkButton ID="lnk_Ok" runat="server" Text="Ok" OnClick="lnk_Ok_Click" />
    <li id="li_Apply" runat="server">
        <asp:LinkButton ID="lnk_Apply" runat="server" Text="Apply" OnClick="lnk_Apply_Click" />
    </li>
    <li id="li_Close" runat="server">
        <asp:HyperLink ID="cmd_Close" runat="server" NavigateUrl="javascript:window.close();" Text="Close" />
    </li>
</asp:Content>
