/*
 * Supplies model-binding values from request headers, turning a binding key into a header name by
 * dropping any dotted prefix and putting hyphens before capitals.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Http.ValueProviders;

namespace AuthLib.MVC
{
    public class HeaderValueProvider : IValueProvider
    {
        public HeaderValueProvider(HttpRequestHeaders headers)
        {
            _headers = headers;
        }

        public bool ContainsPrefix(string prefix)
        {
            // Claiming every prefix makes the binder go on to GetValue for each key.
            return true;
        }

        public ValueProviderResult GetValue(string key)
        {
            var lKeyCorrected = RemovePrefixes(key);
            var lHeaderName = MakeHeaderName(lKeyCorrected);

            if (!_headers.TryGetValues(lHeaderName, out var headerValues)) return null;

            // Several values are joined with commas into the string form, while the original
            // values are kept as the raw value, and null above means the header was absent.
            var stringValue = string.Join(",", headerValues.ToArray());
            return new ValueProviderResult(headerValues, stringValue, CultureInfo.InvariantCulture);
        }

        private static string RemovePrefixes(string key)
        {
            var lIndex = key.LastIndexOf('.');

            return lIndex == -1 ? key : key.Substring(lIndex + 1);
        }

        private static string MakeHeaderName(string key)
        {
            var sb = new StringBuilder();

            // A hyphen goes before each uppercase letter except the first, so "UserAgent" becomes
            // "User-Agent" and "requestId" becomes "request-Id".
            for (var i = 0; i < key.Length; i++)
            {
                if (char.IsUpper(key[i]) && i > 0)
                {
                    sb.Append('-');
                }

                sb.Append(key[i]);
            }

            return sb.ToString();
        }

        private readonly HttpRequestHeaders _headers;
    }
}
