using System;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.DataAccess;
using System.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Shared.XmlDiff;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using System.Xml;
using System.Threading.Tasks;
using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord;

namespace Selnomex.Tara.BusinessServices
{
	public partial class CommentManager : ICommentManager
    {

        #region Fields and Constructors

        private BSManager _bsMgr;
		private RdbManager _rdbMgr;
		private ReviewManager _reviewMgr;
		private BusinessObjectManager _businessObjectMgr;
		private DataStore _dataStore;

		/// <summary>
		/// Contructor
		/// </summary>
		/// <param name="bsMgr"></param>
		public CommentManager(BSManager bsMgr)
		{
			_bsMgr = bsMgr;
			_rdbMgr = _bsMgr.RdbManager;
			_businessObjectMgr = _bsMgr.BusinessObjectManager;
			_reviewMgr = bsMgr.ReviewManager;
			_dataStore = _bsMgr.DataStore;
		}

        public CommentManager()
        {

        }

        #endregion

        #region Public Methods
		public CommentDTO[] ListComments(LoginContext loginContext,
            ListCommentParamsDTO listCommentParamsDto)
        {
            if (!listCommentParamsDto.OverrideSubjectIds)
            {
                _bsMgr.ReviewManager.SetReviewSubjectIdsParameters(loginContext, listCommentParamsDto);
            }
            var comments = ListComments((RdbTransaction)null, listCommentParamsDto);           

            var cmntDtoList = BusinessObjectManager.BusinessObjectsToDtos<CommentDTO>(comments);
            return cmntDtoList.ToArray();
        }

        /// <summary>
        /// Gets a flat list of comments that the user has permission to view. Does not take
        /// into account threads.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="listCommentParamsDto"></param>
        /// <returns></returns>
        public CommentDTO[] ListPermissibleComments(
            LoginContext loginContext,
            ListCommentParamsDTO listCommentParamsDto)
        {
            _bsMgr.ReviewManager.SetReviewSubjectIdsParameters(loginContext, listCommentParamsDto);
            var paragraphCommentDetailsList = GetParagraphCommentDetailsAsList(listCommentParamsDto, null, null);
            var comments = paragraphCommentDetailsList.SelectMany(c => c.Comments).SelectMany(l => l);
            return BusinessObjectManager.BusinessObjectsToDtos<CommentDTO>(comments).ToArray();
        }

        /// <summary>
        /// Lists all comment ids for the document / review. Does not check for read rights 
        /// since there isn't much information given away from this method.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="documentId"></param>
        /// <param name="reviewId"></param>
        /// <returns></returns>
        public int[] ListCommentIds(LoginContext loginContext, int documentId, int reviewId)
        {
            if (!_reviewMgr.HasParticipantRight(loginContext, reviewId, loginContext.SubjectId, 0, "DOREVIEW"))
            {
                throw new TaraUserException(TaraUserExceptionCode.InsufficientPermissions, 
                BSResource.BSResource189, 
                BSResource.BSResource108 + loginContext.SubjectId + BSResource.BSResource114 + " : " + reviewId);
            }
            
            return _businessObjectMgr.ListCommentIds(null, documentId);
        }

        /// <summary>
        /// This method returns comments by threads for the document as well as permissible threads.
        /// For example if a permissible comment is open and is part of a thread then all the comments in the thread 
        /// are returned too irrespective of the status of other comments.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="listCommentParamsDto"></param>
        /// <returns>CommentDTO[paragraph-i][thread-j][comment-k]</returns>
        public CommentDTO[][][] ListCommentsByThreadForDocument(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto)
        {
            _bsMgr.ReviewManager.SetReviewSubjectIdsParameters(loginContext, listCommentParamsDto);

            var paragraphCommentDetailsList = ListCommentsByThreadAsList(null, listCommentParamsDto, null);

            var result = new CommentDTO[paragraphCommentDetailsList.Count][][];
            int paragraphCount = 0;
            foreach (var paragraphThreads in paragraphCommentDetailsList)
            {
                result[paragraphCount] = new CommentDTO[paragraphThreads.Count][];
                int threadCount = 0;
                foreach (var commentThread in paragraphThreads)
                {
                    result[paragraphCount][threadCount] = BusinessObjectManager.BusinessObjectsToDtos<CommentDTO>(commentThread).ToArray();
                    threadCount++;
                }
                paragraphCount++;
            }
            return result;
        }
        
