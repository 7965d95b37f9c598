<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeedbackPanel.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.FeedbackPanel" MasterPageFile="~/Review/GeneralPanel.Master" %>
<asp:Content ID="cntContent" ContentPlaceHolderID="cphContent" runat="server">
<asp:Label ID="lblErrorMessage" runat="server" CssClass="errorlabel" />
<asp:HiddenField ID="hdnConfirmDeleteText" runat="server" />
<asp:Panel ID="pnlRating" runat="server">
  <asp:Label ID="lblSelectYourCategoryFor" runat="server" />
  <asp:Label ID="lblParagraphTitle" runat="server" />
  <asp:GridView ID="grdRatingItem" runat="server" AutoGenerateColumns="false" OnDataBinding="grdRatingItem_DataBinding" OnRowDataBound="grdRatingItem_RowDataBound">
    <Columns>
      <asp:TemplateField><ItemTemplate>
        <asp:RadioButton ID="rbtRatingSelection" runat="server" GroupName="RatingSelection" />
        <asp:HiddenField ID="hdnRatingOptionName" runat="server" />
        <asp:Label ID="lblTitle" runat="server" /> <asp:Label ID="lblDescription" runat="server" />
      </ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:Panel ID="pnlRatingEdit" runat="server">
    <asp:Label ID="lblEditNote" runat="server" Text="Select a rating and click OK or Apply to save it." />
    <asp:Button ID="btnOKRatingSelection" runat="server" Text="OK" OnClick="btnOKRatingSelection_Click" />
    <asp:Button ID="btnCloseRatingSelection" runat="server" Text="Close" OnClick="btnCloseRatingSelection_Click" />
    <asp:Button ID="btnApplyRatingSelection" runat="server" Text="Apply" OnClick="btnApplyRatingSelection_Click" />
  </asp:Panel>
  <asp:Panel ID="pnlRatingDisplay" runat="server">
    <asp:Label ID="lblClearNote" runat="server" Text="To choose a different rating, click Clear to remove your current one." />
    <asp:Button ID="btnCloseRatingSelectionDup" runat="server" Text="Close" OnClick="btnCloseRatingSelection_Click" />
    <asp:Button ID="btnClearRatingSelection" runat="server" Text="Clear" OnClick="btnClearRatingSelection_Click" />
  </asp:Panel>
</asp:Panel>
<asp:Panel ID="pnlBullet" runat="server">
  <asp:Label ID="lblEnterABulletPoint" runat="server" />
  <asp:HiddenField ID="hdnWatermarkText" runat="server" />
  <asp:HiddenField ID="hdnBulletFeedbackId" runat="server" />
  <asp:TextBox ID="txtBulletFeedback" runat="server" TextMode="MultiLine" OnDataBinding="txtBulletFeedback_DataBinding" />
  <asp:Button ID="btnOKBulletFeedback" runat="server" Text="OK" OnClick="btnOKBulletFeedback_Click" />
  <asp:Button ID="btnCloseBulletFeedback" runat="server" Text="Close" OnClick="btnCloseBulletFeedback_Click" />
  <asp:Button ID="btnApplyBulletFeedback" runat="server" Text="Apply" OnClick="btnApplyBulletFeedback_Click" />
  <asp:Button ID="btnApplyChangeBulletFeedback" runat="server" Text="Apply" OnClick="btnApplyBulletFeedback_Click" />
  <asp:Button ID="btnCancelBulletFeedback" runat="server" Text="Cancel" OnClick="btnCancelBulletFeedback_Click" />
</asp:Panel>
<asp:Panel ID="pnlNotSupported" runat="server">
  <asp:Label ID="lblNotSupported" runat="server" />
</asp:Panel>
</asp:Content>
<asp:Content ID="cntInformation" ContentPlaceHolderID="cphInformation" runat="server">
<asp:Panel ID="pnlRatingReference" runat="server">
  <asp:Label ID="lblOtherSelection" runat="server" />
  <asp:Repeater ID="rptOtherSelection" runat="server" OnItemDataBound="rptOtherSelection_ItemDataBound" OnItemCommand="rptOtherSelection_ItemCommand">
    <HeaderTemplate><table></HeaderTemplate>
    <ItemTemplate><tr>
      <td id="tdColor" runat="server"></td>
      <td id="tdDetail" runat="server">
        <asp:Label ID="lblSubjectName" runat="server" /> <asp:Label ID="lblSelectedValue" runat="server" /> <asp:Label ID="lblCreateDate" runat="server" />
        <asp:Label ID="lblReconcileMessage" runat="server" />
      </td>
      <td id="tdAuthorAction" runat="server">
        <asp:LinkButton ID="lnkAcceptRatingSelection" runat="server" CommandName="AcceptRating" Text="Accept" />
        <asp:LinkButton ID="lnkRejectRatingSelection" runat="server" CommandName="IgnoreRating" Text="Ignore" />
        <asp:LinkButton ID="lnkReopenRatingSelection" runat="server" CommandName="ReopenRating" Text="Reopen" />
        <asp:LinkButton ID="lnkUndoIgnore" runat="server" CommandName="UndoIgnoreRating" Text="Undo ignore" />
      </td>
    </tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
  </asp:Repeater>
