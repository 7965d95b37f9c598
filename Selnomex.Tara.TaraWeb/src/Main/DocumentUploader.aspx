<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DocumentUploader.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.DocumentUploader" %>
<%@ Register TagPrefix="uc" TagName="SystemIsBusy" Src="~/SystemIsBusy.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:Literal ID="wizardModeHeader" runat="server" />
    <asp:Literal ID="editModeHeader" runat="server" />
    <asp:Literal ID="errorAddDocuments_Template" runat="server" />
    <asp:Literal ID="errorAddDocuments" runat="server" />
    <asp:Literal ID="errorFileSizeLimit" runat="server" />
    <asp:Literal ID="errorProcessing" runat="server" />
    <asp:Literal ID="errorFileFormat" runat="server" />
    <asp:Label ID="lblTitle" runat="server" />
    <asp:Literal ID="documentTitle" runat="server" />
    <asp:Literal ID="documentType" runat="server" />
    <asp:Literal ID="documentStatus" runat="server" />
    <asp:Literal ID="noDocuments" runat="server" />
    <asp:Label ID="litSysconUpload" runat="server" />
    <asp:Literal ID="advancedOptions" runat="server" />
    <asp:Literal ID="uploadLocal" runat="server" />
    <asp:Literal ID="lit_sysconuploaderror" runat="server" />
    <input type="checkbox" id="chkAdvancedDocumentPreparation" runat="server" />
    <asp:Literal ID="advancedDocPreparation" runat="server" />
    <asp:Literal ID="advancedDocPreparationDesc" runat="server" />
    <asp:Literal ID="advancedPlainText" runat="server" />
    <asp:Literal ID="advancedPlainTextDesc" runat="server" />
    <asp:Literal ID="uploadAsReferenceDocument" runat="server" />
    <asp:Literal ID="uploadAsReferenceDocumentDesc" runat="server" />
    <asp:Literal ID="openSpaceRestrictWordEditingToTrackChanges" runat="server" />
    <asp:Literal ID="openSpaceRestrictWordEditingToTrackChangesDesc" runat="server" />
    <asp:Literal ID="openSpaceRestrictWordFormatting" runat="server" />
    <asp:Literal ID="openSpaceRestrictWordFormattingDesc" runat="server" />
    <asp:HiddenField ID="hdnReviewId" runat="server" />
    <asp:HiddenField ID="hdnMaximumFileSizeLimit" runat="server" />
    <asp:HiddenField ID="hdnSysconUploadEnabled" runat="server" />
    <asp:HiddenField ID="hdnLocalUploadEnabled" runat="server" />
    <asp:HiddenField ID="hdnDocumentTypeReview" runat="server" />
    <asp:HiddenField ID="hdnDocumentTypeReference" runat="server" />
    <asp:HiddenField ID="hdnDocumentTypeFeedback" runat="server" />
    <asp:HiddenField ID="hdnStatusPending" runat="server" />
    <asp:HiddenField ID="hdnStatusUploading" runat="server" />
    <asp:HiddenField ID="hdnStatusUploaded" runat="server" />
    <asp:HiddenField ID="hdnStatusExtracting" runat="server" />
    <asp:HiddenField ID="hdnStatusQueueing" runat="server" />
    <asp:HiddenField ID="hdnStatusPreparing" runat="server" />
    <asp:HiddenField ID="hdnStatusCompleted" runat="server" />
    <asp:HiddenField ID="hdnStatusFailedLimit" runat="server" />
    <asp:HiddenField ID="hdnStatusFailedOther" runat="server" />
    <asp:HiddenField ID="hdnStatusFailed" runat="server" />
    <asp:HiddenField ID="hdnStatusFailedTimeout" runat="server" />
    <asp:HiddenField ID="hdnStatusFailedValidatedFileName" runat="server" />
    <asp:HiddenField ID="hdnDeleteFileMessage" runat="server" />
    <asp:HiddenField ID="hdnCancelUploadMessage" runat="server" />
    <asp:HiddenField ID="hdnPreviousButtonActiveTooltip" runat="server" />
    <asp:HiddenField ID="hdnPreviousButtonDisabledTooltip" runat="server" />
    <asp:HiddenField ID="hdnNextButtonActiveTooltip" runat="server" />
    <asp:HiddenField ID="hdnNextButtonDisabledTooltip" runat="server" />
    <asp:HiddenField ID="hdnOKButtonActiveTooltip" runat="server" />
    <asp:HiddenField ID="hdnOKButtonDisabledTooltip" runat="server" />
    <asp:HiddenField ID="hdnDragAndDropSort" runat="server" />
    <asp:HiddenField ID="hdnCannotUploadDocument" runat="server" />
    <asp:HiddenField ID="hdnDefaultMessage" runat="server" />
    <asp:HiddenField ID="hdnDisconnectedMessage" runat="server" />
    <asp:HiddenField ID="hdnEmptyDocument" runat="server" />
    <asp:HiddenField ID="hdnUnexpectedErrorMessage" runat="server" />
    <asp:Literal ID="ButtonPrevious" runat="server" />
    <asp:Literal ID="ButtonNext" runat="server" />
    <asp:Literal ID="ButtonOk" runat="server" />
    <uc:SystemIsBusy ID="ctl_SystemIsBusy" runat="server" />
</form>
</body>
</html>
