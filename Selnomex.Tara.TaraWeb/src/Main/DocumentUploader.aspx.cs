/*
 * Serves the document upload step of a review. On load it confirms that the current user owns the
 * review named by the reviewid query value. It then reads workgroup configuration and the user's
 * system connector to decide whether local and syscon uploads are offered. External references
 * left in session by an earlier step are uploaded next, before the review and its documents are
 * read into models. The results go into protected strings, JSON and hidden fields that the page
 * markup and client script read, and the upload info DTO is filled from the review's flow last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using log4net;
using Newtonsoft.Json;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.ReviewFlows;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.Code.Models.DocumentUpload;
using Selnomex.Tara.Common;
using ReviewDTO = Selnomex.Tara.BSInterface.DTOs.ReviewDTO;

namespace Selnomex.Tara.TaraWeb.Main
{
  public class DocumentUploader : TaraPage
  {
    /// <summary>
    ///   This variable is made available for aspx inline code
    /// </summary>
    protected string ReviewStatus = string.Empty;

    /// <summary>
    /// Review flow key of the review, copied from the review model during page load; the same key
    /// selects the flow object that fills the upload info DTO.
    /// </summary>
    protected string ReviewFlow = string.Empty;
    protected string DefaultDocType = string.Empty;
    /// <summary>
    /// JSON array of the review's document models, built by GetDocuments after the per-document
    /// type-change rule is applied.
    /// </summary>
    protected string Documents = string.Empty;
    /// <summary>
    /// JSON array of anonymous objects, one per server file format, giving extension, name,
    /// advanced-preparation support and feedback support.
    /// </summary>
    protected string FileFormatLists = string.Empty;
    /// <summary>
    /// Filled by SetDocumentUploadInfoDto at the end of page load; before that it holds only
    /// default values.
    /// </summary>
    protected DocumentUploadInfoDTO DocumentUploadInfoDto = new DocumentUploadInfoDTO();
    private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    private int _reviewId;
    protected bool IsPhaseReview;
    protected bool IsSubReview;
    protected bool IsTemplate;
    protected bool AllowFeedbackDocument;
    protected Selnomex.Tara.BSInterface.DTOs.SystemConnectorDTO UserSyscon;
    /// <summary>
    /// Both upload flags start false and are set from the workgroup LocalFileUpload setting;
    /// RenderSysconWell can later clear the syscon flag.
    /// </summary>
    protected bool DisplayLocalFileUpload = false;
    protected bool DisplaySysconFileUpload = false;
    protected Selnomex.Tara.TaraWeb.Code.WizardMode.Mode Mode;
    protected Literal wizardModeHeader;
    protected Literal editModeHeader;
    protected Literal errorAddDocuments_Template;
    protected Literal errorAddDocuments;
    protected Literal errorFileSizeLimit;
    protected Literal errorProcessing;
    protected Literal errorFileFormat;
    protected Label lblTitle;
    protected Literal documentTitle;
    protected Literal documentType;
    protected Literal documentStatus;
    protected Literal noDocuments;
    protected Label litSysconUpload;
    protected Literal advancedOptions;
    protected Literal uploadLocal;
    protected Literal lit_sysconuploaderror;
    protected System.Web.UI.HtmlControls.HtmlInputCheckBox chkAdvancedDocumentPreparation;
    protected Literal advancedDocPreparation;
    protected Literal advancedDocPreparationDesc;
    protected Literal advancedPlainText;
    protected Literal advancedPlainTextDesc;
    protected Literal uploadAsReferenceDocument;
    protected Literal uploadAsReferenceDocumentDesc;
    protected Literal openSpaceRestrictWordEditingToTrackChanges;
    protected Literal openSpaceRestrictWordEditingToTrackChangesDesc;
    protected Literal openSpaceRestrictWordFormatting;
    protected Literal openSpaceRestrictWordFormattingDesc;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected HiddenField hdnReviewId;
    protected HiddenField hdnMaximumFileSizeLimit;
    protected HiddenField hdnSysconUploadEnabled;
    protected HiddenField hdnLocalUploadEnabled;
    protected HiddenField hdnDocumentTypeReview;
    protected HiddenField hdnDocumentTypeReference;
    protected HiddenField hdnDocumentTypeFeedback;
    protected HiddenField hdnStatusPending;
    protected HiddenField hdnStatusUploading;
    protected HiddenField hdnStatusUploaded;
    protected HiddenField hdnStatusExtracting;
    protected HiddenField hdnStatusQueueing;
    protected HiddenField hdnStatusPreparing;
    protected HiddenField hdnStatusCompleted;
    protected HiddenField hdnStatusFailedLimit;
    protected HiddenField hdnStatusFailedOther;
    protected HiddenField hdnStatusFailed;
    protected HiddenField hdnStatusFailedTimeout;
    protected HiddenField hdnStatusFailedValidatedFileName;
    protected HiddenField hdnDeleteFileMessage;
    protected HiddenField hdnCancelUploadMessage;
    protected HiddenField hdnPreviousButtonActiveTooltip;
    protected HiddenField hdnPreviousButtonDisabledTooltip;
    protected HiddenField hdnNextButtonActiveTooltip;
    protected HiddenField hdnNextButtonDisabledTooltip;
    protected HiddenField hdnOKButtonActiveTooltip;
    protected HiddenField hdnOKButtonDisabledTooltip;
    protected HiddenField hdnDragAndDropSort;
    protected HiddenField hdnCannotUploadDocument;
    protected HiddenField hdnDefaultMessage;
    protected HiddenField hdnDisconnectedMessage;
    protected HiddenField hdnEmptyDocument;
    protected HiddenField hdnUnexpectedErrorMessage;
    protected Literal ButtonPrevious;
    protected Literal ButtonNext;
    protected Literal ButtonOk;
    protected Selnomex.Tara.TaraWeb.CommonControls.SystemIsBusy ctl_SystemIsBusy;

    protected override void PageLoadEvent(object sender, EventArgs e)
    {
      DisallowOEM();
      // Mode comes from the mode request value, with WIZARD passed as the default; RenderTitles
      // uses it to pick the header.
      this.Mode = Selnomex.Tara.TaraWeb.Code.WizardMode.Parse(Request["mode"], Selnomex.Tara.TaraWeb.Code.WizardMode.Mode.WIZARD);

      // A missing reviewid becomes an empty string, which Convert.ToInt32 rejects with a
      // FormatException, so the page fails before any service call.
      hdnReviewId.Value = Request.QueryString["reviewid"] ?? string.Empty;
      this._reviewId = Convert.ToInt32(hdnReviewId.Value);

      // Only the review's owner may use the page; anyone else gets a NoPermission user exception
      // whose second message ends with their subject id.
      if (!this._bsMgr.Authorization.IsReviewOwner(this._loginContext, this._reviewId, this._loginContext.SubjectId))
      {
        throw new TaraUserException(TaraUserExceptionCode.NoPermission, Resources.NewReview2.ExMsg1, Resources.NewReview2.ExMsg2 + this._loginContext.SubjectId);
      }

      // Accepted values are "local", "syscon" and "both"; any other value, including null, leaves
      // both upload kinds off. Example: "syscon" gives local false and syscon true.
      string localFileUploadValue = this._bsMgr.Configs.GetConfiguration(this._loginContext, Configs.ObjectType.WORKGROUP, this._loginContext.WorkgroupDTO.ObjectId, "LocalFileUpload").StringParam1;
      this.UserSyscon = this._bsMgr.SystemConnector.GetSystemConnectorDTO(_loginContext.SubjectExtSourceDTO.ExtSource);
      this.DisplayLocalFileUpload = localFileUploadValue == "local" || localFileUploadValue == "both";
      this.DisplaySysconFileUpload = localFileUploadValue == "syscon" || localFileUploadValue == "both";

      // The request-length limit is treated as bytes and sent to the client in megabytes with
      // invariant formatting, so 4194304 becomes "4".
      hdnMaximumFileSizeLimit.Value = ConvertBytesToMegaBytes(_appMgr.getMaxRequestLength()).ToString(CultureInfo.InvariantCulture);

      // The checkbox is only ever set to checked here; when the setting is not permitted its state
      // is left as the markup or postback has it. It must be set before UploadAttachedExtrefs,
      // which reads it.
      bool useAdvancedWordPrep = this._bsMgr.Configs.IsPermittedByConfiguration(this._loginContext, Configs.ObjectType.WORKGROUP, this._loginContext.WorkgroupDTO.ObjectId, "UseAdvancedWordPrep");
      if (useAdvancedWordPrep)
      {
        this.chkAdvancedDocumentPreparation.Checked = true;
      }
      
      // Runs after the upload flags are known, because it refuses syscon references when syscon
      // upload is off, and before the document list is read, so the list reflects whatever that
      // upload stored.
      this.UploadAttachedExtrefs();
      var documentUploaderReviewModel = CreateDocumentUploaderReviewModel();
      var documentUploaderDocumentModels = CreateDocumentUploaderDocumentModel();

      this.RenderTitles(documentUploaderReviewModel.Title, documentUploaderReviewModel.IsTemplate);

      // Needs UserSyscon and the config flags set above; it may switch syscon upload off and then
      // publishes both flags to hidden fields.
      RenderSysconWell();

      this.ReviewStatus = documentUploaderReviewModel.Status;
      this.IsPhaseReview = documentUploaderReviewModel.IsPhaseReview;
      this.IsSubReview = documentUploaderReviewModel.IsSubReview;
      this.IsTemplate = documentUploaderReviewModel.IsTemplate;
      this.ReviewFlow = documentUploaderReviewModel.ReviewFlow;
      this.AllowFeedbackDocument = documentUploaderReviewModel.AllowFeedbackDocument;
      this.DefaultDocType = documentUploaderReviewModel.DefaultDocType;
      this.Documents = JsonConvert.SerializeObject(documentUploaderDocumentModels);
      this.FileFormatLists = this.CreateFileFormatModel();
      
      // Last step, since it needs the review model built above.
      SetDocumentUploadInfoDto(documentUploaderReviewModel);
    }

    /// <summary>
    /// Uploads external document references left in session under _newreviewextref; returns at once
    /// when that entry is null or empty.
    /// </summary>
    private void UploadAttachedExtrefs()
    {
      List<string> extrefs = (List<string>)Session["_newreviewextref"];
      if (extrefs == null || extrefs.Count <= 0)
      {
        return;
      }

      // The session entry is removed before throwing so the next load does not fail on the same
      // references.
      if (!this.DisplaySysconFileUpload)
      {
        Log.Warn("Documents were added into this review but system policy denied the upload of syscon documents");
        Session.Remove("_newreviewextref");

        string message = "Documents were added into this review but system policy denied the upload of syscon documents";
        throw new TaraUserException(TaraUserExceptionCode.ExtrefNotAllowed, message, message);
      }

      // Each reference gets a freshly generated Guid, so duplicate references become separate
      // entries.
      ExternalDocument[] extDocs = (extrefs).Select(docExtRef => new ExternalDocument
                             {
                               ExtRef = docExtRef,
                               Guid = Guid.NewGuid().ToString()
                             }).ToArray();


      // For the connector named Sharepoint2013 the upload is handed to a popup page for this
      // review instead of the server-side call, and the session entry is not removed on this
      // branch.
      if (string.Compare(this._bsMgr.SystemConnector.GetSystemConnectorDTO(this._loginContext.SubjectExtSourceDTO.ExtSource).ConnectorName, "Sharepoint2013", true, CultureInfo.InvariantCulture) == 0)
      {
        this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "openPopup", "openPopup('../Sharepoint2013SystemConnectorWeb/Upload.aspx?reviewId=" + this._reviewId + "')", true);
      }
      else
      {
        // Uploads all references in one call with the advanced-preparation choice and keeps only
        // results that report failure; the session entry is cleared after the call returns.
        var failedUploadedDocuments = DocumentUploadController.UploadSysconDocumentsInternal(extDocs, this._reviewId, UserContext.GetInstance(), this.chkAdvancedDocumentPreparation.Checked).Where(t => !t.IsSuccess);
        Session.Remove("_newreviewextref");
        StringBuilder resultMessage = new StringBuilder();
        foreach (DocumentUploadModel model in failedUploadedDocuments)
        {
          // Each error text is HTML-encoded and wrapped in its own paragraph with the
          // sysconerrorline class.
          resultMessage.Append("<p class='sysconerrorline'>").Append(HttpUtility.HtmlEncode(model.ErrorMsg)).Append("</p>");
        }

        // The client error display is registered only when at least one upload failed.
        if(resultMessage.Length != 0)
        {
          this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "sysconuploadfailed", "$(document).ready(function () { SelleTra.DocumentUploader.Ajax.DisplaySysconErrorMessage(\"" + resultMessage + "\")});", true);
        }
      }
    }

    /// <summary>
    /// Decides whether the syscon picker is shown, wires its click handler and sets its caption,
    /// then writes both upload flags to hidden fields as "True" or "False".
    /// </summary>
    private void RenderSysconWell()
    {
      // Syscon upload needs a connector with external content plus the workgroup policy; a
      // Sharepoint2013 connector also needs CurrentWebUrl in session.
      if(this.UserSyscon.HasExternalContent && this.DisplaySysconFileUpload)
      {
        if(string.Compare(this.UserSyscon.ConnectorName, "Sharepoint2013", true, CultureInfo.InvariantCulture) == 0)
        {
          if(Session["CurrentWebUrl"] == null)
          {
            this.DisplaySysconFileUpload = false;
          }
        }
      }
      else
      {
        this.DisplaySysconFileUpload = false;
      }

      if(this.DisplaySysconFileUpload)
      {
        Session["ExternalSession"] = this._loginContext.ExternalSession;

        string url = this._bsMgr.SystemConnector.GetExternalFileSelectionPopupURL(this._loginContext, LoginContext.SubjectExtSourceDTO.ExtSource);

        // An empty or whitespace URL from the connector hides the picker.
        if(string.IsNullOrWhiteSpace(url))
        {
          this.DisplaySysconFileUpload = false;
        }
        else if(url.Contains("?"))
        {
          this.litSysconUpload.Attributes["onclick"] = "openPopup('" + url + "&reviewid=" + this._reviewId + "&extSource=" + LoginContext.SubjectExtSourceDTO.ExtSource + "&contextId=" + this._loginContext.ContextId + "');";
        }
        else
        {
          this.litSysconUpload.Attributes["onclick"] = "openPopup('" + url + "?reviewid=" + this._reviewId + "');";
        }
      }

      // Sub-reviews, those with a non-zero SubReviewParentId, never offer syscon upload, even
      // though the click handler may already be set above.
      if (this.GetReview().SubReviewParentId != 0)
      {
        if(this.DisplaySysconFileUpload)
        {
          this.DisplaySysconFileUpload = false;
        }
      }

      // The caption is optional; without the SysconUploadMessage.Text resource the label text is
      // left unchanged.
      object sysconMessage = this.GetLocalResourceObject("SysconUploadMessage.Text");
      if(sysconMessage != null)
      {
        CultureDTO cultureDto = this._bsMgr.Cultures.GetCulture();
        string tbName = cultureDto.DefaultLogInTo;
        // A login method whose ext source matches the user's, ignoring case, must exist, since
        // First throws otherwise; the lookup runs even for native connectors.
        LoginMethod loginMethod = this._appMgr.AuthenticationMgr.LoginMethods.First(t => string.Compare(t.ExtSource, LoginContext.SubjectExtSourceDTO.ExtSource, StringComparison.OrdinalIgnoreCase) == 0);
        // Native connectors show the culture's default log-in name, others the login method's
        // friendly name; either fills the caption's format placeholder.
        string providerName = this.UserSyscon.IsNativeConnector ? tbName : loginMethod.FriendlyName;
        this.litSysconUpload.Text = string.Format(sysconMessage.ToString(), providerName);
      }

      hdnLocalUploadEnabled.Value = DisplayLocalFileUpload.ToString();
      hdnSysconUploadEnabled.Value = DisplaySysconFileUpload.ToString();
    }

    /// <summary>
    /// ReviewId and ReviewTypeId come from the model; the review's flow object then fills the rest
    /// of the DTO.
    /// </summary>
    private void SetDocumentUploadInfoDto(DocumentUploaderReviewModel reviewModel)
    {
      this.DocumentUploadInfoDto.ReviewId = reviewModel.ReviewId;
      this.DocumentUploadInfoDto.ReviewTypeId = reviewModel.ReviewTypeId;
      this._bsMgr.ReviewFlows.GetReviewFlow(reviewModel.ReviewFlow).UpdateDocumentUploadInfoDto(this._loginContext, this.DocumentUploadInfoDto);
    }

    /// <summary>
    /// Fetches the review anew on each call; several methods call it during one page load.
    /// </summary>
    private ReviewDTO GetReview()
    {
      return this._bsMgr.Reviews.GetReview(this._loginContext, this._reviewId);
    }

    /// <summary>
    /// Hides both headers, then shows one: the wizard header in WIZARD and TEMPLATE modes, the edit
    /// header in any other mode.
    /// </summary>
    private void RenderTitles(string title, bool isTemplate)
    {
      wizardModeHeader.Visible = false;
      editModeHeader.Visible = false;
      
      if (this.Mode == Selnomex.Tara.TaraWeb.Code.WizardMode.Mode.WIZARD)
      {
        wizardModeHeader.Visible = true;
      }
      else if (this.Mode == Selnomex.Tara.TaraWeb.Code.WizardMode.Mode.TEMPLATE)
      {
        wizardModeHeader.Visible = true;
        // In TEMPLATE mode the wizard header text is replaced by the template resource, or by null
        // if that resource is missing.
        wizardModeHeader.Text = this.GetLocalResourceObject("DocumentUploaderBigTemplateHeader.Text")?.ToString();
      }
      else
      {
        // The edit header formats the review title into the template or review resource; if the
        // resource is missing the header is shown with its existing text.
        object msg = (isTemplate) ? this.GetLocalResourceObject("TemplateDocuments.Text") : this.GetLocalResourceObject("ReviewDocuments.Text");

        if (msg != null)
        {
          editModeHeader.Text = string.Format(msg.ToString(), title);
        }

        editModeHeader.Visible = true;
      }

      // The label depends only on isTemplate, not on mode, and gets null when the resource is
      // missing.
      this.lblTitle.Text = (isTemplate)
                             ? this.GetLocalResourceObject("DocumentAlreadyAttachedToThisTemplate.Text")?.ToString()
                             : this.GetLocalResourceObject("DocumentAlreadyAttachedToThisReview.Text")?.ToString();
    }

    /// <summary>
    /// Combines the review with its flow: a phase review means the flow is multiphase, a sub-review
    /// means a non-zero parent id.
    /// </summary>
    private DocumentUploaderReviewModel CreateDocumentUploaderReviewModel()
    {
      ReviewDTO review = this.GetReview();
      IReviewFlow reviewFlow = this._bsMgr.ReviewFlows.GetReviewFlow(review.ReviewFlow);
      DocumentUploaderReviewModel model = new DocumentUploaderReviewModel()
                                {
                                  ReviewId = review.ObjectId,
                                  Title = review.Title,
                                  Status = review.Status,
                                  IsSorted = false,
                                  IsSubReview = review.SubReviewParentId != 0,
                                  IsPhaseReview = reviewFlow.IsMultiphase,
                                  ReviewFlow = review.ReviewFlow,
                                  ReviewTypeId = review.ReviewTypeId,
                                   IsTemplate = review.IsTemplate
                                };
      // Sub-reviews default to document type "RF", all other reviews to "RD".
      model.DefaultDocType = (model.IsSubReview) ? "RF" : "RD";
      model.AllowFeedbackDocument = this._bsMgr.ServerInfo.GetFeedbackConfigForDocumentUploader(this._loginContext, model.ReviewId);

      return model;
    }

    private List<DocumentUploaderDocumentModel> CreateDocumentUploaderDocumentModel()
    {
      return GetDocuments();
    }

    private string CreateFileFormatModel()
    {
      return JsonConvert.SerializeObject(this.GetAllFileFormatList());
    }

    /// <summary>
    /// Lists the review's documents, wraps them as ReviewDocumentDTOWrapper objects, converts them
    /// to uploader models, then applies the type-change rule.
    /// </summary>
    private List<DocumentUploaderDocumentModel> GetDocuments()
    {
      ReviewDocumentDTO[] reviewDocuments = this._bsMgr.Documents.ListReviewDocuments(this._loginContext, this._reviewId, true, true);
      var dataSource = this.MakeWrapperDataSource(reviewDocuments, typeof(ReviewDocumentDTOWrapper));
      var documentUploaderDocumentModels = DocumentUploadModel.ConvertWrapperToDocument(dataSource);
      documentUploaderDocumentModels = ApplyExtraDocumentLogic(documentUploaderDocumentModels);
      return documentUploaderDocumentModels;
    }

    /// <summary>
    /// Clears AllowChangeDocType on a document that already has comments, bookmarks or edits in
    /// this review, when the review status is "T", or when it has an ext source and the workgroup
    /// does not permit AllowExtSourceDocTypeChange. The flag is only ever cleared here, never set.
    /// </summary>
    private List<DocumentUploaderDocumentModel> ApplyExtraDocumentLogic(List<DocumentUploaderDocumentModel> lstDocumentUploaderDocumentModel)
    {
      ReviewDTO reviewDto = GetReview();
      // Template state is read from Status "T" here, not from IsTemplate.
      bool reviewIsTemplate = reviewDto.Status == "T";

      foreach (DocumentUploaderDocumentModel documentUploaderDocumentModel in lstDocumentUploaderDocumentModel)
      {
        int[] commentIds = this._bsMgr.Comments.ListCommentIds(this._loginContext, documentUploaderDocumentModel.DocumentId, this._reviewId);
        ListBookmarkParamsDTO bookmarkParamsDto = new ListBookmarkParamsDTO { DocumentId = documentUploaderDocumentModel.DocumentId, AllBookmark = true };
        BookmarkDTO[] bookmarkDtos = this._bsMgr.Bookmarks.ListBookmarks(this._loginContext, bookmarkParamsDto);
        EditDTO[] editDtos = this._bsMgr.Edits.ListEdits(this._loginContext, new ListEditDTO { ReviewId = this._reviewId, DocumentId = documentUploaderDocumentModel.DocumentId });
        bool sourceDocTypeChangePermitted = _bsMgr.Configs.IsPermittedByConfiguration(_loginContext, Configs.ObjectType.WORKGROUP, _loginContext.WorkgroupDTO.ObjectId, "AllowExtSourceDocTypeChange");
        // Documents without an ext source are not restricted by the workgroup setting.
        bool sourceDocTypeChangeAllowed = string.IsNullOrEmpty(documentUploaderDocumentModel.ExtSource) || sourceDocTypeChangePermitted;

        documentUploaderDocumentModel.AllowChangeDocType =
          documentUploaderDocumentModel.AllowChangeDocType &&
          commentIds.Length == 0 &&
          !bookmarkDtos.Any() &&
          !editDtos.Any() &&
          !reviewIsTemplate &&
          sourceDocTypeChangeAllowed;
      }

      return lstDocumentUploaderDocumentModel;
    }

    /// <summary>
    /// The projection is lazy; it runs when CreateFileFormatModel serializes it, calling
    /// GetAdvancedDocumentPreparation once per format.
    /// </summary>
    private IEnumerable<object> GetAllFileFormatList()
    {
      FileFormatDTO[] fileFormatDtos = this._bsMgr.ServerInfo.ListFileFormats();
      var fileFormatList = fileFormatDtos.Select(fileFormat => new
                                                                 {
                                                                   FileExtensionId = fileFormat.DefaultFileExtension,
                                                                   FileFormatName = fileFormat.FormatName,
                                                                   AdvancedDocumentPreparation = this.GetAdvancedDocumentPreparation(fileFormat.DefaultFileExtension),
                                                                   SupportsFeedback = fileFormat.SupportsFeedback
                                                                 });
      return fileFormatList;
    }

    /// <summary>
    /// True when the extension equals one listed by any MS Word supported format; the string
    /// comparison is exact and case-sensitive.
    /// </summary>
    private bool GetAdvancedDocumentPreparation(string fileExtension)
    {
      IEnumerable<string> advancedUploadSupportedFormatIdList = this._appMgr.FileFormatList.MsWordSupportedFormats.SelectMany(f => f.FileExtensions);
      return advancedUploadSupportedFormatIdList.Contains(fileExtension);
    }

    /// <summary>
    /// Divides twice by 1024 and rounds to four decimals; 10000000 bytes gives 9.5367431640625,
    /// returned as 9.5367.
    /// </summary>
    private static double ConvertBytesToMegaBytes(int length)
    {
      double megaBytes = Convert.ToDouble(length);
      return Math.Round((megaBytes / 1024) / 1024, 4);
    }
  }
}
