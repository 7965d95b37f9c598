/*
 * Declares the comments contract as a nested Methods interface, plus the code strings and
 * sub-review status numbers it works with. Listing members return comments flat, as ids, grouped
 * by thread for one paragraph (a two-level array), or grouped by paragraph and thread for a
 * document (a three-level array). Saving, validating, deleting, copying between reviews, merging
 * into and publishing sub-reviews, and rendering markup from an XmlNode diff all take the caller's
 * LoginContext first. AllowParagraphEdit returns a ParagraphPermission from the BusinessServices
 * namespace, which is why that using is present.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Selnomex.Tara.BSInterface.DTOs;

using Selnomex.Tara.BusinessServices;

namespace Selnomex.Tara.BSInterface
{
    #region Comments Service
    
    public class Comments
    {
        public interface Methods
        {
            CommentDTO[] ListComments(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto);

            CommentDTO[] ListPermissibleComments(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto);

            Int32[] ListCommentIds(LoginContext loginContext, Int32 documentId, Int32 reviewId);

            /// <summary>
            /// Returns a list of comments organised by thread. Each sub list is a thread.
            /// eg. comment1
            ///     comment2
            ///     comment2.1
            ///     comment2.2
            ///     comment2.2.1
            ///     comment2.3
            ///     comment3
            ///     
            ///     returns thread-> [comment1]
            ///                      [comment2, comment2.1, comment2.2, comment2.2.1, comment2.3]
            ///                      [comment3]    
            /// </summary>
            CommentDTO[][] ListCommentsByThreadForParagraph(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto);

            /// <summary>
            /// Returns all comments in a document using the following mapping approach:
            /// ( paragraphs) comments list
            ///               thread list of comments
            /// </summary>
            CommentDTO[][][] ListCommentsByThreadForDocument(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto);

            CommentDTO[] ListChildComments(LoginContext loginContext, CommentDTO commentDTO);

            ParagraphCommentDetailsDTO[] GetParagraphCommentDetails(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto, string originalText);

            /// <summary>
            /// The default of true applies only when the call is made through this interface type.
            /// C# takes optional values from the static type, so a call through the implementing
            /// class uses that class's own default.
            /// </summary>
            Int32 SaveComment(LoginContext loginContext, CommentDTO commentDto, bool closeConflictingChanges = true);

            /// <summary>
            /// This list overload returns bool rather than a new id, and it has no
            /// closeConflictingChanges flag.
            /// </summary>
            bool SaveComment(LoginContext loginContext, List<CommentDTO> lstCommentDto);

            ParagraphPermission AllowParagraphEdit(LoginContext loginContext, int reviewId, int documentId, string paragraphId);

            OfflineReviewCommentSyncError ValidateComment(LoginContext loginContext, List<CommentDTO> lstCommentDto);

            void DeleteComment(LoginContext loginContext, Int32 commentId);

            void CopyReviewComments(LoginContext loginContext,
                                    ListCommentParamsDTO param,
                                    Int32 toReviewId, Boolean toSubReview, int documentId);

            void MergeMasterChangeToSubReview(LoginContext loginContext, CommentDTO commentDto, bool reverseMerge);

            String PublishSubReview(LoginContext loginContext, int subReviewId);

            CommentDTO GetComment(LoginContext loginContext, Int32 commentId);

            CommentDTO GetCommentWithCommentLikes(LoginContext loginContext, Int32 commentId);

            CommentStatsDTO[] GetCommentStats(LoginContext loginContext, CommentStatsParamsDTO commentStatsParamsDto);
            string TransformMarkUpText(LoginContext loginContext, XmlNode xmlDiff);
            string TransformMarkUpText(LoginContext loginContext, XmlNode xmlDiff, Boolean showMerged);
            /// <summary>
            /// displayImage and isClassicMode default to true; the shorter overloads take no
            /// colorMap, paragraphColor or isRecon.
            /// </summary>
            string TransformMarkUpText(LoginContext loginContext, XmlNode xmlDiff, XmlDocument colorMap, string paragraphColor, Boolean isRecon, Boolean showMerged, Boolean displayImage = true, Boolean isClassicMode = true);
            AcceptCloseAllDTO AcceptCloseAll(LoginContext loginContext,
                                             DocumentHtmlRenderingParamsDTO documentRenderingParam,
                                             CommentDTO referenceCommentDto,
                                             Boolean performAcceptClose = false);
        }

        /// <summary>
        /// COMMENT_TYPE_PROPOSED_CHANGE and TOKEN_TYPE_PUNCTUATION share the value P, so a comment
        /// type and a token type cannot be told apart by value alone.
        /// </summary>
        public const string COMMENT_TYPE_COMMENT = "C";
        public const string COMMENT_TYPE_PROPOSED_CHANGE = "P";
        public const string COMMENT_TYPE_RATING = "R";
        public const string COMMENT_TYPE_BULLET = "B";

        public const string NO_PARAGRAPH = "-1";

        public const string TOKEN_TYPE_WORD = "W";

        public const string TOKEN_TYPE_PUNCTUATION = "P";

        public const string TOKEN_TYPE_WHITESPACE = "S";

        /// <summary>
        /// The sub-review states run from 0 to 4 with no gaps. They are ints, not an enum, so any
        /// other int still compiles where a state is expected.
        /// </summary>
        public const int SUB_REVIEW_NOT_PUBLISH = 0;

        public const int SUB_REVIEW_PUBLISHED = 1;

        public const int SUB_REVIEW_PUBLISHED_NOT_REQUIRED = 2;

        public const int SUB_REVIEW_MASTER_ACCEPTED = 3;

        public const int SUB_REVIEW_MASTER_MERGED_NOT_PUBLISH = 4;
    }
    
    #endregion        
}
