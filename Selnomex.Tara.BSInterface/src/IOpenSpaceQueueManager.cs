/*
 * Queues open-space work: document preparation, detail sync and document comparison.
 */
namespace Selnomex.Tara.BSInterface
{
    public interface IOpenSpaceQueueManager
    {
        void QueuePrepareDocument(int documentId, int reviewId);
        void QueueSyncOpenSpaceDetails(int reviewId);
        void QueueOpenSpaceCompareDocument(int documentId);
    }
}
