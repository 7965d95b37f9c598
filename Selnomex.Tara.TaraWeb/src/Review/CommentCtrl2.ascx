<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CommentCtrl.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.CommentCtrl" %>
<table>
<tr><td><asp:Literal ID="lit_Title" runat="server" /></td></tr>
<tr id="tr_attachment" runat="server"><td>
  <asp:HyperLink ID="lnk_AttachFile2" runat="server" Text="Attach file" />
  <asp:Panel ID="pnl_Attachment" runat="server">
    <asp:HyperLink ID="fileLink" runat="server" />
    <asp:LinkButton ID="lnk_DeleteAttachment" runat="server" Text="Delete attachment" OnClick="lnk_DeleteAttachment_Click" />
  </asp:Panel>
  <asp:FileUpload ID="fil_UploadAttachment2" runat="server" />
</td></tr>
<tr><td><asp:Label ID="lbl_ErrMesgComment2" runat="server" CssClass="errorlabel" /></td></tr>
<tr id="tr_reason" runat="server"><td><asp:DropDownList ID="cbo_Reason" runat="server" /></td></tr>
<tr><td><asp:TextBox ID="txt_CommentText" runat="server" TextMode="MultiLine" Rows="5" /></td></tr>
<tr id="tr_comment" runat="server"><td>
  <asp:Literal ID="lit_ChangeTitle" runat="server" />
  <asp:Label ID="lbl_ErrMesgPara2" runat="server" CssClass="errorlabel" />
  <asp:Panel ID="pnl_ShrinkButtons" runat="server">
    <asp:LinkButton ID="lnk_ShrinkEdit" runat="server" Text="Shrink edit area" OnClick="lnk_ShrinkEdit_Click" />
    <asp:LinkButton ID="lnk_ExpandEdit" runat="server" Text="Expand edit area" OnClick="lnk_ExpandEdit_Click" />
  </asp:Panel>
</td></tr>
</table>
<asp:Panel ID="pnl_ParagraphText" runat="server">
  <asp:TextBox ID="txt_ParagraphText" runat="server" TextMode="MultiLine" Rows="8" />
</asp:Panel>
<asp:PlaceHolder ID="plc_commentWindowEdit" runat="server" />
<asp:PlaceHolder ID="pnl_CommentCategory" runat="server">
  <asp:DropDownList ID="cbo_commentCategoryText" runat="server" />
</asp:PlaceHolder>
<div id="pnl_Accept" runat="server">
  <asp:LinkButton ID="lnk_Accept" runat="server" Text="Save and accept" OnClick="lnk_Accept_Click" />
</div>
<asp:LinkButton ID="lnk_Ok" runat="server" OnClick="lnk_Ok_Click" />
<asp:LinkButton ID="lnk_Cancel" runat="server" Text="Cancel" OnClick="lnk_Cancel_Click" />
<asp:TextBox ID="txt_ParaHidden" runat="server" style="display:none" />
<asp:HiddenField ID="txt_CommentTextOriginal" runat="server" />
<asp:HiddenField ID="txt_ParagraphTextOriginal" runat="server" />
<asp:HiddenField ID="txt_CategoryTextOriginal" runat="server" />
