/*
 * Gathers the ReviewManager's shared types and small helpers: enums for review transitions and
 * notification kinds, a map from each notification kind to its localized message, and thin public
 * checks. Most helpers hand work to services reached through _bsMgr, the lazy validator, the
 * template manager or the clone handler factory, then reduce the answer to a bool, string or DTO
 * array. ListReviewDocumentDtos turns review documents into DTOs and marks those whose preparation
 * timed out. TransformTitle wraps a title in a prefix and suffix and shortens only the middle part
 * when the result is too long.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using log4net;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Cache;
using Selnomex.Tara.BusinessServices.CloneReview;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Template;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Utils = Selnomex.Tara.Common.Utils;

namespace Selnomex.Tara.BusinessServices 
{
    public partial class ReviewManager : IReviewManager
    {
        /// <summary>
        /// Logger named after the declaring class, which is found by reflection when the type is
        /// initialized.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private enum Transition
        {
            NONE,
            STARTING,
            STARTED,
            CLOSE,
            FAILING,
            ERROR,
            COMPLETE,
            REOPEN,
        }
        private enum NotificationMessageType
        {
            NoMessage = 0,
            ViewerOnlyInReview,
            ReplyOnlyInReview,
            CommentOnlyInReview,
            ProposeChangeOnlyInReview,
            CloseOnlyInReview,
            DelegatedInReview,
            CannotMakeCommentOnMultiphaseParentReview,
            CannotMakeCommentUntilMultiphaseReviewHasStarted,
            NoPermissionToMakeComment,
            NoPermissionToMakeChange,
            NoPermissionToMakeCommentOrChange,
            ReviewIsCompleted,
            ReviewIsClosed,
        }
        /// <summary>
        /// Each entry takes an object type name. Only ViewerOnlyInReview, CommentOnlyInReview and
        /// NoPermissionToMakeCommentOrChange give a different message when the name is exactly
        /// "Template"; the others ignore the argument. NoMessage has no entry, so a caller must not
        /// look it up with the indexer.
        /// </summary>
        private static readonly IDictionary<NotificationMessageType, Func<string,string>> NotificationMap = new Dictionary<NotificationMessageType, Func<string, string>>
        {
            {
                NotificationMessageType.ViewerOnlyInReview, objectTypeName =>
                objectTypeName == "Template" ?
                    BSResource.ViewerOnlyInTemplate :
                    BSResource.ViewerOnlyInReview
            },
            {
                NotificationMessageType.ReplyOnlyInReview, objectTypeName => BSResource.ReplyOnlyInReview
            },
            {
                NotificationMessageType.CommentOnlyInReview, objectTypeName =>
                    objectTypeName == "Template" ?
                    BSResource.CommentOnlyInTemplate :
                    BSResource.CommentOnlyInReview
            },
            {
                NotificationMessageType.ProposeChangeOnlyInReview, objectTypeName => BSResource.ProposeChangeOnlyInReview
            },
            {
                NotificationMessageType.CloseOnlyInReview, objectTypeName => BSResource.CloseOnlyInReview
            },
            {
                NotificationMessageType.DelegatedInReview, objectTypeName => BSResource.DelegatedInReview
            },
            {
                NotificationMessageType.ReviewIsCompleted, objectTypeName => BSResource.ReviewIsCompleted
            },
            {
                NotificationMessageType.ReviewIsClosed, objectTypeName => BSResource.ReviewIsClosed
            },
            {
                NotificationMessageType.CannotMakeCommentOnMultiphaseParentReview, objectTypeName =>
                    BSResource.CannotMakeCommentOnMultiphaseParentReview
            },
            {
                NotificationMessageType.CannotMakeCommentUntilMultiphaseReviewHasStarted, objectTypeName =>
                    BSResource.CannotMakeCommentUntilMultiphaseReviewHasStarted
            },
            {
                NotificationMessageType.NoPermissionToMakeComment, objectTypeName =>
                    BSResource.NoPermissionToMakeComment
            },
            {
                NotificationMessageType.NoPermissionToMakeChange, objectTypeName =>
                    BSResource.NoPermissionToMakeChange
            },
            {
                NotificationMessageType.NoPermissionToMakeCommentOrChange, objectTypeName =>
                    objectTypeName == "Template" ?
                    BSResource.NoPermissionToMakeCommentOrChangeInTemplate :
                    BSResource.NoPermissionToMakeCommentOrChange
            },
        };

        /// <summary>
        /// Asks for the review's "EmailOptions" setting whose first string parameter is
        /// "Invitation"; the setting's presence, not its value, decides the answer.
        /// </summary>
        public bool InvitationsEnabled(RdbTransaction trans, int reviewId)
        {
            var settingsDto = new SettingsDTO
            {
                RefObjectType = "Review",
                RefObjectId = reviewId,
                EntryName = "EmailOptions",
                StringParam1 = "Invitation"
            };

            var settings = _bsMgr.SettingsManager.ListSettings(
                trans,
                null,
                settingsDto,
                0,
                1,
                null
            );

            // One match means invitations are on; zero matches means they are off.
            return settings.Count == 1;
        }

        private void SaveDocToFilestore(Document document, FileContentDTO[] fileContents)
        {
            // The adapter is picked by the document's format name, so the content is written in
            // that format's own way.
            var fileFormatAdapter = _bsMgr.FileFormatManager.GetFileFormatAdapter(document.FormatName);
            // The modification count goes with the object id, so the files are stored against the
            // document's current revision.
            fileFormatAdapter.SaveDocumentToFilestore(document.ObjectId, document.ModificationCount, fileContents);
        }

        private ReviewDocumentDTO[] ListReviewDocumentDtos(ref ReviewDocumentListArgs args)
        {
            // Runs without a transaction, so the read is not joined to any caller's unit of work.
            var reviewDocuments = ListReviewDocuments((RdbTransaction)null, args.reviewId, args.includeReferenceOnly, args.includeNonPrepared);
            
            var reviewDtos = BusinessObjectManager.BusinessObjectsToDtos<ReviewDocumentDTO>(reviewDocuments);

            // IDs of documents in this review whose preparation stopped because of a timeout.
            var timeoutDocumentIDs = ListPreparationTimeoutDocumentIDs(null, args.reviewId);
            foreach (var rd in reviewDtos.Where(rd => timeoutDocumentIDs.Contains(rd.DocumentId)))
            {
                // A DTO without a nested document has nowhere to hold the flag and is left
                // unchanged.
                if (rd.DocumentDTO != null)
                {
                    rd.DocumentDTO.PreparationFailedDueToTimeout = true;
                }
            }

            return reviewDtos.ToArray();
        }


        /// <summary>
        /// Carries the review id and the two filter flags into ListReviewDocumentDtos as one value.
        /// </summary>
        private struct ReviewDocumentListArgs
        {
            public ReviewManager manager;

            public int reviewId;

            public bool includeReferenceOnly;

            public bool includeNonPrepared;
        }

        public bool AllowDoCloneReview(LoginContext loginContext, int reviewId)
        {
            // The validator is built on first use and then reused.
            return _lazyValidator.Value.AllowDoCloneReview(loginContext, reviewId);
        }

        public bool AllowDoCloneTemplate(LoginContext loginContext, int reviewId)
        {
            return _templateManager.AllowDoCloneTemplate(loginContext, reviewId);
        }

        public CloneResult<int, IReadOnlyList<string>> CloneReview(LoginContext loginContext, CloneReviewParamsDTO cloneReviewParamsDto)
        {
            // The factory chooses the handler from the parameters, so the kind of clone depends on
            // the DTO's contents.
            var cloneReviewHandler = _cloneReviewHandlerFactory(cloneReviewParamsDto);
            return cloneReviewHandler.Clone(loginContext, cloneReviewParamsDto);
        }

        public bool IsReviewTitleUnique(LoginContext loginContext, int reviewId, string title)
        {
            // The validator is tied to this review id, and the title is checked in that context.
            var settings = new ReviewValidatorSettings {ReviewId = reviewId};
            var validator = new ReviewValidator(loginContext, this, settings);
            return validator.ValidateTitle(title);
        }

        /// <summary>
        /// Transform the original title to a title of the Tara standard.
        /// The length of the final title should not be over 'MaxTitleLength'.
        /// The textArea would be un-editable if the title were over 'MaxTitleLength'.
        /// Tara standard title: <prefix><origin-title><suffix>
        /// </summary>
        /// <param name="title">the origin title</param>
        /// <param name="prefix"></param>
        /// <param name="suffix"></param>
        public string TransformTitle(string title, string prefix, string suffix)
        {
            var finalTitle = prefix + title + suffix;
            // Only an over-long result is cut; a short one is returned as built.
            if (finalTitle.Length > MaxTitleLength)
            {
                // Prefix and suffix stay whole, and only the original title is trimmed. For
                // example, with a limit of 20, prefix "Copy of " (8 characters), no suffix and a
                // 15-character title, the total is 23, so titleLength is 12 and the first 12
                // characters of the title are kept.
                var titleLength = MaxTitleLength - prefix.Length - suffix.Length;
                finalTitle = prefix + title.Substring(0, titleLength) + suffix;
            }
            return finalTitle;
        }

        public bool IsOpinionEnabled(LoginContext loginContext, int reviewId)
        {
            // Reads the review's "Opinion" configuration entry; the two null arguments are passed
            // unchanged.
            var config = _bsMgr.ConfigManager.GetConfiguration(
                null,
                null,
                ObjectType.REVIEW,
                reviewId,
                "Opinion"
            );
            // An empty first parameter turns the feature off before it is trimmed.
            if(Utils.StringIsEmpty(config.StringParam1))
            {
                return false;
            }
            // A value made only of whitespace also counts as off; any other text turns opinions
            // on.
            return config.StringParam1.Trim().Length > 0;
        }
    }
}
