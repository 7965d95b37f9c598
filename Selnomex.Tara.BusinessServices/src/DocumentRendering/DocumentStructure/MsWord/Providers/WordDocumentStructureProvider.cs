/*
 * Returns a review document's Word structure through the shared document cache, keyed by review
 * id, document id and modification count. The adapter builds the structure only if the cache calls
 * the supplied factory. rootUrl is passed to that factory but is not part of the key.
 */
using Selnomex.Tara.BusinessServices.DocumentRendering.Cache;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord.Providers
{
    public class WordDocumentStructureProvider : IWordDocumentStructureProvider
    {
        private readonly MSWordAdapter _msWordAdapter;

        public WordDocumentStructureProvider(MSWordAdapter msWordAdapter)
        {
            _msWordAdapter = msWordAdapter;
        }

        public WordDocumentStructure GetWordDocumentStructure(int reviewId, int documentId, int modificationCount, string rootUrl)
        {
            return DocumentCacheManager.Instance.GetDocumentStructure(reviewId, documentId, modificationCount, () => _msWordAdapter.CreateWordDocumentStructure(reviewId, documentId, modificationCount, rootUrl));
        }
    }
}
