using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;
using log4net;
using System.IO;
using System.Diagnostics;
using System.Threading;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using System.Web;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    ///     <para>
    ///         ReviewManager handles interactions with T_Review and related tables
    ///     </para>
    ///     <para>
    ///         The public methods provided by this class are how other programs participate in a review
    ///         and how the review process is changed from inactive to active (inactive to active).
    ///     </para>
    /// </summary>
    public partial class ReviewManager : IReviewManager
    {
        ///////////////////////////////////////////// Review Methods /////////////////////////////////////////////

        /// <summary>
        ///     Send a review to the recycle bin
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="reviewId">Id of the review to cancel</param>
        /// <param name="isMultiphase">Flag indicating if the review has multirounds or not</param>
        /// <param name="days">Number of days whether before the recycled review will be purged</param>
        /// <param name="isSubReview">Flag indicating if this is a subreview or not</param>
        public void SendReviewToRecycleBin(LoginContext loginContext, int reviewId, bool isMultiphase, int days, bool isSubReview)
        {
            RdbTransaction trans = _rdbMgr.GetTransaction(loginContext); // LOCK STOCK
            try
            {
                // SEND REVIEW TO RECYCLE BIN
                string sql = "UPDATE T_Review SET Deleted = 1 WHERE ObjectId = " + reviewId;
                _rdbMgr.UpdateRows(trans, sql);
                // SEND SUBREVIEWS TO RECYCLE BIN AS WELL
                if (isMultiphase)
                {
                    // LOOP THRU EACH SUBREVIEW AND SEND IT TO RECYCLE BIN
                    foreach (Review subreview in _businessObjectMgr.BSManager.ReviewManager.ListChildReviews(trans, reviewId))
                    {
                        sql = "UPDATE T_Review SET Deleted = 1 WHERE ObjectId = " + subreview.ObjectId;
                        _rdbMgr.UpdateRows(trans, sql);
                    }
                }
                if (!isSubReview) //we don't want to cancel checkout, or unlink documents (5.1.97)
                {
                    // Cancel checkout on reviewdocuments and remove any comparison links to any documents            
                    IList<ReviewDocument> reviewDocs = _businessObjectMgr.BSManager.ReviewManager.ListReviewDocuments(trans, reviewId, true, true);

                    //cancel checkout on any checked out documents (so that they are checked in with the next revision and have the correct history for that revision)
                    foreach (ReviewDocument reviewDoc in reviewDocs)
                    {
                        if (_bsMgr.IsDocumentCheckedOut(loginContext, reviewDoc.Document.ExtSource, reviewDoc.Document.ExtRef))
                        {
                            //checked out
                            try
                            {
                                string newDocId = _bsMgr.CheckinDocument(loginContext, reviewDoc.Document.ExtSource, reviewDoc.Document.ExtRef, 4, null, null, reviewId, reviewDoc.DocumentId);
                                reviewDoc.Document.ExtRef = newDocId;
                                reviewDoc.Document.UpdateInDb(trans);
                            }
                            catch (Exception ex)
                            {
                                log.Info("Failed to cancel checkout on documentid " + reviewDoc.Document.ObjectId + " whilst placing review " + reviewId + " in the recycle bin.", ex);
                            }
                        }
                        IList<Settings> comparisonsettings = _businessObjectMgr.BSManager.SettingsManager.ListDocumentLinkSettings(trans, reviewDoc.DocumentId, null, 0, -1);
                        //any comparisons will also be deleted within batch process which actually deletes the reviews, use sql instead of object manipulation for speed
                        foreach (Settings comparisonSetting in comparisonsettings)
                        {
                            if (comparisonSetting.IntParam2 != 0)
                            {
                                //2 way link - T_Document
                                Document document = _businessObjectMgr.BSManager.ReviewManager.GetDocument(trans, comparisonSetting.IntParam2);
                                document.DeleteFromDb(trans, loginContext);
                            }
                            else
                            {
                                //1 way link - T_Settings
                                _bsMgr.SettingsManager.DeleteSettings(trans, "Document", comparisonSetting.RefObjectId, "CompareLink", (LoginContext)null);
                                _bsMgr.SettingsManager.DeleteSettings(trans, "Document", comparisonSetting.IntParam1, "CompareLink", (LoginContext)null);
                            }
                        }
                    }
                }
                _bsMgr.QueueManager.QueuePurgeRecycledReview(trans, reviewId, days);
                log.Debug("Replicate send review to recycle bin, review: " + reviewId);


                //let all parties know that this review has been updated
                _bsMgr.NotifyExternalInboxUpdate(loginContext, trans, loginContext.SubjectExtSourceDTO.ExtSource, reviewId);

                _rdbMgr.CommitTransaction(trans);
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        ///     Queue reconciliation emails to all participants, for a given reviewId
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="reviewId">The review ID</param>
        public void SendReconciliationEmails(LoginContext loginContext, int reviewId)
        {
            Review review = GetReview((RdbTransaction)null, reviewId);
            if (!HasParticipantRight(loginContext, review, loginContext.SubjectId, 0, "CREATEREVIEW"))
            {
                throw new TaraUserException(TaraUserExceptionCode.AccessDenied, BSResource.BSResource197,
                    BSResource.BSResource198 + loginContext.SubjectId + BSResource.BSResource199 + reviewId);
            }

            IList<Participant> participants = ListParticipants(null, reviewId, 0, false);

            RdbTransaction trans = null;
            try
            {
                trans = _rdbMgr.GetTransaction(loginContext);
                // QUEUE EMAIL TO ALL PARTICIPANTS
                foreach (Participant participant in participants)
                {
                    _bsMgr.QueueManager.QueueSendReviewEmail(trans, reviewId, 0, null, review.OwnerId, participant.ObjectId, participant.SubjectId, "Reconcile", 0, null, null);
                }
                _rdbMgr.CommitTransaction(trans);
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        ///     Checks if a review is complete or not and if so then an exception is thrown
        /// </summary>
        /// <param name="review">Review to be checked</param>
        /// <param name="message">Detail message to be included in the exception</param>
        /// <exception cref="TaraUserException">If the review has status 'T' then this exception is thrown</exception>
        public void CheckReviewNotComplete(Review review, string message)
        {
            //tests to see if the review is in status complete i.e. in the processing phase
            if (review.Status.Equals("T"))
            {
                //[1] Review is complete 
                throw new TaraUserException(TaraUserExceptionCode.ReviewComplete, message, null);
            }
        }

        /// <summary>
        ///     Save the uploaded comment attachment
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="documentDto">Document DTO object containing the metadata of the file uploaded</param>
        /// <param name="fileContents">File contents</param>
        /// <returns>Object Id of the comment attachment</returns>
        public int SaveCommentAttachment(LoginContext loginContext, DocumentDTO documentDto, FileContentDTO[] fileContents) 
        {
            Document document;
            if (documentDto.ObjectId == 0)
            {
                //Add
                document = (Document)_businessObjectMgr.CreateBusinessObject(typeof(Document));
                document.ReviewId = documentDto.ReviewId;      // null
                document.FolderId = documentDto.FolderId;      // null
                document.WorkgroupId = documentDto.WorkgroupId; // the root folder of the workgroup
                if (documentDto.ServerVersion != null)
                {
                    if (documentDto.ServerVersion.Trim() != "")
                    {
                        document.ServerVersion = documentDto.ServerVersion;
                    }
                    else
                    {
                        document.ServerVersion = _bsMgr.GetServerRevision();
                    }
                }
                else
                {
                    document.ServerVersion = _bsMgr.GetServerRevision();
                }
            }
            else
            {
                //Update
                document = GetDocument((RdbTransaction)null, documentDto.ObjectId);
            }
            if (document.ReviewId != 0)
            {
                throw new TaraUserException(TaraUserExceptionCode.CommentAttachmentNotOnReview, BSResource.BSResource202, BSResource.BSResource203 + loginContext.SubjectId +
                    BSResource.BSResource204 + document.ObjectId + BSResource.BSResource211 + document.FolderId);
            }
            if (fileContents != null)
            {
                FileFormatDTO oFileFormat;
                if (!string.IsNullOrEmpty(documentDto.FormatName))
                {
                    oFileFormat = _bsMgr.FileFormatManager.GetFormat(documentDto.FormatName);
                }
                else
                {
                    oFileFormat = _bsMgr.FileFormatManager.GuessFormat(Path.GetExtension(documentDto.FileName), documentDto.ContentType == null ? null : documentDto.ContentType);
                }
                document.FormatName = string.IsNullOrEmpty(documentDto.FormatName) ? oFileFormat.FormatName : documentDto.FormatName;
                document.FileName = documentDto.FileName;
                document.TocLevel = documentDto.TocLevel;
                document.ContentType = (string.IsNullOrEmpty(documentDto.ContentType) ? oFileFormat.DefaultContentType : documentDto.ContentType.ToLower(CultureInfo.InvariantCulture));
                document.CreateDate = DateTime.Now;

                document.ExtRef = documentDto.ExtRef;
                document.ExtSource = documentDto.ExtSource;
                document.ModificationCount = documentDto.ModificationCount;

                document.DocumentType = "CA";
                SaveDocToFilestore(document, fileContents);
            }
            if (fileContents == null && document.ExtRef != documentDto.ExtRef)
            {
                //2008/01/31 - compare features allows us to set ExtRef when no file contents supplied
                document.ExtRef = documentDto.ExtRef;
            }
            document.Title = string.IsNullOrEmpty(documentDto.Title) ? document.FileName : documentDto.Title;
            document.ConvertStatus = "C";

            RdbTransaction trans = null;
            try
            {
                trans = _rdbMgr.GetTransaction(loginContext);
                document.UpdateInDb(trans);
                _rdbMgr.CommitTransaction(trans);
                return document.ObjectId;
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        ///     Save comment attachment
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="attachmentTempFile">Temp file containin comment attachment</param>
        /// <returns>Object Id of the comment attachment</returns>
        public int SaveCommentAttachment(LoginContext loginContext, string attachmentTempFile, string contentType)
        {
            string tempDir = attachmentTempFile.Split('\\')[0];
            string tempPath = GetTempSubDirectory(_bsMgr.TempDir, tempDir);
            try
            {
                string fileName = attachmentTempFile.Split('\\')[1];
                DocumentDTO documentDto = new DocumentDTO{ReviewId = 0, FileName = fileName, ContentType = contentType};
                FileContentDTO fileContent = new FileContentDTO{FileName = fileName};
                string ext = Path.GetExtension(attachmentTempFile);
                using (Stream fs = new FileStream(Path.Combine(tempPath, "attachment" + ext), FileMode.Open))
                {
                    fileContent.Data = Common.FileUtils.StreamToByteArray(fs);
                }
                return SaveCommentAttachment(loginContext, documentDto, new[] { fileContent });
            }
            finally
            {
                //delete temporary folder
                Common.Utils.DeleteDirectorySilent(tempPath);
            }
        }

        private static string GetTempSubDirectory(string baseDir, string name)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, name ?? string.Empty));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)
                || fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length < basePath.Length)
            {
                throw new ArgumentException("Invalid temporary file location.", "attachmentTempFile");
            }
            return fullPath;
        }

        /// <summary>
        ///     Saves the ordering of the Review's Documents
        /// </summary>
        /// <param name="loginContext">Login Context</param>
        /// <param name="reviewId">The Id of the Review</param>
        /// <param name="lstDocumentSequenceDTO">The array contains the ordering of Documments in the Review</param>
        /// <returns>Return true if Sequence is successfully updated</returns>
        public bool SaveReviewDocSequence(LoginContext loginContext, int reviewId, DocumentSequenceDTO[] lstDocumentSequenceDTO)
        {
            RdbTransaction trans = null;
            try
            {
                log.Debug("SaveReviewDocSequence");
                // Begin transaction
                trans = _rdbMgr.GetTransaction(loginContext);
                // lock documents for review
                LockDocuments(trans, reviewId);
                Review review = GetReview(trans, reviewId);
                if (review.OwnerId != loginContext.SubjectId)
                {
                    throw new TaraUserException(TaraUserExceptionCode.NotReviewOwner, BSResource.BSResource206, BSResource.BSResource52 +
                        loginContext.SubjectId + BSResource.AttemptToSort + BSResource.BSResource114 + review.ObjectId);
                }
                if (review.Status == "T")
                {
                    throw new TaraUserException(TaraUserExceptionCode.DocumentSequenceOrderingProblem, BSResource.DocumentSequenceOrderingProblem, BSResource.CannotSortingWhenReviewCompleted);
                }

                //list of document ids in review,
                IList<Document> docList = ListDocuments(trans, reviewId, true, true);
                List<int> docIdList = docList.Select(s => s.ObjectId).ToList();                

                List<int> docSeqIdList = lstDocumentSequenceDTO.Select(s => s.DocumentId).ToList();

                //sort by to check if are identical
                docIdList.Sort();
                docSeqIdList.Sort();

                bool isIdentical = docIdList.SequenceEqual(docSeqIdList);  

                if (!isIdentical)
                {
                    throw new TaraUserException(TaraUserExceptionCode.DocumentSequenceOrderingProblem, BSResource.DocumentSequenceOrderingProblem, BSResource.BSResource108 + loginContext.SubjectId + BSResource.DocumentSequenceListNotIdentical + BSResource.BSResource114 + review.ObjectId);
                }

                //DocSequence starts from 1
                int docSeq = 1;
                foreach (DocumentSequenceDTO item in lstDocumentSequenceDTO)
                {
                    Document doc = GetDocument(trans, item.DocumentId);
                    doc.DocSequence = docSeq++;
                    doc.UpdateInDb(trans);
                }
                             
                // commit transaction
                _rdbMgr.CommitTransaction(trans);

                return true;

            }
            catch (Exception e)
            {
                log.Warn("New document sequence cannot be performed. Subject ID= " + loginContext.SubjectId + " Review ID=" + reviewId, e);
                return false;
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        /// <summary>
        ///     Save document
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="dto">Document DTO containing the metadata of the document</param>
        /// <param name="reviewDocumentDto">Review document DTO that defines the relationship of the document with the review</param>
        /// <param name="fileContents">File contents</param>
        /// <returns>Object Id of the document saved</returns>
        public virtual int SaveDocument(LoginContext loginContext, DocumentDTO dto, ReviewDocumentDTO reviewDocumentDto,
            FileContentDTO[] fileContents)  //reviewDocumentDto may be null if we have a cloned review and we are not cloning the entire set of documents
        {
            Document document;

            ArrayList reviewDocumentList = new ArrayList();

            if (dto.ObjectId == 0)
            {
                //Add
                document = (Document)_businessObjectMgr.CreateBusinessObject(typeof(Document));
                document.ReviewId = dto.ReviewId;      // 0 or the Id of the Review
                document.FolderId = dto.FolderId;      // 0 or RootFolderId
                document.WorkgroupId = dto.WorkgroupId; // The RootFolderId of the workgroup
                document.DocumentType = dto.DocumentType ?? "RD";
                document.ServerVersion = string.IsNullOrWhiteSpace(dto.ServerVersion) ? _bsMgr.GetServerRevision() : dto.ServerVersion;
            }
            else
            {
                //Update
                document = GetDocument((RdbTransaction)null, dto.ObjectId);
            }

            //are we cloning a review? (in which case we wont have review documents for the cloned documents
            bool clonedReview = false;


            IReviewFlow reviewFlow = _bsMgr.GetReviewFlow("Standard");

            //prevent unauthorized users adding new (or updating) documents to reviews
            if (document.ReviewId != -1)//-1 means creating a new review in which case there is no review to check
            {
                Review review = GetReview((RdbTransaction)null, document.ReviewId);
                clonedReview = (review.SubReviewParentId != 0);
                reviewFlow = _bsMgr.GetReviewFlow(review.ReviewFlow);
                //documents can update titles with compare feature - need to allow this
                bool compareTitleUpdate = (dto.FileName == document.FileName && dto.Title == document.Title && dto.ExtSource == document.ExtSource && dto.ExtRef != document.ExtRef);
                if (!compareTitleUpdate)
                {
                    CheckReviewNotComplete(review, BSResource.CannotAddDocumentAsReviewCompleted);
                }
                //2008/01/31 - compare features allows us to set ExtRef when no file contents supplied
                if (fileContents != null
                    && !review.Status.Equals("N")
                    && !review.Status.Equals("H"))
                {
                    //apply role setting for participants (external) and CREATEREVIEW priv for ext WG Mgrs
                    bool allowAddDocument = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, document.ReviewId, "AllowAddDocumentAfterStart");
                    if (!allowAddDocument)
                    {
                        //if not started then can continue, if any other status then cannot add content as AllowAddDocumentAfterStart is no.
                        throw new TaraUserException(TaraUserExceptionCode.ReviewComplete, BSResource.BSResource205, null);
                    }
                }
                if (review.OwnerId != loginContext.SubjectId)
                {
                    throw new TaraUserException(TaraUserExceptionCode.NotReviewOwner, BSResource.BSResource206, BSResource.BSResource52 +
                        loginContext.SubjectId + BSResource.BSResource207 + document.ObjectId + BSResource.BSResource114 + document.ReviewId);
                }
                //culate objecct manager does not need isnew and just creates - so insert will fail until you explicitly flag - new objects for insert
                //([flagged] new ObjectId = 0 - in other words when this is not [flagged] then this is the update.
                if (dto.ObjectId == 0 && reviewDocumentDto != null) //2008/08/16 - don't add a reviewdocument if you are cloning a review and not cloning documents
                {
                    //this is used to create a reviewDocumentEntry.
                    ReviewDocument reviewDocument = (ReviewDocument)_businessObjectMgr.CreateBusinessObject(typeof(ReviewDocument));
                    //we need to know the new ObjectId of the document so flag it here
                    reviewDocument.DocumentId = document.ObjectId;
                    reviewDocument.ReviewId = dto.ReviewId;
                    //ReferenceOnly = 1 when the document is added as a BACKGROUND DOCUMENT - it CANNOT BE EDITABLE if it is a background document
                    //by passing in the reviewDocumentDTO you are flagging that this document is background or reference only.
                    reviewDocument.ReferenceOnly = reviewDocumentDto.ReferenceOnly;
                    reviewDocument.IsClone = reviewDocumentDto.IsClone;
                    reviewDocumentList.Add(reviewDocument);

                    if (reviewFlow.IsMultiphase)
                    {
                        //have to add the document to all subreviews to enable subreviews to open a participants doc view screen.
                        foreach (Review subReview in ListChildReviews(null, review.ObjectId))
                        {
                            reviewDocument = (ReviewDocument)_businessObjectMgr.CreateBusinessObject(typeof(ReviewDocument));
                            //we need to know the new ObjectId of the document so flag it here
                            reviewDocument.DocumentId = document.ObjectId;
                            reviewDocument.ReviewId = subReview.ObjectId;
                            //ReferenceOnly = 1 when the document is added as a BACKGROUND DOCUMENT - it CANNOT BE EDITABLE if it is a background document
                            //by passing in the reviewDocumentDTO you are flagging that this document is background or reference only.
                            reviewDocument.ReferenceOnly = reviewDocumentDto.ReferenceOnly;
                            reviewDocument.IsClone = reviewDocumentDto.IsClone;
                            reviewDocumentList.Add(reviewDocument);
                        }
                    }
                }
            }
            else
            {
                //The document we are adding is not related to an existing review.
                //it must be for a review yet to be created.
                if (!_bsMgr.HasRequiredPermission(loginContext, "Workgroup",
                    loginContext.WorkgroupRole, "CREATEREVIEW"))
                {
                    throw new TaraUserException(TaraUserExceptionCode.PermissionDenied, BSResource.BSResource209, BSResource.BSResource52 +
                        loginContext.SubjectId + BSResource.BSResource210 + document.ObjectId + BSResource.BSResource211 + document.FolderId);
                }
            }
            // Update Document DTO
            if (fileContents != null)
            {
                FileFormatDTO fileFormat = !string.IsNullOrEmpty(dto.FormatName) ? _bsMgr.FileFormatManager.GetFormat(dto.FormatName) : _bsMgr.FileFormatManager.GuessFormat(Path.GetExtension(dto.FileName), dto.ContentType);

                document.FormatName = string.IsNullOrEmpty(dto.FormatName) ? fileFormat.FormatName : dto.FormatName;
                document.FileName = dto.FileName.Length > MaxTitleLength ? dto.FileName.Substring(0, MaxTitleLength - Path.GetExtension(dto.FileName).Length) + Path.GetExtension(dto.FileName.ToString()) : dto.FileName.ToString();
                document.TocLevel = dto.TocLevel;
                document.ContentType = (string.IsNullOrEmpty(dto.ContentType) ? fileFormat.DefaultContentType : dto.ContentType.ToLower(CultureInfo.InvariantCulture));
                document.CreateDate = DateTime.Now;     // Data is created
                document.ExtRef = dto.ExtRef;
                document.ExtSource = dto.ExtSource;
                document.ModificationCount = dto.ModificationCount;

                // Save content
                SaveDocToFilestore(document, fileContents);
            }

            if (fileContents == null && document.ExtRef != dto.ExtRef)
            {
                //2008/01/31 - compare features allows us to set ExtRef when no file contents supplied
                document.ExtRef = dto.ExtRef;
            }

            if (!string.IsNullOrEmpty(dto.Title) && dto.Title.Length > MaxTitleLength)
            {
                dto.Title = dto.Title.Substring(0, MaxTitleLength);
            }

            document.Title = string.IsNullOrEmpty(dto.Title) ? document.FileName : dto.Title;
            document.Tags = dto.Tags;
            document.PublishStatus = dto.PublishStatus;
            document.AdvancedSetting = dto.AdvancedSetting;
            document.ConvertStatus = reviewFlow.GetDocumentPreparationInitialQueueStatus(loginContext, document.ReviewId, document.FormatName, fileContents != null);

            RdbTransaction trans = null;
            try
            {
                trans = _rdbMgr.GetTransaction(loginContext);
                //Lock documents (prevent deadlock) in the end, the review row in T_Review will be locked
                LockDocuments(trans, document.ReviewId);

                if (dto.ObjectId != 0 && dto.DocSequence != document.DocSequence)
                {
                    //We are making an update.
                    //We need to check that the document moved in the sequence to a valid network or review location.
                    //Internal = review location where the destination is not also linked to a network document.
                    //Network = not locked to a review and not a compare version - neither rule applied in cloned reviews (all externals),

                    int docSeqChange = dto.DocSequence - document.DocSequence;
                    //We are just going to take the document at the new location within the sequence that we want to then change the order
                    //without changing the actual sequence values of our document being saved. (3 could become 4 and then 4 could become 5 for example)
                    //This way we are just changing the ORDER of the sequence and not the values.
                    //if dto.DocSequence is 5 (we want to move a document between 4 and 5) then use -1 to get the document at 4
                    IList<Document> sequenceList = _businessObjectMgr.GetNextDocumentInSequence(trans, dto.ObjectId, docSeqChange);
                    //the replacement document will be ether side of the document in the Document Sequense list,
                    //we dont know or care if its a compare version or a network document.
                    if (sequenceList.Count == 1)
                    {
                        Document documentInSeq = sequenceList[0];
                        int previousDocSequence = documentInSeq.DocSequence;
                        documentInSeq.DocSequence = document.DocSequence;
                        document.DocSequence = previousDocSequence;
                        //Changing Sequence of doc queued to be prepared causes document to be permanently queued for preparation.
                        //Need to restore convertStatus that the dto may have provided - when moving docSequence - no changes should impact convert status.
                        document.ConvertStatus = dto.ConvertStatus;
                        documentInSeq.UpdateInDb(trans);
                        //sort out sequence for the document that is acting as an insert
                        document.UpdateInDb(trans);
                    }
                }
                else if (dto.ObjectId == 0 && dto.DocSequence == 0) //DocSequence is 0 by default at the moment.
                {
                    //We are adding a document and it will always and only be placed at the end of the current sequence.
                    //Will check any movement later when we have added the doc (and are therefore updating the doc).
                    IList<Document> docList = this.ListDocuments(trans, document.ReviewId, true, true);
                    int count = 0;
                    if (docList != null)
                    {
                        count = docList.Count;
                    }
                    document.DocSequence = count + 1;
                }
                else if (clonedReview)
                {
                    document.DocSequence = dto.DocSequence;
                }
                document.UpdateInDb(trans);
                foreach (ReviewDocument reviewDoc in reviewDocumentList)
                {
                    reviewDoc.UpdateInDb(trans);
                }

                if (document.ConvertStatus == "Q")
                {
                    _bsMgr.QueueManager.QueuePrepareDocument(trans, document.ObjectId, document.ReviewId);
                }
                _rdbMgr.CommitTransaction(trans);
                if (document.ReviewId != -1)
                {
                    Review review = GetReview(trans, document.ReviewId);
                    Workgroup wg = _bsMgr.WorkgroupManager.GetWorkgroup(trans, review.WorkgroupId);
                    bool lockedWg = _bsMgr.IsLockedWorkgroup(wg.ExtSource, wg.ExtRef);
                    ParticipantDTO[] participants = ListAllParticipants(dto.ReviewId, true);
                    ReviewDTO newReviewDTO = (ReviewDTO)review.GetDto();
                    foreach (ParticipantDTO participantDTO in participants)
                    {
                        DocumentDTO newDocDTO = CloneDocumentDto(dto);
                        newDocDTO.ReviewId = document.ReviewId;
                        newDocDTO.ObjectId = document.ObjectId;
                        newDocDTO.ConvertStatus = document.ConvertStatus;
                        _bsMgr.RunGetDocumentExitPoint(loginContext, lockedWg && wg.ExtSource == document.ExtSource, participantDTO.SubjectDTO, newDocDTO, newReviewDTO);
                    }
                }
                return document.ObjectId;
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        private static DocumentDTO CloneDocumentDto(DocumentDTO dto)
        {
            return new DocumentDTO
            { 
                    AdvancedSetting   = dto.AdvancedSetting,
                    AlwaysCreateReview   = dto.AlwaysCreateReview,
                    ContentType   = dto.ContentType,
                    ConvertStatus   = dto.ConvertStatus,
                    CreateDate   = dto.CreateDate,
                    Deleted   = dto.Deleted,
                    DocSequence   = dto.DocSequence,
                    DocumentType   = dto.DocumentType,
                    ExtRef   = dto.ExtRef,
                    ExtSource   = dto.ExtSource,
                    FileName   = dto.FileName,
                    FolderId   = dto.FolderId,
                    FormatName   = dto.FormatName,
                    IsClone   = dto.IsClone,
                    ModificationCount   = dto.ModificationCount,
                    ObjectId   = dto.ObjectId,
                    PccGuid   = dto.PccGuid,
                    PreparationFailedDueToTimeout   = dto.PreparationFailedDueToTimeout,
                    PublishStatus   = dto.PublishStatus,
                    ReferenceOnly   = dto.ReferenceOnly,
                    ReviewId   = dto.ReviewId,
                    ServerVersion   = dto.ServerVersion,
                    Tags   = dto.Tags,
                    Title   = dto.Title,
                    TocLevel   = dto.TocLevel,
                    WorkgroupId   = dto.WorkgroupId,
            };
        }

        public int SaveDocument(LoginContext loginContext, DocumentDTO dto, bool prepareDoc, FileContentDTO[] fileContents)
        {
            Document document;
            if (dto.ObjectId == 0)
            {
                //Add
                document = (Document)_businessObjectMgr.CreateBusinessObject(typeof(Document));
                document.ReviewId = dto.ReviewId;      // 0 or the Id of the Review
                document.FolderId = dto.FolderId;      // 0 or RootFolderId
                document.WorkgroupId = dto.WorkgroupId; // The RootFolderId of the workgroup
                document.DocumentType = dto.DocumentType;
                document.ConvertStatus = prepareDoc ? "Q" : "N"; //will queue below

                if (dto.ServerVersion != null)
                {
                    if (dto.ServerVersion.Trim() != "")
                    {
                        document.ServerVersion = dto.ServerVersion;
                    }
                    else
                    {
                        document.ServerVersion = _bsMgr.GetServerRevision();
                    }
                }
                else
                {
                    document.ServerVersion = _bsMgr.GetServerRevision();
                }
            }
            else
            {
                //Update
                document = GetDocument((RdbTransaction)null, dto.ObjectId);
                document.ConvertStatus = prepareDoc ? "Q" : document.ConvertStatus;
            }
            if (fileContents != null)
            {
                FileFormatDTO fileFormat;
                if (!string.IsNullOrEmpty(dto.FormatName))
                {
                    fileFormat = _bsMgr.FileFormatManager.GetFormat(dto.FormatName);
                }
                else
                {
                    fileFormat = _bsMgr.FileFormatManager.GuessFormat(Path.GetExtension(dto.FileName), dto.ContentType == null ? null : dto.ContentType);
                }
                document.FormatName = string.IsNullOrEmpty(dto.FormatName) ? fileFormat.FormatName : dto.FormatName;
                document.FileName = dto.FileName.Length > MaxTitleLength ? dto.FileName.Substring(0, MaxTitleLength - Path.GetExtension(dto.FileName).Length) + Path.GetExtension(dto.FileName.ToString()) : dto.FileName.ToString();
                document.TocLevel = dto.TocLevel;
                document.ContentType = (string.IsNullOrEmpty(dto.ContentType) ? fileFormat.DefaultContentType : dto.ContentType.ToLower(CultureInfo.InvariantCulture));
                document.CreateDate = DateTime.Now;     // Data is created
                document.ExtRef = dto.ExtRef;
                document.ExtSource = dto.ExtSource;
                document.ModificationCount = dto.ModificationCount;

                SaveDocToFilestore(document, fileContents);
            }
            if (fileContents == null && document.ExtRef != dto.ExtRef)
            {
                //2008/01/31 - compare features allows us to set ExtRef when no file contents supplied
                document.ExtRef = dto.ExtRef;
            }

            if (!string.IsNullOrEmpty(dto.Title) && dto.Title.Length > MaxTitleLength)
            {
                dto.Title = dto.Title.Substring(0, MaxTitleLength);
            }

            document.Title = string.IsNullOrEmpty(dto.Title) ? document.FileName : dto.Title;
            document.AlwaysCreateReview = dto.AlwaysCreateReview;
            document.Tags = dto.Tags;
            document.PublishStatus = dto.PublishStatus;
            document.AdvancedSetting = dto.AdvancedSetting;

            RdbTransaction trans = null;
            try
            {
                trans = _rdbMgr.GetTransaction(loginContext);
                document.UpdateInDb(trans);
                if (prepareDoc)
                {
                    _bsMgr.QueueManager.QueuePrepareDocument(trans, document.ObjectId, document.ReviewId);
                }
                _rdbMgr.CommitTransaction(trans);
                return document.ObjectId;
            }
            finally
            {
                _rdbMgr.CloseTransaction(trans);
            }
        }

        public int LockDocuments(RdbTransaction trans, int reviewId)
        {
            string sql = string.Format("UPDATE T_{0} SET {1}={1} WHERE {1}={2}", "Document", "ReviewId", reviewId);
            return _rdbMgr.UpdateRows(trans, sql);
        }

        public bool PublishTemplateDocument(LoginContext loginContext, int documentId)
        {
            DocumentDTO templateDoc = GetDocument(loginContext, documentId);
            if (templateDoc != null)
            {
                Document document = GetDocument((RdbTransaction)null, documentId);
                document.PublishStatus = "P";
                document.UpdateInDb();
                return true;
            }
            return false;
        }
    }
}
