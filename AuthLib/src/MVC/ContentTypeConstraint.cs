/*
 * Lets a route match only when the request's Content-Type header equals one configured media type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http.Routing;

namespace AuthLib.MVC
{
    public class ContentTypeConstraint : IHttpRouteConstraint
    {
        public ContentTypeConstraint(string allowedMediaType)
        {
            AllowedMediaType = allowedMediaType;
        }

        public string AllowedMediaType { get; }

        public bool Match(HttpRequestMessage request, IHttpRoute route, string parameterName, IDictionary<string, object> values,
                          HttpRouteDirection routeDirection)
        {
            // Only incoming requests are checked, and URL generation always passes.
            if (routeDirection == HttpRouteDirection.UriResolution)
            {
                var mediaHeader = GetMediaHeader(request);

                // This is an exact string comparison on the whole header, so "application/json;
                // charset=utf-8" does not match an allowed type of "application/json".
                return mediaHeader == AllowedMediaType;
            }

            return true;
        }

        private static string GetMediaHeader(HttpRequestMessage request)
        {
            if (request.Content.Headers.TryGetValues("Content-Type", out var headerValues))
            {
                var contentTypes = headerValues as string[] ?? headerValues.ToArray();

                if (contentTypes.Length == 1) return contentTypes[0];
            }

            // A missing header, or one with other than exactly one value, is treated as
            // form-urlencoded.
            return "application/x-www-form-urlencoded";
        }
    }
}
