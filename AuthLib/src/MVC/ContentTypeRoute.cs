/*
 * A route attribute that pairs a URL template with a ContentTypeConstraint, so the attributed
 * action is reached only for requests with the given Content-Type.
 */
using System.Collections.Generic;
using System.Web.Http.Routing;

namespace AuthLib.MVC
{
    public class ContentTypeRoute : RouteFactoryAttribute
    {
        public ContentTypeRoute(string template, string contentType) : base(template)
        {
            ContentType = contentType;
        }

        /// <summary>
        /// A new dictionary and constraint are built on each read of this property.
        /// </summary>
        public override IDictionary<string, object> Constraints => new HttpRouteValueDictionary
                                                                   {
                                                                       { "Content-Type", new ContentTypeConstraint(ContentType) }
                                                                   };

        public string ContentType { get; }
    }
}
