using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Ionic.Zip;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Serves the offline client: the data package of a review (made once, fetched in chunks under
    /// a guid, then deleted), the offlineclient.web package and the client version check.
    /// </summary>
    public class OfflineClientManager
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Size of one chunk of a data package; the last chunk holds the rest.
        /// </summary>
        public const int CHUNK_SIZE = 1024 * 1024;
        public const string PACKAGE_FOLDER = "OfflineDataPackage";
        public const string OFFLINE_CLIENT_WEB_PACKAGE = "offlineclient.web.zip";

        private readonly BSManager _bsMgr;

        public OfflineClientManager(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
        }

        /// <summary>
        /// Zips the review, its documents with their prepared files, its participants and its
        /// comments for a participant who may do the review, and tells how many chunks it takes.
        /// </summary>
        public OfflineDataPackageDTO PrepareOfflineDataPackage(LoginContext loginContext, int reviewId)
        {
            if (!_bsMgr.ReviewManager.HasParticipantRight(loginContext, reviewId, loginContext.SubjectId, 0, Authorization.PERMISSION_FLAG_DOREVIEW))
            {
                throw new TaraUserException(TaraUserExceptionCode.NoPermission, "No permission to take the review offline.",
                    "Subject " + loginContext.SubjectId + " may not do review " + reviewId);
            }

            ReviewDTO review = _bsMgr.GetReview(loginContext, reviewId);
            ReviewDocumentDTO[] documents = _bsMgr.ListReviewDocuments(loginContext, reviewId, false, false);
            ParticipantDTO[] participants = _bsMgr.ListParticipants(loginContext, reviewId, true);
            CommentDTO[] comments = _bsMgr.ListComments(loginContext, new ListCommentParamsDTO { ReviewId = reviewId });

            string guid = Guid.NewGuid().ToString("N");
            string packagePath = GetPackagePath(guid);
            Directory.CreateDirectory(Path.GetDirectoryName(packagePath));
            using (var zip = new ZipFile(Encoding.UTF8))
            {
                zip.AddEntry("review.xml", Serialize(review));
                zip.AddEntry("documents.xml", Serialize(documents));
                zip.AddEntry("participants.xml", Serialize(participants));
                zip.AddEntry("comments.xml", Serialize(comments));
                foreach (ReviewDocumentDTO document in documents)
                {
                    string documentDir = _bsMgr.FileStore.GetRootDir(document.DocumentId);
                    foreach (string fileName in _bsMgr.FileStore.GetAllFileNames(document.DocumentId, null))
                    {
                        zip.AddFile(Path.Combine(documentDir, fileName), "documents/" + document.DocumentId);
                    }
                }
                zip.Save(packagePath);
            }

            long length = new FileInfo(packagePath).Length;
            Log.Info(string.Format("Offline data package {0} of review {1} made, {2} bytes", guid, reviewId, length));
            return new OfflineDataPackageDTO
            {
                ReviewId = reviewId,
                Guid = guid,
                FilePath = packagePath,
                TotalNumberOfChunk = (int)((length + CHUNK_SIZE - 1) / CHUNK_SIZE)
            };
        }

        /// <summary>
        /// One chunk of a prepared package, counted from 0; the total must be the one the package
        /// was prepared with.
        /// </summary>
        public byte[] DownloadOfflineDataPackagePart(int indexOfChunk, int totalNumberOfChunk, string guid)
        {
            string packagePath = GetPackagePath(guid);
            using (var stream = File.OpenRead(packagePath))
            {
                long total = (stream.Length + CHUNK_SIZE - 1) / CHUNK_SIZE;
                if (total != totalNumberOfChunk || indexOfChunk < 0 || indexOfChunk >= total)
                {
                    throw new TaraUserException(TaraUserExceptionCode.InvalidParameter, "Invalid offline data package chunk.",
                        string.Format(CultureInfo.InvariantCulture, "Chunk {0} of {1} asked, package {2} has {3}", indexOfChunk, totalNumberOfChunk, guid, total));
                }
                stream.Position = (long)indexOfChunk * CHUNK_SIZE;
                byte[] chunk = new byte[Math.Min(CHUNK_SIZE, stream.Length - stream.Position)];
                int read = 0;
                while (read < chunk.Length)
                {
                    read += stream.Read(chunk, read, chunk.Length - read);
                }
                return chunk;
            }
        }

        public void DeleteOfflineDataPackage(string guid)
        {
            Utils.DeleteFileSilent(GetPackagePath(guid));
        }

        /// <summary>
        /// The offlineclient.web package deployed in the application folder.
        /// </summary>
        public byte[] GetOfflineClientWeb(LoginContext loginContext)
        {
            string path = Path.Combine(_bsMgr.AppDir, OFFLINE_CLIENT_WEB_PACKAGE);
            if (!File.Exists(path))
            {
                throw new TaraException("The offline client web package is not deployed: " + path);
            }
            return File.ReadAllBytes(path);
        }

        /// <summary>
        /// An offline client fits this server when it was made for the same major and minor
        /// version.
        /// </summary>
        public bool IsValidVersion(string version)
        {
            Version client;
            Version server;
            if (!Version.TryParse(version, out client) || !Version.TryParse(_bsMgr.GetServerVersion(), out server))
            {
                return false;
            }
            return client.Major == server.Major && client.Minor == server.Minor;
        }

        /// <summary>
        /// The guid is only taken in the form PrepareOfflineDataPackage gives, so it can name no
        /// file outside the package folder.
        /// </summary>
        private string GetPackagePath(string guid)
        {
            Guid parsed;
            if (!Guid.TryParseExact(guid, "N", out parsed))
            {
                throw new TaraUserException(TaraUserExceptionCode.InvalidParameter, "Invalid offline data package.", "Package id " + guid);
            }
            return Path.Combine(_bsMgr.TempDir, PACKAGE_FOLDER, guid + ".zip");
        }

        private static byte[] Serialize(object dto)
        {
            using (var stream = new MemoryStream())
            {
                new XmlSerializer(dto.GetType()).Serialize(stream, dto);
                return stream.ToArray();
            }
        }
    }
}
