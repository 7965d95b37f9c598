/*
 * Configures Web API with attribute routes, a fallback controller/id route, and the SCIM exception
 * handler.
 */
using System.Web.Http;
using SCIM.Misc;

namespace SCIM
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {

            // Web API routes
            config.MapHttpAttributeRoutes();

            // Matches a controller name with an optional id, for controllers that are not reached
            // through attribute routes.
            config.Routes.MapHttpRoute(
                name: "ScimAPI",
                routeTemplate: "{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );

            // Passes the handler registered at this point in as the inner handler, then replaces
            // it.
            config.Services.Replace(typeof(System.Web.Http.ExceptionHandling.IExceptionHandler),
                new ScimExceptionHandler(config.Services.GetExceptionHandler())
            );

        }
    }
}
