/*
 * Builds lookups over a Word document's structure from a "document" XML element. ReadSections
 * walks the top-level children and ReadNode descends depth first, writing paragraph ids into
 * sections, headers and footers, notes and text boxes, and into ParagraphDTO records when all
 * paragraphs are included. Index then turns the sections into dictionaries keyed by paragraph id,
 * plus a document-order id sequence, and every lookup reads those. The change methods build a
 * partial copy through the private constructor, index it, edit only the copied lists, and index it
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.Shared.FileFormats.MSWord
{
    /// <summary>
    /// The map of a Word document, read from its table of contents XML ("document" with
    /// "section", "paragraph", "heading", "headerFooter", "footnoteEndnote" and "picture"
    /// elements). A section closes on its "section" element, so everything met before it belongs
    /// to it. AddParagraph and DeleteParagraph never change the map they are called on; they give
    /// back a changed copy, which is what the document cache stores.
    /// </summary>
    public class WordDocumentMap : DocumentMap
    {
        /// <summary>
        /// Pairs a header or footer with its section, so FindHF returns both from a single
        /// dictionary hit.
        /// </summary>
        public class HFResults
        {
            public SectionDTO SectionDTO;
            public HeaderFooterDTO HeaderFooterDTO;
        }

        private readonly bool _includeAllParagraphs;
        /// <summary>
        /// Each of these indexes is rebuilt from scratch by Index, and none can be used before
        /// Index has run.
        /// </summary>
        private Dictionary<string, SectionDTO> _sectionByParagraphId;
        private Dictionary<string, ParagraphDTO> _paragraphById;
        private Dictionary<string, HFResults> _hfByParagraphId;
        private Dictionary<string, FootnoteEndnoteDTO> _feByParagraphId;
        private Dictionary<string, TextBoxDTO> _textBoxByParagraphId;
        /// <summary>
        /// Holds each id once, in order of first appearance: section by section, then in
        /// ParagraphsId order within a section.
        /// </summary>
        private List<string> _paragraphSequence;

        public WordDocDTO WordDocDTO { get; private set; }

        /// <summary>
        /// A missing evenHFDifferent attribute makes the indexer return null, so reading .Value
        /// throws. A value bool.Parse cannot read throws FormatException.
        /// </summary>
        public WordDocumentMap(XmlElement el, bool includeAllParagraphs)
        {
            if (!el.Name.Equals("document")) // unexpected structure will be thrown an exception
            {
                throw new TaraException(el.Name);
            }

            _includeAllParagraphs = includeAllParagraphs;
            WordDocDTO = new WordDocDTO
            {
                EvenHFDifferent = bool.Parse(el.Attributes["evenHFDifferent"].Value),
                Sections = ReadSections(el, includeAllParagraphs)
            };
            // Runs only after WordDocDTO is assigned, because Index reads its Sections.
            Index();
        }

        /// <summary>
        /// Leaves every index null, so a caller must run Index on the copy before any lookup. Only
        /// ParagraphsId and Paragraphs get new containers (see CopySection). The other section
        /// arrays and the ParagraphDTO objects stay shared with the source.
        /// </summary>
        private WordDocumentMap(WordDocumentMap source)
        {
            _includeAllParagraphs = source._includeAllParagraphs;
            WordDocDTO = new WordDocDTO
            {
                EvenHFDifferent = source.WordDocDTO.EvenHFDifferent,
                Sections = source.WordDocDTO.Sections.Select(CopySection).ToArray()
            };
        }

        #region DocumentMap

        /// <summary>
        /// Header and footer paragraphs give HFPosition followed by HFType; any other paragraph
        /// gives null.
        /// </summary>
        public string GetDocumentPart(string paragraphId)
        {
            var hf = FindHF(paragraphId);
            return hf == null ? null : hf.HeaderFooterDTO.HFPosition + hf.HeaderFooterDTO.HFType;
        }

        public string GetSectionId(string paragraphId)
        {
            SectionDTO section;
            // When an id appears in several sections, this returns the first section in document
            // order, because Index keeps only the first.
            return paragraphId != null && _sectionByParagraphId.TryGetValue(paragraphId, out section) ? section.SectionId : null;
        }

        public bool ParagraphIdIsValid(string paragraphId)
        {
            // Checks section membership only, so it works whether or not the map was read with all
            // paragraphs, unlike FindParagraph.
            return paragraphId != null && _sectionByParagraphId.ContainsKey(paragraphId);
        }

        public string FirstSectionId
        {
            // Null when the XML had no "section" element.
            get { return WordDocDTO.Sections.Length > 0 ? WordDocDTO.Sections[0].SectionId : null; }
        }

        public string[] ListSectionIds()
        {
            return WordDocDTO.Sections.Select(s => s.SectionId).ToArray();
        }

        #endregion

        #region Lookups

        /// <summary>
        /// Null when the paragraph is not in the map, or when the map was read without all
        /// paragraphs.
        /// </summary>
        public ParagraphDTO FindParagraph(string paragraphId)
        {
            ParagraphDTO paragraph;
            return paragraphId != null && _paragraphById.TryGetValue(paragraphId, out paragraph) ? paragraph : null;
        }

        public FootnoteEndnoteDTO FindFE(string paragraphId)
        {
            FootnoteEndnoteDTO fe;
            return paragraphId != null && _feByParagraphId.TryGetValue(paragraphId, out fe) ? fe : null;
        }

        public HFResults FindHF(string paragraphId)
        {
            HFResults hf;
            return paragraphId != null && _hfByParagraphId.TryGetValue(paragraphId, out hf) ? hf : null;
        }

        public TextBoxDTO FindTextBox(string paragraphId)
        {
            TextBoxDTO textBox;
            return paragraphId != null && _textBoxByParagraphId.TryGetValue(paragraphId, out textBox) ? textBox : null;
        }

        /// <summary>
        /// The paragraph ids from startParagraphId to endParagraphId, both included, in document
        /// order. Empty when either id is not in the map or the end comes before the start.
        /// </summary>
        public IEnumerable<string> GetParagraphInRange(string startParagraphId, string endParagraphId)
        {
            // IndexOf scans the sequence linearly. When the end id is unknown, end is -1, which is
            // less than any valid start, so the check below covers that case too.
            var start = startParagraphId == null ? -1 : _paragraphSequence.IndexOf(startParagraphId);
            var end = endParagraphId == null ? -1 : _paragraphSequence.IndexOf(endParagraphId);
            if (start < 0 || end < start)
            {
                return Enumerable.Empty<string>();
            }

            // With the sequence [a, b, c, d] and the range b to d: start is 1, end is 3, and
            // GetRange(1, 3) gives b, c, d. GetRange returns a new list, so callers cannot change
            // the sequence through it.
            return _paragraphSequence.GetRange(start, end - start + 1);
        }

        #endregion

        #region Changes

        /// <summary>
        /// Adds a new paragraph next to its parent, before it when position is negative and after
        /// it when positive, following the same walk as WordDocumentStructure.AddParagraph: from
        /// parent index + position back toward the parent, stopping at the parent or at another
        /// paragraph added to the same parent. An id already in the map, or an unknown parent,
        /// leaves the copy unchanged.
        /// </summary>
        public WordDocumentMap AddParagraph(string paragraphId, string parentParagraphId, int position)
        {
            if (position == 0)
            {
                throw new ArgumentException("Value cannot be 0", "position");
            }

            // The copy has no indexes yet, so Index must run before the validity checks below can
            // use it.
            var copy = new WordDocumentMap(this);
            copy.Index();
            if (copy.ParagraphIdIsValid(paragraphId) || !copy.ParagraphIdIsValid(parentParagraphId))
            {
                return copy;
            }

            var sequence = copy._paragraphSequence;
            // Example with the sequence [p1, p2, n1, p3], where n1 was added earlier with parent
            // p2. Adding n2 under p2 at position 2: currentIndex is 1 and newIndex is 3. The loop
            // steps back to 2, where anchor n1 has parent p2, so n2 goes after n1. At position 1
            // the single step lands on p2 itself, so the new paragraph goes straight after its
            // parent.
            var currentIndex = sequence.IndexOf(parentParagraphId);
            var newIndex = currentIndex + position;
            string anchor;
            bool before;
            // A position past the end clamps to the last paragraph of the document. For example,
            // position 10 with 4 ids puts the new id after the last one.
            if (newIndex >= sequence.Count)
            {
                anchor = sequence[sequence.Count - 1];
                before = false;
            }
            else if (newIndex < 0)
            {
                anchor = sequence[0];
                before = true;
            }
            else
            {
                // The do-while always takes at least one step toward the parent and reaches it at
                // the latest, so the loop ends. ParentOf returns null without ParagraphDTO
                // records, and then the walk always stops at the parent.
                before = position < 0;
                do
                {
                    newIndex += before ? 1 : -1;
                    anchor = sequence[newIndex];
                }
                while (anchor != parentParagraphId && copy.ParentOf(anchor) != parentParagraphId);
            }

            // The new id joins the anchor's section. At the clamped ends that is the first or last
            // section, which may differ from the parent's section.
            var section = copy._sectionByParagraphId[anchor];
            // Index maps each id to the first section whose ParagraphsId holds it, so the anchor
            // is found in this list.
            var anchorIndex = section.ParagraphsId.IndexOf(anchor);
            section.ParagraphsId.Insert(before ? anchorIndex : anchorIndex + 1, paragraphId);
            // Widens the section bounds so they also cover the new id.
            section.MinParagraphId = SharedUtils.Min(section.MinParagraphId, paragraphId);
            section.MaxParagraphId = SharedUtils.Max(section.MaxParagraphId, paragraphId);
            // Paragraphs exists only when the map was read with all paragraphs. The new record is
            // appended at the end of the array, not in document order. Its ParentParagraphId is
            // what ParentOf reads when a later addition walks back to this paragraph.
            if (section.Paragraphs != null)
            {
                var paragraphs = section.Paragraphs.ToList();
                paragraphs.Add(new ParagraphDTO
                {
                    ParagraphId = paragraphId,
                    ParentParagraphId = parentParagraphId,
                    Position = position,
                    IsNewParagraph = true
                });
                section.Paragraphs = paragraphs.ToArray();
            }

            // Reindexing makes the copy's lookups and sequence include the new id.
            copy.Index();
            return copy;
        }

        /// <summary>
        /// Removes the paragraph from its section; an unknown id leaves the copy unchanged.
        /// </summary>
        public WordDocumentMap DeleteParagraph(string paragraphId)
        {
            var copy = new WordDocumentMap(this);
            copy.Index();
            SectionDTO section;
            if (paragraphId != null && copy._sectionByParagraphId.TryGetValue(paragraphId, out section))
            {
                // ArrayList.Remove drops only the first match. An id can repeat because an id-less
                // paragraph takes its parent's id in ReadNode, so the loop removes every copy.
                while (section.ParagraphsId.Contains(paragraphId))
                {
                    // Only this section's lists change. Header, note and text box lists are shared
                    // with the source and still hold the id, so FindHF, FindFE and FindTextBox on
                    // the copy can still return a result for it.
                    section.ParagraphsId.Remove(paragraphId);
                }
                if (section.Paragraphs != null)
                {
                    section.Paragraphs = section.Paragraphs.Where(p => p.ParagraphId != paragraphId).ToArray();
                }
                // Reindexing happens only when something was removed; otherwise the copy is
                // already indexed from the earlier call.
                copy.Index();
            }

            return copy;
        }

        private string ParentOf(string paragraphId)
        {
            // Without ParagraphDTO records, that is without all paragraphs, this always gives
            // null.
            var paragraph = FindParagraph(paragraphId);
            return paragraph == null ? null : paragraph.ParentParagraphId;
        }

        #endregion

        #region Reading the map

        /// <summary>
        /// Example children: [heading h1, paragraph, section S1, paragraph, section S2]. S1 gets h1
        /// and the first paragraph, and S2 gets the second paragraph. Elements after the last
        /// "section" fill a section that is never added to the result.
        /// </summary>
        private static SectionDTO[] ReadSections(XmlElement el, bool includeAllParagraphs)
        {
            var sections = new List<SectionDTO>();
            var tocEntries = new List<TocEntryDTO>();
            var footnoteEndnotes = new List<FootnoteEndnoteDTO>();
            // Null lists switch off text box and ParagraphDTO collection in ReadNode.
            var textBoxes = includeAllParagraphs ? new List<TextBoxDTO>() : null;
            var paragraphs = includeAllParagraphs ? new List<ParagraphDTO>() : null;
            // Filled by the sibling elements that come before its closing "section" element.
            var section = NewSection();

            foreach (var node in el.ChildNodes.Cast<XmlNode>().Where(n => n.NodeType == XmlNodeType.Element))
            {
                if (node.Name.Equals("section"))
                {
                    if (node.Attributes != null)
                    {
                        section.SectionId = node.Attributes["sectionId"].Value;
                        section.FirstHFDifferent = bool.Parse(node.Attributes["firstHFDifferent"].Value);
                    }
                    // Headings met so far belong to this section; those inside the section
                    // element go on to the next one.
                    section.TocEntries = tocEntries.ToArray();
                    tocEntries.Clear();

                    // Headers and footers are collected only inside the "section" element, and
                    // notes only among the siblings before it. Elsewhere the matching list is
                    // null, so each of those elements is expected only in its own place.
                    var headerFooters = new List<HeaderFooterDTO>();
                    // Starting with "0" means a paragraph with an empty id and no enclosing
                    // paragraph is recorded as "0".
                    ReadNode(node, "0", section, null, headerFooters, null, null, null, textBoxes, paragraphs, tocEntries);
                    section.HeaderFooters = headerFooters.ToArray();
                    // These are the notes met among the siblings before this "section" element.
                    section.FootnoteEndnotes = footnoteEndnotes.ToArray();
                    footnoteEndnotes.Clear();
                    if (paragraphs != null)
                    {
                        // Copying to arrays and then clearing lets the same lists serve the next
                        // section.
                        section.Paragraphs = paragraphs.ToArray();
                        paragraphs.Clear();
                        section.TextBoxes = textBoxes.ToArray();
                        textBoxes.Clear();
                    }

                    sections.Add(section);
                    section = NewSection();
                }
                else
                {
                    ReadNode(node, "0", section, null, null, null, footnoteEndnotes, null, textBoxes, paragraphs, tocEntries);
                }
            }

            return sections.ToArray();
        }

        /// <summary>
        /// Depth first. The enclosing header, footnote or text box travels down by value, so it
        /// applies to its own subtree only; a paragraph without an id takes its parent's id.
        /// </summary>
        private static void ReadNode(XmlNode node, string paragraphId, SectionDTO section, HeaderFooterDTO headerFooter, ICollection<HeaderFooterDTO> headerFooters,
            FootnoteEndnoteDTO footnoteEndnote, ICollection<FootnoteEndnoteDTO> footnoteEndnotes, TextBoxDTO textBox, ICollection<TextBoxDTO> textBoxes,
            ICollection<ParagraphDTO> paragraphs, ICollection<TocEntryDTO> tocEntries)
        {
            switch (node.Name)
            {
                case "paragraph":
                    // An empty id keeps the inherited one, so nested content is filed under its
                    // enclosing paragraph and the same id can be added more than once.
                    var givenParagraphId = node.Attributes["paragraphId"].Value;
                    if (givenParagraphId.Length > 0)
                    {
                        paragraphId = givenParagraphId;
                    }
                    // Every paragraph goes into its section, and also into each enclosing header,
                    // note or text box.
                    AddParagraphId(paragraphId, section.ParagraphsId, ref section.MinParagraphId, ref section.MaxParagraphId);
                    if (headerFooter != null)
                        AddParagraphId(paragraphId, headerFooter.ParagraphsId, ref headerFooter.MinParagraphId, ref headerFooter.MaxParagraphId);
                    if (footnoteEndnote != null)
                        AddParagraphId(paragraphId, footnoteEndnote.ParagraphsId, ref footnoteEndnote.MinParagraphId, ref footnoteEndnote.MaxParagraphId);
                    if (textBox != null)
                        AddParagraphId(paragraphId, textBox.ParagraphsId, ref textBox.MinParagraphId, ref textBox.MaxParagraphId);
                    if (paragraphs != null)
                    {
                        paragraphs.Add(new ParagraphDTO
                        {
                            ParagraphId = paragraphId,
                            ContainsObjects = bool.Parse(node.Attributes["containsObjects"].Value),
                            ContainsFEObjects = ReadBool(node, "containsFEObjects"),
                            ContainsPictObjects = ReadBool(node, "containsPictObjects"),
                            containsDrawingObjects = ReadBool(node, "containsDrawingObjects"),
                            IsPlainTextControl = ReadBool(node, "isPlainTextControl")
                        });
                    }
                    break;
                case "heading":
                    var entry = new TocEntryDTO
                    {
                        HeadingNumber = node.Attributes["headingNumber"].Value,
                        HeadingText = node.FirstChild.FirstChild.InnerText,
                        ParagraphId = node.Attributes["paragraphId"].Value,
                        TocLevel = int.Parse(node.Attributes["headingLevel"].Value)
                    };
                    // Headings whose number and text are both empty are dropped.
                    if (entry.HeadingNumber.Length > 0 || entry.HeadingText.Length > 0)
                    {
                        tocEntries.Add(entry);
                    }
                    break;
                case "headerFooter":
                    // Reassigning the parameter makes this header the enclosing one for this
                    // node's children only; sibling nodes still see the caller's value.
                    headerFooter = new HeaderFooterDTO
                    {
                        MinParagraphId = int.MaxValue.ToString(),
                        HFPosition = WordUtils.ParseHFPosition(node.Attributes["hfPosition"].Value),
                        HFType = WordUtils.ParseHFType(node.Attributes["hfType"].Value)
                    };
                    headerFooters.Add(headerFooter);
                    break;
                case "footnoteEndnote":
                    // ParagraphId records the enclosing paragraph, the one that holds the note
                    // reference.
                    footnoteEndnote = new FootnoteEndnoteDTO
                    {
                        FEType = WordUtils.ParseFEType(node.Attributes["feType"].Value),
                        MinParagraphId = int.MaxValue.ToString(),
                        ParagraphId = paragraphId
                    };
                    footnoteEndnotes.Add(footnoteEndnote);
                    break;
                case "picture": // text boxes are located inside pictures
                    if (textBoxes != null)
                    {
                        // ParagraphId is the body paragraph that holds the picture; int.MaxValue
                        // marks it as empty, as in NewSection.
                        textBox = new TextBoxDTO { MinParagraphId = int.MaxValue.ToString(), ParagraphId = paragraphId };
                        textBoxes.Add(textBox);
                    }
                    break;
            }

            // Children receive the possibly updated paragraphId and the containers opened at this
            // node.
            foreach (var child in node.ChildNodes.Cast<XmlNode>().Where(c => c.NodeType == XmlNodeType.Element))
            {
                ReadNode(child, paragraphId, section, headerFooter, headerFooters, footnoteEndnote, footnoteEndnotes, textBox, textBoxes, paragraphs, tocEntries);
            }
        }

        private static bool ReadBool(XmlNode node, string attributeName)
        {
            var attribute = node.Attributes[attributeName];
            // A missing attribute gives false. A present value that bool.Parse cannot read throws
            // FormatException.
            return attribute != null && bool.Parse(attribute.Value);
        }

        /// <summary>
        /// The ref parameters write the new bounds straight into the DTO's own fields.
        /// </summary>
        private static void AddParagraphId(string paragraphId, ArrayList paragraphIds, ref string minParagraphId, ref string maxParagraphId)
        {
            minParagraphId = SharedUtils.Min(minParagraphId, paragraphId);
            maxParagraphId = SharedUtils.Max(maxParagraphId, paragraphId);
            paragraphIds.Add(paragraphId);
        }

        private static SectionDTO NewSection()
        {
            // int.MaxValue marks a section that has not seen a paragraph yet.
            return new SectionDTO { MinParagraphId = int.MaxValue.ToString() };
        }

        /// <summary>
        /// A new ArrayList and a cloned array let AddParagraph and DeleteParagraph insert and
        /// remove without touching the source map. The ParagraphDTO objects and the other arrays
        /// stay shared.
        /// </summary>
        private static SectionDTO CopySection(SectionDTO s)
        {
            return new SectionDTO
            {
                SectionId = s.SectionId,
                FirstHFDifferent = s.FirstHFDifferent,
                MinParagraphId = s.MinParagraphId,
                MaxParagraphId = s.MaxParagraphId,
                ParagraphsId = new ArrayList(s.ParagraphsId),
                TocEntries = s.TocEntries,
                HeaderFooters = s.HeaderFooters,
                FootnoteEndnotes = s.FootnoteEndnotes,
                Paragraphs = s.Paragraphs == null ? null : (ParagraphDTO[])s.Paragraphs.Clone(),
                TextBoxes = s.TextBoxes
            };
        }

        /// <summary>
        /// Builds the lookups by paragraph id. The first section, header, note or text box that
        /// holds an id wins.
        /// </summary>
        private void Index()
        {
            // New dictionaries on every call mean ids removed since the last call disappear from
            // the lookups.
            _sectionByParagraphId = new Dictionary<string, SectionDTO>();
            _paragraphById = new Dictionary<string, ParagraphDTO>();
            _hfByParagraphId = new Dictionary<string, HFResults>();
            _feByParagraphId = new Dictionary<string, FootnoteEndnoteDTO>();
            _textBoxByParagraphId = new Dictionary<string, TextBoxDTO>();
            _paragraphSequence = new List<string>();

            foreach (var section in WordDocDTO.Sections)
            {
                foreach (string id in section.ParagraphsId)
                {
                    // Skipping ids already seen keeps the first section and gives each id a single
                    // place in the sequence, which GetParagraphInRange and the AddParagraph walk
                    // rely on.
                    if (!_sectionByParagraphId.ContainsKey(id))
                    {
                        _sectionByParagraphId[id] = section;
                        _paragraphSequence.Add(id);
                    }
                }
                // Paragraphs and TextBoxes are null when the map was read without all paragraphs.
                // HeaderFooters and FootnoteEndnotes are set on every section ReadSections adds.
                foreach (var paragraph in section.Paragraphs ?? new ParagraphDTO[0])
                {
                    if (!_paragraphById.ContainsKey(paragraph.ParagraphId))
                        _paragraphById[paragraph.ParagraphId] = paragraph;
                }
                foreach (var hf in section.HeaderFooters)
                {
                    foreach (string id in hf.ParagraphsId)
                    {
                        if (!_hfByParagraphId.ContainsKey(id))
                            _hfByParagraphId[id] = new HFResults { SectionDTO = section, HeaderFooterDTO = hf };
                    }
                }
                foreach (var fe in section.FootnoteEndnotes)
                {
                    foreach (string id in fe.ParagraphsId)
                    {
                        if (!_feByParagraphId.ContainsKey(id))
                            _feByParagraphId[id] = fe;
                    }
                }
                foreach (var textBox in section.TextBoxes ?? new TextBoxDTO[0])
                {
                    foreach (string id in textBox.ParagraphsId)
                    {
                        if (!_textBoxByParagraphId.ContainsKey(id))
                            _textBoxByParagraphId[id] = textBox;
                    }
                }
            }
        }

        #endregion
    }
}
