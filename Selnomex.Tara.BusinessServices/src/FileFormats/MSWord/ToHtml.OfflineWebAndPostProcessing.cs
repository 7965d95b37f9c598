/*
 * Builds HTML for offline web review and post-processes exported XHTML before storing it.
 * PrepareTinyMCEFormattedXHTMLForOfflineWeb loads stored rendition "2" and gathers the review's
 * paragraph comment details. It wraps each paragraphId-tagged paraContent element in a div: the
 * stored TinyMCE text is used when the comment details yield it, otherwise the element's own
 * markup. It writes the result to the caller's stream. PostProcessHTML1 reads a temporary XHTML
 * file and deletes it, strips styles and childless spans, rewrites marker tags into conditional
 * comments, and stores the result as rendition "1".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using HtmlAgilityPack;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Rendering;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Font = System.Drawing.Font;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToHtml
    {
        #region HTML attachment
        /// <summary>
        /// Creates XHTML content to include all paragraphs suitable for off-line web-review.
        /// </summary>
        /// <param name="loginContext">The login context of the person performing the operation.</param>
        /// <param name="param">
        /// The document mark-up parameters that identify the document and various options for the mark-up.
        /// </param>
        /// <param name="ms">The memory stream to write the resulting file.</param>
        public void PrepareTinyMCEFormattedXHTMLForOfflineWeb(LoginContext loginContext, DocMarkUpParamsDTO param, Stream ms)
        {
            // Reads rendition "2" of the document's HTML for the requested modification count;
            // everything below is derived from it.
            Stream inHTML = _fileStore.GetFile(param.DocumentId,
                "html",
                "2",
                param.ModificationCount);

            // Whitespace is preserved so spacing inside paragraph text survives the later copy of
            // each paragraph's markup.
            XDocument indoc = XDocument.Load(inHTML, LoadOptions.PreserveWhitespace);
            // Container that receives one div per paragraph, beginning with the reserved -1 div,
            // in document order.
            XElement outdoc = new XElement("div",
                new XAttribute("id", "divHtmlContent"),
                new XAttribute("class", "hidden"));
            List<XElement> paraContentNodes = indoc.Root.Descendants(ns + "paraContent").ToList();

            ListCommentParamsDTO param1;
            IList paraIds = new ArrayList();
            // A caller-supplied ListCommentParamsDTO is reused, not copied, so the assignments
            // below overwrite its document, review and modification-count fields.
            if (param.ListCommentParamsDTO == null)
            {
                param1 = new ListCommentParamsDTO();
            }
            else
            {
                param1 = param.ListCommentParamsDTO;
            }
            param1.DocumentId = param.DocumentId;
            param1.IncludeSubjectDto = true;
            param1.ModificationCount = param.ModificationCount;
            param1.ReviewId = param.ReviewId;
            // Comment types default to C and P only when the caller left them unset; a caller's
            // own list is kept.
            if (param1.CommentTypes == null) param1.CommentTypes = new string[] { "C", "P" };
            WordCustomSelection selection = new WordCustomSelection();
            selection.AcceptedAsTracked = false;

            // This single list drives both the conflict pass and the per-paragraph lookup table
            // below.
            List<CommentManager.ParagraphCommentDetails> pComments = _bsMgr.CommentManager.GetParagraphCommentDetailsAsList(param1, null, null);
            WordDocumentMap wordMapping;
            XmlElement wordMapXml = _msWordAdapter.GetTableOfContents(param.DocumentId, param.ModificationCount);
            wordMapping = new WordDocumentMap(wordMapXml, true);
            foreach (CommentManager.ParagraphCommentDetails pComment in pComments)
            {
                paraIds.Add(pComment.ParagraphId);
            }

            IList hashconflict = new System.Collections.ArrayList();
            XmlDocument participantXMLDoc = _bsMgr.ReviewManager.FillParticipantColor(param.ReviewId);

            Hashtable reviewerColorIndex = new Hashtable();
            XmlDocument xmlDoc = new XmlDocument();
            ParagraphFormat paraStyle = new ParagraphFormat();
            paraStyle.paragraphStyle.text_decoration = "none";
            paraStyle.paragraphStyle.color = "black";
            paraStyle.paragraphStyle.background_color = "white";
            //--------------For generating conflict comments--------------
            foreach (CommentManager.ParagraphCommentDetails pComment in pComments)
            {
                XmlElement comments = xmlDoc.CreateElement("comments");

                // IsConflict is checked right after this call, and conflicting paragraph IDs are
                // collected in hashconflict.
                _msWordAdapter.ToWord.GetConflict(pComment, comments, wordMapping, selection);
                if (pComment.IsConflict)
                {
                    hashconflict.Add(pComment.ParagraphId);
                }
            }


            //-------------------------------------------------------------

            Hashtable paraTable = new Hashtable();
            // Keys are paragraph IDs; if two entries share an ID, the later one overwrites the
            // earlier.
            foreach (CommentManager.ParagraphCommentDetails pComment in pComments)
            {
                paraTable[pComment.ParagraphId] = pComment;
            }

            // -1 tag is reserved for paragraph pre/postamble.
            String dummyContent = "<div paragraphId=\"html2_-1\" attr=\"" +
                "[PROfflineAttribute]" + "\">" +
                "-" +
                "</div>\n";

            // The reserved -1 div is always the first child of the container, even when no
            // paragraphs follow.
            outdoc.Add(new XElement(XElement.Parse(dummyContent)));

            foreach (XElement paraContentNode in paraContentNodes)
            {
                // paraContent elements without a paragraphId attribute are skipped and produce no
                // div.
                if (paraContentNode.Attribute("paragraphId") != null)
                {
                    string paragraphId = paraContentNode.Attribute("paragraphId").Value;
                    // A Hashtable returns null for a missing key, so paragraphs with no comment
                    // details get a null pComment here.
                    CommentManager.ParagraphCommentDetails pComment = (CommentManager.ParagraphCommentDetails)paraTable[paragraphId];

                    //Check whether TinyMCE string got stored
                    string strContent = String.Empty;
                    if (pComment != null)
                    {
                        ListCommentParamsDTO paramListComment = new ListCommentParamsDTO();
                        paramListComment.ReviewId = param.ReviewId;
                        paramListComment.DocumentId = param.DocumentId;
                        paramListComment.ParagraphId = paragraphId;
                        paramListComment.ModificationCount = param.ModificationCount;
                        // Per-paragraph query; only the first returned entry's HTML text is used.
                        var paraDetails = _bsMgr.GetParagraphCommentDetailsForOfflineReview(paramListComment, null);
                        if (paraDetails != null)
                        {
                            strContent = HtmlUtils.TinyMCENbspConversion(paraDetails[0].ParagraphHTMLText, _bsMgr.GetNBSPReplacementEntity(loginContext), false);
                        }
                    }

                    // Falls back to the paragraph's markup from the rendition when there are no
                    // comment details, no stored text, or the converted text is empty.
                    if (strContent == String.Empty || pComment == null)
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.PreserveWhitespace = false;
                        // Reparsing through XmlDocument gives InnerXml, which is the paragraph's
                        // inner markup without the paraContent wrapper element itself.
                        doc.LoadXml(paraContentNode.ToString());
                        strContent = HtmlUtils.TinyMCENbspConversion(doc.DocumentElement.InnerXml, _bsMgr.GetNBSPReplacementEntity(loginContext), false); // Backward compatibility
                    }

                    // For paragraphId 17 this yields a div with paragraphId="html2_17". The
                    // content is spliced in as text, so XElement.Parse throws if strContent is not
                    // well-formed XML.
                    String paraContent = "<div paragraphId=\"html2_" +
                                 paragraphId + "\" attr=\"" +
                        "[PROfflineAttribute]" + "\">" +
                                         strContent +
                                         "</div>\n";

                    outdoc.Add(new XElement(XElement.Parse(paraContent)));
                }
            }

            // The output is a fragment with no XML declaration, indented, with newlines normalised
            // to Environment.NewLine.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            settings.NewLineChars = Environment.NewLine;
            settings.NewLineHandling = NewLineHandling.Replace;
            // Disposing the writer flushes it into ms. XmlWriter.Create leaves a passed-in stream
            // open by default, so the caller still owns ms.
            using (XmlWriter writer = XmlWriter.Create(ms, settings))
            {
                outdoc.WriteTo(writer);
            }
        }

        #endregion

        /// <summary>
        /// Post-processes a complete XHTML page and stores it in the file store.
        /// The source is xhtml supplied in a file.
        /// </summary>
        /// <param name="documentId">The proofxpress document ID to update.</param>
        /// <param name="modificationCount">The modification count.</param>
        /// <param name="tmpHtmlFilePath">The source - path to the XHTML page.</param>
        /// <remarks>
        /// This is the final step, as this method will delete the xhtml page supplied to it.
        /// </remarks>
        public void PostProcessHTML1(int documentId, int modificationCount, string tmpHtmlFilePath)
        {
            String sHTML;
            using (StreamReader reader = File.OpenText(tmpHtmlFilePath))
            {
                sHTML = reader.ReadToEnd();
            }

            // Deleting unnecessary files
            Utils.DeleteFileSilent(tmpHtmlFilePath);

            // The temporary file was already deleted above, so if this parse throws, the source
            // cannot be reread. The content must be well-formed XML.
            XElement doc = XElement.Parse(sHTML, LoadOptions.PreserveWhitespace);

            // Remove all Microsoft style classes in this pass
            doc.Descendants(ns + "style").Remove();

            // Remove all spans without child elements
            doc.Descendants().
                Where(a => a.Name == "span" && !a.HasElements).
                Remove();

            // Expand all empty taraNonEditable tags
            doc.Descendants().
                Where(a => a.Name == "taraNonEditable" && a.IsEmpty).
                ToList().
                ForEach(a => a.Value = "");
            // Setting Value to "" on the empty taraNonEditable elements makes them serialize as an
            // open and close tag pair rather than self-closing. XElement.ToString emits no XML
            // declaration.
            sHTML = doc.ToString();

            // The conditional-comment markers are not well-formed XML, so they are substituted as
            // plain text only after serialization. Each marker tag becomes a line of its own.
            string sHTML2 = sHTML.Replace("<taraSupportMisalignedColumns>", "\n<![if !supportMisalignedColumns]>\n").
                                  Replace("</taraSupportMisalignedColumns>", "\n<![endif]>\n");
            // The post-processed page is stored as rendition "1" with an .html extension for the
            // given modification count.
            using (Stream virtualFile = GenerateStreamFromString(sHTML2))
            {
                _fileStore.StoreFile(
                  documentId,
                  "html",
                  "1",
                  ".html",
                  modificationCount,
                  virtualFile
                );
            }
        }

        /// <summary>
        /// Returns a UTF-8 MemoryStream positioned at the start; a null string gives an empty
        /// stream. The caller is responsible for disposing it.
        /// </summary>
        public static Stream GenerateStreamFromString(string s)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(s ?? ""));
        }

    }
}