</asp:Panel>
<asp:Panel ID="pnlBulletReference" runat="server">
  <asp:Label ID="lblOtherBulletPoint" runat="server" />
  <asp:Repeater ID="rptOtherBulletPoint" runat="server" OnItemDataBound="rptOtherBulletPoint_ItemDataBound" OnItemCommand="rptOtherBulletPoint_ItemCommand">
    <ItemTemplate><div>
      <asp:Label ID="lblBulletPointTitle" runat="server" Text="{0}. {1}, {2}" />
      <asp:Label ID="lblBulletFeedbackText" runat="server" />
      <asp:Label ID="lblReconcileMessage" runat="server" />
      <asp:Label ID="lblErrorMessage" runat="server" CssClass="errorlabel" />
      <asp:ImageButton ID="imgLike" runat="server" OnCommand="imgLike_OnCommand" />
      <asp:ImageButton ID="imgDislike" runat="server" OnCommand="imgDislike_OnCommand" />
      <asp:Panel ID="pnlWhoHasLikedDisliked" runat="server">
        <asp:ImageButton ID="imgLike2" runat="server" OnCommand="imgLike_OnCommand" /> <asp:Literal ID="lblUserLike" runat="server" />
        <asp:ImageButton ID="imgDislike2" runat="server" OnCommand="imgDislike_OnCommand" /> <asp:Literal ID="lblUserDislike" runat="server" />
      </asp:Panel>
      <asp:Panel ID="pnlActionButton" runat="server">
        <asp:LinkButton ID="lnkReplyBulletFeedback" runat="server" Text="Reply" OnClientClick="document.getElementById('{0}').style.display=''; return false;" />
        <asp:Panel ID="pnlAuthorAction" runat="server">
          <asp:LinkButton ID="lnkAcceptBulletFeedback" runat="server" CommandName="AcceptBullet" Text="Accept" />
          <asp:LinkButton ID="lnkRejectBulletFeedback" runat="server" CommandName="RejectBullet" Text="Reject" />
          <asp:LinkButton ID="lnkReopenBulletFeedback" runat="server" CommandName="ReopenBullet" Text="Reopen" />
          <asp:ImageButton ID="lnkSequenceUpBulletFeedback" runat="server" CommandName="SequenceUpBullet" AlternateText="Up" />
          <asp:ImageButton ID="lnkSequenceDownBulletFeedback" runat="server" CommandName="SequenceDownBullet" AlternateText="Down" />
        </asp:Panel>
        <asp:LinkButton ID="lnkEditBulletFeedback" runat="server" CommandName="EditBullet" Text="Edit" />
        <asp:LinkButton ID="lnkReviseBulletFeedback" runat="server" CommandName="ReviseBullet" Text="Revise" />
        <asp:LinkButton ID="lnkWithdrawBulletFeedback" runat="server" CommandName="WithdrawBullet" Text="Withdraw" />
        <asp:LinkButton ID="lnkDeleteBulletFeedback" runat="server" CommandName="DeleteBullet" Text="Delete" />
      </asp:Panel>
      <asp:Panel ID="pnlReply" runat="server">
        <asp:TextBox ID="txtItemReply" runat="server" TextMode="MultiLine" />
        <asp:Button ID="btnApplyReply" runat="server" CommandName="ReplyBullet" Text="Reply" />
      </asp:Panel>
      <asp:Repeater ID="rptReplies" runat="server" OnItemDataBound="rptReplies_ItemDataBound" OnItemCommand="rptReplies_ItemCommand">
        <ItemTemplate><div>
          <asp:Label ID="lblReplyTitle" runat="server" Text="{0}, {1}" />
          <asp:Label ID="lblReplyText" runat="server" />
          <asp:Panel ID="pnlActionButton" runat="server">
            <asp:LinkButton ID="lnkReplyBulletFeedback" runat="server" Text="Reply" OnClientClick="document.getElementById('{0}').style.display=''; return false;" />
            <asp:LinkButton ID="lnkEditBulletFeedback" runat="server" Text="Edit" OnClientClick="var p=document.getElementById('{0}'); p.style.display=''; p.getElementsByTagName('input')[0].value='1'; return false;" />
            <asp:LinkButton ID="lnkDeleteBulletFeedback" runat="server" CommandName="DeleteReply" Text="Delete" />
          </asp:Panel>
          <asp:Panel ID="pnlReply" runat="server">
            <asp:HiddenField ID="hdnReplyIsEdit" runat="server" />
            <asp:TextBox ID="txtItemReply" runat="server" TextMode="MultiLine" />
            <asp:Button ID="btnApplyReply" runat="server" CommandName="ReplyReply" Text="Reply" />
          </asp:Panel>
          <asp:PlaceHolder ID="phrReplies" runat="server" />
        </div></ItemTemplate>
      </asp:Repeater>
    </div></ItemTemplate>
  </asp:Repeater>
</asp:Panel>
</asp:Content>
