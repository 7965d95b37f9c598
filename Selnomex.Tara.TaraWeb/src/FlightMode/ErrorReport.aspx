<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ErrorReport.aspx.cs" Inherits="Selnomex.SelleTra.FlightMode.ErrorReport" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <input type="hidden" id="hdnInstanceId" runat="server" />
    <input type="hidden" id="hdnSubjectId" runat="server" />
    <input type="hidden" id="hdnSubjectName" runat="server" />
    <input type="hidden" id="hdnClearCache" runat="server" />
    <input type="hidden" id="hdnErrorReportForReview" runat="server" />
    <input type="hidden" id="hdnErrorReportForDocument" runat="server" />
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
    <input type="hidden" id="hdnEnter" runat="server" />
    <input type="hidden" id="hdnReviewTitle" runat="server" />
    <input type="hidden" id="hdnDocumentName" runat="server" />
    <input type="hidden" id="hdnCurrentlyNotOnline" runat="server" />
    <asp:Label ID="lblClearAllCache" runat="server" />
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="lblNoError" runat="server" />
    <asp:Literal ID="lit_h1_Download" runat="server" />
    <asp:Label ID="headerDownloadInstruction" runat="server" />
    <asp:Label ID="lblDownloadInstruction" runat="server" />
    <asp:Literal ID="lit_h1_Upload" runat="server" />
    <asp:Label ID="lblInstruction" runat="server" />
</form>
</body>
</html>
