/*
 * Links one review to one document. The link holds record-backed ids and flags plus in-memory
 * Document and Review objects that GetDto nests into its DTO. DeleteFromDb works in its own
 * transaction or the caller's. It removes the link's comments, bookmarks and zones. For a
 * multiphase review it also deletes other links of the same document, except links held by
 * sub-reviews; in that case the Document row is reassigned to one of those sub-reviews. It then
 * deletes the link row.
 */
using System;
using System.Collections.Generic;

using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class ReviewDocument : BusinessObject
    {
        #region constructor

        public ReviewDocument()
        {
            _dtoType = typeof(ReviewDocumentDTO);
            _recordType = "ReviewDocument";	
		}

        #endregion

        #region property

        public int ReviewId
		{
			get
			{
				return getIntProperty("ReviewId");
			}
			set
			{
				setProperty("ReviewId", value);
			}
		}

		public int DocumentId
		{
			get
			{
				return getIntProperty("DocumentId");
			}
			set
			{
				setProperty("DocumentId", value);
			}
		}

        public virtual bool ReferenceOnly
        {
            get
            {
                return getBoolProperty("ReferenceOnly");
            }
            set
            {
                setProperty("ReferenceOnly", value);
            }
        }

        public bool IsClone
        {
            get
            {
                return getBoolProperty("IsClone");
            }
            set
            {
                setProperty("IsClone", value);
            }
        }

        // Lazy Properties
		private Document _document;
		/// <summary>
		/// Not loaded by the record accessors; whoever builds the link assigns it, and GetDto nests
		/// it only when set.
		/// </summary>
		public Document Document
		{
			get
			{
				return _document;
			}
			set
			{
				_document = value;
			}
		}

		private Review _review;
		/// <summary>
		/// Also assigned from outside. DeleteFromDb needs it to detect a multiphase review, and a
		/// null value skips that whole step.
		/// </summary>
		public Review Review
		{
			get
			{
				return _review;
			}
			set
			{
				_review = value;
			}
		}
        #endregion

        #region xcution

        public override object GetDto()
		{
            ReviewDocumentDTO item = (ReviewDocumentDTO)base.GetDto();
            if (_document != null)
			{
				item.DocumentDTO = (DocumentDTO)_document.GetDto();
                // The nested document DTO gets this link's ReferenceOnly and IsClone, so the same
                // document can show different flags in different reviews.
                item.DocumentDTO.ReferenceOnly = item.ReferenceOnly;
                item.DocumentDTO.IsClone = item.IsClone;
			}
			if (_review != null)
			{
                item.ReviewDTO = (ReviewDTO)_review.GetDto();
			}
			return item;
		}

        public override void DeleteFromDb(RdbTransaction trans, LoginContext loginContext)
        {
            bool needCommit = trans == null;
            RdbManager rdbManager = _businessObjectMgr.BSManager.RdbManager;
            try
            {
                // get transaction
                if (needCommit)
                {
                    trans = rdbManager.GetTransaction(loginContext);
                }
                // Comments, bookmarks and zones are all filtered by both this document and this
                // review, so those of other reviews on the same document are kept.
                ListCommentParamsDTO listCommentParamsDTO = new ListCommentParamsDTO();
                listCommentParamsDTO.DocumentId = DocumentId;
                listCommentParamsDTO.ReviewId = ReviewId;
                IList<Comment> comments = _businessObjectMgr.BSManager.CommentManager.ListComments(trans, listCommentParamsDTO);
                if (comments != null)
                {
                    foreach (Comment comment in comments)
                    {
                        comment.DeleteFromDb(trans, loginContext);
                    }
                }

                ListBookmarkParamsDTO listBookmarkParamsDTO = new ListBookmarkParamsDTO();
                listBookmarkParamsDTO.DocumentId = DocumentId;
                listBookmarkParamsDTO.ReviewId = ReviewId;
                listBookmarkParamsDTO.AllBookmark = true;
                IList<Bookmark> bookmarks = _businessObjectMgr.BSManager.CommentManager.ListBookmarks(trans, listBookmarkParamsDTO);
                if (bookmarks != null)
                {
                    foreach (Bookmark bookmark in bookmarks)
                    {
                        bookmark.DeleteFromDb(trans, loginContext);
                    }
                }
                


                ListEditDTO listEditDTO = new ListEditDTO();
                listEditDTO.DocumentId = DocumentId;
                listEditDTO.ReviewId = ReviewId;
                _businessObjectMgr.BSManager.ZoneManager.DeleteZones(trans, listEditDTO);

                // Multiphase only if more then 1 document
                // The main document is in master review
                var docs = _businessObjectMgr.BSManager.ReviewManager.ListReviewDocumentsForDocument(trans, DocumentId);
                bool hasChildReviewDoc = false;
                int childReviewRef = 0;

				// docs includes this link itself, so a count above 1 means at least one other link
				// exists.
				if (this.Review != null && _businessObjectMgr.BSManager.GetReviewFlow(this.Review.ReviewFlow).IsMultiphase && docs.Count > 1)
				{
					foreach (ReviewDocument child in docs)
					{
						if (child.ObjectId != this.ObjectId)
						{
							if (child.Review.SubReviewParentId == Reviews.NOT_SUB_REVIEW)
							{
								// Without its review the child removes only its own link, as this loop
								// already covers the other links; its own cascade would list this link again.
								child.Review = null;
								child.DeleteFromDb(trans, loginContext);
							}
							else
							{
								// Of the sub-review links, the first whose review differs from
								// this one supplies the new owner. For example, with links in
								// reviews 5 (this one), 7 and 9, both of them sub-reviews, the
								// document's ReviewId becomes 7.
								hasChildReviewDoc = true;
                                if (child.ReviewId != ReviewId && childReviewRef == 0)
                                {
                                    childReviewRef = child.ReviewId;
                                }
                            }
						}
					}
				}

				if (hasChildReviewDoc)
				{
                    // Run before this link's row is deleted, so the Document row never points at a
                    // review that no longer links to it.
                    Document doc = _businessObjectMgr.BSManager.ReviewManager.GetDocument(trans, DocumentId);
					doc.ReviewId = childReviewRef;
                    doc.UpdateInDb(trans);
                }

                base.DeleteFromDb(trans, loginContext);

                // commit
                if (needCommit)
                {
                    rdbManager.CommitTransaction(trans);
                }
            }
            finally
            {
                if (needCommit)
                {
                    rdbManager.CloseTransaction(trans);
                }
            }
        }

        #endregion
    }
}
