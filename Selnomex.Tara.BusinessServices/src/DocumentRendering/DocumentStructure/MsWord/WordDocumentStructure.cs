/*
 * Parses a text stream into a tree of Word paragraph, section, page and HTML nodes, then cleans
 * the tree and derives lookup data from it. Init fills RootNode through DocumentReader, runs the
 * FixHtml helper steps one after another, and then runs PostProcess, which builds page ids,
 * hyperlinks, paragraph indexes, counts and section widths in parallel. AddParagraph,
 * AddAllParagraphs and DeleteParagraph work on a Clone: they rebuild its paragraph index, change
 * its tree, rerun PostProcess on it and return it. ToXmlString writes the tree and the hyperlink
 * list as indented XML.
 */
namespace Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using BSInterface.DTOs;
    using log4net;
    using DocumentStructure = TaraNodes.MsWord.DocumentStructure;
    using Readers;
    using Base;

    public class WordDocumentStructure : BaseDocumentStructure, IWordDocumentStructure
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public DocumentStructure.WordTaraNode RootNode { get; private set; }
        /// <summary>
        /// These query properties walk the tree again on every access and cache nothing, so they
        /// always reflect the current RootNode. DocumentHeaderNode and BodyNode return null when no
        /// such node exists, and BodyHtmlNodes then throws because it dereferences BodyNode.
        /// </summary>
        public DocumentStructure.WordTaraDocumentHeader DocumentHeaderNode => RootNode.Descendants().OfType<DocumentStructure.WordTaraDocumentHeader>().FirstOrDefault();
        public DocumentStructure.WordTaraBody BodyNode => RootNode.Descendants().OfType<DocumentStructure.WordTaraBody>().FirstOrDefault();
        public IEnumerable<DocumentStructure.WordTaraHtml> BodyHtmlNodes => BodyNode.Descendants().OfType<DocumentStructure.WordTaraHtml>();
        public IEnumerable<DocumentStructure.WordNativeComment> WordNativeCommentNodes => RootNode.Descendants().OfType<DocumentStructure.WordNativeComment>();
        public IEnumerable<DocumentStructure.WordTaraNode> FootnoteEndnoteOrWordNativeCommentNodes => RootNode.Descendants().OfType<DocumentStructure.WordTaraNode>().Where(d => d is DocumentStructure.WordNativeComment || d is DocumentStructure.WordTaraFootnoteEndnote);
        public IEnumerable<DocumentStructure.WordTaraFootnoteEndnote> FootnoteEndnoteNodes => RootNode.Descendants().OfType<DocumentStructure.WordTaraFootnoteEndnote>();
        public IEnumerable<DocumentStructure.WordTaraHeaderFooter> HeaderFooterNodes => RootNode.Descendants().OfType<DocumentStructure.WordTaraHeaderFooter>();
        public IEnumerable<DocumentStructure.WordTaraParagraph> AllParagraphNodes => RootNode.Descendants().OfType<DocumentStructure.WordTaraParagraph>();
        public IEnumerable<DocumentStructure.WordTaraParagraph> HeaderFooterParagraphNodes => RootNode.Descendants().OfType<DocumentStructure.WordTaraParagraph>().Where(p => p.IsInHeaderFooter == true);
        public IEnumerable<DocumentStructure.WordTaraParagraph> NormalParagraphNodes => RootNode.Descendants().OfType<DocumentStructure.WordTaraParagraph>().Where(p => p.IsInNormalParagraph == true);
        public IEnumerable<DocumentStructure.WordTaraSection> SectionNodes => RootNode.Descendants().OfType<DocumentStructure.WordTaraSection>();
        public IEnumerable<DocumentStructure.WordTaraPage> PageNodes => RootNode.Descendants().OfType<DocumentStructure.WordTaraPage>();
        public string RootUrl { get; private set; }

        /// <summary>
        /// GenerateStats sets these four values during PostProcess.
        /// </summary>
        public int FirstLevelParagraphCount { get; private set; }
        public int TotalParagraphCount { get; private set; }
        public bool RequiresIncrementalLoading { get; private set; }
        public bool HasAnyParagraphWithNativeChangesOrComments { get; private set; }

        /// <summary>
        /// This is the only publicly settable state, and Clone copies it.
        /// </summary>
        public bool IsHorizontalSeparatorRendered { get; set; }
        /// <summary>
        /// IndexAllParagraphNodes builds both indexes. The sequence list is taken from the
        /// dictionary's Values, and the insert logic relies on that list for paragraph order.
        /// </summary>
        public ReadOnlyDictionary<string, DocumentStructure.WordTaraParagraph> IndexedParagraphNodesByParagraphId { get; private set; }
        public ReadOnlyCollection<DocumentStructure.WordTaraParagraph> IndexedParagraphNodesBySequence { get; private set; }
        public IReadOnlyDictionary<string, float> IndexedSectionWidths { get; private set; }
        public HyperlinkHtmlDTO[] Hyperlinks { get; private set; }

        /// <summary>
        /// The StreamReader's using block also disposes the caller's stream. RootUrl is stored
        /// before parsing starts, and FixHtml and PostProcess run only once the whole stream has
        /// been read into RootNode.
        /// </summary>
        public override void Init(Stream stream, string rootUrl)
        {
            using (var reader = new StreamReader(stream))
            {
                this.RootUrl = rootUrl;
                this.RootNode = new DocumentStructure.WordTaraNode();
                var documentReader = new DocumentReader(reader);
                this.RootNode.ProcessLine(null, documentReader);
            }

            this.FixHtml();
            this.PostProcess();
        }

        protected void FixHtml()
        {
            // These helpers run one after another on the tree each previous step leaves behind,
            // and they finish before PostProcess derives anything from the tree.
            WordDocumentStructureHelper.CleanUpDocumentHeader(this, this.RootUrl);
            WordDocumentStructureHelper.RestructurePages(this);
            WordDocumentStructureHelper.RemoveExtraSectionDivs(this);
            WordDocumentStructureHelper.FixParagraphsWithMissingId(this);
            WordDocumentStructureHelper.ProcessAndCleanupAllHtmlNodes(this, this.RootUrl);
            WordDocumentStructureHelper.ProcessPageField(this);
        }

        protected void PostProcess()
        {
            // Each action assigns a different set of properties. Parallel.Invoke returns only
            // after all five finish, and if any action throws, the exceptions reach the caller in
            // an AggregateException.
            var methods = new[]
            {
                (Action) ((IWordDocumentStructure)this).AssignPageIds,
                () => this.Hyperlinks = WordDocumentStructureHelper.GenerateHyperlinks(this),
                this.IndexAllParagraphNodes,
                this.GenerateStats,
                () => this.IndexedSectionWidths = WordDocumentStructureHelper.GetTaraPageSectionWidths(this)
            };

            System.Threading.Tasks.Parallel.Invoke(methods);
        }

        /// <summary>
        /// ToDictionary throws on a repeated ParagraphId, and the catch then builds the index again
        /// from the ids that occur exactly once.
        /// </summary>
        private void IndexAllParagraphNodes()
        {
            try
            {
                this.IndexedParagraphNodesByParagraphId = new ReadOnlyDictionary<string, DocumentStructure.WordTaraParagraph>(this.AllParagraphNodes.ToDictionary(paraNode => paraNode.ParagraphId));
                this.IndexedParagraphNodesBySequence = new ReadOnlyCollection<DocumentStructure.WordTaraParagraph>(this.IndexedParagraphNodesByParagraphId.Values.ToArray());
            }
            catch
            {
                // Paragraphs are first grouped by id, and those groups are then split by whether
                // an id repeats, giving at most two outer groups (true and false). Example: ids A,
                // B, A, C leave A in the true group and B and C in the false group, so the index
                // becomes {B, C}.
                var indexResult = this.AllParagraphNodes.GroupBy(paraNode => paraNode.ParagraphId).GroupBy(g => g.Count() > 1, g => g);

                foreach (var group in indexResult)
                {
                    // For the repeated group, only its first id is logged, even when several ids
                    // repeat, and none of those paragraphs is indexed. If no id is unique, the
                    // index properties keep whatever they held before.
                    if (group.Key)
                    {
                        Log.Warn("ParagraphId: " + group.First().Key + " is not unique.");
                        continue;
                    }

                    this.IndexedParagraphNodesByParagraphId = new ReadOnlyDictionary<string, DocumentStructure.WordTaraParagraph>(group.SelectMany(g => g).ToDictionary(paraNode => paraNode.ParagraphId));
                    this.IndexedParagraphNodesBySequence = new ReadOnlyCollection<DocumentStructure.WordTaraParagraph>(this.IndexedParagraphNodesByParagraphId.Values.ToArray());
                }
            }
        }

        /// <summary>
        /// FirstLevelParagraphCount counts every paragraph node found anywhere in the tree, and
        /// TotalParagraphCount adds each node's NestedParagraphs count to it. Example: 10 nodes,
        /// two of which have 3 nested paragraphs each, gives 10 + 6 = 16. This method always sets
        /// RequiresIncrementalLoading to false.
        /// </summary>
        private void GenerateStats()
        {
            this.FirstLevelParagraphCount = this.AllParagraphNodes.Count();

            var childParagraphCount = this.AllParagraphNodes.Sum(p => p.NestedParagraphs.Count);
            this.TotalParagraphCount = this.FirstLevelParagraphCount + childParagraphCount;
            this.RequiresIncrementalLoading = false;
            this.HasAnyParagraphWithNativeChangesOrComments = this.AllParagraphNodes.Any(p => p.HasNativeChangesOrComments);
        }

        /// <summary>
        /// Nodes start at indent level 1 inside the DocumentStructure element. Hyperlinks must
        /// already be set by PostProcess, or PrintAllHyperlinks throws when it iterates it.
        /// </summary>
        public string ToXmlString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("<?xml version=\"1.0\"?>");
            sb.AppendLine("<DocumentStructure>");

            int currentIndent = 1;
            this.PrintAllNodes(sb, this.RootNode, currentIndent);
            this.PrintAllHyperlinks(sb, currentIndent);

            sb.AppendLine("</DocumentStructure>");

            return sb.ToString();
        }

        private void PrintAllNodes(StringBuilder sb, DocumentStructure.WordTaraNode node, int indent = 0)
        {
            string indentation = this.CreateIndendation(indent);

            this.PrintNodeStart(sb, node, indentation);

            // An HTML node prints its raw lines as XML comments instead of child elements. Each
            // "--" becomes "==" because an XML comment cannot contain a double hyphen, and a null
            // line prints as an empty comment.
            if (node is DocumentStructure.WordTaraHtml)
            {
                var htmlNode = node as DocumentStructure.WordTaraHtml;
                foreach (var line in htmlNode.Lines)
                {
                    var cleanedUpLine = (line ?? string.Empty).Replace("--", "==").Trim();
                    sb.Append(indentation + "    <!-- " + cleanedUpLine + " -->");
                    sb.AppendLine();
                }
            }
            else
            {
                foreach (var child in node.ChildTaraNodes)
                {
                    this.PrintAllNodes(sb, child, indent + 1);
                }
            }

            this.PrintNodeEnd(sb, node, indentation);
        }

        private void PrintNodeStart(StringBuilder sb, DocumentStructure.WordTaraNode node, string indentation)
        {
            var attributes = string.Join(" ", node.Attributes().Select(a => string.Format("{0}=\"{1}\"", a.Name.LocalName, a.Value)));
            // With no attributes, the join leaves a trailing space that TrimEnd removes: "Body"
            // joined with "" gives "Body ", which is written as "<Body>".
            sb.Append(indentation + "<" + string.Join(" ", node.Name.LocalName, attributes).TrimEnd() + ">");
            sb.AppendLine();
        }

        private void PrintNodeEnd(StringBuilder sb, DocumentStructure.WordTaraNode node, string indentation)
        {
            sb.Append(indentation + "</" + node.Name.LocalName + ">");
            sb.AppendLine();
        }

        private void PrintAllHyperlinks(StringBuilder sb, int indent = 0)
        {
            string indentation = this.CreateIndendation(indent);

            sb.Append(indentation + "<Hyperlinks>");
            sb.AppendLine();

            foreach (var item in this.Hyperlinks)
            {
                // Of the five values written, only the URL goes through SecurityElement.Escape,
                // which turns &, <, >, quotes and apostrophes into XML entities.
                sb.Append(string.Format("{0}    <{1} Type=\"{2}\" UniqueId=\"{3}\" ParagraphId=\"{4}\" Url=\"{5}\"></{6}>", indentation, "hyperlink", item.HyperlinkType, item.UniqueId, item.ParagraphId, System.Security.SecurityElement.Escape(item.HyperlinkUrl), "hyperlink"));
                sb.AppendLine();
            }

            sb.Append(indentation + "</Hyperlinks>");
            sb.AppendLine();
        }

        private string CreateIndendation(int indent)
        {
            // Each level adds four spaces, so level 2 gives eight.
            return new string(' ', indent * 4);
        }

        public WordDocumentStructure AddParagraph(string newParagraphId, string parentParagraphId, string viewHtmlContent, int position)
        {
            // Clone does not copy the indexes, so the clone must be indexed before the insert can
            // look up ids. PostProcess then rebuilds everything else derived from the tree.
            var clonedStructure = (WordDocumentStructure)this.Clone();

            clonedStructure.IndexAllParagraphNodes();
            this.AddParagraphToDocumentStructure(clonedStructure, newParagraphId, parentParagraphId, viewHtmlContent, position);
            clonedStructure.PostProcess();

            return clonedStructure;
        }

        public WordDocumentStructure AddAllParagraphs(IList<ParagraphDTO> paragraphs)
        {
            var clonedStructure = (WordDocumentStructure)this.Clone();

            clonedStructure.IndexAllParagraphNodes();

            // Negative positions go first, nearest first (-1, -2, -3), followed by positive ones
            // in ascending order (1, 2, 3). Entries at position 0 match neither filter and are
            // dropped, so they never reach the ArgumentException. After each insert the index is
            // rebuilt, so later entries see the paragraphs already added.
            var paragraphsAfter = paragraphs.Where(x => x.Position < 0).OrderByDescending(y => y.Position).ToList();
            var paragraphsBefore = paragraphs.Where(x => x.Position > 0).OrderBy(y => y.Position).ToList();

            this.PerformAddAllParagraphs(clonedStructure, paragraphsAfter);
            this.PerformAddAllParagraphs(clonedStructure, paragraphsBefore);

            clonedStructure.PostProcess();

            return clonedStructure;
        }

        public WordDocumentStructure DeleteParagraph(string newParagraphId)
        {
            var clonedStructure = (WordDocumentStructure)this.Clone();

            clonedStructure.IndexAllParagraphNodes();
            this.DeleteParagraphFromDocumentStructure(clonedStructure, newParagraphId);
            clonedStructure.PostProcess();

            return clonedStructure;
        }

        private void PerformAddAllParagraphs(WordDocumentStructure clonedStructure, IList<ParagraphDTO> paragraphs)
        {
            foreach (var paragraph in paragraphs)
            {
                this.AddParagraphToDocumentStructure(clonedStructure, paragraph.ParagraphId, paragraph.ParentParagraphId, paragraph.ParagraphViewHtml, paragraph.Position);
            }
        }

        /// <summary>
        /// Nothing happens when paragraphId is already indexed or when parentParagraphId is not
        /// indexed. The view HTML is split on '\n' into the node's lines.
        /// </summary>
        private void AddParagraphToDocumentStructure(WordDocumentStructure clonedStructure, string paragraphId, string parentParagraphId, string viewHtmlContent, int position)
        {
            if (position == 0)
            {
                throw new ArgumentException("Value cannot be 0", "position");
            }

            DocumentStructure.WordTaraParagraph parentParagraphNode;
            if (clonedStructure.IndexedParagraphNodesByParagraphId.ContainsKey(paragraphId) == false && clonedStructure.IndexedParagraphNodesByParagraphId.TryGetValue(parentParagraphId, out parentParagraphNode))
            {
                var newParagraphNode = new DocumentStructure.WordTaraParagraph(paragraphId, true, false, false, parentParagraphId, viewHtmlContent.Split('\n'));
                var currentIndex = clonedStructure.IndexedParagraphNodesBySequence.IndexOf(parentParagraphNode);
                // The target is the parent's place in the sequence shifted by position. A target
                // past the last index appends after the last paragraph, and a negative target
                // inserts before the first one.
                var newIndex = currentIndex + position;
                if (newIndex >= clonedStructure.IndexedParagraphNodesBySequence.Count)
                {
                    var lastParagraph = clonedStructure.IndexedParagraphNodesBySequence.Last();
                    lastParagraph.AddAfterSelf(newParagraphNode);
                    clonedStructure.IndexAllParagraphNodes();
                }
                else if (newIndex < 0)
                {
                    var firstParagraph = clonedStructure.IndexedParagraphNodesBySequence.First();
                    firstParagraph.AddBeforeSelf(newParagraphNode);
                    clonedStructure.IndexAllParagraphNodes();
                }
                else
                {
                    // The loop steps before it first checks, so it never tests the target index
                    // itself. It moves forward for negative positions and backward for positive
                    // ones, and stops at the parent or at a paragraph that has the same parent.
                    // Example: parent at index 4 with position -1 gives target 3, which steps to
                    // 4, hits the parent and inserts before it. Position 1 gives target 5, which
                    // steps to 4 and inserts after the parent.
                    var isAdding = position < 0;
                    do
                    {
                        newIndex += isAdding ? 1 : -1;
                        parentParagraphNode = clonedStructure.IndexedParagraphNodesBySequence[newIndex];
                    }
                    while (parentParagraphNode.ParentParagraphId != parentParagraphId && parentParagraphNode.ParagraphId != parentParagraphId);

                    if (isAdding)
                    {
                        parentParagraphNode.AddBeforeSelf(newParagraphNode);
                    }
                    else
                    {
                        parentParagraphNode.AddAfterSelf(newParagraphNode);
                    }

                    clonedStructure.IndexAllParagraphNodes();
                }
            }
        }

        private void DeleteParagraphFromDocumentStructure(WordDocumentStructure clonedStructure, string paragraphId)
        {
            DocumentStructure.WordTaraParagraph paragraphNode;
            if (clonedStructure.IndexedParagraphNodesByParagraphId.TryGetValue(paragraphId, out paragraphNode))
            {
                // An unknown id leaves the clone unchanged. After a removal, the index is rebuilt
                // so that it no longer holds the node.
                paragraphNode.Remove();
                clonedStructure.IndexAllParagraphNodes();
            }
        }

        public override object Clone()
        {
            // Only RootNode (through its own Clone), RootUrl and the separator flag are copied.
            // The indexes, counts, hyperlinks and section widths stay unset until the caller runs
            // IndexAllParagraphNodes and PostProcess, which each edit method does.
            var copy = new WordDocumentStructure
            {
                RootNode = (DocumentStructure.WordTaraNode)this.RootNode.Clone(),
                RootUrl = this.RootUrl,
                IsHorizontalSeparatorRendered = this.IsHorizontalSeparatorRendered,
            };

            return copy;
        }
    }
}
