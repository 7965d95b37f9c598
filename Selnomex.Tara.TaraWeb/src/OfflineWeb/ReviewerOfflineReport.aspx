<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReviewerOfflineReport.aspx.cs" Inherits="Selnomex.SelleTra.OfflineWeb.ReviewerOfflineReport" %>
<!DOCTYPE html>
<html manifest="DynamicCacheManifest.aspx">
<head runat="server"><title id="title" runat="server"></title></head>
<body>
<form id="form1" runat="server">
    <input type="hidden" id="hdnInstanceId" runat="server" />
    <input type="hidden" id="hdnSubjectId" runat="server" />
    <input type="hidden" id="hdnReviewId" runat="server" />
    <input type="hidden" id="hdnSubjectName" runat="server" />
    <input type="hidden" id="hdnCompleted" runat="server" />
    <input type="hidden" id="hdnInProgress" runat="server" />
    <input type="hidden" id="hdnNotStarted" runat="server" />
    <input type="hidden" id="hdnOffline" runat="server" />
    <input type="hidden" id="hdnGeneralComment" runat="server" />
    <input type="hidden" id="hdnProposedChangeBy" runat="server" />
    <input type="hidden" id="hdnCommentBy" runat="server" />
    <input type="hidden" id="hdnOnDate" runat="server" />
    <input type="hidden" id="hdnCategory" runat="server" />
    <input type="hidden" id="hdnCommentStatus" runat="server" />
    <input type="hidden" id="hdnCommentText" runat="server" />
    <input type="hidden" id="hdnCommentType" runat="server" />
    <input type="hidden" id="hdnOriginalText" runat="server" />
    <input type="hidden" id="hdnParagraph" runat="server" />
    <input type="hidden" id="hdnNoCommentToShow" runat="server" />
    <input type="hidden" id="hdnOfflineReportForReview" runat="server" />
    <input type="hidden" id="hdnReportGeneratedOn" runat="server" />
    <input type="hidden" id="hdnSummary" runat="server" />
    <input type="hidden" id="hdnStatus" runat="server" />
    <input type="hidden" id="hdnComments" runat="server" />
    <input type="hidden" id="hdnType" runat="server" />
    <input type="hidden" id="hdnBullet" runat="server" />
    <input type="hidden" id="hdnProposedChange" runat="server" />
    <input type="hidden" id="hdnComment" runat="server" />
    <input type="hidden" id="hdnRating" runat="server" />
    <input type="hidden" id="hdnAccepted" runat="server" />
    <input type="hidden" id="hdnClosed" runat="server" />
    <input type="hidden" id="hdnOpen" runat="server" />
    <input type="hidden" id="hdnWithdrawn" runat="server" />
    <asp:LinkButton ID="btnClose" runat="server" Text="Close" />
</form>
</body>
</html>
