<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Comment_MSWord.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.CommentSelectorMSWord" %>
<%@ Register TagPrefix="tara" TagName="DateTimeSelector" Src="~/CommonControls/DateTimeSelector.ascx" %>
<asp:Label ID="Label1" runat="server" Text="Word export options" />
<asp:RadioButton ID="rdo_TrackedChanges" runat="server" GroupName="WordMode" Text="Tracked changes" />
<asp:RadioButton ID="rdo_OpenAsTracked" runat="server" GroupName="TrackedMode" Text="Open changes as tracked" />
<asp:RadioButton ID="rdo_AcceptedAsTracked" runat="server" GroupName="TrackedMode" Text="Accepted changes as tracked" />
<asp:CheckBox ID="chk_AlwaysIncludeComments" runat="server" Text="Always include comments" />
<asp:CheckBox ID="chk_CleanComments" runat="server" Text="Change comment details" />
<asp:CheckBox ID="chk_CleanAuthor" runat="server" Text="Author" />
<asp:TextBox ID="txt_AuthorName" runat="server" />
<asp:Label ID="initialLabel" runat="server" Text="Initials" />
<asp:TextBox ID="txt_Initials" runat="server" />
<asp:CheckBox ID="chk_CleanDate" runat="server" Text="Date" />
<tara:DateTimeSelector ID="ctl_DateTimeSelector" runat="server" />
<asp:RadioButton ID="rdo_CommentsOnly" runat="server" GroupName="WordMode" Text="Comments only" />
<asp:CheckBox ID="chk_IncludeParagraphIds" runat="server" Text="Include paragraph ids" />
<asp:CheckBox ID="chk_CleanDocument" runat="server" Text="Clean document" />
<asp:CheckBox ID="chk_DebuggingOptions" runat="server" Text="Debugging options" />
<asp:Panel ID="pnl_DebuggingOptions" runat="server">
    <asp:RadioButton ID="rdo_DownloadXMLOnly" runat="server" GroupName="Debugging" Text="Download XML only" />
    <asp:RadioButton ID="rdo_ExcludeParagraphIds" runat="server" GroupName="Debugging" Text="Exclude paragraphs" />
    <asp:Label ID="ParagraphIDs" runat="server" Text="Paragraph ids: " />
    <asp:TextBox ID="txt_ExcludeParagraphIds" runat="server" />
    <asp:RegularExpressionValidator ID="RegEx_ExcludeParagraphIds" runat="server" ControlToValidate="txt_ExcludeParagraphIds" ValidationExpression="^\s*\d+(\s*,\s*\d+)*\s*$" ErrorMessage="Enter paragraph ids separated by commas." Display="Dynamic" />
</asp:Panel>
<script type="text/javascript">
function debuggingControls(option, prefix) {
    var el = function (id) { return document.getElementById(prefix + id); };
    var on = el('chk_DebuggingOptions').checked;
    el('pnl_DebuggingOptions').style.display = on ? 'inline' : 'none';
    if (on && option == 1) el('rdo_ExcludeParagraphIds').checked = true;
}
</script>
