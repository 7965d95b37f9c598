/*
 * Gathers what rendering the active document needs: header and skeleton strings, paragraph HTML,
 * sections with headers and footers, hyperlinks, comments and edit zones, over the inherited
 * DocumentModel.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class ActiveDocumentModel : BaseActiveDocumentModel
    {
        public IEnumerable<string> DocumentHeader { get; set; }
        public IEnumerable<string> DocumentSkeleton { get; set; }
        public bool HasAnyParagraphWithNativeChangesOrComments { get; set; }
        public IEnumerable<ParagraphHtmlDTO> ParagraphContents { get; set; }
        public List <DocumentSectionModel> Sections { get; set; }
        public HyperlinkHtmlDTO[] Hyperlinks { get; set; }
        public bool IsEvenOddHeaderFooterEnabled { get; set; }
        public List<CommentModel[][]> Comments { get; set; }
        public List<EditDTO> Zones;
        /// <summary>
        /// The check ignores case, so "PDF" also counts; it throws if Document or its
        /// FileFormatName is null.
        /// </summary>
        public bool IsActiveDocumentPdf { get { return Document.FileFormatName.ToLower().Equals("pdf");  } }
    }
}
