/*
 * Registers MVC routes: requests for .axd handlers are skipped, then routes declared by attributes
 * on MVC controllers are mapped.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace SCIM
{
    public static class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            routes.MapMvcAttributeRoutes();
        }
    }
}
