/*
 * Represents a stored document and tears down everything tied to it on deletion, all inside one
 * transaction. Comment histories, likes, comments, queue data, bookmarks, zones, external
 * references, link settings and review links go first, and later documents are then renumbered to
 * close the sequence gap. The document row itself is deleted only when no comment still uses it as
 * an attachment. Its files are removed by an action queued on the transaction to run after commit.
 */
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.FileFormats;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    /// <summary>
    /// Document business object whose columns live in the base property store under DocumentDTO
    /// keys.
    /// </summary>
    public class Document : BusinessObject
    {
        public const string TABLE_NAME = "Document";

        /// <summary>
        /// Used only to record TaraUserExceptions from external cleanup, which are logged and not
        /// rethrown.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public Document() : base()
        {
            _dtoType = typeof(DocumentDTO);
            _recordType = DocumentDTO.RECORD_TYPE;
        }
        
        /// <summary>
        /// Opens, commits and closes a transaction only when trans is null; nested calls (from
        /// Comment or for linked documents here) pass trans, so one commit covers the whole cascade
        /// and any uncaught exception skips it.
        /// </summary>
        public override void DeleteFromDb(RdbTransaction trans, LoginContext loginContext)
        {
            bool hasLocalTrans = (trans == null);
            RdbManager manager = _businessObjectMgr.BSManager.RdbManager;
            try
            {
                if (hasLocalTrans)
                    trans = manager.GetTransaction(loginContext);
                // With ParagraphId null and a zero subject id when no login context is given, this
                // parameter object is reused for both comment history and comment lists below.
                ListCommentParamsDTO listCommentParamsDTO = new ListCommentParamsDTO()
                    {
                        DocumentId = this.ObjectId,
                        ReviewId = this.ReviewId,
                        LoginContextSubjectId = loginContext != null?loginContext.SubjectId: 0,
                        ParagraphId = null
                    };
                // Histories and likes are deleted before the comments they are listed with; each
                // Comment.DeleteFromDb may in turn delete attached documents and empty paragraph
                // records.
                var commentHistoryList = _businessObjectMgr.BSManager.CommentManager.ListCommentHistory(trans, listCommentParamsDTO);
                foreach (CommentHistory commentHistory in commentHistoryList)
                {
                    commentHistory.DeleteFromDb(trans, loginContext);
                }
                var commentLikeList = _businessObjectMgr.BSManager.CommentManager.ListAllCommentLikes(trans, this.ReviewId, this.ObjectId);
                foreach (CommentLike commentLike in commentLikeList)
                {
                    commentLike.DeleteFromDb(trans, loginContext);
                }
                IList<Comment> commentsList = _businessObjectMgr.BSManager.CommentManager.ListComments(trans, listCommentParamsDTO);                
                foreach (Comment comment in commentsList)
                {
                    comment.DeleteFromDb(trans, loginContext);
                }

                _businessObjectMgr.BSManager.QueueManager.DeleteDocument(trans, ObjectId);

                ListBookmarkParamsDTO listBookmarkParamsDTO = new ListBookmarkParamsDTO()
                    {
                        DocumentId = ObjectId,
                        AllBookmark = true
                    };
                IList<Bookmark> bookmarkList = _businessObjectMgr.BSManager.CommentManager.ListBookmarks(trans, listBookmarkParamsDTO);
                foreach (Bookmark bookmark in bookmarkList)
                {
                    bookmark.DeleteFromDb(trans, loginContext);
                }
                
                //delete zones
                ListEditDTO listEditDTO = new ListEditDTO()
                    {
                        DocumentId = ObjectId
                    };
                _businessObjectMgr.BSManager.ZoneManager.DeleteZones(trans, listEditDTO);
                
                // Failures here of type TaraUserException are logged so deletion continues; any
                // other exception propagates and skips the commit.
                try
                {
                    _businessObjectMgr.BSManager.CancelDocumentInternal(loginContext, ExtSource, ExtRef);
                }
                catch (TaraUserException e)
                {
                    Log.Error(e);

                }
                try
                {
                    _businessObjectMgr.BSManager.RemoveAnnotation(loginContext, ExtSource, ExtRef, ObjectId);
                }
                catch (TaraUserException e)
                {
                    Log.Error(e);

                }

                // For each link setting of this document, the matching setting stored under the
                // linked document (IntParam1 or IntParam2) is removed too.
                IList<Settings> set = _businessObjectMgr.BSManager.SettingsManager.ListDocumentLinkSettings(trans, ObjectId, null, 0, -1);
                foreach (Settings s in set)
                {
                    if (s.IntParam1 > 0)
                    {
                        this.DeleteLinkSettings(trans, s.IntParam1, ObjectId, null);
                    }
                    // The document in IntParam2 is also deleted recursively in this transaction,
                    // except when StringParam1 is exactly "Diff" (ordinal, case-sensitive).
                    if (s.IntParam2 > 0)
                    {
                        this.DeleteLinkSettings(trans, s.IntParam2, ObjectId, null);
                        //delete the linked doc in the settings
                        if (!string.Equals(s.StringParam1, "Diff"))
                        {
                            Document linkedDoc = _businessObjectMgr.BSManager.ReviewManager.GetDocument(trans, s.IntParam2);
                            linkedDoc.DeleteFromDb(trans, loginContext);
                        }
                    }
                }
                IList<ReviewDocument> reviewDocList = _businessObjectMgr.BSManager.ReviewManager.ListReviewDocumentsForDocument(trans, ObjectId);
                foreach (ReviewDocument reviewDoc in reviewDocList)
                {
                    reviewDoc.DeleteFromDb(trans, loginContext);
                }

                //ReorderDocumentSequences
                Document doc = _businessObjectMgr.BSManager.ReviewManager.GetDocument(trans, ObjectId);

                // Renumbering fills the gap: if the deleted document has DocSequence 3, the query
                // starts from 4 and the returned documents are given 3, 4, 5 and so on in list
                // order.
                int oldSequence = doc.DocSequence + 1;

                //get all document in this doc1 greater than doc1.oldsequence
                IList<Document> documentList = _businessObjectMgr.GetNextDocumentListInSequence(trans, ObjectId, oldSequence);
                
                int currentDocSequence = doc.DocSequence;
                foreach (Document document in documentList)
                {
                    document.DocSequence = currentDocSequence;
                    document.UpdateInDb(trans);
                    currentDocSequence++;
                }

                //check if no more comments have this document attached
                if (!_businessObjectMgr.BSManager.CommentManager.GetAllCommentsByAttachDocumentId(trans, ObjectId).Any())
                {
                    base.DeleteFromDb(trans, loginContext);
                    // Files are removed once the transaction has committed (RdbPostCommit), so a
                    // failed commit or a rollback keeps the record with its files.
                    trans.ContextData.Add((Action)(() => CleanUpDocumentFiles(doc)));
                }
                if (hasLocalTrans)
                    manager.CommitTransaction(trans);
            }
            finally
            {
                if (hasLocalTrans)
                    manager.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// Uses the adapter for this document's format name when one exists; otherwise every file
        /// stored under this ObjectId is deleted directly from the file store.
        /// </summary>
        private void CleanUpDocumentFiles(Document document)
        {
            BSFileFormatAdapter fileFormatAdapter = _businessObjectMgr.BSManager.FileFormatManager.GetFileFormatAdapter(FormatName);
            if (fileFormatAdapter != null)
            {
                fileFormatAdapter.CleanUpDocumentFiles(document);
            }
            else
            {               
                _businessObjectMgr.BSManager.FileStore.DeleteAllFiles(ObjectId);                
            }
        }

        /// <summary>
        /// Deletes the first setting of documentId that links to linkDocumentId in either int
        /// parameter, then stops; if none matches it throws TaraException, which aborts the
        /// enclosing delete before its commit.
        /// </summary>
        private void DeleteLinkSettings(RdbTransaction trans, int documentId, int linkDocumentId, string compareType)
        {
            IList<Settings> list = _businessObjectMgr.BSManager.SettingsManager.ListDocumentLinkSettings(trans, documentId, compareType, 1, -1);
            foreach (Settings s in list)
            {
                if (s.IntParam1 == linkDocumentId || s.IntParam2 == linkDocumentId)
                {
                    //delete it
                    s.DeleteFromDb(trans, null);
                    return;
                }
            }
           throw new TaraException(BSResource.BSResource5 + documentId+ " linkDocumentId=" +  linkDocumentId + "compareType:" + compareType);
        }

        public int ReviewId
        {
            set { setProperty(DocumentDTO.REVIEW_ID, value); }
            get { return getIntProperty(DocumentDTO.REVIEW_ID); }
        }

        /// <summary>
        /// Formerly Folder Id. Translates to Parent Node Id.
        /// </summary>
        public int FolderId
        {
            set { setProperty(DocumentDTO.FOLDER_ID, value); }
            get { return getIntProperty(DocumentDTO.FOLDER_ID); }
        }

        public int WorkgroupId
        {
            set { setProperty(DocumentDTO.WORKGROUP_ID, value); }
            get { return getIntProperty(DocumentDTO.WORKGROUP_ID); }
        }

        public string FileName
        {
            set { setProperty(DocumentDTO.FILE_NAME, value); }
            get { return getProperty(DocumentDTO.FILE_NAME); }
        }

        public virtual string FormatName
        {
            set { setProperty(DocumentDTO.FORMAT_NAME, value); }
            get { return getProperty(DocumentDTO.FORMAT_NAME); }
        }

        public string ContentType
        {
            set { setProperty(DocumentDTO.CONTENT_TYPE, value); }
            get { return getProperty(DocumentDTO.CONTENT_TYPE); }
        }

        public int TocLevel
        {
            set { setProperty(DocumentDTO.TOC_LEVEL, value); }
            get { return getIntProperty(DocumentDTO.TOC_LEVEL); }
        }

        public int DocSequence
        {
            set { setProperty(DocumentDTO.DOC_SEQUENCE, value); }
            get { return getIntProperty(DocumentDTO.DOC_SEQUENCE); }
        }

        public string Title
        {
            set { setProperty(DocumentDTO.TITLE, value); }
            get { return getProperty(DocumentDTO.TITLE); }
        }

        public DateTime CreateDate
        {
            set { setProperty(DocumentDTO.CREATE_DATE, value); }
            get { return getDateTimeProperty(DocumentDTO.CREATE_DATE); }
        }

        public string ConvertStatus
        {
            set { setProperty(DocumentDTO.CONVERT_STATUS, value); }
            get { return getProperty(DocumentDTO.CONVERT_STATUS); }
        }

        /// <summary>
        /// External source location, especially for document imports as Link Node. For
        /// Display purposes. Used with ExtSource and ExtRef. Attempt to Edit or View a
        /// Link Node will result in a System Notification informing which source the
        /// document can be accessed. For example: Please edit in myDMS application.
        /// </summary>
        public string ExtRef
        {
            set { setProperty(DocumentDTO.EXT_REF, value); }
            get { return getProperty(DocumentDTO.EXT_REF); }
        }

        public string ExtSource
        {
            set { setProperty(DocumentDTO.EXT_SOURCE, value); }
            get { return getProperty(DocumentDTO.EXT_SOURCE); }
        }

        public string ServerVersion
        {
            set { setProperty(DocumentDTO.SERVER_VERSION, value); }
            get { return getProperty(DocumentDTO.SERVER_VERSION); }
        }

        public virtual int ModificationCount
        {
            set { setProperty(DocumentDTO.MODIFICATION_COUNT, value); }
            get { return getIntProperty(DocumentDTO.MODIFICATION_COUNT); }
        }

        public virtual string DocumentType
        {
            set { setProperty(DocumentDTO.DOCUMENT_TYPE, value); }
            get { return getProperty(DocumentDTO.DOCUMENT_TYPE); }
        }

        public bool AlwaysCreateReview
        {
            set { setProperty(DocumentDTO.ALWAYS_CREATE_REVIEW, value); }
            get { return getBoolProperty(DocumentDTO.ALWAYS_CREATE_REVIEW); }
        }

        public string Tags
        {
            get { return getProperty(DocumentDTO.TAGS); }
            set { setProperty(DocumentDTO.TAGS, value); }
        }

        public int Deleted
        {
            set { setProperty(DocumentDTO.DELETED, value); }
            get { return getIntProperty(DocumentDTO.DELETED); }
        }

        public string PublishStatus
        {
            set { setProperty(DocumentDTO.PUBLISH_STATUS, value); }
            get { return getProperty(DocumentDTO.PUBLISH_STATUS); }
        }

        public string AdvancedSetting
        {
            set { setProperty(DocumentDTO.ADVANCED_SETTING, value); }
            get { return getProperty(DocumentDTO.ADVANCED_SETTING); }
        }

        public string PccGuid
        {
            get { return getProperty(DocumentDTO.PCC_GUID); }
            set { setProperty(DocumentDTO.PCC_GUID, value); }
        }

        /// <summary>
        /// Stored under the literal key "LastParagraphNumber" rather than a DocumentDTO constant.
        /// </summary>
        public int LastParagraphNumber
        {
            set { setProperty("LastParagraphNumber", value); }
            get { return getIntProperty("LastParagraphNumber"); }
        }

        public bool IsCommentAttachment
        {
            get { return this.DocumentType == "CA"; }
        }

        /// <summary>
        /// True only when both conditions hold: no review (Reviews.NO_REVIEW) and DocumentType
        /// "RD".
        /// </summary>
        public bool IsLinkedReviewDocument
        {
            get { return this.ReviewId == Reviews.NO_REVIEW && this.DocumentType == "RD"; }
        }
    }
}
