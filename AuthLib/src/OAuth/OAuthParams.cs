/*
 * Checks an incoming OAuth 1.0 request signed with HMAC-SHA1 and defines the token objects given
 * to clients. OAuthParams reads the HTTP method, base URL and query parameters from an
 * HttpRequestMessage in its constructor, and SignatureBaseString rebuilds from them the string the
 * client signed. Validate first resolves the consumer key to a login context through the
 * impersonation and web services, and only then recomputes the HMAC and compares it with
 * oauth_signature. OAuthToken adds a LoginContext, and GetWebToken copies its other fields into a
 * plain OAuthWebToken whose properties carry JSON names.
 */
using System.Collections.Generic;
using System;
using System.Net.Http;
using System.Linq;
using AuthLib.TaraWS3;
using System.Security.Cryptography;
using System.Text;

namespace AuthLib.OAuth
{
    public class OAuthParams
    {
        /// <summary>
        /// Ordinal comparison sorts keys by code unit, so "oauth_nonce" comes before
        /// "oauth_timestamp". Values are stored unescaped, and a later duplicate key overwrites an
        /// earlier one.
        /// </summary>
        public SortedList<string, string> AllParameters { get; } = new SortedList<string, string>(StringComparer.Ordinal);

        /// <summary>
        /// Realm is not part of AllParameters, so it never enters the signature base string.
        /// </summary>
        public string Realm { get; set; } = string.Empty;

        /// <summary>
        /// Getter-only and set to empty here, so Callback and RedirectUrl always return an empty
        /// string.
        /// </summary>
        public string Callback { get; } = string.Empty;

        public OAuthParams(HttpRequestMessage request)
        {
            HttpMethod = request.Method.ToString();
            RequestUrl = request.RequestUri.Scheme + "://" + request.RequestUri.Authority + request.RequestUri.AbsolutePath;

            // TrimStart removes the leading '?' so the first key is not read as "?oauth_...".
            AddToParams(request.RequestUri.Query.TrimStart('?'), '&');
        }

        /// <summary>
        /// Each part is percent-encoded again before joining. The '&amp;' and '=' inside the
        /// parameter string become %26 and %3D, so only the two literal ampersands act as
        /// separators.
        /// </summary>
        public string SignatureBaseString
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(Uri.EscapeDataString(HttpMethod));
                sb.Append("&");

                sb.Append(Uri.EscapeDataString(RequestUrl));
                sb.Append("&");
                sb.Append(Uri.EscapeDataString(AllParametersString));

