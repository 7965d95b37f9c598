/*
 * Serves a document's text, images, table of contents and rendered markup, and builds review
 * reports. Most members load the document record, pick the file format adapter by its FormatName
 * and hand the call on to it; some are limited to Word or Excel formats and return null or false
 * for any other format. The report side builds a reconciliation workbook, an audit report as an
 * XHTML element tree, and a combined docx from per-document reconciliation files. It also renders
 * comment mentions, strips editable sections from WordML, and turns diff XML into HTML markup
 * through a stylesheet that is compiled once per instance. Every member that reads the BSManager
 * or the stylesheet needs an instance made with the BSManager constructor.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using HtmlAgilityPack;
using WmlDocument = OpenXmlPowerTools.WmlDocument;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.FileFormats.MSExcel.TaraReport;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using Selnomex.Tara.BusinessServices.Mention;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.BusinessServices.FileFormats;

namespace Selnomex.Tara.BusinessServices.Rendering
{
    /// <summary>
    /// Most public members need no state beyond _bsMgr; the only other instance state is the lazily
    /// compiled diff stylesheet, which every TransformMarkUpText call reuses.
    /// </summary>
    public class RenderManager : IRenderManager
    {
        /// <summary>
        /// Gives access to every other manager used here (reviews, file formats, file store, users,
        /// comments, zones); it stays null when the parameterless constructor is used.
        /// </summary>
        private readonly BSManager _bsMgr;
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger (System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType);

        /// <summary>
        /// Holds the compiled Diff2Xhtml stylesheet; it is built on first use, so a RenderManager
        /// that never renders markup never reads the XSL file.
        /// </summary>
        private readonly Lazy<XslCompiledTransform> _diff2XhtmlTransformer;

        /// <summary>
        /// Leaves _bsMgr and _diff2XhtmlTransformer null, so members that read either of them fail
        /// with NullReferenceException; only members such as BuildAllReconcileReport, which use
        /// neither, work on such an instance.
        /// </summary>
        public RenderManager ()
        {
        }

        public RenderManager (BSManager bsMgr)
        {
            _bsMgr = bsMgr;
            // With the default Lazy mode the factory runs once even under concurrent first calls;
            // if Load throws, that exception is cached and rethrown on every later access of
            // Value.
            _diff2XhtmlTransformer = new Lazy<XslCompiledTransform> (() =>
            {
                XslCompiledTransform transform = new XslCompiledTransform ();
                var xsltPath = _bsMgr.ConfigDir + "/XSL/Diff2Xhtml.xsl";
                // XsltSettings(true, true) turns on the document() function and embedded script
                // blocks, and the XmlUrlResolver lets xsl:include and xsl:import resolve relative
                // to the stylesheet file.
                transform.Load (xsltPath, new XsltSettings (true, true), new XmlUrlResolver ());
                return transform;
            });
        }

        /// <summary>
        /// Unlike the Word-only lookups below, this passes any format through to its adapter;
        /// loginContext is not read here.
        /// </summary>
        public string GetParagraphText (LoginContext loginContext, int documentId, string paragraphId)
        {
            Document document = _bsMgr.ReviewManager.GetDocument ((RdbTransaction) null, documentId);
            return _bsMgr.FileFormatManager.GetFileFormatAdapter (document.FormatName).GetParagraphText (documentId, paragraphId);
        }

        public string GetHeaderText (LoginContext loginContext, int documentId, string paragraphId)
        {
            Document document = _bsMgr.ReviewManager.GetDocument ((RdbTransaction) null, documentId);
            // Only the Word family (doc, docx, rtf, docm, dot, dotm, dotx) has header text; the
            // same seven-format test recurs in the title, smart-edit and range methods below.
            if (document.FormatName == FileFormatList.FILE_FORMAT_MSWORD ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCX ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_RTF ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOT ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX)
            {
                return _bsMgr.FileFormatManager.GetFileFormatAdapter (document.FormatName).GetHeaderText (documentId, paragraphId);
            }

            // Callers get null, not an exception, when the document is not a Word format.
            return null;
        }

        /// <summary>
        /// Virtual, so a subclass may change where titles come from; GetZoneTitleText calls it and
        /// so picks up any override.
        /// </summary>
        public virtual string GetTitleText (LoginContext loginContext, int documentId, string paragraphId)
        {
            Document document = _bsMgr.ReviewManager.GetDocument ((RdbTransaction) null, documentId);
            if (document.FormatName == FileFormatList.FILE_FORMAT_MSWORD ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCX ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_RTF ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOT ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX)
            {
                return _bsMgr.FileFormatManager.GetFileFormatAdapter (document.FormatName).GetTitleText (documentId, paragraphId);
            }

            return null;
        }

        public string GetZoneTitleText (LoginContext loginContext, int documentId, string paragraphId)
        {
            // Worked example: "  Intro\r\nPart 2  " is trimmed to "Intro\r\nPart 2" and then
            // becomes "IntroPart 2". A null, empty or all-blank title (including the null returned
            // for non-Word formats) gives the resource default instead.
            string title = GetTitleText (loginContext, documentId, paragraphId);
            if (string.IsNullOrWhiteSpace (title))
            {
                return BSResource.ZoneDefaultTitle;
            }
            else
            {
                title = title.Trim ();
                // Trimming runs first, so inner spaces survive; only the CR LF pair is removed,
                // and a lone "\n" or "\r" stays in the title.
                title = title.Replace ("\r\n", string.Empty);
                // Caps the zone title at 50 characters: an 80-character title keeps characters 0
                // to 49.
                if (title.Length > 50)
                {
                    title = title.Substring (0, 50);
                }

                return title;
            }
        }

        /// <summary>
        /// Returns null for non-Word documents; modificationCount and returnSection are passed
        /// unchanged to the adapter, which decides the range.
        /// </summary>
        public EditDTO GetSmartEditRange (LoginContext loginContext, int documentId, int modificationCount, string paragraphId, bool returnSection)
        {
            Document document = _bsMgr.ReviewManager.GetDocument ((RdbTransaction) null, documentId);
            if (document.FormatName == FileFormatList.FILE_FORMAT_MSWORD ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCX ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_RTF ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOT ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX)
            {
                return _bsMgr.FileFormatManager.GetFileFormatAdapter (document.FormatName).GetSmartEditRange (documentId, modificationCount, paragraphId, returnSection);
            }

            return null;
        }

        /// <summary>
        /// Returns false for any non-Word format, so callers cannot tell an unsupported format from
        /// an invalid range.
        /// </summary>
        public bool ValidateSmartEditRange (LoginContext loginContext, int documentId, EditDTO edit, EditDTO[] editsDto)
        {
            Document document = _bsMgr.ReviewManager.GetDocument ((RdbTransaction) null, documentId);
            if (document.FormatName == FileFormatList.FILE_FORMAT_MSWORD ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCX ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_RTF ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOT ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX)
            {
                return _bsMgr.FileFormatManager.GetFileFormatAdapter (document.FormatName).ValidateSmartEditRange (documentId, edit, editsDto);
            }

            return false;
        }

        /// <summary>
        /// Same check as ValidateSmartEditRange but with no LoginContext, for callers that have no
        /// login; the adapter call is identical.
        /// </summary>
        public bool ValidateSmartEditRangeForOfflineReview (int documentId, EditDTO edit, EditDTO[] editsDto)
        {
            Document document = _bsMgr.ReviewManager.GetDocument ((RdbTransaction) null, documentId);
            if (document.FormatName == FileFormatList.FILE_FORMAT_MSWORD ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCX ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_RTF ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOT ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX)
            {
                return _bsMgr.FileFormatManager.GetFileFormatAdapter (document.FormatName).ValidateSmartEditRange (documentId, edit, editsDto);
            }

            return false;
        }

        public CellDTO GetExcelResultText (LoginContext loginContext, int documentId, int modificationCount, string paragraphId)
        {
            Document document = _bsMgr.ReviewManager.GetDocument ((RdbTransaction) null, documentId);
            // Eight Excel variants are accepted here (xls-style, xlsx, xlsm, xltm, xltx, xlam,
            // xlsb, xlt); any other format returns null.
            if (document.FormatName == FileFormatList.FILE_FORMAT_MSEXCEL ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSEXCEL_XLSX ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSEXCEL_XLSM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSEXCEL_XLTM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSEXCEL_XLTX ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSEXCEL_XLAM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSEXCEL_XLSB ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSEXCEL_XLT)
            {
                return _bsMgr.FileFormatManager.GetFileFormatAdapter (document.FormatName).GetExcelResultText (documentId, modificationCount, paragraphId);
            }

            return null;
        }

        /// <summary>
        /// Returns null for non-Word documents; otherwise the adapter resolves what lies between
        /// startId and endId.
        /// </summary>
        public string[] GetExistingRange (LoginContext loginContext, int documentId, string startId, string endId)
        {
            Document document = _bsMgr.ReviewManager.GetDocument ((RdbTransaction) null, documentId);
            if (document.FormatName == FileFormatList.FILE_FORMAT_MSWORD ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCX ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_RTF ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOT ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM ||
                document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX)
            {
                return _bsMgr.FileFormatManager.GetFileFormatAdapter (document.FormatName).GetExistingRange (documentId, startId, endId);
            }

            return null;
        }

        public XmlElement GetTableOfContents (LoginContext loginContext, int documentId, int reviewId)
        {
            // Goes through _bsMgr.GetDocument with the login and review, not the raw ReviewManager
            // lookup, and the contents are read at that DTO's current ModificationCount.
            DocumentDTO documentDto = _bsMgr.GetDocument (loginContext, documentId, reviewId);
            return _bsMgr.FileFormatManager.GetFileFormatAdapter (documentDto.FormatName).GetTableOfContents (documentId, documentDto.ModificationCount);
        }

        public FileContentDTO GetImageFromDocument (LoginContext loginContext, int documentId, int modificationCount, string imageId, Stream outputStream)
        {
            Document document = _bsMgr.ReviewManager.GetDocument ((RdbTransaction) null, documentId);
            // -1 selects the document's current version: with ModificationCount 7, a request for
            // -1 reads version 7 and a request for 3 reads version 3.
            int modCount = modificationCount == -1 ? document.ModificationCount : modificationCount;
            FileContentDTO result = _bsMgr.FileFormatManager.GetFileFormatAdapter (document.FormatName).GetImageFromDocument (documentId, imageId, modCount, outputStream);
            if (result == null)
            {
                return null;
            }

            // complete the file name, extension, content type

            string extension = result.FileExtension;
            // The adapter may leave the extension, content type or file name empty; the steps
            // below fill them in from imageId only where they are still empty.
            if (string.IsNullOrEmpty (extension))
            {
                // get extension from image id
                try
                {
                    // Example: imageId "media/pic.png" gives ".png". The catch keeps an imageId
                    // with characters that Path rejects from failing the whole request; the
                    // extension then stays null.
                    extension = Path.GetExtension (imageId);
                }
                catch (ArgumentException) // invalid char in allowed image id
                {
                    extension = null;
                }
            }

            if (!string.IsNullOrEmpty (extension))
            {
                result.FileExtension = extension;
                // The guessed format only supplies a content type if the adapter gave none; an
                // extension with no known format leaves ContentType as it was.
                FileFormatDTO format = _bsMgr.FileFormatManager.GuessFormat (extension, null);
                if (format != null && string.IsNullOrEmpty (result.ContentType))
                {
                    result.ContentType = format.DefaultContentType;
                }
            }

            if (string.IsNullOrEmpty (result.FileName))
            {
                try
                {
                    // Example: "media/pic.png" gives the name "pic.png"; if Path rejects imageId,
                    // FileName stays empty.
                    result.FileName = Path.GetFileName (imageId);
                }
                catch (ArgumentException) // invalid char in allowed image id
                {
                }
            }

            return result;
        }

        public void GetDocumentContents (LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDto, Stream outputStream)
        {
            // Reviews.NO_REVIEW means the document is read outside any review, so no review is
            // loaded and no subject list is built.
            Document document = _bsMgr.ReviewManager.GetDocument ((RdbTransaction) null, docMarkUpParamsDto.DocumentId);
            Review review = docMarkUpParamsDto.ReviewId == Reviews.NO_REVIEW ? null :
                _bsMgr.ReviewManager.GetReview ((RdbTransaction) null, docMarkUpParamsDto.ReviewId);

            // Subject ids must be worked out before the DTO is changed below, because
            // GetCallerSubjectIds reads ListCommentParamsDTO.SubjectIds as the caller sent it.
            int[] subjectIds = GetCallerSubjectIds (loginContext, docMarkUpParamsDto, review);

            if (docMarkUpParamsDto.ListCommentParamsDTO != null)
            {
                // Copies the document and review ids into the comment filter so it cannot point at
                // a different document or review than the one being rendered.
                docMarkUpParamsDto.ListCommentParamsDTO.DocumentId = docMarkUpParamsDto.DocumentId;
                docMarkUpParamsDto.ListCommentParamsDTO.ReviewId = docMarkUpParamsDto.ReviewId;
            }

            // Overwrites any SubjectId sent in the DTO with the logged-in subject; the passed DTO
            // is changed in place and keeps these values after the call.
            docMarkUpParamsDto.SubjectId = loginContext.SubjectId;

            _bsMgr.FileFormatManager.GetFileFormatAdapter (document.FormatName).GetDocumentContents (loginContext, docMarkUpParamsDto, subjectIds, outputStream);
        }

        /// <summary>
        /// Resolves whose comments the caller sees, checking in order: no review gives null; an
        /// explicit SubjectIds list in the comment filter is used as given; then the review's
        /// permissible participants; then the owner alone for a sysadmin viewing someone else's
        /// independent review; otherwise null.
        /// </summary>
        public int[] GetCallerSubjectIds (LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDto, Review review)
        {
            if (review == null)
            {
                return null;
            }

            if (docMarkUpParamsDto.ListCommentParamsDTO?.SubjectIds != null)
            {
                // ToArray copies the caller's list, so later changes to the DTO's list do not
                // affect the returned ids.
                return docMarkUpParamsDto.ListCommentParamsDTO.SubjectIds.ToArray ();
            }

            // no subject ID is specified, use default rule

            int[] permissibleSubjectIds = _bsMgr.ReviewManager.ListPermissibleParticipantSubjectIds (loginContext, review.ObjectId, true);
            // A non-null result from the permission lookup wins, even when the caller is a
            // sysadmin.
            if (permissibleSubjectIds != null)
            {
                return permissibleSubjectIds;
            }

            // a sys admin who does not own an independent review gets the owner's view
            if (review.Independent == true &&
                review.OwnerId != loginContext.SubjectId &&
                _bsMgr.IsSysAdmin (loginContext))
            {
                // Example: review owned by subject 10, Independent true, caller 20 is a sysadmin,
                // no permissible list: the result is { 10 }.
                return new int[] { review.OwnerId };
            }

            return null;
        }

        public void GetReconReportAsExcel (LoginContext loginContext, int reviewId, Stream stream)
        {
            // Gathers the review, owner, requester, documents, status codes, edit roles, comments
            // and participants, adds commenters who are no longer participants, and writes the
            // finished workbook bytes to the stream.
            Log.Debug (string.Format ("Generating Reconcile Report for review : {0}", reviewId));
            Log.Debug ("Start fetching review, owner, participants, document details.");

            ReviewDTO review = _bsMgr.GetReview (loginContext, reviewId);
            SubjectDTO ownerSubject = _bsMgr.GetSubject (loginContext, review.OwnerId);
            SubjectDTO reportRequesterSubject = _bsMgr.GetSubject (loginContext, loginContext.SubjectId);
            ReviewDocumentDTO[] reviewDocuments = _bsMgr.ListReviewDocuments (loginContext, reviewId, true, false);
            StatusCodeCache statusCodes = _bsMgr.StatusCodes;
            ExtendedEditRoleDTO[] extendedEditRoles = _bsMgr.ListExtendedEditRoles (loginContext, new ListExtendedEditRoleDTO { ReviewId = reviewId });

            Log.Debug ("Start fetching comments.");

            // only fetch comment like count if needed
            bool commentLikeSetting = _bsMgr.IsPermittedByConfiguration (loginContext, ObjectType.REVIEW, reviewId, "AllowAgreeDisagree");
            // DocumentId 0 fetches comments for all documents of the review; like counts are
            // requested only when the review allows agree/disagree, while the like list is always
            // requested.
            CommentDTO[] tccomments = _bsMgr.ListComments (loginContext, new ListCommentParamsDTO { ReviewId = reviewId, DocumentId = 0, IncludeCommentLikeCount = commentLikeSetting, IncludeCommentLikeList = true, LoginContextSubjectId = loginContext.SubjectId }); // get all comments for all documents
            // Sorts by ParagraphId and then UpdateDate, so each paragraph's comments come out in
            // time order.
            CommentDTO[] comments = tccomments.OrderBy (c => c.ParagraphId).ThenBy (c => c.UpdateDate).ToArray ();
            ParticipantDTO[] currentParticipants = _bsMgr.ListParticipants (loginContext, reviewId, true);
            IEnumerable<int> currentParticipantIDs = currentParticipants.Select (p => p.SubjectId).Distinct ();
            // A comment whose ThreadCommentId equals its own ObjectId starts a thread; only those
            // authors count as commenters for the participant check.
            IEnumerable<int> commenters = comments.Where (c => c.ThreadCommentId == c.ObjectId).Select (c => c.SubjectId).Distinct ();
            IEnumerable<int> notParticipatedCommenters = commenters.Where (cid => !currentParticipantIDs.Contains (cid));

            // Add ex reviewer commenters to Participant List
            List<ParticipantDTO> participantDTOs = new List<ParticipantDTO> (currentParticipants);
            // Worked example: participants {5, 7} and thread authors {5, 9}: subject 9 is added as
            // a participant that points at this review, and a subject that GetSubject cannot find
            // is left out.
            foreach (int notParticipatedCommenter in notParticipatedCommenters)
            {
                SubjectDTO sdto = _bsMgr.GetSubject (loginContext, notParticipatedCommenter);

                if (sdto != null)
                {
                    ParticipantDTO pdto = new ParticipantDTO
                    {
                        SubjectDTO = sdto,
                        SubjectId = sdto.ObjectId,
                        ReviewDTO = review,
                        ReviewId = review.ObjectId
                    };
                    participantDTOs.Add (pdto);
                }
            }

            // Get Delegates, Reconcilers, Commenters for summary count
            IEnumerable<int> commenterSubjectsIds = comments.Select (c => c.SubjectId).Distinct ();
            // The subjects for the summary counts are the union of delegating subjects,
            // reconcilers and every comment author (replies included); each id is looked up once
            // and ids with no subject are dropped.
            IEnumerable<int> delegatedBySubjectsIds = currentParticipants.Select (p => p.DelegatedBy);
            IEnumerable<int> reconcilerSubjectsIds = comments.Select (c => c.ReconcileSubjectId);
            IEnumerable<int> reportSubjectIDs = delegatedBySubjectsIds.Union (reconcilerSubjectsIds).Union (commenterSubjectsIds).Distinct ();
            List<SubjectDTO> reportSubjectDTOs = new List<SubjectDTO> ();
            foreach (int subjId in reportSubjectIDs)
            {
                SubjectDTO sdto = _bsMgr.GetSubject (loginContext, subjId);
                if (sdto != null)
                {
                    reportSubjectDTOs.Add (sdto);
                }
            }

            Log.Debug ("Generating Excel Document.");

            var opts = new TaraExcelReportManager.ReconciliationReportSetting ();
            opts.ShowAttachment = _bsMgr.IsPermittedByConfiguration (loginContext, ObjectType.REVIEW, review.ObjectId, "CommentAttachment");
            opts.ShowReviewTime = _bsMgr.IsPermittedByConfiguration (loginContext, ObjectType.REVIEW, review.ObjectId, "ReviewTime");

            // Can be null when the requester is neither a participant nor a former commenter;
            // Utils.ShowSubteamNames receives that value as it is.
            var loggedInParticipant = participantDTOs.FirstOrDefault (p => p.SubjectId == loginContext.SubjectId);
            opts.ShowSubteamNames = Utils.ShowSubteamNames (_bsMgr, loginContext, review, loggedInParticipant);
            opts.ShowCapacity = _bsMgr.IsCapacityEnabled (loginContext, reviewId);
            opts.ShowOpinion = _bsMgr.IsOpinionEnabled (loginContext, reviewId);

            var metricsValues = _bsMgr.ListReviewMetricsValues (loginContext, reviewId);
            var objExcelReportMgr = new TaraExcelReportManager ();
            // The report manager is handed this RenderManager as well as the data, so it can call
            // back into members here while building the workbook.
            var al = objExcelReportMgr.GenerateReconciliationReport (Log, _bsMgr, this, opts, statusCodes, review, ownerSubject, reportRequesterSubject, participantDTOs.ToArray (), reportSubjectDTOs.ToArray (), reviewDocuments, comments, extendedEditRoles, metricsValues.ToArray ());

            // Writes the whole byte array at the stream's current position; the stream is neither
            // flushed nor closed here, which is left to the caller.
            stream.Write (al.DocumentByteArray, 0, al.DocumentByteArray.Length);
        }

        public void ReplaceMentionText (bool isReportDownload, List<CommentManager.ParagraphCommentDetails> paragraphs, IReadOnlyDictionary<int, string> participantColors, IEnumerable<Comment> paragraphsComments)
        {
            // Downloaded reports and HTML reports differ only in the formatter; both share the
            // parser and get the participant colour map.
            IMentionRenderer<string> renderer =
                isReportDownload ?
                new MentionRenderer<string> (new MentionParser (), new DownloadReportMentionFormatter (participantColors)) :
                new MentionRenderer<string> (new MentionParser (), new HtmlReportMentionFormatter (participantColors));

            // Flattens paragraph, comment group and comment into one sequence of texts, so Analyze
            // sees every comment text at once and can look the mentioned subjects up in one
            // ListSubjectsByIds call.
            var commentText = paragraphs.SelectMany (x => x.Comments).SelectMany (x => x).Select (x => x.CommentText);

            renderer.Analyze (commentText, x => _bsMgr.UserManager.ListSubjectsByIds (x));

            // Rewrites CommentText in place on the paragraphsComments objects; the analysed text
            // comes from paragraphs, so mentions in comments not also found there depend on the
            // renderer's own handling.
            foreach (var comment in paragraphsComments)
            {
                // for a downloaded report the comment text is HTML-encoded before the mentions are rendered
                if (isReportDownload)
                {
                    // Encoding happens before rendering, so user text such as "a<b" becomes
                    // "a&lt;b" while the markup that RenderText then adds for mentions stays
                    // unescaped.
                    comment.CommentText = HttpUtility.HtmlEncode (comment.CommentText);
                }

                comment.CommentText = renderer.RenderText (comment.CommentText);
            }
        }

        public void GetDocumentWithoutEditSection (LoginContext loginContext, DocumentDTO documentDto, int editId)
        {
            // Both streams are nulled after a normal close so the finally block only closes what
            // is still open after an exception.
            Stream outStream = null, wordmlStream = null;
            string tempFileName = null;
            // Example: document 42 writes to "<root>/42.wordml.0.xml"; FileMode.Create below
            // overwrites any earlier file of that name.
            string wordmlFileName = documentDto.ObjectId + ".wordml.0.xml";

            try
            {
                string rootDir = _bsMgr.FileStore.GetRootDir (documentDto.ObjectId);
                outStream = new FileStream (rootDir + '/' + wordmlFileName, FileMode.Create);
                // Reads the stored "wordml" file under key "1" at the document's current
                // ModificationCount as the source of the transform.
                wordmlStream = _bsMgr.FileStore.GetFile (documentDto.ObjectId, "wordml", "1", documentDto.ModificationCount);

                // fetch editable sections that needed to be excluded from output document.
                ListEditDTO listEditDto = new ListEditDTO () { ObjectId = editId };
                // editId is set as the ObjectId of the list filter, so the zones returned are
                // those the zone manager matches to that edit.
                IList<EditDTO> editableSections = _bsMgr.ZoneManager.ListZones (null, listEditDto);

                // create a temp xml file holding coordinate of editable sections
                XmlDocument editsDoc = new XmlDocument ();
                // Builds a file such as <Edits><Edit EditId="12" StartParagraphId="p3"
                // EndParagraphId="p9" SubjectId="5" Status="..."/></Edits>; the stylesheet reads
                // these bounds to decide what to drop.
                XmlElement editsEl = editsDoc.CreateElement ("Edits");
                editsDoc.AppendChild (editsEl);
                foreach (EditDTO editDto in editableSections)
                {
                    XmlElement editEl = editsDoc.CreateElement ("Edit");
                    editEl.SetAttribute ("EditId", editDto.ObjectId.ToString ());
                    editEl.SetAttribute ("StartParagraphId", editDto.StartParagraphId);
                    editEl.SetAttribute ("EndParagraphId", editDto.EndParagraphId);
                    editEl.SetAttribute ("SubjectId", editDto.SubjectId.ToString ());
                    editEl.SetAttribute ("Status", editDto.EditInWordStatus);
                    editsEl.AppendChild (editEl);
                }

                tempFileName = _bsMgr.GetTempFilename ("edit", "xml");

                // save the edit spec XML doc.
                editsDoc.Save (tempFileName);

                string xsltPath = _bsMgr.ConfigDir + "/XSL/ExcludeEditableSection.xsl";
                XPathDocument doc = new XPathDocument (wordmlStream);
                XslCompiledTransform transform = new XslCompiledTransform ();
                // XsltSettings(true, false) enables document() but not scripts; the stylesheet
                // gets only the temp file's path through the "Edits" parameter, so it has to load
                // that file itself.
                transform.Load (xsltPath, new XsltSettings (true, false), new XmlUrlResolver ());

                XsltArgumentList arguments = new XsltArgumentList ();
                arguments.AddParam ("Edits", "", tempFileName);
                Log.Debug ("starting transform " + xsltPath);
                transform.Transform (doc, arguments, outStream);
                Log.Debug ("transform " + xsltPath + " completed");
                // Deletes the spec file as soon as the transform is done; the finally block
                // repeats the delete for the case where an exception skipped this line.
                Utils.DeleteFileSilent (tempFileName);

                wordmlStream.Close ();
                wordmlStream = null;
                outStream.Close ();
                outStream = null;
            }
            finally
            {
                // Runs on success and failure; after a normal run both streams are already null,
                // and the delete targets a file that is already gone.
                Utils.CloseStreamSilent (wordmlStream);
                Utils.CloseStreamSilent (outStream);
                Utils.DeleteFileSilent (tempFileName);
            }
        }

        public XmlElement GenerateAuditReport (int documentId, int reviewId, XmlElement optionsEl)
        {
            // Review details show by default only when optionsEl is null; once optionsEl is given,
            // each flag comes from ParseOptionalBool with false as its second argument, and the
            // same element also drives the participant columns.
            bool showReviewDetails = true;
            if (optionsEl != null)
            {
                showReviewDetails = Utils.ParseOptionalBool (optionsEl.GetAttribute ("showReviewDetails"), false);
            }

            Document doc = _bsMgr.ReviewManager.GetDocument ((RdbTransaction) null, documentId);
            Review rev = _bsMgr.ReviewManager.GetReview ((RdbTransaction) null, reviewId);
            string reviewTitle = rev.Title;
            string reviewDescription = rev.Description;
            string reviewEndDate = _bsMgr.FormatDateForDisplay (rev.EndDate, true);

            string documentTitle = doc.Title;

            // <xDoc><xhtml><head><style/></head><body><h2/><h3/><table><tr><td><span/></td><td><span/></td></tr></table></body></xhtml></xDoc>

            XmlDocument xDoc = new XmlDocument ();

            // The tree is xDoc > xhtml > head/body; the returned value is the xDoc element, not
            // the XmlDocument, and it still belongs to xDoc.
            XmlElement xDocEl = xDoc.CreateElement ("xDoc");
            xDoc.AppendChild (xDocEl);

            XmlElement xhtmlEl = xDoc.CreateElement ("xhtml");
            xDocEl.AppendChild (xhtmlEl);

            XmlElement headEl = xDoc.CreateElement ("head");
            xhtmlEl.AppendChild (headEl);

            XmlAttribute typeAttr = xDoc.CreateAttribute ("type");
            XmlElement styleEl = xDoc.CreateElement ("style");
            // Attributes.Append returns the attribute it added, which lets the value be set in the
            // same expression; the same pattern is used for every class attribute below.
            styleEl.Attributes.Append (typeAttr).Value = "text/css";
            StringBuilder sb = new StringBuilder ();
            // Only tables with class grid or hovergrid get borders and padding; the tables created
            // below use grid.
            sb.Append ("table.grid, table.hovergrid { border-collapse: collapse; } ").Append (
                "table.grid tr, table.hovergrid tr { } ").Append (
                "table.grid td, table.hovergrid td { padding: 1px 4px; border: black solid 1px; vertical-align:top; background-color:#ffffff; } ");
            styleEl.InnerText = sb.ToString ();
            headEl.AppendChild (styleEl);

            XmlElement bodyEl = xDoc.CreateElement ("body");
            xhtmlEl.AppendChild (bodyEl);

            XmlElement reportHeaderEl = xDoc.CreateElement ("h2");
            reportHeaderEl.InnerText = "report for review " + reviewTitle;
            bodyEl.AppendChild (reportHeaderEl);

            reportHeaderEl = xDoc.CreateElement ("h3");
            reportHeaderEl.InnerText = "document " + documentTitle;
            bodyEl.AppendChild (reportHeaderEl);

            reportHeaderEl = xDoc.CreateElement ("h3");
            // The generation time uses the local server clock through the same display formatting
            // as the review end date.
            reportHeaderEl.InnerText = "report generated on " + _bsMgr.FormatDateForDisplay (DateTime.Now, true);
            bodyEl.AppendChild (reportHeaderEl);

            if (showReviewDetails)
            {
                reportHeaderEl = xDoc.CreateElement ("h3");
                reportHeaderEl.InnerText = "review details";
                bodyEl.AppendChild (reportHeaderEl);

                XmlElement reviewTableEl = xDoc.CreateElement ("table");
                typeAttr = xDoc.CreateAttribute ("class");
                reviewTableEl.Attributes.Append (typeAttr).Value = "grid";
                bodyEl.AppendChild (reviewTableEl);

                AuditReportSummaryDetails (xDoc, reviewTableEl, "Title", "ReviewTitle", reviewTitle);
                AuditReportSummaryDetails (xDoc, reviewTableEl, "Description", "ReviewDescription", reviewDescription);
                AuditReportSummaryDetails (xDoc, reviewTableEl, "End Date", "ReviewEndDate", reviewEndDate);
            }

            // IsMultiphase decides the layout: one participant section per child review, each with
            // a "review <title>" heading, or a single section for the review itself with no extra
            // heading.
            IReviewFlow reviewFlowHelper = _bsMgr.GetReviewFlow (rev.ReviewFlow);

            // for a multiphase review report the participants of every child review
            if (reviewFlowHelper.IsMultiphase)
            {
                IList<Review> childReviews = _bsMgr.ReviewManager.ListChildReviews (null, reviewId);
                foreach (Review cr in childReviews)
                {
                    AuditReportParticipant (documentId, cr.ObjectId, xDoc, bodyEl, optionsEl, cr.Title);
                }
            }
            else
            {
                // string.Empty here is what suppresses the per-review heading in
                // AuditReportParticipant.
                AuditReportParticipant (documentId, reviewId, xDoc, bodyEl, optionsEl, string.Empty);
            }

            return xDocEl;
        }

        /// <summary>
        /// Appends one two-cell row: the label in a plain span and the value in a span whose class
        /// (for example ReviewTitle) lets styles or later processing pick the value out.
        /// </summary>
        private void AuditReportSummaryDetails (XmlDocument xDoc, XmlElement el, string text, string className, string value)
        {
            XmlElement trEl = xDoc.CreateElement ("tr");
            el.AppendChild (trEl);
            XmlElement headerTdEl = xDoc.CreateElement ("td");
            trEl.AppendChild (headerTdEl);
            XmlElement valueTdEl = xDoc.CreateElement ("td");
            trEl.AppendChild (valueTdEl);

            XmlElement spanEl = xDoc.CreateElement ("span");
            spanEl.InnerText = text;
            headerTdEl.AppendChild (spanEl);

            spanEl = xDoc.CreateElement ("span");
            spanEl.InnerText = value;

            XmlAttribute classAttr = xDoc.CreateAttribute ("class");
            spanEl.Attributes.Append (classAttr).Value = className;
            valueTdEl.AppendChild (spanEl);
        }

        private void AuditReportParticipant (int documentId, int reviewId, XmlDocument xmlDoc, XmlElement bodyEl, XmlElement optionsEl, string reviewTitle)
        {
            // Participants are loaded as business objects and converted to DTOs so the row data
            // can be read from SubjectDTO.
            IList<Participant> parts = _bsMgr.ReviewManager.ListParticipants (null, reviewId, 0, true);
            IList<ParticipantDTO> partList = (IList<ParticipantDTO>)BusinessObjectManager.BusinessObjectsToDtos<ParticipantDTO> (parts);

            if (reviewTitle != string.Empty)
            {
                var reviewHeading = xmlDoc.CreateElement ("h3");
                reviewHeading.InnerText = "review " + reviewTitle;
                bodyEl.AppendChild (reviewHeading);
            }

            XmlElement reportHeaderEl = xmlDoc.CreateElement ("h3");
            reportHeaderEl.InnerText = "participants";
            bodyEl.AppendChild (reportHeaderEl);

            XmlElement partTableEl = xmlDoc.CreateElement ("table");
            XmlAttribute classAttr = xmlDoc.CreateAttribute ("class");
            partTableEl.Attributes.Append (classAttr).Value = "grid";
            bodyEl.AppendChild (partTableEl);

            // get comment counts for all participants

            CommentStatsParamsDTO commentStatsParamsDto = new CommentStatsParamsDTO ();

            // The assignment expression both attaches the new filter to the stats request and
            // keeps a local reference for filling it in.
            var listCommentParams = (commentStatsParamsDto.ListCommentParamsDTO = new ListCommentParamsDTO ());

            // examine the comments for all participants
            commentStatsParamsDto.GroupBySubjectId = true;
            // Counts are grouped by subject and limited to this review, this document and head
            // comments, so replies do not raise a participant's count.
            listCommentParams.ReviewId = reviewId;
            listCommentParams.DocumentId = documentId;
            listCommentParams.HeadCommentsOnly = true; // count head comments only

            CommentStatsDTO[] commentStatsDtos = _bsMgr.CommentManager.GetCommentStats (commentStatsParamsDto);

            // The first call, with tableHeader true and empty values, writes the column header
            // row; it uses the same column flags as the data rows so headers and cells line up.
            AuditReportParticipantDetails (xmlDoc, partTableEl, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, true, optionsEl);
            // The review's documents are passed to the user manager to choose the best-matching
            // external source name for each participant's login name.
            IList<Document> attDocs = _bsMgr.ReviewManager.ListDocuments ((RdbTransaction) null, reviewId, true, true);
            foreach (ParticipantDTO p in partList)
            {
                // "P" selects the participant status code table, which turns the stored status
                // into its description.
                string partStatus = _bsMgr.StatusCodes.GetStatusCodeDesc ("P", p.Status);
                // work out the comment count
                int commentCount = 0;
                // Linear search over the stats: a participant with no stats entry keeps a count of
                // 0, and the first matching entry is used.
                foreach (CommentStatsDTO cs in commentStatsDtos)
                {
                    if (cs.SubjectId == p.SubjectId)
                    {
                        commentCount = cs.Count;
                        break;
                    }
                }

                string bestExtSrcName = _bsMgr.UserManager.GetSubjectExtSourceBestMatchUsingDocuments (null, p.SubjectId, attDocs);
                Subject s = _bsMgr.UserManager.GetSubject ((RdbTransaction) null, p.SubjectId, true);
                SubjectExtSource bestExtSrc = s.GetFirstSubjectExtSource (bestExtSrcName);

                // The login name column shows SubjectRef from the external source chosen above,
                // not a field of the participant DTO.
                AuditReportParticipantDetails (xmlDoc, partTableEl, p.SubjectDTO.FullName, bestExtSrc.SubjectRef, p.SubjectDTO.MailAddress, partStatus, p.Role, p.Summary, commentCount, false, optionsEl);
            }
        }

        /// <summary>
        /// Writes one table row: a header row when tableHeader is true, otherwise a data row with
        /// class Participant. Each shown column gets a td holding one span; data spans carry a
        /// class named for the column.
        /// </summary>
        private void AuditReportParticipantDetails (XmlDocument xDoc, XmlElement el, string pUserName, string pLoginName, string pEmail, string pStatus, string pRole, string pSummary, int pCommentCount, bool tableHeader, XmlElement colOptions)
        {
            bool showUserName = true;
            bool showLoginName = true;
            bool showEmail = true;
            bool showParticipantStatus = true;
            bool showParticipantRole = true;
            bool showParticipantSummary = true;
            bool showParticipantCommentCount = true;

            // All seven columns show when colOptions is null; otherwise each flag comes from its
            // own attribute, so if only showEmail yields true, the header is a single "Email" cell
            // and each data row a single span of class Email.
            if (colOptions != null)
            {
                showUserName = Utils.ParseOptionalBool (colOptions.GetAttribute ("showUserName"), false);
                showLoginName = Utils.ParseOptionalBool (colOptions.GetAttribute ("showLoginName"), false);
                showEmail = Utils.ParseOptionalBool (colOptions.GetAttribute ("showEmail"), false);
                showParticipantStatus = Utils.ParseOptionalBool (colOptions.GetAttribute ("showParticipantStatus"), false);
                showParticipantRole = Utils.ParseOptionalBool (colOptions.GetAttribute ("showParticipantRole"), false);
                showParticipantSummary = Utils.ParseOptionalBool (colOptions.GetAttribute ("showParticipantSummary"), false);
                showParticipantCommentCount = Utils.ParseOptionalBool (colOptions.GetAttribute ("showParticipantCommentCount"), false);
            }

            // Created up front but attached only to data rows; header rows stay without a class.
            XmlAttribute typeAttr = xDoc.CreateAttribute ("class");
            XmlElement rowEl = xDoc.CreateElement ("tr");
            if (!tableHeader)
            {
                rowEl.Attributes.Append (typeAttr).Value = "Participant";
            }

            el.AppendChild (rowEl);

            XmlElement colEl, spanEl;
            if (showUserName)
            {
                spanEl = xDoc.CreateElement ("span");
                if (tableHeader)
                {
                    spanEl.InnerText = "User name";
                }
                else
                {
                    spanEl.InnerText = pUserName;
                    typeAttr = xDoc.CreateAttribute ("class");
                    spanEl.Attributes.Append (typeAttr).Value = "UserName";
                }

                colEl = xDoc.CreateElement ("td");
                colEl.AppendChild (spanEl);
                rowEl.AppendChild (colEl);
            }

            if (showLoginName)
            {
                spanEl = xDoc.CreateElement ("span");
                if (tableHeader)
                {
                    spanEl.InnerText = "Login name";
                }
                else
                {
                    spanEl.InnerText = pLoginName;
                    typeAttr = xDoc.CreateAttribute ("class");
                    spanEl.Attributes.Append (typeAttr).Value = "LoginName";
                }

                colEl = xDoc.CreateElement ("td");
                colEl.AppendChild (spanEl);
                rowEl.AppendChild (colEl);
            }

            if (showEmail)
            {
                spanEl = xDoc.CreateElement ("span");
                if (tableHeader)
                {
                    spanEl.InnerText = "Email";
                }
                else
                {
                    spanEl.InnerText = pEmail;
                    typeAttr = xDoc.CreateAttribute ("class");
                    spanEl.Attributes.Append (typeAttr).Value = "Email";
                }

                colEl = xDoc.CreateElement ("td");
                colEl.AppendChild (spanEl);
                rowEl.AppendChild (colEl);
            }

            if (showParticipantStatus)
            {
                spanEl = xDoc.CreateElement ("span");
                if (tableHeader)
                {
                    spanEl.InnerText = "Status";
                }
                else
                {
                    spanEl.InnerText = pStatus;
                    typeAttr = xDoc.CreateAttribute ("class");
                    spanEl.Attributes.Append (typeAttr).Value = "ParticipantStatus";
                }

                colEl = xDoc.CreateElement ("td");
                colEl.AppendChild (spanEl);
                rowEl.AppendChild (colEl);
            }

            if (showParticipantRole)
            {
                spanEl = xDoc.CreateElement ("span");
                if (tableHeader)
                {
                    spanEl.InnerText = "Role";
                }
                else
                {
                    spanEl.InnerText = pRole;
                    typeAttr = xDoc.CreateAttribute ("class");
                    spanEl.Attributes.Append (typeAttr).Value = "ParticipantRole";
                }

                colEl = xDoc.CreateElement ("td");
                colEl.AppendChild (spanEl);
                rowEl.AppendChild (colEl);
            }

            if (showParticipantSummary)
            {
                spanEl = xDoc.CreateElement ("span");
                if (tableHeader)
                {
                    spanEl.InnerText = "Summary";
                }
                else
                {
                    spanEl.InnerText = pSummary;
                    typeAttr = xDoc.CreateAttribute ("class");
                    spanEl.Attributes.Append (typeAttr).Value = "ParticipantSummary";
                }

                colEl = xDoc.CreateElement ("td");
                colEl.AppendChild (spanEl);
                rowEl.AppendChild (colEl);
            }

            if (showParticipantCommentCount)
            {
                spanEl = xDoc.CreateElement ("span");
                if (tableHeader)
                {
                    spanEl.InnerText = "Comments";
                }
                else
                {
                    // The count is formatted with ToString under the current culture.
                    spanEl.InnerText = pCommentCount.ToString ();
                    typeAttr = xDoc.CreateAttribute ("class");
                    spanEl.Attributes.Append (typeAttr).Value = "ParticipantCommentCount";
                }

                colEl = xDoc.CreateElement ("td");
                colEl.AppendChild (spanEl);
                rowEl.AppendChild (colEl);
            }
        }

        #region RedactPrint

        /// <summary>
        /// Reconciliation form: empty paragraph colour, isRecon true, showMerged and displayImage
        /// false, and isTrackChange always passed.
        /// </summary>
        public string TransformMarkUpText (XmlNode xmlDiff, XmlDocument colorMap, bool isTrackChange, bool isClassicMode = true)
        {
            return TransformMarkUpText (xmlDiff, colorMap, string.Empty, true, false, isTrackChange, false, isClassicMode);
        }

        /// <summary>
        /// Used by report to transform MarkUpText for HTML.
        /// </summary>
        /// <param name="xmlDiff"></param>
        /// <param name="showMerged"> show only overlapping comments instead of diff comments</param>
        /// <returns></returns>
        public string TransformMarkUpText (XmlNode xmlDiff, bool showMerged, bool isClassicMode = true)
        {
            // Report form: no colour map, isRecon false, and isTrackChange null, so that parameter
            // is left out and the stylesheet uses its own default.
            return TransformMarkUpText (xmlDiff, null, string.Empty, false, showMerged, null, false, isClassicMode: isClassicMode);
        }

        /// <summary>
        /// Feeds the diff node through the cached Diff2Xhtml stylesheet with flags as lower-case
        /// string parameters and returns the result as one HTML string.
        /// </summary>
        public string TransformMarkUpText (XmlNode xmlDiff, XmlDocument colorMap, string paragraphColor, bool isRecon, bool showMerged, bool? isTrackChange, bool displayImage, bool isClassicMode = true)
        {
            XmlReaderSettings xrs = new XmlReaderSettings ();
            xrs.ValidationType = ValidationType.None;
            // Inline DTDs in the diff are parsed, and with no resolver no external DTD or entity
            // file is fetched.
            xrs.DtdProcessing = DtdProcessing.Parse;
            xrs.XmlResolver = null;
            XmlNodeReader xnr = new XmlNodeReader (xmlDiff);
            var xr = XmlReader.Create (xnr, xrs);

            StringWriter sw = new StringWriter ();
            XmlTextWriter writer = new XmlTextWriter (sw);
            XsltArgumentList arguments = new XsltArgumentList ();
            if (colorMap != null)
            {
                arguments.AddParam ("colorMap", "", colorMap);
            }

            // An empty paragraphColor is still passed; only null omits the parameter.
            if (paragraphColor != null)
            {
                arguments.AddParam ("paragraphColor", "", paragraphColor);
            }

            // bool.ToString gives "True"/"False", so lower-casing under the invariant culture
            // yields the "true"/"false" strings the stylesheet receives.
            arguments.AddParam ("isClassic", "", isClassicMode.ToString ().ToLower (CultureInfo.InvariantCulture));
            arguments.AddParam ("isRecon", "", isRecon.ToString ().ToLower (CultureInfo.InvariantCulture));
            arguments.AddParam ("showMerged", "", showMerged.ToString ().ToLower (CultureInfo.InvariantCulture));
            arguments.AddParam ("displayImage", "", displayImage.ToString ().ToLower (CultureInfo.InvariantCulture));
            if (isTrackChange.HasValue)
            {
                arguments.AddParam ("isTrackChange", "", isTrackChange.Value.ToString ().ToLower (CultureInfo.InvariantCulture));
            }

            // Uses the shared compiled transform; the first call in an instance loads the
            // stylesheet, and a load failure surfaces here.
            _diff2XhtmlTransformer.Value.Transform (xr, arguments, writer);
            // The writer is closed before reading sw so all buffered output reaches the
            // StringWriter.
            writer.Close ();
            xr.Close ();

            string markUp = sw.ToString ();
            // XmlTextWriter writes empty elements in short form such as <span/>; these two calls
            // post-process that output for a and span elements.
            markUp = HtmlUtils.FindAndFixSelfClosingATag (markUp);
            markUp = HtmlUtils.FixSelfClosingSpan (markUp);

            return markUp;
        }

        public virtual DocumentHtmlDTO GetDocumentContentsAsHtml (LoginContext loginContext, DocumentHtmlRenderingParamsDTO renderParams)
        {
            // Order matters: ValidateDocumentId may fill in DocumentId, which the cast below
            // needs; DocumentId stays null only when the review lists no documents.
            ValidateDocumentId (loginContext, renderParams);
            ValidateParagraphId (renderParams);

            DocumentDTO document = _bsMgr.GetDocument (loginContext, (int)renderParams.DocumentId, renderParams.ReviewId);
            _bsMgr.SetReviewSubjectIdsParameters (loginContext, renderParams);

            // The rendering always uses the document's current version, replacing any
            // ModificationCount the caller sent.
            renderParams.ModificationCount = document.ModificationCount;
            return _bsMgr.FileFormatManager.GetFileFormatAdapter (document.FormatName).GetDocumentContentsAsHtml (loginContext, renderParams);
        }

        private void ValidateDocumentId (LoginContext loginContext, DocumentHtmlRenderingParamsDTO renderParams)
        {
            // Loads the review's documents with the caller's login, then checks or defaults the
            // document id against that list.
            DocumentDTO[] documents = _bsMgr.ListDocuments (loginContext, renderParams.ReviewId, true, false);
            ValidateDocumentId (renderParams, documents);
        }

        private void ValidateDocumentId (DocumentHtmlRenderingParamsDTO renderParams, DocumentDTO[] documents)
        {
            if (renderParams.DocumentId != null) // document already explicitly specified, just validate it against review
            {
                int reviewId = renderParams.ReviewId;
                int documentId = (int)renderParams.DocumentId;

                // Example: the review holds documents 3 and 8 and DocumentId is 5, so a
                // TaraUserException for an item not in the current review is thrown.
                if (documents.All (d => d.ObjectId != documentId))
                {
                    throw new TaraUserException (TaraUserExceptionCode.ItemNotExistInCurrentReview,
                        $"Selected review(id:{reviewId}) does not contain this document(id:{documentId}).", string.Empty);
                }
            }
            else // assign default document, or NULL if review has no document
            {
                if (documents.Any ())
                {
                    // With no DocumentId, the first document in the list order becomes the default
                    // (3 in the example above).
                    renderParams.DocumentId = documents.First ().ObjectId;
                }
            }
        }

        private void ValidateParagraphId (DocumentHtmlRenderingParamsDTO renderParams)
        {
            // Skeleton rendering covers the whole document, so any paragraph bounds from the
            // caller are dropped.
            if (renderParams.GenerateDocumentSkeleton)
            {
                renderParams.StartParagraphId = null;
                renderParams.EndParagraphId = null; // clear IDs so that skeleton rendering won't be restricted by IDs
            }
        }

        /// <summary>
        /// Merges the per-document reconciliation docx files in tempDir, in the order of documents,
        /// into tempDir/AllReconcileReport.docx.
        /// </summary>
        public void BuildAllReconcileReport (string tempDir, DocumentDTO[] documents)
        {
            List<Source> documentSources = new List<Source> ();

            string allReconcileReportFileName = tempDir + "/" + "AllReconcileReport" + ".docx";
            OpcTransformTool encodeTool = new OpcTransformTool ();

            foreach (var item in documents)
            {
                // Example: document 42 with file "Spec.v2.docx" is expected at
                // tempDir/42_Spec.v2.docx; a document with no such file is skipped without error.
                string docWiseReconcileReportPath = tempDir + "/" + item.ObjectId + "_" + Path.GetFileNameWithoutExtension (item.FileName) + ".docx";
                if (File.Exists (docWiseReconcileReportPath))
                {
                    // URIs inside each part are encoded before the file is opened as a
                    // WmlDocument; the merged file gets DecodeUris after the build.
                    encodeTool.EncodeUris (docWiseReconcileReportPath);
                    WmlDocument wmlDocument = new WmlDocument (docWiseReconcileReportPath);
                    Source wmlDocumentSource = new Source (wmlDocument, false);
                    documentSources.Add (wmlDocumentSource);
                }
            }

            // Builds from whatever sources were found; the combined file is written even when the
            // list is empty.
            DocumentBuilder.BuildDocument (documentSources, allReconcileReportFileName, -1);

            // Check combined report size using the styles of the combined docx file.
            bool IsExceed = DocumentBuilder.ExceedDocumentStyleLength (allReconcileReportFileName);
            // The check runs on the merged file; if it fails, a plain Exception with the message
            // "ExceedDocumentStyleLength" is thrown, the merged file stays in tempDir, and
            // DecodeUris is not applied.
            if (IsExceed)
            {
                throw new Exception ("ExceedDocumentStyleLength");
            }

            encodeTool.DecodeUris (allReconcileReportFileName, null);
        }

        #endregion
    }
}
