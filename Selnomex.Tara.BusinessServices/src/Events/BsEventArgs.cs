/*
 * Event argument types raised by the business-services layer, one class per kind of event. Each
 * class passes an event name to the TaraEventArgs base constructor, taken from the constants in
 * Event, so an argument object carries the same name that its handler is stored under in the event
 * manager. Most classes fix that name in a parameterless constructor. RdbTransactionEventArgs and
 * BusinessObjectEventArgs instead take the name from the caller, because one class serves several
 * events. Every property is a plain settable auto-property with no validation, so whoever holds
 * the instance fills it in and reads it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface.Events;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.Events
{
    /// <summary>
    /// Arguments for EVT_OnSqlCommand: the command text together with the connection and
    /// transaction it is meant to run on, so a handler can see the text in its database context.
    /// </summary>
    public class SqlCommandEventArgs : TaraEventArgs
    {
        public SqlCommandEventArgs()
            : base(Event.EVT_OnSqlCommand)
        {
        }

        public string CommandText
        {
            get;
            set;
        }

        public IDbConnection Connection
        {
            get;
            set;
        }

        public IDbTransaction Transaction
        {
            get;
            set;
        }
    }


    /// <summary>
    /// Shared by the begin, pre-commit, post-commit and rollback events wired up in Event, so the
    /// caller must pass the matching Event constant as eventName.
    /// </summary>
    public class RdbTransactionEventArgs : TaraEventArgs
    {
        public RdbTransactionEventArgs(string eventName)
            : base(eventName)
        {
        }

        public RdbTransaction RdbTransaction
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Shared by the pre- and post-update and pre- and post-delete business object events, so the
    /// caller supplies the matching Event constant; the object and its transaction travel together.
    /// </summary>
    public class BusinessObjectEventArgs : TaraEventArgs
    {
        public BusinessObjectEventArgs(string eventName)
            : base(eventName)
        {
        }

        public BusinessObject BusinessObject
        {
            get;
            set;
        }

        public RdbTransaction RdbTransaction
        {
            get;
            set;
        }

        public bool IsNew
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Arguments for EVT_FileUpload, identifying the uploaded document by id together with a
    /// modification count.
    /// </summary>
    public class FileUploadEventArgs : TaraEventArgs
    {
        public FileUploadEventArgs()
            : base(Event.EVT_FileUpload)
        {
        }

        public int DocumentId
        {
            get;
            set;
        }

        public int ModificationCount
        {
            get;
            set;
        }
    }

    public class FileDownloadEventArgs : TaraEventArgs
    {
        public FileDownloadEventArgs()
            : base(Event.EVT_FileDownload)
        {
        }

        public DocMarkUpParamsDTO DocMarkUpParamsDTO
        {
            get;
            set;
        }

        public string FileName
        {
            get;
            set;
        }

    }

    public class LoginFailureEventArgs : TaraEventArgs
    {
        public LoginFailureEventArgs()
            : base(Event.EVT_OnLoginFailure)
        {
        }

        public string AuthenticationType
        {
            get;
            set;
        }

        public string AdditionalInfo
        {
            get;
            set;
        }        
    }

    /// <summary>
    /// Arguments for EVT_OnUpdateReview; the status change arrives as the old and the new status
    /// strings rather than as a single value.
    /// </summary>
    public class ReviewEventArgs : TaraEventArgs
    {
        public ReviewEventArgs() : base(Event.EVT_OnUpdateReview)
        {
        }

        public int ReviewId { get; set; }

        public string OldStatus { get; set; }

        public string NewStatus { get; set; }

    }


    /// <summary>
    /// Arguments for BsManagerOnPreRenderReconReport, bundling the review, its type name and custom
    /// tag, the comment list parameters and the per-paragraph comment details.
    /// </summary>
    public class RenderReconReportEventArgs : TaraEventArgs
    {
        public RenderReconReportEventArgs() : base(Event.BsManagerOnPreRenderReconReport)
        {
        }

        public int ReviewId { get; set; }

        public string ReviewTypeName { get; set; }

        public string CustomTag { get; set; }

        public ListCommentParamsDTO ListCommentParams { get; set; }

        public List<CommentManager.ParagraphCommentDetails> ParagraphCommentDetails { get; set; }

        /// <summary>
        /// The paragraph ids to highlight are held as a single string, not as a list.
        /// </summary>
        public string ParagraphIdsToHighlight  { get; set; }
    }


    public class ProcessXslEventArgs : TaraEventArgs
    {
        public ProcessXslEventArgs() : base(Event.BsManagerOnPreProcessXsl)
        {
        }

        public string ReviewTypeName { get; set; }

        public string CustomTag { get; set; }

        public string XslName { get; set; }

    }


    /// <summary>
    /// Arguments for BsManagerOnRenderOriginalText, carrying both the diff-merge result and the
    /// original text as strings.
    /// </summary>
    public class RenderOriginalTextEventArgs : TaraEventArgs
    {
        public RenderOriginalTextEventArgs() : base(Event.BsManagerOnRenderOriginalText)
        {
        }

        public string ReviewTypeName { get; set; }

        public string CustomTag { get; set; }

        public string DiffMergeResult { get; set; }

        public string OriginalText { get; set; }

    }


    public class SetParticipantParamEventArgs : TaraEventArgs
    {
        public SetParticipantParamEventArgs() : base(Event.BsManagerOnSetParticipantParam)
        {
        }

        public string ReviewTypeName { get; set; }

        public string CustomTag { get; set; }

        public Boolean GroupByDocumentId { get; set; }

        public int DocumentId { get; set; }

    }


    /// <summary>
    /// Arguments for EVT_OnDeleteReview, identifying the deleted review by id, type id and flow
    /// name.
    /// </summary>
    public class ReviewDeletedEventArgs : TaraEventArgs
    {
        public ReviewDeletedEventArgs()
            : base(Event.EVT_OnDeleteReview)
        {
        }

        public int ReviewId { get; set; }

        public int ReviewTypeId { get; set; }

        public string ReviewFlow { get; set; }
    }
}
