/*
 * Builds the reconciliation report for one document in one review as an XML tree, and returns
 * either that tree or the output of a per-format XSLT template. GetReconcileReport fetches the
 * paragraph comments and lets event handlers replace them; feedback documents get a second merged
 * query. For Word formats it first drops hidden review-zone paragraphs and renders the rest as
 * HTML. It then writes styles, paragraphs, threads, comments, subject lists, edit history and
 * adapter-specific data under a single reconcile element. One participant colour map feeds mention
 * highlighting, comment colours and PDF annotation colouring. Comment annotation data is turned
 * into attributes by trying legacy XML first and JSON second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface.Events;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Events;
using Selnomex.Tara.BusinessServices.FileFormats.MSExcel;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Report;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats.MSExcel;
using Selnomex.Tara.Shared.XmlDiff;

namespace Selnomex.Tara.BusinessServices.Rendering
{
    public class ReconReportGenerator
    {
        /// <summary>
        /// Used only to log, at debug level, paragraph text that cannot be parsed while looking for
        /// a background colour.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly RenderManager _renderManager;
        private readonly BSManager _bsMgr;

        /// <summary>
        /// Maps the JSON mark type to the legacy annotation Type attribute. Several modern types
        /// share one legacy value, for example three different types all become StrikeOut. A type
        /// missing from this table makes the JSON path return false, so that comment gets
        /// containCustomData set to False.
        /// </summary>
        private static readonly Dictionary<string, string> ModernPdfToLegacyAnnotationTypeMaps = new Dictionary<string, string>
        {
            { "LineAnnotation", "Line" },
            { "EllipseAnnotation", "Circle" },
            { "PolylineAnnotation", "PolyLine" },
            { "RectangleAnnotation", "Square" },
            { "FreehandAnnotation", "Ink" },
            { "HighlightAnnotation", "Highlight" },
            { "StrikethroughAnnotation", "StrikeOut" },
            { "ReplaceTextAnnotation", "StrikeOut" },
            { "InsertTextAnnotation", "Caret" },
            { "StickyNoteAnnotation", "Text" },
            { "DeleteTextAnnotation", "StrikeOut" },
            { "BlockRedaction", "Area" },
            { "TextSelectionRedaction", "RedactedText" },
            { "RectangleRedaction", "Page" }
        };

        /// <summary>
        /// Returns the token's Value as a string, and an empty string when either the token or its
        /// Value is null, so callers never get null back.
        /// </summary>
        private static readonly Func<dynamic, string> GetDynamicValue = x => x != null ? (x.Value != null ? x.Value.ToString() : "") : "";

        public ReconReportGenerator(BSManager bsMgr, RenderManager renderManager)
        {
            _bsMgr = bsMgr;
            _renderManager = renderManager;
        }

        /// <summary>
        /// Convenience overload for non-Word output with no custom tag; the paragraph ids to
        /// highlight are computed but thrown away.
        /// </summary>
        public XmlElement GetReconcileReport(LoginContext loginContext, ListCommentParamsDTO param, bool showLinks, bool unformatted)
        {
            string paragraphIdsToHighlight;
            return GetReconcileReport(loginContext, param, showLinks, unformatted, false, null, out paragraphIdsToHighlight);
        }

        /// <summary>
        /// Changes param as a side effect (subject id parameters, include flags,
        /// ShowOpenTrackChanges set to false), so the caller sees those changes afterwards.
        /// paragraphIdsToHighlight is whatever the last raised RenderReconReportEventArgs held.
        /// </summary>
        public XmlElement GetReconcileReport(
            LoginContext loginContext, ListCommentParamsDTO param, bool showLinks, bool unformatted,
            bool isWordDocument,
            string customTag,
            out string paragraphIdsToHighlight)
        {
            // Defaults to "false" when the setting is absent and is lower-cased, so "True" also
            // matches the later comparison with "true".
            var disableTrackedChangesOnWordReconcile = Utils.ParseOptionalString(_bsMgr.ConfigManager.GetConfig("Tara.Reports.ReconcileReportAsWord.DisableTrackedChanges"),
                "false").ToLower(CultureInfo.InvariantCulture);
            var document = _bsMgr.ReviewManager.GetDocument((RdbTransaction) null, param.DocumentId);

            var review = _bsMgr.ReviewManager.GetReview((RdbTransaction) null, param.ReviewId);
            string reviewTypeName = _bsMgr.GetReviewTypeName(loginContext, review.ReviewTypeId);
            var isMSWordBaseFileFormat = _bsMgr.IsMSWordBaseFileFormat(document.FormatName);

            // Null for formats other than Word and PDF, and for PDF when no map file exists. Null
            // here skips the XSLT map1File parameter and, for PDF, skips the adapter's extra
            // reconcile info.
            string mapFileName = LocateMapFile(param, document);

            // The OOXML handling of unformatted diff text is used only for Word-based documents
            // whose server version is at least 4.2.0; for example "4.1.9" gives false.
            var useRenderingEngineOoxml = isMSWordBaseFileFormat && Utils.CompareVersionStrings(document.ServerVersion, "4.2.0") >= 0;

            // These flags must be set before the comment query below, because the query reads
            // them. Like counts are included only when AllowAgreeDisagree is permitted for the
            // review.
            _bsMgr.ReviewManager.SetReviewSubjectIdsParameters(loginContext, param);
            param.IncludeSubjectDto = true;
            param.IncludeOriginalTextForComments = true;
            param.ShowOpenTrackChanges = false;
            param.IncludeCommentLikeCount = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, param.ReviewId, "AllowAgreeDisagree");
            param.IncludeCommentLikeList = true;
            param.LoginContextSubjectId = loginContext.SubjectId;

            var paragraphsComments = _bsMgr.CommentManager.GetParagraphCommentDetailsAsList(
                param, null, null);

            // Handlers may replace ParagraphCommentDetails and set ParagraphIdsToHighlight; both
            // are read back right after RaiseEvent returns.
            var eventArgs = new RenderReconReportEventArgs
            {
                LoginContext = loginContext,
                ReviewId = param.ReviewId,
                ReviewTypeName = reviewTypeName,
                CustomTag = customTag,
                ListCommentParams = (ListCommentParamsDTO)SharedUtils.Clone(param),
                ParagraphCommentDetails = paragraphsComments
            };

            _bsMgr.RaiseEvent(eventArgs);
            paragraphsComments = eventArgs.ParagraphCommentDetails;
            paragraphIdsToHighlight = eventArgs.ParagraphIdsToHighlight;

            // Feedback documents get a second query with status and category filters cleared and
            // only B and R comment types. Its results are merged into the first list, and the
            // caller's filters are restored afterwards.
            if (document.DocumentType == "FB")
            {
                string[] commentTypes = param.CommentTypes;
                string[] status = param.Status;
                string[] category = param.CommentCategories;

                // On feedback, the question appear on B and R comment 
                // Need to change search criteria to show agree/disagree
                param.Status = null;
                param.CommentTypes = new[] { "B", "R" };
                param.CommentCategories = null;

                // new paragraphs comments introduce by agree/disagree
                foreach (var extraPara in _bsMgr.CommentManager.GetParagraphCommentDetailsAsList(param, null, null))
                {
                    // New paragraphs are appended as they are. For an existing paragraph, a thread
                    // is added only if no existing thread starts with a comment of the same
                    // ObjectId. Empty threads are always added. Example: existing threads start
                    // with comments 10 and 12, and extra threads start with 12 and 15; only the
                    // thread starting with 15 is added.
                    var existingPara = paragraphsComments.FirstOrDefault(p => p.ParagraphId == extraPara.ParagraphId);
                    if (existingPara == null)
                    {
                        paragraphsComments.Add(extraPara);
                    }
                    else
                    {
                        existingPara.Comments.AddRange(extraPara.Comments.Where(t => !t.Any() ||
                            !existingPara.Comments.Any(e => e.Any() && e.First().ObjectId == t.First().ObjectId)).ToList());
                    }
                }

                // The event is raised again with the merged list, and its highlight ids replace
                // those from the first raise.
                eventArgs = new RenderReconReportEventArgs
                {
                    LoginContext = loginContext,
                    ReviewId = param.ReviewId,
                    ReviewTypeName = reviewTypeName,
                    CustomTag = customTag,
                    ListCommentParams = (ListCommentParamsDTO)SharedUtils.Clone(param),
                    ParagraphCommentDetails = paragraphsComments
                };

                _bsMgr.RaiseEvent(eventArgs);
                paragraphsComments = eventArgs.ParagraphCommentDetails;
                paragraphIdsToHighlight = eventArgs.ParagraphIdsToHighlight;

                // restore back original status
                param.Status = status;
                param.CommentTypes = commentTypes;
                param.CommentCategories = category;
            }

            DocumentHtmlDTO documentRenderedAsHtml = null;
            var paragraphContentsById = new Dictionary<string, ParagraphHtmlDTO>();

            if (isMSWordBaseFileFormat)
            {
                // RemoveHiddenParagraphInReviewZone reads document.ReviewId for the participant
                // and edit-role lookups, so it must match the review being reported on.
                if (document.ReviewId != param.ReviewId)
                    document.ReviewId = param.ReviewId;

                //we should render only paragraphs that are under review/report.
                paragraphsComments = RemoveHiddenParagraphInReviewZone(paragraphsComments, loginContext, document);
                // Only paragraphs that survive the hidden-zone filter are rendered.
                string[] paragraphNumbers = paragraphsComments.Select(p => p.ParagraphId).ToArray();
                // Asks for the document header (its style lines) but no skeleton, with tracked
                // change mode "N".
                var renderingParams = new DocumentHtmlRenderingParamsDTO
                {
                    ReviewId = param.ReviewId,
                    DocumentId = param.DocumentId,
                    SpecificParagraphIdsToRender = paragraphNumbers,
                    GenerateDocumentSkeleton = false,
                    GenerateDocumentHeader = true,
                    RootUrl = param.RootUrl,
                    TrackedChangeMode = "N"
                };

                // When the review has not started, documentRenderedAsHtml stays null. Paragraphs
                // then fall back to their stored OriginalText and no styles element is written.
                var isReviewExists = _bsMgr.ReviewManager.IsReviewStarted(loginContext, param.ReviewId);
                if (isReviewExists)
                {
                    // only render document if it is under review state
                    documentRenderedAsHtml = _renderManager.GetDocumentContentsAsHtml(loginContext, renderingParams);
                    // skip blank lines and stylesheet comments
                    documentRenderedAsHtml.DocumentHeader = documentRenderedAsHtml.DocumentHeader.Where(s =>
                        !string.IsNullOrWhiteSpace(s) && !s.Trim().StartsWith("/*"));
                    // ToDictionary throws if two rendered paragraphs share a ParagraphId.
                    paragraphContentsById = documentRenderedAsHtml.ParagraphContents.ToDictionary(p => p.ParagraphId);
                }
            }

            var xmlDoc = new XmlDocument();

            // Formatted (HTML) output is assumed whenever the caller did not ask for unformatted
            // output.
            var settings = new ReconcileMarkupSettings
            {
                IsHtmlReport = !unformatted
            };

            var snippetUtil = new ReconcileMarkup(xmlDoc, settings);
            XmlElement reconEl = xmlDoc.CreateElement("reconcile");
            xmlDoc.AppendChild(reconEl);
            // The styles element is written only when at least one header line survived the
            // blank-line and comment filter.
            if (documentRenderedAsHtml?.DocumentHeader != null && documentRenderedAsHtml.DocumentHeader.Any())
            {
                string documentStylesClass = ".documentStyles" + param.DocumentId;
                // Scopes CSS rules to this document. Lines starting with "<" or "@" are kept as
                // they are, and every other line is prefixed with a class selector. Example: for
                // document 42, "p { margin:0 }" becomes ".documentStyles42 p { margin:0 }".
                var serializedDocumentStyles =
                    documentRenderedAsHtml.DocumentHeader.Select(
                        s =>
                            s.TrimStart().StartsWith("<") || s.TrimStart().StartsWith("@")
                                ? s
                                : documentStylesClass + " " + s);
                XmlElement sEl = xmlDoc.CreateElement("styles");
                reconEl.AppendChild(sEl);

                XmlDocumentFragment stylesDocList = xmlDoc.CreateDocumentFragment();
                // The joined lines are parsed as XML, so together they must form well-formed
                // markup, or InnerXml throws XmlException.
                stylesDocList.InnerXml = string.Join("", serializedDocumentStyles);
                sEl.AppendChild(stylesDocList);
            }

            var reviewDocument = _bsMgr.ReviewManager.GetReviewDocument((RdbTransaction) null, param.ReviewId, param.DocumentId);

            if (reviewDocument.ReferenceOnly)
            {
                // An empty marker element that the XSLT template can test for reference-only
                // documents.
                XmlElement refEl = xmlDoc.CreateElement("referenceDocument");
                reconEl.AppendChild(refEl);
            }

            XmlElement cmtEl = xmlDoc.CreateElement("comments");
            reconEl.AppendChild(cmtEl);

            // The two subject Hashtables are keyed by subject id, so each author appears once and
            // the last Subject seen for an id wins. tocDictionary caches one Excel table of
            // contents per document id for the paragraph loop.
            var authorsSet = new Hashtable();
            var reconcileAuthorsSet = new Hashtable();
            var tocDictionary = new Hashtable();

            // Controls both the CommentNumber attribute on each comment and the showCommentNumber
            // XSLT parameter.
            var showCommentNumbers = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, param.ReviewId, "CommentNumber");

            // A deferred SelectMany over paragraphs, then threads, then comments. Each consumer
            // below walks the current paragraph list again.
            var paragraphCommentsList = paragraphsComments.SelectMany(c => c.Comments).SelectMany(d => d);

            var participantsColorMap = _bsMgr.FillParticipantsColor(param.ReviewId);
            // Comment authors missing from the review's colour map are added with "red", so later
            // dictionary lookups by author find an entry.
            var colorMap = CreateParticipantColorsMap(participantsColorMap, paragraphCommentsList);
            var mentionSubjects = _bsMgr.ReviewManager.ListPermissibleMentionSubjectIds(loginContext.SubjectId, param.ReviewId);
            // Mentions are coloured only for subjects the current user may mention.
            var mentionColor = Utils.RestrictDictionaryByKey(colorMap, mentionSubjects);
            _renderManager.ReplaceMentionText(unformatted, paragraphsComments, new ReadOnlyDictionary<int, string>(mentionColor), paragraphCommentsList);

            // Initialize adapter for feedback to parse the paragraph text
            MSWordAdapter feedbackMSWordAdapter = null;
            // Built once per call and only for Word output. It renders partial-selection comments
            // below.
            if (isWordDocument)
            {
                //Only use when generating a WORD recon report, thus no need for cloning to avoid thread clashing
                var msWordFormat = _bsMgr.FileFormatManager.GetFormat("MSWord"); //evaluate once per method call
                feedbackMSWordAdapter = new MSWordAdapter();
                feedbackMSWordAdapter.Init(_bsMgr, msWordFormat);
            }

            // Holds the last emitted subsection start. Later paragraphs in the same subsection get
            // an empty subSectionStart, so the start is written once per run.
            string lastSubSectionNumber = "";
            foreach (var para in paragraphsComments)
            {
                // A paragraph is skipped entirely when none of its threads has a first comment
                // that still has its sensitive information.
                if (para.Comments.Any(t => t.Any() && !t.First().IsSensitiveInfoErased))
                {
                    XmlElement paraEl = xmlDoc.CreateElement("paragraph");
                    cmtEl.AppendChild(paraEl);

                    // Rendered HTML content from the Word renderer takes precedence over the
                    // stored original text.
                    string xmlTrimStr = para.OriginalText;
                    ParagraphHtmlDTO paragraphContent;
                    if (paragraphContentsById.TryGetValue(para.ParagraphId, out paragraphContent))
                    {
                        xmlTrimStr = paragraphContent.ParagraphContent;
                    }
                    //Escaping of these done further down
                    paraEl.SetAttribute("originalText", xmlTrimStr);

                    var subSection = _renderManager.GetSmartEditRange(loginContext, param.DocumentId, param.ModificationCount, para.ParagraphId, true);

                    string subSectionStart;
                    if (subSection != null && subSection.StartParagraphId != lastSubSectionNumber
                                           && subSection.subSectionStartParagraphId != lastSubSectionNumber)
                    {
                        // When Title is not "subsection" the subsection's own start id is used,
                        // otherwise StartParagraphId. Example: two consecutive paragraphs in a
                        // range starting at "5" get "5" and then "".
                        subSectionStart = subSection.Title != "subsection" ? subSection.subSectionStartParagraphId : subSection.StartParagraphId;
                        lastSubSectionNumber = subSectionStart;
                    }
                    else subSectionStart = "";

                    paraEl.SetAttribute("subSectionStart", subSectionStart);
                    
                    // Feedback options are listed per real paragraph; "-1" is skipped. The result
                    // lookup uses the document id of the first comment of the first thread.
                    if (para.ParagraphId != "-1" && document.DocumentType == "FB")
                    {
                        //Get the Feedback options list
                        var feedbackOptions = _bsMgr.GetFeedbackOptionList(loginContext, param.DocumentId, para.ParagraphId);
                        //Get the subject that agree/disagree with the feedback
                        var feedbackResultList = _bsMgr.GetFeedbackResultList(loginContext, param.ReviewId, para.Comments[0][0].DocumentId, para.ParagraphId);
                        foreach (var feedbackOption in feedbackOptions)
                        {
                            XmlElement foEl = xmlDoc.CreateElement("feedbackOption");
                            paraEl.AppendChild(foEl);

                            foEl.SetAttribute("name", feedbackOption.Name);
                            foEl.SetAttribute("color", feedbackOption.Color);
                            // The count and the nested subject list both match results whose
                            // ParagraphText equals the option name. In full names each space is
                            // replaced by the text &#160;.
                            foEl.SetAttribute("count", feedbackResultList.Count(f => f.ParagraphText == feedbackOption.Name).ToString());
                            foreach (var fr in feedbackResultList)
                            {
                                if (feedbackOption.Name == fr.ParagraphText)
                                {
                                    XmlElement frEl = xmlDoc.CreateElement("subject");
                                    foEl.AppendChild(frEl);

                                    frEl.SetAttribute("id", fr.SubjectDTO.ObjectId.ToString());
                                    frEl.SetAttribute("fullName", fr.SubjectDTO.FullName.Replace(" ", "&#160;"));
                                    frEl.SetAttribute("status", fr.Status);
                                }
                            }
                        }
                    }

                    foreach (var comments in para.Comments)
                    {
                        // A thread is judged by its first comment only. Threads whose first
                        // comment has sensitive info erased are skipped, and later replies are not
                        // checked individually.
                        var thread = comments.FirstOrDefault();

                        if (thread != null && !thread.IsSensitiveInfoErased)
                        {
                            XmlElement hstry = xmlDoc.CreateElement("thread");
                            paraEl.AppendChild(hstry);

                            foreach (var subComment in comments)
                            {
                                // Whitespace is normalised before GetAsXml, so the serialised
                                // attributes carry the normalised text.
                                subComment.OriginalText = HtmlUtils.NormalizeWhiteSpace(subComment.OriginalText);
                                subComment.ParagraphText = HtmlUtils.NormalizeWhiteSpace(subComment.ParagraphText);

                                //Should we need to encode the contents in here as well??
                                XmlElement subEl = subComment.GetAsXml(xmlDoc, "comment");
                                snippetUtil.GenerateCommentTextWordMLElement(subComment, subEl);
                                subEl.SetAttribute("newparagraphText", subComment.ParagraphText);

                                string diffText;
                                // For Word output with tracked changes disabled, the diff is
                                // rendered without colours or track-change marks. Otherwise
                                // colours and marks appear only when ShowTrackChange is set.
                                if ((isWordDocument && disableTrackedChangesOnWordReconcile == "true"))
                                {
                                    diffText = (subComment.XmlDiff == null ? string.Empty : _renderManager.TransformMarkUpText(subComment.XmlDiff, null, false, true));
                                }
                                else
                                {
                                    diffText = (subComment.XmlDiff == null
                                        ? string.Empty
                                        : _renderManager.TransformMarkUpText(subComment.XmlDiff, param.ShowTrackChange ? participantsColorMap : null, param.ShowTrackChange, true));
                                }

                                // Handlers may replace DiffMergeResult; the returned value is used
                                // from here on.
                                var eaArgs = new RenderOriginalTextEventArgs
                                {
                                    ReviewTypeName = reviewTypeName,
                                    CustomTag = customTag,
                                    OriginalText = para.OriginalText,
                                    DiffMergeResult = diffText
                                };

                                _bsMgr.RaiseEvent(eaArgs);
                                diffText = eaArgs.DiffMergeResult;

                                // For Word output, a Location that parses as a partial selection
                                // replaces the diff text entirely with the rendering of that
                                // selection of OriginalText.
                                if (isWordDocument && feedbackMSWordAdapter != null)
                                {
                                    int originalStartIndex;
                                    int length;
                                    if (Utils.TryParsePartialSelectionFromLocation(subComment.Location, out originalStartIndex, out length))
                                    {
                                        diffText = feedbackMSWordAdapter.ToWord.RenderPartialSelection(subComment.OriginalText,
                                            subComment.ObjectId, originalStartIndex, length, subComment.SubjectId, true);
                                    }
                                }

                                // Formatted output is HTML-encoded and then whitespace-normalised.
                                // Unformatted OOXML output instead turns runs of three
                                // non-breaking spaces, in entity or decoded form, into tab
                                // elements.
                                if (unformatted == false)
                                {
                                    //Extra encoding to ensure we don't xml choke, as there was
                                    //chars with already preplaced with &lt; etc and they need to be converted back
                                    diffText = HttpUtility.HtmlEncode(diffText);
                                    diffText = HtmlUtils.NormalizeWhiteSpace(diffText);
                                }
                                else if (useRenderingEngineOoxml)
                                {
                                    //Yes I know it's a bit odd;
                                    //we have a tab character in the alt text which gets rendered
                                    //by rendering engine as &#160;
                                    //I've managed to get the single spaces to show up
                                    //however the 3 spaces for the tab remains       
                                    string decodedAlt = HtmlUtils.PreserveSpace(diffText).Replace("&#160;&#160;&#160;","<tab />")
                                        .Replace(HttpUtility.HtmlDecode("&#160;&#160;&#160;"), "<tab />");
                                    diffText = HtmlUtils.RemoveTabFromAlt(decodedAlt);
                                }

                                // Wrapping the text in a span and turning CRLF into br elements
                                // lets the text parse as one XML node at the StringToXmlNode call.
                                diffText = "<span>" + (diffText.Replace("\r\n", "<br />")) + "</span>";

                                //ParagraphText for SubComment in Word is WordML, which stays intact with the XmlDiff node
                                if (!string.IsNullOrEmpty(subComment.ParagraphText))
                                {
                                    var paraDOMDoc = new XmlDocument();
                                    try
                                    {
                                        // The p_root wrapper lets fragments with several top-level
                                        // nodes load. Text that is not valid XML is logged and the
                                        // colour is simply not set.
                                        paraDOMDoc.LoadXml(string.Format("<p_root>{0}</p_root>", subComment.ParagraphText));
                                        var paraDivEl = paraDOMDoc.FirstChild;
                                        if (paraDivEl.HasChildNodes)
                                        {
                                            var paraDiv = paraDivEl.FirstChild;
                                            //Do not take anything out of a 'span'
                                            if (paraDiv.Name.ToLower(CultureInfo.InvariantCulture) == "div" && paraDiv.Attributes["style"] != null && paraDiv.Attributes["style"].Value.Contains("background-color"))
                                            {
                                                string backgroundColor = paraDiv.Attributes["style"].Value.Remove(0, paraDiv.Attributes["style"].Value.LastIndexOf("background-color"));
                                                if (backgroundColor.IndexOf(";") >= 0)
                                                {
                                                    backgroundColor = backgroundColor.Remove(backgroundColor.IndexOf(";"));
                                                }
                                                backgroundColor = backgroundColor.Replace("background-color", string.Empty);
                                                backgroundColor = backgroundColor.Replace(":", string.Empty);
                                                backgroundColor = backgroundColor.Replace(";", string.Empty);
                                                backgroundColor = backgroundColor.Replace("#", string.Empty);
                                                backgroundColor = backgroundColor.Trim();
                                                subEl.SetAttribute("BackgroundColor", backgroundColor);
                                            }
                                        }
                                    }
                                    catch (XmlException ex)
                                    {
                                        Log.Debug("Background color is ignored, because paragraph text is not a valid xml.", ex);
                                    }
                                }

                                // The xmldiff child produced by GetAsXml is removed and replaced
                                // by the rendered diff, which is prepended so it becomes the first
                                // child.
                                var mergedText = subEl.SelectSingleNode("xmldiff");
                                if (mergedText != null)
                                {
                                    subEl.RemoveChild(mergedText);
                                }

                                var node1 = MergeModule.StringToXmlNode(diffText, true, true);
                                // The node comes from a different document, so it must be imported
                                // before it can be inserted.
                                subEl.PrependChild(xmlDoc.ImportNode(node1, true));

                                if (showCommentNumbers == true)
                                {
                                    subEl.SetAttribute("CommentNumber", subComment.CommentNumber.ToString());
                                }

                                if (!string.IsNullOrWhiteSpace(subComment.CommentData))
                                {
                                    ProcessCommentDataForReconcileReport(subEl, subComment, colorMap);
                                }
                                // Reads the SubjectId attribute that GetAsXml wrote;
                                // Convert.ToInt32 throws if that attribute is not numeric.
                                subEl.SetAttribute("color", _bsMgr.ReviewManager.GetParticipantColor(Convert.ToInt32(subEl.Attributes["SubjectId"].Value), participantsColorMap));

                                // Agree and disagree subjects are listed for feedback paragraphs
                                // whose feedback type enables likes, and for every comment on "RD"
                                // documents.
                                if (para.ParagraphId != "-1" && document.DocumentType == "FB")
                                {
                                    var feedbackType = _bsMgr.GetFeedbackType(loginContext, document.ObjectId, para.ParagraphId);
                                    if (feedbackType != null && feedbackType.EnableLike)
                                    {
                                        AppendCommentLikeSubject(subComment, xmlDoc, subEl);
                                    }
                                }
                                else if (document.DocumentType == "RD")
                                {
                                    AppendCommentLikeSubject(subComment, xmlDoc, subEl);
                                }

                                hstry.AppendChild(subEl);

                                // Keyed by subject id, so repeated authors overwrite the same
                                // entry rather than adding duplicates.
                                authorsSet[subComment.SubjectId] = subComment.Subject;

                                if (subComment.ReconcileSubject != null)
                                {
                                    reconcileAuthorsSet[subComment.ReconcileSubjectId] = subComment.ReconcileSubject;
                                }
                            } // --------- foreach subComment
                        }
                    }

                    // Get TOC if spreadsheet
                    // 1. check if FormatName is MSExcel, OfficeOpenXml or OpenXml          
                    // for Excel to have correct TOC, the TOC from the correct review instance is needed
                    if (_bsMgr.IsMSExcelBaseFileFormat(document.FormatName) && para.ParagraphId != "-1")
                    {
                        // grab TOC
                        var adapterMSExcel = new MSExcelAdapter();
                        // An adapter is created for each Excel paragraph with an empty
                        // FileFormatDTO, but the table of contents is fetched only once per
                        // document id thanks to tocDictionary.
                        var fileFormatClone = new FileFormatDTO();
                        adapterMSExcel.Init(_bsMgr, fileFormatClone);
                        XmlElement tocDOMDoc;
                        // take the TOC from dictionary
                        if (tocDictionary[param.DocumentId] == null)
                        {
                            tocDOMDoc = adapterMSExcel.GetTableOfContents(param.DocumentId, param.ModificationCount);
                            tocDictionary[param.DocumentId] = tocDOMDoc;
                        }
                        else
                        {
                            tocDOMDoc = (XmlElement)tocDictionary[param.DocumentId];
                        }

                        // 2. get the section id from para.ParagraphId from TOC
                        // 3. after get the section id, start to get the Formatted Paragraph Id by calling GetSectionId
                        var map = new ExcelDocumentMap(tocDOMDoc, false);
                        string sectionName = map.GetSectionId(para.ParagraphId);

                        // The display id is the section name, a CRLF, then the formatted paragraph
                        // id.
                        string formattedParagraphId = sectionName + "\r\n" + ExcelUtils.FormatParagraphIdForDisplay(para.ParagraphId);


                        paraEl.SetAttribute("paragraphId", para.ParagraphId);
                        paraEl.SetAttribute("FormattedTextPara", formattedParagraphId);
                    }
                    else
                    {
                        //Should we need to encode the contents in here as well, as it's par of the attribute not the actual element??
                        paraEl.SetAttribute("paragraphId", para.ParagraphId);
                        // Paragraphs that are not Excel, and Excel paragraph "-1", show their raw
                        // id as the formatted id.
                        paraEl.SetAttribute("FormattedTextPara", para.ParagraphId);
                    }
                } // ---------- if (para.Comments.Any()
            }

            XmlElement authorsEl = xmlDoc.CreateElement("subjects");
            reconEl.AppendChild(authorsEl);

            // Output order follows Hashtable enumeration, not the order in which comments were
            // seen.
            foreach (Subject sub in authorsSet.Values)
            {
                authorsEl.AppendChild(sub.GetAsXml(xmlDoc, "subject"));
            }

            XmlElement raEl = xmlDoc.CreateElement("reconcileSubjects");
            reconEl.AppendChild(raEl);

            foreach (Subject sub in reconcileAuthorsSet.Values)
            {
                raEl.AppendChild(sub.GetAsXml(xmlDoc, "reconcileSubject"));
            }

            EditHistoryDTO[] editHistories = _bsMgr.ListEditHistory(loginContext, param.ReviewId, param.DocumentId);
            if (editHistories != null && editHistories.Length > 0)
            {
                XmlElement ehsEl = xmlDoc.CreateElement("editHistories");
                reconEl.AppendChild(ehsEl);

                var rm = new XSLTResourceManager();
                var statusCache = new StatusCodeCache(_bsMgr.ListStatusCodes());

                foreach (var eh in editHistories)
                {
                    // Histories newer than the requested modification count are left out.
                    if (eh.ModificationCount > param.ModificationCount) continue;

                    XmlElement ehEl = xmlDoc.CreateElement("editHistory");
                    ehsEl.AppendChild(ehEl);

                    ehEl.SetAttribute("Date",
                        _bsMgr.FormatDateForDisplay(loginContext, eh.UpdateDate, true));
                    ehEl.SetAttribute("Editzone", eh.Title);
                    ehEl.SetAttribute("UpdatedBy", eh.LastUpdatedBySubjectDTO.FullName);

                    string histEventStr;
                    // Entries with modification count 0 are labelled as the original document.
                    // Others show the status description, a spacer, the Version label, a spacer
                    // and the version value.
                    if (eh.ModificationCount > 0)
                    {
                        histEventStr = $"{statusCache.GetStatusCodeDesc("H", eh.Status)}{rm.GetResource("RSpacer")}{rm.GetResource("Version")}{rm.GetResource("RSpacer")}{eh.Version}";
                    }
                    else
                    {
                        histEventStr = rm.GetResource("OriginalDocument");
                    }

                    ehEl.SetAttribute("Event", histEventStr);
                    ehEl.SetAttribute("Contributor", eh.SubjectDTO.FullName);
                }
            }

            // Runs for every non-PDF format, and for PDF only when a map file was located.
            if (document.FormatName != "PDF" || (document.FormatName == "PDF" && mapFileName != null))
            {
                _bsMgr.FileFormatManager.GetFileFormatAdapter(document.FormatName).AppendExtraReconcileInfo(param.DocumentId, param.ModificationCount, reconEl);
            }

            XmlElement result;
            if (unformatted)
            {
                result = reconEl;
            }
            else
            {
                var xslt = new XslCompiledTransform();
                // The template path is the config directory, then XSL, then the format's
                // ReconcileReportTemplate. XsltSettings(true, false) enables the document()
                // function and disables script blocks.
                string xsltFileName = _bsMgr.ConfigDir + "/XSL/" + _bsMgr.FileFormatManager.GetFormat(document.FormatName).ReconcileReportTemplate;
                xslt.Load(xsltFileName, new XsltSettings(true, false), new XmlUrlResolver());
                var argList = new XsltArgumentList();

                string mapFileNameTemp;
                if (mapFileName != null)
                {
                    // The map is copied to a temporary file so the template can open it through
                    // the map1File parameter. The finally block deletes that copy after the
                    // transform, even when it throws.
                    _bsMgr.CreateTempDir();
                    mapFileNameTemp = _bsMgr.GetTempFilename("MapForReport", Path.GetExtension(mapFileName));
                    _bsMgr.FileStore.CopyFileOut(document.ObjectId, mapFileName, mapFileNameTemp);

                    argList.AddParam("map1File", "", mapFileNameTemp);
                }
                else
                {
                    mapFileNameTemp = null;
                }

                try
                {
                    argList.AddParam("documentId", "", param.DocumentId);
                    argList.AddParam("documentType", "", document.DocumentType);
                    argList.AddParam("showLinks", "", showLinks);
                    argList.AddParam("showTrackChange", "", param.ShowTrackChange);
                    argList.AddParam("showCommentNumber", "", showCommentNumbers);

                    var rm = new XSLTResourceManager();
                    // Resource lookups are exposed to the template under the urn:rmgr namespace.
                    argList.AddExtensionObject("urn:rmgr", rm);

                    var transformedDoc = new XmlDocument();
                    var writer = transformedDoc.CreateNavigator().AppendChild();
                    xslt.Transform(xmlDoc, argList, writer);
                    // Closing the writer flushes the transform output into transformedDoc;
                    // DocumentElement is only complete afterwards.
                    writer.Close(); // must close
                    result = transformedDoc.DocumentElement;
                }
                finally
                {
                    Utils.DeleteFileSilent(mapFileNameTemp);
                }
            }
            return result;
        }

        /// <summary>
        /// Word formats return the file name for param.ModificationCount without checking that it
        /// exists. PDF checks existence at document.ModificationCount and returns null when the
        /// file is absent.
        /// </summary>
        private string LocateMapFile(ListCommentParamsDTO param, Document document)
        {
            if (_bsMgr.IsMSWordBaseFileFormat(document.FormatName))
            {
                return _bsMgr.FileStore.GetFileName(param.DocumentId, "map", "1", param.ModificationCount);
            }

            if (document.FormatName == "PDF")
            {
                var type = "map";
                var pageNumber = "1";
                if (_bsMgr.FileStore.FileExists(param.DocumentId, type, pageNumber, document.ModificationCount))
                {
                    return _bsMgr.FileStore.GetFileName(param.DocumentId, type, pageNumber, document.ModificationCount);
                }
            }

            return null;
        }

        private void AppendCommentLikeSubject(BusinessObject comment, XmlDocument xmlDoc, XmlElement el)
        {
            // The cast throws if the object is not a Comment. Agree entries are tagged "L" and
            // disagree entries "D".
            CreateSubjectElement(xmlDoc, el, ((Comment)comment).AgreeList, "L");
            CreateSubjectElement(xmlDoc, el, ((Comment)comment).DisagreeList, "D");
        }

        private void CreateSubjectElement(XmlDocument xmlDoc, XmlElement el, SubjectDTO[] subjects, string rating)
        {
            // The array must not be null, since foreach over null throws; an empty array adds
            // nothing.
            foreach (SubjectDTO s in subjects)
            {
                XmlElement subEl = xmlDoc.CreateElement("subject");
                el.AppendChild(subEl);

                subEl.SetAttribute("id", s.ObjectId.ToString());
                subEl.SetAttribute("fullName", s.FullName);
                subEl.SetAttribute("likes", rating);
            }
        }

        // assume participantIdColorMap contains all the participant colors for the review
        private static Dictionary<int, string> CreateParticipantColorsMap(XmlDocument colorMap, IEnumerable<Comment> paragraphsComments)
        {
            // Every descendant element under the root's children must carry subjectId and
            // colorCode attributes. ToDictionary throws on a repeated subject id.
            var map = XDocument.Parse(colorMap.OuterXml);

            var paricipantsIdToColourMap = map.Elements().Descendants()
                .Select(c => new
                {
                    ParticipantId = Convert.ToInt32(c.Attribute("subjectId").Value),
                    ColourCode = c.Attribute("colorCode").Value
                }).ToDictionary(k => k.ParticipantId, v => v.ColourCode);

            AddDefaultUserColorForSubjectsRemovedFromReview(paragraphsComments, paricipantsIdToColourMap);

            return paricipantsIdToColourMap;
        }

        private static void AddDefaultUserColorForSubjectsRemovedFromReview(IEnumerable<Comment> paragraphsComments, Dictionary<int, string> participantColors)
        {
            // Authors not present in the review's colour map get "red". Example: map ids {1, 2}
            // and comment authors {2, 3} adds 3 with "red".
            IEnumerable<int> subjectIds = paragraphsComments.Select(e => e.SubjectId).Distinct();
            var reviewParticipantIds = participantColors.Keys;

            IEnumerable<int> participantSubjectsWhichRemovedFromReview = subjectIds.Except(reviewParticipantIds);

            foreach (var participantId in participantSubjectsWhichRemovedFromReview)
            {
                participantColors.Add(participantId, "red");
            }
        }

        private static void ProcessCommentDataForReconcileReport(XmlElement el, Comment comment, Dictionary<int, string> participantColors)
        {

            // Comment data is read as legacy XML first and JSON second. When neither applies,
            // containCustomData is set to False.
            if (ProcessLegacyCommentDataForReconsileReport(el, comment.CommentData))
            {
                return;
            }

            if (ProcessModernPdfCommentDataForReconsileReport(el, comment, participantColors))
            {
                return;
            }

            el.SetAttribute("containCustomData", Boolean.FalseString);
        }

        private static bool ProcessLegacyCommentDataForReconsileReport(XmlElement el, string commentData)
        {
            var doc = new XmlDocument();

            try
            {
                //Assume it is legacy, by default
                doc.LoadXml(commentData);
            }
            catch (XmlException)
            {
                return false;
            }

            el.SetAttribute("containCustomData", Boolean.TrueString);
            el.SetAttribute("Type", doc["Annotation"]["Type"] == null ? "" : doc["Annotation"]["Type"].InnerText);
            el.SetAttribute("Subj", doc["Annotation"]["Subj"] == null ? "" : doc["Annotation"]["Subj"].InnerText);
            el.SetAttribute("Opacity", doc["Annotation"]["Opacity"] == null ? "" : doc["Annotation"]["Opacity"].InnerText);
            el.SetAttribute("Intent", doc["Annotation"]["Intent"] == null ? "" : doc["Annotation"]["Intent"].InnerText);

            el.SetAttribute("Line", doc["Annotation"]["Line"] == null ? "" : doc["Annotation"]["Line"].InnerText);
            el.SetAttribute("Style", doc["Annotation"]["Style"] == null ? "" : doc["Annotation"]["Style"].InnerText);
            el.SetAttribute("CallOut", doc["Annotation"]["CallOut"] == null ? "" : doc["Annotation"]["CallOut"].InnerText);

            string annotationColor;
            if (doc["Annotation"]["Colour"] != null)
            {
                // The first comma-separated part is ignored and the next three are scaled from 0
                // to 1 into 0 to 255. Example: "x,1,0.5,0" gives 255, 128 (Convert.ToInt32 rounds
                // 127.5 to even) and 0, which ColorTranslator writes as "#FF8000".
                string[] originalAnnotationColor = doc["Annotation"]["Colour"].InnerText.Split(',');
                Color color = Color.FromArgb(Convert.ToInt32(Convert.ToDouble(originalAnnotationColor[1]) * 255),
                    Convert.ToInt32(Convert.ToDouble(originalAnnotationColor[2]) * 255),
                    Convert.ToInt32(Convert.ToDouble(originalAnnotationColor[3]) * 255));
                annotationColor = ColorTranslator.ToHtml(color);
            }
            else
            {
                annotationColor = "";
            }

            el.SetAttribute("Colour", annotationColor);
            el.SetAttribute("Name", doc["Annotation"]["Name"] == null ? "" : doc["Annotation"]["Name"].InnerText);
            el.SetAttribute("Quads", doc["Annotation"]["Quads"] == null ? "" : doc["Annotation"]["Quads"].InnerText);
            return true;
        }

        private static bool ProcessModernPdfCommentDataForReconsileReport(XmlElement el, Comment comment, Dictionary<int, string> participantColors)
        {
            var commentData = comment.CommentData;

            dynamic pdfMarkData;
            try
            {
                // Only JSON reader and serialisation failures return false; other exceptions
                // propagate.
                pdfMarkData = JsonConvert.DeserializeObject<dynamic>(commentData);
            }
            catch (JsonSerializationException)
            {
                return false;
            }
            catch (JsonReaderException)
            {
                //Not valid json
                return false;
            }

            // A CustomMarkType under data takes precedence over the top-level type.
            var markType = GetDynamicValue(pdfMarkData.data?.CustomMarkType ?? pdfMarkData.type) ?? "";

            if (!ModernPdfToLegacyAnnotationTypeMaps.ContainsKey(markType))
            {
                //Ignore unknown types
                return false;
            }

            el.SetAttribute("Type", ModernPdfToLegacyAnnotationTypeMaps[markType]);

            if (markType == "LineAnnotation")
            {
                // A line whose end head is FilledTriangle is reported as an arrow (LineArrow
                // intent, empty Line); any other line is a plain Line.
                if (pdfMarkData.endHeadType != null &&
                    pdfMarkData.endHeadType == "FilledTriangle")
                {
                    //Arrow
                    el.SetAttribute("Line", "");
                    el.SetAttribute("Intent", "LineArrow");
                }
                else
                {
                    //Normal line
                    el.SetAttribute("Line", "Line");
                    el.SetAttribute("Intent", "");
                }
            }

            //For modern pdf, we assume none of the legacy attributes were set as they things are different
            //Here is an override of it due to we need to support both modern and legacy. 
            el.SetAttribute("containCustomData", Boolean.TrueString);

            el.SetAttribute("Opacity", GetDynamicValue(pdfMarkData.opacity) ?? "");

            // Colour depends on whether the author has a participant colour and on the mark type.
            SetModernPdfCommentDataColorForReconcileReport(el, participantColors, comment.SubjectId, markType, pdfMarkData);

            return true;
        }

        /// <summary>
        /// A subject missing from the map gets "#FF0000", and redaction types get black.
        /// Text-markup types and sticky notes use the participant colour. Every other type uses the
        /// first non-null of the JSON color, fillColor or borderColor.
        /// </summary>
        public static XmlElement SetModernPdfCommentDataColorForReconcileReport(XmlElement el, Dictionary<int, string> participantColors, int subjectId, string markType, dynamic pdfMarkData)
        {
            if (!participantColors.ContainsKey(subjectId))
            {
                el.SetAttribute("Colour", "#FF0000");
            }
            else
            {
                if (markType == "BlockRedaction" || markType == "TextSelectionRedaction" || markType == "RectangleRedaction")
                {
                    //'Redaction Black
                    el.SetAttribute("Colour", "#000000");
                }
                else if (markType == "HighlightAnnotation" || markType == "DeleteTextAnnotation"
                                                           || markType == "ReplaceTextAnnotation" || markType == "InsertTextAnnotation"
                                                           || markType == "StickyNoteAnnotation")
                {
                    var annotationColor = participantColors[subjectId];
                    el.SetAttribute("Colour", annotationColor);
                }
                else
                {
                    var annotationColorName = GetDynamicValue(pdfMarkData.color ??
                                                              pdfMarkData.fillColor ??
                                                              pdfMarkData.borderColor);

                    el.SetAttribute("Colour", annotationColorName);
                }
            }

            return el;
        }

        /// <summary>
        /// Changes the given list in place and returns it. Workgroup monitors who are not
        /// participants get the list back unchanged.
        /// </summary>
        private List<CommentManager.ParagraphCommentDetails> RemoveHiddenParagraphInReviewZone(List<CommentManager.ParagraphCommentDetails> originalParagraphs, LoginContext loginContext, Document document)
        {
            var participant = _bsMgr.GetParticipant(loginContext, document.ReviewId, loginContext.SubjectId, false);
            if (_bsMgr.IsWorkgroupMonitor(loginContext) && participant == null)
            {
                //ReconReport is accessible to Workgroup Admin
                return originalParagraphs;
            }

            var editRoleCriteria = new ListExtendedEditRoleDTO
            {
                ReviewId = document.ReviewId,
                DocumentId = document.ObjectId,
                NotIncludeCompletedEdit = true
            };

            // Maps each paragraph id to the current user's edit role covering it. Ranges come from
            // the map file, and a later role overwrites an earlier one for the same paragraph.
            var paragraphWithEditRoles = new Dictionary<string, ExtendedEditRoleDTO>();
            FileStore fileStore = _bsMgr.FileStore;
            var editRoles = _bsMgr.ZoneManager.ListExtendedEditRoles(null, editRoleCriteria);
            foreach (var e in editRoles)
            {
                var mapFile = fileStore.GetFile(document.ObjectId, "map", "1", document.ModificationCount);
                var paragraphInEditRole = HtmlUtils.GetParagraphInRange(mapFile, e.StartParagraphId, e.EndParagraphId);
                if (paragraphInEditRole != null)
                {
                    foreach (var paraId in paragraphInEditRole)
                    {
                        if (e.SubjectId == loginContext.SubjectId)
                        {
                            //takes only current user edit role.
                            paragraphWithEditRoles[(string)paraId] = e;
                        }
                    }
                }
            }

            // Iterating backwards keeps RemoveAt from shifting the indices of paragraphs not yet
            // visited.
            for (int i = originalParagraphs.Count - 1; i >= 0; i--)
            {
                var inspectedParagraphId = originalParagraphs[i].ParagraphId;
                var possibleEditRoles =
                    paragraphWithEditRoles
                        .Where(p => p.Key == inspectedParagraphId)
                        .ToList();
                // A paragraph with the user's own edit role is removed only when that role is
                // hidden.
                if (possibleEditRoles.Count == 1)
                {
                    if (possibleEditRoles[0].Value.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture) ==
                        "hidden")
                    {
                        originalParagraphs.RemoveAt(i); //Hidden, so do not report it
                    }
                }
                else if (possibleEditRoles.Count == 0)
                {
                    // Without an edit role, the participant's own review-zone role decides.
                    // Paragraph "-1" is removed only when it has no threads; any other paragraph
                    // is removed outright.
                    if (participant != null && participant.ReviewZoneRole != null &&
                        participant.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture) ==
                        "hidden")
                    {
                        if (originalParagraphs[i].ParagraphId == "-1")
                        {
                            //including comments without paragraphId
                            if (originalParagraphs[i].Comments.Count == 0)
                            {
                                originalParagraphs.RemoveAt(i); //Hidden, so do not report it
                            }
                        }
                        else
                        {
                            originalParagraphs.RemoveAt(i); //Hidden, so do not report it                        
                        }
                    }
                }
                else
                {
                    throw new TaraException("Found more than 1 edit roles for this review, Review Id : " + document.ReviewId + " in the T_EditRole table");
                }
            }

            return originalParagraphs;
        }
    }
}