                return sb.ToString();
            }
        }

        
        private string AllParametersString
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                foreach (KeyValuePair<string, string> item in AllParameters)
                {
                    // The signature is left out because it is computed over this very string.
                    if (item.Key == "oauth_signature")
                        continue;

                    sb.Append(item.Key);
                    sb.Append("=");
                    sb.Append(item.Value);

                    // An ampersand follows every entry except the one at the last sorted index.
                    if (AllParameters.IndexOfKey(item.Key) < AllParameters.Count - 1)
                        sb.Append("&"); 
                }

                return sb.ToString();
            }
        }

        public string RedirectUrl => Callback;

        public string HttpMethod { get; }

        public string RequestUrl { get; }

        /// <summary>
        /// These accessors use the SortedList indexer, so a missing parameter throws
        /// KeyNotFoundException instead of returning null.
        /// </summary>
        public string ConsumerKey => AllParameters["oauth_consumer_key"];

        /// <summary>
        /// Upper-casing lets "hmac-sha1" match the case labels in ValidSignature.
        /// </summary>
        public string SignatureMethod => AllParameters["oauth_signature_method"].ToUpperInvariant();

        public string Timestamp => AllParameters["oauth_timestamp"];

        public string Nonce => AllParameters["oauth_nonce"];

        public string Signature => AllParameters["oauth_signature"];

        private void AddToParams(string stringParams, char splitter)
        {
            string[] keyValuePairs = stringParams.Split(splitter);

            foreach (string pair in keyValuePairs)
            {
                // A pair must split into exactly two parts, so "a" or "a=b=c" is skipped. Only the
                // value is unescaped; keys are stored as sent.
                string[] splitPair = pair.Trim().Split('=');
                if (splitPair.Length != 2)
                    continue;

                AllParameters[splitPair[0]] = Uri.UnescapeDataString(splitPair[1]);
            }
        }

        public bool Validate()
        {
            // The consumer key is sent as the access key to impersonate the configured user.
            // Because && short-circuits, the signature is checked only when a non-null login
            // context comes back.
            TaraWS3Soap impersonationService = AuthHelper.GetImpersonationService();

            var h = new ImpersonateRequest
            {
                Body = new ImpersonateRequestBody
                {
                    accessKey = ConsumerKey,
                    userName = AuthConfig.ImpersonationUsername,
                    extSource = AuthConfig.ImpersonationExtSource
                }
            };
            ImpersonateResponse response = impersonationService.Impersonate(h);
            var taraWSService = AuthHelper.GetWebService();
            var loginContext = taraWSService.GetLoginContext(response.Body.ImpersonateResult);
            return loginContext != null && ValidSignature();
        }

        private bool ValidSignature()
        {
            bool signatureOK = false;
            switch (SignatureMethod)
            {
                // RSA-SHA1, like any method not listed, leaves signatureOK false.
                case "RSA-SHA1":
                    break;
                case "HMAC-SHA1":
                    // The HMAC key is the client secret followed by '&' with nothing after it,
                    // which is an empty token secret.
                    string clientSecret = AuthConfig.OAuth1ClientSecret + "&";
                    using (HMACSHA1 hmacsha1 = new HMACSHA1(Encoding.UTF8.GetBytes(clientSecret)))
                    {
                        byte[] sign = hmacsha1.ComputeHash(Encoding.UTF8.GetBytes(SignatureBaseString));

                        string base64String = Convert.ToBase64String(sign);
                        // Signature was unescaped in AddToParams, so a '+' sent as %2B matches the
                        // Base64 text here.
                        signatureOK = FixedTimeEquals(base64String, Signature);
                    }
                    break;
            }
            return signatureOK;
        }

        private static bool FixedTimeEquals(string expected, string actual)
        {
            if (expected == null || actual == null)
                return expected == actual;

            // A length mismatch makes diff nonzero. Every character pair up to the shorter length
            // is XORed in without an early exit. For example, "abc" vs "abd" gives 0 from the
            // lengths and 'c'^'d' = 7, so the result is false.
            int diff = expected.Length ^ actual.Length;
            for (int i = 0; i < expected.Length && i < actual.Length; i++)
                diff |= expected[i] ^ actual[i];

            return diff == 0;
        }
    }

    public class OAuthToken : OAuthWebToken
    {
        /// <summary>
        /// Not copied by GetWebToken, so the login context stays out of the web token.
        /// </summary>
        public object LoginContext { get; set; }

        public OAuthWebToken GetWebToken()
        {
            return new OAuthWebToken(this);
        }
    }

    public class OAuthWebToken
    {
        public OAuthWebToken()
        {
        }

        public OAuthWebToken(OAuthToken token)
        {
            Code = token.Code;
            Token = token.Token;
            ExpiresIn = token.ExpiresIn;
            ClientId = token.ClientId;
            State = token.State;
            GrantType = token.GrantType;
            RedirectUri = token.RedirectUri;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "access_token")]
        public string Token { get; set; }

        /// <summary>
        /// Without a JsonProperty attribute, Newtonsoft serializes this under its own name, State.
        /// </summary>
        public string State { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "expires_in")]
        public string ExpiresIn { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "token_type")]
        public string TokenType { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "client_id")]
        public string ClientId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "grant_type")]
        public string GrantType { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "redirect_uri")]
        public string RedirectUri { get; set; }
    }

}
