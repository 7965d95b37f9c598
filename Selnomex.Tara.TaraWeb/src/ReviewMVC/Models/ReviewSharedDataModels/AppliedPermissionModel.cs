/*
 * Set of yes/no permissions applied in a review, covering comments, changes, author actions,
 * downloads, settings and zone operations. The flags are independent; nothing here derives one
 * from another. Every flag is false unless set, so a new instance allows nothing.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class AppliedPermissionModel
    {
        public bool AllowChanges { get; set; }

        public bool AllowReply { get; set; }

        public bool AllowComment { get; set; }

        public bool AllowGeneralComment { get; set; }
        
        public bool AllowReviewProperties { get; set; }

        public bool AllowViewReport { get; set; }

        public bool AllowViewOriginalDocument { get; set; }

        public bool AllowDownloadWithComments { get; set; }

        public bool AllowDownload { get; set; }
        
        public bool AllowCustomFiltering { get; set; }

        public bool AllowUserSettings { get; set; }
        
        public bool AllowProposeChange { get; set; }

        public bool AllowAuthorAccept { get; set; }

        public bool AllowAuthorClose { get; set; }

        public bool AllowDelete { get; set; }

        public bool AllowReopen { get; set; }

        public bool AllowCommentAttachment { get; set; }

        public bool AllowMerge { get; set; }

        public bool AllowRevise { get; set; }
        
        public bool AllowWithdraw { get; set; }

        public bool AllowDeleteZones { get; set; }

        public bool AllowEditZones { get; set; }

        public bool AllowDownloadZones { get; set; }

        public bool AllowUploadZones { get; set; }

        public bool AllowResetZones { get; set; }

        /// <summary>
        /// These last two are public fields rather than properties, unlike the rest of the class.
        /// </summary>
        public bool AllowMakeReadOnlyZones;

        public bool AllowCommmentsZones;
    }
}
