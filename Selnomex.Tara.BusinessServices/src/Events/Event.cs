/*
 * A typed facade over an EventManager that maps each business-services event name to a strongly
 * typed handler property. The string constants serve as the keys. Each setter stores the given
 * delegate under its constant through SetHandler. Each getter reads the delegate back through
 * GetHandler and casts it to the EventHandler type of that event. The argument classes use the
 * same constants, so a handler registered here and the arguments raised for it share one name.
 */
using System;
using Selnomex.Tara.BSInterface.Events;

namespace Selnomex.Tara.BusinessServices.Events
{
    public class Event
    {
        /// <summary>
        /// Every accessor goes through this manager, so constructing Event with a null manager
        /// makes each get or set throw NullReferenceException.
        /// </summary>
        private EventManager _eventMgr;
        /// <summary>
        /// These string values are the storage keys in the event manager, and the argument classes
        /// also pass them to their base constructor. Changing a value therefore moves both the
        /// handler slot and the name the arguments report.
        /// </summary>
        public const string EVT_OnUserLogin = "BSManager.OnUserLogin";
        public const string EVT_OnLoginFailure = "BSManager.LoginFailure";
        public const string EVT_OnUpdateReview = "BSManager.UpdateReview";
        public const string EVT_OnDeleteReview = "BSManager.DeleteReview";
        public const string EVT_OnBusinessObjectPreUpdate = "BSManager.BusinessObjectPreUpdate";
        public const string EVT_OnBusinessObjectPostUpdate = "BSManager.BusinessObjectPostUpdate";
        public const string EVT_OnBusinessObjectPreDelete = "BSManager.BusinessObjectPreDelete";
        public const string EVT_OnBusinessObjectPostDelete = "BSManager.BusinessObjectPostDelete";
        public const string EVT_OnBeginTransaction = "BSManager.BeginTransaction";
        public const string EVT_OnPreCommit = "BSManager.PreCommit";
        public const string EVT_OnPostCommit = "BSManager.PostCommit";
        public const string EVT_OnRollback = "BSManager.Rollback";
        public const string EVT_OnSqlCommand = "BSManager.SqlCommand";
        public const string EVT_FileUpload = "BSManager.FileUpload";
        public const string EVT_FileDownload = "BSManager.FileDownload";
        public const string BsManagerOnPreRenderReconReport = "BSManager.OnPreRenderReconReport";
        public const string BsManagerOnPreProcessXsl = "BSManager.OnPreProcessXsl";
        public const string BsManagerOnRenderOriginalText = "BSManager.OnRenderOriginalText";
        public const string BsManagerOnSetParticipantParam = "BSManager.OnSetParticipantParam";

        //constructor
        public Event(EventManager eventMgr)
        {
            _eventMgr = eventMgr;
        }
        
        /// <summary>
        /// User login has no dedicated argument class, so its handler takes the base TaraEventArgs.
        /// </summary>
        public EventHandler<TaraEventArgs> OnUserLogin
        {
            set { _eventMgr.SetHandler(EVT_OnUserLogin, value); }
            // The cast turns a null handler into null. A stored delegate of a different
            // EventHandler type under this key would make the cast throw InvalidCastException.
            get { return (EventHandler<TaraEventArgs>)_eventMgr.GetHandler(EVT_OnUserLogin); }
        }

        public EventHandler<LoginFailureEventArgs> OnLoginFailure
        {
            set { _eventMgr.SetHandler(EVT_OnLoginFailure, value); }
            get { return (EventHandler<LoginFailureEventArgs>)_eventMgr.GetHandler(EVT_OnLoginFailure); }
        }

        public EventHandler<ReviewEventArgs> OnUpdateReview
        {
            set { _eventMgr.SetHandler(EVT_OnUpdateReview, value); }
            get { return (EventHandler<ReviewEventArgs>)_eventMgr.GetHandler(EVT_OnUpdateReview); }
        }

        /// <summary>
        /// The four business object accessors all use BusinessObjectEventArgs and differ only in
        /// their key, so the raiser has to build the arguments with the matching constant.
        /// </summary>
        public EventHandler<BusinessObjectEventArgs> OnBusinessObjectPreUpdate
        {
            set { _eventMgr.SetHandler(EVT_OnBusinessObjectPreUpdate, value); }
            get { return (EventHandler<BusinessObjectEventArgs>)_eventMgr.GetHandler(EVT_OnBusinessObjectPreUpdate); }
        }

