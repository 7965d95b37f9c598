/*
 * Builds a downloadable copy of one edit zone of a stored Word document and copies it into
 * outputStream. The path depends on the document's ServerVersion. From 4.2.0 on, the stored WordML
 * is unpacked to a .docx and edited through the OpenXml SDK: paragraphs outside the zone are cut
 * out, parts and containers left empty are dropped, list start values are adjusted and the edit
 * metadata is written as custom properties. Older versions get the same trimming and metadata from
 * an XSLT template. Both paths write edit_docoutput.xml, pass it through AddMarkup into
 * edit_final_docoutput.xml, and then either hand back XML or run a conversion back to the original
 * Word format. All intermediate files live in one temp directory, which is deleted on success and
 * kept with a saved log on failure.
 */
#region refs

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.TaraServiceIntf;
using Selnomex.Tara.BusinessServices.Rdb;
using OpenXmlPowerTools;

#endregion

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToWord
    {
        #region Public methods

        /// <summary>
        /// Writes the result into outputStream and leaves it open for the caller. edit, document,
        /// review, docMarkUpParamsDTO and loginContext.SubjectExtSourceDTO are dereferenced without
        /// null checks. callerSubjectIds is only passed on to AddMarkup.
        /// </summary>
        public void GetEditDocumentContents(LoginContext loginContext, Document document, Review review, EditDTO edit,
            int[] callerSubjectIds, DocMarkUpParamsDTO docMarkUpParamsDTO, Stream outputStream)
        {
            // The tag names both the temp directory and the base name of the package file,
            // edit_docoutput.docx. The conversion step later asks for that file by the same name.
            const string tempFileTag = "edit_docoutput";
            // GetTempFilename supplies a fresh path, and the next line creates it as a directory
            // that holds every file this call writes.
            string tempDir = _bsMgr.GetTempFilename(tempFileTag, "dir");
            Directory.CreateDirectory(tempDir);

            // These streams are declared outside the try so the finally block can close whichever
            // are still open. The body sets each to null after closing it, so the finally block
            // only sees streams that are still live.
            Stream inputStream = null;
            Stream postProcessStream = null;
            Stream fileStore = null;

            // The log is written under the temp directory and keyed by document id. In this method
            // it is saved only in the catch block.
            var fileLogger = new FileLogger(tempDir, edit.DocumentId.ToString(), _bsMgr.AppDir + "/data/log");
            fileLogger.Log("---------------------------------------------------------------------------");
            fileLogger.Log("Document ID:" + edit.DocumentId);
            fileLogger.Log("Review ID:" + edit.ReviewId);
            fileLogger.Log("Edit Name:" + edit.Title);
            fileLogger.Log("Document Name:" + document.FileName);
            fileLogger.Log("Document ServerVersion:" + document.ServerVersion);
            fileLogger.Log("Document Type:" + document.DocumentType);
            fileLogger.Log("Document Modification Count:" + docMarkUpParamsDTO.ModificationCount);
            fileLogger.Log("Paragraph ID: From " + edit.StartParagraphId + " to " + edit.EndParagraphId);
            fileLogger.Log("Time Start Processing:" + DateTime.Now);
            Subject subject = _bsMgr.UserManager.GetSubject((RdbTransaction)null, docMarkUpParamsDTO.SubjectId, true);
            // The review owner's ObjectId becomes the reviewOwnerId value in both the
            // custom-property path and the XSLT path.
            Subject subjectReviewOwner = _bsMgr.UserManager.GetSubject((RdbTransaction)null, review.OwnerId, true);
            try
            {
                // One converter instance is reused for flat XML to package and back, for URI
                // decoding, and as an argument to GetNewStartVal.
                var cvtr = new OpcTransformTool();
                // Can gain a second extension later, when a non-docx format is converted back.
                string originalFilePath = tempDir + "/" + tempFileTag + ".docx";

                // Created before the version branch because AddMarkup writes into it on both
                // paths. The newer path reloads this file by name afterwards.
                postProcessStream = new FileStream(tempDir + "/edit_final_docoutput.xml", FileMode.Create);
                //According to "Prepared content for making editZone highlight in right color in mix document.odt"                    
                if (Utils.CompareVersionStrings(document.ServerVersion, "4.2.0") >= 0)
                {
                    // The zone range is looked up with the sysadmin login context, not with the
                    // caller's loginContext.
                    var sysadminLoginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
                    // A collection of paragraph id strings. It is only tested with Contains when
                    // deciding which paragraphs stay.
                    var paragraphStartEndRange = _bsMgr.GetExistingRange(sysadminLoginContext, document.ObjectId, edit);

                    // Reads the stored WordML for this document at the requested modification
                    // count.
                    var filename = _fileStore.GetFilePath(edit.DocumentId, "wordml", "1",
                        docMarkUpParamsDTO.ModificationCount);
                    var xml = XDocument.Load(filename);

                    // Writes the flat XML out as a real .docx package so that
                    // WordprocessingDocument can open it.
                    cvtr.XmlToOpc(xml, originalFilePath);

                    fileLogger.Log("ToWord.GetEditDocumentContents-Get Editzone range-Begin");
                    // Opened for editing. The numbering part, the custom properties and the main
                    // part are each written back explicitly before the using block disposes the
                    // package.
                    using (var wDoc = WordprocessingDocument.Open(originalFilePath, true))
                    {
                        // All trimming below works on this XDocument of the main part, which is
                        // written back by PutXDocument at the end of the block.
                        xml = wDoc.MainDocumentPart.GetXDocument();

                        // Relationship ids used by VML image data, DrawingML blips, charts and OLE
                        // objects before trimming. Each id comes from r:id, falling back to
                        // r:embed, so an entry can be null; the loop below skips null and empty
                        // ids.
                        var allPartIdsNotUsedInDocBody = xml.Descendants()
                            .Where(d => d.Name == VML.imagedata || d.Name == A.blip || d.Name == C.chart ||
                                    d.Name == O.OLEObject).Select(d =>
                                    d.Attribute(R.id) != null ? d.Attribute(R.id).Value : (string)d.Attribute(R.embed))
                            .Distinct().ToList();

                        //Remove Editzone range
                        xml.Descendants(W.p).Where(a =>
                                a.Element(W.customXml).Element(W.customXmlPr).Element(W.attr).Attribute(W.name)
                                    .Value == "paragraphId" &&
                                !paragraphStartEndRange.Contains(a.Element(W.customXml).Element(W.customXmlPr)
                                    .Element(W.attr).Attribute(W.val).Value))
                            .Remove();

                        // Same query after trimming. Ids that were in the first list but not in
                        // this one belonged only to removed paragraphs: with {rId5, rId7} before
                        // and {rId7} after, only rId5 is deleted.
                        var allPartIdsUsedInDocBody = xml.Descendants()
                            .Where(d => d.Name == VML.imagedata || d.Name == A.blip || d.Name == C.chart ||
                                    d.Name == O.OLEObject).Select(d =>
                                    d.Attribute(R.id) != null ? d.Attribute(R.id).Value : (string)d.Attribute(R.embed))
                            .Distinct().ToList();


                        // Both lists are already distinct, so each orphaned id is handled once.
                        var missingPartIdsInDocBody = allPartIdsNotUsedInDocBody.Except(allPartIdsUsedInDocBody);
                        foreach (var missingPartId in missingPartIdsInDocBody)
                        {
                            if (!string.IsNullOrEmpty(missingPartId))
                            {
                                try
                                {
                                    // GetPartById throws ArgumentOutOfRangeException when the id
                                    // is not an internal part relationship. The catch then looks
                                    // the id up as an external relationship instead.
                                    var specificPart = wDoc.MainDocumentPart.GetPartById(missingPartId);
                                    if (specificPart != null)
                                        wDoc.MainDocumentPart.DeletePart(specificPart);
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                    // A KeyNotFoundException means the id is neither an internal
                                    // part nor an external relationship, and it is ignored so one
                                    // stale id does not abort the download.
                                    try
                                    {
                                        var specificPart =
                                            wDoc.MainDocumentPart.GetExternalRelationship(missingPartId);
                                        if (specificPart != null)
                                            wDoc.MainDocumentPart.DeleteExternalRelationship(specificPart);
                                    }
                                    catch (KeyNotFoundException)
                                    {
                                    }
                                }
                            }
                        }

                        // After paragraph removal, tables with no paragraphs left are removed, and
                        // then content controls whose content element has no children.
                        xml.Descendants(W.tbl).Where(b => !b.Descendants(W.p).Any()).Remove();
                        xml.Descendants(W.sdt).Where(b => !b.Descendants(W.sdtContent).Elements().Any()).Remove();

                        //clean up sectPr header/footer reference, when restrictContent (Editable section) is false
                        var lastElementInBody = xml.Descendants(W.body).Elements().Last();
                        // When the body ends with a section properties element, its header and
                        // footer references are stripped so the zone is not tied to headers or
                        // footers.
                        if (lastElementInBody != null && lastElementInBody.Name == W.sectPr)
                        {
                            lastElementInBody.Elements(W.headerReference).Remove();
                            lastElementInBody.Elements(W.footerReference).Remove();
                        }

                        // Reverse document order visits inner content controls before the controls
                        // that contain them. If an inner control is removed, the outer one's
                        // content may then be empty and qualify too. ToArray takes a snapshot so
                        // removing elements does not disturb the iteration.
                        foreach (var d in xml.Descendants(W.sdt).Reverse().ToArray())
                        {
                            // A control is removed when every content element in it, nested ones
                            // included, is empty or holds only custom XML elements and custom XML
                            // insert or delete range markers.
                            if (d.Descendants(W.sdtContent).All(sdtContent => !sdtContent.Elements().Any() ||
                                                                              sdtContent.Elements().All(e =>
                                                                                  e.Name == W.customXml ||
                                                                                  e.Name == W.customXmlDelRangeStart ||
                                                                                  e.Name == W.customXmlDelRangeEnd ||
                                                                                  e.Name == W.customXmlInsRangeStart ||
                                                                                  e.Name == W.customXmlInsRangeEnd)))
                            {
                                // Removing a control also removes everything nested in it. Any
                                // nested control still in the snapshot is then detached, and the
                                // check and removal run on it harmlessly.
                                d.Remove();
                            }
                        }

                        // Runs after the content-control sweep, once for the deletion range start
                        // and end markers and once for the insertion range markers.
                        CleanUpMarkersNotInPair(xml, W.customXmlDelRangeStart, W.customXmlDelRangeEnd);
                        CleanUpMarkersNotInPair(xml, W.customXmlInsRangeStart, W.customXmlInsRangeEnd);

                        // Distinct numbering ids of the paragraphs that survived trimming. The
                        // list is recomputed further down from the active elements.
                        var aNumId = xml.Descendants(W.p)
                            .Elements(W.pPr)
                            .Elements(W.numPr)
                            .Elements(W.numId)
                            .Attributes(W.val)
                            .Select(a => a.Value).Distinct().ToList();

                        // numPr elements whose ilvl carries no isBullet attribute, ordered by
                        // numId and then by level, both as strings. The query is lazy and is
                        // re-run on each filter below.
                        var numbers = xml.Descendants(W.p)
                            .Elements(W.pPr)
                            .Elements(W.numPr)
                            .Where(a => a.Element(W.ilvl).Attribute(W.isBullet) == null)
                            .OrderBy(a => a.Element(W.numId).Attribute(W.val).Value)
                            .ThenBy(b => b.Element(W.ilvl).Attribute(W.val).Value);
                        
                        // Holds at most one numPr per numId and level, each the first in document
                        // order, since OrderBy is stable.
                        var activeNumElements = new List<XElement>();
                        foreach (var numId in aNumId)
                        {
                            var specificTreePerNumId =
                                numbers.Where(a => a.Element(W.numId).Attribute(W.val).Value == numId)
                                    .ToList();
                            // Levels are scanned from 8 down to 0, so each numId's entries are
                            // stored deepest level first. Example: paragraphs of numId 3 at levels
                            // 0, 1, 0, 2 give level 2, then level 1, then the first level 0.
                            for (int i = 8; i >= 0; i--)
                            {
                                var numEle = specificTreePerNumId.Where(b => b.Element(W.ilvl).Attribute(W.val).Value == i.ToString())
                                    .FirstOrDefault();
                                if (numEle != null)
                                {
                                    activeNumElements.Add(numEle);
                                }
                            }
                        }

                        // Recomputed from the active elements, so a numId whose paragraphs were
                        // all bullets no longer appears.
                        aNumId = activeNumElements.Elements(W.numId).Attributes(W.val).Select(a => a.Value).Distinct().ToList();

                        // Needs at least one numbered paragraph and a numbering part. The styles
                        // part is read without a null check.
                        if (activeNumElements.Count>0 && wDoc.MainDocumentPart.NumberingDefinitionsPart != null)
                        {
                            var styleDoc = wDoc.MainDocumentPart.StyleDefinitionsPart.GetXDocument();
                            var numberingDoc = wDoc.MainDocumentPart.NumberingDefinitionsPart.GetXDocument();

                            foreach(var nId in aNumId)
                            {

                                // Maps the concrete numId to its abstractNumId through w:num, then
                                // finds that w:abstractNum.
                                var absNumId = numberingDoc.Descendants().Elements(W.num)
                                    .Where(p => p.Attribute(W.numId).Value == nId)
                                    .Select(q => q.Element(W.abstractNumId).Attribute(W.val).Value).FirstOrDefault();

                                var abstractNumbering = numberingDoc.Descendants().Elements(W.abstractNum)
                                    .Where(p => p.Attribute(W.abstractNumId).Value == absNumId).FirstOrDefault();

                                // An abstract numbering with numStyleLink defers to a style. The
                                // style's own numId is followed to the concrete and abstract
                                // numbering, and the start values below are written there instead.
                                if (abstractNumbering != null && abstractNumbering.Element(W.numStyleLink) != null)
                                {
                                    var numStyleLinkVal = abstractNumbering.Element(W.numStyleLink).Attribute(W.val).Value;

                                    var style = styleDoc.Descendants().Elements(W.style)
                                        .Where(s => s.Attribute(W.styleId).Value == numStyleLinkVal)
                                        .FirstOrDefault();

                                    // When the linked style is missing, the whole numId is skipped
                                    // and its start values are left unchanged.
                                    if (style == null)
                                        continue;

                                    var newNumId = style.Element(W.pPr).Element(W.numPr).Element(W.numId).Attribute(W.val).Value;

                                    absNumId = numberingDoc.Descendants().Elements(W.num)
                                        .Where(p => p.Attribute(W.numId).Value == newNumId)
                                        .Select(q => q.Element(W.abstractNumId).Attribute(W.val).Value).FirstOrDefault();
                                    abstractNumbering = numberingDoc.Descendants().Elements(W.abstractNum)
                                        .Where(p => p.Attribute(W.abstractNumId).Value == absNumId).FirstOrDefault();
                                }

                                // The active entries for this numId, deepest level first, as
                                // collected above.
                                var specificTree = activeNumElements.Where(a => a.Element(W.numId).Attribute(W.val).Value == nId).ToList();

                                if(abstractNumbering != null)
                                {
                                    // Stays false until an entry with a multi-part number has been
                                    // handled. It only changes how decimal start values are
                                    // merged.
                                    var isVeryFirst = false;
                                    foreach(var number in specificTree)
                                    {
                                        // numString holds the list number text as shown, such as
                                        // "2.3.", and the ilvl value holds the paragraph's level.
                                        var numString = number.Element(W.ilvl).Attribute(W.numString).Value.Trim();
                                        var levelmentioned = int.Parse(number.Element(W.ilvl).Attribute(W.val).Value);
                                        
                                        IList<string> numbersSplit = new List<string>(numString.Split('.'));
                                        // A trailing empty part or lone ")" is dropped. "2.3."
                                        // splits to ["2","3",""] and becomes ["2","3"]; "4.)"
                                        // becomes ["4"].
                                        if(numbersSplit.Last().Trim() == string.Empty || numbersSplit.Last().Trim() == ")")
                                        {
                                            numbersSplit.Remove(numbersSplit.Last());
                                        }

                                        var count = numbersSplit.Count;

                                        // For a single-part number, only the paragraph's own level
                                        // is updated. For a multi-part number, levels count-1 down
                                        // to 0 are updated, one per part.
                                        var checkLevel = count == 1 ? levelmentioned : count - 1;

                                        var equalLevel = false;
                                        // Example: "2.3" gives start "3" for level 1 and "2" for
                                        // level 0. A single "5" at level 2 sets only level 2,
                                        // because equalLevel ends the loop after one pass.
                                        for(int i = checkLevel; i >= 0; i--)
                                        {
                                            var EachLevel = abstractNumbering.Elements(W.lvl)
                                                .Where(a => a.Attribute(W.ilvl).Value == i.ToString()).FirstOrDefault();

                                            // The level's format decides how the displayed text is
                                            // turned into a start value, and it selects the
                                            // decimal and ordinalText rules below.
                                            var numFmt = GetLevelNumFormat(EachLevel);

                                            var startVal = count == 1 ? numbersSplit[0] : numbersSplit[i];
                                            // The string from GetNewStartVal is compared as text
                                            // with any existing w:start. For decimal levels it is
                                            // also parsed as an int.
                                            startVal = GetNewStartVal(numFmt, startVal, cvtr);
                                            equalLevel = count == 1;
                                            // A level without w:start simply gets one with the
                                            // computed value.
                                            if (EachLevel.Element(W.start) == null)
                                            {
                                                var startEle = new XElement(W.start, new XAttribute(W.val, startVal));
                                                EachLevel.Add(startEle);
                                            }
                                            else
                                            {
                                                var startAval = EachLevel.Element(W.start).Attribute(W.val).Value;
                                                if (startAval != startVal)
                                                {
                                                    // After a multi-part entry has been handled, a
                                                    // decimal start is only ever lowered. With an
                                                    // existing start of 5, a value of 3 is written and a
                                                    // value of 7 is ignored.
                                                    if (isVeryFirst && numFmt == "decimal")
                                                    {
                                                        if (int.Parse(startVal) < int.Parse(startAval))
                                                            EachLevel.Element(W.start).Attribute(W.val).Value = startVal;
                                                    }
                                                    else
                                                    {
                                                        // In every other case, a differing value overwrites
                                                        // the start, except on ordinalText levels, which
                                                        // keep theirs.
                                                        if(numFmt != "ordinalText")
                                                            EachLevel.Element(W.start).Attribute(W.val).Value = startVal;
                                                    }
                                                }
                                            }
                                            if (equalLevel)
                                                break;
                                        }

                                        // True after a multi-part entry and false after a
                                        // single-part one, so it changes the rule only for entries
                                        // that follow.
                                        isVeryFirst = !equalLevel;
                                    }
                                }

                            }
                            // Written back once, after every numId has been handled.
                            wDoc.MainDocumentPart.NumberingDefinitionsPart.PutXDocument();
                        }
                            

                        var customProperties = wDoc.CustomFilePropertiesPart;
                        if (customProperties != null)
                        {
                            // Any existing properties with these names are removed before the new
                            // ones are appended, so the package never holds two entries with the
                            // same name.
                            string[] customPropertyNamesToRemove = new[]
                            {
                                "ObjectId",
                                "ReviewId",
                                "DocumentId",
                                "StartParagraphId",
                                "EndParagraphId",
                                "Title",
                                "Description",
                                "hostUrl",
                                "extsource",
                                "SubjectId",
                                "subjectref",
                                "reviewOwnerId"
                            };

                            DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty custProperty;
                            foreach (string name in customPropertyNamesToRemove)
                            {
                                custProperty = customProperties.Properties.Elements<DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty>()
                                    .Where(p => p.Name.Value == name).FirstOrDefault();
                                if (custProperty != null) custProperty.Remove();
                            }
                        }
                        else
                        {
                            // Without a custom properties part, an empty one is created so the
                            // appends below have a Properties root.
                            customProperties = wDoc.AddCustomFilePropertiesPart();
                            customProperties.Properties = new DocumentFormat.OpenXml.CustomProperties.Properties();
                        }

                        DocumentFormat.OpenXml.CustomProperties.Properties properties = customProperties.Properties;
                        DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty cp =
                            new DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty();
                        cp.Name = "ObjectId";
                        // Twelve properties follow, matching the removal list one to one. The XSLT
                        // path passes the same names as parameters.
                        cp.VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(edit.ObjectId.ToString());
                        properties.AppendChild(cp);
                        cp = new DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty();
                        cp.Name = "ReviewId";
                        cp.VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(edit.ReviewId.ToString());
                        properties.AppendChild(cp);
                        cp = new DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty();
                        cp.Name = "DocumentId";
                        cp.VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(edit.DocumentId.ToString());
                        properties.AppendChild(cp);
                        cp = new DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty();
                        cp.Name = "StartParagraphId";
                        cp.VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(edit.StartParagraphId);
                        properties.AppendChild(cp);
                        cp = new DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty();
                        cp.Name = "EndParagraphId";
                        cp.VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(edit.EndParagraphId);
                        properties.AppendChild(cp);
                        cp = new DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty();
                        cp.Name = "Title";
                        cp.VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(edit.Title);
                        properties.AppendChild(cp);
                        cp = new DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty();
                        cp.Name = "Description";
                        cp.VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(edit.Description ?? "");
                        properties.AppendChild(cp);
                        cp = new DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty();
                        cp.Name = "hostUrl";
                        cp.VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(
                                Utils.ParseOptionalString(_bsMgr.ConfigManager.GetConfig("Tara.Email.RootUrl"),
                                    string.Empty));
                        properties.AppendChild(cp);
                        cp = new DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty();
                        cp.Name = "extsource";
                        cp.VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(loginContext.SubjectExtSourceDTO.ExtSource);
                        properties.AppendChild(cp);
                        cp = new DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty();
                        cp.Name = "SubjectId";
                        cp.VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(edit.SubjectId.ToString());
                        properties.AppendChild(cp);
                        cp = new DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty();
                        cp.Name = "subjectref";
                        cp.VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(loginContext.SubjectExtSourceDTO.SubjectRef);
                        properties.AppendChild(cp);
                        cp = new DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty();
                        cp.Name = "reviewOwnerId";
                        cp.VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(subjectReviewOwner.ObjectId.ToString());
                        properties.AppendChild(cp);
                        // Every property, including any kept from the source document, gets the
                        // standard user-defined property FormatId and a sequential PropertyId from
                        // 2, since ids 0 and 1 are reserved in property sets. The ids therefore
                        // stay unique after the append.
                        int propertyId = 2;
                        foreach (DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty prop in properties)
                        {
                            prop.FormatId = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}";
                            prop.PropertyId = propertyId++;
                        }

                        // Saves the custom properties part before the package is disposed.
                        properties.Save();

                        wDoc.MainDocumentPart.PutXDocument();
                    }

                    fileLogger.Log("ToWord.GetEditDocumentContents-Get Editzone range-End");


                    // Flattens the package back to XML, leaving out the packages named in
                    // Tara.Review.ExcludeWordPackage. It is saved under the same name the older
                    // XSLT path writes, so the shared code below reads one file on both paths.
                    xml = cvtr.OpcToXml(originalFilePath, Utils.SplitString(_bsMgr.GetConfig("Tara.Review.ExcludeWordPackage"), ','));
                    xml.Save(tempDir + "/edit_docoutput.xml");
                }
                else
                {
                    /*transform wordml to specific editzone wordml*/

                    inputStream = new FileStream(tempDir + "/edit_docoutput.xml", FileMode.Create);
                    // Older path: the stored WordML is streamed straight into the editable-section
                    // XSLT.
                    fileStore = _fileStore.GetFile(docMarkUpParamsDTO.DocumentId, "wordml", "1",
                        docMarkUpParamsDTO.ModificationCount);

                    fileLogger.Log("File Size:" + fileStore.Length.ToString());
                    var xPathDocument = new XPathDocument(fileStore);
                    var tran = new XslCompiledTransform();
                    // XsltSettings(true, false) allows the document() function and disallows
                    // embedded script.
                    tran.Load(_editableSectionTemplate, new XsltSettings(true, false), new XmlUrlResolver());
                    var xslArgs = new XsltArgumentList();
                    // These parameters carry the same values the newer path writes as custom
                    // properties.
                    xslArgs.AddParam("ObjectId", "", edit.ObjectId);
                    xslArgs.AddParam("ReviewId", "", edit.ReviewId);
                    xslArgs.AddParam("DocumentId", "", edit.DocumentId);
                    xslArgs.AddParam("StartParagraphId", "", edit.StartParagraphId);
                    xslArgs.AddParam("EndParagraphId", "", edit.EndParagraphId);
                    xslArgs.AddParam("Title", "", edit.Title);
                    xslArgs.AddParam("Description", "", edit.Description ?? "");
                    xslArgs.AddParam("hostUrl", "", Utils.ParseOptionalString(_bsMgr.ConfigManager.GetConfig("Tara.Email.RootUrl"), string.Empty));
                    xslArgs.AddParam("extsource", "", loginContext.SubjectExtSourceDTO.ExtSource.ToString());
                    xslArgs.AddParam("SubjectId", "", edit.SubjectId);
                    xslArgs.AddParam("subjectref", "", loginContext.SubjectExtSourceDTO.SubjectRef.ToString());
                    xslArgs.AddParam("reviewOwnerId", "", subjectReviewOwner.ObjectId.ToString());
                    log.Debug("starting transform " + _editableSectionTemplate);
                    tran.Transform(xPathDocument, xslArgs, inputStream);
                    log.Debug("transform " + _editableSectionTemplate + " completed");
                    // Both streams must be closed here, because edit_docoutput.xml is reopened for
                    // reading right after the branch.
                    fileStore.Close();
                    fileStore = null;
                    inputStream.Close();
                    inputStream = null;
                }

                // On both paths this reads the zone XML that feeds AddMarkup.
                inputStream = new FileStream(string.Format("{0}/edit_docoutput.xml", tempDir), FileMode.Open, FileAccess.Read);

                WordCustomSelection customSelection;
                // With no custom selection supplied, a default WordCustomSelection decides
                // CommentsOnly, DownloadXMLOnly and CleanDocument further down.
                if (docMarkUpParamsDTO.CustomSelection != null)
                {
                    customSelection = new WordCustomSelection(docMarkUpParamsDTO.CustomSelection);
                }
                else
                {
                    customSelection = new WordCustomSelection();
                }

                var doc = new XPathDocument(inputStream);

                // Stored in a field rather than a local, and set before AddMarkup runs. The newer
                // path also reads it to decide whether to run the placeholder step.
                isRestoreCCPlaceholderEnabled = _bsMgr.ConfigManager.IsRestoreCCPlaceholderEnabled(null, loginContext, review.ObjectId);

                // Writes the marked-up zone into postProcessStream, that is
                // edit_final_docoutput.xml.
                AddMarkup(document, review, edit, callerSubjectIds, doc, docMarkUpParamsDTO, postProcessStream,
                    customSelection);

                // Closed before the file is loaded or handed to conversion by name.
                postProcessStream.Close();
                postProcessStream = null;

                // A standalone element whose attributes tell the conversion service how to save.
                // It is only filled when a conversion actually runs.
                XmlElement conversionOptions = new XmlDocument().CreateElement("conversionOptions");
                //According to "Prepared content for making editZone highlight in right color in mix document.odt"
                if (Utils.CompareVersionStrings(document.ServerVersion, "4.2.0") >= 0)
                {
                    // Newer path: the marked-up XML overwrites the package written earlier.
                    XDocument xml = XDocument.Load(tempDir + "/edit_final_docoutput.xml");
                    cvtr.XmlToOpc(xml, originalFilePath);
                    // URI data is read from the marked-up XML before post-processing and applied
                    // by DecodeUris as the last step on the package.
                    Dictionary<string, string> updatedURI = GetUpdatedUri(xml);


                    fileLogger.Log("ToWord.GetEditDocumentContents-Rearrange tara nodes-Begin");
                    // The steps below run in this fixed order, each reopening the package at
                    // originalFilePath. Each one sees the result of the step before it.
                    RearrangeOPCNodes(originalFilePath, docMarkUpParamsDTO);
                    fileLogger.Log("ToWord.GetEditDocumentContents-Rearrange tara nodes-End");

                    fileLogger.Log("ToWord.GetEditDocumentContents-PostProcessForPartialSelection-Begin");
                    // Takes the selection's CommentsOnly flag.
                    PostProcessForPartialSelection(fileLogger, originalFilePath, customSelection.CommentsOnly);
                    fileLogger.Log("ToWord.GetEditDocumentContents-PostProcessForPartialSelection-End");

                    if (isRestoreCCPlaceholderEnabled)
                    {
                        fileLogger.Log(
                        "ToWord.GetWordDocumentContents-PostProcessHandleRestoredPlaceholderContentControl-Begin");
                        // Runs only when the placeholder setting read before AddMarkup is on.
                        PostProcessHandleRestoredPlaceholderContentControl(fileLogger, originalFilePath);
                        fileLogger.Log(
                            "ToWord.GetWordDocumentContents-PostProcessHandleRestoredPlaceholderContentControl-End");
                    }

                    fileLogger.Log("ToWord.GetEditDocumentContents-CleanUpCustomisedAttributes-Begin");
                    CleanUpCustomisedAttributes(originalFilePath, null);
                    fileLogger.Log("ToWord.GetEditDocumentContents-CleanUpCustomisedAttributes-End");

                    fileLogger.Log(
                        "ToWord.GetWordDocumentContents-PostProcessRemoveShowingPlaceholderAndColor-Begin");
                    PostProcessRemoveShowingPlaceholderAndColor(fileLogger, originalFilePath);
                    fileLogger.Log("ToWord.GetWordDocumentContents-PostProcessRemoveShowingPlaceholderAndColor-End");

                    fileLogger.Log("ToWord.GetEditDocumentContents-PostProcessForDataBinding-Begin");
                    PostProcessForDataBinding(fileLogger, originalFilePath);
                    fileLogger.Log("ToWord.GetEditDocumentContents-PostProcessForDataBinding-End");

                    fileLogger.Log("ToWord.GetEditDocumentContents-RemoveCommentRangeInPlainTextControl-Begin");
                    RemoveCommentRangeInPlainTextControl(fileLogger, originalFilePath);
                    fileLogger.Log("ToWord.GetEditDocumentContents-RemoveCommentRangeInPlainTextControl-End");

                    fileLogger.Log("ToWord.GetWordDocumentContents-EmbedAttachment-Begin");
                    // Given the temp directory and the format name as well as the package path.
                    EmbedAttachment(fileLogger, docMarkUpParamsDTO, originalFilePath, tempDir, document.FormatName);
                    fileLogger.Log("ToWord.GetWordDocumentContents-EmbedAttachment-End");

                    fileLogger.Log("ToWord.GetEditDocumentContents-RectifyURIs-Begin");
                    // Applies the URI data gathered from the marked-up XML to the finished
                    // package.
                    cvtr.DecodeUris(originalFilePath, updatedURI);
                    fileLogger.Log("ToWord.GetEditDocumentContents-RectifyURIs-End");

                    // When DownloadXMLOnly is set, the package is flattened back to XML instead of
                    // being returned as a Word file.
                    if (!customSelection.DownloadXMLOnly)
                    {
                        // append extension according to the user defined settings
                        if (document.FormatName != "MSWordDocx")
                        {
                            conversionOptions.SetAttribute("removeHidden",
                                customSelection.CleanDocument.ToString(CultureInfo.InvariantCulture).ToLower());
                            conversionOptions.SetAttribute("saveAsDocx",
                                (document.FormatName == "MSWordDocx").ToString(CultureInfo.InvariantCulture).ToLower());
                            conversionOptions.SetAttribute("saveAsRtf",
                                (document.FormatName == "MSWordRtf").ToString(CultureInfo.InvariantCulture).ToLower());
                            conversionOptions.SetAttribute("saveAsDocm",
                                (document.FormatName == "MSWordDocm").ToString(CultureInfo.InvariantCulture).ToLower());
                            conversionOptions.SetAttribute("saveAsDotm",
                                (document.FormatName == "MSWordDotm").ToString(CultureInfo.InvariantCulture).ToLower());
                            conversionOptions.SetAttribute("saveAsDot",
                                (document.FormatName == "MSWordDot").ToString(CultureInfo.InvariantCulture).ToLower());
                            conversionOptions.SetAttribute("saveAsDotx",
                                (document.FormatName == "MSWordDotx").ToString(CultureInfo.InvariantCulture).ToLower());

                            log.Debug("ToWord.GetEditDocumentContents-Conversion to original format-Begin");
                            // The conversion reads edit_docoutput.docx, located by the tag and
                            // temp directory, not by originalFilePath.
                            FileParameter[] outFiles =
                                _bsMgr.FileConversionManager.PerformFileConversion(fileLogger, "MSWord.Reconcile", tempDir,
                                    new[]
                                    {
                                        new FileParameter(null, string.Format("{0}.docx", tempFileTag))
                                    }, conversionOptions);
                            log.Debug("ToWord.GetEditDocumentContents-Conversion to original format-End");

                            // The returned file list is not used. The converted file is instead
                            // expected at the package path plus the format's extension.
                            originalFilePath += GetFileExtensionByFormatName(document.FormatName);
                        }

                        fileStore = new FileStream(originalFilePath, FileMode.Open);
                    }
                    else
                    {
                        XDocument postProcessCleanXml;
                        // The post-processed package is flattened and overwrites the AddMarkup
                        // output, which is then returned.
                        postProcessCleanXml = cvtr.OpcToXml(originalFilePath, Utils.SplitString(_bsMgr.GetConfig("Tara.Review.ExcludeWordPackage"), ','));
                        postProcessCleanXml.Save(tempDir + "/edit_final_docoutput.xml");
                        fileStore = new FileStream(tempDir + "/edit_final_docoutput.xml", FileMode.Open);
                    }
                }
                else
                {
                    // Older path: the conversion reads the marked-up flat XML directly, and the
                    // first returned file name is opened as the result.
                    if (!customSelection.DownloadXMLOnly)
                    {
                        conversionOptions.SetAttribute("removeHidden",
                            customSelection.CleanDocument.ToString(CultureInfo.InvariantCulture).ToLower());
                        conversionOptions.SetAttribute("saveAsDocx",
                            (document.FormatName == "MSWordDocx").ToString(CultureInfo.InvariantCulture).ToLower());
                        conversionOptions.SetAttribute("saveAsRtf",
                            (document.FormatName == "MSWordRtf").ToString(CultureInfo.InvariantCulture).ToLower());
                        conversionOptions.SetAttribute("saveAsDocm",
                            (document.FormatName == "MSWordDocm").ToString(CultureInfo.InvariantCulture).ToLower());
                        conversionOptions.SetAttribute("saveAsDotm",
                            (document.FormatName == "MSWordDotm").ToString(CultureInfo.InvariantCulture).ToLower());
                        conversionOptions.SetAttribute("saveAsDot",
                            (document.FormatName == "MSWordDot").ToString(CultureInfo.InvariantCulture).ToLower());
                        conversionOptions.SetAttribute("saveAsDotx",
                            (document.FormatName == "MSWordDotx").ToString(CultureInfo.InvariantCulture).ToLower());

                        // Debug
                        log.Debug("about to run file conversion");
                        FileParameter[] outFiles =
                            _bsMgr.FileConversionManager.PerformFileConversion(fileLogger, "MSWord.Reconcile", tempDir,
                                new[]
                                {
                                    new FileParameter(null, "edit_final_docoutput.xml")
                                }, conversionOptions);

                        log.Debug("file conversion completed");
                        fileStore = new FileStream(tempDir + "/" + outFiles[0].FileName, FileMode.Open);
                    }
                    else
                    {
                        // With XML only on the older path, the AddMarkup output is returned
                        // without further processing.
                        fileStore = new FileStream(tempDir + "/edit_final_docoutput.xml", FileMode.Open);
                    }
                }

                // Copies the chosen result into the caller's stream. inputStream, still open since
                // AddMarkup, is closed here as well.
                Utils.CopyStream(fileStore, outputStream);
                inputStream.Close();
                inputStream = null;
                fileStore.Close();
                fileStore = null;

                fileLogger.Log("Time Stop Processing:" + DateTime.Now);
                // The temp directory is deleted only when the whole run succeeds.
                Utils.DeleteDirectorySilent(tempDir);
            }
            catch (Exception ex)
            {
                // On failure the temp directory is kept and the log is saved with the exception,
                // then the original exception is rethrown unchanged.
                if (!string.IsNullOrEmpty(tempDir))
                {
                    fileLogger.Log("Temp Directory:" + tempDir);
                    fileLogger.Log("Exception:" + ex);
                    // keep the temp directory for investigation
                    fileLogger.SaveLog("download");
                }
                throw;
            }
            finally
            {
                // Closes whatever the body did not reach. Every stream it closed is already null
                // here.
                Utils.CloseStreamSilent(fileStore);
                Utils.CloseStreamSilent(inputStream);
                Utils.CloseStreamSilent(postProcessStream);
            }
        }
        #endregion
    }
}
