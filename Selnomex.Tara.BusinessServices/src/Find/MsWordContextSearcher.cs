/*
 * Runs context searches over Word documents. Paragraph text comes from the file store, and the
 * search parameters are filled from rendering and zone services. GenerateMap builds the section
 * map from the table-of-contents XML. It walks the XML depth first and records each paragraph id
 * in its section and in any header/footer, footnote/endnote or textbox that encloses it. Review
 * and edit zones are expanded into "paragraphId|role" and "paragraphId|status" strings, one per
 * paragraph in each zone's range. Table-of-contents paragraphs are found by scanning the stored
 * HTML line by line.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.BusinessServices.Rendering;
using Selnomex.Tara.BusinessServices.Zones;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Find.MSWord;

namespace Selnomex.Tara.BusinessServices.Find
{
    public class MsWordContextSearcher : ContextSearcher
    {
        private readonly IRenderManager _renderManager;
        private readonly IZoneManager _zoneManager;
        private readonly IFileStore _fileStore;

        /// <summary>
        /// Built with preserveTextStructure set to false, unlike the PDF searcher, which passes
        /// true.
        /// </summary>
        protected override ITextNormalizer TextNormalizer { get; } = new TextNormalizer(false);

        public MsWordContextSearcher(IReviewManager reviewManager, ICommentManager commentManager, ISettingsManager settingsManager, IRenderManager renderManager, IZoneManager zoneManager, IFileStore fileStore)
            : base(reviewManager, commentManager, settingsManager)
        {
            _renderManager = renderManager;
            _zoneManager = zoneManager;
            _fileStore = fileStore;
        }

        protected override IParagraphTextReader GetParagraphTextReader(DocumentDTO documentDto)
        {
            return new MsWordParagraphTextReader(_fileStore, documentDto);
        }

        /// <summary>
        /// The XML must have a root element named "document", otherwise GenerateMap throws. Passing
        /// true makes every section carry its paragraphs and textboxes.
        /// </summary>
        protected override void PrepareSearchParamsForSections(LoginContext loginContext, int reviewId, DocumentDTO documentDto, SearchParams searchParams)
        {
            var xmlElement = _renderManager.GetTableOfContents(loginContext, documentDto.ObjectId, reviewId);
            searchParams.SectionDtos = GenerateMap(xmlElement, true);
        }

        /// <summary>
        /// Lists the current subject's edit roles in this review and document, excluding completed
        /// edits. Each paragraph in each zone's range becomes "id|role". A range for which
        /// GetExistingRange returns null adds nothing, and a paragraph covered by two zones appears
        /// once for each zone.
        /// </summary>
        protected override void PrepareSearchParamsForReviewZone(int reviewId, SearchParams searchParams)
        {
            var listExtendedEditRoleDto = new ListExtendedEditRoleDTO
            {
                ReviewId = reviewId,
                DocumentId = searchParams.DocumentDto.ObjectId,
                IncludeSubjectDto = false,
                NotIncludeCompletedEdit = true,
                SubjectId = searchParams.LoginContext.SubjectId,
            };

            searchParams.ReviewZoneDtos = _zoneManager.ListExtendedEditRoles(null, listExtendedEditRoleDto).ToArray();

            var paragraphIds = new List<string>();
            foreach (var extendedEditRoleDto in searchParams.ReviewZoneDtos)
            {
                var paragraphRange = _renderManager.GetExistingRange(searchParams.LoginContext, searchParams.DocumentDto.ObjectId, extendedEditRoleDto.StartParagraphId, extendedEditRoleDto.EndParagraphId);
                if (paragraphRange != null)
                {
                    foreach (var paragraphId in paragraphRange)
                    {
                        paragraphIds.Add(paragraphId + "|" + extendedEditRoleDto.ReviewZoneRole);
                    }
                }
            }

            searchParams.ReviewZoneParagraphIds = paragraphIds.ToArray();
        }

        /// <summary>
        /// Works like the review-zone preparation, but for edit zones with IsEditInWordEnabled set,
        /// and the filter sets no SubjectId. Each paragraph becomes "id|EditInWordStatus".
        /// </summary>
        protected override void PrepareSearchParamsForEditZone(SearchParams searchParams)
        {
            var listEditDto = new ListEditDTO
            {
                ReviewId = searchParams.ReviewId,
                DocumentId = searchParams.DocumentDto.ObjectId,
                IncludeSubjectDto = false,
                IsEditInWordEnabled = true,
                NotIncludeCompletedEdit = true
            };

            searchParams.EditZoneDtos = _zoneManager.ListZones(null, listEditDto).ToArray();

            var paragraphIds = new List<string>();
            foreach (var editDto in searchParams.EditZoneDtos)
            {
                var paragraphRange = _renderManager.GetExistingRange(searchParams.LoginContext, searchParams.DocumentDto.ObjectId, editDto.StartParagraphId, editDto.EndParagraphId);
                if (paragraphRange != null)
                {
                    foreach (var paragraphId in paragraphRange)
                    {
                        paragraphIds.Add(paragraphId + "|" + editDto.EditInWordStatus);
                    }
                }
            }

            searchParams.EditZoneParagraphIds = paragraphIds.ToArray();
        }

        protected override void PrepareSearchParamsForToc(SearchParams searchParams)
        {
            searchParams.TocParagraphIds = GetListOfParagraphIdWithToc(searchParams);
        }

        /// <summary>
        /// Scans the HTML rendition (kind "html", "1", at the document's modification count). A
        /// line that opens a paragraph sets the pending id. The id is recorded only if the very
        /// next line links to a "#_Toc" anchor, because any other line clears the flag. For
        /// example, a line `&lt;tara:paraContent paragraphId="0042"&gt;` followed by a line
        /// containing `href="#_Toc12"` records "0042".
        /// </summary>
        private string[] GetListOfParagraphIdWithToc(SearchParams searchParams)
        {
            var listOfParagraphIdWithToc = new List<string>();

            using (var stream = _fileStore.GetFile(searchParams.DocumentDto.ObjectId, "html", "1", searchParams.DocumentDto.ModificationCount))
            using (var streamReader = new StreamReader(stream))
            {
                var containsTocOnParagraphContent = false;
                var paragraphContent = string.Empty;
                while (!streamReader.EndOfStream)
                {
                    var line = streamReader.ReadLine();
                    // The line needs both the tag name and the attribute. The id is what remains
                    // after removing the exact tag prefix and the closing `">`.
                    if (line?.Contains("<tara:paraContent") == true && line.Contains(" paragraphId=\""))
                    {
                        paragraphContent = line.Replace("<tara:paraContent paragraphId=\"", string.Empty);
                        paragraphContent = paragraphContent.Replace("\">", string.Empty);
                        containsTocOnParagraphContent = true;
                    }
                    else if (line != null && containsTocOnParagraphContent && line.Contains("href=\"#_Toc"))
                    {
                        // if last paragraph has toc
                        listOfParagraphIdWithToc.Add(paragraphContent);
                        // Clearing the flag here means each paragraph line is recorded at most
                        // once, even if more TOC links follow.
                        containsTocOnParagraphContent = false;
                    }
                    else
                    {
                        containsTocOnParagraphContent = false;
                    }
                }
            }
            return listOfParagraphIdWithToc.ToArray();
        }

        /// <summary>
        /// Top-level "section" elements close the section being built. Other top-level elements are
        /// mapped into that pending section before its "section" element arrives. TOC entries are
        /// assigned before the section node is walked, so headings found inside one section node go
        /// to the next section. Footnotes/endnotes are collected only from non-section elements.
        /// Paragraph and textbox lists gather from both kinds of element and are emptied as each
        /// section is closed.
        /// </summary>
        private static SectionDTO[] GenerateMap(XmlElement el, bool includeAllParagraphs)
        {
            var documentDtoInMap = new WordDocDTO();
            if (!el.Name.Equals("document")) // unexpected structure will be thrown an exception
            {
                throw new TaraException(el.Name);
            }
            documentDtoInMap.EvenHFDifferent = bool.Parse(el.Attributes["evenHFDifferent"].Value);

            var listOfSectionDtos = new List<SectionDTO>();

            var listOfTocEntryDtos = new List<TocEntryDTO>();
            var listOfFootnoteEndnoteDtos = new List<FootnoteEndnoteDTO>();
            var listOfTextboxDtos = includeAllParagraphs ? new List<TextBoxDTO>() : null;
            var listOfParagraphDtos = includeAllParagraphs ? new List<ParagraphDTO>() : null;
            var sectionDto = new SectionDTO
            {
                MinParagraphId = int.MaxValue.ToString() // set the reflect the unassigned value, if the value is not update it might be that this section is empty
            };
            List<HeaderFooterDTO> lstHeaderDto;

            // Only element children are visited; text and comment nodes at the top level are
            // ignored.
            var childNodes = el.ChildNodes.Cast<XmlNode>().Where(n2 => n2.NodeType == XmlNodeType.Element);
            foreach (var node in childNodes)
            {
                if (node.Name.Equals("section"))
                {
                    if (node.Attributes != null)
                    {
                        // The section id and first-page header/footer flag are read only when the
                        // node has attributes.
                        sectionDto.SectionId = node.Attributes["sectionId"].Value;
                        sectionDto.FirstHFDifferent = bool.Parse(node.Attributes["firstHFDifferent"].Value);
                    }
                    sectionDto.TocEntries = listOfTocEntryDtos.ToArray();
                    listOfTocEntryDtos.Clear();

                    lstHeaderDto = new List<HeaderFooterDTO>();
                    // "0" is the paragraph id that content keeps until a paragraph element assigns
                    // a real one below it.
                    var paragraphId = "0";
                    GenerateMapForNodeRecursively(node, paragraphId, sectionDto, null, lstHeaderDto, null, null, null, listOfTextboxDtos, listOfParagraphDtos, listOfTocEntryDtos);
                    sectionDto.HeaderFooters = lstHeaderDto.ToArray();
                    sectionDto.FootnoteEndnotes = listOfFootnoteEndnoteDtos.ToArray();
                    listOfFootnoteEndnoteDtos.Clear();

                    if (listOfParagraphDtos != null)
                    {
                        sectionDto.Paragraphs = listOfParagraphDtos.ToArray();
                        listOfParagraphDtos.Clear();
                        sectionDto.TextBoxes = listOfTextboxDtos.ToArray();
                        listOfTextboxDtos.Clear();
                    }

                    listOfSectionDtos.Add(sectionDto);
                    sectionDto = new SectionDTO
                    {
                        MinParagraphId = int.MaxValue.ToString() // set the reflect the unassigned value, if the value is not update it might be that this section is empty
                    };
                }
                else
                {
                    var paragraphId = "0";
                    // Outside a section element the header list is null and the footnote/endnote
                    // list is passed, so notes found here are attached to the next section when it
                    // closes.
                    GenerateMapForNodeRecursively(node, paragraphId, sectionDto, null, null, null, listOfFootnoteEndnoteDtos, null, listOfTextboxDtos, listOfParagraphDtos, listOfTocEntryDtos);
                }
            }

            return listOfSectionDtos.ToArray();
        }

        /// <summary>
        /// paragraphId, headerFooterDto, feDto and textboxDto are passed by value. A value set at a
        /// node therefore reaches only that node's descendants; siblings and later nodes keep the
        /// caller's values. Each paragraph is recorded in the section, in whichever enclosing
        /// containers are non-null, and in paragraphList.
        /// </summary>
        private static void GenerateMapForNodeRecursively(XmlNode node, string paragraphId, SectionDTO sectionDto, HeaderFooterDTO headerFooterDto, ICollection<HeaderFooterDTO> headerList,
            FootnoteEndnoteDTO feDto, ICollection<FootnoteEndnoteDTO> feList, TextBoxDTO textboxDto, ICollection<TextBoxDTO> textboxList, ICollection<ParagraphDTO> paragraphList, ICollection<TocEntryDTO> tocList)
        {
            // Search for paragraph
            if (node.Name.Equals("paragraph"))
            {
                if (node.Attributes != null)
                {
                    var givenParagraphId = node.Attributes["paragraphId"].Value;

                    if (givenParagraphId.Length == 0)
                    {
                        // skip the paragraph without id
                    }
                    else
                    {
                        // With an empty id attribute the paragraph keeps the inherited id and is
                        // recorded under its ancestor's id, "0" at the top.
                        paragraphId = givenParagraphId;
                    }
                }
                AddParagraph(paragraphId, sectionDto);
                AddParagraph(paragraphId, headerFooterDto);
                AddParagraph(paragraphId, feDto);
                AddParagraph(paragraphId, textboxDto);
                AddParagraph(paragraphId, paragraphList, node);
            }

            // Search for special nodes
            switch (node.Name)
            {
                case "heading":
                    // Headings become TOC entries in the shared list; GenerateMap decides which
                    // section receives them.
                    AddTocEntry(node, tocList);
                    break;
                case "headerFooter":
                    // The new header/footer becomes the container for this node's descendants
                    // only.
                    headerFooterDto = AddHeaderFooter(node, headerList);
                    break;
                case "footnoteEndnote":
                    // The note takes the id of the paragraph it sits in, which is the inherited
                    // paragraphId at this point.
                    feDto = AddFootnoteEndnote(node, paragraphId, feList);
                    break;
                case "picture": // textboxes are located inside "pictures"
                    // The textbox is anchored to the enclosing paragraph id. It is null when
                    // textboxes are not tracked.
                    textboxDto = AddTextbox(paragraphId, textboxList);
                    break;
            }

            // DEPTH-FIRST recursion
            foreach (var child in node.ChildNodes.Cast<XmlNode>().Where(child => node.NodeType == XmlNodeType.Element))
            {
                // Children receive the possibly updated paragraph id and containers, so nesting
                // decides which container each paragraph lands in.
                GenerateMapForNodeRecursively(child, paragraphId, sectionDto, headerFooterDto, headerList, feDto, feList, textboxDto, textboxList, paragraphList, tocList);
            }
        }

        #region Paragraph methods

        /// <summary>
        /// Widens the section's min/max id range with SharedUtils.Min/Max, starting from the
        /// int.MaxValue sentinel, and appends the id.
        /// </summary>
        private static void AddParagraph(string paragraphId, SectionDTO sectionDto)
        {
            sectionDto.MinParagraphId = SharedUtils.Min(sectionDto.MinParagraphId, paragraphId);
            sectionDto.MaxParagraphId = SharedUtils.Max(sectionDto.MaxParagraphId, paragraphId);
            sectionDto.ParagraphsId.Add(paragraphId);
        }
        /// <summary>
        /// The container overloads do nothing on null, so every paragraph can be offered to all of
        /// them whether or not it is inside one.
        /// </summary>
        private static void AddParagraph(string paragraphId, HeaderFooterDTO headerFooterDto)
        {
            if (headerFooterDto != null)
            {
                headerFooterDto.MinParagraphId = SharedUtils.Min(headerFooterDto.MinParagraphId, paragraphId);
                headerFooterDto.MaxParagraphId = SharedUtils.Max(headerFooterDto.MaxParagraphId, paragraphId);
                headerFooterDto.ParagraphsId.Add(paragraphId);
            }
        }
        private static void AddParagraph(string paragraphId, FootnoteEndnoteDTO feDto)
        {
            if (feDto != null)
            {
                feDto.MinParagraphId = SharedUtils.Min(feDto.MinParagraphId, paragraphId);
                feDto.MaxParagraphId = SharedUtils.Max(feDto.MaxParagraphId, paragraphId);
                feDto.ParagraphsId.Add(paragraphId);
            }
        }
        private static void AddParagraph(string paragraphId, TextBoxDTO textboxDto)
        {
            if (textboxDto != null)
            {
                textboxDto.MinParagraphId = SharedUtils.Min(textboxDto.MinParagraphId, paragraphId);
                textboxDto.MaxParagraphId = SharedUtils.Max(textboxDto.MaxParagraphId, paragraphId);
                textboxDto.ParagraphsId.Add(paragraphId);
            }
        }
        /// <summary>
        /// containsObjects is parsed with allowNull false, so a paragraph without that attribute
        /// throws. The other flags default to false when missing, and all are false when the node
        /// has no attributes at all.
        /// </summary>
        private static void AddParagraph(string paragraphId, ICollection<ParagraphDTO> paragraphList, XmlNode node)
        {
            if (paragraphList != null)
            {
                var paragraphDto = new ParagraphDTO
                {
                    ParagraphId = paragraphId,
                    ContainsObjects = node.Attributes != null && ParseBooleanAttributeValue(node.Attributes["containsObjects"], false),
                    ContainsFEObjects = node.Attributes != null && ParseBooleanAttributeValue(node.Attributes["containsFEObjects"]),
                    ContainsPictObjects = node.Attributes != null && ParseBooleanAttributeValue(node.Attributes["containsPictObjects"]),
                    containsDrawingObjects = node.Attributes != null && ParseBooleanAttributeValue(node.Attributes["containsDrawingObjects"]),
                    IsPlainTextControl = node.Attributes != null && ParseBooleanAttributeValue(node.Attributes["isPlainTextControl"])
                };

                paragraphList.Add(paragraphDto);
            }
        }

        #endregion Paragraph methods
        
        #region Attribute methods

        /// <summary>
        /// A missing attribute gives false only when allowNull is true. A present value goes
        /// through bool.Parse, which accepts "true" or "false" in any case and throws
        /// FormatException on anything else.
        /// </summary>
        private static bool ParseBooleanAttributeValue(XmlNode attribute, bool allowNull = true)
        {
            if (allowNull)
            {
                return attribute != null && bool.Parse(attribute.Value);
            }
            
            return bool.Parse(attribute.Value);
        }

        #endregion // attributes

        #region Private methods

        /// <summary>
        /// Heading text is the inner text of the node's first grandchild. The entry is dropped when
        /// both the number and the text are empty, and nothing is added when the node has no
        /// attributes.
        /// </summary>
        private static void AddTocEntry(XmlNode node, ICollection<TocEntryDTO> tocList)
        {
            if (node.Attributes != null)
            {
                var entryDto = new TocEntryDTO
                {
                    HeadingNumber = node.Attributes["headingNumber"].Value,
                    HeadingText = node.FirstChild.FirstChild.InnerText,
                    ParagraphId = node.Attributes["paragraphId"].Value,
                    TocLevel = int.Parse(node.Attributes["headingLevel"].Value)
                };

                if (entryDto.HeadingNumber.Length > 0 || entryDto.HeadingText.Length > 0)
                {
                    tocList.Add(entryDto);
                }
            }
        }

        /// <summary>
        /// Starts with the int.MaxValue sentinel, joins the list and is returned as the context for
        /// descendants. Without attributes it returns null, and descendants then get no
        /// header/footer context.
        /// </summary>
        private static HeaderFooterDTO AddHeaderFooter(XmlNode node, ICollection<HeaderFooterDTO> headerList)
        {
            if (node.Attributes != null)
            {
                var headerFooter = new HeaderFooterDTO
                {
                    MinParagraphId = int.MaxValue.ToString(), // set the reflect the unassigned value, if the value is not update it might be that this Header/Footer is empty,
                    HFPosition = WordUtils.ParseHFPosition(node.Attributes["hfPosition"].Value),
                    HFType = WordUtils.ParseHFType(node.Attributes["hfType"].Value)
                };
                headerList.Add(headerFooter);
                return headerFooter;
            }
            return null;
        }

        /// <summary>
        /// The note is listed immediately, so it is kept even if no paragraph below it updates its
        /// range.
        /// </summary>
        private static FootnoteEndnoteDTO AddFootnoteEndnote(XmlNode node, string paragraphId, ICollection<FootnoteEndnoteDTO> feList)
        {
            if (node.Attributes != null)
            {
                var footnoteEndnote = new FootnoteEndnoteDTO
                {
                    FEType = WordUtils.ParseFEType(node.Attributes["feType"].Value),
                    MinParagraphId = int.MaxValue.ToString(),// set the reflect the unassigned value, if the value is not update it might be that this Footnote/Endnote is empty
                    ParagraphId = paragraphId
                };
                feList.Add(footnoteEndnote);
                return footnoteEndnote;
            }
            return null;
        }

        /// <summary>
        /// A null list means textboxes are not being tracked. Returning null then keeps descendants
        /// from being recorded into any textbox.
        /// </summary>
        private static TextBoxDTO AddTextbox(string paragraphId, ICollection<TextBoxDTO> textboxList)
        {
            if (textboxList == null)
            {
                return null;
            }

            var textbox = new TextBoxDTO
            {
                MinParagraphId = int.MaxValue.ToString(), // set the reflect the unassigned value, if the value is not update it might be that this Textbox is empty
                ParagraphId = paragraphId
            };
            textboxList.Add(textbox);

            return textbox;
        }
        #endregion Private methods
    }

}
