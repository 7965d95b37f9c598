/*
 * Registers no global MVC filters; the method leaves the given collection unchanged.
 */
using System.Web.Mvc;

namespace Selnomex.Tara.TaraWeb
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
        }
    }
}