		/// <summary>
		/// Retrieves a list of comment history for the documentId and paragraphId.
		/// </summary>
		/// <param name="trans"></param>
		/// <param name="param"></param>
		/// <returns></returns>
		public List<CommentHistory> ListCommentHistory(RdbTransaction trans, ListCommentParamsDTO param)
        {
            //List of comments in document
            List<string> InStringList = new List<string>();

            //Flag for headcomments only. Document screen needs CommentHistory only for head comments so added this option for performance.
            param.HeadCommentsOnly = false;// default No
            if (param.ParagraphId == null) param.HeadCommentsOnly = true;

            //get comments 
            var comments = ListComments(trans, param);

            //Processing string for sql IN clause containing ids in comment.
            string InString = "";
            int i = 0;
            foreach (Comment cmt in comments)
            {
                if (Selnomex.Tara.Common.Utils.IsNumeric(cmt.ObjectId.ToString()))
                {
                    InString = InString + cmt.ObjectId + ",";
                }
                else
                {
                    InString = InString + "'" + cmt.ObjectId + "',";
                }
                i += 1;

                //Oracle supports maximum 1000
                if (i >= 1000)
                {
                    InStringList.Add(InString);
                    InString = string.Empty;
                    i = 0;
                }
            }

            //Oracle 1000 issue. That is why we should break to multiple string lists.
            if (InString != string.Empty)
            {
                InStringList.Add(InString);
            }

            //List of CommentHistory
            List<CommentHistory> commentHistorys = new List<CommentHistory>();
            foreach (string strIn in InStringList)
            {
                if (strIn.Trim() != "")
                {
                    string strIn2 = strIn.Substring(0, strIn.Length - 1); //remove last "," in string.

                    // Get the comment history...
                    commentHistorys.AddRange(ListCommentHistory(trans, strIn2));
                }
            }
            return commentHistorys;
        }

        public List<CommentHistory> ListCommentHistory(RdbTransaction trans,
            int documentId, string paragraphId)
        {
            var param = new ListCommentParamsDTO
            {
                DocumentId = documentId,
                ParagraphId = paragraphId
            };

            return ListCommentHistory(trans, param);
        }

        private List<CommentHistory> ListCommentHistory(RdbTransaction trans,
            string inString)
        {
            var whereClause = "CommentId in (" + inString + ") ";
            var ordByStr = "CommentId";
            ordByStr = _rdbMgr.ConvertStringToInt(ordByStr);
            var orderBy = new OrderByElement[]
            {
                new OrderByElement(ordByStr, OrderByElement.Direction.ASCENDING),
                new OrderByElement("UpdateDate", OrderByElement.Direction.ASCENDING)
            };
            IList<DataRecord> commentHistoryRecords = _dataStore.GetRecordList(
                trans, "CommentHistory", whereClause, orderBy);
            var commentHistorys = new List<CommentHistory>();
            foreach (DataRecord commentHistoryRecord in commentHistoryRecords)
            {
                var commentHistory = new CommentHistory();
			    commentHistory.init(_businessObjectMgr, commentHistoryRecord);
                commentHistorys.Add(commentHistory);
            }
            return commentHistorys;
        }

		/// <summary>
		/// Retrieves a list of comment history for the commentId 
		/// </summary>
		/// <param name="trans"></param>
		/// <param name="commentId"></param>
		/// <returns></returns>
		public List<CommentHistory> ListCommentHistory(RdbTransaction trans, int commentId)
        {
            string whereClause = "CommentId=" + commentId;
			OrderByElement[] orderBy = null;
			if (commentId > 0)
			{
				string ordByStr = "CommentId";
				ordByStr = _rdbMgr.ConvertStringToInt(ordByStr);
				orderBy = new OrderByElement[] {
					new OrderByElement(ordByStr, OrderByElement.Direction.ASCENDING),
					new OrderByElement("UpdateDate", OrderByElement.Direction.ASCENDING)
				};
			}

			IList<DataRecord> commentHistoryRecords = _dataStore.GetRecordList(
                trans, "CommentHistory", whereClause, orderBy);
            var commentHistorys = new List<CommentHistory>();
            foreach (DataRecord commentHistoryRecord in commentHistoryRecords)
            {
                var commentHistory = new CommentHistory();
			    commentHistory.init(_businessObjectMgr, commentHistoryRecord);
                commentHistorys.Add(commentHistory);
            }
            return commentHistorys;
        }

