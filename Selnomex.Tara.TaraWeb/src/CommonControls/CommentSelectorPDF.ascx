<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CommentSelectorPDF.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.CommentSelectorPDF" %>
<%@ Register TagPrefix="tara" TagName="DateTimeSelector" Src="~/CommonControls/DateTimeSelector.ascx" %>
<asp:Label ID="Label1" runat="server" Text="PDF export options" />
<asp:Panel ID="pnl_CommentsStyle" runat="server">
    <asp:RadioButton ID="rdo_TaraStyle" runat="server" GroupName="CommentsStyle" Text="Comments as in the review" />
    <asp:RadioButton ID="rdo_AcrobatStyle" runat="server" GroupName="CommentsStyle" Text="Comments as Acrobat notes" />
</asp:Panel>
<asp:CheckBox ID="chk_CleanComments" runat="server" Text="Change comment details" />
<asp:CheckBox ID="chk_CleanAuthor" runat="server" Text="Author" />
<asp:TextBox ID="txt_AuthorName" runat="server" />
<asp:CheckBox ID="chk_CleanDate" runat="server" Text="Date" />
<tara:DateTimeSelector ID="ctl_DateTimeSelector" runat="server" />
<asp:CheckBox ID="chk_ExportRedactionAsNotBurnt" runat="server" Text="Export redactions as annotations, not burnt in" />
