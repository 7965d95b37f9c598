/*
 * Holds a tree of Word paragraph-content nodes read from a text stream, with two indexes built
 * from it: one by paragraph id and one in sequence order. Init must run first, because RootNode is
 * null until then. Add and delete operations never change this instance. Each one clones the tree,
 * indexes the clone, edits it and returns it. Every insertion works from sequence positions, so
 * the clone is re-indexed after each tree change before the next edit reads the indexes.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.Base;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;
using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.ParagraphContentsStructure;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord
{
    public class WordParagraphContentsStructure : BaseParagraphContentsStructure, ICloneable
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public WordParagraphContentsRootNode RootNode { get; private set; }

        /// <summary>
        /// Walks the whole tree again on every access, so it always reflects the current nodes,
        /// unlike the two index properties.
        /// </summary>
        public IEnumerable<WordTaraParagraphContent> AllParagraphContentNodes => RootNode.Descendants().OfType<WordTaraParagraphContent>();

        public ReadOnlyDictionary<string, WordTaraParagraphContent> IndexedParagraphContentNodesByParagraphId { get; private set; }

        public ReadOnlyCollection<WordTaraParagraphContent> IndexedParagraphContentNodesBySequence { get; private set; }

        public override void Init(Stream stream)
        {
            // Disposing the StreamReader also disposes the caller's stream.
            using (var sr = new StreamReader(stream))
            {
                RootNode = new WordParagraphContentsRootNode();
                var reader = new DocumentReader(sr);
                RootNode.ProcessLine(null, reader);
            }

            PostProcess();
        }

        public void PostProcess()
        {
            IndexAllParagraphContentNodes();
        }

        private void IndexAllParagraphContentNodes()
        {
            try
            {
                // ToDictionary throws on a duplicate ParagraphId, which sends control to the
                // fallback in the catch block. The sequence index is taken from the dictionary's
                // Values.
                IndexedParagraphContentNodesByParagraphId = new ReadOnlyDictionary<string, WordTaraParagraphContent>(AllParagraphContentNodes.ToDictionary(paraNode => paraNode.ParagraphId));
                IndexedParagraphContentNodesBySequence = new ReadOnlyCollection<WordTaraParagraphContent>(IndexedParagraphContentNodesByParagraphId.Values.ToArray());
            }
            catch
            {
                // Splits the ids into a duplicated group and a unique group. Only the first
                // duplicated id is logged, and the indexes are rebuilt from unique ids only. For
                // example, ids A, B, B, C log B and index A and C. If every id is duplicated,
                // there is no unique group and the indexes keep their previous values.
                IEnumerable<IGrouping<bool, IGrouping<string, WordTaraParagraphContent>>> duplicateParagraphs = AllParagraphContentNodes.GroupBy(paraNode => paraNode.ParagraphId).GroupBy(g => g.Count() > 1, g => g);
                foreach (IGrouping<bool, IGrouping<string, WordTaraParagraphContent>> ob in duplicateParagraphs)
                {
                    if (ob.Key)
                    {
                        Log.Warn("ParagraphId: " + ob.First().Key + " is not unique.");
                        continue;
                    }

                    IndexedParagraphContentNodesByParagraphId = new ReadOnlyDictionary<string, WordTaraParagraphContent>(ob.SelectMany(g => g).ToDictionary(paraNode => paraNode.ParagraphId));
                    IndexedParagraphContentNodesBySequence = new ReadOnlyCollection<WordTaraParagraphContent>(IndexedParagraphContentNodesByParagraphId.Values.ToArray());
                }
            }
        }

        public WordParagraphContentsStructure AddParagraphContent(string newParagraphId, string parentParagraphId, string editHtmlContent, int position)
        {
            WordParagraphContentsStructure clone = (WordParagraphContentsStructure)Clone();
            // Clone does not build the indexes, and the helper reads them, so they are built here
            // first.
            clone.IndexAllParagraphContentNodes();

            AddParagraphToParagraphContentStructure(clone, newParagraphId, parentParagraphId, editHtmlContent, position);

            clone.PostProcess();

            return clone;
        }

        public WordParagraphContentsStructure AddAllParagraphContents(IList<ParagraphDTO> paragraphs)
        {
            WordParagraphContentsStructure clone = (WordParagraphContentsStructure)Clone();
            clone.IndexAllParagraphContentNodes();

            // Negative positions are applied nearest-first (-1 before -3) and positive positions
            // in ascending order. Entries with position 0 match neither filter and are not added.
            List<ParagraphDTO> pendingAddBefore = paragraphs.Where(x => x.Position < 0).OrderByDescending(y => y.Position).ToList();
            List<ParagraphDTO> pendingAddAfter = paragraphs.Where(x => x.Position > 0).OrderBy(y => y.Position).ToList();

            PerformAddAllParagraphContents(clone, pendingAddBefore);
            PerformAddAllParagraphContents(clone, pendingAddAfter);

            clone.PostProcess();

            return clone;
        }

        private void PerformAddAllParagraphContents(WordParagraphContentsStructure clonedStructure, IList<ParagraphDTO> paragraphs)
        {
            if (!paragraphs.Any())
            {
                return;
            }

            foreach (ParagraphDTO paragraph in paragraphs)
            {
                AddParagraphToParagraphContentStructure(clonedStructure, paragraph.ParagraphId, paragraph.ParentParagraphId, paragraph.ParagraphEditHtml, paragraph.Position);
            }
        }

        /// <summary>
        /// Copies only the root node, so both index properties stay null on the new instance until
        /// it is indexed.
        /// </summary>
        public object Clone() => new WordParagraphContentsStructure
        {
            RootNode = (WordParagraphContentsRootNode)RootNode.Clone()
        };

        public WordParagraphContentsStructure DeleteParagraphContent(string newParagraphId)
        {
            WordParagraphContentsStructure clone = (WordParagraphContentsStructure)Clone();
            clone.IndexAllParagraphContentNodes();
            DeleteParagraphFromParagraphContentStructure(clone, newParagraphId);
            clone.PostProcess();
            return clone;
        }

        private void DeleteParagraphFromParagraphContentStructure(WordParagraphContentsStructure clonedStructure, string paragraphId)
        {
            // An unknown id leaves the clone unchanged, but the clone is still returned.
            if (!clonedStructure.IndexedParagraphContentNodesByParagraphId.TryGetValue(paragraphId, out WordTaraParagraphContent nodeToBeRemoved))
            {
                return;
            }

            nodeToBeRemoved.Remove();
            clonedStructure.IndexAllParagraphContentNodes();
        }

        private void AddParagraphToParagraphContentStructure(WordParagraphContentsStructure clonedStructure, string paragraphId, string parentParagraphId, string editHtmlContent, int position = 0)
        {
            // An id that is already present, or a parent id that cannot be found, leaves the
            // structure untouched.
            if (clonedStructure.IndexedParagraphContentNodesByParagraphId.ContainsKey(paragraphId))
            {
                return;
            }

            // Locate the parent from the index
            if (!clonedStructure.IndexedParagraphContentNodesByParagraphId.TryGetValue(parentParagraphId, out WordTaraParagraphContent parentNode))
            {
                return;
            }

            // The edit HTML is split on '\n' into the node's lines.
            var newNode = new WordTaraParagraphContent(paragraphId, parentParagraphId, editHtmlContent.Split(new char[] { '\n' }));
            // Locate the parent structural position
            int structuralPosition = clonedStructure.IndexedParagraphContentNodesBySequence.IndexOf(parentNode);
            // Locate the sibling position from the structural position
            int siblingPosition = structuralPosition + position;

            // if the position is beyond the max count, then add after the last one
            if (siblingPosition >= clonedStructure.IndexedParagraphContentNodesBySequence.Count)
            {
                // A position past the end places the node after the last node in the whole
                // sequence, which is not necessarily a child of the parent.
                WordTaraParagraphContent lastNode = clonedStructure.IndexedParagraphContentNodesBySequence.Last();
                lastNode.AddAfterSelf(newNode);
                clonedStructure.IndexAllParagraphContentNodes();
                return;
            }

            // if the position is lesser than 0, then add before the first one.
            if (siblingPosition < 0)
            {
                WordTaraParagraphContent firstNode = clonedStructure.IndexedParagraphContentNodesBySequence.First();
                firstNode.AddBeforeSelf(newNode);
                clonedStructure.IndexAllParagraphContentNodes();
                return;
            }

            // Only when the position is within the bound
            // Locate the correct position
            bool increment = position < 0;
            // Position 0 starts the backward walk at the parent itself.
            if (position == 0)
            {
                // Combined with the first decrement below, this makes position 0 check the parent
                // first, so the new node goes directly after the parent.
                siblingPosition++;
            }
            bool siblingLocated;
            do
            {
                siblingPosition = siblingPosition + (increment ? 1 : -1);
                WordTaraParagraphContent eachSibling = clonedStructure.IndexedParagraphContentNodesBySequence[siblingPosition];
                siblingLocated = eachSibling.ParentParagraphId == parentParagraphId || eachSibling.ParagraphId == parentParagraphId;
                if (!siblingLocated)
                {
                    continue;
                }

                // add
                if (increment)
                {
                    eachSibling.AddBeforeSelf(newNode);
                }
                else
                {
                    eachSibling.AddAfterSelf(newNode);
                }
                // Re-indexing here keeps later additions in AddAllParagraphContents working from
                // current positions.
                clonedStructure.IndexAllParagraphContentNodes();
            } while (!siblingLocated);
        }
    }
}
