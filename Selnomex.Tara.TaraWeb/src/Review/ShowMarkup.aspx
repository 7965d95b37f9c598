<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ShowMarkup.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ShowMarkup" %>
<%@ Register TagPrefix="tara" TagName="TabStripCtrl" Src="~/CommonControls/TabStripCtrl.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<tara:TabStripCtrl ID="tab_Action" runat="server" />
<asp:Literal ID="lit_DocumentName2" runat="server" />
<asp:HiddenField ID="txtRedirect" runat="server" />
<asp:Literal ID="lit_DocumentName" runat="server" />
<asp:Literal ID="lit_paragraphId" runat="server" />
<asp:HiddenField ID="txt_Tabbed" runat="server" />
<asp:LinkButton ID="lnk_Refresh" runat="server" Text="Refresh" OnClick="lnk_Refresh_Click" />
<asp:Panel ID="pnl_NewComment" runat="server" />
<asp:Panel ID="pnl_NewComment_Display" runat="server" />
<asp:Literal ID="lit_CommentTitle" runat="server" />
<asp:HyperLink ID="lnk_AttachFile" runat="server" Text="Attach file" />
<asp:Label ID="lbl_ErrMesgComment" runat="server" />
<asp:TextBox ID="txt_CommentText" runat="server" TextMode="MultiLine" />
<table><tr id="tr_paraHeader" runat="server"><td></td></tr></table>
<asp:Literal ID="lit_ChangeTitle" runat="server" />
<asp:Label ID="lbl_ErrMesgPara" runat="server" />
<div id="divTabletButtonLocation" runat="server"></div>
<li id="li_NewOk_Tablet" runat="server"></li>
<asp:LinkButton ID="lnk_NewOK_Tablet" runat="server" Text="OK" OnClick="lnk_NewOk_Click" />
<asp:LinkButton ID="lnk_NewCancel_Tablet" runat="server" Text="Cancel" OnClick="lnk_NewCancel_Click" />
<li id="li_NewApply_Tablet" runat="server"></li>
<asp:LinkButton ID="lnk_NewApply_Tablet" runat="server" Text="Apply" OnClick="lnk_NewApply_Click" />
<asp:LinkButton ID="lnk_NewApplyAccept_Tablet" runat="server" Text="Apply and accept" OnClick="lnk_NewApplyAccept_Click" />
<li id="li_Cancel_Tablet" runat="server"></li>
<asp:LinkButton ID="lnk_Cancel_Tablet" runat="server" Text="Cancel" OnClick="lnk_Cancel_Click" />
<asp:LinkButton ID="lnk_HideCommentFrame_Tablet" runat="server" Text="Hide comments" />
<asp:Panel ID="pnl_ShrinkButtons" runat="server" />
<asp:LinkButton ID="lnk_ShrinkEdit" runat="server" Text="Shrink edit area" OnClick="lnk_ShrinkEdit_Click" />
<asp:LinkButton ID="lnk_ExpandEdit" runat="server" Text="Expand edit area" OnClick="lnk_ExpandEdit_Click" />
<asp:Panel ID="pnl_ParaText" runat="server" />
<asp:Literal ID="lit_ParaText" runat="server" />
<asp:Panel ID="pnl_txt_ParaText" runat="server" />
<asp:TextBox ID="txt_ParaText" runat="server" TextMode="MultiLine" />
<asp:Panel ID="pnl_ExcelFormulaResult" runat="server" />
<asp:Literal ID="lit_ExcelFormulaResult" runat="server" />
<asp:PlaceHolder ID="pnl_CommentEdit" runat="server" />
<asp:PlaceHolder ID="pnl_NewComment_Edit" runat="server" />
<asp:PlaceHolder ID="pnl_CommentCategoryText" runat="server" />
<asp:DropDownList ID="cbo_commentCategoryText" runat="server" />
<div id="Tbl_Buttons" runat="server"></div>
<li id="li_NewOk" runat="server"></li>
<asp:LinkButton ID="lnk_NewOk" runat="server" Text="OK" OnClick="lnk_NewOk_Click" />
<asp:LinkButton ID="lnk_NewCancel" runat="server" Text="Cancel" OnClick="lnk_NewCancel_Click" />
<li id="li_NewApply" runat="server"></li>
<asp:LinkButton ID="lnk_NewApply" runat="server" Text="Apply" OnClick="lnk_NewApply_Click" />
<li id="li_NewApplyAccept" runat="server"></li>
<asp:LinkButton ID="lnk_NewApplyAccept" runat="server" Text="Apply and accept" OnClick="lnk_NewApplyAccept_Click" />
<li id="li_Cancel" runat="server"></li>
<asp:LinkButton ID="lnk_Cancel" runat="server" Text="Cancel" OnClick="lnk_Cancel_Click" />
<asp:LinkButton ID="lnk_HideCommentFrame" runat="server" Text="Hide comments" />
<span id="span_NavByComments" runat="server"></span>
<asp:LinkButton ID="lnk_PrevComment" runat="server" Text="Previous comment" OnClick="lnk_PrevComment_Click" />
<asp:Label ID="lbl_NavByDesc" runat="server" />
<asp:LinkButton ID="lnk_NextComment" runat="server" Text="Next comment" OnClick="lnk_NextComment_Click" />
<asp:LinkButton ID="lnk_AcceptCloseAll" runat="server" Text="Accept or close all" />
<asp:Literal ID="lit_OtherComments" runat="server" />
<asp:Label ID="lbl_QuickAccept" runat="server" Text="Quick accept:" />
<asp:DropDownList ID="cbo_QuickAccept" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cbo_QuickAccept_SelectedIndexChanged" />
<asp:CheckBox ID="chk_TrackChanges" runat="server" Text="Show track changes" AutoPostBack="true" OnCheckedChanged="chk_TrackChanges_CheckedChanged" />
<asp:Repeater ID="rep_Paragraphs" runat="server">
  <ItemTemplate>
    <asp:Repeater ID="rep_Threads" runat="server">
      <ItemTemplate>
        <div id="cmt_row" runat="server">
          <asp:Label ID="lblCommentData" runat="server" />
          <asp:Panel ID="pnl_Attachment" runat="server"><a href="../Review/LoadAttachment.aspx?documentid=<%# Eval("AttachDocumentId") %>&amp;reviewid=<%# Eval("ReviewId") %>"><%# Eval("AttachFileName") %></a></asp:Panel>
          <asp:Panel ID="pnl_OfflineClient" runat="server" />
          <asp:Panel ID="pnl_ProposedEditDelete" runat="server">
            <asp:LinkButton ID="lnk_Accept" runat="server" CommandName="Accept" CommandArgument='<%# Eval("ObjectId") %>' Text="Accept" />
            <asp:LinkButton ID="lnk_Reject" runat="server" CommandName="Reject" CommandArgument='<%# Eval("ObjectId") %>' Text="Reject" />
            <asp:LinkButton ID="lnk_Merge" runat="server" CommandName="Merge" CommandArgument='<%# Eval("ObjectId") %>' Text="Merge" />
            <asp:LinkButton ID="lnk_Withdraw" runat="server" CommandName="Withdraw" CommandArgument='<%# Eval("ObjectId") %>' Text="Withdraw" />
            <asp:LinkButton ID="lnk_Revise" runat="server" CommandName="Revise" CommandArgument='<%# Eval("ObjectId") %>' Text="Revise" />
            <asp:LinkButton ID="lnk_ReOpen" runat="server" CommandName="ReOpen" CommandArgument='<%# Eval("ObjectId") %>' Text="Reopen" />
            <asp:LinkButton ID="lnk_Edit" runat="server" CommandName="Edit" CommandArgument='<%# Eval("ObjectId") %>' Text="Edit" />
            <asp:LinkButton ID="lnk_Delete" runat="server" CommandName="Delete" CommandArgument='<%# Eval("ObjectId") %>' Text="Delete" />
            <asp:LinkButton ID="lnk_NoReply" runat="server" CommandName="Reply" Text="Reply" />
          </asp:Panel>
          <div id="cmt_Reconcile" runat="server"><asp:PlaceHolder ID="plc_Reconcile" runat="server" /></div>
        </div>
        <asp:Repeater ID="rep_Comments" runat="server">
          <ItemTemplate>
            <div id="disComment" runat="server">
              <asp:Panel ID="pnl_CommentText" runat="server"><%# Eval("SubjectFullName") %> <%# Eval("CreateDate") %></asp:Panel>
              <asp:PlaceHolder ID="pnl_CommentEditList" runat="server" />
              <asp:Panel ID="pnl_CommentEditDelete" runat="server">
                <asp:LinkButton ID="lnk_Reply" runat="server" CommandName="Reply" CommandArgument='<%# Eval("ObjectId") %>' Text="Reply" />
                <asp:LinkButton ID="lnk_Edit" runat="server" CommandName="Edit" CommandArgument='<%# Eval("ObjectId") %>' Text="Edit" />
                <asp:LinkButton ID="lnk_Delete" runat="server" CommandName="Delete" CommandArgument='<%# Eval("ObjectId") %>' Text="Delete" />
              </asp:Panel>
              <div id="cmt_Reply" runat="server"><asp:PlaceHolder ID="plc_Reply" runat="server" /></div>
            </div>
          </ItemTemplate>
        </asp:Repeater>
        <hr id="breaker" runat="server" />
      </ItemTemplate>
    </asp:Repeater>
  </ItemTemplate>
</asp:Repeater>
<asp:TextBox ID="txt_Paragraph_Original" runat="server" />
</form>
</body>
</html>
