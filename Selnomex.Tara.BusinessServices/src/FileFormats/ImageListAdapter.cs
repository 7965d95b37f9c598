/*
 * Handles documents made of several images. On save it stores each uploaded file as its own
 * original-format file, keyed by a position-based image id, and writes a map XML listing each
 * image's id, title, width and height. On display it either returns the stored original through
 * the base adapter or builds an XML tree of comments, bookmarks and the table of contents. That
 * tree is saved raw in XML mode, where it also reports paragraph ids the client knows but that no
 * longer exist, or is otherwise run through the XSL template set up in Init. Paragraph ids of the
 * form S;Y;X are parsed into display text and sort keys, with the base adapter as the fallback.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Xml;
using System.Xml.Xsl;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.FileFormats
{
    public class ImageListAdapter : DefaultAdapter
    {
        /// <summary>
        /// Full path of the XSL template, set by Init from the addCommentsTemplate property; it
        /// stays null when no such property is configured, and the non-XML branch of GetAsHtml
        /// loads it.
        /// </summary>
        private string _addCommentsTemplate;

        /// <summary>
        /// Only the addCommentsTemplate property is accepted: any other element name throws a
        /// TaraException naming the property and the format. Non-element children such as
        /// whitespace or XML comments are skipped. The relative template path goes into
        /// _requiredFileList and the absolute one into _addCommentsTemplate.
        /// </summary>
        public override void Init(BSManager bsMgr, FileFormatDTO fileFormatDto)
        {
            base.Init(bsMgr, fileFormatDto);

            if (fileFormatDto.CustomProperties != null)
            {
                foreach (XmlElement customPropertiesNode in fileFormatDto.CustomProperties)
                {
                    foreach (XmlNode propertyNode in customPropertiesNode.ChildNodes)
                    {
                        if (propertyNode.NodeType != XmlNodeType.Element) { continue; }

                        if (propertyNode.Name.Equals("addCommentsTemplate"))
                        {
                            // The value is taken relative to the XSL folder; e.g. value "img.xsl"
                            // gives sourcePath "XSL/img.xsl" and a template path of ConfigDir +
                            // "/XSL/img.xsl". If the element has no value attribute, the indexer
                            // yields null and reading Value throws.
                            string sourcePath = "XSL/" + propertyNode.Attributes["value"].Value;
                            _addCommentsTemplate = _bsMgr.ConfigDir + "/" + sourcePath;

                            _requiredFileList.Add(sourcePath);
                        }
                        else
                        {
                            throw new TaraException(BSResource.BSResource37 + propertyNode.Name + BSResource.BSResource38 + fileFormatDto.FormatName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the base reconcile data first, then each uploaded file in array order, then the
        /// map XML built from them, all under the same modification count.
        /// </summary>
        public override void SaveDocumentToFilestore(int documentId, int modificationCount, FileContentDTO[] fileContents)
        {
            // call default implementation for reconcile xml file
            base.SaveDocumentToFilestore(documentId, modificationCount, fileContents);

            XmlDocument docMapXmlDoc = new XmlDocument();
            XmlElement imageListEl = docMapXmlDoc.CreateElement("document");
            docMapXmlDoc.AppendChild(imageListEl);

            // for each image
            for (int i = 0; i < fileContents.Length; i++)
            {
                // The id is built from the 1-based position and the total count, so the first file
                // is image 1 and the id format depends on how many files were uploaded.
                string imageId = Utils.AddLeadingZeroes(i + 1, fileContents.Length);
                FileContentDTO fileContent = fileContents[i];

                // Stores the original bytes with the uploaded file's extension; this must happen
                // before GetImageSize below, which decodes the size from the stored copy rather
                // than from fileContent.Data.
                _bsMgr.FileStore.StoreFile(documentId, FILE_TYPE_ORIGINAL_FORMAT, imageId, Path.GetExtension(fileContent.FileName), modificationCount, new MemoryStream(fileContent.Data));

                XmlElement imageEl = docMapXmlDoc.CreateElement(FILE_TYPE_EMBEDDED_IMAGE);
                imageListEl.AppendChild(imageEl);
                imageEl.SetAttribute("imageId", imageId);
                // The title is the uploaded file name as given, extension included.
                imageEl.SetAttribute("title", fileContent.FileName);

                // The size is read back from the modification count just stored.
                System.Drawing.Size size = GetImageSize(documentId, imageId, modificationCount);
                imageEl.SetAttribute("width", size.Width.ToString());
                imageEl.SetAttribute("height", size.Height.ToString());
            }

            // write image map to filestore
            MemoryStream concatImageMapDocXmlStream = new MemoryStream();
            // The document is written as UTF-8 into memory so that it can be handed to StoreFile
            // as a stream.
            XmlWriter writer = new XmlTextWriter(concatImageMapDocXmlStream, Encoding.UTF8);
            docMapXmlDoc.WriteTo(writer);
            writer.Flush();
            // Rewinds to the start after writing; otherwise StoreFile would read from the end of
            // the stream and store nothing.
            concatImageMapDocXmlStream.Position = 0;

            // The map is always stored as file "1" of the document-map type, one per modification
            // count.
            _bsMgr.FileStore.StoreFile(documentId, FILE_TYPE_DOCUMENT_MAP, "1", ".xml", modificationCount, concatImageMapDocXmlStream);
            concatImageMapDocXmlStream.Close();
        }

        /// <summary>
        /// Convenience overload that reads modification count 0.
        /// </summary>
        private System.Drawing.Size GetImageSize(int documentId, string imageId)
        {
            return GetImageSize(documentId, imageId, 0);
        }

        /// <summary>
        /// Decodes the stored original of this image at the given modification count; the stream
        /// is closed even when decoding fails.
        /// </summary>
        private System.Drawing.Size GetImageSize(int documentId, string imageId, int modificationCount)
        {
            // The stream is opened outside the try, so a failing GetFile leaves nothing to close;
            // from here on any decode error still reaches the finally.
            Stream stream = _bsMgr.FileStore.GetFile(documentId, FILE_TYPE_ORIGINAL_FORMAT, imageId, modificationCount);
            try
            {
                using (Image fullImage = new System.Drawing.Bitmap(stream))
                {
                    return fullImage.Size;
                }
            }
            finally
            {
                Utils.CloseStreamSilent(stream);
            }
        }

        /// <summary>
        /// Retrieve the specified image (low resolution if specified in DocMarkUpParamsDTO) or convert this image
        /// to HTML suitable for viewing in browser.
        /// </summary>
        /// <param name="loginContext">Context or user that is logging in</param>
        /// <param name="docMarkUpParamsDTO">input params for controlling what markup to add to document</param>
        /// <param name="callerSubjectIds">Array of subjectIds that represents the caller's roles</param>
        /// <param name="outputStream">Receives array of bytes or HTML for the image</param>
        public override void GetDocumentContents(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds, Stream outputStream)
        {
            // OrigFormat returns the stored file through the base adapter; anything else is
            // rendered from comments, bookmarks and the table of contents.
            if (docMarkUpParamsDTO.OrigFormat)
            {
                base.GetDocumentContents(loginContext, docMarkUpParamsDTO, callerSubjectIds, outputStream);
            }
            else
            {
                GetAsHtml(docMarkUpParamsDTO, callerSubjectIds, outputStream);
            }
        }

        /// <summary>
        /// Writes the stored bytes of the image picked by imageId to outputStream and returns only
        /// its file name and extension; no decoding or resizing happens here.
        /// </summary>
        public override FileContentDTO GetImageFromDocument(int documentId, string imageId, int modificationCount, Stream outputStream)
        {
            string fileName = _bsMgr.FileStore.GetFileName(documentId, FILE_TYPE_ORIGINAL_FORMAT, imageId, modificationCount);
            FileContentDTO fileContentDTO = new FileContentDTO();
            fileContentDTO.FileName = fileName;
            fileContentDTO.FileExtension = Path.GetExtension(fileName);

            _bsMgr.FileStore.GetFile(documentId, FILE_TYPE_ORIGINAL_FORMAT, imageId, modificationCount, outputStream);
            return fileContentDTO;
        }

        private void GetAsHtml(DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds, Stream outputStream)
        {
            // This first CommentImages uses the caller's LastUpdate as sent, before XML mode
            // resets it further down.
            CommentImages commentImages = new CommentImages(_bsMgr, docMarkUpParamsDTO, callerSubjectIds);

            XmlDocument xmlDoc = new XmlDocument();
            XmlElement imageListEl = xmlDoc.CreateElement(FILE_TYPE_EMBEDDED_IMAGE);
            xmlDoc.AppendChild(imageListEl);
            imageListEl.AppendChild(commentImages.GetAsXml(xmlDoc));
            imageListEl.AppendChild(commentImages.GetBookmarkAsXml(_bsMgr, docMarkUpParamsDTO, xmlDoc));

            // The table of contents is read at the requested modification count and belongs to
            // another XmlDocument, so it must be imported before it can be appended here.
            XmlElement tableOfContentsEl = GetTableOfContents(docMarkUpParamsDTO.DocumentId, docMarkUpParamsDTO.ModificationCount);
            imageListEl.AppendChild(xmlDoc.ImportNode(tableOfContentsEl, true));

            if (docMarkUpParamsDTO.XmlMode)
            {
                // In XML mode every comment is needed for the comparison, not only the modified ones.
                docMarkUpParamsDTO.LastUpdate = DateTime.MinValue;

                // Get all serialized comments and bookmarks to compare.
                CommentImages newCommentImages = new CommentImages(_bsMgr, docMarkUpParamsDTO, callerSubjectIds);
                // The hash groups comments by paragraph id, while the list holds one entry per
                // occurrence, so an id can repeat in it.
                Hashtable currentCommentParaHash = newCommentImages.GetAsHashTable();
                Hashtable newBookmarkParaHash = newCommentImages.GetBookmarkAsHashtable(_bsMgr, docMarkUpParamsDTO);
                ArrayList currentCommentParaList = newCommentImages.GetAsArrayList(_bsMgr, docMarkUpParamsDTO);

                XmlElement deleteCommentsEl = xmlDoc.CreateElement("deletedComments");
                // With no client comment ids, the comparison is skipped but an empty
                // deletedComments element is still appended.
                if (docMarkUpParamsDTO.CommentParaIds != null)
                {
                    // Builds the union of client ids and current ids, client order first; e.g.
                    // client [A, B] and current list [B, C, C] give [A, B, C].
                    IList usedCommentParaIds = new ArrayList();
                    foreach (string paragraphId in docMarkUpParamsDTO.CommentParaIds)
                    {
                        usedCommentParaIds.Add(paragraphId);
                    }
                    foreach (string foundCommentParaId in currentCommentParaList)
                    {
                        if (!usedCommentParaIds.Contains(foundCommentParaId))
                        {
                            usedCommentParaIds.Add(foundCommentParaId);
                        }
                    }

                    // The DTO gets a new array only when the union added ids, so it then reports
                    // the merged ids back through CommentParaIds.
                    if (docMarkUpParamsDTO.CommentParaIds.Length != usedCommentParaIds.Count)
                    {
                        // Make a copy of the param so we don't bother the caller.
                        string[] newUsedCommentParaIds = new string[usedCommentParaIds.Count];
                        usedCommentParaIds.CopyTo(newUsedCommentParaIds, 0);
                        docMarkUpParamsDTO.CommentParaIds = newUsedCommentParaIds;
                    }

                    // Check each comment paragraph for deletion.
                    foreach (string commentParaId in usedCommentParaIds)
                    {
                        // Each used id consumes one occurrence from the list; tracing [A, B, C]
                        // against [B, C, C]: A is missing and reported deleted, B is removed
                        // leaving [C, C], C is removed leaving [C].
                        if (!currentCommentParaList.Contains(commentParaId))
                        {
                            XmlElement deletedCommentEl = xmlDoc.CreateElement("deletedComment");
                            deletedCommentEl.SetAttribute("paragraphId", commentParaId.ToString());
                            // newStatus is the Status of the first entry of the first group stored
                            // for this id, or an empty string when the hash has no entry.
                            if (currentCommentParaHash[commentParaId] != null)
                            {
                                ArrayList commentColl = (ArrayList)currentCommentParaHash[commentParaId];
                                foreach (ArrayList commentParaGroup in commentColl)
                                {
                                    // They're all grouped by paragraphId, so just grab one.
                                    CommentStatsDTO commentParaDTO = (CommentStatsDTO)commentParaGroup[0];
                                    deletedCommentEl.SetAttribute("newStatus", commentParaDTO.Status);
                                    break;
                                }
                            }
                            else
                                deletedCommentEl.SetAttribute("newStatus", "");
                            deleteCommentsEl.AppendChild(deletedCommentEl);
                        }
                        else
                        {
                            currentCommentParaList.RemoveAt(currentCommentParaList.LastIndexOf(commentParaId));
                        }
                    }
                }

                imageListEl.AppendChild(deleteCommentsEl);
                XmlElement deleteBookmarksEl = xmlDoc.CreateElement("deletedBookmarks");

                // Same merge as for comments, but bookmarks are checked against the keys of the
                // current bookmark hash instead of a list.
                if (docMarkUpParamsDTO.BookmarkParaIds != null)
                {
                    IList additionalBookmarksParaIds = new ArrayList();
                    foreach (string bookmarkParaId in docMarkUpParamsDTO.BookmarkParaIds)
                    {
                        additionalBookmarksParaIds.Add(bookmarkParaId);
                    }
                    foreach (DictionaryEntry bookmarkEntry in newBookmarkParaHash)
                    {
                        // Keys are compared as strings, so the lookup below matches them by their
                        // ToString form.
                        if (!additionalBookmarksParaIds.Contains(bookmarkEntry.Key.ToString()))
                        {
                            additionalBookmarksParaIds.Add(bookmarkEntry.Key.ToString());
                        }
                    }

                    if (docMarkUpParamsDTO.BookmarkParaIds.Length != additionalBookmarksParaIds.Count)
                    {
                        // Make a copy of the param so we don't bother the caller.
                        string[] newAdditionalBookmarksParaIds = new string[additionalBookmarksParaIds.Count];
                        additionalBookmarksParaIds.CopyTo(newAdditionalBookmarksParaIds, 0);
                        docMarkUpParamsDTO.BookmarkParaIds = newAdditionalBookmarksParaIds;
                    }

                    // Check each bookmark paragraph for deletion.
                    foreach (string bookmarkParaId in additionalBookmarksParaIds)
                    {
                        // An id is reported deleted when the current bookmark hash holds no value
                        // for it, whether it came from the client or not.
                        if (newBookmarkParaHash[bookmarkParaId] == null)
                        {
                            XmlElement deletedBookmarkEl = xmlDoc.CreateElement("deletedBookmark");
                            deletedBookmarkEl.SetAttribute("paragraphId", bookmarkParaId.ToString());
                            deleteBookmarksEl.AppendChild(deletedBookmarkEl);
                        }
                    }
                }

                imageListEl.AppendChild(deleteBookmarksEl);
            }

            // In XML mode the raw tree, deletion lists included, goes to the stream and no
            // template is used.
            if (docMarkUpParamsDTO.XmlMode)
            {
                // return unconverted XML
                xmlDoc.Save(outputStream);
            }
            else
            {
                XslCompiledTransform xslt = new XslCompiledTransform();
                // The template is loaded from the path set in Init on every call.
                xslt.Load(this._addCommentsTemplate);

                XsltArgumentList argsList = new XsltArgumentList();
                argsList.AddParam("documentId", "", docMarkUpParamsDTO.DocumentId);
                argsList.AddParam("reviewId", "", docMarkUpParamsDTO.ReviewId);
                // The template receives an empty string when no SectionId is given.
                argsList.AddParam("imageId", "", docMarkUpParamsDTO.SectionId == null ? "" : docMarkUpParamsDTO.SectionId);

                argsList.AddParam("ToolTipsDelay", "", base._bsMgr.ToolTipsDelay);
                argsList.AddParam("CallerSubjectId", "", docMarkUpParamsDTO.SubjectId);

                // These two fixed values are passed to the template unchanged, once as a start
                // marker and once as an end marker.
                argsList.AddParam("GUID_START_OF_HEADER", "", "71868f15-04e5-41cb-9a16-47d099414f34"); // for processing search results
                argsList.AddParam("GUID_END_OF_HEADER", "", "387017c1-c733-4bbc-9535-56c606d38d97");

                argsList.AddParam("isTabletMode", "", docMarkUpParamsDTO.IsTabletModeAllowed);//12.1 Tablet View mode

                // Offline mode passes a fixed interval; otherwise the configured refreshInterval
                // is multiplied by 1000, e.g. 30 becomes 30000.
                if (_bsMgr.IsInOfflineMode())
                    argsList.AddParam("refreshInterval", "", 99999999000L);
                else
                    argsList.AddParam("refreshInterval", "", docMarkUpParamsDTO.refreshInterval * 1000);

                // 7.1 add XSLT script so that js/css/jquery/image files can be added to html:link, html:script, img (all child elements of head element in output html file) 
                XSLTResourceManager rmgr = new XSLTResourceManager();
                // Registered under the urn:rmgr namespace, so the template can call the resource
                // manager's methods through that prefix.
                argsList.AddExtensionObject("urn:rmgr", rmgr);

                xslt.Transform(xmlDoc, argsList, outputStream);
            }
        }

        #region FileFormatHandler member
        /// <summary>
        /// Adds a copy of the table of contents at the given modification count under rootEl,
        /// imported into rootEl's own document.
        /// </summary>
        public override void AppendExtraReconcileInfo(int documentId, int modificationCount, XmlElement rootEl)
        {
            // The table of contents is read at the modification count passed in.
            XmlElement tocEl = GetTableOfContents(documentId, modificationCount);
            rootEl.AppendChild(rootEl.OwnerDocument.ImportNode(tocEl, true));  //7.0:ImportNode
        }

        /// <summary>
        /// Lists the document map plus one original-format file per image named in the table of
        /// contents.
        /// </summary>
        public override FileMoniker[] ListDocumentFilesRequiredForOlc(int documentId)
        {
            ArrayList fileMonikerList = new ArrayList();
            fileMonikerList.Add(new FileMoniker(documentId, FILE_TYPE_DOCUMENT_MAP, "1"));

            // Only modification count 0 is read here, so the image ids come from the first stored
            // version.
            ImageListDocumentMap map = new ImageListDocumentMap(GetTableOfContents(documentId, 0), false);
            foreach (ImageListDocumentMap.ImageDTO image in map.Images)
            {
                fileMonikerList.Add(new FileMoniker(documentId, FILE_TYPE_ORIGINAL_FORMAT, image.ImageId));
            }

            return (FileMoniker[])fileMonikerList.ToArray(typeof(FileMoniker));
        }

        /// <summary>
        /// E.g. "S2;Y10;X5" shows as "Image 2 (10, 5)"; the image part is the text left after
        /// removing "S", so "S02" shows as "Image 02". Any id that does not parse, or that throws,
        /// falls back to the base format.
        /// </summary>
        public override string FormatParagraphIdForDisplay(string paragraphId, bool convertToImageParagraphId)
        {
            try
            {
                string image;
                int imageIndex, yIndex, xIndex;
                if (GetSXY(paragraphId, out image, out imageIndex, out yIndex, out xIndex))
                    return string.Format("Image {0} ({1}, {2})", image, yIndex, xIndex);
            }
            catch { }
            return base.FormatParagraphIdForDisplay(paragraphId, convertToImageParagraphId);
        }

        /// <summary>
        /// Each number is padded to ten digits so that string order matches numeric order;
        /// "S2;Y10;X5" gives "0000000002, 0000000010, 0000000005".
        /// </summary>
        public override string GetParagraphOrder(string paragraphId)
        {
            try
            {
                string image;
                int imageIndex, yIndex, xIndex;
                if (GetSXY(paragraphId, out image, out imageIndex, out yIndex, out xIndex))
                    return string.Format("{0:D10}, {1:D10}, {2:D10}", imageIndex, yIndex, xIndex);
            }
            catch { }
            return base.GetParagraphOrder(paragraphId);
        }

        /// <summary>
        /// Splits on ';' and needs at least three parts, ignoring any extra. Replace strips every
        /// occurrence of the letter, not only a leading one, so "S2" and "2S" both give "2".
        /// </summary>
        private bool GetSXY(string paragraphId, out string image, out int imageIndex, out int yIndex, out int xIndex)
        {
            string[] parts = paragraphId.Split(';');
            if (parts.Length >= 3)
            {
                image = parts[0].Replace("S", string.Empty);
                string y = parts[1].Replace("Y", string.Empty);
                string x = parts[2].Replace("X", string.Empty);
                if (int.TryParse(image, out imageIndex) && int.TryParse(y, out yIndex) && int.TryParse(x, out xIndex))
                    return true;
            }

            // On failure every out value is overwritten, image with null and the numbers with
            // int.MinValue, since a short-circuited TryParse chain leaves some of them unassigned.
            image = null;
            imageIndex = int.MinValue;
            yIndex = int.MinValue;
            xIndex = int.MinValue;
            return false;
        }
        #endregion

    }
}
