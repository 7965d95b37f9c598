/*
 * Serializable bundle of options for rendering a document with its review markup. It covers which
 * document, review, edit and subject to use, what to show, paragraph id lists, the caller's
 * rights, temporary folders and format switches. Every member is a plain auto-property with no
 * checks, so arrays and references stay null and numbers zero until they are set.
 * GetIsBurnRedaction is the only logic, and it reads one attribute of the CustomSelection element.
 */
using System;
using System.Xml;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// Don't call it DocumentMarkupParamDTO because it (DocumentMarkupParamDTO) is now a class 
    /// which will be passed to servlet in string format
    /// </summary>
    [Serializable]
    public class DocMarkUpParamsDTO
    {
        public int DocumentId { get; set; }
        public int ReviewId { get; set; }
        public int EditId { get; set; }
        public int SubjectId { get; set; }

        public bool OrigFormat { get; set; }
        public bool ShowMarkup { get; set; }
        public bool ShowEdit { get; set; }
        public bool ShowBookmark { get; set; }
        public bool ShowEditDownload { get; set; }

        public bool IncludeParagraphIds { get; set; }
        public string SectionId { get; set; }
        public string DocumentPart { get; set; }
        public string TrackedChangeMode { get; set; }

        public bool HighlightParagraph { get; set; }
        public string InlineEditing { get; set; }
        public bool IsTabletModeAllowed { get; set; }

        public ListCommentParamsDTO ListCommentParamsDTO { get; set; }
        /// <summary>
        /// Optional XML element; null is allowed and makes GetIsBurnRedaction return true without
        /// reading any attribute.
        /// </summary>
        public XmlElement CustomSelection { get; set; }
        public bool ReconReport { get; set; }
        public int ModificationCount { get; set; }
        public int EditVersion { get; set; }

        public bool SavedEditZone { get; set; }

        public string Vid { get; set; }
        public bool XmlMode { get; set; }
        public DateTime LastUpdate { get; set; }
        public string[] CommentParaIds { get; set; }
        public string[] BookmarkParaIds { get; set; }
        public string[] EditParaIds { get; set; }
        public string[] DeletedParaIds { get; set; }
        public int refreshInterval { get; set; }
        public bool IsInOfflineMode { get; set; }
        public string ServerVersion { get; set; }
        public bool ReferenceOnly { get; set; }
        public string ReviewStatus { get; set; }

        public string DefaultReviewZoneRole { get; set; }
        public bool HasContributorRight { get; set; }
        public bool HasAuthorRight { get; set; }
        public bool HasCommentRight { get; set; }
        public bool HasProposeChangeRight { get; set; }
        public bool IsReviewZoneEnabled { get; set; }
        public bool IsRequiredUpdateFieldCode { get; set; }

        public string TemporaryDirectoryForZip { get; set; }
        public string TemporaryDirectoryForAllReconcileReport { get; set; }
        public bool HasDelegates { get; set; }

        public bool ProtectDownloadedDocument { get; set; }
        public bool ShowPageBorders { get; set; }
        public bool IsHTML5Mode { get; set; }
        public bool IsFlightMode { get; set; }
        public bool IsClone { get; set; }
        public string CustomTag { get; set; }
        public string FileType { get; set; }

        /// <summary>
        /// Whether redactions are burnt into a PDF download. This is the burnAllRedaction
        /// attribute of CustomSelection; without a selection or the attribute, redactions are
        /// burnt.
        /// </summary>
        public bool GetIsBurnRedaction()
        {
            // The null test has to come first because || stops before HasAttribute is called on a
            // missing element; a present element without the attribute also returns true.
            if (CustomSelection == null || !CustomSelection.HasAttribute("burnAllRedaction"))
            {
                return true;
            }
            // XmlConvert.ToBoolean accepts only "true", "false", "1" or "0", with surrounding
            // whitespace trimmed, so "0" gives false, while "True", "yes" or an empty value throw
            // FormatException.
            return XmlConvert.ToBoolean(CustomSelection.GetAttribute("burnAllRedaction"));
        }
    }
}