        public CommentHistoryDTO[] ListCommentHistory(LoginContext loginContext,
            int commentId)
        {
            var comments = ListCommentHistory((RdbTransaction)null, commentId); 
            var cmntDtoList = BusinessObjectManager.BusinessObjectsToDtos<CommentHistoryDTO>(comments);
            return cmntDtoList.ToArray();
        }

        public CommentHistoryDTO[] ListCommentHistory(LoginContext loginContext,
            int documentId, string paragraphId)
        {
            var comments = ListCommentHistory((RdbTransaction)null, documentId, paragraphId);
            var cmntDtoList = BusinessObjectManager.BusinessObjectsToDtos<CommentHistoryDTO>(comments);
            return cmntDtoList.ToArray();
        }

        public CommentHistoryDTO[] ListCommentHistoryForDocument(LoginContext loginContext,
            int documentId)
        {
            var comments = ListCommentHistory((RdbTransaction)null, documentId, null);
            var cmntDtoList = BusinessObjectManager.BusinessObjectsToDtos<CommentHistoryDTO>(comments);
            return cmntDtoList.ToArray();
        }


        /// <summary>
        /// Gets the paragraph details including paragraph texts and comments associated with the paragraph
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="listCommentParamsDto"></param>
        /// <returns></returns>
        public virtual ParagraphCommentDetailsDTO[] GetParagraphCommentDetails(LoginContext loginContext,
            ListCommentParamsDTO listCommentParamsDto, string originalText)
        {
            _bsMgr.ReviewManager.SetReviewSubjectIdsParameters(loginContext, listCommentParamsDto);

            var paragraphCommentDetailsList = GetParagraphCommentDetailsAsList(listCommentParamsDto, null, originalText);
            var response = new ParagraphCommentDetailsDTO[paragraphCommentDetailsList.Count];
            var count = 0;
            foreach (ParagraphCommentDetails paragraphCommentDetails in paragraphCommentDetailsList)
            {
                response[count] = paragraphCommentDetails.GetDto(_businessObjectMgr);
                count++;
            }
            return response;
        }


        public ParagraphCommentDetailsDTO[] GetParagraphCommentDetailsForOfflineReview(ListCommentParamsDTO listCommentParamsDto, string originalText)
        {
            var paragraphCommentDetailsList = GetParagraphCommentDetailsAsList(listCommentParamsDto, null, originalText);
            var response = new ParagraphCommentDetailsDTO[paragraphCommentDetailsList.Count];
            var count = 0;
            foreach (ParagraphCommentDetails paragraphCommentDetails in paragraphCommentDetailsList)
            {
                response[count] = paragraphCommentDetails.GetDto(_businessObjectMgr);
                count++;
            }
            return response;
        }

        public virtual List<ParagraphCommentDetails> GetParagraphCommentDetailsAsList(
            ListCommentParamsDTO listCommentParamsDto,
            HashSet<string> allAffectedParagraphIds,
            string originalText)
        {
            return GetParagraphCommentDetailsAsList(listCommentParamsDto,
                allAffectedParagraphIds, originalText, isForFeedbackFinalConstruction: false);
        }


