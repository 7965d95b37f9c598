/*
 * Registers the "AdminMVC" MVC area, routing AdminMVC/{controller}/{action}/{id} URLs to
 * controllers in the AdminMVC controllers namespace.
 */
using System.Web.Mvc;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Area
{
    public class AdminAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "AdminMVC";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            // Action defaults to Index, and id may be omitted; the namespace list restricts which
            // controller classes can match.
            context.MapRoute(
                "Admin_default",
                "AdminMVC/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional },
                new[] { "Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.AdminMVC" }
            );
        }
    }
}
