using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;

namespace Selnomex.Tara.VeevaVaultSystemConnector
{
    /// <summary>
    /// Helpers shared by the Vault review template, the wizard and the Vault web pages: ext ref
    /// handling, review titles, the vault's workgroups and the Vault-side checks on users.
    /// </summary>
    public static class VeevaVaultUtils
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string GetMode = "GET";

        /// <summary>
        /// A review started from Vault is stored with the time it was created appended, e.g.
        /// "Readme.txt (v 0.1) review [20150908143000]", so reviews of the same document version
        /// keep distinct titles. The suffix is hidden again on display.
        /// </summary>
        private const string TitleStampFormat = "yyyyMMddHHmmss";
        private static readonly Regex TitleStamp = new Regex(@" \[\d{14}\]$");

        #region Ext refs

        /// <summary>
        /// Vault document id of an ext ref "DocId:Major:Minor:Mode[:BinderId]".
        /// </summary>
        public static int DocIdFromExtRef(string extRef)
        {
            return new VeevaExtRef(extRef).DocId;
        }

        /// <summary>
        /// The check-out mode part of an ext ref, e.g. "CHECKOUT" or "GET".
        /// </summary>
        public static string CheckoutActionFromExtRef(string extRef)
        {
            return new VeevaExtRef(extRef).CheckoutMode;
        }

        /// <summary>
        /// The ext ref with its mode part left out, so references to the same document version
        /// compare equal whatever their mode: "12:1:0:CHECKOUT" gives "12:1:0".
        /// </summary>
        public static string ExtRefWithoutCheckoutAction(string extRef)
        {
            var segments = extRef.Split(':').ToList();
            if (segments.Count > 3)
            {
                segments.RemoveAt(3);
            }

            return string.Join(":", segments);
        }

        /// <summary>
        /// The same ext ref downgraded to GET mode, so the document is read without a Vault lock.
        /// </summary>
        public static string ExtRefWithGetAction(string extRef)
        {
            var segments = extRef.Split(':');
            if (segments.Length > 3)
            {
                segments[3] = GetMode;
            }

            return string.Join(":", segments);
        }

        #endregion

        #region Titles and formatting

        public static string ReviewTitleFromDisplay(string title, DateTime created)
        {
            return title + " [" + created.ToString(TitleStampFormat, CultureInfo.InvariantCulture) + "]";
        }

        public static string ReviewTitleToDisplay(string title)
        {
            return title == null ? null : TitleStamp.Replace(title, "");
        }

        /// <summary>
        /// Base URL of the vault's REST API from its configured DNS name: "myvault.veevavault.com"
        /// gives "https://myvault.veevavault.com/api". A name that already carries a scheme keeps it.
        /// </summary>
        public static string FormatDNS(string vaultDns)
        {
            var url = vaultDns.Trim().TrimEnd('/');
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
                !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                url = "https://" + url;
            }

            return url.EndsWith("/api", StringComparison.OrdinalIgnoreCase) ? url : url + "/api";
        }

        /// <summary>
        /// Search text as a prefix match for the user lists: "smi" gives "smi*". Empty text matches
        /// everyone.
        /// </summary>
        public static string AddWildcard(string searchText)
        {
            var text = (searchText ?? "").Trim();
            return text.EndsWith("*") ? text : text + "*";
        }

        /// <summary>
        /// Title of a document fetched from Vault: its Vault title, else its file name without the
        /// extension.
        /// </summary>
        public static string GetFileContentDTOTitle(FileContentDTO fileContent)
        {
            return string.IsNullOrWhiteSpace(fileContent.Title)
                ? Path.GetFileNameWithoutExtension(fileContent.FileName)
                : fileContent.Title;
        }

        /// <summary>
        /// Culture of the Vault user (Vault locale "en_US" gives en-US); the current culture when the
        /// Vault locale is missing or unknown.
        /// </summary>
        public static CultureInfo GetUserCulture(VaultContext vaultContext)
        {
            var locale = vaultContext.RetrieveUser("me")?.userlocale;
            if (!string.IsNullOrEmpty(locale))
            {
                try
                {
                    return CultureInfo.GetCultureInfo(locale.Replace('_', '-'));
                }
                catch (CultureNotFoundException)
                {
                    Log.Debug("Unknown Vault locale " + locale);
                }
            }

            return CultureInfo.CurrentCulture;
        }

        #endregion

        #region Vault settings

        /// <summary>
        /// The Vault role names configured for review participants, in the order author,
        /// contributor, super-contributor, author-contributor, reviewer, viewer; unset ones left out.
        /// </summary>
        public static IList<string> GetVeevaRoles(VeevaVaultServer vault)
        {
            var ui = vault.VaultUISettings;
            return new[] { ui.RoleAuthor, ui.RoleContributor, ui.RoleSuperContributor, ui.RoleAuthorContributor, ui.RoleReviewer, ui.RoleViewer }
                .Where(r => !string.IsNullOrEmpty(r))
                .ToList();
        }

        /// <summary>
        /// The workgroup mapped to the signed-in user's vault, or null when it does not exist.
        /// </summary>
        public static WorkgroupDTO GetMappedWorkgroup(BSInterface.BSInterface bsMgr, LoginContext loginContext)
        {
            var vault = VeevaVaultSystemConnector.GetServerInfo(loginContext.ExternalSession.ExtSource);
            return bsMgr.GetWorkgroupByName(loginContext,
                VeevaVaultSystemConnector.GetVaultWorkgroupName(vault.VaultUISettings.MappedWorkgroup, vault.DisplayName));
        }

        /// <summary>
        /// The root workgroup, which every user belongs to.
        /// </summary>
        public static WorkgroupDTO GetAllUsersWorkgroup(BSInterface.BSInterface bsMgr, LoginContext loginContext)
        {
            return bsMgr.GetWorkgroup(loginContext, Workgroups.ROOT_WORKGROUP_ID);
        }

        #endregion

        #region Reviews and users

        /// <summary>
        /// Id of the review's Vault document: the first review document taken from a vault.
        /// 0 when the review holds none.
        /// </summary>
        public static int GetReviewDocumentId(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId)
        {
            var reviewDocument = bsMgr.ListReviewDocuments(loginContext, reviewId, false, true)
                .FirstOrDefault(rd => IsVaultExtSource(rd.DocumentDTO?.ExtSource));
            return reviewDocument?.DocumentId ?? 0;
        }

        /// <summary>
        /// True when the user signs in through a vault.
        /// </summary>
        public static bool IsVaultUser(BSInterface.BSInterface bsMgr, LoginContext loginContext, int subjectId)
        {
            var subject = bsMgr.GetSubject(loginContext, subjectId, true);
            return subject?.LoginSources?.Any(s => IsVaultExtSource(s.ExtSource)) == true;
        }

        public static bool IsReviewParticipantAlready(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId, int subjectId)
        {
            return bsMgr.GetParticipant(loginContext, reviewId, subjectId, false) != null;
        }

        public static bool IsReviewOwner(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId, int subjectId)
        {
            return bsMgr.GetReview(loginContext, reviewId)?.OwnerId == subjectId;
        }

        private static bool IsVaultExtSource(string extSource)
        {
            return !string.IsNullOrEmpty(extSource) && extSource.Contains(":") &&
                   ExtSourceObj.GetSyscon(extSource) == VeevaVaultSystemConnector.VEEVAVAULTCONNECTORNAME;
        }

        #endregion
    }
}