        /// <summary>
        /// This method return the Paragraph Comment Details for a list of paragraphs which may contain comments of certain type and statuses.
        /// The text may in HTML or text depending on the file format.
        /// 
        /// The comments are agrregated in threads(list) which may also be empty (if search criteria do not pass)
        /// Please note that Paragaph details may contain no comments because:
        ///     1) a search filter has been applied which may lead to empty thread lists
        ///     2) a paragrpah may not contain any comments yet.
        /// 
        /// There are a number of optimizations here to reduce the number of database calls and increaes the performance in this critical method.
        /// We have implemented a lookup that reuses the values already found, in order to avoid another database call per thread. Most of the 
        /// queries are built in memory and requeried later in the parameters and lookups.
        /// 
        /// The structure is built in a series of loops:  iterating over the paragraphs, then the comment history and then the comments within 
        /// a parent.
        /// 
        /// After the main comment objects list is build, we do some partial selection location updating
        /// and restrict the comment history (hiding information that is not permissble) on all paragraph level details objects
        /// 
        /// We also need a way to return the paragraphs that don't have any comments on them. For that we return an empty list
        /// of comments for that paragraph.
        /// 
        /// </summary>
        /// <param name="listCommentParamsDto"></param>
        /// <param name="allAffectedParagraphIds"> This is the set of new paragraphs that have/should be inserted into the current view</param>
        /// <param name="originalText"></param>
        /// <returns></returns>
        public virtual List<ParagraphCommentDetails> GetParagraphCommentDetailsAsList(
            ListCommentParamsDTO listCommentParamsDto,
            HashSet<string> allAffectedParagraphIds,
            string originalText, bool isForFeedbackFinalConstruction)
        {
            return GetParagraphCommentDetailsAsList(null, listCommentParamsDto, allAffectedParagraphIds, originalText, isForFeedbackFinalConstruction);
        }
        public virtual List<ParagraphCommentDetails> GetParagraphCommentDetailsAsList(RdbTransaction trans,
          ListCommentParamsDTO listCommentParamsDto,
          HashSet<string> allAffectedParagraphIds,
          string originalText, bool isForFeedbackFinalConstruction)
        {
            XmlDocument originalDoc = null;
            var document = _reviewMgr.GetDocument(trans, listCommentParamsDto.DocumentId);
            var reviewId = listCommentParamsDto.ReviewId;
            var documentId = document.ObjectId;
            var modificationCount = listCommentParamsDto.ModificationCount;
            var fileFormat = document.FormatName;
            var isWord = IsWord(fileFormat);  // Word files always need to parts r restricted since they only have one big paragraph
            var isExcel = !isWord && IsExcel(fileFormat);
			var canGetParagraphText = _bsMgr.FileFormatManager.CanGetParagraphText(fileFormat);
			var fileFormatDTO = _bsMgr.FileFormatManager.GetFormat(fileFormat);
			var isRichTextEditing = fileFormatDTO.SupportsRichTextEditing && !(Utils.CompareVersionStrings(document.ServerVersion, "3.5.0") < 0);

            if (listCommentParamsDto.OfflineCommentsOnly) // replace start with
            {
                listCommentParamsDto.OfflineStartCommentId = int.Parse(_bsMgr.GetConfig("Tara.Offline.Client.NextId"));
            }

            // This part continues on to alter the listCommentsParam so we do not pass
            // the same request object into the method below.
            var clonedListCommentParamsDto = (ListCommentParamsDTO)(SharedUtils.Clone(listCommentParamsDto));

            if (isExcel)
            {
                originalDoc =  _bsMgr.FileFormatManager.GetFileFormatAdapter(document.FormatName)
                    .GetXmlDocumentReady(listCommentParamsDto.DocumentId, listCommentParamsDto.ModificationCount);
            }

            // This is so that we then follow up with query to find attached objects i.e. CommentHistory
            // Set these to null since we are building our CommentFilter below so we
            // only need the viewable comments passed into the method.
            clonedListCommentParamsDto.CommentTypes = null;
            clonedListCommentParamsDto.Status = null;
            clonedListCommentParamsDto.SubjectIds = null;
            clonedListCommentParamsDto.CommentCategories = null;

            // the following addition of UpdateDate is to proper downloads. It was discovered while 
            if (!clonedListCommentParamsDto.UpdatePartialSelection && !clonedListCommentParamsDto.IsDownloadCopy)
            {
                clonedListCommentParamsDto.UpdateDate = DateTime.MinValue;
            }
            //When DoPartialSelection && is DownloadCopy
            //this restricts partial selection comment updates in case there are comments outside the paragraph which needs a partial selection update. This will always have to be false in case there is not a single comment in the paragraph which needs selection update.
            if (clonedListCommentParamsDto.UpdatePartialSelection && !clonedListCommentParamsDto.IsDownloadCopy)
                listCommentParamsDto.UpdateDate = DateTime.MinValue;

            //We don't want to return offline comments when we are querying via the web/R1.
            clonedListCommentParamsDto.OfflineCommentsOnly = false;


            if (listCommentParamsDto.ShowOpenTrackChanges)
            {
                listCommentParamsDto.OriginalStatus = listCommentParamsDto.Status;
                var status = listCommentParamsDto.Status;
                if (status != null && status.Length > 0)
                {
                    if (status.Any(stat => stat == "O"))
                    {
                        Array.Resize(ref status, status.Length + 1);
                        status[status.Length - 1] = "A";
                        listCommentParamsDto.Status = status;
                    }
                }
            }

            var commentFilter = new CommentFilter(listCommentParamsDto);
            List<List<List<Comment>>> allCommentsPerParagraphPerThread = ListCommentsByThreadAsList(trans, clonedListCommentParamsDto, allAffectedParagraphIds);
            var paraDetsList = BuildParagraphCommentDetails(allCommentsPerParagraphPerThread, canGetParagraphText, document.FormatName, commentFilter, listCommentParamsDto, originalDoc, isRichTextEditing, isForFeedbackFinalConstruction);


            // We need to count the comments prior to restriction since all paragraphs with comment (aside from "rejected - original text" comments) need 
            // to be updated. Th only comments whose partial selection (or location) is updated are those where the comment 
            // is part of the paragraph text. Eg a delete paragraph comment placed on the delete paragraph comment (a comment type introduced in 1.6)

            var restrictAll = false;

            // so one comment within the paragraph needs to be checked against the PartialSelectionMode
            // if that one needs updating - restrictAll (to the heading comments) for that paragraph

            if (clonedListCommentParamsDto.UpdatePartialSelection && clonedListCommentParamsDto.IsDownloadCopy)
            {
                for (int i = paraDetsList.Count - 1; i >= 0; i--)
                {
                    var paraDet = paraDetsList[i];
                    paraDet.Restrict(_businessObjectMgr);

                    if (paraDet.Comments.Count == 0)
                        restrictAll = true;
                }
            }
            if (!clonedListCommentParamsDto.UpdatePartialSelection || restrictAll)
            {
                if (!commentFilter.IsOpen)
                {
					RestrictComments(_businessObjectMgr, paraDetsList);
				}
            }

            if (paraDetsList.Count == 0 && listCommentParamsDto.ParagraphId != null)
            {
                var paraDet = new ParagraphCommentDetails(listCommentParamsDto.ParagraphId, new List<List<Comment>>(), null);
                if (!listCommentParamsDto.ParagraphId.Equals("-1"))//We do not have paragraph -1 (when comments are agains deleted paragraphs only)
                {
					if (canGetParagraphText)
					{
                        if (string.IsNullOrEmpty(paraDet.OriginalText))
                        {
                            IParagraphTextProvider paragraphProvider;

                            if (isWord)
                            {
                                var structure = DocumentRendering.Cache.DocumentCacheManager.Instance.GetParagraphContentsStructure<WordParagraphContentsStructure>(reviewId, documentId, modificationCount,
                                    () => CreateWordAdapter().CreateWordParagraphContentsStructure(reviewId, documentId, modificationCount));

                                paragraphProvider = new WordParagraphTextProvider(structure);
                            }
                            else
                            {
                                paragraphProvider = (_bsMgr.FileFormatManager.GetFileFormatAdapter(document.FormatName) as IParagraphTextProvider);
                            }

                            paraDet.OriginalText = paragraphProvider
                                .GetParagraphText(listCommentParamsDto.DocumentId, listCommentParamsDto.ParagraphId);
                        }
                        paraDet.HTMLText = paraDet.OriginalText;
                    }
					else
					{
						paraDet.OriginalText = originalText;
						paraDet.HTMLText = originalText;
					}
				}
                paraDetsList.Add(paraDet);
            }

            // NOTE: This piece of code is usefull for Download Copy ( Export to Word)
            if (clonedListCommentParamsDto.UpdatePartialSelection && isWord)
            {
                var structure = DocumentRendering.Cache.DocumentCacheManager.Instance.GetParagraphContentsStructure<WordParagraphContentsStructure>(reviewId, documentId, modificationCount,
                    () => CreateWordAdapter().CreateWordParagraphContentsStructure(reviewId, documentId, modificationCount));

                var wordParagraphTextProvider = new WordParagraphTextProvider(structure);

                // Only update the comment location for EffectiveLocation if the comment has read right for the display
                // ie not affected by restriction.
                // Is now using the download copy as marker - since if we always do this - we would destroy the comment/display liniks
                // (this is the reason we restrict before we call this)
                var partialSelectionMode = GetPartialSelectionMode(clonedListCommentParamsDto);
                UpdateLocationForPartialSelection(paraDetsList, documentId,
                                wordParagraphTextProvider, partialSelectionMode, clonedListCommentParamsDto.IsDownloadCopy);
            }

            // The following is disabled when a download option has no relevance. This is the case
            // with DOCX,XML (which have no align, no comment) 
            //
            // Note: before all this was always done, but now - since the comment locations are
            // now updated on edit and commit we can avoid more expensive hack's to the comments
            // This means we can now continue to display all the comments from the updated paragraphs - for BOTH
            // download versions
            //


			RestrictComments(_businessObjectMgr, paraDetsList);
            return paraDetsList;
        }

