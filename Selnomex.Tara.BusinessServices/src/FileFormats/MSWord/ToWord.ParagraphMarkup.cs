/*
 * Builds the per-paragraph XML that is used to render comments and tracked changes into a Word
 * download, and post-processes the saved .docx afterwards. ParagraphOwnerIdAndType resolves which
 * paragraph owns a given id and what kind of part it sits in. GetParagraphThreadsAndChanges sorts
 * comment threads into ones shown as plain threads and ones merged as changes.
 * ProcessOpenAsTracked or ProcessAcceptedAsTracked merge those changes into an XmlDiff node, and
 * RenderParagraph writes a paragraph element with the threads and the merged text. The PostProcess
 * methods open the finished file with the Open XML SDK to fix content-control placeholders,
 * colours and data-bound custom XML.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Xml;
using System.Collections.Generic;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.XmlDiff;
using DocumentFormat.OpenXml.Packaging;
using System.Globalization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.BusinessServices.Bidirectional;
using OpenXmlPowerTools;
using Comment = Selnomex.Tara.BusinessServices.BusinessObjects.Comment;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToWord
    {
        private string[] ParagraphOwnerIdAndType(string paragraphId, WordDocumentMap documentMap)
        {
            string paragraphType;
            string ownerParagraphId;

            // The id "-1" maps to the first section's lowest paragraph id with type "G". Any other
            // id is looked up in a fixed order: footnote/endnote, then header/footer, then text
            // box, and finally the paragraph itself with type "N". The first lookup that matches
            // wins.
            if (paragraphId.Equals("-1"))
            {
                ownerParagraphId = documentMap.WordDocDTO.Sections[0].MinParagraphId.ToString();
                paragraphType = "G";
            }
            else
            {
                FootnoteEndnoteDTO footNoteEndNoteResult = documentMap.FindFE(paragraphId);
                if (footNoteEndNoteResult != null)
                {
                    ownerParagraphId = footNoteEndNoteResult.ParagraphId.ToString();
                    paragraphType = footNoteEndNoteResult.FEType;
                }
                else
                {
                    WordDocumentMap.HFResults hfResult = documentMap.FindHF(paragraphId);
                    if (hfResult != null)
                    {
                        ownerParagraphId = hfResult.SectionDTO.MinParagraphId.ToString();
                        // The type is "H" followed by the header/footer position and its type,
                        // both taken from the DTO.
                        paragraphType = "H" + hfResult.HeaderFooterDTO.HFPosition + hfResult.HeaderFooterDTO.HFType;
                    }
                    else
                    {
                        TextBoxDTO textBoxDTO = documentMap.FindTextBox(paragraphId);
                        if (textBoxDTO != null)
                        {
                            ownerParagraphId = textBoxDTO.ParagraphId.ToString();
                            paragraphType = "T";
                        }
                        else
                        {
                            ownerParagraphId = paragraphId;
                            paragraphType = "N";
                        }
                    }
                }
            }

            // When paragraph ids are not numeric, owner ids of non-"N" types are left-padded with
            // zeros to eight characters, so "123" becomes "00000123". Ids of eight or more
            // characters are left as they are.
            if (!_msWordAdapter.FileFormatDTO.NumericParagraphIds)
            {
                if (paragraphType != "N")
                {
                    if (ownerParagraphId.Length < 8)
                    {
                        ownerParagraphId = ("00000000".Substring(0, 8 - ownerParagraphId.Length)) + ownerParagraphId;
                    }
                }
            }

            return new[] { ownerParagraphId, paragraphType };
        }

        /// <summary>
        /// Create paragraphChanges that is used for merging - Aabstract from AddMarkupForParagraph Method
        /// </summary>
        private void GetParagraphThreadsAndChanges(CommentManager.ParagraphCommentDetails paragraph
            , List<List<Comment>> paragraphThreads
            , List<List<Comment>> changes
            , WordCustomSelection wcs
            , bool excludeParagraph
            , ref bool untrackedAcceptedChanges
            , bool isDownload)
        {
            // Each thread's first comment decides where the whole thread goes. The thread can go
            // to paragraphThreads (rendered as a standalone thread), to changes (merged into the
            // text), to both, or to neither.
            foreach (List<Comment> thread in paragraph.Comments)
            {
                Comment head = thread[0];
                // By De Morgan, the thread is a plain thread when the selection is comments-only,
                // the head type is "C", the head status is "R", "W" or "M", or the whole paragraph
                // is excluded. Only the remaining threads can become changes.
                if ((!(!wcs.CommentsOnly && !head.CommentType.Equals("C") &&
                       !head.Status.Equals("R") && !head.Status.Equals("W"))
                        || head.Status.Equals("M")) || excludeParagraph)
                {
                    paragraphThreads.Add(thread);
                }
                else
                {
                    // An accepted change that is not rendered as tracked is not merged. It only
                    // sets the flag, so the caller later shows the paragraph's current text
                    // instead. The thread is kept as a comment only when comments are always
                    // included.
                    if (head.Status.Equals("A") && !wcs.AcceptedAsTracked)
                    {
                        untrackedAcceptedChanges = true;
                        if (wcs.AlwaysIncludeComments)
                        {
                            paragraphThreads.Add(thread);
                        }
                    }
                    else if (head.Status.Equals("O") && wcs.AcceptedAsTracked)
                    {
                        paragraphThreads.Add(thread);
                    }
                    else
                    {
                        // Only "P" heads are collected as changes. Any other type that reaches
                        // this point is dropped.
                        if (head.CommentType.Equals("P"))
                        {
                            // An accepted "P" change in tracked mode is also shown as a thread
                            // when comments are always included, its text is not blank, or it has
                            // an attachment.
                            if (head.Status.Equals("A") && wcs.AcceptedAsTracked && (!(!wcs.AlwaysIncludeComments &&
                                string.IsNullOrWhiteSpace(head.CommentText)) || head.AttachDocumentId > 0))
                            {
                                paragraphThreads.Add(thread);
                            }
                            else if (string.IsNullOrWhiteSpace(head.CommentText) && (head.AttachDocumentId > 0 && !wcs.CleanComments)
                                && (head.Status.Equals("O") || (wcs.AcceptedAsTracked && head.Status.Equals("A"))))
                            {
                                // A blank comment with an attachment gets a single space as its
                                // text. AppendCommentThread would otherwise mark a one-comment
                                // thread with empty text as trivial.
                                thread[0].CommentText = " ";
                                paragraphThreads.Add(thread);
                            }

                            // Every "P" head reaching here is merged, whether or not it was also
                            // added as a thread above.
                            changes.Add(thread);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the classification and the open-as-tracked merge only for their side effects. Merge
        /// conflicts are recorded on the paragraph through AddConflictingHeadCommentId, and nothing
        /// is rendered.
        /// </summary>
        public void GetConflict(CommentManager.ParagraphCommentDetails paragraph
            , XmlElement rootEl
            , WordDocumentMap documentMap
            , WordCustomSelection wcs)
        {
            List<List<Comment>> paragraphThreads = new List<List<Comment>>();
            List<List<Comment>> changes = new List<List<Comment>>();

            bool untrackedAcceptedChanges = false;
            GetParagraphThreadsAndChanges(paragraph, paragraphThreads, changes, wcs, false, ref untrackedAcceptedChanges, true);
            XmlNode xmlDiffNod = ProcessOpenAsTracked(changes, paragraph, paragraphThreads, false);
        }

        /// <summary>
        /// Renders the paragraph for feedback. The output has no threads or changes, and the
        /// paragraph's current text is used as the merged content.
        /// </summary>
        protected internal void AddMarkupForParagraphFeedback(int documentId
            , CommentManager.ParagraphCommentDetails paragraph
            , XmlElement rootEl
            , WordDocumentMap documentMap
            , WordCustomSelection wcs
            , bool excludeParagraph
            , out XmlNode xmlDiffNod
            , bool isDownload)
        {
            LoginContext loginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();

            List<List<Comment>> paragraphThreads = new List<List<Comment>>();
            List<List<Comment>> changes = new List<List<Comment>>();

            string paragraphId = paragraph.ParagraphId;
            string[] ownerParagraphIdAndType = ParagraphOwnerIdAndType(paragraphId, documentMap);
            string ownerParagraphId = ownerParagraphIdAndType[0];
            string paragraphType = ownerParagraphIdAndType[1];

            ParagraphDTO paragraphDTO = documentMap.FindParagraph(paragraphId);
            bool isPlainTextControl = paragraphDTO?.IsPlainTextControl ?? false;

            XmlNode originalXmlNode = MergeModule.StringToXmlNode(paragraph.OriginalText, true);
            MergeModule mergeModuleForOriginalText = new MergeModule(originalXmlNode);
            ArrayList arrTemp = new ArrayList();
            XmlDocument mergedXmlDocumentForOriginalText = (XmlDocument)mergeModuleForOriginalText.Result;
            MergeModule.AppendSubjectIdToChangeNode(mergedXmlDocumentForOriginalText, arrTemp, true);
            // The current text is always returned through xmlDiffNod, even when isDownload is
            // false and nothing is rendered.
            xmlDiffNod = MergeModule.StringToXmlNode(paragraph.CurrentText, true);

            if (isDownload)
            {
                // rewriteParagraphText is true, so a paragraph element with contents is always
                // emitted on download.
                RenderParagraph(paragraph, paragraphId, ownerParagraphId, rootEl, changes, paragraphThreads, true, paragraphType,
                    xmlDiffNod, isPlainTextControl);
            }
        }

        protected internal void AddMarkupForParagraph(CommentManager.ParagraphCommentDetails paragraph
            , XmlElement rootEl
            , WordDocumentMap documentMap
            , WordCustomSelection wcs
            , bool excludeParagraph
            , out XmlNode xmlDiffNod
            , bool isDownload)
        {
            List<List<Comment>> paragraphThreads = new List<List<Comment>>();
            List<List<Comment>> changes = new List<List<Comment>>();

            string paragraphId = paragraph.ParagraphId;
            string[] ownerParagraphIdAndType = ParagraphOwnerIdAndType(paragraphId, documentMap);
            string ownerParagraphId = ownerParagraphIdAndType[0];
            string paragraphType = ownerParagraphIdAndType[1];

            ParagraphDTO paragraphDTO = documentMap.FindParagraph(paragraphId);
            bool isPlainTextControl = paragraphDTO?.IsPlainTextControl ?? false;
            bool isNewParagraph = paragraphDTO?.IsNewParagraph ?? false;

            bool untrackedAcceptedChanges = false;
            GetParagraphThreadsAndChanges(paragraph, paragraphThreads, changes, wcs, excludeParagraph, ref untrackedAcceptedChanges, isDownload);
            // A paragraph counts as changed if it has merged changes or an accepted change that
            // was not tracked. This value later decides whether its text is rewritten.
            bool paragraphHasChanges = untrackedAcceptedChanges || changes.Count > 0;

            // In accepted-as-tracked mode the changes are collapsed into one merge. Otherwise each
            // open change is merged in turn over the original text.
            if (wcs.AcceptedAsTracked)
                xmlDiffNod = ProcessAcceptedAsTracked(changes, isDownload, isNewParagraph);
            else
                xmlDiffNod = ProcessOpenAsTracked(changes, paragraph, paragraphThreads, paragraphHasChanges, wcs.SelectedCommentIdsForTrackChangeRendering, isDownload, isNewParagraph);

            if (isDownload)
            {
                RenderParagraph(paragraph, paragraphId, ownerParagraphId, rootEl, changes, paragraphThreads, paragraphHasChanges, paragraphType,
                    xmlDiffNod, isPlainTextControl, isNewParagraph);
            }
        }

        private XmlNode ProcessAcceptedAsTracked(List<List<Comment>> changes, bool isDownload = false, bool isNewParagraph = false)
        {
            // With no changes there is nothing to merge, and null is returned. The caller then
            // only rewrites text if untracked accepted changes exist.
            if (!changes.Any())
                return null; //accepted by default

            Comment lastChange = changes.Last()[0];
            // The last change's previous text serves as the base and the first change's text as
            // the result, so a single diff spans all the changes. A new paragraph on download
            // diffs against empty text, so it appears wholly inserted.
            string originalXmlString = isNewParagraph && isDownload ? string.Empty : lastChange.PreviousText;

            Comment firstChange = changes.First()[0];
            return MergeModule.MergeChanges(originalXmlString, firstChange.ParagraphText, firstChange.ObjectId, true);
        }

        private XmlNode ProcessOpenAsTracked(List<List<Comment>> changes
            , CommentManager.ParagraphCommentDetails paragraph
            , List<List<Comment>> paragraphThreads
            , bool untrackedAcceptedChanges
            , int[] selectedCommentIdsForTrackChange = null
            , bool isDownload = false
            , bool isNewParagraph = false)
        {
            XmlDocument documentForMerge = null;    //will store final merged document
            // A new paragraph on download starts from empty text, so its content is shown as
            // inserted.
            string originalXmlString = isNewParagraph && isDownload ? string.Empty : paragraph.OriginalText;
            XmlNode originalXmlNode = MergeModule.StringToXmlNode(originalXmlString, true);
            MergeModule mergeModule = new MergeModule(originalXmlNode);
            ArrayList arrTemp = new ArrayList();

            // Each change is merged into the same MergeModule, so later changes are diffed on top
            // of earlier ones. That is why ReorderCommentsForTrackChangeRendering's order affects
            // the output.
            foreach (List<Comment> thread in ReorderCommentsForTrackChangeRendering(changes, selectedCommentIdsForTrackChange))
            {
                Comment head = thread[0];
                string[] commentIds = new string[] { head.ObjectId.ToString(), head.SubjectId.ToString() };
                // Id pairs of object and subject are accumulated for every processed thread,
                // including conflicting ones. The list is passed whole to
                // AppendSubjectIdToChangeNode after each successful merge.
                arrTemp.Add(commentIds);

                int conflictingChangeId = MergeModule.MergeChanges(mergeModule, head.ParagraphText, head.ObjectId, true);
                // A non-zero result is the id of a change that conflicts with this one. Both ids
                // are recorded on the paragraph, and the thread is shown as a standalone comment
                // thread instead of being merged.
                if (conflictingChangeId != 0)
                {
                    paragraph.AddConflictingHeadCommentId(conflictingChangeId);
                    paragraph.AddConflictingHeadCommentId(head.ObjectId);
                    paragraphThreads.Add(thread);
                }
                else
                {
                    // The result is re-read after every successful merge, so documentForMerge
                    // holds the state after the last change that merged.
                    documentForMerge = (XmlDocument)mergeModule.Result;
                    MergeModule.AppendSubjectIdToChangeNode(documentForMerge, arrTemp, true);
                }
            }

            // If no change merged but the paragraph still counts as changed, the current text is
            // returned. If neither holds, null is returned.
            if ((documentForMerge == null) && untrackedAcceptedChanges)
            {
                return MergeModule.StringToXmlNode(paragraph.CurrentText, true);
            }

            return documentForMerge;
        }

        internal IEnumerable<List<Comment>> ReorderCommentsForTrackChangeRendering(List<List<Comment>> changes, int[] selectedCommentIdsForTrackChange = null)
        {
            // Open "P" changes whose head id is in the selection are moved to the front, keeping
            // their relative order. For example, [A,B,C,D] with B and D selected becomes [D,A,B,C]
            // and then [B,D,A,C]. A copy is returned only when something moved; otherwise the
            // input list itself comes back.
            var rejectCommentsHasToBeAppliedFirst = selectedCommentIdsForTrackChange != null && selectedCommentIdsForTrackChange.Any();
            if (rejectCommentsHasToBeAppliedFirst)
            {
                var reorderThread = changes.Where(thread =>
                {
                    Comment head = thread.First();
                    return selectedCommentIdsForTrackChange.Contains(head.ObjectId)
                        && head.Status == "O"
                        && head.CommentType == "P";
                }).Reverse().ToArray();

                if (reorderThread.Any())
                {
                    List<List<Comment>> newChanges = new List<List<Comment>>(changes);
                    foreach (var th in reorderThread)
                    {
                        newChanges.Remove(th);
                        newChanges.Insert(0, th);
                    }

                    return newChanges;
                }
            }

            return changes;
        }

        private void RenderParagraph(CommentManager.ParagraphCommentDetails paragraph
            , string paragraphId
            , string ownerParagraphId
            , XmlElement rootEl
            , List<List<Comment>> changes
            , List<List<Comment>> paragraphThreads
            , bool rewriteParagraphText
            , string paragraphType
            , XmlNode xmlDiffNod
            , bool isPlainTextControl
            , bool isNewParagraph = false)
        {
            XmlDocument document = rootEl.OwnerDocument;

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
            nsmgr.AddNamespace("xdf", "http://xml_diff.example.com");

            // A paragraph element is written only if its text is rewritten or it has threads, so
            // untouched paragraphs produce no output.
            if (rewriteParagraphText || paragraphThreads.Any())
            {
                XmlElement paragraphEl = document.CreateElement("paragraph");
                rootEl.AppendChild(paragraphEl);

                paragraphEl.SetAttribute("paragraphId", paragraphId);
                paragraphEl.SetAttribute("ownerParagraphId", ownerParagraphId);
                paragraphEl.SetAttribute("paragraphType", paragraphType);
                paragraphEl.SetAttribute("isPlainTextControl", XmlConvert.ToString(isPlainTextControl));
                paragraphEl.SetAttribute("isNewParagraph", XmlConvert.ToString(isNewParagraph));

                foreach (List<Comment> thread in paragraphThreads)
                {
                    AppendCommentThread(paragraphEl, thread, false);
                }

                // This branch requires xmlDiffNod to be non-null, because its OuterXml is read.
                if (rewriteParagraphText)
                {
                    XmlElement contentsEl = document.CreateElement("contents");
                    paragraphEl.AppendChild(contentsEl);

                    //Create the final HTML string for editing
                    XmlDocument mergedXmlDocumentForCurrentText = new XmlDocument() {PreserveWhitespace = true};
                    // Three consecutive non-breaking spaces become a tab element. Both the entity
                    // form and the decoded character form are replaced, since the serialized XML
                    // may contain either.
                    string mergedText = HtmlUtils.PreserveSpace(xmlDiffNod.OuterXml)
                                        .Replace("&#160;&#160;&#160;", "<tab />")
                                        .Replace(HttpUtility.HtmlDecode("&#160;&#160;&#160;"), "<tab />");

                    mergedText =  bidiMarkerMod.ApplyCleanUpForWord(mergedText);
                    mergedXmlDocumentForCurrentText.LoadXml(HtmlUtils.RemoveTabFromAlt(mergedText));

                    XmlNode mergedTextEl = document.ImportNode(mergedXmlDocumentForCurrentText.DocumentElement, true);

                    XmlElement contentEl = document.CreateElement("mergeText");

                    // An element node is imported whole. Otherwise the xmldiff child is taken from
                    // the parsed document element, because the merge can return an XmlDocument.
                    if (xmlDiffNod.NodeType == XmlNodeType.Element)
                        contentEl.AppendChild(mergedTextEl);
                    else
                        contentEl.AppendChild((XmlElement)mergedTextEl.SelectSingleNode("xmldiff"));

                    RenderPartialSelections(contentEl, paragraphThreads, false);
                    contentsEl.AppendChild(contentEl);

                    // Each change thread is attached to every xdf:change element whose id equals
                    // the head's ObjectId. This relies on the merge having written that id onto
                    // the change nodes.
                    foreach (List<Comment> thread in changes)
                    {
                        Comment head = thread[0];

                        XmlNodeList changeElements = contentEl.SelectNodes(".//xdf:change[@id='" + head.ObjectId + "']", nsmgr);
                        foreach (XmlNode changeEl in changeElements)
                        {
                            AppendCommentThread((XmlElement)changeEl, thread, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every call in these methods passes false for conflicted. A thread is trivial when it has
        /// exactly one comment and that comment's text is null or empty.
        /// </summary>
        private void AppendCommentThread(XmlElement parent, List<Comment> thread, bool conflicted)
        {
            XmlElement threadEl = parent.OwnerDocument.CreateElement("thread");
            parent.AppendChild(threadEl);

            threadEl.SetAttribute("conflicted", conflicted.ToString().ToLower(CultureInfo.InvariantCulture));

            bool trivial = thread.Count == 1 && string.IsNullOrEmpty(thread[0].CommentText);
            threadEl.SetAttribute("trivial", trivial.ToString().ToLower(CultureInfo.InvariantCulture));

            foreach (Comment comment in thread)
            {
                XmlElement commentEl = comment.GetAsXml(parent.OwnerDocument, "comment");
                // Adds the comment's creation date in ISO 8601 format alongside the attributes
                // produced by GetAsXml.
                commentEl.SetAttribute("CreateDateISO8601", Utils.FormatDateISO8601(comment.CreateDate));
                threadEl.AppendChild(commentEl);
            }
        }

        internal void PostProcessHandleRestoredPlaceholderContentControl(IFileLogger flog, string documentPath)
        {
            try
            {
                // The package is opened for editing. Changes made inside the using block are saved
                // when it is disposed.
                using (var wordprocessingDocument = WordprocessingDocument.Open(documentPath, true))
                {
                    var sdtTypes = wordprocessingDocument.MainDocumentPart.Document.Body.Descendants<SdtElement>();

                    foreach (var sdt in sdtTypes)
                    {
                        // Only a marker whose nearest enclosing content control is this one
                        // counts. A marker inside a nested control is left for that control's own
                        // pass.
                        var placeHolderId = sdt.Descendants<CustomXmlRun>().FirstOrDefault(c => (string)c.Element == "SdtRestoredPlaceHolder" && c.Ancestors<SdtElement>().First() == sdt);
                        if (placeHolderId == null)
                            continue;

                        placeHolderId.Remove();
                        // Removing the marker restores the control to placeholder state.
                        // ShowingPlaceholder is added only if the properties do not already have
                        // it, which avoids duplicates.
                        if (!sdt.SdtProperties.Elements<ShowingPlaceholder>().Any())
                        {
                            sdt.SdtProperties.AppendChild(new ShowingPlaceholder());
                        }

                        // Also drops a direct unknown customXml child carrying the post-process
                        // removal marker attribute value. This child would otherwise stay in the
                        // document.
                        var unknownShowingPlaceholder = sdt.Elements<OpenXmlUnknownElement>().FirstOrDefault(a => a.LocalName == W.customXml.LocalName && a.ExtendedAttributes.Any(e => e.Value == "SdtShowingPlcHdrForPostProcessRemoval"));
                        if (unknownShowingPlaceholder != null)
                        {
                            unknownShowingPlaceholder.Remove();
                        }
                    }
                }
            }
            catch
            {
                flog.Log("Error occurred when trying to perform post process to remove word control placeholder and color");
                throw;
            }
        }

        internal void PostProcessRemoveShowingPlaceholderAndColor(IFileLogger flog, string documentPath)
        {
            using (var wordprocessingDocument = WordprocessingDocument.Open(documentPath, true))
            {
                try
                {
                    RemoveShowingPlaceholderAndColor(wordprocessingDocument);
                }
                catch
                {
                    flog.Log("Error occurred when trying to perform post process to remove word control placeholder and color");
                    throw;
                }
            }
        }

        private static void RemoveShowingPlaceholderAndColor(WordprocessingDocument wordprocessingDocument)
        {
            var sdtTypes = wordprocessingDocument.MainDocumentPart.Document.Body.Descendants<SdtElement>();
            // Only controls with a direct unknown child that matches
            // ContainSdtShowingPlcHdrForPostProcessRemoval are processed.
            var sdtTypesToProcess = sdtTypes.Where(x => x.Elements<OpenXmlUnknownElement>().Any(ContainSdtShowingPlcHdrForPostProcessRemoval));
            foreach (var sdtElement in sdtTypesToProcess)
            {
                var sdtShowingPlcHdrForPostProcessRemoval = sdtElement.Elements<OpenXmlUnknownElement>().FirstOrDefault(ContainSdtShowingPlcHdrForPostProcessRemoval);
                sdtShowingPlcHdrForPostProcessRemoval?.Remove();

                // Only the first ShowingPlaceholder found anywhere inside the control is removed.
                var showingPlaceholder = sdtElement.Descendants<ShowingPlaceholder>().FirstOrDefault();
                showingPlaceholder?.Remove();

                // All colour elements inside the control are collected into an array before
                // removal. Removing them while walking Descendants would change the sequence being
                // enumerated.
                var colors = sdtElement.Descendants()
                    .Where(c => c is Color)
                    .ToArray();
                foreach (var c in colors)
                {
                    c.Remove();
                }
            }
        }

        private void PostProcessForDataBinding(IFileLogger flog, string documentPath)
        {
            using (var wordprocessingDocument = WordprocessingDocument.Open(documentPath, true))
            {
                try
                {
                    ProcessDataBindings(wordprocessingDocument);
                }
                catch
                {
                    flog.Log("Error occurred when trying to perform post process for databiding");
                    throw;
                }
            }
        }

        private static void ProcessDataBindings(WordprocessingDocument wordprocessingDocument)
        {
            // Breaks are removed from single-line plain-text bindings first, so the text read
            // below does not include them.
            RemoveBreaksFromSingleLinePlainTextDataBindings(wordprocessingDocument);
            
            var singlePlainTextDataBindings = GetSinglePlainTextDataBindings(wordprocessingDocument);
            // Custom XML parts are cached by store item id. Bindings that share a store therefore
            // update one XDocument, and each part is loaded and saved only once. A null load is
            // not cached and is retried for the next binding with the same id.
            var dictOpenXmlPartXDocument = new Dictionary<string, OpenXmlPartXDocument>();
            var updateTextDataBindingForReplacement = new Dictionary<UpdatedTextDataBinding, OpenXmlPartXDocument>();

            foreach (var singlePlainTextDataBinding in singlePlainTextDataBindings)
            {
                var storeItemId = singlePlainTextDataBinding.StoreItemId.Value;
                if (!dictOpenXmlPartXDocument.TryGetValue(storeItemId, out var openXmlPartXDocument))
                {
                    openXmlPartXDocument = GetOpenXmlPartXDocument(wordprocessingDocument, singlePlainTextDataBinding);
                    if (openXmlPartXDocument != null)
                    {
                        dictOpenXmlPartXDocument.Add(storeItemId, openXmlPartXDocument);
                    }
                }

                if (openXmlPartXDocument != null)
                {
                    string dataBindingUpdatedText = null;
                    // The new value is read from the enclosing run-level content control. A
                    // binding without one keeps UpdatedText null.
                    var sdtContentRunElement = singlePlainTextDataBinding.Ancestors<SdtRun>().FirstOrDefault()?.SdtContentRun;
                    if (sdtContentRunElement != null)
                    {
                        dataBindingUpdatedText = GetDataBindingUpdatedText(sdtContentRunElement);
                    }

                    var updateTextDataBinding = new UpdatedTextDataBinding
                    {
                        DataBinding = singlePlainTextDataBinding,
                        UpdatedText = dataBindingUpdatedText
                    };

                    updateTextDataBindingForReplacement.Add(updateTextDataBinding, openXmlPartXDocument);
                }
            }

            // Updates are applied only after every binding has been read, so editing the
            // XDocuments cannot affect text gathering.
            foreach (var update in updateTextDataBindingForReplacement)
            {
                UpdateXDocumentElement(update.Key.DataBinding, update.Value.XDocument, update.Key.UpdatedText);
            }

            foreach (var openXmlPartXDocument in dictOpenXmlPartXDocument.Values)
            {
                var xDocument = openXmlPartXDocument.XDocument;
                var openXmlPart = openXmlPartXDocument.OpenXmlPart;
                // FileMode.Create replaces the part's stream, so the saved XDocument overwrites
                // the whole custom XML part rather than appending to it.
                xDocument.Save(openXmlPart.GetStream(FileMode.Create, FileAccess.Write));
            }
        }
    }
}
