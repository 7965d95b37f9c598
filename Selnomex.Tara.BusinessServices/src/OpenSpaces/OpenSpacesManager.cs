/*
 * Keeps the configured external OpenSpace locations and drives an external handler to create,
 * update, close, delete and read the shared folder that belongs to a review. The locations are
 * loaded once, at construction, into a dictionary keyed by location tag, and their secrets are
 * decrypted as they load. A missing or failed load leaves the dictionary empty, and
 * AreOpenSpaceLocationsConfigured reports that. Each review-level call finds the review's location
 * tag in its review type's configuration, then hands that location to the handler. The handler
 * also receives GetWindowsUserNameFromEmailAdress as a callback that turns participant e-mail
 * addresses into Windows account names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.SharePoint.Client;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Selnomex.Tara.Shared;
using Review = Selnomex.Tara.BusinessServices.BusinessObjects.Review;
using System.Linq;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.OpenSpaces
{
    public class OpenSpacesManager : IOpenSpacesManager
    {
        /// <summary>
        /// A named dictionary type from string to User that adds no members.
        /// </summary>
        public class MappedUsers : Dictionary<string, User> { }

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly BSManager _bsMgr;
     
        /// <summary>
        /// Keyed by location tag and never null after construction, because both load paths fall
        /// back to an empty dictionary.
        /// </summary>
        private readonly IDictionary<string, OpenSpaceLocationDTO> _locations;
        private readonly IExternalOpenSpacesHandler _externalOpenSpacesHandler;

        public OpenSpacesManager(BSManager bsMgr, string configFileName)
        {
            _bsMgr = bsMgr;
            // The file-name constructor always uses the SharePoint handler and cannot take
            // another.
            _externalOpenSpacesHandler = new SharePointOpenSpacesHandler();
            _locations = new Dictionary<string, OpenSpaceLocationDTO>();
            // A missing file is not an error: the constructor returns with the empty dictionary,
            // so no locations count as configured.
            if (!System.IO.File.Exists(configFileName))
            {
                Log.Info("File " + configFileName + " does not exist so OpenSpaces are not enabled");
                return;
            }
            // LoadOpenSpaceConfig catches its own load errors, so this catch mainly covers failure
            // to open the file.
            try
            {
                using (var config = new FileStream(configFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    _locations = LoadOpenSpaceConfig(config);
            }
            catch (Exception e)
            {
                Log.Warn("Unable to load file " + configFileName + " so OpenSpaces are not enabled", e);
            }
        }

        public OpenSpacesManager(BSManager bsMgr, Stream configFileStream) : this(bsMgr, configFileStream, new SharePointOpenSpacesHandler())
        {
        }

        /// <summary>
        /// Unlike the file-name constructor, this one does not create a default handler, so passing
        /// null leaves every handler call failing; the two-argument overload passes the default handler.
        /// </summary>
        public OpenSpacesManager(BSManager bsMgr, Stream configFileStream, IExternalOpenSpacesHandler externalOpenSpacesHandler)
        {
            _bsMgr = bsMgr;
            _locations = LoadOpenSpaceConfig(configFileStream);
            _externalOpenSpacesHandler = externalOpenSpacesHandler;
        }

        private static IDictionary<string, OpenSpaceLocationDTO> LoadOpenSpaceConfig(Stream configFileStream)
        {
            try
            {
                // If Load returns null or has no location list, the null-conditional chain yields
                // null and ?? supplies an empty dictionary. A duplicate or null LocationTag makes
                // ToDictionary throw, and the catch below then returns an empty dictionary, so one
                // bad entry disables every location.
                return OpenSpaceLocations.Load(configFileStream)?.OpenSpaceLocation?.ToDictionary(loc => loc.LocationTag, loc =>
                {
                    // The value selector changes loc.Location in place, so the stored DTOs hold
                    // the decrypted values. A decryption failure goes to the same catch.
                    loc.Location.Password = Utils.SymDecrypt(loc.Location.Password, "<CONFIG_DECRYPTION_KEY>");
                    loc.Location.WordProtectionPasswordEncryptionKey = Utils.SymDecrypt(loc.Location.WordProtectionPasswordEncryptionKey, "<CONFIG_DECRYPTION_KEY>");
                    return loc.Location;
                }) ?? new Dictionary<string, OpenSpaceLocationDTO>();
            }
            catch (Exception e)
            {
                Log.Warn("Unable to load config so OpenSpaces are not enabled", e);
                return new Dictionary<string, OpenSpaceLocationDTO>();
            }
        }

        public bool AreOpenSpaceLocationsConfigured()
        {
            return _locations.Count > 0;
        }

        public IReadOnlyList<string> ListLocationTags()
        {
            return _locations.Keys.ToList();
        }

        public string GetWordProtectionPasswordEncryptionKey(string locationTag)
        {
            // The indexer throws KeyNotFoundException for an unknown tag, unlike
            // GetOpenSpaceLocation, which returns null.
            return _locations[locationTag].WordProtectionPasswordEncryptionKey;
        }

        public string GetSharepointFolderUrl(string locationTag)
        {
            // Trim('/') strips slashes only from both ends, so URL "a/b/" with Folder "/c/" gives
            // "a/b/c/".
            return _locations[locationTag].URL.Trim('/') + "/" + _locations[locationTag].Folder.Trim('/') + "/";
        }

        /// <summary>
        /// The handler calls this for each address it needs. SharePoint Online locations throw at
        /// once. Otherwise the ActiveDirectory connector must also implement
        /// IExternalUserEmailLookup or the cast throws.
        /// </summary>
        private string GetWindowsUserNameFromEmailAdress(OpenSpaceLocationDTO location, string emailAddress)
        {
            if (location.IsSharePointOnline)
            {
                throw new NotImplementedException("User lookup not yet implemented for SP online");
            }
 
            ISystemConnector connector = _bsMgr.GetSystemConnector("ActiveDirectory");
            if (connector == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.ADCONNECTOR_NOT_FOUND, "Active Directory system connector not found", "");
            }
            // The second argument joins the connector name and the location domain, e.g. "AD" and
            // "corp" give "AD:corp".
            var windowsUserName = ((IExternalUserEmailLookup)connector).GetUserAccountFromEmail(null, connector.DTO.ConnectorName + ":" + location.Domain, emailAddress);
            if (!string.IsNullOrWhiteSpace(windowsUserName))
            {
                return windowsUserName;
            }

            throw new TaraUserException(TaraUserExceptionCode.USER_NOT_FOUND, emailAddress + " not found ", emailAddress + " not found ");
        }

        private OpenSpaceLocationDTO GetOpenSpaceLocation(string locationTag)
        {
            // Returns null for an unknown tag, and callers pass that null straight on to the
            // handler.
            return _locations.ContainsKey(locationTag) ? _locations[locationTag] : null;
        }

        private string GetLocationTagFromReviewId(int reviewId)
        {
            Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, reviewId);
            if (review == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.OPENSPACE_REVIEW_NOT_FOUND, $"The review with id {reviewId} was not found for OpenSpace sync", $"The review with id {reviewId} was not found for OpenSpace sync");
            }
            // The tag comes from StringParam1 of the review type's "OpenSpaceLocationTag"
            // configuration. A tag that is set but absent from the loaded locations resolves to a
            // null location.
            string locationTag = _bsMgr.ConfigManager.GetConfiguration(null, Selnomex.Tara.BSInterface.Configs.ObjectType.REVIEWTYPE, review.ReviewTypeId, "OpenSpaceLocationTag")?.StringParam1;
            if (string.IsNullOrWhiteSpace(locationTag))
            {
                throw new TaraUserException(TaraUserExceptionCode.OPENSPACE_LOCATION_TAG_NOT_FOUND, $"No location tag was found for review {review.Title} with id {reviewId}", $"No location tag was found for review {review.Title} with id {reviewId}");
            }

            return locationTag;
        }

        private OpenSpaceLocationDTO GetOpenSpaceLocationFromReviewId(int reviewId)
        {
            return GetOpenSpaceLocation(GetLocationTagFromReviewId(reviewId));
        }

        /// <summary>
        /// Ensures the review's folder exists with current author access and file names, then
        /// closes it if the status is "C" or "T". A missing review is reported by the location
        /// lookup below, before review.Status is read.
        /// </summary>
        public void Sync(int reviewId)
        {
            Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, reviewId);

            var allReviewRols = _bsMgr.PermissionSets.ListRolesForReview();
            // Where and Select are deferred, so these filters run only when the handler enumerates
            // participants.
            IEnumerable<string> reviewRolesForAuthors = allReviewRols.Where(p => p.ContainsFlag("AUTHOR")).Select(t => t.Title);

            OpenSpaceLocationDTO location = GetOpenSpaceLocationFromReviewId(reviewId);

            var participants = _bsMgr.ReviewManager.ListAllParticipants(reviewId, true).Where(
                r =>
                {
                    return reviewRolesForAuthors.Contains(r.Role);
                }).Select(s => s.SubjectDTO.MailAddress);

            // Only file names go to the handler; contents are uploaded by the overload that takes
            // a FileContentDTO.
            List<string> files = _bsMgr.ReviewManager.ListDocuments(null, reviewId).Select(x => x.FileName).ToList();
            _externalOpenSpacesHandler.ManageOpenSpace(location, reviewId, participants, files, GetWindowsUserNameFromEmailAdress);

            // Any other status leaves the space open after the update above.
            if (review.Status != "C" && review.Status != "T")
            {
                return;
            }

            Log.Info($"Review {reviewId} has changed status to {review.Status} so the OpenSpace will be closed in SharePoint");
            // Closing uses every participant except role "Owner", not only the author roles used
            // above.
            participants = _bsMgr.ReviewManager.ListAllParticipants(reviewId, true).Where(
               p =>
               {
                   return p.Role != "Owner";
               }).Select(s => s.SubjectDTO.MailAddress);
            _externalOpenSpacesHandler.CloseOpenSpace(location, reviewId, participants, GetWindowsUserNameFromEmailAdress);
            Log.Info($"Review {reviewId} OpenSpace has now been closed.");
        }

        public void Sync(int reviewId, FileContentDTO document)
        {
            // The location is resolved first, so an unknown review or tag fails before any handler
            // call. Sync may already have closed the space when the document is added.
            OpenSpaceLocationDTO location = GetOpenSpaceLocationFromReviewId(reviewId);
            Sync(reviewId); //creates folder or update participants 
            _externalOpenSpacesHandler.AddDocument(location, reviewId, document.FileName, document.Data);
        }

        public string GetReviewFolderURL(int reviewId)
        {
            OpenSpaceLocationDTO location = GetOpenSpaceLocationFromReviewId(reviewId);
            return _externalOpenSpacesHandler.GetReviewFolder(location, reviewId);
        }
 
        /// <summary>
        /// The tag is given directly, so no review lookup is done. An unknown tag passes a null
        /// location.
        /// </summary>
        public void DeleteOpenSpace(string locationTag, int reviewId)
        {
            _externalOpenSpacesHandler.DeleteOpenSpace(GetOpenSpaceLocation(locationTag), reviewId);
        }

        public byte[] DownloadDocument(int reviewId, int documentId)
        {
            OpenSpaceLocationDTO location = GetOpenSpaceLocationFromReviewId(reviewId);
            // The document is looked up by id alone, and only its file name is used to find it in
            // the review folder.
            BusinessObjects.Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            return _externalOpenSpacesHandler.DownloadDocument(location, reviewId, document.FileName);
        }
    }
}
