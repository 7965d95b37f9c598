using System;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    /// <summary>
    /// A SyncFailure represents a failure to synchronise a named external object.
    /// These are not exceptions because they represent individual failures to synchronise data
    /// that does not prevent the synchronisation of other data. When synchronizing 
    /// multiple records, a SyncFailure will be provided against each record that could not be 
    /// synchronised, and the synchronization of other records will continue.
    /// Exceptions on the other hand occur when there is a problem that prevents the entire
    /// synchronization from completing.
    /// </summary>
    internal class SyncFailure
    {
        public Exception Error { get; }
        public SyncAction Action { get; }
        public string ObjectKey { get; }

        public SyncFailure(SyncAction action, string objectKey, Exception error)
        {
            // Every failure must carry an exception, because callers read Error.Message when
            // reporting failures.
            if (error == null)
            {
                throw new ArgumentException($"Attempt to construct SyncFailure with no error parameter - Action {action} Object {objectKey}");
            }
            
            Action = action;
            Error = error;
            ObjectKey = objectKey;
        }

        /// <summary>
        /// The int and ExternalUserKey overloads only turn the key into text, so ObjectKey is
        /// always a string.
        /// </summary>
        public SyncFailure(SyncAction action, int objectKey, Exception error) :
            this(action, objectKey.ToString(), error)
        {
        }

        public SyncFailure(SyncAction action, ExternalUserKey objectKey, Exception error) :
            this(action, objectKey.ToString(), error)
        {
        }

        public enum SyncAction
        {
            ReadGroup,
            ReadUser,
            MatchUser,
            UpdateUser,
            MatchGroupMember,
            DeleteGroupMember,
            UpdateGroupMember
        }
    }
}
