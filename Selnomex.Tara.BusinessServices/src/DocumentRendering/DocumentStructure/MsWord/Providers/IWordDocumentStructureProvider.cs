/*
 * Declares how a WordDocumentStructure is obtained for a review's document at a given modification
 * count and root URL.
 */
namespace Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord.Providers
{
    public interface IWordDocumentStructureProvider
    {
        WordDocumentStructure GetWordDocumentStructure(
            int    reviewId,
            int    documentId,
            int    modificationCount,
            string rootUrl);
    }
}
