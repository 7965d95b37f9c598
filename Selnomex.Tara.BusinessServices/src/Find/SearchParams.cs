/*
 * Carries one find request: the login, the review and document, the keyword in original and
 * effective form, the search options, and the review, document, section and zone DTOs.
 * CommentTexts holds one paragraph's raw texts together with the search and highlight forms that
 * TextNormalizer builds from them.
 */
using System.Diagnostics.CodeAnalysis;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared.FileFormats.MSWord;

namespace Selnomex.Tara.BusinessServices.Find
{
    public class SearchParams
    {
        public LoginContext LoginContext { get; set; }

        public int ReviewId { get; set; }

        public int DocumentId { get; set; }

        public ListCommentParamsDTO ListCommentParamsDto { get; set; }

        public string OriginalKeyword { get; set; }

        public bool IncludesCommentsAndOpenChanges { get; set; }

        public bool IsCaseSensitive { get; set; }

        public bool IsAccentSensitive { get; set; }

        public bool IsRegularExpression { get; set; }

        public bool KeywordContainsNonEnglishChars { get; set; }

        public string EffectiveKeyword { get; set; }

        public ParticipantDTO CurrentParticipantDto { get; set; }

        public ReviewDTO ReviewDto { get; set; }

        public DocumentDTO DocumentDto { get; set; }
        
        public bool BreakMatches { get; set; }

        /// <summary>
        /// The array properties start empty rather than null, so callers can iterate them without a
        /// null check.
        /// </summary>
        public SectionDTO[] SectionDtos { get; set; } = new SectionDTO[0];

        public EditDTO[] EditZoneDtos { get; set; } = new EditDTO[0];

        public string[] EditZoneParagraphIds { get; set; } = new string[0];

        public ExtendedEditRoleDTO[] ReviewZoneDtos { get; set; } = new ExtendedEditRoleDTO[0];

        public string[] ReviewZoneParagraphIds { get; set; } = new string[0];

        public string[] TocParagraphIds { get; set; } = new string[0];
    }

    public class CommentTexts
    {
        public string ParagraphId { get; set; }

        public string ParagraphText { get; set; }

        /// <summary>
        /// Built from ParagraphText with accents removed and case kept, so highlight spans show the
        /// original casing.
        /// </summary>
        public string ParagraphTextForHighlight { get; set; }

        public bool IsParagraphTextContainsXml { get; set; }

        public string CommentText { get; set; }

        /// <summary>
        /// The comment and reconcile highlight forms always keep line breaks and edge spacing, and
        /// never get XML refinement.
        /// </summary>
        public string CommentTextForHighlight { get; set; }

        public string ReconcileText { get; set; }

        public string ReconcileTextForHighlight { get; set; }

        /// <summary>
        /// Built like ParagraphTextForHighlight, but always with text structure preserved, whatever
        /// the normalizer's setting.
        /// </summary>
        public string ParagraphTextForHighlightIndex { get; set; }
    }
}
