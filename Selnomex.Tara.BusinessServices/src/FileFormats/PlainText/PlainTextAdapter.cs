/*
 * Serves plain-text documents to a review system, where each paragraph id is the 1-based number of
 * a line in the stored original. Init must run first: it reads the format's custom properties into
 * the XSL template paths, the optional TOC extractor, the optional highlighter type and the
 * comment delimiters that every later call relies on. PrepareDocument stores a document map of TOC
 * entries. GetDocumentContents chooses between three outputs: the original file with comments
 * written into it (ApplyCommentsToPlainText), the base adapter's output, or an HTML/XML view. For
 * the view, GetAsHtml builds one "text" XML document from the lines, the proposed changes, the
 * comment images and the bookmarks, then runs it through an XSLT template. GetLines and
 * GetNewlineChars both reread the original stored at the document's current modification count.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Shared.XmlDiff;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.FileFormats.PlainText
{
    /// <summary>
    /// Fields are assigned only in Init and then read by every rendering call. The extractor and
    /// the highlighter are optional, and the null checks in PrepareDocument and
    /// AddSyntaxHighlighting skip them when they were not configured.
    /// </summary>
    public class PlainTextAdapter : DefaultAdapter
    {
        /// <summary>
        /// Number of spaces FormatWhitespace puts in place of each tab character.
        /// </summary>
        private const int tabstop = 4;
        /// <summary>
        /// Full paths to the XSL templates, built in Init as ConfigDir + "/XSL/" + the configured
        /// value.
        /// </summary>
        private string _addCommentsTemplate;
        private string _addCommentsXMLTemplate;
        private string _addMarkupTemplate;
        private ISourceTocExtractor _tocExtractor;
        private System.Type _hilighterClass;
        /// <summary>
        /// Starts as an empty string, so the markup template receives "" when no commentEnd is
        /// configured. _commentStart has no initializer and stays null in the same case.
        /// </summary>
        private string _commentEnd = "";
        private string _commentStart;

        /// <summary>
        /// Every custom property element is probed for all seven settings, and a later element that
        /// matches a setting overwrites the value an earlier one set. For a value "x.xsl", the
        /// template path becomes ConfigDir + "/XSL/x.xsl" and the relative "XSL/x.xsl" is added to
        /// _requiredFileList.
        /// </summary>
        public override void Init(BSManager bsMgr, FileFormatDTO fileFormatDto) 
        {
            // Runs before the loop because the loop reads _bsMgr and _requiredFileList.
            base.Init(bsMgr, fileFormatDto);
            if (fileFormatDto.CustomProperties != null)
            {
                foreach (XmlElement el in fileFormatDto.CustomProperties)
                {
                    XmlNode node = el.SelectSingleNode("addCommentsTemplate/@value");
                    if (node != null)
                    {
                        string xslFile = "XSL/" + node.Value;
                        _addCommentsTemplate = _bsMgr.ConfigDir + "/" + xslFile;
                        _requiredFileList.Add(xslFile);
                    }
                    node = el.SelectSingleNode("addCommentsXMLTemplate/@value");
                    if (node != null)
                    {
                        string xslFile = "XSL/" + node.Value;
                        _addCommentsXMLTemplate = _bsMgr.ConfigDir + "/" + xslFile;
                        _requiredFileList.Add(xslFile);
                    }
                    node = el.SelectSingleNode("addMarkupTemplate/@value");
                    if (node != null)
                    {
                        string xslFile = "XSL/" + node.Value;
                        _addMarkupTemplate = _bsMgr.ConfigDir + "/" + xslFile;
                        _requiredFileList.Add(xslFile);
                    }
                    node = el.SelectSingleNode("extractTocEntries/@class");
                    if (node != null)
                    {
                        // Type.GetType is called with throwOnError true, so a class name that
                        // cannot be resolved makes Init throw instead of leaving the extractor
                        // null. The new extractor is initialized with the same manager and format.
                        _tocExtractor = (ISourceTocExtractor)System.Activator.CreateInstance(System.Type.GetType(node.Value, true));
                        _tocExtractor.Init(bsMgr, fileFormatDto);
                    }
                    node = el.SelectSingleNode("highlighter/@class");
                    if (node != null)
                    {
                        // Only the type is kept here. AddSyntaxHighlighting creates a new instance
                        // of it for each rendering.
                        _hilighterClass = System.Type.GetType(node.Value, true);
                    }
                    node = el.SelectSingleNode("commentStart/@value");
                    if (node != null)
                    {
                        _commentStart = node.Value;
                    }
                    node = el.SelectSingleNode("commentEnd/@value");
                    if (node != null)
                    {
                        _commentEnd = node.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a "tocEntry" element under a "text" root for each entry the extractor returns,
        /// then stores the XML as the document map. Without an extractor, an empty "text" document
        /// is still stored, so the map file exists in either case.
        /// </summary>
        public override void PrepareDocument(LoginContext loginContext, IFileLogger flog, int documentId) 
        {
            try 
            {
                Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
                XmlDocument outputDoc = new XmlDocument();
                XmlElement rootEl = outputDoc.CreateElement("text");
                outputDoc.AppendChild(rootEl);
                // The file is read at the current modification count so that the stored map
                // carries the same version number.
                using (Stream stm = _bsMgr.FileStore.GetFile(documentId, FILE_TYPE_ORIGINAL_FORMAT, "1", document.ModificationCount))
                {
                    string extension = Path.GetExtension(document.FileName);
                    if (_tocExtractor != null) 
                    {
                        // The file extension is passed along, so the extractor can choose how to
                        // parse by file type.
                        foreach (TocEntryDTO dto in _tocExtractor.GetAllTocEntries(flog, stm, extension))
                        {
                            XmlElement tocEl = outputDoc.CreateElement("tocEntry");
                            rootEl.AppendChild(tocEl);
                            tocEl.SetAttribute("paragraphId", dto.ParagraphId);
                            tocEl.SetAttribute("name", dto.HeadingText);
                        }
                    }
                }
                using (MemoryStream outputStm = new MemoryStream()) 
                {
                    outputDoc.Save(outputStm);
                    // Rewinds the stream so that StoreFile reads what Save just wrote rather than
                    // starting at its end.
                    outputStm.Seek(0, System.IO.SeekOrigin.Begin);
                    _bsMgr.FileStore.StoreFile(documentId, FILE_TYPE_DOCUMENT_MAP, "1", ".xml", document.ModificationCount, outputStm);
                }
                // The logger's temporary directory is deleted only on success. On failure it is
                // kept and its name is written to the log.
                Utils.DeleteDirectorySilent(flog.DirectoryName);
            } 
            catch (Exception e) 
            {
                flog.Log("PlainTextAdapter-PrepareDocument-Fail");
                if (!string.IsNullOrEmpty(flog.DirectoryName))
                {
                    flog.Log("Temp Directory:" + flog.DirectoryName);
                }
                flog.Log("Exception:" + e);               
                flog.SaveLog();
                // Rethrows after the log has been saved, which keeps the original stack trace for
                // the caller.
                throw;
            }
            finally 
            {
            }
        }

        /// <summary>
        /// The paragraph id is a 1-based line number, so "3" returns lines[2]. A non-numeric id, an
        /// id out of range or any error while reading the file returns "". Each call rereads and
        /// splits the whole file.
        /// </summary>
        public override string GetParagraphText(int documentId, string paragraphId) 
        {
            try 
            {
                return GetLines(documentId)[int.Parse(paragraphId) - 1];
            } 
            catch (Exception) 
            {
                return "";
            }
        }

        /// <summary>
        /// With OrigFormat set, ShowMarkup chooses between the original file with comments written
        /// in and the base adapter's output. Without OrigFormat, the HTML/XML view is produced.
        /// </summary>
        public override void GetDocumentContents(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds,
            Stream outputStream) 
        {
            if (docMarkUpParamsDTO.OrigFormat) 
            {
                if (docMarkUpParamsDTO.ShowMarkup) 
                {
                    if (docMarkUpParamsDTO.ListCommentParamsDTO != null)
                    {
                        // Mutates the caller's DTO. GetComments reads ShowTrackChange and turns on
                        // ShowOpenTrackChanges, so open proposed changes are included in the
                        // exported markup.
                        docMarkUpParamsDTO.ListCommentParamsDTO.ShowTrackChange = true;
                    }
                    ApplyCommentsToPlainText(docMarkUpParamsDTO, callerSubjectIds, outputStream);
                } 
                else 
                {
                    base.GetDocumentContents(loginContext, docMarkUpParamsDTO, callerSubjectIds, outputStream);
                }
            } 
            else 
            {
                GetAsHtml(docMarkUpParamsDTO, callerSubjectIds, outputStream);                
            }
        }

        /// <summary>
        /// In HTML mode, builds a full page. In XML mode, serves an incremental refresh: the DTO
        /// carries the client's previous CommentParaIds, BookmarkParaIds and LastUpdate, and only
        /// the paragraphs whose comments or bookmarks changed are written out. Both branches write
        /// updated id arrays and a new LastUpdate back into the DTO for the client's next request.
        /// </summary>
        private void GetAsHtml(DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds, Stream outputStream)
        {
            IList commentList;
            IList bookmarkList;
            HashSet<string> commentHashMap = new HashSet<string>();
            HashSet<string> bookmarkHashMap = new HashSet<string>();
            HashSet<string> updatedCommentParaIds;
            HashSet<string> trackUpdateParaIds = null;
            IList<Comment> updatedComments;
            IList<Comment> latestComments;
            Dictionary<string, int> lastCommentMap = new Dictionary<string, int>();
            Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, docMarkUpParamsDTO.DocumentId);
            XmlDocument doc = new XmlDocument();
            XmlElement rootEl = doc.CreateElement("text");
            doc.AppendChild(rootEl);
            string[] lines = GetLines(docMarkUpParamsDTO.DocumentId);

            // Order matters: the lines element is built from the untouched lines first.
            // ApplyProposedChanges may then overwrite entries of the array in mode "O", but the
            // XML lines already hold the original text.
            AddSyntaxHighlighting(document, rootEl, lines);
            ApplyProposedChanges(docMarkUpParamsDTO, callerSubjectIds, document, doc, rootEl, lines);

            // --- Comment Images --- //
            IList bookmarkList1 = new ArrayList();
            CommentImages commentImages;

            // HTML mode renders everything and records the current comment and bookmark state for
            // later XML refreshes.
            if (docMarkUpParamsDTO.XmlMode == false)
            {
                //for html
                var bookmarksParams = new ListBookmarkParamsDTO();
                bookmarksParams.ReviewId = docMarkUpParamsDTO.ReviewId;
                bookmarksParams.DocumentId = docMarkUpParamsDTO.DocumentId;
                bookmarksParams.SubjectIds = new int[] { docMarkUpParamsDTO.SubjectId };
                BookmarkDTO[] updateBookmarks = _bsMgr.CommentManager.ListBookmarks((LoginContext)null, bookmarksParams);
                if (!docMarkUpParamsDTO.ShowBookmark)
                {
                    // Bookmarks are still fetched but dropped when hidden, so BookmarkParaIds ends
                    // up empty in that case.
                    updateBookmarks = new BookmarkDTO[0];
                }
                foreach (var updateBookmark in updateBookmarks)
                {
                    bookmarkList1.Add(updateBookmark.ParagraphId.ToString());
                }

                var listCommentParamsDto = new ListCommentParamsDTO();
                // Uses the earliest DateTime as the update filter. The XML branch passes the
                // client's previous LastUpdate instead, to get only the comments changed since
                // then.
                listCommentParamsDto.UpdateDate = DateTime.MinValue;
                listCommentParamsDto.DocumentId = docMarkUpParamsDTO.DocumentId;
                listCommentParamsDto.ReviewId = docMarkUpParamsDTO.ReviewId;
                var updateComments = _bsMgr.CommentManager.ListComments((RdbTransaction)null, listCommentParamsDto);
                commentList = new ArrayList();
                foreach (Comment comment in updateComments)
                {
                    // One entry per comment, so a paragraph with two comments appears twice. The
                    // XML branch later compares these repeated ids against the current comments.
                    commentList.Add(comment.ParagraphId);
                }

                // LastUpdate is set to MinValue before CommentImages is built so that the images
                // cover all comments. The real stamp is written at the end of this branch.
                docMarkUpParamsDTO.LastUpdate = DateTime.MinValue;

                commentImages = new CommentImages(_bsMgr, docMarkUpParamsDTO, callerSubjectIds);

                // The DTO's id arrays are replaced only when their length differs from the fresh
                // list.
                if (docMarkUpParamsDTO.CommentParaIds == null ||
                    docMarkUpParamsDTO.CommentParaIds.Length != commentList.Count)
                {
                    string[] commentParaIds = new string[commentList.Count];
                    commentList.CopyTo(commentParaIds, 0);
                    docMarkUpParamsDTO.CommentParaIds = commentParaIds;
                }

                if (docMarkUpParamsDTO.BookmarkParaIds == null ||
                    docMarkUpParamsDTO.BookmarkParaIds.Length != bookmarkList1.Count)
                {
                    string[] bookmarkParaIds = new string[bookmarkList1.Count];
                    bookmarkList1.CopyTo(bookmarkParaIds, 0);
                    docMarkUpParamsDTO.BookmarkParaIds = bookmarkParaIds;
                }
                // The stamp is set 5 seconds before now, so the next incremental request's
                // UpdateDate window overlaps the end of this render.
                docMarkUpParamsDTO.LastUpdate = DateTime.Now.AddSeconds(-5);
            }
            else
            {

                // XML refresh branch: compares the client's previous state with the current
                // comments and bookmarks to find the paragraphs that must be re-sent.
                commentHashMap = new HashSet<string>();
                updatedCommentParaIds = new HashSet<string>();

                // LastUpdate is set to MinValue only while CommentImages is built. It is then
                // restored, so the query at 265 uses the client's previous stamp.
                var lastUpdateTime = docMarkUpParamsDTO.LastUpdate;
                docMarkUpParamsDTO.LastUpdate = DateTime.MinValue;
                commentImages = new CommentImages(_bsMgr, docMarkUpParamsDTO, callerSubjectIds);
                docMarkUpParamsDTO.LastUpdate = lastUpdateTime;

                // Both lists start from the ids the client already has. Ids are only appended
                // below, never removed, so the lists can only grow.
                commentList = SharedUtils.StringArrayToIList(docMarkUpParamsDTO.CommentParaIds);
                bookmarkList = SharedUtils.StringArrayToIList(docMarkUpParamsDTO.BookmarkParaIds);

                var oldBookmarkHashMap = SharedUtils.StringArrayToHash(docMarkUpParamsDTO.BookmarkParaIds);
                var oldCommentHashMap = SharedUtils.StringArrayToHash(docMarkUpParamsDTO.CommentParaIds);

                var deletedParaHashMap = SharedUtils.StringArrayToHash(docMarkUpParamsDTO.DeletedParaIds);

                var listCommentParamsDto = new ListCommentParamsDTO();
                listCommentParamsDto.DocumentId = docMarkUpParamsDTO.DocumentId;
                listCommentParamsDto.ReviewId = docMarkUpParamsDTO.ReviewId;
                // No UpdateDate is set yet, so this lists the comments without the time filter.
                // The same DTO is reused at 266 with the filter added.
                latestComments = _bsMgr.CommentManager.ListComments((RdbTransaction)null, listCommentParamsDto);

                listCommentParamsDto.UpdateDate = docMarkUpParamsDTO.LastUpdate;
                updatedComments = _bsMgr.CommentManager.ListComments((RdbTransaction)null, listCommentParamsDto);

                foreach (Comment comment in latestComments)
                {
                    commentHashMap.Add(comment.ParagraphId);
                    // lastCommentMap feeds each comment's paragraph id through SharedUtils.SumKey.
                    // At 312 the same kind of map is built from the client's previous ids, and a
                    // paragraph whose two values differ is marked for update.
                    lastCommentMap = SharedUtils.SumKey(lastCommentMap, comment.ParagraphId);
                }

                foreach (Comment comment in updatedComments)
                {
                    updatedCommentParaIds.Add(comment.ParagraphId);
                    // Each updated comment's paragraph id is appended, which makes commentList
                    // longer than the array at 335 whenever something changed.
                    commentList.Add(comment.ParagraphId);
                }

                var bookmarksParams = new ListBookmarkParamsDTO();
                bookmarksParams.ReviewId = docMarkUpParamsDTO.ReviewId;
                bookmarksParams.DocumentId = docMarkUpParamsDTO.DocumentId;
                bookmarksParams.SubjectIds = new int[] { docMarkUpParamsDTO.SubjectId };
                BookmarkDTO[] updateBookmarks = _bsMgr.CommentManager.ListBookmarks((LoginContext)null, bookmarksParams);
                foreach (var updateBookmark in updateBookmarks)
                {
                    // bookmarkList gains only bookmark paragraphs it does not already contain.
                    // bookmarkHashMap holds exactly the current bookmark paragraphs.
                    if (!bookmarkList.Contains(updateBookmark.ParagraphId)) bookmarkList.Add(updateBookmark.ParagraphId.ToString());
                    bookmarkHashMap.Add(updateBookmark.ParagraphId.ToString());
                }

                //to get bookmark ids not in bookmarkHashMap - should be removed
                HashSet<string> bookmarkIdHashSet1 = new HashSet<string>();
                // Bookmark paragraphs the client had but that no longer have a bookmark; they must
                // be re-rendered without one.
                bookmarkIdHashSet1.UnionWith(oldBookmarkHashMap);
                bookmarkIdHashSet1.ExceptWith(bookmarkHashMap);

                //to get commentids not in commenthashmap - should be removed
                HashSet<string> commentIdHashSet1 = new HashSet<string>();
                // Paragraphs that had comments on the client but have none now.
                commentIdHashSet1.UnionWith(oldCommentHashMap);
                commentIdHashSet1.ExceptWith(commentHashMap);

                // new hashmaps
                HashSet<string> newCommentIdHashSet = new HashSet<string>();
                // Paragraphs that have comments now but did not have any on the client. Example:
                // previous {"3","5"} and current {"5","7"} give new {7} here and removed {3} at
                // 298, and both are re-sent.
                newCommentIdHashSet.UnionWith(commentHashMap);
                newCommentIdHashSet.ExceptWith(oldCommentHashMap);

                // The paragraphs to re-send are the union of new, removed and updated comment
                // paragraphs and removed bookmark paragraphs.
                trackUpdateParaIds = new HashSet<string>();
                trackUpdateParaIds.UnionWith(newCommentIdHashSet);
                trackUpdateParaIds.UnionWith(commentIdHashSet1);
                trackUpdateParaIds.UnionWith(updatedCommentParaIds);
                trackUpdateParaIds.UnionWith(bookmarkIdHashSet1);

                Dictionary<string, int> docModifiedCommentIds =
                    SharedUtils.SumIListString(docMarkUpParamsDTO.CommentParaIds);
                foreach (KeyValuePair<string, int> pair in lastCommentMap)
                {
                    if (docModifiedCommentIds.ContainsKey(pair.Key))
                    {
                        int currentMaxId = docModifiedCommentIds[pair.Key];
                        if (pair.Value != currentMaxId)
                        {
                            if (!trackUpdateParaIds.Contains(pair.Key)) trackUpdateParaIds.Add(pair.Key);
                        }
                    }
                }

                Dictionary<string, int> docModifiedBookmarkIds =
                    SharedUtils.SumIListString(docMarkUpParamsDTO.BookmarkParaIds);

                // Every bookmark paragraph in bookmarkList, previous or current, is re-sent on
                // each refresh.
                foreach (string bookmarkParaId in bookmarkList)
                {
                    if (!trackUpdateParaIds.Contains(bookmarkParaId)) trackUpdateParaIds.Add(bookmarkParaId);
                }
                docMarkUpParamsDTO.LastUpdate = DateTime.Now.AddSeconds(-5);

                // This branch dereferences CommentParaIds and BookmarkParaIds directly, so in XML
                // mode the DTO must arrive with both arrays set, normally by an earlier HTML
                // render.
                if (docMarkUpParamsDTO.CommentParaIds.Length != commentList.Count)
                {
                    string[] commentParaIds = new string[commentList.Count];
                    commentList.CopyTo(commentParaIds, 0);
                    docMarkUpParamsDTO.CommentParaIds = commentParaIds;
                }

                if (docMarkUpParamsDTO.BookmarkParaIds.Length != bookmarkList.Count)
                {
                    string[] bookmarkParaIds = new string[bookmarkList.Count];
                    bookmarkList.CopyTo(bookmarkParaIds, 0);
                    docMarkUpParamsDTO.BookmarkParaIds = bookmarkParaIds;
                }
            }
            // Comment images are appended after the lines and changes. Bookmark images are added
            // only when ShowBookmark is set.
            rootEl.AppendChild(commentImages.GetAsXml(doc));
            if (docMarkUpParamsDTO.ShowBookmark)
            {
                rootEl.AppendChild(commentImages.GetBookmarkAsXml(_bsMgr, docMarkUpParamsDTO, doc));
            }

            XslCompiledTransform xslTransform = new XslCompiledTransform();

            // The XsltSettings arguments are enableDocumentFunction = false and enableScript =
            // true.
            XsltSettings settings = new XsltSettings(false, true);
            if (docMarkUpParamsDTO.XmlMode)
                xslTransform.Load(_addCommentsXMLTemplate, settings, new XmlUrlResolver());
            else
                xslTransform.Load(_addCommentsTemplate, settings, new XmlUrlResolver());

            XsltArgumentList xslArgs = new XsltArgumentList();
            xslArgs.AddParam("reviewId", "", docMarkUpParamsDTO.ReviewId);
            xslArgs.AddParam("documentId", "", docMarkUpParamsDTO.DocumentId);
            xslArgs.AddParam("GUID_START_OF_HEADER", "", "71868f15-04e5-41cb-9a16-47d099414f34");
            xslArgs.AddParam("GUID_END_OF_HEADER", "", "387017c1-c733-4bbc-9535-56c606d38d97");

            // Any non-null TrackedChangeMode sets the flag, not only "O".
            if (docMarkUpParamsDTO.TrackedChangeMode != null)
            {
                xslArgs.AddParam("TrackedChangeMode", "", true);
            }
            else
            {
                xslArgs.AddParam("TrackedChangeMode", "", false);
            }
            if (docMarkUpParamsDTO.HighlightParagraph)
            {
                xslArgs.AddParam("ToolTipsDelay", "", _bsMgr.HighlightToolTipsDelay);
            }
            else
            {
                xslArgs.AddParam("ToolTipsDelay", "", _bsMgr.ToolTipsDelay);
            }

            xslArgs.AddParam("highlightParagraph", "",
                docMarkUpParamsDTO.HighlightParagraph);
            xslArgs.AddParam("CallerSubjectId", "", docMarkUpParamsDTO.SubjectId);
            // Offline mode passes a very large interval. Otherwise the configured interval is
            // multiplied by 1000, so 30 becomes 30000.
            if (_bsMgr.IsInOfflineMode())
                xslArgs.AddParam("refreshInterval", "", 99999999000L);
            else
                xslArgs.AddParam("refreshInterval", "", docMarkUpParamsDTO.refreshInterval * 1000);

            XSLTResourceManager rMngr = new XSLTResourceManager();
            // Lets the template call this resource manager's methods through the "urn:rmgr"
            // namespace.
            xslArgs.AddExtensionObject("urn:rmgr", rMngr);

            // The template output is parsed back into a document. A new "comments" root is built
            // with the same attributes, and only the paragraphs listed in trackUpdateParaIds are
            // copied into it.
            if (docMarkUpParamsDTO.XmlMode)
            {
                MemoryStream stream = new MemoryStream();
                xslTransform.Transform(doc, xslArgs, stream);
                stream.Seek(0, SeekOrigin.Begin);
                var sr = new StreamReader(stream, System.Text.Encoding.UTF8);
                var xmlRawFile = sr.ReadToEnd();
                XmlDocument workDoc = new XmlDocument();
                workDoc.LoadXml(xmlRawFile);

                XmlDocument workDoc3 = new XmlDocument();
                XmlNode node = workDoc.SelectSingleNode("comments");
                XmlElement et3 = workDoc3.CreateElement("comments");
                foreach (XmlAttribute att in node.Attributes)
                {
                    et3.SetAttribute(att.Name.ToString(), att.Value.ToString());
                }

                workDoc3.AppendChild(et3);
                foreach (string nid in trackUpdateParaIds)
                {
                    // ChildNodes[1] is the parsed output's second child node, so this lookup
                    // relies on the root being preceded by one node such as a declaration. Each
                    // match is wrapped in a new "paragraph" element, and an id with no match is
                    // skipped.
                    XmlNode node1 = workDoc.ChildNodes[1].SelectSingleNode("paragraph[@id='" + nid + "']");
                    XmlElement et1 = workDoc3.CreateElement("paragraph");
                    if (node1 != null)
                    {
                        et1.AppendChild(workDoc3.ImportNode(node1, true));
                        workDoc3.DocumentElement.AppendChild(et1);
                    }
                }

                // Flush pushes the written content into outputStream. The stream itself stays with
                // the caller.
                XmlWriter xrt = XmlWriter.Create(outputStream);
                workDoc3.WriteTo(xrt);
                xrt.Flush();
            }
            else
                xslTransform.Transform(doc, xslArgs, outputStream);
        }

        /// <summary>
        /// If mark changes mode, proposed changes will be merged with the text and returned in a special element form.
        /// Otherweise, all proposed changes for each paragraph will be pushed into the returned element.
        /// </summary>
        private void ApplyProposedChanges(DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds, Document document,
            XmlDocument doc, XmlElement rootEl, string[] lines)
        {
            // The "changes" element is added even when no paragraph has comments.
            XmlElement changesEl = doc.CreateElement("changes");
            rootEl.AppendChild(changesEl);
            FileFormatDTO fileFormatDto = _bsMgr.FileFormatManager.GetFormat(document.FormatName);


            // Mode "O" also adds the participants' colours for this review to the document.
            if (docMarkUpParamsDTO.TrackedChangeMode == "O")
            {
                XmlDocument colorDoc = _bsMgr.ReviewManager.FillParticipantColor(docMarkUpParamsDTO.ReviewId);
                rootEl.AppendChild(doc.ImportNode(colorDoc.DocumentElement, true));
            }
            List<CommentManager.ParagraphCommentDetails> paragraphCommentDetailsList =
                GetComments(docMarkUpParamsDTO, callerSubjectIds);
            foreach (CommentManager.ParagraphCommentDetails commentDetails in paragraphCommentDetailsList)
            {
                bool conflicting = false;
                XmlDocument workDoc;
                // Paragraph id -1 is left out of merging. Any id that is not numeric makes
                // int.Parse throw.
                if ((docMarkUpParamsDTO.TrackedChangeMode == "O")
                    && (int.Parse(commentDetails.ParagraphId) != -1))
                {
                    // Overwrites the array entry with the paragraph's current text, turning "\r\n"
                    // into "<br />", so "a\r\nb" becomes "a<br />b". A null or empty text is
                    // stored as it is.
                    lines[int.Parse(commentDetails.ParagraphId) - 1] = (string.IsNullOrEmpty(commentDetails.CurrentText))
                                                                           ? commentDetails.CurrentText
                                                                           : commentDetails.CurrentText.Replace("\r\n",
                                                                                                                "<br />");

                    // The merge starts from the current text. Each thread's open proposal (type
                    // "P", status "O") is merged in list order, and any nonzero conflict count
                    // flags the paragraph as conflicting.
                    XmlNode originalNode = MergeModule.StringToXmlNode(commentDetails.CurrentText, false);
                    MergeModule mergeModule = new MergeModule(originalNode);

                    ArrayList commentList = new ArrayList();

                    foreach (List<Comment> comments in commentDetails.Comments)
                    {
                        Comment comment = comments[0]; // only the first comment contains these information

                        // An (object id, subject id) pair is recorded for every thread, not only
                        // for proposals. AppendSubjectIdToChangeNode then attaches them to the
                        // merged result's change nodes.
                        string[] commentPair = {comment.ObjectId.ToString(), comment.SubjectId.ToString()};
                        commentList.Add(commentPair);

                        if (comment.CommentType == "P" &&
                            comment.Status == "O")
                        {
                            //merge the comment that is a proposed tracked change
                            int numConflicts = MergeModule.MergeChanges(mergeModule, comment.ParagraphText, comment.ObjectId, false);
                            if (numConflicts != 0)
                            {
                                conflicting = true;
                            }
                        }
                    }
                    workDoc = (XmlDocument)mergeModule.Result;
                    MergeModule.AppendSubjectIdToChangeNode(workDoc, commentList, true);
                    
                }
                else
                {
                    // double check the first comment of the list. If the status is 'A', we need return its xmlDiff back
                    if (commentDetails.Comments.Count > 0 && commentDetails.Comments[0][0].Status == "A")
                    {

                        workDoc = (XmlDocument)commentDetails.Comments[0][0].XmlDiff;
                    }
                    else
                    {
                        XmlNode copyDoc =
                        MergeModule.StringToXmlNode(commentDetails.CurrentText, false);
                        workDoc = (XmlDocument)copyDoc.OwnerDocument;
                    }
                }

                XmlElement paragraphEl = doc.CreateElement("paragraph");
                changesEl.AppendChild(paragraphEl);
                paragraphEl.SetAttribute("paragraphId", commentDetails.ParagraphId);
                // The flag is written in lowercase with the invariant culture, so the attribute is
                // always "true" or "false".
                paragraphEl.SetAttribute("conflict", conflicting.ToString().ToLower(CultureInfo.InvariantCulture));

                if (workDoc != null)
                {
                    XmlElement contentsEl = doc.CreateElement("contents");
                    paragraphEl.AppendChild(contentsEl);
                    XmlNode redNode = doc.ImportNode(workDoc.DocumentElement, true);
                    XmlElement merge = doc.CreateElement("mergeText");
                    if (workDoc.NodeType == XmlNodeType.Element)
                    {
                        merge.AppendChild(redNode);
                    }
                    else
                    {
                        // Uses the imported root's "xmldiff" child when it has one, and otherwise
                        // the root itself.
                        XmlElement realElt = (XmlElement)(redNode.SelectSingleNode("xmldiff"));
                        if (realElt == null) 
                        {   
                           realElt = (XmlElement)(redNode.SelectSingleNode(".")); 
                        }
                        merge.AppendChild(realElt);
                    }

                    contentsEl.AppendChild(merge);

                }

                // Every thread and every comment in it is written out, whichever way the contents
                // were built above.
                foreach (List<Comment> comments in commentDetails.Comments)
                {
                    XmlElement threadEl = doc.CreateElement("thread");
                    paragraphEl.AppendChild(threadEl);
                    foreach (Comment comment in comments)
                    {
                        threadEl.AppendChild(comment.GetAsXml(doc, "comment"));
                    }
                }
            }
        }

        /// <summary>
        /// With a highlighter, the lines are joined with "\r\n" and parsed. The output must be
        /// well-formed XML, and its root is imported under rootEl. PreserveWhitespace keeps the
        /// spaces and line breaks inside that output. Without a highlighter, the plain "lines"
        /// element is used.
        /// </summary>
        private void AddSyntaxHighlighting(Document document, XmlElement rootEl, string[] lines) {
            if (_hilighterClass != null) {
                Sylara.SyntaxHighlighting.HighlighterBase highlighter = (Sylara.SyntaxHighlighting.HighlighterBase)Activator.CreateInstance(_hilighterClass);
                highlighter.Parser = new SourceParser();
                string input = string.Join("\r\n", lines);
                string output = highlighter.Parse(input);
                XmlDocument linesDoc = new XmlDocument();
                linesDoc.PreserveWhitespace = true;
                linesDoc.LoadXml(output);
                rootEl.AppendChild(rootEl.OwnerDocument.ImportNode(linesDoc.DocumentElement, true));
            } else {
                AddLinesToXml(rootEl, lines);
            }
        }

        /// <summary>
        /// Builds a "text" root with comments, subjects and lines, then runs the markup template,
        /// passing the configured comment delimiters. With TemporaryDirectoryForZip set, the result
        /// is written to a file in that directory; otherwise it goes to outputStream.
        /// </summary>
        private void ApplyCommentsToPlainText(DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds,
            Stream outputStream) 
        {
            XmlDocument doc = new XmlDocument();            
            XmlElement rootEl = doc.CreateElement("text");
            doc.AppendChild(rootEl);
            XmlElement commentsEl = doc.CreateElement("comments");
            rootEl.AppendChild(commentsEl);
            XmlElement subjectsEl = doc.CreateElement("subjects");
            rootEl.AppendChild(subjectsEl); 
            string[] lines = GetLines(docMarkUpParamsDTO.DocumentId);
            AddLinesToXml(rootEl, lines);
            List<CommentManager.ParagraphCommentDetails> paragraphCommentDetailsList 
                = GetComments(docMarkUpParamsDTO, callerSubjectIds); 
            foreach (CommentManager.ParagraphCommentDetails commentDetails in paragraphCommentDetailsList)
            {
                XmlElement paragraphEl = doc.CreateElement("paragraph");
                commentsEl.AppendChild(paragraphEl);
                paragraphEl.SetAttribute("paragraphId", commentDetails.ParagraphId);
                // Each paragraph carries its current text as an attribute, next to its comment
                // threads.
                paragraphEl.SetAttribute("paragraphText", commentDetails.CurrentText);
                foreach (List<Comment> comments in commentDetails.Comments) 
                {
                    XmlElement threadEl = doc.CreateElement("thread");
                    paragraphEl.AppendChild(threadEl);
                    foreach (Comment comment in comments) 
                    {
                        threadEl.AppendChild(comment.GetAsXml(doc, "comment"));
                    }
                }
            }
            // Subjects are collected from all the comment details and written once per entry in
            // the returned table.
            Hashtable subjects = _bsMgr.CommentManager.GetAllSubjects(paragraphCommentDetailsList);            
            foreach (Subject subject in subjects.Values) 
            {
                subjectsEl.AppendChild(subject.GetAsXml(doc, "subject"));
            }
            XslCompiledTransform xslTransform = new XslCompiledTransform();
            xslTransform.Load(_addMarkupTemplate);                     
            XsltArgumentList xslArgs = new XsltArgumentList();
            xslArgs.AddParam("commentStart", "", _commentStart);
            xslArgs.AddParam("commentEnd", "", _commentEnd);
            // The output settings are cloned so NewLineChars can be set on a copy, leaving the
            // transform's own settings untouched.
            XmlWriterSettings writerSettings = xslTransform.OutputSettings.Clone();
            // The output uses the original's line ending, so a file with "\n" endings comes back
            // with "\n".
            writerSettings.NewLineChars = GetNewlineChars(docMarkUpParamsDTO.DocumentId);
            if (!string.IsNullOrEmpty(docMarkUpParamsDTO.TemporaryDirectoryForZip))
            {
                if (!System.IO.Directory.Exists(docMarkUpParamsDTO.TemporaryDirectoryForZip))
                {
                    System.IO.Directory.CreateDirectory(docMarkUpParamsDTO.TemporaryDirectoryForZip);
                }
                // The transform is written to a string first, and that string is then appended to
                // the file.
                using (StringWriter sw = new StringWriter())
                {
                    using (XmlWriter xw = XmlWriter.Create(sw, writerSettings))
                    {
                        xslTransform.Transform(doc, xslArgs, xw);
                    }
                    string fullfilepath = sw.ToString();
                    Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, docMarkUpParamsDTO.DocumentId);
                    // The base path is normalized to end in exactly one separator, so a sibling
                    // directory such as "tmp2" does not pass the prefix check for "tmp".
                    string zipBaseDir = Path.GetFullPath(docMarkUpParamsDTO.TemporaryDirectoryForZip)
                        .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    // The file is named "<objectId>_<fileName>", for example "42_readme.txt". If
                    // the resolved path falls outside the base directory, for instance because the
                    // file name contains "..", an IOException is thrown.
                    string outputFilePath = Path.GetFullPath(docMarkUpParamsDTO.TemporaryDirectoryForZip
                        + "/"+ document.ObjectId + "_" + document.FileName);
                    if (!outputFilePath.StartsWith(zipBaseDir, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new IOException("Output file path is outside the temporary directory: " + document.FileName);
                    }
                    // Opened with append set to true, so exporting the same document again adds to
                    // the existing file. WriteLine also adds one line break at the end.
                    using (StreamWriter outputFile = new StreamWriter(outputFilePath, true))
                    {
                        outputFile.WriteLine(fullfilepath);
                        outputFile.Close();
                    }
                }
            }
            else
            {
                using (XmlWriter xw = XmlWriter.Create(outputStream, writerSettings))
                {
                    xslTransform.Transform(doc, xslArgs, xw);
                }
            }
        }
        
        /// <summary>
        /// Writes one "line" element per array entry. Text nodes escape markup characters, and an
        /// empty array gives an empty "lines" element.
        /// </summary>
        private static void AddLinesToXml(XmlElement parentEl, string[] lines) 
        {
            XmlDocument doc = parentEl.OwnerDocument;
            XmlElement linesEl = doc.CreateElement("lines");
            parentEl.AppendChild(linesEl);
            foreach (string line in lines) 
            {
                XmlElement lineEl = doc.CreateElement("line");
                linesEl.AppendChild(lineEl);
                lineEl.AppendChild(doc.CreateTextNode(line));
            }
        }

        /// <summary>
        /// When the caller supplies a ListCommentParamsDTO, that object itself is reused and its
        /// fields are overwritten here.
        /// </summary>
        private List<CommentManager.ParagraphCommentDetails> GetComments(
            DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds)
        {
            ListCommentParamsDTO qo;
            if (docMarkUpParamsDTO.ListCommentParamsDTO == null)
            {
                qo = new ListCommentParamsDTO();
            }
            else
            {
                qo = docMarkUpParamsDTO.ListCommentParamsDTO;
            }
        
            qo.DocumentId = docMarkUpParamsDTO.DocumentId;
            qo.IncludeSubjectDto = true;
            qo.SubjectIds = callerSubjectIds;
            // Open proposed changes are listed in mode "O", or whenever ShowTrackChange was set
            // (for example by GetDocumentContents at 153).
            qo.ShowOpenTrackChanges = (docMarkUpParamsDTO.TrackedChangeMode == "O") ||
                                       qo.ShowTrackChange;
            List<CommentManager.ParagraphCommentDetails> paragraphCommentDetailsList 
                = _bsMgr.CommentManager.GetParagraphCommentDetailsAsList(qo, null, null);
            return paragraphCommentDetailsList;
        }

        /// <summary>
        /// ReadLine splits on "\r", "\n" or "\r\n" and drops the terminators, so entry i is
        /// paragraph i+1. A trailing line break adds no empty entry, and an empty file gives an
        /// empty array.
        /// </summary>
        public string[] GetLines(int documentId) 
        {
            String outLinesValue;
            ArrayList lines = new ArrayList();
            // Reads the stored original with the document's current modification count.
            Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            using (Stream stm = _bsMgr.FileStore.GetFile(documentId, FILE_TYPE_ORIGINAL_FORMAT, "1", document.ModificationCount)) 
            {
                using (StreamReader sr = new StreamReader(stm)) 
                {
                    while ((outLinesValue = sr.ReadLine()) != null) 
                    {
                        lines.Add(outLinesValue);
                    }
                }
            }
            return (String[]) lines.ToArray(typeof(String));
        }

        /// <summary>
        /// Only the first line terminator in the file decides: "a\nb" gives "\n", "a\r\nb" gives
        /// "\r\n", and "a\rb" gives "\r".
        /// </summary>
        private string GetNewlineChars(int documentId) 
        {
            // Reads the same stored original as GetLines, at the document's current modification
            // count.
            Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            using (Stream stm = _bsMgr.FileStore.GetFile(documentId, FILE_TYPE_ORIGINAL_FORMAT, "1", document.ModificationCount)) 
            {
                using (StreamReader sr = new StreamReader(stm)) 
                {
                    int ch;
                    while ((ch = sr.Read()) != -1)
                    {
                        if ((ch == '\r') || (ch == '\n')) 
                        {
                            break;
                        }
                    }
                    if (ch == -1) 
                    {
                        return "\r\n"; // We really don't know; choose default.
                    } 
                    if (ch == '\n') 
                    {
                        return "\n";
                    }
                    // After a "\r", one more character is read to tell "\r\n" from a lone "\r". A
                    // file that ends right after the "\r" returns "\r".
                    int next = sr.Read();
                    if (next == '\n') 
                    {
                        return "\r\n";
                    } 
                    else 
                    {
                        return "\r";
                    }
                }
            }
        }

        /// <summary>
        /// Each tab becomes four spaces whatever its column, so "a\tb" becomes "a    b". Tabs are
        /// not aligned to tab stops.
        /// </summary>
        public static string FormatWhitespace(string s) 
        {
            return s.Replace("\t", new string(' ', tabstop));
        }

        /// <summary>
        /// Lists the original file and the document map written by PrepareDocument, both under
        /// version "1".
        /// </summary>
        public override FileMoniker[] ListDocumentFilesRequiredForOlc(int documentId) 
        {   
            return new FileMoniker[] {
                new FileMoniker(documentId, FILE_TYPE_ORIGINAL_FORMAT, "1"),
                new FileMoniker(documentId, FILE_TYPE_DOCUMENT_MAP, "1")
            };
        }

        /// <summary>
        /// Non-negative integer ids are shown as they are. Negative ids such as "-1", and ids that
        /// are not numeric, are passed to the base adapter.
        /// </summary>
        public override string FormatParagraphIdForDisplay(string paragraphId, bool convertToImageParagraphId) 
        {
            try 
            {
                int paragraphIdInt;
                if (int.TryParse(paragraphId, out paragraphIdInt)) 
                {
                    if (paragraphIdInt >= 0) 
                    {
                        return paragraphId;
                    }
                }
            }
            catch {}
            return base.FormatParagraphIdForDisplay(paragraphId, convertToImageParagraphId);
        }

        /// <summary>
        /// Pads to ten digits so that string order matches line order: "7" becomes "0000000007" and
        /// sorts before "0000000012". Without padding, "12" would sort before "7". Negative or
        /// non-numeric ids go to the base adapter.
        /// </summary>
        public override string GetParagraphOrder(string paragraphId) 
        {
            try 
            {
                int paragraphIdInt;
                if (int.TryParse(paragraphId, out paragraphIdInt)) 
                {
                    if (paragraphIdInt >= 0) 
                    {
                        return string.Format("{0:D10}", paragraphIdInt);
                    }
                }
            }
            catch {}
            return base.GetParagraphOrder(paragraphId);
        }
    }
}