		internal static void RestrictComments(BusinessObjectManager businessObjectMgr, List<ParagraphCommentDetails> paraDetsList)
		{
			// Always restrict all the comments and comment attribut objects
			for (int i = paraDetsList.Count - 1; i >= 0; i--)
			{
				var paraDet = paraDetsList[i];
				paraDet.Restrict(businessObjectMgr);
			}
		}
		public void UpdateLocationForPartialSelectionByReplayingHistory(List<ParagraphCommentDetails> paragraphDetailsList)
        {
            var paragraphs = paragraphDetailsList;


            Parallel.ForEach(paragraphs, paragraph =>
            {
               var purgedList = new List<Comment>();
               var allCommentsForParagraph = paragraph.Comments.AsEnumerable().Reverse();
               foreach (var commentListForConversation in allCommentsForParagraph)
               {
                 var comment = commentListForConversation.First(); // we need only the first comment as it represents the status and type of the entire conversation.
                  if (comment.CommentType.Equals("P"))
                  {
                      if(comment.Status.Equals("A"))
                      {
                           ApplyTrackChangesOffsets(purgedList, comment.OriginalText ?? string.Empty, comment.ParagraphText ?? string.Empty, comment.ObjectId);
                      }
                  }
                  else if(comment.CommentType.Equals("C"))
                  {
                           purgedList.Add(comment);
                  }
                }
            });
		}
		    void ApplyTrackChangesOffsets(List<Comment> allComments, string originalText, string currentText, int objectId)
        {
            // create a xmlnode here which will be given to mergemodule.
            XmlNode xmlOriginal = MergeModule.StringToXmlNode(originalText, true);
            MergeModule merge = new MergeModule(xmlOriginal);

            //Merge/Diff
            MergeModule.MergeChanges(merge, currentText, objectId, true);
            var trackChange = merge.Result;
            var trackChangeOffset = HtmlUtils.ExtractTrackChangeOffsets(trackChange);
            foreach (var comment in allComments)
            {
                int start, length;
                if (Utils.TryParsePartialSelectionFromLocation(comment.EffectiveLocation, out start, out length))
                {
                    var updatedOffset = HtmlUtils.ApplyOffsets(trackChangeOffset, start, length);
                    comment.EffectiveLocation = Utils.CreateLocationFromPartialSelection(true, updatedOffset.Start, updatedOffset.Length);
                }
            }
        }

