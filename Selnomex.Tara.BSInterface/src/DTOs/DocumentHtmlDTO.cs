/*
 * Carries a document rendered to HTML: optional header and skeleton markup, the paragraph content,
 * the sections with their headers and footers, the hyperlinks, and flags that tell the client how
 * to load the document.
 */
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class DocumentHtmlDTO
    {
        public int DocumentId;
        public IEnumerable<string> DocumentHeader;
        public IEnumerable<string> DocumentSkeleton;
        public IEnumerable<ParagraphHtmlDTO> ParagraphContents;
        public IEnumerable<DocumentSectionDTO> Sections;
        public HyperlinkHtmlDTO[] Hyperlinks;
        public bool IsEvenHFDifferent;
        public bool RequiresIncrementalLoading;
        public bool HasAnyParagraphWithNativeChangesOrComments;
    }
}
