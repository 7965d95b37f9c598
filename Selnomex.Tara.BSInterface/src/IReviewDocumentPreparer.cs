/*
 * Prepares one document of a review, given a login context and a logger.
 */
namespace Selnomex.Tara.BSInterface
{
    public interface IReviewDocumentPreparer
    {
        void PrepareDocument(LoginContext loginContext, IFileLogger logger, int reviewId, int documentId);
    }
}