        public EventHandler<BusinessObjectEventArgs> OnBusinessObjectPostUpdate
        {
            set { _eventMgr.SetHandler(EVT_OnBusinessObjectPostUpdate, value); }
            get { return (EventHandler<BusinessObjectEventArgs>)_eventMgr.GetHandler(EVT_OnBusinessObjectPostUpdate); }
        }

        public EventHandler<BusinessObjectEventArgs> OnBusinessObjectPreDelete
        {
            set { _eventMgr.SetHandler(EVT_OnBusinessObjectPreDelete, value); }
            get { return (EventHandler<BusinessObjectEventArgs>)_eventMgr.GetHandler(EVT_OnBusinessObjectPreDelete); }
        }

        public EventHandler<BusinessObjectEventArgs> OnBusinessObjectPostDelete
        {
            set { _eventMgr.SetHandler(EVT_OnBusinessObjectPostDelete, value); }
            get { return (EventHandler<BusinessObjectEventArgs>)_eventMgr.GetHandler(EVT_OnBusinessObjectPostDelete); }
        }

        /// <summary>
        /// The begin, pre-commit, post-commit and rollback accessors share RdbTransactionEventArgs
        /// in the same way.
        /// </summary>
        public EventHandler<RdbTransactionEventArgs> OnBeginTransaction
        {
            set { _eventMgr.SetHandler(EVT_OnBeginTransaction, value); }
            get { return (EventHandler<RdbTransactionEventArgs>)_eventMgr.GetHandler(EVT_OnBeginTransaction); }
        }

        public EventHandler<RdbTransactionEventArgs> OnPreCommit
        {
            set { _eventMgr.SetHandler(EVT_OnPreCommit, value); }
            get { return (EventHandler<RdbTransactionEventArgs>)_eventMgr.GetHandler(EVT_OnPreCommit); }
        }

        public EventHandler<RdbTransactionEventArgs> OnPostCommit
        {
            set { _eventMgr.SetHandler(EVT_OnPostCommit, value); }
            get { return (EventHandler<RdbTransactionEventArgs>)_eventMgr.GetHandler(EVT_OnPostCommit); }
        }

        public EventHandler<RdbTransactionEventArgs> OnRollback
        {
            set { _eventMgr.SetHandler(EVT_OnRollback, value); }
            get { return (EventHandler<RdbTransactionEventArgs>)_eventMgr.GetHandler(EVT_OnRollback); }
        }

        public EventHandler<SqlCommandEventArgs> OnSqlCommand
        {
            set { _eventMgr.SetHandler(EVT_OnSqlCommand, value); }
            get { return (EventHandler<SqlCommandEventArgs>)_eventMgr.GetHandler(EVT_OnSqlCommand); }
        }

        public EventHandler<FileUploadEventArgs> OnFileUpload
        {
            set { _eventMgr.SetHandler(EVT_FileUpload, value); }
            get { return (EventHandler<FileUploadEventArgs>)_eventMgr.GetHandler(EVT_FileUpload); }
        }

        public EventHandler<FileDownloadEventArgs> OnFileDownload
        {
            set { _eventMgr.SetHandler(EVT_FileDownload, value); }
            get { return (EventHandler<FileDownloadEventArgs>)_eventMgr.GetHandler(EVT_FileDownload); }
        }

        /// <summary>
        /// The remaining four accessors follow the same set-and-cast pattern with the
        /// BsManager-prefixed constants.
        /// </summary>
        public EventHandler<RenderReconReportEventArgs> OnPreRenderReconReport
        {
            set { _eventMgr.SetHandler(BsManagerOnPreRenderReconReport, value); }
            get { return (EventHandler<RenderReconReportEventArgs>)_eventMgr.GetHandler(BsManagerOnPreRenderReconReport); }
        }

        public EventHandler<ProcessXslEventArgs> OnPreProcessXsl
        {
            set { _eventMgr.SetHandler(BsManagerOnPreProcessXsl, value); }
            get { return (EventHandler<ProcessXslEventArgs>)_eventMgr.GetHandler(BsManagerOnPreProcessXsl); }
        }

        public EventHandler<RenderOriginalTextEventArgs> OnRenderOriginalText
        {
            set { _eventMgr.SetHandler(BsManagerOnRenderOriginalText, value); }
            get { return (EventHandler<RenderOriginalTextEventArgs>)_eventMgr.GetHandler(BsManagerOnRenderOriginalText); }
        }

        public EventHandler<SetParticipantParamEventArgs> OnSetParticipantParam
        {
            set { _eventMgr.SetHandler(BsManagerOnSetParticipantParam, value); }
            get { return (EventHandler<SetParticipantParamEventArgs>)_eventMgr.GetHandler(BsManagerOnSetParticipantParam); }
        }
    }
}
