/*
 * Defines the status vocabulary of the interface: a ZoneStatus enum, one-letter type codes naming
 * each status family, and the string codes within each family, with review and participant codes
 * paired to int sequence numbers. Letters recur across families ("P" is review in progress,
 * participant in progress, queue processing, edit published and published yes), so a code means
 * something only together with its family. Only comment codes get readable text, taken from
 * BSIResource, either one at a time or as a code-to-text dictionary built from that single lookup.
 */
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface
{
    using Selnomex.Tara.BSInterface.DTOs;
    using App_GlobalResources;
    public class StatusCodes
    {
        public interface Methods
        {
            StatusCodeDTO[] ListStatusCodes();
        }

        /// <summary>
        /// Members take implicit values from 0 in declaration order, so CannotGetStatus is 0 and is
        /// what an unassigned ZoneStatus holds, and CancelDigestMismatchReset is 22; inserting or
        /// reordering members changes every later value.
        /// </summary>
        public enum ZoneStatus
        {
            CannotGetStatus,
            Generating,
            Failed,
            Published,
            PublishedReadOnly,
            DownloadedForEditing,
            NotStarted,
            Completed,
            // Review zone states.
            New,
            OK,
            Available,
            Pending,
            Awaiting,
            Locked,
            LockedByMonitor,
            InLock,
            ReadOnly,
            SharedForEditing,
            PendingForward,
            PendingForwardBack,
            Released,
            Returned,
            CancelDigestMismatchReset
        }
        //ReviewStatus
	    public const string STATUS_TYPE_REVIEW = "R";

        //Participant Status
        public const string STATUS_TYPE_PARTICIPANT = "P";

        //Comment Status
        public const string STATUS_TYPE_COMMENT = "C";

        //Queue Status
        public const string STATUS_TYPE_QUEUE = "Q";
	    /// <summary>
	    /// Type letter for the STATUS_EDIT_* codes. A type letter and a status code can be equal
	    /// strings with different meanings: the edit version type "H" is also the review on-hold
	    /// code.
	    /// </summary>
	    public const string STATUS_TYPE_EDIT = "E";
        //Edit Version Status
            public const string STATUS_TYPE_EDIT_VERSION = "H";


        //Review Status
        public const string STATUS_REVIEW_NOT_STARTED = "N";
        /// <summary>
        /// Sequence numbers run 1 to 7 in declaration order, not alphabetically by code: on hold
        /// "H" is 2, closed "C" is 6 and completed "T" is 7, so sorting by code and sorting by
        /// sequence give different orders.
        /// </summary>
        public const int STATUS_SEQ_REVIEW_NOT_STARTED = 1;
        public const string STATUS_REVIEW_ON_HOLD = "H";
        public const int STATUS_SEQ_REVIEW_ON_HOLD = 2;
        public const string STATUS_REVIEW_STARTING = "S";
        public const int STATUS_SEQ_REVIEW_STARTING = 3;
        public const string STATUS_REVIEW_IN_PROGRESS = "P";
        public const int STATUS_SEQ_REVIEW_IN_PROGRESS = 4;
        public const string STATUS_REVIEW_OVERDUE = "O";
        public const int STATUS_SEQ_REVIEW_OVERDUE = 5;
        public const string STATUS_REVIEW_CLOSED = "C";
        public const int STATUS_SEQ_REVIEW_CLOSED = 6;
        public const string STATUS_REVIEW_COMPLETED = "T";
        public const int STATUS_SEQ_REVIEW_COMPLETED = 7;

        //Participant Status
        public const string STATUS_PARTICIPANT_NOT_STARTED = "N";
        /// <summary>
        /// Same pattern from 1 to 5, with owner "O" last at 5, after completed "C" at 4.
        /// </summary>
        public const int STATUS_SEQ_PARTICIPANT_NOT_STARTED = 1;
        public const string STATUS_PARTICIPANT_IN_PROGRESS = "P";
        public const int STATUS_SEQ_PARTICIPANT_IN_PROGRESS = 2;
        public const string STATUS_PARTICIPANT_OFFLINE = "F";
        public const int STATUS_SEQ_PARTICIPANT_OFFLINE = 3;
        public const string STATUS_PARTICIPANT_COMPLETED = "C";
        public const int STATUS_SEQ_PARTICIPANT_COMPLETED = 4;
        public const string STATUS_PARTICIPANT_OWNER = "O";
        public const int STATUS_SEQ_PARTICIPANT_OWNER = 5;

        //Comment Status
        public const string STATUS_COMMENT_OPEN = "O";
        /// <summary>
        /// Comment codes must stay distinct from each other, since GetCommentStatusDescription
        /// switches on them and duplicate case labels do not compile.
        /// </summary>
        public const string STATUS_COMMENT_ACCEPTED = "A";
        public const string STATUS_COMMENT_REJECTED = "R";
        public const string STATUS_COMMENT_CLOSED = "C";
        public const string STATUS_COMMENT_MERGED = "M";
        public const string STATUS_COMMENT_WITHDRAWN = "W";
        public const string STATUS_COMMENT_IGNORE = "I";

        //Queue Status

        public const string STATUS_QUEUE_NONE = "N";
        public const string STATUS_QUEUE_QUEUED = "Q";
        public const string STATUS_QUEUE_PROCESSING = "P";
        public const string STATUS_QUEUE_FAILED = "F";
        public const string STATUS_QUEUE_COMPLETE = "C";

        //Edit Status
        public const string STATUS_EDIT_PUBLISHED = "P";
        public const string STATUS_EDIT_EDITING = "E";
        public const string STATUS_EDIT_FINAL = "F";
        public const string STATUS_EDIT_GENERATING_PUBLISH = "G";
        public const string STATUS_EDIT_GENERATING_FINAL = "L";

        //Edit Version Status
        public const string STATUS_EDIT_VERSION_SAVED = "S";
        public const string STATUS_EDIT_VERSION_FAILED = "F";
        public const string STATUS_EDIT_VERSION_GENERATING = "G";
        public const string STATUS_EDIT_VERSION_REVISED = "R";
        public const string STATUS_EDIT_VERSION_PUBLISHED = "P";
        /// <summary>
        /// This is the only two-letter version code; the action codes below reuse "S", "R", "P" and
        /// "PF" as the same strings as the matching version codes.
        /// </summary>
        public const string STATUS_EDIT_VERSION_PUBLISHED_FINAL = "PF";

        //Edit Version for action (For audit trail)
        public const string STATUS_EDIT_ACTION_SAVE = "S";
        public const string STATUS_EDIT_ACTION_REVISE = "R";
        public const string STATUS_EDIT_ACTION_PUBLISH = "P";
        public const string STATUS_EDIT_ACTION_PUBLISH_FINAL = "PF";
        public const string STATUS_EDIT_ACTION_REVISE_SAVED = "RS";
        public const string STATUS_EDIT_ACTION_PUBLISH_SAVED = "PS";
        public const string STATUS_EDIT_ACTION_PUBLISH_FINAL_SAVED = "PFS";
        public const string STATUS_EDIT_ACTION_REVERT_LAST_SAVED = "RLS";
        public const string STATUS_EDIT_ACTION_REVERT_LAST_REVISION = "RLR";
        public const string STATUS_EDIT_ACTION_CANCEL = "C";

        public const string STATUS_PUBLISHED_NO = "N";
        public const string STATUS_PUBLISHED_YES = "P";

        /// <summary>
        /// Returns the resource text for six codes; ignore "I", any other string and null match no
        /// case and fall out to string.Empty. For example, "M" gives the merged text and "X" gives
        /// an empty string.
        /// </summary>
        public static string GetCommentStatusDescription(string statusCode)
        {
            switch (statusCode)
            {
                case STATUS_COMMENT_OPEN: return BSIResource.BSIResource_CommentStatusDesc_Open;
                case STATUS_COMMENT_ACCEPTED: return BSIResource.BSIResource_CommentStatusDesc_Accepted;
                case STATUS_COMMENT_REJECTED: return BSIResource.BSIResource_CommentStatusDesc_Rejected;
                case STATUS_COMMENT_WITHDRAWN: return BSIResource.BSIResource_CommentStatusDesc_Withdrawn;
                case STATUS_COMMENT_CLOSED: return BSIResource.BSIResource_CommentStatusDesc_Closed;
                case STATUS_COMMENT_MERGED: return BSIResource.BSIResource_CommentStatusDesc_Merged;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns a new dictionary on each call with six keys: O, A, R, I, M and W. Closed "C" is
        /// not a key, though its text appears as a value. The keys are distinct, so no Add call
        /// throws.
        /// </summary>
        public static IDictionary<string, string> GetCommentStatusDescriptionList(bool toDisplayOnly = false)
        {
            IDictionary<string, string> d = new Dictionary<string, string>();

            d.Add(STATUS_COMMENT_OPEN, GetCommentStatusDescription(STATUS_COMMENT_OPEN));
            d.Add(STATUS_COMMENT_ACCEPTED, GetCommentStatusDescription(STATUS_COMMENT_ACCEPTED));
            // With toDisplayOnly true, rejected "R" shows the closed text, so "R" and "I" both
            // read as closed; with false, "R" keeps the rejected text.
            if (toDisplayOnly)
                d.Add(STATUS_COMMENT_REJECTED, GetCommentStatusDescription(STATUS_COMMENT_CLOSED));
            else
                d.Add(STATUS_COMMENT_REJECTED, GetCommentStatusDescription(STATUS_COMMENT_REJECTED));
            // Ignore gets the closed text in both modes, since its own code would describe as an
            // empty string.
            d.Add(STATUS_COMMENT_IGNORE, GetCommentStatusDescription(STATUS_COMMENT_CLOSED));
            d.Add(STATUS_COMMENT_MERGED, GetCommentStatusDescription(STATUS_COMMENT_MERGED));
            d.Add(STATUS_COMMENT_WITHDRAWN, GetCommentStatusDescription(STATUS_COMMENT_WITHDRAWN));
            return d;
        }

    }

}
