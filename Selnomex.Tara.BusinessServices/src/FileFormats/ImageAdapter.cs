using System;
using System.Collections;
using System.Drawing;
using System.IO;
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
    /// <summary>
    /// Adapter for documents made of one image, stored under image id "1". It returns the original
    /// bytes or an HTML or XML review view, and orders paragraph ids of the form
    /// "Y&lt;row&gt;;X&lt;column&gt;".
    /// </summary>
    public class ImageAdapter : DefaultAdapter
    {
        private string _addCommentsTemplate;

        /// <summary>
        /// Every element child of a custom properties node must be addCommentsTemplate; any other
        /// element name throws, so new properties must be handled here before they are configured.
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
                            // The template path stays relative in the required file list but is
                            // absolute for loading, so both forms must keep the same "XSL/"
                            // prefix.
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
        /// Retrieve the specified image (low resolution if specified in DocMarkUpParamsDTO) or convert this image
        /// to HTML suitable for viewing in browser.
        /// </summary>
        /// <param name="loginContext">Context or user that is logging in</param>
        /// <param name="docMarkUpParamsDTO">input params for controlling what markup to add to document</param>
        /// <param name="callerSubjectIds">Array of subjectIds that represents the caller's roles</param>
        /// <param name="outputStream">Receives array of bytes or HTML for the image</param>
        public override void GetDocumentContents(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds, Stream outputStream)
        {
            // OrigFormat returns the stored bytes through the base adapter; otherwise the comment
            // and bookmark markup is built here.
            if (docMarkUpParamsDTO.OrigFormat)
            {
                base.GetDocumentContents(loginContext, docMarkUpParamsDTO, callerSubjectIds, outputStream);
            }
            else
            {
                GetImageAsHtml(docMarkUpParamsDTO, callerSubjectIds, outputStream);
            }
        }

        public override FileContentDTO GetImageFromDocument(int documentId, string imageId, int modificationCount, Stream outputStream)
        {
            // A single image is always stored under image id "1", so the imageId argument is
            // ignored.
            string fileName = _bsMgr.FileStore.GetFileName(documentId, FILE_TYPE_ORIGINAL_FORMAT, "1", modificationCount);
            FileContentDTO fileContentDTO = new FileContentDTO();
            fileContentDTO.FileName = fileName;
            fileContentDTO.FileExtension = Path.GetExtension(fileName);

            _bsMgr.FileStore.GetFile(documentId, FILE_TYPE_ORIGINAL_FORMAT, "1", modificationCount, outputStream);
            return fileContentDTO;
        }

        private void GetImageAsHtml(DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds, Stream outputStream)
        {
            // The bookmark permission decides both whether bookmarks are added to the view and
            // whether stored bookmarks count in the deletion check.
            UserTypeRuntimePermissionDTO permission = base._bsMgr.GetUserTypeRuntimePermission(docMarkUpParamsDTO.SubjectId);
            bool enableBookmarkManagement = permission.GL_USE_BOOKMARK;

            CommentImages commentImages = new CommentImages(_bsMgr, docMarkUpParamsDTO, callerSubjectIds);

            XmlDocument xmlDoc = new XmlDocument();
            XmlElement imageListEl = xmlDoc.CreateElement(FILE_TYPE_EMBEDDED_IMAGE);
            xmlDoc.AppendChild(imageListEl);
            imageListEl.AppendChild(commentImages.GetAsXml(xmlDoc));
            if (enableBookmarkManagement)
            {
                imageListEl.AppendChild(commentImages.GetBookmarkAsXml(_bsMgr, docMarkUpParamsDTO, xmlDoc));
            }

            if (docMarkUpParamsDTO.XmlMode)
            {
                // For the case when XML mode is requested (for lazy loading) we really want to see what
                // comments are new or modified. So we reset the LastUpdate so that even if nothing is 
                // modified we still get everything serialized in the call get the comments.
                docMarkUpParamsDTO.LastUpdate = DateTime.MinValue;

                // Get all serialized comments to compare.
                CommentImages newCommentImages = new CommentImages(_bsMgr, docMarkUpParamsDTO, callerSubjectIds);
                // In XML mode this second load runs with LastUpdate reset, so these collections
                // hold every comment, unlike the first load.
                Hashtable currentCommentParaHash = newCommentImages.GetAsHashTable();

                // Get all serialized bookmarks to compare.
                Hashtable newBookmarkParaHash = newCommentImages.GetBookmarkAsHashtable(_bsMgr, docMarkUpParamsDTO);
                // Without bookmark permission the table is emptied, so every bookmark id sent by
                // the client is reported as deleted.
                if (!enableBookmarkManagement)
                {
                    newBookmarkParaHash.Clear();
                }

                // Get a simple list of all serialized paragraphs (for easier bookmark search).
                ArrayList currentBookmarkParaList = newCommentImages.GetAsArrayList(_bsMgr, docMarkUpParamsDTO);

                // Declare the deletedComments element to add to the XmlDocument.
                XmlElement deleteCommentsEl = xmlDoc.CreateElement("deletedComments");

                // The ids come from the client plus the paragraphs found now, without duplicates.
                // An id that is known only to the client ends up reported as deleted.
                IList usedCommentParaIds = new ArrayList();
                foreach (string paragraphId in docMarkUpParamsDTO.CommentParaIds)
                {
                    usedCommentParaIds.Add(paragraphId);
                }
                foreach (string foundCommentParaId in currentBookmarkParaList)
                {
                    if (!usedCommentParaIds.Contains(foundCommentParaId))
                    {
                        usedCommentParaIds.Add(foundCommentParaId);
                    }
                }

                // The array is replaced only when ids were added, so the caller's own array is
                // left unchanged and later steps see the full list.
                if (docMarkUpParamsDTO.CommentParaIds.Length != usedCommentParaIds.Count)
                {
                    // Make a copy of the param so we don't bother the caller.
                    // This is to make sure the link from the client to get the review stats is the right one.
                    string[] newUsedCommentParaIds = new string[usedCommentParaIds.Count];
                    usedCommentParaIds.CopyTo(newUsedCommentParaIds, 0);
                    docMarkUpParamsDTO.CommentParaIds = newUsedCommentParaIds;
                }

                // Check each comment paragraph for deletion.
                foreach (string commentParaId in usedCommentParaIds)
                {
                    // Each id that is still present removes one occurrence from the current list.
                    // A paragraph listed twice by the client but present once is therefore
                    // reported as deleted on its second pass.
                    if (!currentBookmarkParaList.Contains(commentParaId))
                    {
                        // Add this comment (deleted)
                        XmlElement deletedCommentEl = xmlDoc.CreateElement("deletedComment");
                        deletedCommentEl.SetAttribute("paragraphId", commentParaId.ToString());
                        //If current comments exists
                        if (currentCommentParaHash[commentParaId] != null)
                        {
                            ArrayList commentColl = (ArrayList)currentCommentParaHash[commentParaId];
                            foreach (ArrayList commentParaGroup in commentColl)
                            {
                                // They're all grouped by paragraphId, so just grab one.
                                CommentStatsDTO commentParaDTO = (CommentStatsDTO)commentParaGroup[0];
                                // Only the first group's first entry gives the status; the loop
                                // breaks right after it.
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
                        // Remove one matching paragraph (there could be more than one because of replies).
                        currentBookmarkParaList.RemoveAt(currentBookmarkParaList.LastIndexOf(commentParaId));
                    }
                }

                imageListEl.AppendChild(deleteCommentsEl);
                // Declare the deletedBookmarks element to add to the XmlDocument.
                XmlElement deleteBookmarksEl = xmlDoc.CreateElement("deletedBookmarks");

                // The same merge as for comments. A bookmark is deleted only when its id is
                // missing from the current bookmark table.
                IList additionalBookmarksParaIds = new ArrayList();
                //Copying bookmark paragraphs present in the parameters.
                foreach (string bookmarkParaId in docMarkUpParamsDTO.BookmarkParaIds)
                {
                    additionalBookmarksParaIds.Add(bookmarkParaId);
                }
                //Copying present bookmark paragraphs.
                foreach (DictionaryEntry bookmarkEntry in newBookmarkParaHash)
                {
                    if (!additionalBookmarksParaIds.Contains(bookmarkEntry.Key.ToString()))
                    {
                        additionalBookmarksParaIds.Add(bookmarkEntry.Key.ToString());
                    }
                }

                if (docMarkUpParamsDTO.BookmarkParaIds.Length != additionalBookmarksParaIds.Count)
                {
                    // Make a copy of the param so we don't bother the caller.
                    // This is to make sure the link from the client to get the review stats is the right one.
                    string[] newAdditionalBookmarksParaIds = new string[additionalBookmarksParaIds.Count];
                    additionalBookmarksParaIds.CopyTo(newAdditionalBookmarksParaIds, 0);
                    docMarkUpParamsDTO.BookmarkParaIds = newAdditionalBookmarksParaIds;
                }

                // Check each bookmark paragraph for deletion.
                foreach (string bookmarkParaId in additionalBookmarksParaIds)
                {
                    if (newBookmarkParaHash[bookmarkParaId] == null)
                    {
                        // Add this bookmark(deleted)
                        XmlElement deletedBookmarkEl = xmlDoc.CreateElement("deletedBookmark");
                        deletedBookmarkEl.SetAttribute("paragraphId", bookmarkParaId.ToString());
                        deleteBookmarksEl.AppendChild(deletedBookmarkEl);
                    }
                }

                imageListEl.AppendChild(deleteBookmarksEl);
            }

            if (docMarkUpParamsDTO.XmlMode)
            {
                // return unconverted XML
                xmlDoc.Save(outputStream);
            }
            else
            {
                XslCompiledTransform xslt = new XslCompiledTransform();
                xslt.Load(this._addCommentsTemplate);

                XsltArgumentList argsList = new XsltArgumentList();
                argsList.AddParam("documentId", "", docMarkUpParamsDTO.DocumentId);
                argsList.AddParam("reviewId", "", docMarkUpParamsDTO.ReviewId);
                argsList.AddParam("ToolTipsDelay", "", base._bsMgr.ToolTipsDelay);
                argsList.AddParam("CallerSubjectId", "", docMarkUpParamsDTO.SubjectId);

                // These fixed GUID markers are passed to the template and must match whatever
                // reads search results from its output.
                argsList.AddParam("GUID_START_OF_HEADER", "", "71868f15-04e5-41cb-9a16-47d099414f34"); // for processing search results
                argsList.AddParam("GUID_END_OF_HEADER", "", "387017c1-c733-4bbc-9535-56c606d38d97");

                argsList.AddParam("isTabletMode", "", docMarkUpParamsDTO.IsTabletModeAllowed);//12.1 Tablet View mode
                // In offline mode the interval is made so large that the view does not refresh.
                // Otherwise the value is in seconds and becomes milliseconds here, for example 30
                // gives 30000.
                if (_bsMgr.IsInOfflineMode())
                    argsList.AddParam("refreshInterval", "", 99999999000L);
                else
                    argsList.AddParam("refreshInterval", "", docMarkUpParamsDTO.refreshInterval * 1000);

                // 7.1 add XSLT script so that js/css/jquery/image files can be added to html:link, html:script, img (all child elements of head element in output html file) 
                XSLTResourceManager rmgr = new XSLTResourceManager();
                argsList.AddExtensionObject("urn:rmgr", rmgr);

                // Without an addCommentsTemplate property the template path is null and loading
                // fails, so HTML mode needs that property configured.
                xslt.Transform(xmlDoc, argsList, outputStream);
            }
        }

        /// <summary>
        /// Reads the stored version of image "1" at the given modification count, or the first
        /// version, modification count 0, when none is given. The stream is closed
        /// even when the bitmap cannot be decoded.
        /// </summary>
        private System.Drawing.Size GetImageSize(int documentId)
        {
            return GetImageSize(documentId, 0);
        }

        private System.Drawing.Size GetImageSize(int documentId, int modificationCount)
        {
            Stream stream = _bsMgr.FileStore.GetFile(documentId, FILE_TYPE_ORIGINAL_FORMAT, "1", modificationCount);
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

        #region FileFormatHandler member
        public override void AppendExtraReconcileInfo(int documentId, int modificationCount, XmlElement rootEl)
        {
            // The width and height come from decoding the stored original, so a file that is not a
            // readable image throws here.
            System.Drawing.Size size = GetImageSize(documentId, modificationCount);
            XmlDocument doc = rootEl.OwnerDocument;
            XmlElement imageEl = doc.CreateElement(FILE_TYPE_EMBEDDED_IMAGE);
            rootEl.AppendChild(imageEl);
            imageEl.SetAttribute("width", size.Width.ToString());
            imageEl.SetAttribute("height", size.Height.ToString());
        }

        /// <summary>
        /// "Y3;X7" is shown as "(3, 7)". Ids that cannot be parsed, and any exception, fall back to
        /// the base formatting.
        /// </summary>
        public override string FormatParagraphIdForDisplay(string paragraphId, bool convertToImageParagraphId)
        {
            try
            {
                int yIndex, xIndex;
                if (GetXY(paragraphId, out yIndex, out xIndex))
                    return string.Format("({0}, {1})", yIndex, xIndex);
            }
            catch { }
            return base.FormatParagraphIdForDisplay(paragraphId, convertToImageParagraphId);
        }

        public override string GetParagraphOrder(string paragraphId)
        {
            try
            {
                int yIndex, xIndex;
                // Zero padding to ten digits makes string order match numeric order for
                // non-negative values, for example "0000000003, 0000000007". Negative values do
                // not sort this way.
                if (GetXY(paragraphId, out yIndex, out xIndex))
                    return string.Format("{0:D10}, {1:D10}", yIndex, xIndex);
            }
            catch { }
            return base.GetParagraphOrder(paragraphId);
        }

        /// <summary>
        /// At least two ';' separated parts are needed, and extra parts are ignored. Every "Y" or
        /// "X" is removed, not only a leading one, and then TryParse must succeed. On failure both
        /// outputs are int.MinValue.
        /// </summary>
        private bool GetXY(string paragraphId, out int yIndex, out int xIndex)
        {
            string[] parts = paragraphId.Split(';');
            if (parts.Length >= 2)
            {
                string y = parts[0].Replace("Y", string.Empty);
                string x = parts[1].Replace("X", string.Empty);
                if (int.TryParse(y, out yIndex) && int.TryParse(x, out xIndex))
                    return true;
            }

            yIndex = int.MinValue;
            xIndex = int.MinValue;
            return false;
        }
        #endregion
    }
}
