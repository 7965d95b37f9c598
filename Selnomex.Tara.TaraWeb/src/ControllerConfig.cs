/*
 * Sends the creation of MVC controllers through CustomControllerFactory, and of Web API
 * controllers through CustomApiControllerFactory, which replaces the registered
 * IHttpControllerActivator service.
 */
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.DependencyInjection;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using System.Web.Mvc;

namespace Selnomex.Tara.TaraWeb
{
    public class ControllerConfig
    {
        public static void RegisterControllerFactory()
        {
            ControllerBuilder.Current.SetControllerFactory(new CustomControllerFactory());

            GlobalConfiguration.Configuration.Services.Replace(typeof (IHttpControllerActivator),
                new CustomApiControllerFactory());
        }
    }
}
