/*
 * Adapts Word documents to the review. Init reads the file format's custom properties into
 * template paths and image settings, then builds the ToHtml, ToWord, MapGenerator and Images
 * helpers. Most later members hand their work to those helpers, so Init must run before any of
 * them. PrepareDocument fetches the stored original into the log's temp directory and converts it
 * to flat WordML, going through .docx for newer server versions. From that WordML it stores the
 * maps and HTML renditions, and it deletes those outputs again when any step throws. The read
 * members either pass the caller's modification count on or look up the document's current one
 * first, and the structure builders merge the review's own paragraphs into a stored HTML
 * rendition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Extractors;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.TaraServiceIntf;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    /// <summary>
    /// Serves Word documents: paragraph text, headings and smart edit ranges from the document
    /// maps, the cached document structures built from the prerendered HTML ("html" "1" for
    /// viewing, "html" "2" for editing), images, and the marked-up downloads.
    /// </summary>
    public class MSWordAdapter : DefaultAdapter
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(MSWordAdapter));

        /// <summary>
        /// These helpers are null until Init has run.
        /// </summary>
        public ToHtml ToHtml { get; private set; }
        public ToWord ToWord { get; private set; }
        public MapGenerator MapGenerator { get; private set; }
        public Images Images { get; private set; }

        /// <summary>
        /// Each customProperties child names a setting in its value attribute: the XSL templates
        /// (relative to the XSL folder, also listed for offline download) and the image
        /// settings. Any other element throws, as for the other adapters.
        /// </summary>
        public override void Init(BSManager bsMgr, FileFormatDTO fileFormatDto)
        {
            base.Init(bsMgr, fileFormatDto);

            // Maps a template property name to its full path under the config folder. A name given
            // twice keeps its last value.
            var templates = new Dictionary<string, string>();
            // Without these properties, Images gets a zero size, zero dpi and a null extension.
            Size metafileMaxResolution = new Size(0, 0);
            int rasterizeDpi = 0;
            string rasterizeFileExtension = null;

            // With no custom properties, every helper gets null for each template path.
            if (fileFormatDto.CustomProperties != null)
            {
                foreach (XmlElement customPropertiesNode in fileFormatDto.CustomProperties)
                {
                    foreach (XmlNode propertyNode in customPropertiesNode.ChildNodes)
                    {
                        if (propertyNode.NodeType != XmlNodeType.Element) { continue; }

                        // Every element child needs a value attribute. Without one,
                        // Attributes["value"] is null and this line throws.
                        string value = propertyNode.Attributes["value"].Value;
                        switch (propertyNode.Name)
                        {
                            case "metafileMaxResolution":
                                // The value has the form "width,height", so "800,600" gives
                                // Size(800, 600). A value without a comma fails on size[1], and
                                // non-numeric parts make int.Parse throw.
                                string[] size = value.Split(',');
                                metafileMaxResolution = new Size(int.Parse(size[0]), int.Parse(size[1]));
                                break;
                            case "rasterizeDpi":
                                rasterizeDpi = int.Parse(value);
                                break;
                            case "rasterizeFileExtension":
                                rasterizeFileExtension = value;
                                break;
                            default:
                                // Any name ending in Template is accepted and listed as a required
                                // file. Only the names asked for through Template below reach a
                                // helper. Names are case-sensitive.
                                if (!propertyNode.Name.EndsWith("Template"))
                                {
                                    throw new TaraException(BSResource.BSResource37 + propertyNode.Name + BSResource.BSResource38 + fileFormatDto.FormatName);
                                }
                                // For example, the value "a/b.xsl" stores ConfigDir +
                                // "/XSL/a/b.xsl" and adds "XSL/a/b.xsl" to the required files.
                                string sourcePath = "XSL/" + value;
                                templates[propertyNode.Name] = _bsMgr.ConfigDir + "/" + sourcePath;
                                _requiredFileList.Add(sourcePath);
                                break;
                        }
                    }
                }
            }

            // Template gives null for a name that was not configured, so a helper receives null
            // for each missing property.
            ToHtml = new ToHtml(this, _bsMgr, Template(templates, "wordToHtmlTemplate"), Template(templates, "docxToHtmlTemplate"));
            ToWord = new ToWord(this, _bsMgr, Template(templates, "addMarkupTemplate"), Template(templates, "htmlToWordTemplate"),
                Template(templates, "addMarkupRichTextTemplate"), Template(templates, "editableSectionTemplate"),
                Template(templates, "xhtmlToWordTemplate"), Template(templates, "addMarkupRichTextDocxTemplate"));
            MapGenerator = new MapGenerator(_bsMgr, Template(templates, "documentMapTemplate"), Template(templates, "diffMapTemplate"),
                Template(templates, "documentEditMapTemplate"), Template(templates, "documentMapDocxTemplate"),
                Template(templates, "documentEditMapDocxTemplate"), Template(templates, "diffMapDocxTemplate"));
            Images = new Images(_bsMgr, metafileMaxResolution, rasterizeDpi, rasterizeFileExtension);
        }

        /// <summary>
        /// Turns the stored original into what the review works on. From server version 4.2.0 on
        /// the document goes through the conversion service to .docx (unless it is one already)
        /// and is stored as flat WordML "wordml" "1"; older documents are stored as Word 2003 XML.
        /// From the WordML come the paragraph map ("map" "1"), the edit map ("map" "2"), for
        /// .docx the non-editable contents ("map" "3"), and the HTML for viewing ("html" "1") and
        /// for rich-text editing ("html" "2"); before them a review with ImportWordComment on takes
        /// in the .docx's Word comments. A failure removes what was stored and is thrown on.
        /// </summary>
        public override void PrepareDocument(LoginContext loginContext, IFileLogger flog, int documentId)
        {
            // The document is read once. Its modification count tags every file fetched, stored
            // and deleted below.
            Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            int modificationCount = document.ModificationCount;
            string tempDir = flog.DirectoryName;
            string origFileName = document.ObjectId + _fileFormatDto.DefaultFileExtension;
            // Only a server version of 4.2.0 or later takes the .docx path. For example, "4.1.9"
            // goes down the Word 2003 XML path.
            bool isDocx = Utils.CompareVersionStrings(document.ServerVersion, "4.2.0") >= 0;
            // The finally block uses this flag to decide between logging completion and removing
            // stored outputs.
            bool success = false;
            try
            {
                flog.Log("MSWordAdapter.PrepareDocument-GetFile-Begin");
                // FileMode.Create overwrites a copy left in the temp directory by an earlier run.
                // The stream is closed before the conversion reads the file.
                using (Stream origFileStream = new FileStream(tempDir + "/" + origFileName, FileMode.Create))
                {
                    _bsMgr.FileStore.GetFile(documentId, FILE_TYPE_ORIGINAL_FORMAT, "1", modificationCount, origFileStream);
                    flog.Log("MSWordAdapter.PrepareDocument-File Size:" + origFileStream.Length);
                }
                flog.Log("MSWordAdapter.PrepareDocument-GetFile-End");

                // Both branches return a path inside tempDir. The .docx branch may first convert
                // the original to a new file.
                string wordMLFilePath = isDocx ? PrepareDocx(flog, tempDir, origFileName) : PrepareWordML(flog, tempDir, origFileName);
                // The prerendered page comes first: a review that imports Word comments has them
                // stripped from it and from the WordML, and all below is made from the stripped files.
                string htmlFilePath = isDocx ? ToHtml.PreRenderWordDocx(flog, wordMLFilePath, documentId, modificationCount) : null;
                // Only the .docx path imports comments, because it alone has a prerendered page to
                // strip. htmlFilePath is null otherwise.
                if (isDocx)
                {
                    ImportWordComments(loginContext, flog, document, wordMLFilePath, htmlFilePath);
                }
                // The WordML is stored only after the import, so the stored copy is the stripped
                // one.
                using (Stream wordMLStream = new FileStream(wordMLFilePath, FileMode.Open))
                {
                    _bsMgr.FileStore.StoreFile(documentId, "wordml", "1", ".xml", modificationCount, wordMLStream);
                }

                flog.Log("MSWordAdapter.PrepareDocument-Maps-Begin");
                // The maps are generated after the WordML is stored and use the same modification
                // count.
                MapGenerator.GenerateDocumentMap(flog, document, false, modificationCount, _bsMgr.ConfigDir + "/FeedbackConfig.xml");
                MapGenerator.GenerateDocumentEditMap(flog, document, modificationCount);
                if (isDocx)
                {
                    // The non-editable contents are read from the local WordML file, not from the
                    // store.
                    MapGenerator.GenerateNonEditableMap(flog, document, ReadNonEditableContents(wordMLFilePath), modificationCount);
                    MapGenerator.ImportPreviousMap3(flog, documentId, modificationCount);
                }
                flog.Log("MSWordAdapter.PrepareDocument-Maps-End");

                flog.Log("MSWordAdapter.PrepareDocument-Html-Begin");
                if (isDocx)
                {
                    // Must run while the prerendered page at htmlFilePath still exists, since
                    // PostProcessHTML1 removes it.
                    ToHtml.PrepareTinyMCEFormattedXHTML(documentId, modificationCount, htmlFilePath);
                    // The last step: it deletes the prerendered page.
                    ToHtml.PostProcessHTML1(documentId, modificationCount, htmlFilePath);
                }
                else
                {
                    // The pre-4.2 renderers take no file path; they work from the document id and
                    // modification count.
                    ToHtml.PreRenderWordDoc_Pre_4_2(flog, documentId, modificationCount);
                    ToHtml.PrepareTinyMCEFormattedHTML_Pre_4_2(documentId, modificationCount);
                }
                flog.Log("MSWordAdapter.PrepareDocument-Html-End");
                // Set only after every output has been stored, so a throw at any earlier step
                // leads to cleanup.
                success = true;
            }
            catch (Exception e)
            {
                flog.Log("MSWordAdapter.PrepareDocument-Fail");
                flog.Log("Temp Directory:" + tempDir);
                flog.Log("Exception:" + e);
                // The bare throw keeps the original stack trace, and the finally block still runs
                // the cleanup.
                throw;
            }
            finally
            {
                if (success)
                {
                    flog.Log("MSWordAdapter.PrepareDocument-Complete");
                }
                else
                {
                    // The file log is saved only on failure, to keep the temp directory's trail.
                    flog.SaveLog();
                    // All six outputs are tried even when the failure came before they were made,
                    // or on the pre-4.2 path where "map" "3" is never made. The stored original is
                    // left in place.
                    foreach (var stored in new[] { new[] { "wordml", "1" }, new[] { FILE_TYPE_DOCUMENT_MAP, "1" }, new[] { FILE_TYPE_DOCUMENT_MAP, "2" },
                        new[] { FILE_TYPE_DOCUMENT_MAP, "3" }, new[] { "html", "1" }, new[] { "html", "2" } })
                    {
                        // Each delete has its own try, so one missing file does not stop the
                        // others from being removed.
                        try
                        {
                            _bsMgr.FileStore.DeleteFile(documentId, stored[0], stored[1], modificationCount);
                        }
                        catch (Exception) { /* IGNORE: it was not stored yet */ }
                    }
                }
            }
        }

        /// <summary>
        /// Where the document's review has ImportWordComment on, its Word comments, replies and
        /// tracked changes become review comments of the review's owner and leave both files.
        /// </summary>
        private void ImportWordComments(LoginContext loginContext, IFileLogger flog, Document document, string wordMLFilePath, string htmlFilePath)
        {
            // The setting is read per review, so documents of other reviews are left untouched.
            if (!_bsMgr.ConfigManager.GetConfiguration(null, Configs.ObjectType.REVIEW, document.ReviewId, Configs.ConfigImportWordComment).IsIntParam1True)
            {
                return;
            }
            flog.Log("MSWordAdapter.PrepareDocument-ImportWordComments-Begin");
            // The review is loaded for its owner, in whose name the comments are created and whose
            // mention list limits the mentions.
            Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, document.ReviewId);
            // The importer returns how many Word comments and tracked changes it turned into
            // review comments; this count is only logged.
            int count = new WordCommentsImporter(_bsMgr.CommentManager, _bsMgr.RdbManager, _bsMgr, _bsMgr.ConfigDir, _bsMgr.SelfHostedWebInstance, loginContext, flog, ToHtml)
                .ExtractAndImportComments(new WordCommentImportContext
                {
                    LoginContext = loginContext,
                    ReviewId = review.ObjectId,
                    DocumentId = document.ObjectId,
                    ExtractFilter = WordExtractFilter.NoFilter,
                    OwnerSubject = _bsMgr.UserManager.GetSubject(loginContext, review.OwnerId, false),
                    PermissibleSubjectIds = _bsMgr.ReviewManager.ListPermissibleMentionSubjectIds(review.OwnerId, review.ObjectId).ToArray(),
                    WordMlFilePath = wordMLFilePath,
                    Html1FilePath = htmlFilePath,
                    ToHtml = ToHtml,
                    NbspReplacementEntity = _bsMgr.GetNBSPReplacementEntity(loginContext, (DocumentDTO)document.GetDto())
                });
            log.Info($"PrepareDocument: {count} Word comments and tracked changes of document {document.ObjectId} imported into review {review.ObjectId}");
            flog.Log("MSWordAdapter.PrepareDocument-ImportWordComments-End:" + count);
        }

        /// <summary>
        /// Converts the original to .docx where it is not one, mends malformed hyperlinks and
        /// writes the package out as flat WordML; returns that file's path.
        /// </summary>
        private string PrepareDocx(IFileLogger flog, string tempDir, string origFileName)
        {
            string docxFileName = origFileName;
            // The comparison ignores case, so ".DOCX" also skips conversion, and the original file
            // name is used as the .docx.
            if (!".docx".Equals(_fileFormatDto.DefaultFileExtension, StringComparison.OrdinalIgnoreCase))
            {
                XmlElement conversionOptions = new XmlDocument().CreateElement("conversionOptions");
                conversionOptions.SetAttribute("saveAsDocx", bool.TrueString);
                flog.Log("MSWordAdapter.PrepareDocument-Conversion to .docx format-Begin");
                // The first output file's name is taken as the converted .docx inside tempDir.
                docxFileName = _bsMgr.FileConversionManager.PerformFileConversion(flog, "MSWord.Prepare", tempDir,
                    new FileParameter[] { new FileParameter(null, origFileName) }, conversionOptions)[0].FileName;
                flog.Log("MSWordAdapter.PrepareDocument-Conversion to .docx format-End");
            }

            var opcTransformTool = new OpcTransformTool();
            string docxFilePath = tempDir + "/" + docxFileName;
            // Runs on the package before it is read, so OpcToXml sees the mended hyperlinks.
            opcTransformTool.EncodeUris(docxFilePath);
            // For example, "123.docx" gives "123.docx.xml" next to it.
            string wordMLFilePath = tempDir + "/" + docxFileName + ".xml";
            // The parts named in the comma-separated Tara.Review.ExcludeWordPackage setting are
            // passed to OpcToXml. DisableFormatting saves without added indentation, so no
            // whitespace is inserted between the WordML's elements.
            opcTransformTool.OpcToXml(docxFilePath, Utils.SplitString(_bsMgr.GetConfig("Tara.Review.ExcludeWordPackage"), ',')).Save(wordMLFilePath, SaveOptions.DisableFormatting);
            return wordMLFilePath;
        }

        /// <summary>
        /// Has the conversion service save the original as Word 2003 XML; returns that file's path.
        /// </summary>
        private string PrepareWordML(IFileLogger flog, string tempDir, string origFileName)
        {
            flog.Log("MSWordAdapter.PrepareDocument-Conversion to WordML-Begin");
            // The conversion options are empty: no saveAsDocx, so the service produces Word 2003
            // XML rather than a .docx.
            FileParameter[] outFiles = _bsMgr.FileConversionManager.PerformFileConversion(flog, "MSWord.Prepare", tempDir,
                new FileParameter[] { new FileParameter(null, origFileName) }, new XmlDocument().CreateElement("conversionOptions"));
            flog.Log("MSWordAdapter.PrepareDocument-Conversion to WordML-End");
            return tempDir + "/" + outFiles[0].FileName;
        }

        /// <summary>
        /// The outermost customXml elements marked taraNonEditable in the flat WordML.
        /// </summary>
        private static NonEditableContent[] ReadNonEditableContents(string wordMLFilePath)
        {
            // PreserveWhitespace keeps whitespace-only text nodes, which may be document text.
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(wordMLFilePath);
            var nsMgr = new XmlNamespaceManager(doc.NameTable);
            nsMgr.AddNamespace("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            var result = new List<NonEditableContent>();
            // Marked elements nested inside another marked element are skipped; they belong to
            // their outermost ancestor's content.
            foreach (XmlElement element in doc.SelectNodes("//w:customXml[@w:element='taraNonEditable'][not(ancestor::w:customXml[@w:element='taraNonEditable'])]", nsMgr))
            {
                result.Add(new NonEditableContent(element));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Gives null for a template name not configured in Init.
        /// </summary>
        private static string Template(Dictionary<string, string> templates, string name)
        {
            string path;
            return templates.TryGetValue(name, out path) ? path : null;
        }

        /// <summary>
        /// The map read from the stored table of contents, with every paragraph in it.
        /// </summary>
        public WordDocumentMap CreateWordDocumentMap(int reviewId, int documentId, int modificationCount)
        {
            log.Debug($"CreateWordDocumentMap review={reviewId} document={documentId} modification={modificationCount}");
            return new WordDocumentMap(GetTableOfContents(documentId, modificationCount), true);
        }

        /// <summary>
        /// The view structure from the "html" "1" rendition, with the paragraphs added in the
        /// review merged in.
        /// </summary>
        public WordDocumentStructure CreateWordDocumentStructure(int reviewId, int documentId, int modificationCount, string rootUrl)
        {
            var result = new WordDocumentStructure();
            // The stream is closed once Init returns, so Init must read everything it needs before
            // then.
            using (var stream = _bsMgr.FileStore.GetFile(documentId, "html", "1", modificationCount))
            {
                result.Init(stream, rootUrl);
            }
            // The view structure is returned with the review's paragraphs added.
            return result.AddAllParagraphs(_bsMgr.ParagraphManager.GetAllParagraphsForReviewDocument(reviewId, documentId));
        }

        /// <summary>
        /// The edit structure from the "html" "2" rendition, with the paragraphs added in the
        /// review merged in.
        /// </summary>
        public WordParagraphContentsStructure CreateWordParagraphContentsStructure(int reviewId, int documentId, int modificationCount)
        {
            var result = new WordParagraphContentsStructure();
            using (var stream = _bsMgr.FileStore.GetFile(documentId, "html", "2", modificationCount))
            {
                result.Init(stream);
            }
            return result.AddAllParagraphContents(_bsMgr.ParagraphManager.GetAllParagraphsForReviewDocument(reviewId, documentId));
        }

        public Dictionary<int, MapGenerator.Map1Heading> GetAllMap1Headings(int documentId, int modificationCount)
        {
            return MapGenerator.GetAllMap1Headings(documentId, modificationCount);
        }

        /// <summary>
        /// Each call reads the document once, so the overloads without a modification count always
        /// use the current one.
        /// </summary>
        private int CurrentModificationCount(int documentId)
        {
            return _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId).ModificationCount;
        }

        public override string GetParagraphText(int documentId, string paragraphId)
        {
            return MapGenerator.GetParagraphText(documentId, CurrentModificationCount(documentId), paragraphId);
        }

        /// <summary>
        /// Hands off to the two-argument overload, so the text comes from the map of the current
        /// modification count.
        /// </summary>
        public override string GetParagraphText(int documentId, string paragraphId, ref XmlDocument xmlDocument)
        {
            return GetParagraphText(documentId, paragraphId);
        }

        public override string GetParagraphText(int documentId, int modificationCount, string paragraphId, string serverVersion)
        {
            // Reads the map of the given modification count, not the current one.
            return MapGenerator.GetParagraphText(documentId, modificationCount, paragraphId);
        }

        public override Dictionary<string, string> GetParagraphText(int documentId, string[] paragraphIds)
        {
            // MapGenerator takes the paragraph ids before the modification count, unlike the
            // overloads above.
            return MapGenerator.GetHTMLParagraphText(documentId, paragraphIds, CurrentModificationCount(documentId));
        }

        public override string GetHeaderText(int documentId, string paragraphId)
        {
            return GetHeaderText(documentId, CurrentModificationCount(documentId), paragraphId);
        }

        public override string GetHeaderText(int documentId, int modificationCount, string paragraphId)
        {
            return MapGenerator.GetHeaderText(documentId, modificationCount, paragraphId);
        }

        public override string[] GetExistingRange(int documentId, string startId, string endId)
        {
            return MapGenerator.GetExistingRange(documentId, startId, endId);
        }

        public override EditDTO GetSmartEditRange(int documentId, int modificationCount, string paragraphId, bool returnSection)
        {
            return MapGenerator.GetSmartEditRange(documentId, modificationCount, paragraphId, returnSection);
        }

        public override bool ValidateSmartEditRange(int documentId, EditDTO edit, EditDTO[] editsDto)
        {
            return MapGenerator.ValidateSmartEditRange(documentId, edit, editsDto);
        }

        public override FileContentDTO GetImageFromDocument(int documentId, string imageId, int modificationCount, Stream outputStream)
        {
            return Images.GetImageFromDocument(documentId, imageId, modificationCount, outputStream);
        }

        public override DocumentHtmlDTO GetDocumentContentsAsHtml(LoginContext loginContext, DocumentHtmlRenderingParamsDTO renderParams)
        {
            return ToHtml.GetDocumentContentsAsHtml(loginContext, renderParams);
        }

        /// <summary>
        /// The original format comes from the store; otherwise the Word document is built with the
        /// review markup.
        /// </summary>
        public override void GetDocumentContents(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds, Stream outputStream)
        {
            // An original-format request is served by the base class from the stored file, without
            // markup.
            if (docMarkUpParamsDTO.OrigFormat)
            {
                base.GetDocumentContents(loginContext, docMarkUpParamsDTO, callerSubjectIds, outputStream);
                return;
            }
            Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, docMarkUpParamsDTO.DocumentId);
            Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, docMarkUpParamsDTO.ReviewId);
            ToWord.GetWordDocumentContents(document, review, callerSubjectIds, docMarkUpParamsDTO, outputStream);
        }

        /// <summary>
        /// Unlike GetDocumentContents, this has no original-format branch; it always builds the
        /// marked-up Word document, with the given zones marked.
        /// </summary>
        public override void GetDocumentContentsWithZoneMarkers(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDto, int[] callerSubjectIds, IReadOnlyList<EditDTO> zones, Stream outputStream)
        {
            Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, docMarkUpParamsDto.DocumentId);
            Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, docMarkUpParamsDto.ReviewId);
            ToWord.GetWordDocumentContentsWithZoneMarkers(document, review, callerSubjectIds, docMarkUpParamsDto, zones, outputStream);
        }
    }
}
