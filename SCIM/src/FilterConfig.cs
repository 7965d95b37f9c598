/*
 * Registers MVC's HandleErrorAttribute as a global filter; it applies to MVC controllers, not Web
 * API ones.
 */
using System.Web;
using System.Web.Mvc;

namespace SCIM
{
    public static class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
