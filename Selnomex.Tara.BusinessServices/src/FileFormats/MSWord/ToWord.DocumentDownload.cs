#region refs

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using OpenXmlPowerTools;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Transformation;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.Shared.XmlDiff;
using Selnomex.Tara.TaraServiceIntf;
using Comment = Selnomex.Tara.BusinessServices.BusinessObjects.Comment;
using Document = Selnomex.Tara.BusinessServices.BusinessObjects.Document;
using MarkupRangeType = DocumentFormat.OpenXml.Wordprocessing.MarkupRangeType;
using Paragraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;
using Text = DocumentFormat.OpenXml.Wordprocessing.Text;

#endregion

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToWord
    {
        private const string XmlDiffNamespace = "http://xml_diff.example.com";
        private const string RelationshipsNamespace = "http://schemas.openxmlformats.org/package/2006/relationships";
        private const string ZoneMarkerPrefix = "TaraZone_";

        #region Download of the whole document

        /// <summary>
        /// Builds the download of the whole document with the review markup burned in. It works
        /// in a per-call temp directory on the stored flat WordML ("wordml" "1"). Documents from
        /// server version 4.2.0 on are marked up, written as a .docx package, post-processed and
        /// converted back to their own format; older documents are marked up and converted
        /// directly. With zones, each zone's paragraph range is wrapped in a bookmark named after
        /// the zone. The temp directory is deleted only on success and is kept, with its log,
        /// when an exception is rethrown.
        /// </summary>
        private void InternalGetWordDocumentContents(Document document, Review review, int[] callerSubjectIds,
            DocMarkUpParamsDTO docMarkUpParamsDTO, IReadOnlyList<EditDTO> zones, Stream outputStream)
        {
            const string tempFileTag = "docoutput";
            string tempDir = _bsMgr.GetTempFilename(tempFileTag, "dir");
            Directory.CreateDirectory(tempDir);

            Stream wordMlStream = null;
            Stream postProcessStream = null;
            Stream fileStore = null;

            var fileLogger = new FileLogger(tempDir, docMarkUpParamsDTO.DocumentId.ToString(), _bsMgr.AppDir + "/data/log");
            fileLogger.Log("---------------------------------------------------------------------------");
            fileLogger.Log("Document ID:" + docMarkUpParamsDTO.DocumentId);
            fileLogger.Log("Review ID:" + docMarkUpParamsDTO.ReviewId);
            fileLogger.Log("Review Name:" + review.Title);
            fileLogger.Log("Document Name:" + document.FileName);
            fileLogger.Log("Document ServerVersion:" + document.ServerVersion);
            fileLogger.Log("Document Type:" + document.DocumentType);
            fileLogger.Log("Document Modification Count:" + docMarkUpParamsDTO.ModificationCount);
            fileLogger.Log("Time Start Processing:" + DateTime.Now);
            try
            {
                var cvtr = new OpcTransformTool();
                bool isDocx = Utils.CompareVersionStrings(document.ServerVersion, "4.2.0") >= 0;
                string originalFilePath = tempDir + "/" + tempFileTag + ".docx";
                string markedUpFilePath = tempDir + "/final_docoutput.xml";

                var customSelection = docMarkUpParamsDTO.CustomSelection != null
                    ? new WordCustomSelection(docMarkUpParamsDTO.CustomSelection)
                    : new WordCustomSelection();

                wordMlStream = _fileStore.GetFile(docMarkUpParamsDTO.DocumentId, "wordml", "1", docMarkUpParamsDTO.ModificationCount);
                fileLogger.Log("File Size:" + wordMlStream.Length);
                XPathDocument doc;
                if (zones != null && zones.Any())
                {
                    // The zone bookmarks are set in the source, so the markup step carries them
                    // into the output like any other content.
                    XDocument wordMl = XDocument.Load(wordMlStream, LoadOptions.PreserveWhitespace);
                    AddZoneMarkers(wordMl, docMarkUpParamsDTO.DocumentId, zones);
                    doc = new XPathDocument(wordMl.CreateReader());
                }
                else
                {
                    doc = new XPathDocument(wordMlStream);
                }
                wordMlStream.Close();
                wordMlStream = null;

                isRestoreCCPlaceholderEnabled = _bsMgr.ConfigManager.IsRestoreCCPlaceholderEnabled(null,
                    _bsMgr.AuthenticationManager.GetSysadminLoginContext(), review.ObjectId);

                fileLogger.Log("ToWord.GetWordDocumentContents-AddMarkup-Begin");
                postProcessStream = new FileStream(markedUpFilePath, FileMode.Create);
                AddMarkup(document, review, null, callerSubjectIds, doc, docMarkUpParamsDTO, postProcessStream, customSelection);
                // The markup output must be flushed and released before it is read again.
                postProcessStream.Close();
                postProcessStream = null;
                fileLogger.Log("ToWord.GetWordDocumentContents-AddMarkup-End");

                if (isDocx)
                {
                    XDocument xml = XDocument.Load(markedUpFilePath);
                    cvtr.XmlToOpc(xml, originalFilePath);
                    Dictionary<string, string> updatedURI = GetUpdatedUri(xml);

                    // The same post-processing steps, in the same order, as the edit zone download.
                    fileLogger.Log("ToWord.GetWordDocumentContents-Rearrange tara nodes-Begin");
                    RearrangeOPCNodes(originalFilePath, docMarkUpParamsDTO);
                    fileLogger.Log("ToWord.GetWordDocumentContents-Rearrange tara nodes-End");

                    fileLogger.Log("ToWord.GetWordDocumentContents-PostProcessForPartialSelection-Begin");
                    PostProcessForPartialSelection(fileLogger, originalFilePath, customSelection.CommentsOnly);
                    fileLogger.Log("ToWord.GetWordDocumentContents-PostProcessForPartialSelection-End");

                    if (isRestoreCCPlaceholderEnabled)
                    {
                        fileLogger.Log("ToWord.GetWordDocumentContents-PostProcessHandleRestoredPlaceholderContentControl-Begin");
                        PostProcessHandleRestoredPlaceholderContentControl(fileLogger, originalFilePath);
                        fileLogger.Log("ToWord.GetWordDocumentContents-PostProcessHandleRestoredPlaceholderContentControl-End");
                    }

                    fileLogger.Log("ToWord.GetWordDocumentContents-CleanUpCustomisedAttributes-Begin");
                    CleanUpCustomisedAttributes(originalFilePath, null);
                    fileLogger.Log("ToWord.GetWordDocumentContents-CleanUpCustomisedAttributes-End");

                    fileLogger.Log("ToWord.GetWordDocumentContents-PostProcessRemoveShowingPlaceholderAndColor-Begin");
                    PostProcessRemoveShowingPlaceholderAndColor(fileLogger, originalFilePath);
                    fileLogger.Log("ToWord.GetWordDocumentContents-PostProcessRemoveShowingPlaceholderAndColor-End");

                    fileLogger.Log("ToWord.GetWordDocumentContents-PostProcessForDataBinding-Begin");
                    PostProcessForDataBinding(fileLogger, originalFilePath);
                    fileLogger.Log("ToWord.GetWordDocumentContents-PostProcessForDataBinding-End");

                    fileLogger.Log("ToWord.GetWordDocumentContents-RemoveCommentRangeInPlainTextControl-Begin");
                    RemoveCommentRangeInPlainTextControl(fileLogger, originalFilePath);
                    fileLogger.Log("ToWord.GetWordDocumentContents-RemoveCommentRangeInPlainTextControl-End");

                    fileLogger.Log("ToWord.GetWordDocumentContents-EmbedAttachment-Begin");
                    EmbedAttachment(fileLogger, docMarkUpParamsDTO, originalFilePath, tempDir, document.FormatName);
                    fileLogger.Log("ToWord.GetWordDocumentContents-EmbedAttachment-End");

                    fileLogger.Log("ToWord.GetWordDocumentContents-RectifyURIs-Begin");
                    cvtr.DecodeUris(originalFilePath, updatedURI);
                    fileLogger.Log("ToWord.GetWordDocumentContents-RectifyURIs-End");

                    if (!customSelection.DownloadXMLOnly)
                    {
                        if (document.FormatName != "MSWordDocx")
                        {
                            log.Debug("ToWord.GetWordDocumentContents-Conversion to original format-Begin");
                            _bsMgr.FileConversionManager.PerformFileConversion(fileLogger, "MSWord.Reconcile", tempDir,
                                new[] { new FileParameter(null, tempFileTag + ".docx") },
                                CreateConversionOptions(document.FormatName, customSelection.CleanDocument));
                            log.Debug("ToWord.GetWordDocumentContents-Conversion to original format-End");

                            originalFilePath += GetFileExtensionByFormatName(document.FormatName);
                        }
                        fileStore = new FileStream(originalFilePath, FileMode.Open);
                    }
                    else
                    {
                        // Only XML is asked for: the post-processed package is flattened again
                        // over the markup output.
                        cvtr.OpcToXml(originalFilePath, Utils.SplitString(_bsMgr.GetConfig("Tara.Review.ExcludeWordPackage"), ','))
                            .Save(markedUpFilePath);
                        fileStore = new FileStream(markedUpFilePath, FileMode.Open);
                    }
                }
                else if (!customSelection.DownloadXMLOnly)
                {
                    log.Debug("about to run file conversion");
                    FileParameter[] outFiles = _bsMgr.FileConversionManager.PerformFileConversion(fileLogger, "MSWord.Reconcile", tempDir,
                        new[] { new FileParameter(null, Path.GetFileName(markedUpFilePath)) },
                        CreateConversionOptions(document.FormatName, customSelection.CleanDocument));
                    log.Debug("file conversion completed");
                    // Only the first output file is read.
                    fileStore = new FileStream(tempDir + "/" + outFiles[0].FileName, FileMode.Open);
                }
                else
                {
                    fileStore = new FileStream(markedUpFilePath, FileMode.Open);
                }

                Utils.CopyStream(fileStore, outputStream);
                fileStore.Close();
                fileStore = null;

                fileLogger.Log("Time Stop Processing:" + DateTime.Now);
                Utils.DeleteDirectorySilent(tempDir);
            }
            catch (Exception ex)
            {
                // The temp directory and the log are kept for investigation.
                fileLogger.Log("Temp Directory:" + tempDir);
                fileLogger.Log("Exception:" + ex);
                fileLogger.SaveLog("download");
                throw;
            }
            finally
            {
                Utils.CloseStreamSilent(fileStore);
                Utils.CloseStreamSilent(wordMlStream);
                Utils.CloseStreamSilent(postProcessStream);
            }
        }

        /// <summary>
        /// The options of the "MSWord.Reconcile" conversion back to formatName: each saveAs flag
        /// "true" or "false" in lower case, at most one of them true.
        /// </summary>
        private static XmlElement CreateConversionOptions(string formatName, bool removeHidden)
        {
            XmlElement conversionOptions = new XmlDocument().CreateElement("conversionOptions");
            conversionOptions.SetAttribute("removeHidden", removeHidden.ToString(CultureInfo.InvariantCulture).ToLower());
            foreach (var option in new[]
                     {
                         new[] { "saveAsDocx", "MSWordDocx" }, new[] { "saveAsRtf", "MSWordRtf" },
                         new[] { "saveAsDocm", "MSWordDocm" }, new[] { "saveAsDotm", "MSWordDotm" },
                         new[] { "saveAsDot", "MSWordDot" }, new[] { "saveAsDotx", "MSWordDotx" }
                     })
            {
                conversionOptions.SetAttribute(option[0], (formatName == option[1]).ToString(CultureInfo.InvariantCulture).ToLower());
            }
            return conversionOptions;
        }

        /// <summary>
        /// Wraps each zone's paragraphs in a bookmark named TaraZone_ and the zone id: the start
        /// opens the zone's first paragraph (after its properties), the end closes its last one.
        /// A zone none of whose paragraphs is in the document gets no bookmark.
        /// </summary>
        private void AddZoneMarkers(XDocument wordMl, int documentId, IReadOnlyList<EditDTO> zones)
        {
            LoginContext sysadmin = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
            int bookmarkId = wordMl.Descendants(W.bookmarkStart).Attributes(W.id)
                .Select(a => int.TryParse(a.Value, out int id) ? id : 0)
                .DefaultIfEmpty(0).Max() + 1;

            foreach (EditDTO zone in zones)
            {
                var range = new HashSet<string>(_bsMgr.GetExistingRange(sysadmin, documentId, zone));
                var paragraphs = wordMl.Descendants(W.p).Where(p => range.Contains(GetWordMlParagraphId(p))).ToList();
                if (!paragraphs.Any())
                    continue;

                var start = new XElement(W.bookmarkStart, new XAttribute(W.id, bookmarkId), new XAttribute(W.name, ZoneMarkerPrefix + zone.ObjectId));
                XElement first = paragraphs.First();
                if (first.Element(W.pPr) != null)
                    first.Element(W.pPr).AddAfterSelf(start);
                else
                    first.AddFirst(start);
                paragraphs.Last().Add(new XElement(W.bookmarkEnd, new XAttribute(W.id, bookmarkId)));
                bookmarkId++;
            }
        }

        /// <summary>
        /// The paragraphId the preparation wrote into the paragraph's customXml properties, or
        /// null.
        /// </summary>
        private static string GetWordMlParagraphId(XElement paragraph)
        {
            return paragraph.Elements(W.customXml).Elements(W.customXmlPr).Elements(W.attr)
                .Where(a => (string)a.Attribute(W.name) == "paragraphId")
                .Select(a => (string)a.Attribute(W.val))
                .FirstOrDefault();
        }

        #endregion

        #region Markup

        /// <summary>
        /// Writes the marked-up WordML to outputStream. The markup file holds, under markup, the
        /// custom selection, the comments element with one paragraph element per commented or
        /// changed paragraph (see RenderParagraph), and the subjects and reconcile subjects met in
        /// them; the add-markup template merges it into doc. Documents from server version 4.2.0
        /// on use the Word 2007 rich-text template, older ones the rich-text or plain template.
        /// </summary>
        private void AddMarkup(Document document, Review review, EditDTO edit, int[] callerSubjectIds, XPathDocument doc,
            DocMarkUpParamsDTO docMarkUpParamsDTO, Stream outputStream, WordCustomSelection customSelection)
        {
            var markupDocument = new XmlDocument();
            XmlElement rootEl = markupDocument.CreateElement("markup");
            markupDocument.AppendChild(rootEl);
            XmlElement commentsEl = markupDocument.CreateElement("comments");
            rootEl.AppendChild(commentsEl);
            XmlElement subjectsEl = markupDocument.CreateElement("subjects");
            rootEl.AppendChild(subjectsEl);
            XmlElement reconcileSubjectsEl = markupDocument.CreateElement("reconcileSubjects");
            rootEl.AppendChild(reconcileSubjectsEl);
            if (docMarkUpParamsDTO.CustomSelection != null)
            {
                rootEl.AppendChild(markupDocument.ImportNode(docMarkUpParamsDTO.CustomSelection, true));
            }

            bool isFeedbackDocument = document.DocumentType == "FB";
            if (docMarkUpParamsDTO.ShowMarkup)
            {
                var commentSelector = new WordDownloadCommentSelector(_bsMgr.CommentManager, document, docMarkUpParamsDTO, edit,
                    customSelection, callerSubjectIds);
                List<CommentManager.ParagraphCommentDetails> paragraphs = commentSelector.GetDownloadComments();
                WordDocumentMap documentMap = _msWordAdapter.CreateWordDocumentMap(review.ObjectId, document.ObjectId,
                    docMarkUpParamsDTO.ModificationCount);
                string[] excludeParagraphIds = customSelection.GetExcludeParagraphIds();

                foreach (CommentManager.ParagraphCommentDetails paragraph in paragraphs)
                {
                    log.Debug("processing paragraph " + paragraph.ParagraphId);
                    XmlNode xmlDiffNod;
                    bool excludeParagraph = excludeParagraphIds.Contains(paragraph.ParagraphId);
                    if (isFeedbackDocument)
                        AddMarkupForParagraphFeedback(document.ObjectId, paragraph, commentsEl, documentMap, customSelection,
                            excludeParagraph, out xmlDiffNod, true);
                    else
                        AddMarkupForParagraph(paragraph, commentsEl, documentMap, customSelection, excludeParagraph,
                            out xmlDiffNod, true);
                }

                AppendSubjects(subjectsEl, "subject", _bsMgr.CommentManager.GetAllSubjects(paragraphs));
                AppendSubjects(reconcileSubjectsEl, "reconcileSubject", _bsMgr.CommentManager.GetAllReconcileSubjects(paragraphs));
            }

            string template = Utils.CompareVersionStrings(document.ServerVersion, "4.2.0") >= 0
                ? _addMarkupRichTextDocxTemplate
                : _msWordAdapter.FileFormatDTO.SupportsRichTextEditing ? _addMarkupRichTextTemplate : _addMarkupTemplate;
            string markupFilename = _bsMgr.GetTempFilename("markup", "xml");
            try
            {
                markupDocument.Save(markupFilename);
                if (log.IsDebugEnabled)
                {
                    log.Debug(markupDocument.OuterXml);
                }

                var settings = new DocxAddMarkupRichTextSettings
                {
                    IsFeedbackDocument = isFeedbackDocument,
                    IncludeParagraphIds = docMarkUpParamsDTO.IncludeParagraphIds || customSelection.IncludeParagraphIds,
                    DocumentTitle = document.Title,
                    ReviewTitle = review.Title,
                    AcceptedAsTracked = customSelection.AcceptedAsTracked
                };
                new DocxAddMarkupRichText(template, markupFilename, doc, log, settings).Transform(outputStream);
            }
            finally
            {
                Utils.DeleteFileSilent(markupFilename);
            }
        }

        private static void AppendSubjects(XmlElement parent, string elementName, Hashtable subjects)
        {
            foreach (Subject subject in subjects.Values)
            {
                XmlElement subjectEl = subject.GetAsXml(parent.OwnerDocument, elementName);
                subjectEl.SetAttribute("Initials", SharedUtils.GetInitials(subject.FullName));
                parent.AppendChild(subjectEl);
            }
        }

        /// <summary>
        /// The external relationship targets of the marked-up package, keyed by the form the
        /// package may give them once rewritten (System.Uri's), each with its decoded target, so
        /// DecodeUris can put the original targets back after post-processing.
        /// </summary>
        private Dictionary<string, string> GetUpdatedUri(XDocument xml)
        {
            XNamespace relationships = RelationshipsNamespace;
            var opcTransformTool = new OpcTransformTool();
            var result = new Dictionary<string, string>();
            foreach (XElement relationship in xml.Descendants(relationships + "Relationship")
                         .Where(r => (string)r.Attribute("TargetMode") == "External"))
            {
                string target = (string)relationship.Attribute("Target");
                Uri uri;
                if (string.IsNullOrEmpty(target) || !Uri.TryCreate(target, UriKind.RelativeOrAbsolute, out uri))
                    continue;

                string rewritten = uri.ToString();
                string decoded = opcTransformTool.DecodeUri(target);
                if (rewritten != decoded)
                    result[rewritten] = decoded;
            }
            return result;
        }

        #endregion

        #region Partial selections

        /// <summary>
        /// The paragraph text with the comment's partial selection marked: an empty selectionStart
        /// element where the selection starts and a selectionEnd element where it ends. Start and
        /// length count the characters of the text as shown (deleted text left out). A selection
        /// past the end of the text is closed at its end.
        /// </summary>
        public string RenderPartialSelection(string paragraphText, int commentId, int startIndex, int length, int subjectId,
            bool renderHighlight)
        {
            XmlNode root = MergeModule.StringToXmlNode(paragraphText, true);
            MarkSelection(root, new SelectionParameters
            {
                CommentId = commentId,
                StartIndex = startIndex,
                Length = length,
                SubjectId = subjectId,
                RenderHighlight = renderHighlight
            });
            return root.InnerXml;
        }

        /// <summary>
        /// Marks in contentEl the partial selection of each thread's head comment that has one
        /// (its effective location, else its location).
        /// </summary>
        private void RenderPartialSelections(XmlElement contentEl, List<List<Comment>> paragraphThreads, bool renderHighlight)
        {
            foreach (List<Comment> thread in paragraphThreads)
            {
                Comment head = thread[0];
                int start;
                int length;
                if (!Utils.TryParsePartialSelectionFromLocation(head.EffectiveLocation, out start, out length))
                    continue;

                MarkSelection(contentEl, new SelectionParameters
                {
                    CommentId = head.ObjectId,
                    StartIndex = start,
                    Length = length,
                    SubjectId = head.SubjectId,
                    RenderHighlight = renderHighlight
                });
            }
        }

        private static void MarkSelection(XmlNode root, SelectionParameters selection)
        {
            XmlDocument ownerDocument = root.OwnerDocument;
            int startIndex = Math.Max(selection.StartIndex, 0);
            int endIndex = startIndex + Math.Max(selection.Length, 0);

            // Text nodes are taken up front because marking splits them.
            XmlCharacterData[] textNodes = root.SelectNodes(".//text()").OfType<XmlCharacterData>()
                .Where(t => !IsDeletedText(t)).ToArray();
            foreach (XmlCharacterData textNode in textNodes)
            {
                XmlCharacterData current = textNode;
                int currentStart = selection.CurrentIndex;
                int nodeEnd = currentStart + current.Value.Length;

                if (selection.CurrentState == SelectionState.NotStarted && startIndex < nodeEnd)
                {
                    selection.StartNode = CreateSelectionMarker(ownerDocument, "selectionStart", selection, startIndex);
                    current = InsertIntoText(current, startIndex - currentStart, selection.StartNode);
                    currentStart = startIndex;
                    selection.CurrentState = SelectionState.Started;
                }

                if (selection.CurrentState == SelectionState.Started && endIndex <= nodeEnd)
                {
                    InsertIntoText(current, endIndex - currentStart, CreateSelectionMarker(ownerDocument, "selectionEnd", selection, endIndex));
                    selection.CurrentState = SelectionState.Ended;
                    return;
                }

                selection.CurrentIndex = nodeEnd;
            }

            if (selection.CurrentState == SelectionState.NotStarted)
            {
                selection.StartNode = root.AppendChild(CreateSelectionMarker(ownerDocument, "selectionStart", selection, startIndex));
            }
            root.AppendChild(CreateSelectionMarker(ownerDocument, "selectionEnd", selection, endIndex));
            selection.CurrentState = SelectionState.Ended;
        }

        private static bool IsDeletedText(XmlNode text)
        {
            for (XmlNode parent = text.ParentNode; parent != null; parent = parent.ParentNode)
            {
                if (parent.LocalName == "del" && parent.NamespaceURI == XmlDiffNamespace)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The marker the add-markup template turns into a comment range anchor; selectionIndex
        /// is the character position it stands at.
        /// </summary>
        private static XmlElement CreateSelectionMarker(XmlDocument ownerDocument, string name, SelectionParameters selection, int index)
        {
            XmlElement marker = ownerDocument.CreateElement(name);
            marker.SetAttribute("commentId", selection.CommentId.ToString(CultureInfo.InvariantCulture));
            marker.SetAttribute("subjectId", selection.SubjectId.ToString(CultureInfo.InvariantCulture));
            marker.SetAttribute("selectionIndex", index.ToString(CultureInfo.InvariantCulture));
            if (name == "selectionStart")
            {
                marker.SetAttribute("renderHighlight", XmlConvert.ToString(selection.RenderHighlight));
            }
            return marker;
        }

        /// <summary>
        /// Splits text at offset, puts marker between the two parts and returns the second part.
        /// </summary>
        private static XmlCharacterData InsertIntoText(XmlCharacterData text, int offset, XmlNode marker)
        {
            string value = text.Value;
            XmlText rest = text.OwnerDocument.CreateTextNode(value.Substring(offset));
            text.Value = value.Substring(0, offset);
            text.ParentNode.InsertAfter(marker, text);
            text.ParentNode.InsertAfter(rest, marker);
            return rest;
        }

        /// <summary>
        /// The add-markup template leaves each partial-selection anchor (a comment range start or
        /// end, or another range mark) at the start of its paragraph with a pr_selectionIndex
        /// attribute giving its character position in the paragraph's text. Here each anchor is
        /// moved to that position: the text node holding it is split there (SplitTextNodes).
        /// Anchors past the end of the text go after the last text; a paragraph without text
        /// keeps its anchors where they are. The attribute itself goes with the customised
        /// attributes in CleanUpCustomisedAttributes.
        /// </summary>
        private void PostProcessForPartialSelection(IFileLogger flog, string documentPath, bool isCommentOnly)
        {
            using (var wordprocessingDocument = WordprocessingDocument.Open(documentPath, true))
            {
                try
                {
                    foreach (Paragraph paragraph in wordprocessingDocument.MainDocumentPart.Document.Body.Descendants<Paragraph>().ToArray())
                    {
                        var anchors = paragraph.Descendants<MarkupRangeType>()
                            .Where(a => a.Ancestors<Paragraph>().First() == paragraph)
                            .Select(a => new { Anchor = a, Index = GetSelectionIndex(a) })
                            .Where(a => a.Index >= 0)
                            .ToArray();
                        Text[] texts = paragraph.Descendants<Text>()
                            .Where(t => t.Ancestors<Paragraph>().First() == paragraph)
                            .ToArray();
                        if (!anchors.Any() || !texts.Any())
                            continue;

                        int position = 0;
                        for (int i = 0; i < texts.Length; i++)
                        {
                            Text text = texts[i];
                            string value = text.Text;
                            int nodeEnd = position + value.Length;
                            bool isLast = i == texts.Length - 1;

                            var anchorsInNode = anchors
                                .Where(a => a.Index >= position && (a.Index < nodeEnd || isLast))
                                .GroupBy(a => Math.Min(a.Index, nodeEnd) - position)
                                .ToDictionary(g => g.Key, g => g.Select(a => (MarkupRangeType)a.Anchor).ToList());
                            if (anchorsInNode.Any())
                            {
                                // An anchor at the end of the text is not a split point: SplitTextNodes
                                // puts it after the last part.
                                SplitTextNodes(text, value, anchorsInNode.Keys.Where(k => k < value.Length).OrderBy(k => k).ToList(),
                                    anchorsInNode, isCommentOnly);
                            }
                            position = nodeEnd;
                        }
                    }
                    wordprocessingDocument.MainDocumentPart.Document.Save();
                }
                catch
                {
                    flog.Log("Error occurred when trying to perform post process for partial selection");
                    throw;
                }
            }
        }

        /// <summary>
        /// The anchor's pr_selectionIndex, or -1 when it has none.
        /// </summary>
        private static int GetSelectionIndex(OpenXmlElement anchor)
        {
            OpenXmlAttribute attribute = anchor.ExtendedAttributes.FirstOrDefault(a => a.LocalName == W.pr_selectionIndex.LocalName);
            int index;
            return attribute.Value != null && int.TryParse(attribute.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out index)
                ? index
                : -1;
        }

        #endregion

        #region Non-editable contents

        /// <summary>
        /// Fills the non-editable content of the document into the converted Word XML: each
        /// taraNonEditable customXml element there whose id names an entry of the document's map
        /// "3" gets that entry's content in place of its own (its properties stay).
        /// </summary>
        public void InsertMap3NonEditableContents(XmlDocument xDoc, DocMarkUpParamsDTO docMarkUpParamsDto)
        {
            var map3 = new XmlDocument { PreserveWhitespace = true };
            using (Stream map3Stream = _fileStore.GetFile(docMarkUpParamsDto.DocumentId, "map", "3", docMarkUpParamsDto.ModificationCount))
            {
                map3.Load(map3Stream);
            }

            var nsmgr = new XmlNamespaceManager(new NameTable());
            nsmgr.AddNamespace("w", W.w.NamespaceName);
            const string nonEditableXPath = "w:customXml[@w:element='taraNonEditable']";
            const string idXPath = "w:customXmlPr/w:attr[@w:name='id']/@w:val";

            var contents = new Dictionary<string, XmlElement>();
            foreach (XmlElement content in map3.DocumentElement.SelectNodes(nonEditableXPath, nsmgr))
            {
                string id = content.SelectSingleNode(idXPath, nsmgr)?.Value;
                if (id != null && !contents.ContainsKey(id))
                    contents.Add(id, content);
            }

            foreach (XmlElement placeholder in xDoc.SelectNodes("//" + nonEditableXPath, nsmgr).Cast<XmlElement>().ToArray())
            {
                string id = placeholder.SelectSingleNode(idXPath, nsmgr)?.Value;
                XmlElement content;
                if (id == null || !contents.TryGetValue(id, out content))
                    continue;

                foreach (XmlNode child in placeholder.ChildNodes.Cast<XmlNode>().Where(c => c.LocalName != "customXmlPr").ToArray())
                    placeholder.RemoveChild(child);
                foreach (XmlNode child in content.ChildNodes.Cast<XmlNode>().Where(c => c.LocalName != "customXmlPr"))
                    placeholder.AppendChild(xDoc.ImportNode(child, true));
            }
        }

        #endregion
    }
}
