/*
 * Holds process-wide authentication settings as static, mutable properties that the helper and the
 * authorization filter read each time they need them. Nothing here assigns values, so the host
 * must set them before the first request is authorized.
 */
using System;

namespace AuthLib
{
    public static class AuthConfig
    {
        public static TimeSpan AccessTokenLifetime { get; set; }
        public static TimeSpan RequestTokenLifetime { get; set; }

        public static string AuthAccessKey { get; set; }
        public static string WebServiceAccessKey { get; set; }
        public static string WebServiceUrl { get; set; }

        public static string ImpersonationAccessKey { get; set; }
        public static string ImpersonationUrl { get; set; }

        public static int MaxReceivedMessageSize { get; set; }

        public static string ClientId { get; set; }

        public static string ImpersonationUsername { get; set; }

        public static string OAuth1ClientSecret { get; set; }

        /// <summary>
        /// Selects the branch in AuthorizationAttribute.IsAuthorized: OAuth2 looks the bearer token
        /// up in the token cache, and TrustedClient compares it with AuthAccessKey and resolves a
        /// login context through impersonation.
        /// </summary>
        public static BearerTokenModeEnum BearerTokenMode { get; set; }

        public static string ImpersonationExtSource { get; set; }

        public enum BearerTokenModeEnum
        {
            OAuth2,
            TrustedClient
        }
    }
}
