<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EnterOfflineReview.aspx.cs" Inherits="Selnomex.SelleTra.FlightMode.EnterOfflineReview" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lblLoadingMessage" runat="server" />
    <input type="hidden" id="hdnInstanceId" runat="server" />
    <input type="hidden" id="hdnReviewId" runat="server" />
    <input type="hidden" id="hdnSubjectId" runat="server" />
    <input type="hidden" id="hdnDocumentId" runat="server" />
    <input type="hidden" id="hdnHighlightParagraphColor" runat="server" />
    <input type="hidden" id="hdnMsgBlankCategory" runat="server" />
    <input type="hidden" id="hdnCannotMakeBlankComment" runat="server" />
    <input type="hidden" id="hdnCannotMakeNoChangesForProposedChange" runat="server" />
    <input type="hidden" id="hdnMsgInvalidTextInput" runat="server" />
    <input type="hidden" id="hdnMsgParagraphId" runat="server" />
    <input type="hidden" id="hdnMsgGeneralComment" runat="server" />
    <input type="hidden" id="hdnMsgCommentHeader" runat="server" />
    <input type="hidden" id="hdnMsgEnterAnOptionalComment" runat="server" />
    <input type="hidden" id="hdnMsgEnterAnOptionalProposeChange" runat="server" />
    <input type="hidden" id="hdnMsgCategory" runat="server" />
    <input type="hidden" id="hdnMsgDelete" runat="server" />
    <input type="hidden" id="hdnMsgEdit" runat="server" />
    <input type="hidden" id="hdnMsgBy" runat="server" />
    <input type="hidden" id="hdnMsgOn" runat="server" />
    <input type="hidden" id="hdnMsgDeleteCommentConfirmation" runat="server" />
    <input type="hidden" id="hdnMsgLeaveReviewConfirmation" runat="server" />
    <input type="hidden" id="hdnMsgEditTextOfComment" runat="server" />
    <input type="hidden" id="hdnMsgEditTextOfParagraph" runat="server" />
    <input type="hidden" id="hdnMsgParagraphText" runat="server" />
    <input type="hidden" id="hdnMsgNoParagraphTextAvailable" runat="server" />
    <input type="hidden" id="hdnMsgComment" runat="server" />
    <input type="hidden" id="hdnMsgProposedChange" runat="server" />
    <span id="lblOpenToolbox" runat="server"></span>
    <button type="button" id="btn_LeaveReview" runat="server"></button>
    <button type="button" id="btn_GeneralComment" runat="server"></button>
    <button type="button" id="btn_ReconReport" runat="server"></button>
    <button type="button" id="btn_OfflineReport" runat="server"></button>
    <button type="button" id="btn_Refresh" runat="server"></button>
    <asp:Label ID="lblDocumentType" runat="server" />
    <div id="document-screen-scrollable"><asp:Literal ID="litPageContent" runat="server" /></div>
    <asp:Literal ID="litHtmlContent" runat="server" />
    <asp:Literal ID="litReviewDetailsContent" runat="server" />
    <asp:Label ID="lblComments" runat="server" />
    <asp:Label ID="lblCommentEmptyError" runat="server" />
    <asp:Label ID="lblProposedChangesNoChangesError" runat="server" />
    <asp:Label ID="lblNoPermissionMsg" runat="server" />
    <asp:Label ID="lblCategory" runat="server" Text="Category:" />
    <asp:DropDownList ID="cbo_commentCategoryText" runat="server" />
    <asp:LinkButton ID="btnOk" runat="server" Text="OK" />
    <asp:LinkButton ID="btnClose" runat="server" Text="Close" />
    <asp:LinkButton ID="btnApply" runat="server" Text="Apply" />
    <asp:LinkButton ID="btnOkEdit" runat="server" Text="OK" />
    <asp:LinkButton ID="btnCancelEdit" runat="server" Text="Cancel" />
    <asp:Label ID="lblMyCommentTitle" runat="server" />
    <asp:Label ID="lblOtherCommentTitle" runat="server" />
    <asp:Label ID="lblFinishReview" runat="server" />
    <asp:Label ID="lblUpdateYourParticipantStatus" runat="server" />
    <asp:Label ID="lblSelectAValueForStatus" runat="server" />
    <asp:Label ID="lblNotStarted" runat="server" />
    <asp:Label ID="lblInProgress" runat="server" />
    <asp:Label ID="lblCompleted" runat="server" />
    <asp:Label ID="lblOffline" runat="server" />
    <div id="divSummaryComment" runat="server"><asp:Label ID="lblEnterAnOptionalSummary" runat="server" /></div>
    <div id="divWatchSetting" runat="server"><asp:Label ID="lblSendMeAnEmail" runat="server" /> <asp:Label ID="lblAnyParagraph" runat="server" /> <asp:Label ID="lblParagraphsWhereICommented" runat="server" /> <asp:Label ID="lblDontSendEmail" runat="server" /></div>
    <asp:LinkButton ID="btnStatusOk" runat="server" Text="OK" />
</form>
</body>
</html>