        /// <summary>
        /// The common case is to get the parameter (Partial Selection Mode) from the downloadOption enumeration that comes through in the list comments params request object
        /// which is parsed from the web request. But there are some other cases (for instance just downloading the comments without a document, we don't need to consider the downloadtype
        /// since we only need to show old text for all comments in the export) and just ignore the download parameter. And there are the cases where we need to retrieve the partial selection
        /// text for the same path as before (pre v.1.6)
        /// 
        /// It is very doubtful why we need an option to see only text that has been accepted/updated for the download formats (where one of these downloads adheres to a particular well defined schema)
        /// Maybe this could be used in the future if we override this method and allow some strange download format that allows the client to send their data back to us in a new version format (strange since one would need a plugin
        /// of some sorts to do this)
        /// 
        /// Another thing to bear in mind related in this function - for the export of comments there is a more existential existence than for when one eg downloads a word copy that they can
        /// edit on locally. For both of these we want to restrict the comments to which the user actually has read permission on, but we actually want to hide the paragraph text and replace it with
        /// accepted text  for the export. But it could be a big productivity killer to actually display original text in a downloaded copy since the user (1) primarily wants to edit over the document and (2)
        /// no other server (internal or external) is going to rely on getting information from this document except TARA system itself. So this acts as a switch - where many contonstants that
        /// are related to this count (well really are going to infiltrate the downloaded view. A RenderingFolder names Excel was prefixed with ExportView for instance in V.1.6 
        /// (or some version we would have to look at) - which we will probably isolate shortly
        /// </summary>
        /// <param name="newParams"></param>
        /// <returns></returns>
        private PartialSelectionMode GetPartialSelectionMode(ListCommentParamsDTO newParams)
        {
            if (newParams.IsDownloadCopy)
            {
                if(newParams.CommentsOnly)
                {
                    return PartialSelectionMode.UseUnmodifiedOriginalText;//for export
                }
                else if(newParams.ShowOpenTrackChanges)
                {
                    return PartialSelectionMode.UseLatestAcceptedText;//for the word document download to match review
                }
                else
                {
                    return PartialSelectionMode.UseUnmodifiedOriginalText;//for change history
                }
            }
            else
            {
                return PartialSelectionMode.UseLatestAcceptedText; // for the normal case when displaying the document view
            }
        }
        #endregion
    }
}
