using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;
using System.IO;

namespace Selnomex.Tara.BusinessServices.OpenSpaces
{
    /// <summary>
    /// Resolves a Windows user name for an email address at a given location.
    /// </summary>
    public delegate string GetWindowsUserNameFromEmailAdress(OpenSpaceLocationDTO location, string emailAddress);

    /// <summary>
    /// Interface for handling the creation of protected open spaces on a 3rd party provider.
    /// </summary>
    public interface IExternalOpenSpacesHandler
    {
        /// <summary>
        /// Gets the folder URL for a given review.
        /// </summary>
        /// <param name="reviewId">Id of the review.</param>
        /// <returns>Sharepoint folder URL.</returns>
        string GetReviewFolder(OpenSpaceLocationDTO location, int reviewId);

        /// <summary>
        /// Manages the creation of open space based on a review and its participants.
        /// </summary>
        /// <param name="reviewId">Id of the review for the open space</param>
        /// <param name="participantEmailAddresses">Email addresses of the reviewees, ZALVERIO will invite all reviewees to the open space.</param>
        /// <param name="currentDocumentFileNames">Current review document file names, the handler should preserve the history of the review, delete all other documents.</param>
        /// <param name="resolver">Function to resolve a windows username from an email address</param>
        /// <returns>Open space url.</returns>
        OpenSpaceResultDTO ManageOpenSpace(OpenSpaceLocationDTO location, int reviewId,
            IEnumerable<string> participantEmailAddresses, List<string> currentDocumentFileNames, GetWindowsUserNameFromEmailAdress resolver);

        /// <summary>
        /// Close the open space.
        /// </summary>
        /// <param name="reviewId">Id of the review</param>
        /// <param name="allParticipantsOtherThanTheOwner">Email addresses of review participants other than the owner, ZALVERIO should remove all participants from the open space.</param>
        /// <param name="resolver">Function to resolve a windows username from an email address</param>
        void CloseOpenSpace(OpenSpaceLocationDTO location, int reviewId, IEnumerable<string> allParticipantsOtherThanTheOwner, GetWindowsUserNameFromEmailAdress resolver);

        /// <summary>
        /// Adds a document to review.
        /// </summary>
        /// <param name="reviewId">Id of the review</param>
        /// <param name="fileName">File name of the document</param>
        /// <param name="fileData">Content of the document</param>
        void AddDocument(OpenSpaceLocationDTO location, int reviewId, string fileName, byte[] fileData);

        /// <summary>
        /// Deletes a review open space.
        /// </summary>
        /// <param name="reviewId">Id of the review</param>
        void DeleteOpenSpace(OpenSpaceLocationDTO location, int reviewId);

        /// <summary>
        /// Download a review open space document.
        /// </summary>
        /// <param name="reviewId">Id of the review</param>
        /// <param name="documentFileName">FileName of document</param>
        byte[] DownloadDocument(OpenSpaceLocationDTO location, int reviewId, string documentFileName);
    }
}
