/*
 * Classifies the plain "paragraph" elements of a markup XML and edits WordprocessingML and
 * footnote or endnote parts. Blank, accepted-with-comments-only and comments-only paragraphs are
 * found by running each paragraph through a static array of predicates built from small XPath and
 * descendant tests. Their ids are reported in a new XmlDocument. AddNewParagraphsToWordML indexes
 * w:p elements by the paragraphId held in their customXml. It then inserts cleaned, text-free
 * copies of source paragraphs before or after a parent paragraph and saves the file in place. The
 * remaining static methods prune or repair footnote and endnote markup and strip custom wrappers,
 * attributes and styles; the only shared state is the read-only name tables.
 */
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Cleaners;
using Selnomex.Tara.BSInterface.DTOs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using OpenXmlPowerTools;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public class WordMarkupProcessor
    {
        private static readonly XNamespace Math_Namespace = "http://schemas.openxmlformats.org/officeDocument/2006/math";
        private static readonly XNamespace Tara_Namespace = "solratia:tara";

        /// <summary>
        /// Any descendant with one of these names counts as content. A paragraph holding only a
        /// tab, a field, a content control, math or one of the tara markers is therefore never
        /// treated as blank.
        /// </summary>
        private static readonly XName[] ElementsThatCanExistWithoutText = { W.sdt, W.fldChar, W.instrText, W.fldSimple, 
                        W.smartTag, W.tab, Tara_Namespace + "Image", Tara_Namespace + "Object", Tara_Namespace + "paraBreak",
                        Tara_Namespace + "FE", Tara_Namespace + "FEOrig", Tara_Namespace + "FEMixed", Math_Namespace + "oMath" };
        private static readonly XName[] BookmarkElementsNames = { W.bookmarkStart, W.bookmarkEnd };
        /// <summary>
        /// Values of descendant w:type elements; any match makes the paragraph count as having a
        /// break and so not blank.
        /// </summary>
        private static readonly string[] PageBreakTypeValue = { "page", "column", "clear" };

        /// <summary>
        /// RemoveCustomisedAttributes compares these with the full attribute name string. A
        /// namespaced name carries its namespace in braces, so only attributes in no namespace
        /// match.
        /// </summary>
        internal static readonly string[] CustomisedAttributesToRemove = { "imagePath", "numString", "numFont", "isBullet", W.pr_selectionIndex.LocalName };
        /// <summary>
        /// Style ids whose w:style definitions RemoveCustomisedStyles deletes.
        /// </summary>
        internal static readonly string[] CustomisedStylesToRemove = { "CommentReference", "CommentText", "CommentSubject", "BalloonText", "SelleTraReportTitle", "SelleTraReportHeader", "SelleTraReport", "SelleTraKey" };

        /// <summary>
        /// A paragraph is blank only when every predicate here returns false. That means no
        /// proposed change inside its merge text, no comment thread, no text beyond whitespace, no
        /// bookmark, no page-type break and no text-free element.
        /// </summary>
        private static readonly IEnumerable<Func<XElement, bool>> NotBlankFilters = new Func<XElement, bool>[]
        {
            x => ProposedChangeFilter(x),
            x => CommentFilter(x),
            x => NotWhiteSpaceOnlyFilter(x),
            x => BookmarkFilter(x),
            x => PageBreakTypeFilter(x),
            x => ElementsWithoutTextFilter(x)
        };

        /// <summary>
        /// All six must hold: merge contents present, no proposed change, a comment thread, no w:t
        /// with any characters, no page-type break and no text-free element. Whitespace counts as
        /// text here, unlike in the blank check, and bookmarks are not looked at.
        /// </summary>
        private static readonly IEnumerable<Func<XElement, bool>> AcceptedParagraphWithCommentsOnlyFilters = new Func<XElement, bool>[]
        {
            x => MergeContentsFilter(x),
            x => !ProposedChangeFilter(x),
            x => CommentFilter(x),
            x => !NotEmptyTextFilter(x),
            x => !PageBreakTypeFilter(x),
            x => !ElementsWithoutTextFilter(x)
        };

        /// <summary>
        /// The only test is the absence of a direct contents/mergeText child, whatever else the
        /// paragraph holds.
        /// </summary>
        private static readonly IEnumerable<Func<XElement, bool>> CommentsOnlyFilters = new Func<XElement, bool>[]
        {
            x => !MergeContentsFilter(x)
        };

        private static bool MergeContentsFilter(XElement x)
        {
            // Relative XPath: a direct contents child whose direct child is mergeText.
            return x.XPathSelectElements("./contents/mergeText").Any();
        }

        private static bool ProposedChangeFilter(XElement x)
        {
            // Matches change elements at any depth below the merge text.
            return x.XPathSelectElements("./contents/mergeText//change").Any();
        }

        private static bool CommentFilter(XElement x)
        {
            return x.XPathSelectElements("./thread").Any();
        }

        private static bool NotWhiteSpaceOnlyFilter(XElement x)
        {
            return x.Descendants(W.t).Any(t => !string.IsNullOrWhiteSpace(t.Value));
        }

        /// <summary>
        /// Stricter than NotWhiteSpaceOnlyFilter: a w:t holding only spaces already counts as text.
        /// </summary>
        private static bool NotEmptyTextFilter(XElement x)
        {
            return x.Descendants(W.t).Any(t => !string.IsNullOrEmpty(t.Value));
        }

        private static bool BookmarkFilter(XElement x)
        {
            return x.Descendants().Any(d => BookmarkElementsNames.Contains(d.Name));
        }

        private static bool PageBreakTypeFilter(XElement x)
        {
            return x.Descendants(W.type).Any(d => PageBreakTypeValue.Contains(d.Value));
        }

        private static bool ElementsWithoutTextFilter(XElement x)
        {
            return x.Descendants().Any(d => ElementsThatCanExistWithoutText.Contains(d.Name));
        }

        public static bool IsCommentsOnlyParagraph(XElement paragraphElement)
        {
            return CommentsOnlyFilters.All(f => f(paragraphElement));
        }

        public static bool IsBlankAcceptedParagraph(XElement paragraphElement)
        {
            return NotBlankFilters.All(f => !f(paragraphElement));
        }

        public static bool IsNewParagraph(XElement paragraphElement)
        {
            // A missing attribute gives false. The comparison ignores case, so "TRUE" also counts.
            return paragraphElement.Attribute("isNewParagraph")?.Value.Equals("true", StringComparison.OrdinalIgnoreCase) ?? false;
        }

        public static bool IsAcceptedParagraphWithCommentsOnly(XElement paragraphElement)
        {
            return AcceptedParagraphWithCommentsOnlyFilters.All(f => f(paragraphElement));
        }

        public IEnumerable<XElement> FindBlankAcceptedParagraphs(XDocument markupDoc)
        {
            // Paragraphs flagged as new are left out even when they are blank.
            return markupDoc.Descendants("paragraph").Where(p => IsBlankAcceptedParagraph(p) && !IsNewParagraph(p));
        }

        public IEnumerable<XElement> FindAcceptedParagraphWithCommentsOnly(XDocument markupDoc)
        {
            return markupDoc.Descendants("paragraph").Where(IsAcceptedParagraphWithCommentsOnly);
        }

        public IEnumerable<XElement> FindCommentsOnlyParagraphs(XDocument markupDoc)
        {
            return markupDoc.Descendants("paragraph").Where(IsCommentsOnlyParagraph);
        }

        public XmlDocument ExtractBlankOrCommentsOnlyParagraphsFromMarkup(string markupFilename)
        {
            // Returns null when the file does not exist. Otherwise the stream stays open only
            // while the document loads and is classified.
            if (File.Exists(markupFilename))
            {
                using (var markupStream = new FileStream(markupFilename, FileMode.Open))
                {
                    return ExtractParagraphs(markupStream);
                }
            }

            return null;
        }

        public XmlDocument ExtractParagraphs(Stream markupStream)
        {
            var markupDoc = XDocument.Load(markupStream);

            return ExtractBlankOrCommentsOnlyParagraphs(markupDoc);
        }

        /// <summary>
        /// Builds matchedParagraphs with three child lists of paragraph elements carrying only an
        /// id. The lists can overlap: a blank paragraph without mergeText also passes the
        /// comments-only test, so its id appears in both lists.
        /// </summary>
        private XmlDocument ExtractBlankOrCommentsOnlyParagraphs(XDocument markupXDoc)
        {
            var result = new XmlDocument();
            var matchedParagraphsNode = result.CreateElement("matchedParagraphs");

            result.AppendChild(matchedParagraphsNode);

            var blankAcceptedParagraphsNode = result.CreateElement("blankAcceptedParagraphs");

            matchedParagraphsNode.AppendChild(blankAcceptedParagraphsNode);

            // Every matched paragraph needs a paragraphId attribute, or reading Value throws
            // NullReferenceException. A blank paragraph that owns another paragraph is not
            // reported.
            foreach (var paragraphId in FindBlankAcceptedParagraphs(markupXDoc).Select(x => x.Attribute("paragraphId").Value))
            {
                if (IsParentParagraph(markupXDoc, paragraphId)) continue;

                CreateParagraphElement(result, paragraphId, blankAcceptedParagraphsNode);
            }

            var commentsOnlyAcceptedParagraphsNode = result.CreateElement("commentsOnlyAcceptedParagraphs");

            matchedParagraphsNode.AppendChild(commentsOnlyAcceptedParagraphsNode);

            foreach (var paragraphId in FindAcceptedParagraphWithCommentsOnly(markupXDoc).Select(x => x.Attribute("paragraphId").Value))
            {
                CreateParagraphElement(result, paragraphId, commentsOnlyAcceptedParagraphsNode);
            }

            var commentsOnlyParagraphsNode = result.CreateElement("commentsOnlyParagraphs");

            matchedParagraphsNode.AppendChild(commentsOnlyParagraphsNode);

            foreach (var paragraphId in FindCommentsOnlyParagraphs(markupXDoc).Select(x => x.Attribute("paragraphId").Value))
            {
                CreateParagraphElement(result, paragraphId, commentsOnlyParagraphsNode);
            }

            return result;
        }

        private static void CreateParagraphElement(XmlDocument result, string paragraphId, XmlElement parentElement)
        {
            var paragraphElement = result.CreateElement("paragraph");

            paragraphElement.SetAttribute("id", paragraphId);
            parentElement.AppendChild(paragraphElement);
        }

        private static bool IsParentParagraph(XDocument markupDoc, string paragraphId)
        {
            // Each paragraph element scanned must carry both paragraphId and ownerParagraphId. A
            // paragraph whose owner is itself does not make it a parent.
            return markupDoc.Descendants("paragraph").Any(a => a.Attribute("paragraphId").Value != paragraphId && a.Attribute("ownerParagraphId").Value == paragraphId);
        }

        public void AddNewParagraphsToWordML(string wordMl2FilePath, IList<ParagraphDTO> paragraphsDto)
        {
            // Does nothing when the file is absent or the list is null or empty; the file is
            // rewritten only after at least one DTO is present.
            if (!File.Exists(wordMl2FilePath) || paragraphsDto == null || !paragraphsDto.Any()) return;

            var xdoc = XDocument.Load(wordMl2FilePath);

            // Groups the requested copies by the paragraph they are placed around. The index below
            // is built once from the unmodified document, so inserted copies are never looked up
            // as parents or sources.
            var paragraphGroupBySourceParagraph = paragraphsDto.GroupBy(p => p.ParentParagraphId).ToDictionary(g => g.Key, g => g.ToArray());
            var paragraphElementIndex = BuildParagraphElementIndex(xdoc);

            foreach (var paragraphElement in paragraphGroupBySourceParagraph)
            {
                var parentParagraphId = paragraphElement.Key;
                var cloneParagraphs = paragraphElement.Value;

                XElement parentParagraphElement;

                // A parent id not present in the index drops all of its DTOs.
                if (!paragraphElementIndex.TryGetValue(parentParagraphId, out parentParagraphElement)) continue;

                // Before-insertions go in ascending order, each placed right before the parent.
                // With positions -3, -2 and -1, the result reads -3, -2, -1, then the parent.
                foreach (var cloneParagraph in cloneParagraphs
                    .Where(p => p.Position < 0)
                    .OrderBy(p => p.Position)
                    .ToArray())
                {
                    AddNewParagraphToParentParagraph(
                        parentParagraphElement,
                        CloneNewParagraphElement(paragraphElementIndex, cloneParagraph.SourceParagraphId, cloneParagraph.ParagraphId),
                        isAddBefore: true);
                }

                // After-insertions go in descending order, each placed right after the parent.
                // With positions 3, 2 and 1, the result reads parent, 1, 2, 3; position zero is
                // never inserted.
                foreach (var cloneParagraph in cloneParagraphs
                    .Where(p => p.Position > 0)
                    .OrderByDescending(p => p.Position)
                    .ToArray())
                {
                    AddNewParagraphToParentParagraph(
                        parentParagraphElement,
                        CloneNewParagraphElement(paragraphElementIndex, cloneParagraph.SourceParagraphId, cloneParagraph.ParagraphId),
                        isAddBefore: false);
                }
            }

            // Overwrites the same file that was loaded.
            xdoc.Save(wordMl2FilePath);
        }

        private static Dictionary<string, XElement> BuildParagraphElementIndex(XDocument doc)
        {
            var paragraphElementIndex = new Dictionary<string, XElement>();

            // Only a w:customXml that is a direct child of w:p is read, and within it only the
            // first w:attr. Its name must be paragraphId, compared ignoring case, and its value
            // must be non-blank.
            foreach (var paragraphElement in doc.Descendants(W.p))
            {
                bool? test = paragraphElement.Element(W.customXml)
                    ?.Element(W.customXmlPr)
                    ?.Element(W.attr)
                    ?.Attribute(W.name)
                    ?.Value.Equals("paragraphId", StringComparison.OrdinalIgnoreCase);

                if (test != true) continue;

                var paragraphId = paragraphElement.Element(W.customXml)
                    ?.Element(W.customXmlPr)
                    ?.Element(W.attr)
                    ?.Attribute(W.val)
                    ?.Value;

                if (string.IsNullOrWhiteSpace(paragraphId))
                {
                    continue;
                }

                // For a duplicated id the first paragraph in document order wins.
                if (!paragraphElementIndex.ContainsKey(paragraphId))
                {
                    paragraphElementIndex.Add(paragraphId, paragraphElement);
                }
            }

            return paragraphElementIndex;
        }

        private static void AddNewParagraphToParentParagraph(XElement parentParagraphElement, XElement newParagraphElement, bool isAddBefore)
        {
            // A null new element, which CloneNewParagraphElement returns when its source id is
            // unknown, makes the insertion a no-op.
            if (parentParagraphElement == null || newParagraphElement == null) return;

            // A page break set on the parent moves to the first paragraph inserted before it. With
            // -3, -2 and -1, paragraph -3 takes the break, and the later ones find none left. The
            // break therefore still precedes the whole group.
            if (isAddBefore && parentParagraphElement.Element(W.pPr)?.Element(W.pageBreakBefore) != null)
            {
                parentParagraphElement.Element(W.pPr)?.Element(W.pageBreakBefore)?.Remove();
                if (newParagraphElement.Element(W.pPr) == null)
                {
                    // pPr is added as the first child because WordprocessingML puts paragraph
                    // properties before runs.
                    newParagraphElement.AddFirst(new XElement(W.pPr));
                }

                if (newParagraphElement.Element(W.pPr)?.Element(W.pageBreakBefore) == null)
                {
                    newParagraphElement.Element(W.pPr)?.Add(new XElement(W.pageBreakBefore));
                }
            }

            var element = parentParagraphElement;
            // Ancestors yields the nearest ancestor first. The anchor becomes the closest
            // taraNonEditable wrapper, so the new paragraph lands outside it rather than inside.
            var ancestorCustomXmlElement = element.Ancestors(W.customXml).FirstOrDefault(x =>
            {
                var test = x.Attribute(W.element)?.Value.Equals("taraNonEditable", StringComparison.OrdinalIgnoreCase);
                return test ?? false;
            });

            if (ancestorCustomXmlElement != null)
            {
                element = ancestorCustomXmlElement;
            }

            if (isAddBefore)
            {
                element.AddBeforeSelf(newParagraphElement);
            }
            else
            {
                element.AddAfterSelf(newParagraphElement);
            }
        }

        private static XElement CloneNewParagraphElement(IDictionary<string, XElement> paragraphElementIndex, string sourceParagraphId, string newParagraphId)
        {
            XElement sourceParagraphElement;

            // Returns null when the source id is not indexed.
            if (!paragraphElementIndex.TryGetValue(sourceParagraphId, out sourceParagraphElement)) return null;

            // The XElement copy constructor makes a deep copy, so edits below leave the source
            // paragraph untouched.
            var newParagraphElement = new XElement(sourceParagraphElement);

            new WordParagraphMarkupCleaner(newParagraphElement).RemoveAll();

            var customXmlElements = newParagraphElement.Descendants(W.customXml).ToArray();

            // Wrappers other than taraParaMarker are removed from the tree. The array still holds
            // them, so the next line picks from every wrapper found before removal.
            customXmlElements.Where(cx => cx.Attribute(W.element)?.Value.Equals("taraParaMarker", StringComparison.OrdinalIgnoreCase) != true).Remove();

            // Its first w:attr gets the new id, so the copy is indexed under its own id rather
            // than the source's.
            var markerCustomXmlElement = customXmlElements.First();

            markerCustomXmlElement.Element(W.customXmlPr)?.Element(W.attr)?.SetAttributeValue(W.val, newParagraphId);

            // A sibling wrapper records isNewParagraph = true next to the marker.
            markerCustomXmlElement.AddAfterSelf(
                new XElement(W.customXml,
                    new XAttribute(W.element, "taraParaExtended"),
                    new XElement(W.customXmlPr,
                        new XElement(W.attr,
                            new XAttribute(W.name, "isNewParagraph"),
                            new XAttribute(W.val, "true")
                        )
                    )
                )
            );

            // Only direct w:r children are handled, and a paragraph with none is returned without
            // any run.
            var runElements = newParagraphElement.Elements(W.r).ToArray();

            if (runElements.Any())
            {
                runElements.Remove();

                // The last run that has text is kept with its other children, such as run
                // properties, but with one empty w:t. The copy keeps that formatting and no text.
                var runElement = runElements.LastOrDefault(r => r.Element(W.t) != null);

                if (runElement != null)
                {
                    runElement.Elements(W.t).Remove();
                    runElement.Add(new XElement(W.t));
                    newParagraphElement.Add(runElement);
                }
                else
                {
                    newParagraphElement.Add(new XElement(W.r, new XElement(W.t)));
                }
            }

            return newParagraphElement;
        }

        public static XDocument ReplaceFootnoteEndnoteWithTaraFootnoteEndnote(
            XDocument footnoteEndnoteParts,
            XName footnoteEndnote,
            IEnumerable<XElement> taraFootnoteEndnotes)
        {
            // The XDocument passed in is changed in place and also returned.
            var arrayTaraFootnoteEndnotes = taraFootnoteEndnotes.ToArray(); // Ensure the result set is not deferred.

            if (arrayTaraFootnoteEndnotes.Any())
            {
                foreach (var taraFootnoteEndnote in arrayTaraFootnoteEndnotes)
                {
                    // Blank notes leave the existing part entry untouched.
                    if (!IsBlankAcceptedParagraph(taraFootnoteEndnote))
                    {
                        var id = taraFootnoteEndnote.Attribute(W.id)?.Value;

                        // Only the first element of the given name with the same w:id is replaced;
                        // when none matches, nothing changes.
                        footnoteEndnoteParts.Descendants(footnoteEndnote).FirstOrDefault(fe => fe.Attribute(W.id)?.Value == id)?.ReplaceWith(taraFootnoteEndnote);
                    }
                }
            }

            return footnoteEndnoteParts;
        }

        public static void CleanupFEReferences(XDocument mainDoc, XDocument wordFEs, XName FEElement, XName FEReferenceElement)
        {
            // Collects ids of notes that have a w:id but no paragraph left.
            var refIds = wordFEs.Descendants(FEElement)
                .Where(fe => fe.Attribute(W.id) != null && !fe.Descendants(W.p).Any())
                .Select(a => a.Attribute(W.id).Value).ToArray();

            RemoveUnusedFootnoteEndnoteReference(mainDoc, FEReferenceElement, refIds);
        }

        private static void RemoveUnusedFootnoteEndnoteReference(XDocument xdoc, XName FEReferenceElement, string[] refIds)
        {
            // Only the reference element itself is removed, not the run around it.
            xdoc.Descendants(FEReferenceElement)
                .Where(a => a.Attribute(W.id) != null && refIds.Contains(a.Attribute(W.id).Value.ToString()))
                .Remove();
        }

        public static void AppendMissingFootnoteEndnoteRef(XDocument footnoteEndnote, XName footNoteEndnoteXname, XName footNoteEndnoteRefXname)
        {
            // The first run in the part that contains the reference mark serves as a template. If
            // no run has one, nothing is added.
            XElement footNoteEndnoteRef = footnoteEndnote.Descendants(W.r).
                FirstOrDefault(r => r.Descendants(footNoteEndnoteRefXname).Any());

            if (footNoteEndnoteRef != null)
            {
                var FEWithoutReferences = footnoteEndnote.Descendants(footNoteEndnoteXname)
                    .Where(fe => ValidateFootnoteEndnote(fe, footNoteEndnoteRefXname))
                    .Select(p => p.Descendants(W.p).First()).ToArray();

                foreach (var fe in FEWithoutReferences)
                {
                    // The template already belongs to the tree, so each insertion adds a copy and
                    // the original stays in place. The copy goes after the paragraph properties,
                    // or first when there are none.
                    if (fe.Elements(W.pPr).Any())
                        fe.Descendants(W.pPr).First().AddAfterSelf(footNoteEndnoteRef);
                    else
                        fe.AddFirst(footNoteEndnoteRef);
                }
            }
        }

        private static bool ValidateFootnoteEndnote(XElement element, XName footNoteEndnoteRefXname)
        {
            string id = element.Attribute(W.id)?.Value;

            // A missing id and the ids -1 and 0 are always skipped. The note qualifies only if it
            // has a paragraph and no reference mark yet, even though the mark flag is named the
            // other way round.
            bool isEmptyFootnote = id == null || id == "-1" || id == "0";
            bool hasText = element.Descendants(W.p).Any();
            bool hasNoFootNoteEndnoteRef = element.Descendants(footNoteEndnoteRefXname).Any();

            return !isEmptyFootnote && hasText && !hasNoFootNoteEndnoteRef;
        }

        public static void RemoveCustomisedAttributes(XDocument xdoc)
        {
            RemoveCustomisedAttributes(xdoc, null);
        }

        /// <summary>
        /// A null predicate, as passed by the overload above, unwraps every customXml element.
        /// </summary>
        public static void RemoveCustomisedAttributes(XDocument xdoc, Predicate<XElement> excludeElement)
        {
            // Removes w:numPr elements that carry a plain isTempNumPr attribute.
            xdoc.Descendants(W.numPr).
                Where(a => a.Attribute("isTempNumPr") != null).
                Remove();

            var xElements = xdoc.Descendants(W.customXml).ToArray();

            // Each customXml wrapper is unwrapped: its children, except customXmlPr, take its
            // place. Wrappers rejected by the predicate and placeholder wrappers marked for later
            // removal keep their wrapper. Inner wrappers come first, so an outer wrapper takes
            // children that are already unwrapped.
            foreach (var xElement in xElements.AsEnumerable().Reverse().Where(x => excludeElement?.Invoke(x) != true))
            {
                // Kept so later processing can still find and remove these placeholder wrappers.
                if (xElement.Attribute(W.element)?.Value == "SdtShowingPlcHdrForPostProcessRemoval")
                    continue;

                var result = xElement.Elements().Where(e => e.Name != W.customXmlPr);

                xElement.ReplaceWith(result);
            }
            // w:dest attributes are removed from every element, not just from unwrapped content.
            xdoc.Descendants().Attributes(W.dest).Remove();
            xdoc.Descendants().Attributes().Where(a => CustomisedAttributesToRemove.Contains(a.Name.ToString())).Remove();
        }

        public static void RemoveCustomisedStyles(XDocument xdoc)
        {
            var xElements = xdoc.Descendants(W.style).ToArray();

            // Styles without a w:styleId never match and are kept.
            xElements.Where(s => CustomisedStylesToRemove.Contains(s.Attribute(W.styleId)?.Value)).Remove();
        }
    }
}
