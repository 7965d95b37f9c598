using System;
using System.Text;

namespace Selnomex.Tara.OracleDOCSSystemConnector
{
    /// <summary>
    /// Helpers shared by the Oracle DOCS connector and its web pages: the REST base address of a
    /// service instance, and the app link handed from DOCSLogin through the login call.
    /// </summary>
    public static class OracleDOCSUtils
    {
        private const string RestApiPath = "/documents/api";

        /// <summary>
        /// Turns a configured service instance address (a bare host name or a URL, with or without
        /// the REST path) into the base that the "/1.1/..." resource paths are appended to, e.g.
        /// "docs.example.com/" gives "https://docs.example.com/documents/api".
        /// </summary>
        public static string FormatDNS(string docsurl)
        {
            string url = docsurl.Trim().TrimEnd('/');
            if (url.IndexOf("://", StringComparison.Ordinal) < 0)
            {
                url = "https://" + url;
            }
            if (!url.EndsWith(RestApiPath, StringComparison.OrdinalIgnoreCase))
            {
                url = url + RestApiPath;
            }
            return url;
        }

        /// <summary>
        /// Packs the app link id, access token and URL given by DOCS into one base64 string, so it
        /// travels as the login's userArg1. DecodeAppLink gives back "id;token;url", the form
        /// DOCSContext reads.
        /// </summary>
        public static string CreateAppLink(string appLinkId, string appLinkToken, string appLinkURL)
        {
            string appLink = appLinkId + ";" + appLinkToken + ";" + appLinkURL;
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(appLink));
        }

        /// <summary>
        /// The reverse of CreateAppLink; an empty argument (a login without app link) gives null.
        /// </summary>
        public static string DecodeAppLink(string appLinkB64)
        {
            if (string.IsNullOrEmpty(appLinkB64))
            {
                return null;
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(appLinkB64));
        }
    }
}
