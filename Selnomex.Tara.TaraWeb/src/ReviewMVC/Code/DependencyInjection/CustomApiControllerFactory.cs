/*
 * Builds Web API controllers by reflection, then fills their [Dependency]-marked properties from
 * the shared service table before returning them to the framework.
 */
using System;
using System.Net.Http;
using System.Web;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.DependencyInjection
{
    public class CustomApiControllerFactory : IHttpControllerActivator
    {

        public IHttpController Create(HttpRequestMessage request, HttpControllerDescriptor controllerDescriptor, Type controllerType)
        {
            var controller = Activator.CreateInstance(controllerType) as IHttpController;

            // Uses the current request's route context, so this needs a live HttpContext.
            DependencyServiceController.InjectServices(controller, HttpContext.Current.Request.RequestContext);

            return controller;
        }

    }
}
