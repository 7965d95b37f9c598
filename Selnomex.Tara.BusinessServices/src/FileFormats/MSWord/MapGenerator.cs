/*
 * Builds the per-document map files in the file store and reads them back. The generate methods
 * read the stored "wordml" file "1" for a modification count and run an XSLT transform on it. The
 * template depends on whether the document's ServerVersion is at least "4.2.0". Output is stored
 * as map "1" (document or diff map) or map "2" (edit map), while the non-editable content list is
 * written directly as map "3". The query methods reopen these files and return text, headings or
 * paragraph ranges: map "1" for paragraph text, headings and ranges, map "2" for smart-edit
 * ranges, and html "2" for raw paragraph HTML. An instance made with the parameterless constructor
 * has no manager or file store, so only the methods that touch neither, ImportMissingCustomXml and
 * NormalizeNonEditableElement, can be used on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using System.Xml.XPath;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public class MapGenerator
    {
        private BSManager _bsMgr;
        private FileStore _fileStore;
        /// <summary>
        /// Stylesheet locations handed to XslCompiledTransform.Load; the three plain templates
        /// serve documents whose ServerVersion is below "4.2.0".
        /// </summary>
        private string _documentMapTemplate;
        private string _documentEditMapTemplate;
        private string _diffMapTemplate;
        /// <summary>
        /// Docx variants of the three templates, chosen when CompareVersionStrings rates
        /// ServerVersion at "4.2.0" or later.
        /// </summary>
        private string _documentMapDocxTemplate;
        private string _documentEditMapDocxTemplate;
        private string _diffMapDocxTemplate;

        /// <summary>
        /// WordprocessingML main namespace; customXml elements and their id and element attributes
        /// are matched in it.
        /// </summary>
        private readonly XNamespace _wNamespace =
            "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// One heading element read from map "1"; ParentParagraphID is filled in only after all
        /// headings are read and sorted.
        /// </summary>
        public class Map1Heading
        {
            public int ParagraphID { get; set; }
            public int HeadingLevel { get; set; }
            public string HeadingNumber { get; set; }
            public string Text { get; set; }
            /// <summary>
            /// Stays null for headings of level 0 or below, and when no earlier heading one level
            /// up exists.
            /// </summary>
            public int? ParentParagraphID { get; set; }
        }

        /// <summary>
        /// Leaves _bsMgr, _fileStore and all template paths null.
        /// </summary>
        public MapGenerator()
        {
        }

        /// <summary>
        /// The file store is taken from the manager, so bsMgr must be non-null here.
        /// </summary>
        public MapGenerator(BSManager bsMgr, string documentMapTemplate, string diffMapTemplate, string documentEditMapTemplate,
            string documentMapDocxTemplate, string documentEditMapDocxTemplate, string diffMapDocxTemplate)
        {
            _bsMgr = bsMgr;
            _fileStore = _bsMgr.FileStore;
            _documentMapTemplate = documentMapTemplate;
            _documentEditMapTemplate = documentEditMapTemplate;
            _diffMapTemplate = diffMapTemplate;

            _documentMapDocxTemplate = documentMapDocxTemplate;
            _documentEditMapDocxTemplate = documentEditMapDocxTemplate;
            _diffMapDocxTemplate = diffMapDocxTemplate;
        }

        /// <summary>
        /// Transforms the stored "wordml" file "1" into the edit map and stores it as map "2" under
        /// the same modification count. Temporary streams and the temp file are cleaned up whether
        /// or not the transform succeeds.
        /// </summary>
        public void GenerateDocumentEditMap(IFileLogger flog, Document document, int modificationCount)
        {
            Stream fin = null;
            string tmpFileName = null;
            Stream tmpOut = null;
            string map1FilePath = null;

            try
            {
                fin = _fileStore.GetFile(document.ObjectId, "wordml", "1", modificationCount);

                // XPathDocument loads the whole input into memory, so the source stream can be
                // closed straight after; nulling fin keeps the finally block from closing it a
                // second time.
                XmlReader reader = new XmlTextReader(fin) { XmlResolver = null };
                XPathDocument doc = new XPathDocument(reader);
                fin.Close();
                fin = null;

                // The transform writes to a temp file because StoreFile takes a stream; the file
                // is closed and reopened for reading before it is stored.
                tmpFileName = _bsMgr.GetTempFilename("map", "xml");
                tmpOut = new FileStream(tmpFileName, FileMode.Create);

                XslCompiledTransform tran = new XslCompiledTransform();
                // Example: ServerVersion "4.1.0" compares below "4.2.0" and loads the plain edit
                // template with default settings, while "4.2.0" itself takes the docx branch.
                if (Utils.CompareVersionStrings(document.ServerVersion, "4.2.0") >= 0)
                {
                    map1FilePath = _bsMgr.FileStore.GetFilePath(document.ObjectId, "map", "1", modificationCount);
                    // XsltSettings(true, false) enables the XSLT document() function and keeps
                    // script blocks disabled, and XmlUrlResolver lets the stylesheet resolve the
                    // files it refers to.
                    tran.Load(_documentEditMapDocxTemplate, new XsltSettings(true, false), new XmlUrlResolver());
                }
                else
                {
                    tran.Load(_documentEditMapTemplate);
                }

                XsltArgumentList argList = new XsltArgumentList();
                argList.AddParam("tocLevel", "", document.TocLevel);
                // map1FilePath is set only in the docx branch, so older documents get no map1File
                // parameter. When set, it points at the map "1" that GenerateDocumentMap stores
                // for the same modification count.
                if (map1FilePath != null)
                {
                    argList.AddParam("map1File", "", map1FilePath);
                }

                flog.Log("MapGenerator.GenerateDocumentEditMap-Transform Begin");
                tran.Transform(doc, argList, tmpOut);
                flog.Log("MapGenerator.GenerateDocumentEditMap-Transform End");

                // Closing the write stream flushes the transform output and releases the temp file
                // before it is reopened in FileMode.Open.
                tmpOut.Close();
                tmpOut = null;

                tmpOut = new FileStream(tmpFileName, FileMode.Open);
                _fileStore.StoreFile(document.ObjectId, "map", "2", ".xml",
                    modificationCount, tmpOut);
                tmpOut.Close();
                tmpOut = null;
            }
            finally
            {
                // After success the streams were already closed and set to null; on failure this
                // closes whatever is still open, and the temp file is deleted on both paths.
                Utils.CloseStreamSilent(fin);
                Utils.CloseStreamSilent(tmpOut);
                Utils.DeleteFileSilent(tmpFileName);
            }
        }

        /// <summary>
        /// Produces map "1" from the stored "wordml" file "1". isDiff picks the diff templates, and
        /// the server version picks the plain or docx variant, giving four possible stylesheets.
        /// Diff output is stored under the same map "1" name as a normal document map.
        /// </summary>
        public void GenerateDocumentMap(IFileLogger flog, Document document, bool isDiff, int modificationCount, string feedbackConfigSummaryFileName)
        {
            Stream fin = null;
            string tmpFileName = null;
            Stream tmpOut = null;

            try
            {
                fin = _fileStore.GetFile(document.ObjectId, "wordml", "1", modificationCount);

                // As for the edit map, this input is read with the XML resolver disabled.
                XmlReader reader = new XmlTextReader(fin) { XmlResolver = null };
                XPathDocument doc = new XPathDocument(reader);
                fin.Close();
                fin = null;

                tmpFileName = _bsMgr.GetTempFilename("map", "xml");
                tmpOut = new FileStream(tmpFileName, FileMode.Create);

                XslCompiledTransform tran = new XslCompiledTransform();
                // Example: isDiff false with ServerVersion "4.3.1" loads _documentMapDocxTemplate,
                // and isDiff true with "4.0.0" loads _diffMapTemplate.
                if (isDiff)
                {
                    if (Utils.CompareVersionStrings(document.ServerVersion, "4.2.0") >= 0)
                    {
                        tran.Load(_diffMapDocxTemplate);
                    }
                    else
                    {
                        tran.Load(_diffMapTemplate);
                    }
                }
                else
                {
                    if (Utils.CompareVersionStrings(document.ServerVersion, "4.2.0") >= 0)
                    {
                        // Only this docx document-map branch enables document() and an external
                        // resolver; the docx diff template is loaded with default settings.
                        tran.Load(_documentMapDocxTemplate, new XsltSettings(true, false), new XmlUrlResolver());
                    }
                    else
                    {
                        tran.Load(_documentMapTemplate);
                    }
                }

                XsltArgumentList argList = new XsltArgumentList();
                argList.AddParam("tocLevel", "", document.TocLevel);
                // These four parameters are passed to whichever of the four templates was loaded.
                argList.AddParam("feedbackFilename", "", feedbackConfigSummaryFileName);
                argList.AddParam("wordControl", "", true);
                argList.AddParam("wordControlVersion", "", "1.00");

                flog.Log("MapGenerator.GenerateDocumentMap-Transform Begin");
                tran.Transform(doc, argList, tmpOut);
                flog.Log("MapGenerator.GenerateDocumentMap-Transform End");

                tmpOut.Close();
                tmpOut = null;

                tmpOut = new FileStream(tmpFileName, FileMode.Open);
                // The temp file is reopened only after the write stream is closed, so the complete
                // transform output is stored.
                _fileStore.StoreFile(document.ObjectId, "map", "1", ".xml",
                    modificationCount, tmpOut);
                tmpOut.Close();
                tmpOut = null;
            }
            finally
            {
                Utils.CloseStreamSilent(fin);
                Utils.CloseStreamSilent(tmpOut);
                Utils.DeleteFileSilent(tmpFileName);
            }
        }


        /// <summary>
        /// Writes map "3": a "document" root holding one normalized element per non-editable
        /// content entry, in array order. A null array returns without storing anything, while an
        /// empty array stores a bare root element.
        /// </summary>
        public void GenerateNonEditableMap(IFileLogger flog, Document document, NonEditableContent[] nonEditableContents,
            int modificationCount)
        {
            if (nonEditableContents == null)
                return;

            // The temp file name is taken before the try block so that finally can always delete
            // it.
            string mapFilePath = _bsMgr.GetTempFilename("map", "xml");

            try
            {
                using (XmlTextWriter writer = new XmlTextWriter(mapFilePath, Encoding.UTF8))
                {
                    XDocument xmap = new XDocument(new XElement("document"));
                    XElement documentRoot = xmap.Root;

                    foreach (NonEditableContent content in nonEditableContents)
                    {
                        // Each entry's OuterXml is reparsed and stripped of its customXml wrappers
                        // before it is added to the root.
                        XElement customRoot = NormalizeNonEditableElement(content.TaraNonEditableElement.OuterXml);
                        documentRoot.Add(customRoot);
                    }

                    // The writer is closed before the same path is reopened for reading, so the
                    // saved XML is fully flushed when StoreFile copies it.
                    xmap.Save(writer);
                    writer.Close();

                    using (FileStream reader = new FileStream(mapFilePath, FileMode.Open))
                    {
                        _fileStore.StoreFile(document.ObjectId, "map", "3", ".xml", modificationCount, reader);
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is logged and the exception rethrown with its stack intact; the temp
                // file is still deleted by finally.
                flog.Log(ex.Message);
                throw;
            }
            finally
            {
                Utils.DeleteFileSilent(mapFilePath);
            }
        }

        /// <summary>
        /// Carries customXml elements from the previous modification's map "3" into the current one
        /// when the current map lacks their id, then overwrites the current map "3".
        /// </summary>
        public void ImportPreviousMap3(IFileLogger flog, int documentId, int modificationCount)
        {
            try
            {
                // A count of 0 or below has no previous modification to read from, so nothing is
                // changed.
                if (modificationCount <= 0)
                    return;

                XDocument xCurrentmap3;
                // Both maps are loaded with whitespace preserved and fully read into memory before
                // either stream is disposed.
                using (Stream map3Stream = _fileStore.GetFile(documentId, "map", "3", modificationCount - 1))
                using (Stream hFileStream3 = _fileStore.GetFile(documentId, "map", "3", modificationCount))
                {
                    XDocument xPreviousmap3 = XDocument.Load(map3Stream, LoadOptions.PreserveWhitespace);
                    xCurrentmap3 = XDocument.Load(hFileStream3, LoadOptions.PreserveWhitespace);

                    ImportMissingCustomXml(xPreviousmap3, xCurrentmap3);
                }

                // The rewrite opens the current map "3" only after both read streams are disposed,
                // so the file is not open for reading while it is replaced.
                using (Stream hFileStream3 = _fileStore.WriteFile(documentId, "map", "3", modificationCount))
                {
                    xCurrentmap3.Save(hFileStream3);
                }
            }
            catch (Exception ex)
            {
                flog.Log(ex.Message);
                throw;
            }
        }
        /// <summary>
        /// Appends to target's root every direct w:customXml child of source's root whose id is
        /// absent from target. Example: source ids a, b and c with target id b appends the a and c
        /// elements. LINQ to XML clones an element that already has a parent, so source keeps its
        /// elements.
        /// </summary>
        public void ImportMissingCustomXml(XDocument source, XDocument target)
        {
            // ToDictionary throws when two source elements share an id or when an element yields a
            // null id, so source ids must be present and distinct.
            Dictionary<string, XElement> sourceDict = source.Root?.Elements(_wNamespace + "customXml")
                .ToDictionary(GetCustomXmlId, c => c);
            IEnumerable<string> targetDict = target.Root?.Elements(_wNamespace + "customXml")
                .Select(GetCustomXmlId);

            // sourceDict is null when source has no root; both that and a root without customXml
            // children leave target unchanged.
            if (sourceDict == null || !sourceDict.Any())
                return;

            List<string> missingElements;
            // targetDict is evaluated lazily here by Except. When target has no root, every source
            // id counts as missing, but the null-conditional Add below then adds nothing.
            if (targetDict != null)
            {
                missingElements = sourceDict.Keys.Except(targetDict).ToList();
            }
            else
            {
                missingElements = sourceDict.Keys.ToList();
            }

            foreach (string id in missingElements)
            {
                target.Root?.Add(sourceDict[id]);
            }
        }

        /// <summary>
        /// Returns the w:val of the first w:attr whose w:name is "id" inside w:customXmlPr. It
        /// returns null when customXmlPr or val is absent, and First throws when customXmlPr has no
        /// id attr.
        /// </summary>
        private string GetCustomXmlId(XElement c)
        {
            return c.Element(_wNamespace + "customXmlPr")
                ?.Elements(_wNamespace + "attr")
                .First(a => a.Attribute(_wNamespace + "name")?.Value == "id")
                .Attribute(_wNamespace + "val")?.Value;
        }

        /// <summary>
        /// Parses one non-editable element and removes every customXml wrapper below its root.
        /// Wrappers marked taraNonEditable keep their child elements, which take the wrapper's
        /// place. Example: a paragraph holding such a wrapper around customXmlPr, run A and run B
        /// comes back as the paragraph holding run A then run B.
        /// </summary>
        public XElement NormalizeNonEditableElement(string nonEditableXml)
        {
            XElement tagElement = XElement.Parse(nonEditableXml, LoadOptions.PreserveWhitespace);

            // Descendants is matched by local name in any namespace and never includes the root
            // itself, so the returned root is never removed.
            XElement[] customXmls = tagElement.Descendants().Where(e => e.Name.LocalName == "customXml").ToArray();
            // The array is in document order, so walking it backwards handles nested wrappers
            // before the wrappers that enclose them. Content already lifted out of an inner
            // wrapper is then handled with its outer one.
            for (int i = customXmls.Length - 1; i >= 0; i--)
            {
                XElement xChild = customXmls[i];
                var xElementAttribute = xChild.Attribute(_wNamespace + "element");
                // The marker attribute is looked up in the w namespace even though the element
                // itself is matched by local name only.
                if (xElementAttribute != null &&
                    xElementAttribute.Value == "taraNonEditable")
                {
                    // Adding in reverse, each directly after the wrapper, keeps the kept elements
                    // in their original order; only elements move, not text nodes.
                    foreach (var element in xChild
                        .Elements().Where(e => e.Name.LocalName != "customXmlPr").Reverse())
                    {
                        xChild.AddAfterSelf(element);
                    }
                }

                // Wrappers without the taraNonEditable marker are removed together with all their
                // content.
                xChild.Remove();
            }

            return tagElement;
        }

        /// <summary>
        /// Scans map "1" forward-only for the paragraph element with the given paragraphId and
        /// returns the string content of the first text element read after it. Returns null when no
        /// such text is found.
        /// </summary>
        public string GetParagraphText(int documentId, int modificationCount, string paragraphId)
        {
            Stream hFileStream = _fileStore.GetFile(documentId, "map", "1", modificationCount);

            XmlReader reader = null;
            try
            {
                reader = new XmlTextReader(hFileStream) { XmlResolver = null };

                //Positions the reader to root node
                reader.Read();

                bool readText = false;

                // readText is switched only by paragraph elements with a non-empty paragraphId. A
                // paragraph with an empty id therefore leaves the previous match in force for the
                // text that follows it.
                while (!reader.EOF)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("paragraph"))
                        {
                            string id = reader.GetAttribute("paragraphId");
                            if (id.Length != 0)
                            {
                                readText = (paragraphId == id);
                            }
                        }
                        // ReadString returns the element's text content, so nested markup inside
                        // text is not part of the result.
                        if (reader.Name.Equals("text"))
                        {
                            if (readText)
                            {
                                return reader.ReadString();
                            }
                        }
                    }
                    reader.Read();
                }
                return null;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                Utils.CloseStreamSilent(hFileStream);
            }
        }

        /// <summary>
        /// Loads the heading elements directly under map "1"'s root "document" element and links
        /// each heading to its parent heading. The result is keyed by paragraph id.
        /// </summary>
        public Dictionary<int, Map1Heading> GetAllMap1Headings(int documentId, int modificationCount)
        {
            List<Map1Heading> allHeadings = new List<Map1Heading>();
            using (Stream stream = this._fileStore.GetFile(documentId, "map", "1", modificationCount))
            using (XmlTextReader reader = new XmlTextReader(stream) { XmlResolver = null })
            {
                var document = XDocument.Load(reader);
                var xDocument = document.Element("document");
                var headingNodes = xDocument.Elements("heading");
                foreach (var heading in headingNodes)
                {
                    var idNode = heading.Attribute("paragraphId");
                    var levelNode = heading.Attribute("headingLevel");
                    var numberNode = heading.Attribute("headingNumber");
                    var textNode = heading.Descendants("text").FirstOrDefault();

                    int id;
                    // A heading whose paragraphId is not an integer is skipped. A non-numeric
                    // headingLevel leaves the level at 0, so that heading never gets a parent.
                    if (int.TryParse(idNode.Value, out id))
                    {
                        var item = new Map1Heading();
                        item.ParagraphID = id;
                        int level;
                        // Only the first descendant text element is used, and its Value joins all
                        // text beneath it.
                        if (int.TryParse(levelNode.Value, out level))
                            item.HeadingLevel = level;
                        if (numberNode != null)
                            item.HeadingNumber = numberNode.Value.Trim();
                        if (textNode != null)
                            item.Text = textNode.Value;

                        allHeadings.Add(item);
                    }
                }

                // Parents are resolved in paragraph id order, not file order. Example: levels 1,
                // 2, 2, 1, 2 at ids 10, 20, 30, 40 and 50 give 20 and 30 the parent 10 and give 50
                // the parent 40.
                allHeadings = allHeadings.OrderBy(h => h.ParagraphID).ToList();
                // Sync parents into list
                for (int current = 0; current < allHeadings.Count; current++)
                {
                    var item = allHeadings[current];
                    if (item.HeadingLevel > 0)
                    {
                        int parentHeadingLevel = item.HeadingLevel - 1;
                        // The parent is the nearest earlier heading, by index, with exactly one
                        // level less. Level 1 headings therefore get a parent only if a level 0
                        // heading comes before them.
                        var parent = allHeadings.Where((h, i) => i < current && h.HeadingLevel == parentHeadingLevel).LastOrDefault();
                        if (parent != null)
                            item.ParentParagraphID = parent.ParagraphID;
                    }
                }

                Utils.CloseStreamSilent(stream);
            }
            // ToDictionary throws if two headings share a paragraph id.
            return allHeadings.ToDictionary(h => h.ParagraphID);
        }

        /// <summary>
        /// Works like GetParagraphText but matches heading elements and prefixes the heading
        /// number, so headingNumber "2.1" with text "Scope" returns "2.1 Scope".
        /// </summary>
        public string GetHeaderText(int documentId, int modificationCount, string paragraphId)
        {
            Stream hFileStream = _fileStore.GetFile(documentId, "map", "1", modificationCount);
            XmlReader reader = null;
            string headingId = string.Empty;
            try
            {
                reader = new XmlTextReader(hFileStream) { XmlResolver = null };

                //Positions the reader to root node
                reader.Read();

                bool readText = false;

                while (!reader.EOF)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("heading"))
                        {
                            string id = reader.GetAttribute("paragraphId");
                            // headingId is overwritten by every heading element read, including
                            // ones with an empty paragraphId. A missing headingNumber reads as
                            // null, which concatenates as empty and leaves a leading space.
                            headingId = reader.GetAttribute("headingNumber");
                            if (id.Length != 0)
                            {
                                readText = (paragraphId == id);
                            }
                        }
                        if (reader.Name.Equals("text"))
                        {
                            if (readText)
                            {
                                return headingId + " " + reader.ReadString();
                            }
                        }
                    }
                    reader.Read();
                }
                return null;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                Utils.CloseStreamSilent(hFileStream);
            }
        }

        /// <summary>
        /// Returns the paragraph ids between startId and endId in the document's latest map "1".
        /// Returns null when either id is null or empty, or when the range lookup returns nothing.
        /// </summary>
        public string[] GetExistingRange(int documentId, string startId, string endId)
        {
            if (string.IsNullOrEmpty(startId) || string.IsNullOrEmpty(endId))
            {
                return null;
            }
            else
            {
                // The document is fetched without a transaction only to learn its current
                // ModificationCount, which selects the newest map "1".
                Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
                Stream hFileStream = null;
                try
                {
                    hFileStream = _fileStore.GetFile(documentId, "map", "1", document.ModificationCount);
                    // The lookup result is cast to ArrayList and copied into a string array.
                    ArrayList array = (ArrayList)HtmlUtils.GetParagraphInRange(hFileStream, startId, endId);
                    if (array != null)
                    {
                        return (string[])array.ToArray(typeof(string));
                    }
                    return null;
                }
                finally
                {
                    if (hFileStream != null)
                    {
                        hFileStream.Close();
                    }
                    Utils.CloseStreamSilent(hFileStream);
                }
            }
        }

        /// <summary>
        /// Returns false when any paragraph covered by one of the existing edits also lies in the
        /// range of the new edit. Example: existing paragraphs 3, 3.1 and 4 against a new range of
        /// 4 and 5 share 4, giving false.
        /// </summary>
        public bool ValidateSmartEditRange(int documentId, EditDTO edit, EditDTO[] editsDto)
        {
            Document document = null;
            Stream hFileStream = null;

            try
            {
                // With either argument null nothing is checked and the result is true.
                if ((editsDto != null) && (edit != null))
                {
                    document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);

                    ArrayList arrayListAll = new ArrayList();

                    foreach (EditDTO editDto in editsDto)
                    {
                        // A fresh stream is opened for every existing edit because each range
                        // lookup reads the map from the start; each stream is closed once its
                        // lookup is done.
                        hFileStream = _fileStore.GetFile(documentId, "map", "1", document.ModificationCount);
                        IList objList = HtmlUtils.GetParagraphInRange(hFileStream, editDto);
                        Utils.CloseStreamSilent(hFileStream);
                        hFileStream = null;

                        if (objList != null)
                        {
                            foreach (string obj in objList)
                            {
                                // Each id is stored with its edit's end id after a '|' separator;
                                // only the part before the separator is compared below.
                                arrayListAll.Add(obj + '|' + editDto.EndParagraphId);
                            }
                        }
                    }

                    hFileStream = _fileStore.GetFile(documentId, "map", "1", document.ModificationCount);
                    // The new edit's range is read from the same map "1" version as the existing
                    // edits.
                    IList list = HtmlUtils.GetParagraphInRange(hFileStream, edit);

                    foreach (string obj in arrayListAll)
                    {
                        string[] arr = obj.Split('|');
                        if (list.Contains(arr[0]))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            finally
            {
                if (hFileStream != null)
                {
                    hFileStream.Close();
                }
                Utils.CloseStreamSilent(hFileStream);
            }
        }

        /// <summary>
        /// Finds the range in map "2" that holds paragraphId and returns it as an EditDTO titled
        /// with the element name. Table, control, textbox, footnote, endnote and headerfooter
        /// ranges are always tested for containment, and subsection ranges only when returnSection
        /// is true. Returns null when map "2" is missing or nothing matches.
        /// </summary>
        public EditDTO GetSmartEditRange(int documentId, int modificationCount, string paragraphId, bool returnSection)
        {
            bool exists = _bsMgr.FileStore.FileExists(documentId, "map", "2", modificationCount);
            if (!exists)
            {
                return null;
            }
            Stream hFileStream = _fileStore.GetFile(documentId, "map", "2", modificationCount);
            XmlReader reader = null;

            try
            {
                ArrayList _sortingIndex = new ArrayList();
                ObjectArray _objArray;
                Dictionary<string, ObjectArray> dictArray = new Dictionary<string, ObjectArray>();

                reader = new XmlTextReader(hFileStream) { XmlResolver = null };

                //Positions the reader to root node
                reader.Read();

                while (!reader.EOF)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("subsection") || reader.Name.Equals("table") || reader.Name.Equals("control") || reader.Name.Equals("textbox")
                            || reader.Name.Equals("footnote") || reader.Name.Equals("endnote") || reader.Name.Equals("headerfooter"))
                        {
                            string startAttribute = reader.GetAttribute("Start");
                            string endAttribute = reader.GetAttribute("End");
                            String subSectionStartAttribute = reader.GetAttribute("subSectionStart");
                            String subSectionEndAttribute = reader.GetAttribute("subSectionEnd");

                            // A range element needs both Start and End present and a non-empty
                            // Start; anything else is skipped.
                            if (startAttribute != null && endAttribute != null && startAttribute.Length != 0)
                            {
                                if ((reader.Name.Equals("table") || reader.Name.Equals("control") || reader.Name.Equals("textbox")
                                    || reader.Name.Equals("footnote") || reader.Name.Equals("endnote") || reader.Name.Equals("headerfooter")) | returnSection)
                                {
                                    // Ids are compared part by part as numbers
                                    // (CompareParagraphIds). The
                                    // single | evaluates both sides; returnSection lets
                                    // subsections take this range path too.
                                    if (((CompareParagraphIds(paragraphId, startAttribute) >= 0) && (CompareParagraphIds(paragraphId, endAttribute) <= 0)))
                                    {
                                        EditDTO editDto = new EditDTO();
                                        editDto.DocumentId = documentId;
                                        editDto.StartParagraphId = startAttribute;
                                        editDto.EndParagraphId = endAttribute;
                                        editDto.subSectionStartParagraphId = subSectionStartAttribute;
                                        editDto.subSectionEndParagraphId = subSectionEndAttribute;
                                        // Title carries the element name, for example "table" or
                                        // "footnote", so callers can tell which kind of range
                                        // matched.
                                        editDto.Title = reader.Name;
                                        _sortingIndex.Add(startAttribute);
                                        _objArray = new ObjectArray();
                                        _objArray.KeyName = startAttribute;
                                        _objArray.ObjectType = typeof(EditDTO);
                                        _objArray.KeyObjectContents = editDto;
                                        dictArray[startAttribute] = _objArray;
                                    }
                                }
                                else
                                {
                                    // With returnSection false, a subsection matches only when its
                                    // Start equals paragraphId exactly. Such a match returns at
                                    // once without subsection ids, discarding any containing
                                    // ranges already collected.
                                    if ((paragraphId == startAttribute))
                                    {
                                        EditDTO editDto = new EditDTO();
                                        editDto.DocumentId = documentId;
                                        editDto.StartParagraphId = startAttribute;
                                        editDto.EndParagraphId = endAttribute;
                                        editDto.Title = "subsection";
                                        return editDto;
                                    }
                                }
                            }
                        }
                    }
                    reader.Read();
                }

                // Among all ranges that contain the paragraph, the one with the greatest Start id
                // in the order of CompareParagraphIds is returned, which picks the innermost range
                // when ranges nest. A repeated Start id keeps the last range read under that key.
                if (_sortingIndex.Count > 0 && dictArray.Count > 0)
                {
                    // Example: for paragraph "3.2", a table from "3" to "4" and a textbox from
                    // "3.1" to "3.5" both contain it. Sorting gives "3", "3.1", and after the
                    // reverse the textbox at "3.1" is returned.
                    _sortingIndex.Sort(Comparer<string>.Create(CompareParagraphIds));
                    _sortingIndex.Reverse();
                    if (dictArray.ContainsKey((string)_sortingIndex[0]))
                    {
                        ObjectArray results = (ObjectArray)dictArray[(string)_sortingIndex[0]];
                        return (EditDTO)results.KeyObjectContents;
                    }
                    return null;
                }
                return null;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }

                Utils.CloseStreamSilent(hFileStream);
            }
        }

        /// <summary>
        /// Paragraph ids are compared part by part as numbers (HtmlUtils), so "9" &lt; "10". Where
        /// one id starts with the other, the longer one, the inner paragraph, comes after, so
        /// "3" &lt; "3.1" &lt; "4". A missing id is compared as a string.
        /// </summary>
        private static int CompareParagraphIds(string a, string b)
        {
            string[] aParts = HtmlUtils.ParseParagraphId(a);
            string[] bParts = HtmlUtils.ParseParagraphId(b);
            if (aParts == null || bParts == null)
                return string.CompareOrdinal(a, b);
            int result = HtmlUtils.CompareParagraphIdParts(aParts, bParts);
            return result != 0 ? result : aParts.Length.CompareTo(bParts.Length);
        }

        /// <summary>
        /// Returns the raw HTML between the start and end markers of one paragraph in html "2",
        /// matching the markers without regard to case. Returns an empty string when the paragraph
        /// is not found.
        /// </summary>
        public string GetHTMLParagraphText(int documentId, string paragraphId, int modificationCount)
        {
            string paraContentStart = "<tara:paraContentStart paragraphId=\"" + paragraphId + "\" />";
            string paraContentEnd = "<tara:paraContentEnd />";
            string paraContentStart1 = "<tara:paraContent paragraphId=\"" + paragraphId + "\">";
            string paraContentEnd1 = "</tara:paraContent>";
            string str = "";
            string line;

            Stream hFileStream = _fileStore.GetFile(documentId, "html", "2", modificationCount);
            StreamReader reader = null;
            try
            {
                reader = new StreamReader(hFileStream);
                // TrimStart with an empty array trims leading whitespace, so indented marker lines
                // still compare equal.
                line = reader.ReadLine().TrimStart(Array.Empty<char>());
                while (!reader.EndOfStream)
                {
                    // First case: the start marker stands alone on its line. The lines after it
                    // are gathered until the matching end marker.
                    if (line.ToLower(CultureInfo.InvariantCulture) == paraContentStart.ToLower(CultureInfo.InvariantCulture) || line.ToLower(CultureInfo.InvariantCulture).Trim() == paraContentStart1.ToLower(CultureInfo.InvariantCulture))
                    {
                        // _start counts open markers so nested paragraphs stay inside the result.
                        // Example: lines x, an inner paraContent open tag, y, its close tag, z,
                        // then paraContentEnd give the count sequence 2, 1, 0. The result is x,
                        // the inner open tag, y, the close tag and z joined.
                        int _start = 1;
                        while (!(line.ToLower(CultureInfo.InvariantCulture) == paraContentEnd.ToLower(CultureInfo.InvariantCulture) || line.ToLower(CultureInfo.InvariantCulture).Trim() == paraContentEnd1.ToLower(CultureInfo.InvariantCulture)) || _start > 0)
                        {
                            line = reader.ReadLine().TrimStart(Array.Empty<char>());
                            str += line;
                            if (line.Contains("<tara:paraContentStart") || line.Contains("<tara:paraContent "))
                            {
                                _start++;
                            }
                            if (line.Contains("<tara:paraContentEnd />") || line.Contains("</tara:paraContent"))
                            {
                                _start--;
                                // When the count reaches 0, the closing marker's line is cut from
                                // the end of the collected text.
                                if (_start == 0) str = str.Substring(0, (str.Length) - line.Length);
                            }
                        }
                        break;
                    }
                    else if (line.ToLower(CultureInfo.InvariantCulture).Contains(paraContentStart.ToLower(CultureInfo.InvariantCulture)))
                    {
                        // Second case: the self-closing start marker sits inside a longer line.
                        // Text from the marker onward is kept with the marker removed, and later
                        // lines are appended up to the paraContentEnd line, which is not included.
                        str += line.Substring(line.ToLower(CultureInfo.InvariantCulture).IndexOf(paraContentStart.ToLower(CultureInfo.InvariantCulture))).Replace(paraContentStart, "");
                        while (!line.ToLower(CultureInfo.InvariantCulture).Contains(paraContentEnd.ToLower(CultureInfo.InvariantCulture)))
                        {

                            line = reader.ReadLine().TrimStart(Array.Empty<char>());
                            if (line.ToLower(CultureInfo.InvariantCulture).Contains(paraContentEnd.ToLower(CultureInfo.InvariantCulture)))
                            {
                                break;
                            }
                            else
                            {
                                str += line;
                            }
                        }
                        // Third case below mirrors this one for the paraContent open and close tag
                        // pair.
                        str = str.Replace(paraContentEnd, "");
                        break;
                    }
                    else if (line.ToLower(CultureInfo.InvariantCulture).Contains(paraContentStart1.ToLower(CultureInfo.InvariantCulture)))
                    {
                        str += line.Substring(line.ToLower(CultureInfo.InvariantCulture).IndexOf(paraContentStart1.ToLower(CultureInfo.InvariantCulture))).Replace(paraContentStart1, "");
                        while (!line.ToLower(CultureInfo.InvariantCulture).Contains(paraContentEnd1.ToLower(CultureInfo.InvariantCulture)))
                        {
                            line = reader.ReadLine().TrimStart(Array.Empty<char>());
                            if (line.ToLower(CultureInfo.InvariantCulture).Contains(paraContentEnd1.ToLower(CultureInfo.InvariantCulture)))
                            {
                                break;
                            }
                            else
                            {
                                str += line;
                            }
                        }
                        str = str.Replace(paraContentEnd1, "");
                        break;
                    }
                    line = reader.ReadLine().TrimStart(Array.Empty<char>());
                }
                return str;
            }
            catch (XmlException)
            {
                return str;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                Utils.CloseStreamSilent(hFileStream);
            }
        }

        /// <summary>
        /// Patterns for the four marker kinds plus the paragraphId attribute. ContentStartRegex
        /// also matches paraContentStart and paraContentEnd tags, since both begin with the same
        /// prefix.
        /// </summary>
        private static readonly Regex ParagraphContentStartRegex = HtmlUtils.GenerateRegex("<tara:paraContentStart[^>]*/>", true, true, true);
        private static readonly Regex ParagraphContentEndRegex = HtmlUtils.GenerateRegex("<tara:paraContentEnd[^>]*/>", true, true, true);
        private static readonly Regex ContentStartRegex = HtmlUtils.GenerateRegex("<tara:paraContent[^>]*>", true, true, true);
        private static readonly Regex ContentEndRegex = HtmlUtils.GenerateRegex("</tara:paraContent>", true, true, true);
        private static readonly Regex ParagraphIdRegex = HtmlUtils.GenerateMatchAttributeRegex("paragraphId");

        /// <summary>
        /// Batch form of the single-id lookup: one pass over html "2" fills the text for every
        /// requested id. Marker tags are stripped from the result and the text is trimmed.
        /// </summary>
        public Dictionary<string, string> GetHTMLParagraphText(int documentId, string[] paragraphIds, int modificationCount)
        {
            // Duplicate ids collapse into one entry, and a null array yields an empty result
            // although the file is still opened and read.
            HashSet<string> paragraphHashSet = new HashSet<string>((paragraphIds ?? new string[] { }).Distinct());
            // Every requested id starts with an empty string, so ids never found come back as
            // empty rather than missing.
            Dictionary<string, string> paragraphDictionary = paragraphHashSet.ToDictionary((p) => p, (p) => string.Empty);

            using (Stream hFileStream = _fileStore.GetFile(documentId, "html", "2", modificationCount))
            using (StreamReader reader = new StreamReader(hFileStream))
            {
                while (!reader.EndOfStream)
                {
                    try
                    {
                        string line = (reader.ReadLine() ?? string.Empty).Trim();
                        Match startParagraphMatch = ParagraphContentStartRegex.Match(line);
                        Match startMatch = ContentStartRegex.Match(line);

                        if (startParagraphMatch.Success || startMatch.Success)
                        {
                            // Extract paragraph ID from start tag and capture original match (with tag name + attributes)
                            string paragraphMatch = null;
                            string startMatchText = line; // The full starting content tag (tag name + attributes) of the the paragraph
                            // The paraContentStart match is preferred because ContentStartRegex
                            // matches that tag as well.
                            if (startParagraphMatch.Success)
                            {
                                Match paragraphIdMatch = ParagraphIdRegex.Match(startParagraphMatch.Value);
                                if (paragraphIdMatch.Success)
                                {
                                    paragraphMatch = paragraphIdMatch.Groups["attrValue"].Value;
                                }
                            }
                            else if (startMatch.Success)
                            {
                                Match paragraphIdMatch = ParagraphIdRegex.Match(startMatch.Value);
                                if (paragraphIdMatch.Success)
                                {
                                    paragraphMatch = paragraphIdMatch.Groups["attrValue"].Value;
                                }
                            }

                            // A block whose id is not requested is not skipped as a whole; its
                            // nested start lines are still examined on later iterations.
                            if (paragraphHashSet.Contains(paragraphMatch))
                            {
                                // A start line that also holds an end tag is a one-line paragraph.
                                // Example: a paraContent open tag, "Hi" and its close tag on one
                                // line give a count of 0, no further reads, and the result "Hi".
                                int startBlockCount = (ParagraphContentEndRegex.IsMatch(line) ||
                                    ContentEndRegex.IsMatch(line)) ? 0 : 1; // number of nested blocks
                                while ((!(ParagraphContentEndRegex.IsMatch(line) ||
                                       ContentEndRegex.IsMatch(line)) || startBlockCount > 0) && !reader.EndOfStream)
                                {
                                    line = (reader.ReadLine() ?? string.Empty).Trim();
                                    startMatchText += line;
                                    // The generic start pattern also matches the paraContentEnd tag,
                                    // so that tag is left out before testing it.
                                    if (ParagraphContentStartRegex.IsMatch(line) ||
                                        ContentStartRegex.IsMatch(ParagraphContentEndRegex.Replace(line, string.Empty)))
                                    {
                                        startBlockCount++;
                                    }
                                    if (ParagraphContentEndRegex.IsMatch(line) ||
                                        ContentEndRegex.IsMatch(line))
                                    {
                                        startBlockCount--;
                                        if (startBlockCount == 0)
                                            break;
                                    }
                                }
                                // The collected text includes the start line itself, so its tag is
                                // removed here along with the tags of any nested paragraphs.
                                startMatchText = ParagraphContentStartRegex.Replace(startMatchText, string.Empty);
                                startMatchText = ParagraphContentEndRegex.Replace(startMatchText, string.Empty);
                                startMatchText = ContentStartRegex.Replace(startMatchText, string.Empty);
                                startMatchText = ContentEndRegex.Replace(startMatchText, string.Empty);
                                startMatchText = startMatchText.Trim();

                                // A requested id nested inside another requested paragraph is read
                                // as part of that outer block and is not visited separately, so it
                                // keeps its empty value.
                                paragraphDictionary[paragraphMatch] = startMatchText;

                                paragraphHashSet.Remove(paragraphMatch);
                            }

                            // Reading stops as soon as every requested id has been found, which is
                            // checked only on start lines.
                            if (!paragraphHashSet.Any())
                                break;
                        }
                    }
                    catch (XmlException)
                    {
                    }
                }
            }
            return paragraphDictionary;
        }

    }
}
