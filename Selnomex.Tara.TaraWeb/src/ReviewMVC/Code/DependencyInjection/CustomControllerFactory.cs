/*
 * Lets the default MVC factory construct each controller, then fills its [Dependency] properties
 * for the current request, and disposes controllers when they are released.
 */
using System;
using System.Web.Mvc;
using System.Web.Routing;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.DependencyInjection
{
    public class CustomControllerFactory : DefaultControllerFactory
    {

        protected override IController GetControllerInstance(RequestContext requestContext, System.Type controllerType)
        {
            var controller = (IController)base.GetControllerInstance(requestContext, controllerType);
            DependencyServiceController.InjectServices(controller, requestContext);

            return controller;
        }

        public override void ReleaseController(IController controller)
        {
            var disposable = controller as IDisposable;

            // Controllers that are not IDisposable are simply dropped, and no base release logic
            // runs.
            if (disposable != null)
            {
                disposable.Dispose();
            }

        }
    }
}
