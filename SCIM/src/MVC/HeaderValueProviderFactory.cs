/*
 * Lets Web API action parameters be bound from request headers. FromHeaderAttribute builds a model
 * binding whose only value source is HeaderValueProviderFactory, which wraps the request headers
 * in a HeaderValueProvider. That provider turns the parameter name into a hyphenated header name
 * and returns the header's values.
 */
using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Http.Controllers;
using System.Web.Http.ModelBinding;
using System.Web.Http.ValueProviders;



namespace SCIM.MVC
{
    public class FromHeaderAttribute : ParameterBindingAttribute
    {
        /// <summary>
        /// Uses the model binder registered for the parameter's type, but limits its value sources
        /// to the headers.
        /// </summary>
        public override HttpParameterBinding GetBinding(HttpParameterDescriptor parameter)
        {
            var config = parameter.Configuration;
            var modelBinder = new ModelBinderAttribute().GetModelBinder(config, parameter.ParameterType);
            return new ModelBinderParameterBinding(parameter,
                modelBinder,
                new ValueProviderFactory[] {new HeaderValueProviderFactory()});
        }
    }

    public class HeaderValueProviderFactory : ValueProviderFactory
    {
        public override IValueProvider GetValueProvider(HttpActionContext actionContext)
        {
            return new HeaderValueProvider(actionContext.Request.Headers);
        }
    }

    public class HeaderValueProvider : IValueProvider
    {
        private readonly HttpRequestHeaders _headers;

        public HeaderValueProvider(HttpRequestHeaders headers)
        {
            _headers = headers;
        }

        /// <summary>
        /// Claims every prefix, so the binder always goes on to GetValue; a missing header is
        /// reported there as null.
        /// </summary>
        public bool ContainsPrefix(string prefix)
        {
            return true;
        }

        /// <summary>
        /// For example, the key "request.IfMatch" becomes "IfMatch" and then "If-Match". Several
        /// values are joined with commas for the attempted value, while the raw value stays the
        /// enumerable. Returns null when the header is absent, which leaves the parameter unbound.
        /// </summary>
        public ValueProviderResult GetValue(string key)
        {
            var valueWithoutPrefixes = RemovePrefixes(key);
            var headerName = MakeHeaderName(valueWithoutPrefixes);

            if (!_headers.TryGetValues(headerName, out var vals))
            {
                return null;
            }

            var valStr = string.Join(",", vals.ToArray());
            return new ValueProviderResult(vals, valStr, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string RemovePrefixes(string key)
        {
            var lastDotPosition = key.LastIndexOf('.');
            return lastDotPosition == -1
                ? key
                : key.Substring(lastDotPosition + 1);
        }

        /// <summary>
        /// Inserts a hyphen before every capital except the first character, so "ContentMd5" gives
        /// "Content-Md5" and "ifMatch" gives "if-Match". Header lookup ignores case, so the
        /// lowercase start still matches.
        /// </summary>
        private static string MakeHeaderName(string key)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < key.Length; i++)
            {
                if (char.IsUpper(key[i]) && i > 0)
                {
                    sb.Append('-');
                }

                sb.Append(key[i]);
            }

            return sb.ToString();
        }
    }
}
