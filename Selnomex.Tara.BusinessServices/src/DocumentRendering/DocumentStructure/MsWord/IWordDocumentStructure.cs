/*
 * Exposes a read-only view of a parsed Word document as a tree of Tara nodes: the root, header and
 * body, then flattened sequences of paragraphs, sections, pages, footnotes and endnotes, headers
 * and footers, and native comments. Paragraphs can also be reached through indexes by paragraph ID
 * and by sequence. IsHorizontalSeparatorRendered is the only member callers can set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord
{
    public interface IWordDocumentStructure
    {
        #region Root and child nodes

        WordTaraNode                           RootNode { get; }
        WordTaraDocumentHeader                 DocumentHeaderNode { get; }
        WordTaraBody                           BodyNode { get; }
        IEnumerable<WordTaraHtml>              BodyHtmlNodes { get; }

        IEnumerable<WordNativeComment>         WordNativeCommentNodes { get; }

        /// <summary>
        /// Mixes footnotes, endnotes and native Word comments in one sequence, typed as
        /// WordTaraNode, whereas the two members beside it each hold one kind.
        /// </summary>
        IEnumerable<WordTaraNode>              FootnoteEndnoteOrWordNativeCommentNodes { get; }
        IEnumerable<WordTaraFootnoteEndnote>   FootnoteEndnoteNodes { get; }
        IEnumerable<WordTaraHeaderFooter>      HeaderFooterNodes { get; }

        IEnumerable<WordTaraParagraph>         AllParagraphNodes { get; }
        IEnumerable<WordTaraParagraph>         HeaderFooterParagraphNodes { get; }
        IEnumerable<WordTaraParagraph>         NormalParagraphNodes { get; } // Not including headers and footers
        IEnumerable<WordTaraSection>           SectionNodes { get; }
        IEnumerable<WordTaraPage>              PageNodes { get; }

        #endregion Root and child nodes

        #region Properties

        string       RootUrl { get; }
        /// <summary>
        /// Two counts side by side: one limited to the first level, the other covering all
        /// paragraphs.
        /// </summary>
        int          FirstLevelParagraphCount { get; }
        int          TotalParagraphCount { get; }
        bool         RequiresIncrementalLoading { get; }
        bool         HasAnyParagraphWithNativeChangesOrComments { get; }
        bool         IsHorizontalSeparatorRendered { get; set; }

        /// <summary>
        /// Read-only wrappers, so callers cannot add, remove or replace entries in either index.
        /// </summary>
        ReadOnlyDictionary<string, WordTaraParagraph> IndexedParagraphNodesByParagraphId { get; }
        ReadOnlyCollection<WordTaraParagraph>         IndexedParagraphNodesBySequence { get; }
        IReadOnlyDictionary<string, float>            IndexedSectionWidths { get; }

        HyperlinkHtmlDTO[]          Hyperlinks { get; }

        #endregion Properties
    }
}
