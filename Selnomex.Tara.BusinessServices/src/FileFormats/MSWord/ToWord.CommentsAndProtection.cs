/*
 * Splits text nodes at comment and bookmark anchor positions, places those anchors around content
 * controls, and post-processes stored Word packages before download.
 * GetOriginalWordDocumentContentsWithPasswordProtection copies the stored original to a temporary
 * folder, adds read-only protection and streams the result out. RearrangeOPCNodes takes the
 * comment, footnote and endnote elements out of the main document XML, moves the comments into the
 * comments part, and hands the notes to WordMarkupProcessor. It then strips customised attributes
 * and glossary styles and finishes with FixWordCommentBlocks, which prunes unreferenced and
 * duplicate comments.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Web;
using System.Linq.Expressions;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.Common;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraServiceIntf;
using ICSharpCode.SharpZipLib.Core;
using Selnomex.Tara.Shared;
using Comment = DocumentFormat.OpenXml.Wordprocessing.Comment;
using log4net;
using OpenXmlPowerTools;
using Selnomex.Tara.BusinessServices.FileFormats.MSExcel;
using System.ServiceModel;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;

#endregion Using Directives

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToWord
    {
        /// <summary>
        /// Each split piece becomes a clone of originalTextNode inserted before it, so the original
        /// stays in place as the insertion point until the end. Anchors keyed by a piece's key are
        /// moved in just before that piece. For example, if SplitAt yields pieces keyed 0, 2 and 4
        /// and anchors exist under key 2, the result is piece0, anchor, piece2, piece4. Anchors
        /// whose key matched no piece are placed after every piece.
        /// </summary>
        private void SplitTextNodes(Text originalTextNode, string effectiveText, List<int> splitIndices, Dictionary<int, List<MarkupRangeType>> partialCommentNodesInCurrentRange, bool isCommentOnly)
        {
            // splitIndices is passed as an array copy, and SplitAt's result is enumerated as
            // key/value pairs where the key is matched against partialCommentNodesInCurrentRange.
            var splitValues = effectiveText.SplitAt(splitIndices.ToArray());

            foreach (var item in splitValues)
            {
                var splitIndex = item.Key;

                // Entries are removed from the caller's dictionary as they are consumed, so
                // whatever remains after this loop belongs to no piece.
                if (partialCommentNodesInCurrentRange.ContainsKey(splitIndex))
                {
                    var removedNodes = partialCommentNodesInCurrentRange[splitIndex];

                    // Removes the item of corresponding splitIndex as it has reached the split point
                    partialCommentNodesInCurrentRange.Remove(splitIndex);

                    // Insert the Comment or Bookmark anchor updated to the portion after split (new head of orginal node)
                    foreach (var node in removedNodes)
                    {
                        // The anchor is detached first because an OpenXml element that still has a
                        // parent cannot be inserted elsewhere in the tree.
                        node.Remove();
                        // InsertCommentNode may place the anchor outside an enclosing content
                        // control instead of directly before the text node.
                        InsertCommentNode(originalTextNode, node, isCommentOnly);
                    }
                }

                // A deep clone keeps the original Text's attributes, and only its text is replaced
                // with this piece.
                Text newNode = (Text)originalTextNode.CloneNode(true);
                newNode.Text = item.Value;
                // Preserve keeps leading and trailing spaces that the split may leave at the edges
                // of a piece.
                newNode.Space = SpaceProcessingModeValues.Preserve;

                // Inserting each piece before the unchanged original keeps the pieces in their
                // split order.
                originalTextNode.InsertBeforeSelf(newNode);
            }

            // Handling the unclosed comment/bookmark after the split point.Moved before simply removing the originalTextNode to ensure the comment does not affect the identified StartNode -> EndNode in wml-processing
            var remainingCommentNodesOutsideRanges = partialCommentNodesInCurrentRange.ToArray();
            // The loop iterates a snapshot taken with ToArray because the dictionary is modified
            // inside it.
            foreach (var node in remainingCommentNodesOutsideRanges)
            {
                partialCommentNodesInCurrentRange.Remove(node.Key);

                foreach (var n in node.Value)
                {
                    n.Remove();
                    InsertCommentNode(originalTextNode, n, isCommentOnly);
                }
            }

            // The original node is removed only now because it was the reference point for every
            // insertion above.
            originalTextNode.Remove();
        }

        /// <summary>
        /// slightly rename from ToWordBase.InsertCommentNode used by insert comment, insert deletion, bookmark highlight
        /// </summary>
        /// <param name="originalTextNode"></param>
        /// <param name="commentNode"></param>
        /// <param name="isCommentOnly"></param>
        internal void InsertCommentNode(OpenXmlElement originalTextNode, MarkupRangeType commentNode, bool isCommentOnly)
        {
            // The nearest content-control ancestor is found either as a typed SdtElement or by the
            // sdt local name, which also catches elements not loaded as SdtElement.
            var wordControl = originalTextNode.Ancestors()
                .FirstOrDefault(a => a is SdtElement || a.LocalName == W.sdt.LocalName);

            if (wordControl != null)
            {
                // In comment-only mode the anchor always goes outside the whole control, whatever
                // kind it is.
                if (isCommentOnly)
                {
                    HighlightWholeRichTextPlainTextControl(wordControl, commentNode);
                }
                else
                {
                    // Outside comment-only mode only plain-text controls are wrapped whole, while
                    // other controls receive the anchor inline before the text node.
                    bool isPlainTextControl = IsPlainTextControl(wordControl);

                    if (isPlainTextControl)
                        HighlightWholeRichTextPlainTextControl(wordControl, commentNode);
                    else
                        originalTextNode.InsertBeforeSelf(commentNode);
                }
            }
            else
            {
                // Without an enclosing control the anchor is placed directly before the text node.
                originalTextNode.InsertBeforeSelf(commentNode);
            }
        }

        /// <summary>
        /// Range starts go before the control and every other anchor type goes after it, so the
        /// marked range spans the entire control.
        /// </summary>
        private void HighlightWholeRichTextPlainTextControl(OpenXmlElement wordControl, MarkupRangeType commentNode)
        {
            if (commentNode is CommentRangeStart)
                wordControl.InsertBeforeSelf(commentNode);
            else
                wordControl.InsertAfterSelf(commentNode);
        }

        /// <summary>
        /// The stored original file is copied into a fresh temporary folder and protected in place,
        /// then copied to outputStream. On failure the temp path and exception are written to the
        /// log, which is saved under "download", and the exception is rethrown.
        /// </summary>
        public void GetOriginalWordDocumentContentsWithPasswordProtection(DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds, Stream outputStream)
        {
            Stream respFileStream = null;
            string tmpDir = _bsMgr.GetTempFilename("docoutput", "dir");
            Directory.CreateDirectory(tmpDir);

            // The logger writes into the temporary folder, keyed by the document id, with the
            // application's log directory as a second location.
            var logger = new FileLogger(tmpDir, docMarkUpParamsDTO.DocumentId.ToString(), _bsMgr.AppDir + "/data/log");
            logger.Log("---------------------------------------------------------------------------");
            logger.Log("GetOriginalWordDocumentContentsWithPasswordProtection");
            logger.Log("Document ID:" + docMarkUpParamsDTO.DocumentId.ToString());
            logger.Log("Review ID:" + docMarkUpParamsDTO.ReviewId.ToString());
            logger.Log("Edit ID:" + docMarkUpParamsDTO.EditId.ToString());
            logger.Log("Time Start Processing:" + DateTime.Now.ToString());

            try
            {
                // The stored file name is derived from the document id, the "orig" and "1" markers
                // and the modification count.
                var resFileName = _fileStore.GetFileName(docMarkUpParamsDTO.DocumentId, "orig", "1", docMarkUpParamsDTO.ModificationCount);
                var resTempFile = tmpDir + "/" + resFileName;
                _fileStore.CopyFileOut(docMarkUpParamsDTO.DocumentId, resFileName, resTempFile);
                // The using block disposes the package, writing the protection change to disk
                // before the file is reopened as a plain stream.
                using (WordprocessingDocument wordDoc = WordprocessingDocument.Open(resTempFile, true))
                {
                    logger.Log("Time Start AddDocumentProtection Processing:" + DateTime.Now.ToString());
                    AddDocumentProtection(resTempFile, wordDoc);
                    logger.Log("Time End AddDocumentProtection Processing:" + DateTime.Now.ToString());
                }
                respFileStream = new FileStream(resTempFile, FileMode.Open);

                Utils.CopyStream(respFileStream, outputStream);
                // After closing, the reference is cleared so the finally block only deals with a
                // stream left open by an exception.
                respFileStream.Close();
                respFileStream = null;

                //Clean temp folder (without throwing exception)
                Utils.DeleteDirectorySilent(tmpDir);
            }
            catch (Exception x)
            {
                if (!String.IsNullOrEmpty(tmpDir))
                {
                    logger.Log("Temp Directory:" + tmpDir);
                    logger.Log("Exception:" + x);
                    logger.SaveLog("download");
                }
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
            finally
            {
                Utils.CloseStreamSilent(respFileStream);
            }
        }

        /// <summary>
        /// Merges generated numbering definitions into the w:numbering element of xdoc and returns
        /// the same XDocument instance. First throws when the document has no w:numbering element.
        /// </summary>
        private XDocument InsertBulletNumberingWordML(XDocument xdoc, int documentId)
        {
            var w = (XNamespace)"http://schemas.openxmlformats.org/wordprocessingml/2006/main";

            var numbering = xdoc.Descendants(w + "numbering").First();

            var generateBulletWordMlStyle = _bsMgr.FeedbackManager.GetAllNumberingWordMLStyle(documentId);
            // An empty string from GetAllNumberingWordMLStyle means there is nothing to add, and
            // xdoc is returned unchanged.
            if (generateBulletWordMlStyle != string.Empty)
            {
                // The markup is wrapped in a div so that a fragment with several top-level
                // elements can be parsed as one element.
                var generateBulletWordMlNode = XElement.Parse("<div>" + generateBulletWordMlStyle + "</div>");
                numbering.AddFirst(generateBulletWordMlNode.Nodes());
                // The elements are regrouped as all numPicBullet first, then all abstractNum, then
                // all num, then any other children; the generated ones are added first, so they
                // come before the existing ones in each group.
                var picBullets = numbering.Elements(w + "numPicBullet").ToList();
                var abstractNums = numbering.Elements(w + "abstractNum").ToList();
                var num = numbering.Elements(w + "num").ToList();
                var others = numbering.Elements().Where(e => e.Name != w + "numPicBullet" && e.Name != w + "abstractNum" && e.Name != w + "num").ToList();

                // The regrouped children are collected in a temporary div and then copied back
                // over the numbering element's children.
                var replacedNumbering = XElement.Parse("<div></div>");
                replacedNumbering.Add(picBullets);
                replacedNumbering.Add(abstractNums);
                replacedNumbering.Add(num);
                replacedNumbering.Add(others);

                var documentNumbering = xdoc.Descendants(w + "numbering").First();
                documentNumbering.ReplaceNodes(replacedNumbering.Nodes());
            }

            return xdoc;
        }

        /// <summary>
        /// Builds a documentProtection element that enforces read-only editing with the given hash
        /// settings, puts it first in the settings part and saves that part. The fileName argument
        /// is not used.
        /// </summary>
        private void AddDocumentProtection(string fileName, WordprocessingDocument wordDoc)
        {
            DocumentProtection documentProtection1 = new DocumentProtection()
            {
                CryptographicAlgorithmClass = CryptAlgorithmClassValues.Hash,
                CryptographicAlgorithmSid = 4,
                CryptographicAlgorithmType = CryptAlgorithmValues.TypeAny,
                CryptographicProviderType =
                    CryptProviderValues.RsaFull,
                CryptographicSpinCount = 100000U,
                Edit = DocumentProtectionValues.ReadOnly,
                Enforcement = true,
                Hash = "x",
                Salt = "x"
            };

            // InsertAt index 0 makes the protection the first child of the settings element.
            wordDoc.MainDocumentPart.DocumentSettingsPart.Settings.InsertAt(documentProtection1, 0);
            wordDoc.MainDocumentPart.DocumentSettingsPart.Settings.Save();
        }

        /// <summary>
        /// Opens the file for editing and rebuilds its parts around the main document XML. The
        /// order matters: originals are captured into lists before they are removed from the main
        /// document, and the comment reference ids are read before FixWordCommentBlocks runs at the
        /// end.
        /// </summary>
        private void RearrangeOPCNodes(string fileName, DocMarkUpParamsDTO docMarkUpParamsDto)
        {
            using (WordprocessingDocument wordDoc = WordprocessingDocument.Open(fileName, true))
            {
                var doc = wordDoc.MainDocumentPart.GetXDocument();

                // ToList materialises the elements so they survive the Remove calls below and can
                // be re-added to their own parts.
                var originalComments = doc.Descendants(W.comment).ToList();
                var originalFootnotes = doc.Descendants(W.footnote).ToList();
                var originalEndnotes = doc.Descendants(W.endnote).ToList();

                // These w:id values of w:commentReference are later the only comment ids kept by
                // RemoveInvalidWordComments.
                var taraCommentReference = doc.Descendants(W.commentReference).Attributes(W.id).Select(a => a.Value).ToList();

                // first get rid of originals
                doc.Descendants(W.comment).Remove();
                doc.Descendants(W.footnote).Remove();
                doc.Descendants(W.endnote).Remove();

                // Protection is added here only when ProtectDownloadedDocument is set, and it is
                // written to the settings part rather than to the main document XML.
                if (docMarkUpParamsDto.ProtectDownloadedDocument)
                    AddDocumentProtection(fileName, wordDoc);

                /* Comments handling part */
                var wordComments = wordDoc.MainDocumentPart.WordprocessingCommentsPart.Comments;

                // re-add comments
                foreach (var item in originalComments)
                {
                    // load document procesing chops some namespaces making them look weird
                    var wordComment = new DocumentFormat.OpenXml.Wordprocessing.Comment(item.ToString());
                    // Each comment is rebuilt from its serialised XML, its p1 prefix declaration
                    // is dropped and the w prefix is declared before the comment is appended.
                    wordComment.RemoveNamespaceDeclaration("p1");
                    wordComment.AddNamespaceDeclaration("w", W.w.ToString());

                    wordComments.AppendChild(wordComment);
                }

                // Text holding an escaped w:br inside the rebuilt comments is turned back into
                // separate text and break elements.
                FixBreakInsideText(wordComments);

                /* Remove customising xml data binding nodes*/
                foreach (var item in wordComments.Descendants<DataBinding>())
                {
                    item.Remove();
                }

                // An empty comments part is deleted rather than saved, which also makes
                // FixWordCommentBlocks return early.
                if (!wordComments.Any()) // if nothing, get rid
                    wordDoc.MainDocumentPart.DeletePart(wordDoc.MainDocumentPart.WordprocessingCommentsPart);
                else
                    wordDoc.MainDocumentPart.WordprocessingCommentsPart.PutXDocument();

                /* Footnotes handling part */
                if (wordDoc.MainDocumentPart.FootnotesPart != null)
                {
                    var footnotes = wordDoc.MainDocumentPart.FootnotesPart.GetXDocument();
                    // WordMarkupProcessor receives the footnotes part XML together with the
                    // footnotes removed from the main document, then cleans references in the main
                    // document against the result.
                    var replacedFootnotes = WordMarkupProcessor.ReplaceFootnoteEndnoteWithTaraFootnoteEndnote(footnotes, W.footnote, originalFootnotes);
                    WordMarkupProcessor.CleanupFEReferences(doc, replacedFootnotes, W.footnote, W.footnoteReference);
                    WordMarkupProcessor.AppendMissingFootnoteEndnoteRef(replacedFootnotes, W.footnote, W.footnoteRef);
                    WordMarkupProcessor.RemoveCustomisedAttributes(replacedFootnotes);
                }

                /* Endnotes handling part */
                if (wordDoc.MainDocumentPart.EndnotesPart != null)
                {
                    var endnotes = wordDoc.MainDocumentPart.EndnotesPart.GetXDocument();
                    var replacedEndnotes = WordMarkupProcessor.ReplaceFootnoteEndnoteWithTaraFootnoteEndnote(endnotes, W.endnote, originalEndnotes);
                    WordMarkupProcessor.CleanupFEReferences(doc, replacedEndnotes, W.endnote, W.endnoteReference);
                    WordMarkupProcessor.AppendMissingFootnoteEndnoteRef(replacedEndnotes, W.endnote, W.endnoteRef);
                    WordMarkupProcessor.RemoveCustomisedAttributes(replacedEndnotes);
                }

                /* Header parts handling part */
                if (wordDoc.MainDocumentPart.HeaderParts != null)
                {
                    // Each header part is read, stripped of customised attributes and written back
                    // separately.
                    foreach (var headerPart in wordDoc.MainDocumentPart.HeaderParts)
                    {
                        var headerPartXml = headerPart.GetXDocument();

                        WordMarkupProcessor.RemoveCustomisedAttributes(headerPartXml);
                        headerPart.PutXDocument();
                    }
                }

                /* Footer parts handling part */
                if (wordDoc.MainDocumentPart.FooterParts != null)
                {
                    foreach (var footerPart in wordDoc.MainDocumentPart.FooterParts)
                    {
                        var footerPartXml = footerPart.GetXDocument();

                        WordMarkupProcessor.RemoveCustomisedAttributes(footerPartXml);
                        footerPart.PutXDocument();
                    }
                }

                // Flag if xdoc of StyleDefinitionsPart/StylesWithEffectsPart is modified
                bool isStylingPartModified = false;
                // Only the glossary document's style parts are touched; the null-conditional
                // access yields null when the document has no glossary part.
                var glossaryStylesPart = wordDoc.MainDocumentPart.GlossaryDocumentPart;
                var styleDefinitionsPart = glossaryStylesPart?.StyleDefinitionsPart;
                if (styleDefinitionsPart != null)
                {
                    var styleDefinitionsPartXml = styleDefinitionsPart.GetXDocument();

                    WordMarkupProcessor.RemoveCustomisedStyles(styleDefinitionsPartXml); // remove custom styles from the StyleDefinitionsPart
                    styleDefinitionsPart.PutXDocument();
                    isStylingPartModified = true;
                }

                var stylesWithEffectsPart = glossaryStylesPart?.StylesWithEffectsPart;
                if (stylesWithEffectsPart != null)
                {
                    var stylesWithEffectsPartXml = stylesWithEffectsPart.GetXDocument();

                    WordMarkupProcessor.RemoveCustomisedStyles(stylesWithEffectsPartXml); // remove custom styles from the StylesWithEffectsPart
                    stylesWithEffectsPart.PutXDocument();
                    isStylingPartModified = true;
                }

                // The flag is set only after one of the glossary sub-parts was found, so
                // glossaryStylesPart is non-null whenever this call runs.
                if (isStylingPartModified)
                    glossaryStylesPart.PutXDocument(); // Save changes to styles if styles have been modified

                var footnotesPart = wordDoc.MainDocumentPart.FootnotesPart;
                var endnotesPart = wordDoc.MainDocumentPart.EndnotesPart;

                // Avoid deleting part:
                // doing so, we need to re-add <w:footnotes> root and <w:footnote w:type="continuationSeparator" w:id="-1">(e.g.) on client-side
                if (footnotesPart != null)
                    footnotesPart.PutXDocument(); // still save part even if the root hasn't any <w:footnote>

                if (endnotesPart != null)
                    endnotesPart.PutXDocument(); // still save part even if the root hasn't any <w:endnote>

                // The main document XML, now without comments and notes, is saved before the
                // typed-tree fixes below read the part.
                wordDoc.MainDocumentPart.PutXDocument();

                // Comment pruning runs last, using the reference ids collected before any removal.
                FixWordCommentBlocks(wordDoc, taraCommentReference);
            }
        }

        /// <summary>
        /// Each Text whose inner XML contains the escaped p1:br marker is replaced by alternating
        /// Text and Break children in its run. For example, inner XML "a" + marker + "b" splits
        /// into "a" and "b" and becomes Text "a", Break, Text "b".
        /// </summary>
        internal void FixBreakInsideText(OpenXmlElement wordComments)
        {
            var zw = "<p1:br xmlns:p1=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" />";
            foreach (var run in wordComments.Descendants<Run>())
            {
                foreach (var text in run.Descendants<Text>())
                {
                    if (text.InnerXml.Contains(zw))
                    {
                        //Return inner text and inner break into array
                        var extractedText = Regex.Split(text.InnerXml, zw);
                        //Get last element
                        var lastOfArray = extractedText.Last();
                        // Remove all child from run Tag
                        run.RemoveAllChildren();
                        // iterate array and append text or break inside run Tag
                        foreach (var eachTextOrBreak in extractedText)
                        {
                            // HtmlDecode turns entities from the inner XML, such as "&amp;", back
                            // into plain characters before they become text content.
                            run.AppendChild(new Text(HttpUtility.HtmlDecode(eachTextOrBreak)));
                            // No break follows the final piece, so N pieces produce N-1 breaks.
                            if (eachTextOrBreak != lastOfArray)
                            {
                                run.AppendChild(new Break());
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// remove comment blocks.<w:comment w:id=""0""></w:comment> if the comment id already exist and is not selected with 'word comments' or 'all'
        /// </summary>
        /// <param name="wordDoc"></param>
        /// <param name="taraCommentReference"></param>
        private void FixWordCommentBlocks(WordprocessingDocument wordDoc, IList<string> taraCommentReference)
        {
            // Nothing is done when the document has no comments part or the part has no root
            // element.
            if (wordDoc.MainDocumentPart.WordprocessingCommentsPart?.RootElement == null)
                return;

            // The comments are taken as an array so later removals do not change the sequence
            // being worked on.
            var wordComments = wordDoc.MainDocumentPart.WordprocessingCommentsPart.RootElement.Descendants<Comment>().ToArray();

            // The order is unreferenced comments first, then duplicate comment ids, then duplicate
            // references in the main document.
            RemoveInvalidWordComments(wordComments, taraCommentReference);
            RemoveDuplicateWordComments(wordComments);
            RemoveDuplicateCommentReferences(wordDoc);
        }

        /// <summary>
        /// Any comment whose id is absent from the reference list collected in RearrangeOPCNodes is
        /// removed.
        /// </summary>
        private void RemoveInvalidWordComments(IEnumerable<Comment> wordComments, IList<string> taraCommentReference)
        {
            foreach (var comment in wordComments)
            {
                if (!taraCommentReference.Contains(comment.Id))
                    comment.Remove();
            }
        }

        /// <summary>
        /// Comments are grouped by id, and in each group the first in document order is kept while
        /// the rest are removed; for ids 1, 2, 1 the second comment with id 1 goes. Comments
        /// without an id are skipped.
        /// </summary>
        private void RemoveDuplicateWordComments(IEnumerable<Comment> wordComments)
        {
            var duplicatedWordComments = wordComments.Where(wc => wc.Id.HasValue).GroupBy(wc => wc.Id.Value).Where(g => g.Count() > 1).ToArray();
            foreach (var wordComment in duplicatedWordComments)
            {
                foreach (var dupWordComment in wordComment.Skip(1).ToArray())
                    dupWordComment.Remove();
            }
        }

        /// <summary>
        /// The same keep-first rule is applied to w:commentReference elements in the main document
        /// body, so each comment id is referenced at most once.
        /// </summary>
        private void RemoveDuplicateCommentReferences(WordprocessingDocument wordDoc)
        {
            var taraCommentReferences = wordDoc.MainDocumentPart.RootElement.Descendants<CommentReference>();
            var duplicatedCommentReferences = taraCommentReferences.Where(wc => wc.Id.HasValue).GroupBy(wc => wc.Id.Value).Where(g => g.Count() > 1).ToArray();
            foreach (var commentReference in duplicatedCommentReferences)
            {
                foreach (var dupCommentRefernce in commentReference.Skip(1).ToArray())
                    dupCommentRefernce.Remove();
            }
        }

        /// <summary>
        /// Opens the file, strips customised attributes from the main document XML, passing the
        /// optional excludeElement predicate on to WordMarkupProcessor, and saves the part;
        /// disposing the package writes the file.
        /// </summary>
        private void CleanUpCustomisedAttributes(string fileName,
            Predicate<XElement> excludeElement = null)
        {
            using (WordprocessingDocument wordDoc =
                WordprocessingDocument.Open(fileName, true))
            {
                var doc = wordDoc.MainDocumentPart.GetXDocument();
                WordMarkupProcessor.RemoveCustomisedAttributes(doc, excludeElement);

                wordDoc.MainDocumentPart.PutXDocument();
            }
        }
    }
}
