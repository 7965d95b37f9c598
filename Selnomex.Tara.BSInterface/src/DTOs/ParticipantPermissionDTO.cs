/*
 * Permission flags for a participant and the notification messages that go with them.
 * NotificationMessage is an immutable value type: its properties have private setters, so only its
 * two constructors set them. ParticipantPermissionDTO is a serializable set of flags plus a list
 * of such messages.
 */
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// Structure to hold notificationmessages
    /// </summary>
    public struct NotificationMessage
    {
        /// <summary>
        /// Runs the two-argument constructor first, which sets IsCached to false, then overwrites
        /// it with isCached.
        /// </summary>
        public NotificationMessage(string strMessage, string strNoticationMessageType, bool isCached) : this(strMessage, strNoticationMessageType)
        {
            this.IsCached = isCached; 
        }

        /// <summary>
        /// The : this() call zero-fills the struct, so the auto-property setters can be called
        /// before every field is assigned.
        /// </summary>
        public NotificationMessage(string strMessage, string strNoticationMessageType)
            : this()
        {
            this.Message = strMessage;
            this.NotificationMessageType = strNoticationMessageType;
            this.IsCached = false;
        }

        public string Message { get; private set;  }
        public string NotificationMessageType { get; private set; }
        public bool IsCached { get; private set; }
    }
    
    [Serializable]
    public class ParticipantPermissionDTO
    {
        /// <summary>
        /// Every flag starts false, so a new object grants nothing until each right is set.
        /// </summary>
        public bool AllowChanges = false;
        public bool AllowComment = false;
        public bool AllowGeneralComment = false;
        public bool AllowReviewProperties = false;
        public bool AllowViewReport = false;
        public bool AllowViewOriginalDocument = false;
        public bool AllowDownload = false;
        public bool AllowCustomFiltering = false;
        public bool AllowUserSettings = false;
        public bool AllowProposeChange = false;
        public bool AllowReply = false;
        public bool AllowAuthorAccept = false;
        public bool AllowAuthorClose = false;
        public bool AllowDelete = false;
        public bool AllowReopen = false;
        public bool AllowRevise = false;
        public bool AllowWithdraw = false;
        public bool IsAuthor = false;
        public bool IsOwner = false;
        public bool AllowDownloadZones = false;
        public bool AllowUploadZones = false;
        public bool AllowMakeReadOnlyZones = false;
        public bool AllowCommmentsZones = false;
        public bool AllowResetZones = false;
        /// <summary>
        /// Not initialised here; it stays null until a caller assigns a list.
        /// </summary>
        public List<NotificationMessage> NotificationMessages;
    }
}
