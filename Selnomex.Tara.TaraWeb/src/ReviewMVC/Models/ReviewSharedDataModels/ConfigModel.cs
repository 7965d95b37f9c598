/*
 * Carries review-page settings as plain get/set values: refresh and countdown timing, truncation
 * limits, which buttons and links are allowed, comment categories, status codes, accept and close
 * reasons, upload limits and help links. It holds no behavior, and LayoutModel exposes it through
 * its Config property.
 */
using System.Collections.Generic;
using System.Web.Mvc;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class ConfigModel
    {
        public int PrioritizedMaxParagraph { get; set; }
        public string LastRefreshDateTime { get; set; }
        public NavigationPanelModel NavigationPanel { get; set; }
        /// <summary>
        /// Nothing here keeps MinimunWordsForTruncation below MaximumWordsBeforeTruncation; both
        /// are raw ints.
        /// </summary>
        public int MaximumWordsBeforeTruncation { get; set; }
        public int MinimunWordsForTruncation { get; set; }
        public string Ellipsis { get; set; }
        public bool AllowClassicInterface { get; set; }
        public bool CommentNumberEnabled { get; set; }
        public bool AgreeDisagreeEnabled { get; set; }
        public string DefaultAcceptCommentReason { get; set; }
        /// <summary>
        /// SelectListItem comes from ASP.NET MVC, so these lists can go straight to MVC dropdown
        /// helpers such as DropDownList.
        /// </summary>
        public IEnumerable<SelectListItem> AcceptCommentReasons { get; set; }
        public string DefaultCloseCommentReason { get; set; }
        public string DefaultWithdrawCommentReason { get; set; }
        public IEnumerable<SelectListItem> CloseCommentReasons { get; set; }
        public string DefaultMergeChangesReason { get; set; }
        public string DefaultMergeReason { get; set; }
        public int AutoRefreshRate { get; set; }
        public bool AutoRefreshEnabled { get; set; }
        public bool MandatoryCategorization { get; set; }
        public bool AllowAnnotationButton { get; set; }
        public bool AllowProposedChangeButton { get; set; }
        public bool AllowRedactionButton { get; set; }
        public bool AllowStickyNoteButton { get; set; }
        public bool AllowImportPdfAnnotationsLink { get; set; }
        /// <summary>
        /// Kept as one raw string next to CommentSubCategoryDelimiter; nothing here splits it,
        /// unlike CommentCategories, which is already a list.
        /// </summary>
        public string MultiLevelCommentCategories { get; set; }
        public string CommentSubCategoryDelimiter { get; set; }
        public IEnumerable<SelectListItem> CommentCategories { get; set; }
        /// <summary>
        /// These are key/value pairs rather than a dictionary, so order is kept and duplicate keys
        /// are not rejected.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> CommentStatusCodes { get; set; }
        public bool ShowQuickAccept { get; set; }
        public bool ShowAcceptWithReason { get; set; }
        public bool DefaultAcceptsWithReason { get; set; }
        public bool ShowQuickClose { get; set; }
        public bool ShowCloseWithReason { get; set; }
        public bool DefaultClosesWithReason { get; set; }
        public int CountDownTimerRefreshPeriodInSecond { get; set; }
        public bool AllowCountDownTimer { get; set; }
        public IEnumerable<string> EnableFileFormatsForUpload { get; set; }
        public bool AllowToggleAddParagraph { get; set; }
        public string HelpURL { get; set; }
        public string OptionalHelpURL { get; set; }
        /// <summary>
        /// The value is an int, so the largest limit it can hold is 2,147,483,647 bytes, just under
        /// 2 GiB.
        /// </summary>
        public int MaxUploadFileSizeLimitBytes { get; set; }
        public int InlineEditorMaxParagraphThreshold { get; set; }
        public int RenderMaxPageThreshold { get; set; }
        public string ServerVersion { get; set; }
        public bool EnableTelemetry { get; set; }
        public string JalroroApplicationId { get; set; }
        public string JalroroOrgId { get; set; }
        public bool AllowFindReplace { get;  set; }
        public bool AllowFindRedact { get;  set; }
    }
}
