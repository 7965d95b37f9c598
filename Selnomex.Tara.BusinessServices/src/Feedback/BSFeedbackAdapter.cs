using System.Collections.Generic;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileStorage;

namespace Selnomex.Tara.BusinessServices.Feedback
{
    /// <summary>
    /// This interface will be implemented by all Feedback Adapters.
    /// There is one Feedback Adapter for each Feedback Type.
    /// The FeedbackManager will delegate calls to the appropriate adapter,
    /// </summary>
    public interface BSFeedbackAdapter
    {
        /// <summary>
        /// Initialises the adapter by setting up FileFormatDtos and passing the BSManager and the
        /// FeedbackManager to the adapter. The initialisation will be called by the 
        /// FeedbackManager.
        /// </summary>
        void Init(BSManager bsMgr, FeedbackManager feedbackManager, FileStore fileStore);

        /// <summary>
        /// GetFeedbackType checks to see if a particular section of feedback is allowed to be commented and
        /// returns the appropriate type of comment, otherwise false if the section of feedback is not to be
        /// commented
        /// </summary>
        FeedbackTypeList GetFeedbackType(LoginContext loginContext, int documentId, string paragraphId);

        /// <summary>
        /// Returns the list of options for a feedback type as a list of FeedbackOptionDTOs
        /// </summary>
        List<FeedbackOptionDTO> GetFeedbackOptionList(LoginContext loginContext, int documentId, string paragraphId);


        /// <summary>
        /// Returns the comments for one paragraph of a document within the given review.
        /// </summary>
        List<CommentDTO> GetFeedbackResultList(LoginContext loginContext, int reviewId, int documentId, string paragraphId);

        /// <summary>
        /// Feedback adapters must be able to render itself in HTML and return it to the Tara
        /// core as an html string. Comments will be rendered visually using callbacks to the
        /// bs manager and the bs config manager in the Tara core. Comments will be integrated
        /// into the visual rendering of the feedback comment such that the code to handle the
        /// comments is in the feedback adapter. The adapter may differentiate between the
        /// current review, other reviews and withdrawn comments.
        /// </summary>
        string GetHtmlOutput(ListCommentParamsDTO listCommentParamsDTO);

        /// <summary>
        /// Returns HTML output customized for advanced processing by Word downloads.
        /// </summary>
        string GetHtmlOutput(ListCommentParamsDTO listCommentParamsDTO, bool isForWordDownload);

        /// <summary>
        /// This method ensures that a feedback comment is not added to a feedback section where
        /// a feedback comment already exists.
        /// </summary>
        bool CanFeedback(int reviewId, int documentId, string paragraphId);

        /// <summary>
        /// Returns comment content as MS Word markup. This will be a string that has the
        /// markup in it instead of a File Parameter array.
        /// </summary>
        string GetWordMLOutput(ListCommentParamsDTO listCommentParamsDTO);
    }
}
