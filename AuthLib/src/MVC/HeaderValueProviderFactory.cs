/*
 * Creates a HeaderValueProvider over the current request's headers each time an action's values
 * are bound.
 */
using System.Web.Http.Controllers;
using System.Web.Http.ValueProviders;

namespace AuthLib.MVC
{
    public class HeaderValueProviderFactory : ValueProviderFactory
    {
        public override IValueProvider GetValueProvider(HttpActionContext actionContext)
        {
            return new HeaderValueProvider(actionContext.Request.Headers);
        }
    }
}
