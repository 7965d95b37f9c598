using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraServiceIntf;

namespace Selnomex.Tara.BusinessServices.Zones
{
    using Document = Selnomex.Tara.BusinessServices.BusinessObjects.Document;
    using DocumentBuilder = Selnomex.Tara.BusinessServices.FileFormats.MSWord.DocumentBuilder;
    using Paragraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;
    using Source = Selnomex.Tara.BusinessServices.FileFormats.MSWord.Source;
    using WmlDocument = OpenXmlPowerTools.WmlDocument;

    /// <summary>
    /// Runs a "RegenerateDocument" queue entry (QueueManager.QueueRegenerateDocument: IntParam1 the
    /// edit version, IntParam2 the edit zone), queued by EditManager when a contributor publishes an
    /// edit zone. The published zone document replaces the zone's paragraphs in the review
    /// document, which becomes the document's next modification with its own maps and HTML; the
    /// edit version and the zone then take their published status. A failure marks the version
    /// and the entry failed and leaves the document as it was.
    /// </summary>
    public class EditZoneGenerator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(EditZoneGenerator));

        private readonly BSManager _bsMgr;

        public EditZoneGenerator(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
        }

        public void ProcessRegenerateDocument(QueueEntry queueEntry)
        {
            int documentId = queueEntry.DocumentId;
            EditVersionDTO editVersion = _bsMgr.ZoneDataAccess.GetEditVersion(null, queueEntry.IntParam1);
            EditDTO zone = _bsMgr.ZoneDataAccess.GetEdit(null, queueEntry.IntParam2);
            Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);

            // A version reverted or a zone removed since the entry was queued leaves nothing to merge.
            if (editVersion == null || zone == null || document == null)
            {
                Log.Info("ProcessRegenerateDocument: edit version " + queueEntry.IntParam1 + " of zone " +
                         queueEntry.IntParam2 + " no longer exists");
                queueEntry.DeleteFromDb(null, null);
                return;
            }

            string tempDir = _bsMgr.GetTempFilename("doc" + documentId, "dir");
            Directory.CreateDirectory(tempDir);
            var fileLogger = new FileLogger(tempDir, documentId + "_Log", _bsMgr.AppDir + "/data/log");
            fileLogger.Log("---------------------------------------------------------------------------");
            fileLogger.Log("Document ID:" + documentId);
            fileLogger.Log("Review ID:" + zone.ReviewId);
            fileLogger.Log("Edit ID:" + zone.ObjectId + " Version:" + editVersion.Version);
            fileLogger.Log("Paragraph ID: From " + zone.StartParagraphId + " to " + zone.EndParagraphId);
            fileLogger.Log("Time Start Processing:" + DateTime.Now);

            // The merged document is stored under the next modification count, so the current one
            // stays whole until the new count is written to the document below.
            int modificationCount = document.ModificationCount + 1;
            List<string> paragraphIds = null;
            Exception failure = null;
            try
            {
                paragraphIds = RegenerateDocument(fileLogger, tempDir, document, zone, editVersion, modificationCount);
                fileLogger.Log("Time Stop Processing:" + DateTime.Now);
            }
            catch (Exception ex)
            {
                failure = ex;
                fileLogger.Log("Temp Directory:" + tempDir);
                fileLogger.Log("Exception:" + ex);
                fileLogger.SaveLog();
                foreach (var stored in new[] { new[] { "wordml", "1" }, new[] { "map", "1" }, new[] { "map", "2" },
                    new[] { "map", "3" }, new[] { "html", "1" }, new[] { "html", "2" } })
                {
                    try
                    {
                        _bsMgr.FileStore.DeleteFile(documentId, stored[0], stored[1], modificationCount);
                    }
                    catch (Exception) { /* IGNORE: it was not stored yet */ }
                }
            }

            CompleteRegeneration(queueEntry, zone, editVersion, modificationCount, paragraphIds, failure);
            if (failure == null)
                Utils.DeleteDirectorySilent(tempDir);
        }

        /// <summary>
        /// Records the outcome. On success the document takes the new modification count, the zone
        /// covers its new paragraphs and the version and zone move on by the zone's status: "G"
        /// (published) gives version "P" and zone "P", "L" (forwarded and locked) gives version "PF"
        /// and the completed zone "F", and "E" (still downloaded) gives the read-only version "R".
        /// </summary>
        private void CompleteRegeneration(QueueEntry queueEntry, EditDTO zone, EditVersionDTO editVersion,
            int modificationCount, List<string> paragraphIds, Exception failure)
        {
            using (IDisposableRdbTransaction trans = _bsMgr.RdbManager.GetDisposableRdbTransaction(null, null))
            {
                if (failure == null)
                {
                    // lock the review's documents so that no one else updates the document meanwhile
                    _bsMgr.ReviewManager.LockDocuments(trans, zone.ReviewId);
                    Document document = _bsMgr.ReviewManager.GetDocument(trans, zone.DocumentId);
                    document.ModificationCount = modificationCount;
                    document.UpdateInDb(trans);

                    zone.StartParagraphId = paragraphIds.First();
                    zone.EndParagraphId = paragraphIds.Last();
                    editVersion.ModificationCount = modificationCount;
                    switch (zone.EditInWordStatus)
                    {
                        case "L":
                            editVersion.Status = "PF";
                            zone.EditInWordStatus = "F";
                            break;
                        case "E":
                            editVersion.Status = "R";
                            break;
                        default:
                            editVersion.Status = "P";
                            zone.EditInWordStatus = "P";
                            break;
                    }
                    _bsMgr.ZoneDataAccess.SaveEdit(trans, zone);
                    queueEntry.DeleteFromDb(trans, null);
                }
                else
                {
                    _bsMgr.LogEvent("Failed to regenerate document " + zone.DocumentId + " for edit zone " + zone.ObjectId +
                                    ": " + failure, System.Diagnostics.EventLogEntryType.Warning);
                    editVersion.Status = "F";
                    queueEntry.Status = "F";
                    queueEntry.EndDate = DateTime.Now;
                    queueEntry.OutputText = Utils.GetInnermostMessage(failure);
                    queueEntry.UpdateInDb(trans);
                }

                _bsMgr.ZoneDataAccess.SaveEditVersion(trans, editVersion);
                trans.Commit();
            }
        }

        /// <summary>
        /// Builds the review document with the published zone in place of the zone's paragraphs
        /// and stores it, with its maps and HTML, under modificationCount. Returns the ids of the
        /// zone's paragraphs in the new document.
        /// </summary>
        private List<string> RegenerateDocument(IFileLogger flog, string tempDir, Document document, EditDTO zone,
            EditVersionDTO editVersion, int modificationCount)
        {
            // Before 4.2.0 a published zone is stored as Word 2003 XML, which this merge does not read.
            if (Utils.CompareVersionStrings(document.ServerVersion, "4.2.0") < 0)
                throw new TaraException("Edit zones of documents prepared before server version 4.2.0 cannot be regenerated");

            var adapter = (MSWordAdapter)_bsMgr.FileFormatManager.GetFileFormatAdapter(document.FormatName);
            var opcTransformTool = new OpcTransformTool();
            string documentPath = tempDir + "/regenerate_document.docx";
            opcTransformTool.XmlToOpc(XDocument.Load(_bsMgr.FileStore.GetFilePath(document.ObjectId, "wordml", "1",
                document.ModificationCount)), documentPath);
            string zonePath = new ZoneFileStoreAccess(_bsMgr.FileStore).GetWordMlFileName(document.ObjectId,
                editVersion.Version, zone.ObjectId, ".docx");
            var zoneRange = new HashSet<string>(adapter.GetExistingRange(document.ObjectId, zone.StartParagraphId,
                zone.EndParagraphId) ?? new string[0]);

            // The first source gives the review document's package without its body, the second
            // brings the zone's content with the images, lists and styles it uses; the review
            // document's own content is put back around the zone below.
            flog.Log("EditZoneGenerator.RegenerateDocument-Merge-Begin");
            string mergedPath = tempDir + "/regenerate_merged.docx";
            DocumentBuilder.BuildDocument(new List<Source>
            {
                new Source(new WmlDocument(documentPath), 0, 0, false),
                new Source(new WmlDocument(zonePath), false)
            }, mergedPath, -1);

            var paragraphIds = new List<string>();
            using (WordprocessingDocument original = WordprocessingDocument.Open(documentPath, true))
            using (WordprocessingDocument merged = WordprocessingDocument.Open(mergedPath, true))
            {
                // Paragraphs without a marker are known by their position (as the document maps
                // number them); they are marked so they keep that id when the zone's count changes.
                List<Paragraph> originalParagraphs = BodyParagraphs(original.MainDocumentPart.Document.Body).ToList();
                string markerElement = originalParagraphs.Select(p => p.Elements<CustomXmlRun>().FirstOrDefault()?.Element?.Value)
                    .FirstOrDefault(e => e != null) ?? "paragraph";
                for (int i = 0; i < originalParagraphs.Count; i++)
                {
                    if (GetParagraphId(originalParagraphs[i]) == null)
                        SetParagraphId(originalParagraphs[i], (i + 1).ToString("000000"), markerElement);
                }

                List<OpenXmlElement> blocks = original.MainDocumentPart.Document.Body.ChildElements
                    .Where(e => !(e is SectionProperties)).ToList();
                Func<OpenXmlElement, bool> inZone = b => BlockParagraphs(b).Any(p => zoneRange.Contains(GetParagraphId(p)));
                int first = blocks.FindIndex(b => inZone(b));
                int last = blocks.FindLastIndex(b => inZone(b));
                if (first < 0)
                    throw new TaraException("Edit zone " + zone.ObjectId + " has no paragraph in document " + document.ObjectId);

                // Zone paragraphs are numbered after the zone's first paragraph and the version,
                // e.g. "7.V2.3" for the third paragraph of version 2 of the zone starting at "7".
                Body body = merged.MainDocumentPart.Document.Body;
                int versionMark = zone.StartParagraphId.IndexOf(".V", StringComparison.Ordinal);
                string baseId = versionMark < 0 ? zone.StartParagraphId : zone.StartParagraphId.Substring(0, versionMark);
                foreach (Paragraph paragraph in BodyParagraphs(body).ToList())
                {
                    string id = baseId + ".V" + editVersion.Version + "." + (paragraphIds.Count + 1);
                    SetParagraphId(paragraph, id, markerElement);
                    paragraphIds.Add(id);
                }
                if (paragraphIds.Count == 0)
                    throw new TaraException("The published edit zone " + zone.ObjectId + " has no paragraph");

                // The merged package is a copy of the review document's, so its content keeps its ids.
                OpenXmlElement firstZoneBlock = body.FirstChild;
                foreach (OpenXmlElement block in blocks.Take(first))
                    body.InsertBefore(block.CloneNode(true), firstZoneBlock);
                OpenXmlElement sectionProperties = body.Elements<SectionProperties>().LastOrDefault();
                foreach (OpenXmlElement block in blocks.Skip(last + 1))
                    body.InsertBefore(block.CloneNode(true), sectionProperties);
                merged.MainDocumentPart.Document.Save();
            }
            flog.Log("EditZoneGenerator.RegenerateDocument-Merge-End");

            opcTransformTool.EncodeUris(mergedPath);
            string wordMLFilePath = mergedPath + ".xml";
            opcTransformTool.OpcToXml(mergedPath, Utils.SplitString(_bsMgr.GetConfig("Tara.Review.ExcludeWordPackage"), ','))
                .Save(wordMLFilePath, SaveOptions.DisableFormatting);
            using (Stream wordMLStream = new FileStream(wordMLFilePath, FileMode.Open))
            {
                _bsMgr.FileStore.StoreFile(document.ObjectId, "wordml", "1", ".xml", modificationCount, wordMLStream);
            }

            flog.Log("EditZoneGenerator.RegenerateDocument-Maps-Begin");
            adapter.MapGenerator.GenerateDocumentMap(flog, document, false, modificationCount, _bsMgr.ConfigDir + "/FeedbackConfig.xml");
            adapter.MapGenerator.GenerateDocumentEditMap(flog, document, modificationCount);
            adapter.MapGenerator.GenerateNonEditableMap(flog, document, ReadNonEditableContents(wordMLFilePath), modificationCount);
            adapter.MapGenerator.ImportPreviousMap3(flog, document.ObjectId, modificationCount);
            flog.Log("EditZoneGenerator.RegenerateDocument-Maps-End");

            flog.Log("EditZoneGenerator.RegenerateDocument-Html-Begin");
            string htmlFilePath = adapter.ToHtml.PreRenderWordDocx(flog, wordMLFilePath, document.ObjectId, modificationCount);
            adapter.ToHtml.PrepareTinyMCEFormattedXHTML(document.ObjectId, modificationCount, htmlFilePath);
            adapter.ToHtml.PostProcessHTML1(document.ObjectId, modificationCount, htmlFilePath);
            flog.Log("EditZoneGenerator.RegenerateDocument-Html-End");

            return paragraphIds;
        }

        /// <summary>
        /// The paragraphs the document maps number: all in the body but those in text boxes.
        /// </summary>
        private static IEnumerable<Paragraph> BodyParagraphs(Body body)
        {
            return body.Descendants<Paragraph>().Where(p => !p.Ancestors<TextBoxContent>().Any());
        }

        private static IEnumerable<Paragraph> BlockParagraphs(OpenXmlElement block)
        {
            var paragraph = block as Paragraph;
            return paragraph != null
                ? new[] { paragraph }
                : block.Descendants<Paragraph>().Where(p => !p.Ancestors<TextBoxContent>().Any());
        }

        /// <summary>
        /// The id in the paragraph's first customXml marker (w:customXml/w:customXmlPr/w:attr
        /// named paragraphId), or null.
        /// </summary>
        private static string GetParagraphId(Paragraph paragraph)
        {
            return ParagraphIdAttribute(paragraph)?.Val?.Value;
        }

        private static CustomXmlAttribute ParagraphIdAttribute(Paragraph paragraph)
        {
            return paragraph.Elements<CustomXmlRun>().FirstOrDefault()?.CustomXmlProperties?
                .Elements<CustomXmlAttribute>().FirstOrDefault(a => a.Name?.Value == "paragraphId");
        }

        /// <summary>
        /// Sets the id in the paragraph's marker; a paragraph without one gets a marker around its
        /// content.
        /// </summary>
        private static void SetParagraphId(Paragraph paragraph, string paragraphId, string markerElement)
        {
            CustomXmlAttribute attribute = ParagraphIdAttribute(paragraph);
            if (attribute != null)
            {
                attribute.Val = paragraphId;
                return;
            }

            var marker = new CustomXmlRun(new CustomXmlProperties(
                new CustomXmlAttribute { Name = "paragraphId", Val = paragraphId })) { Element = markerElement };
            foreach (OpenXmlElement content in paragraph.ChildElements.Where(e => !(e is ParagraphProperties)).ToList())
            {
                content.Remove();
                marker.AppendChild(content);
            }
            paragraph.AppendChild(marker);
        }

        /// <summary>
        /// The outermost customXml elements marked taraNonEditable in the flat WordML, as
        /// MSWordAdapter reads them when it prepares a document.
        /// </summary>
        private static NonEditableContent[] ReadNonEditableContents(string wordMLFilePath)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(wordMLFilePath);
            var nsMgr = new XmlNamespaceManager(doc.NameTable);
            nsMgr.AddNamespace("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            return doc.SelectNodes("//w:customXml[@w:element='taraNonEditable'][not(ancestor::w:customXml[@w:element='taraNonEditable'])]", nsMgr)
                .Cast<XmlElement>().Select(element => new NonEditableContent(element)).ToArray();
        }
    }
}
