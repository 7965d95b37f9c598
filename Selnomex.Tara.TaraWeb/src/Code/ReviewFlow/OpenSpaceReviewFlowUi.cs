/*
 * Adapts the standard review flow for OpenSpace reviews by passing the base class its own flow
 * objects, each fixing which buttons, options, tabs and downloads the UI offers. Only participants
 * whose role is Owner or Author may enter, and completed reviews cannot be entered. Loading a
 * document redirects to the end-review page and adds a SharePoint folder URL built from a location
 * tag configured per review type. Downloading all documents writes each document into a file in a
 * temporary directory rather than downloading it directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.TaraWeb.Code.ReviewFlow
{
    public class OpenSpaceReviewFlowUi : StandardReviewFlowUi
    {
        /// <summary>
        /// Passes the base class this flow's own object for each UI area. Only the load-document
        /// and view-document flows need the business-service interface; the rest are fixed flags.
        /// </summary>
        public OpenSpaceReviewFlowUi(BSInterface.BSInterface bsManager)
            : base(bsManager,
                   new LoadDocumentFlow(bsManager),
                   new CloseoutFlow(),
                   new ReconReportFlow(),
                   new ManageReviewFlow(),
                   new ControlPanelTooltipFlow(),
                   new ViewDocumentFlow(bsManager),
                   new DownloadCopyFlow(),
                   new ReviewOptionsFlow())
        {
        }

        public override bool AllowEnterCompletedReview => false;

        public override bool IsEnterReviewAllowed(LoginContext loginContext, int reviewId, ParticipantDTO participantDto)
        {
            // These are the only roles that may enter.
            var enterableWorkgroupRoles = new[] { "Owner", "Author" };
            // A null participant or any other role, for example "Reviewer", is refused here. The
            // base class's own entry rules must also pass.
            var isEnterReviewAllowed = participantDto != null && enterableWorkgroupRoles.Contains(participantDto.Role);
            return base.IsEnterReviewAllowed(loginContext, reviewId, participantDto) && isEnterReviewAllowed;
        }

        private class LoadDocumentFlow : ILoadDocument
        {
            private BSInterface.BSInterface BsManager { get; }

            public LoadDocumentFlow(BSInterface.BSInterface bsManager)
            {
                BsManager = bsManager;
            }

            /// <summary>
            /// Loading a document in this flow always requires the workgroup permission check.
            /// </summary>
            public bool IsWorkgroupPermissionCheckRequired => true;

            public RedirectUrlList GenerateRedirectUrls(
                LoginContext loginContext,
                HttpContextBase context,
                ReviewDTO reviewDto)
            {
                // Both the classic and new interface URLs point to the same end-review page, and
                // the SharePoint review location travels as an extra URL.
                var endReviewUrl = GenerateEndReviewUrl(loginContext, context.Request, reviewDto);
                return new RedirectUrlList
                       {
                           ClassicInterfaceUrl = endReviewUrl,
                           NewInterfaceUrl = endReviewUrl,
                           AdditionalUrls = new [] { GenerateSharepointReviewUrl(loginContext, reviewDto) }
                       };
            }

            private string GenerateEndReviewUrl(LoginContext loginContext, HttpRequestBase request,
                ReviewDTO reviewDto)
            {
                var parameters = new Dictionary<string, string>();
                // int.Parse throws when the "participantid" request value is missing or not
                // numeric, so loading needs that parameter. A value of 0 suppresses the shrunk
                // banner even for the owner.
                var participantId = int.Parse(request["participantid"]);
                if(loginContext.SubjectDTO.ObjectId == reviewDto.OwnerId && participantId != 0)
                {
                    parameters.Add("shrinkbanner", "true");
                }

                // Any non-blank exitmode value is normalised to "quit", not passed through.
                if (!string.IsNullOrWhiteSpace(request["exitmode"]))
                {
                    parameters.Add("exitmode", "quit");
                }

                if (!string.IsNullOrWhiteSpace(request["vid"]))
                {
                    parameters.Add("vid", request["vid"]);
                }

                // The review and participant ids are copied from the request as raw strings.
                // "parentlocation" is always set.
                parameters.Add("reviewid", request["reviewid"]);
                parameters.Add("participantid", request["participantid"]);
                parameters.Add("parentlocation", "true");
                return WebUtils.AppendQueryString("../Main/Default.aspx?action=endreview&exitNewInterface=true", string.Empty, parameters);
            }

            private string GenerateSharepointReviewUrl(LoginContext loginContext, ReviewDTO reviewDto)
            {
                string locationTag = GetLocationTag(loginContext, reviewDto.ReviewTypeId);
                string url = BsManager.GetSharepointFolderUrl(loginContext, locationTag);
                // No separator is inserted between the folder URL and the review's object id. A
                // folder URL ending in a slash with object id 42 therefore yields that URL with
                // "42" appended.
                return string.Format("{0}{1}", url, reviewDto.ObjectId);
            }

            private string GetLocationTag(LoginContext loginContext, int? reviewTypeId)
            {

                // A review with no type gives a null tag without any configuration lookup. A
                // missing "OpenSpaceLocationTag" entry also gives null through the
                // null-conditional.
                return reviewTypeId == null
                    ? null
                    : BsManager.GetConfiguration(loginContext, ObjectType.REVIEWTYPE, reviewTypeId.Value,
                        "OpenSpaceLocationTag")?.StringParam1;
            }
        }

        /// <summary>
        /// Closeout for this flow offers only document downloads: no email link, comment selection,
        /// open comments, detail download or reopen after completion.
        /// </summary>
        private class CloseoutFlow : ICloseout
        {
            public string GetCompleteReviewConfirmationMessage(ReviewDTO review)
            {
                return Resources.Closeout.OpenSpaceReviewWarningForCompletion;
            }

            public bool ShowSendEmailLink => false;
            public bool ShowSelectComments => false;
            public bool ShowOpenComments => false;
            public bool AllowReopenAfterCompleted => false;
            public bool ShowDownloadOriginal => true;
            public bool ShowDownloadDetails => false;
            public bool ShowDownloadLatest(string reviewStatus)
            {
                // The latest-version download is offered only when the review status code is
                // exactly "T".
                return reviewStatus == "T";
            }

            public bool ShowDownloadComparison(string reviewStatus, DocumentDTO documentDto)
            {
                // The comparison download needs status "T" and a format in the Word-supported
                // list. A null document counts as supported, so it passes on status alone.
                return reviewStatus == "T" && (documentDto == null || FileFormatList.MsWordSupportedFormatNames.Contains(documentDto.FormatName));
            }

            public bool ShowDownloadAll(string reviewStatus)
            {
                return reviewStatus == "T";
            }

            public string GetDownloadDocumentsPanelTitle()
            {
                return Resources.Closeout.DownloadDocuments;
            }

            public bool ShowSystemIsBusy => true;
            public bool DownloadAllAsNewDocument => true;
        }

        /// <summary>
        /// Word and Excel reconciliation reports, comment selection and comment info are all
        /// hidden. Review documents appear as a plain list.
        /// </summary>
        private class ReconReportFlow : IReconReport
        {
            public bool ShowWordReconReportButton => false;
            public bool ShowExcelReconReportButton => false;
            public bool ShowCommentSelectorButton => false;
            public bool ShowCommentsInfo => false;
            public ReviewDocumentsPanelType DisplayReviewDocuments => ReviewDocumentsPanelType.List;
        }

        private class ManageReviewFlow : IManageReview
        {
            public bool ShowPreviewButton => false;
            public bool ShowCommentsInfo => false;
        }

        private class ControlPanelTooltipFlow : IControlPanelTooltip
        {
            public bool ShowCommentsInfo => false;
        }

        /// <summary>
        /// Every review option and tab is hidden for this flow, so none of these settings can be
        /// changed from the UI.
        /// </summary>
        private class ReviewOptionsFlow : IReviewOptions
        {
            public bool ShowAllowOfflineOption { get; } = false;
            public bool ShowIndependentReviewOption { get; } = false;
            public bool ShowAllowProposeChangeOption { get; } = false;
            public bool ShowAllowSubReviewOption { get; } = false;
            public bool ShowComparisonLinkReviewOption { get; } = false;
            public bool ShowMandatoryCategorizationOption { get; } = false;
            public bool ShowAutoUpdateFromMasterOption { get; } = false;
            public bool ShowNotifyEditContentOption { get; } = false;
            public bool ShowNotifyEditAllocateOption { get; } = false;
            public bool ShowNotifyEditPublishOption { get; } = false;
            public bool ShowNotifyEditReviseOption { get; } = false;
            public bool ShowReviewZoneTab { get; } = false;
            public bool ShowSubteamsTab { get; } = false;
            public bool ShowMetricsTab { get; } = false;
        }

        private class ViewDocumentFlow : IViewDocument
        {
            private readonly Common.IIoHelper _ioHelper;

            private BSInterface.BSInterface BsManager { get; }

            /// <summary>
            /// The IO helper is injected here. The public constructor chains in with a new
            /// Common.IoHelper.
            /// </summary>
            private ViewDocumentFlow(BSInterface.BSInterface bsManager, Common.IIoHelper ioHelper)
            {
                BsManager = bsManager;
                _ioHelper = ioHelper;
            }

            public ViewDocumentFlow(BSInterface.BSInterface bsManager) : this(bsManager, new Common.IoHelper())
            {
            }

            public bool UseDirectDownload => false;

            public bool IsDocumentSupportZipDownload(DocumentDTO documentDto)
            {
                return true;
            }

            public bool HandleDownloadAllDocuments(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDto, string fileName)
            {
                // Without a temporary directory nothing is written, and false tells the caller
                // this flow did not handle the download.
                var temporaryDirectory = docMarkUpParamsDto.TemporaryDirectoryForZip;
                if (string.IsNullOrEmpty(temporaryDirectory))
                {
                    return false;
                }

                // The directory is created on demand, so the first download into a new path still
                // succeeds.
                if (!_ioHelper.DirectoryExists(temporaryDirectory))
                {
                    _ioHelper.CreateDirectory(temporaryDirectory);
                }
                // The file name is the document id and the given name joined by an underscore.
                // Directory "tmp/zip", id 7 and "a.docx" give "tmp/zip/7_a.docx".
                var zipFilePath = $"{temporaryDirectory}/{docMarkUpParamsDto.DocumentId}_{fileName}";
                // FileMode.Create replaces any existing file with that name. The using block
                // closes the stream before true is returned, so the file is complete once the
                // caller sees success.
                using (var writeStream = new System.IO.FileStream(zipFilePath, System.IO.FileMode.Create))
                {
                    BsManager.GetDocumentContents(loginContext, docMarkUpParamsDto, writeStream);
                }
                return true;
            }

            /// <summary>
            /// Comparison document errors are ignored in this flow rather than reported.
            /// </summary>
            public bool IgnoreComparisonDocumentError => true;
        }

        /// <summary>
        /// Download-copy rules match the closeout panel's: the original is always offered, latest
        /// and comparison only at status "T", and no comment-related choices.
        /// </summary>
        private class DownloadCopyFlow : IDownloadCopy
        {
            public bool ShowSelectComments => false;
            public bool ShowOriginalDocument => false;
            public bool ShowWithComments => false;
            public bool ShowDownloadOriginal => true;
            public bool ShowDownloadLatest(string reviewStatus)
            {
                return reviewStatus == "T";
            }

            public bool ShowDownloadComparison(string reviewStatus, DocumentDTO documentDto)
            {
                return reviewStatus == "T" && (documentDto == null || FileFormatList.MsWordSupportedFormatNames.Contains(documentDto.FormatName));
            }
        }
    }
}
