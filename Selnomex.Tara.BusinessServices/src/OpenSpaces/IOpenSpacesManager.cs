using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.OpenSpaces
{
    /// <summary>
    /// Works on open spaces per location, each chosen by its location tag.
    /// </summary>
    public interface IOpenSpacesManager
    {
        bool AreOpenSpaceLocationsConfigured();

        IReadOnlyList<string> ListLocationTags();

        string GetWordProtectionPasswordEncryptionKey(string locationTag);

        string GetSharepointFolderUrl(string locationTag);

        /// <summary>
        /// Synchronizes a review state to its corresponding open spaces.
        /// </summary>
        /// <param name="reviewId">Id of the review for which to sync.</param>
        void Sync(int reviewId);

        /// <summary>
        /// Synchronizes a review state to its corresponding open spaces.
        /// </summary>
        /// <param name="reviewId">Id of the review for which to sync.</param>
        /// <param name="document">The saved document (used for short-term methodology to check emails on document level).</param>
        void Sync(int reviewId, FileContentDTO document);

        /// <summary>
        /// Deletes the open space of a given review.
        /// </summary>
        /// <param name="locationTag"></param>
        /// <param name="reviewId">Id of the review.</param>
        void DeleteOpenSpace(string locationTag, int reviewId);

        /// <summary>
        /// Takes a document id, unlike the handler, which takes a file name.
        /// </summary>
        byte[] DownloadDocument(int reviewId, int documentId);
    }
}
