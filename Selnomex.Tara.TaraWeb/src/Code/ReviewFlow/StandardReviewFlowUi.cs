/*
 * The default review workflow, which doubles as the base for other workflow variants, answers the
 * UI's questions through eight flow objects that are fixed when the object is built. The public
 * constructor wires in the nested standard flows, and a derived class may hand its own to the
 * protected constructor. Entry rights come from BsManager.CanEnterReview. The document-loading
 * flow turns request query parameters into a classic-interface URL and a new-interface URL, and
 * asks AppManager for a fresh vid when the request has none. The other nested flows return fixed
 * flags or fixed resource text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.TaraWeb.Code.ReviewFlow
{
    /// <summary>
    /// Default review workflow; also the base class that other variants build on by passing their
    /// own flow objects to the protected constructor.
    /// </summary>
    public class StandardReviewFlowUi : IReviewFlowUi
    {
        /// <summary>
        /// The logger is static and resolved from StandardReviewFlowUi itself, so derived variants
        /// log under this type's name, not their own.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Used only by IsEnterReviewAllowed, which is how a derived variant reaches the base
        /// permission check.
        /// </summary>
        private BSInterface.BSInterface BsManager { get; }
        
        /// <summary>
        /// Used by derived variants to pass their own flow objects.
        /// </summary>
        protected StandardReviewFlowUi(BSInterface.BSInterface bsManager,
            ILoadDocument loadDocumentFlow,
            ICloseout closeout,
            IReconReport reconReport,
            IManageReview manageReview,
            IControlPanelTooltip controlPanelTooltip,
            IViewDocument viewDocumentFlow,
            IDownloadCopy downloadCopyFlow,
            IReviewOptions reviewOptions)
        {
            // Nothing is null-checked here; a null flow object is stored as given and fails only
            // when a caller uses that property.
            BsManager = bsManager;
            LoadDocument = loadDocumentFlow;
            Closeout = closeout;
            ReconReport = reconReport;
            ManageReview = manageReview;
            ControlPanelTooltip = controlPanelTooltip;
            ReviewOptions = reviewOptions;
            ViewDocument = viewDocumentFlow;
            DownloadCopy = downloadCopyFlow;
        }

        /// <summary>
        /// AppManager goes only to the document-loading flow, for vid generation; every other
        /// standard flow object keeps no state.
        /// </summary>
        public StandardReviewFlowUi(BSInterface.BSInterface bsManager, AppManager appManager) 
            : this(bsManager, new LoadDocumentFlow(appManager), new CloseoutFlow(), new ReconReportFlow(), 
                    new ManageReviewFlow(), new ControlPanelTooltipFlow(), new ViewDocumentFlow(),
                     new DownloadCopyFlow(), new ReviewOptionsFlow())
        {
        }

        /// <summary>
        /// Virtual so a variant can report itself as multiphase; the standard flow never does.
        /// </summary>
        public virtual bool IsMultiphase => false;
        /// <summary>
        /// The standard flow lets users enter a completed review; variants may override this.
        /// </summary>
        public virtual bool AllowEnterCompletedReview => true;

        /// <summary>
        /// A null participant is sent to CanEnterReview as object id 0. The shared-space variant
        /// calls this and then also requires the Owner or Author role.
        /// </summary>
        public virtual bool IsEnterReviewAllowed(LoginContext loginContext, int reviewId, ParticipantDTO participantDto)
        {
            return BsManager.CanEnterReview(loginContext, reviewId, participantDto?.ObjectId ?? 0);
        }

        /// <summary>
        /// These are get-only and set once in the constructor. The registry hands one instance to
        /// every caller, so the flow objects must not hold per-request state.
        /// </summary>
        public ILoadDocument LoadDocument { get; }
        public ICloseout Closeout { get; }
        public IReconReport ReconReport { get; }
        public IManageReview ManageReview { get; }
        public IControlPanelTooltip ControlPanelTooltip { get; }
        public IReviewOptions ReviewOptions { get; }
        public IViewDocument ViewDocument { get; }
        public IDownloadCopy DownloadCopy { get; }

        private class LoadDocumentFlow : ILoadDocument
        {
            private AppManager AppManager { get; }

            public LoadDocumentFlow(AppManager appManager)
            {
                AppManager = appManager;
            }

            /// <summary>
            /// The standard flow skips the workgroup permission check that the shared-space variant
            /// requires.
            /// </summary>
            public bool IsWorkgroupPermissionCheckRequired => false;

            /// <summary>
            /// Both URLs are built on every call, so a missing or bad "reviewid" throws here even
            /// when only the classic URL would be used. AdditionalUrls is left unset.
            /// </summary>
            public RedirectUrlList GenerateRedirectUrls(LoginContext loginContext, HttpContextBase context, ReviewDTO reviewDto)
            {
                return new RedirectUrlList
                       {
                           ClassicInterfaceUrl = GenerateClassicInterfaceUrl(context.Request),
                           NewInterfaceUrl = GenerateNewInterfaceUrl(context.Request)
                       };
            }

            /// <summary>
            /// Example: ("vid=3", "mode=x") gives "?vid=3&amp;mode=x"; no parameters give an empty
            /// string, so no bare "?" is left.
            /// </summary>
            private string GenerateQueryString(params string[] parameters)
            {
                // The parameters are joined exactly as given, with no encoding, so callers pass
                // ready "name=value" pairs.
                return parameters.Any() ? ("?" + string.Join("&", parameters)) : string.Empty;
            }

            private string GenerateClassicInterfaceUrl(HttpRequestBase request)
            {
                var additionalParams = new Dictionary<string, string>();

                // A fresh vid is added only when the request has none; an existing vid stays in
                // the copied query string.
                if (string.IsNullOrWhiteSpace(request["vid"]))
                {
                    // GetNextVid runs once per request that arrives without a vid.
                    var newVid = AppManager.GetNextVid();
                    additionalParams.Add("vid", newVid);
                }

                // The whole incoming query string is carried over, and the extra parameters are
                // appended to it.
                return WebUtils.AppendQueryString("../Review/LoadDocumentClassic.aspx", request.QueryString.ToString(), additionalParams);
            }

            private string GenerateNewInterfaceUrl(HttpRequestBase request)
            {
                var vid = request["vid"];
                // Throws when "reviewid" is missing or not an integer.
                var reviewId = int.Parse(request["reviewid"]);
                var documentId = Common.Utils.ParseOptionalInt(request["documentid"],0);
                var paragraphId = request["paragraphid"];
                var commentId = request["commentid"];
                var isShowComments = request["showComments"];
                // When doctype is absent docType stays null; null is not equal to 0, so it takes
                // the same branch as a non-zero type.
                int? docType = null;
                if (!string.IsNullOrWhiteSpace(request["doctype"]))
                {
                    // A doctype that does not parse becomes -1, which falls into the non-zero
                    // branch below.
                    docType = Common.Utils.ParseOptionalInt(request["doctype"], -1);
                }

                // A missing mode becomes "", which the blank check below leaves out of the query.
                var mode = Common.Utils.ParseOptionalString(request["mode"], "");
                var exitMode = request["exitmode"];

                var builder = new System.Text.StringBuilder();
                // Example: review 12 with document 5 gives "../reviews/12/docs/5"; document id 0
                // or a missing one leaves out the docs segment.
                builder.Append($"../reviews/{reviewId}");
                if (documentId != 0)
                {
                    builder.Append($"/docs/{documentId}");
                }
                var parameterList = new List<string>();
                if (!string.IsNullOrWhiteSpace(vid))
                {
                    // The vid is copied from the request as it came; it is not a new one from
                    // AppManager.
                    parameterList.Add("vid=" + vid);
                }
                if (!string.IsNullOrWhiteSpace(mode))
                {
                    parameterList.Add("mode=" + mode);
                }
                if (!string.IsNullOrWhiteSpace(exitMode))
                {
                    parameterList.Add("exitmode=" + exitMode);
                }

                // Example: vid "3" and exitmode "quit" with no mode give "?vid=3&exitmode=quit".
                // The fragment below is appended after this, as URLs require.
                var queryString = GenerateQueryString(parameterList.ToArray());
                builder.Append(queryString);
                // With doctype 0 only a comment anchor is added; paragraph and showComments are
                // ignored.
                if (docType == 0)
                {
                    if (!string.IsNullOrWhiteSpace(commentId))
                    {
                        builder.Append("#comment_" + commentId);
                    }
                }
                else
                {
                    // A missing or blank showComments counts as true, so a comment id wins over a
                    // paragraph id by default.
                    var showComment = true;
                    if (!string.IsNullOrWhiteSpace(isShowComments))
                    {
                        // Throws on any value other than a boolean string such as "true" or
                        // "false".
                        showComment = bool.Parse(isShowComments);
                    }

                    // Example: showComments "false", comment 7 and paragraph 4 give "#para_4";
                    // with showComments missing the same request gives "#comment_7".
                    if (showComment && !string.IsNullOrWhiteSpace(commentId))
                    {
                        builder.Append("#comment_" + commentId);
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(paragraphId))
                        {
                            // Paragraph "-1" means no paragraph target, so the comment anchor is
                            // used instead if there is one.
                            if (paragraphId == "-1")
                            {
                                if (!string.IsNullOrWhiteSpace(commentId))
                                {
                                    builder.Append("#comment_" + commentId);
                                }
                            }
                            else
                            {
                                // Any paragraph id other than "-1" is appended verbatim; it is not
                                // parsed as a number.
                                builder.Append("#para_" + paragraphId);
                            }
                        }
                    }
                }

                // Example result: review 12, document 5, vid 3, comment 9 and no doctype give
                // "../reviews/12/docs/5?vid=3#comment_9".
                return builder.ToString();
            }
            
        }

        private class CloseoutFlow : ICloseout
        {
            /// <summary>
            /// The review must not be null; only SubReviewParentId is read.
            /// </summary>
            public string GetCompleteReviewConfirmationMessage(ReviewDTO review)
            {
                // Any non-zero parent id counts as a sub-review and gets the sub-review warning.
                return review.SubReviewParentId != 0 ? Resources.Closeout.SubReviewWarningForCompletion : Resources.Closeout.CustomResource6;
            }

            /// <summary>
            /// The standard closeout offers email, comment selection, open comments and reopening,
            /// and shows download details instead of the original file.
            /// </summary>
            public bool ShowSendEmailLink => true;
            public bool ShowSelectComments => true;
            public bool ShowOpenComments => true;
            public bool AllowReopenAfterCompleted => true;
            public bool ShowDownloadOriginal => false;
            public bool ShowDownloadDetails => true;
            /// <summary>
            /// The latest-copy and comparison downloads are never offered here, whatever the
            /// status; download-all is always offered.
            /// </summary>
            public bool ShowDownloadLatest(string reviewStatus)
            {
                return false;
            }

            public bool ShowDownloadComparison(string reviewStatus, DocumentDTO documentDto)
            {
                return false;
            }

            public bool ShowDownloadAll(string reviewStatus)
            {
                return true;
            }

            public string GetDownloadDocumentsPanelTitle()
            {
                return Resources.Closeout.DownloadDocumentsWithComments;
            }

            /// <summary>
            /// No busy indicator is shown, and download-all does not produce a new document.
            /// </summary>
            public bool ShowSystemIsBusy => false;
            public bool DownloadAllAsNewDocument => false;
        }

        /// <summary>
        /// Every recon report button and the comment info are shown, with review documents in the
        /// detailed panel.
        /// </summary>
        private class ReconReportFlow : IReconReport
        {
            public bool ShowWordReconReportButton => true;
            public bool ShowExcelReconReportButton => true;
            public bool ShowCommentSelectorButton => true;
            public bool ShowCommentsInfo => true;
            public ReviewDocumentsPanelType DisplayReviewDocuments => ReviewDocumentsPanelType.Detail;
        }

        /// <summary>
        /// Both the preview button and the comment info are shown when managing a review.
        /// </summary>
        private class ManageReviewFlow : IManageReview
        {
            public bool ShowPreviewButton => true;
            public bool ShowCommentsInfo => true;
        }

        private class ControlPanelTooltipFlow : IControlPanelTooltip
        {
            public bool ShowCommentsInfo => true;
        }

        /// <summary>
        /// Every review option and tab is shown in the standard flow.
        /// </summary>
        private class ReviewOptionsFlow : IReviewOptions
        {
            public bool ShowAllowOfflineOption { get; } = true;
            public bool ShowIndependentReviewOption { get; } = true;
            public bool ShowAllowProposeChangeOption { get; } = true;
            public bool ShowAllowSubReviewOption { get; } = true;
            public bool ShowComparisonLinkReviewOption { get; } = true;
            public bool ShowMandatoryCategorizationOption { get; } = true;
            public bool ShowAutoUpdateFromMasterOption { get; } = true;
            public bool ShowNotifyEditContentOption { get; } = true;
            public bool ShowNotifyEditAllocateOption { get; } = true;
            public bool ShowNotifyEditPublishOption { get; } = true;
            public bool ShowNotifyEditReviseOption { get; } = true;
            public bool ShowReviewZoneTab { get; } = true;
            public bool ShowSubteamsTab { get; } = true;
            public bool ShowMetricsTab { get; } = true;
        }

        private class ViewDocumentFlow : IViewDocument
        {
            /// <summary>
            /// Documents are downloaded directly rather than staged in a temporary zip directory.
            /// </summary>
            public bool UseDirectDownload => true;

            public bool IsDocumentSupportZipDownload(DocumentDTO documentDto)
            {
                // documentDto must not be null; its FormatName and PccGuid are read without a
                // check.
                var formatName = documentDto.FormatName;
                // Example: "PDF" with a blank PccGuid gives false, "PDF" with a PccGuid gives
                // true, "ImageList" always gives false, and any other format name gives true.
                var hasScorm = !string.IsNullOrWhiteSpace(documentDto.PccGuid);
                // Zip download is refused for ImageList, and for PDF unless PccGuid is set; every
                // other format is allowed.
                return formatName != "PDF" && formatName != "ImageList" || formatName == "PDF" && hasScorm;
            }

            /// <summary>
            /// loginContext and fileName are not read in this flow.
            /// </summary>
            public bool HandleDownloadAllDocuments(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDto, string fileName)
            {
                // Nothing is written here; the result only reports whether a temporary zip
                // directory was given.
                return !String.IsNullOrEmpty(docMarkUpParamsDto.TemporaryDirectoryForZip);
            }

            /// <summary>
            /// Errors from the comparison document are not ignored here.
            /// </summary>
            public bool IgnoreComparisonDocumentError => false;
        }

        /// <summary>
        /// The download-copy panel offers comment selection, the original document and the
        /// with-comments copy, but never the original, latest or comparison downloads.
        /// </summary>
        private class DownloadCopyFlow : IDownloadCopy
        {
            public bool ShowSelectComments => true;
            public bool ShowOriginalDocument => true;
            public bool ShowWithComments => true;
            public bool ShowDownloadOriginal => false;
            public bool ShowDownloadLatest(string reviewStatus)
            {
                return false;
            }
            public bool ShowDownloadComparison(string reviewStatus, DocumentDTO documentDto)
            {
                return false;
            }
        }
    }
}
