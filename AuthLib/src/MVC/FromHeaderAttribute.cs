/*
 * A parameter attribute that binds an action parameter from request headers instead of the URI or
 * body.
 */
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.ModelBinding;
using System.Web.Http.ValueProviders;

namespace AuthLib.MVC
{
    public class FromHeaderAttribute : ParameterBindingAttribute
    {
        public override HttpParameterBinding GetBinding(HttpParameterDescriptor parameter)
        {
            var config = parameter.Configuration;
            // It uses the default model binder for the parameter type, but the binder's only value
            // source is HeaderValueProviderFactory.
            var binder = new ModelBinderAttribute().GetModelBinder(config, parameter.ParameterType);

            var valueProvider = new ValueProviderFactory[]
                                {
                                    new HeaderValueProviderFactory()
                                };

            return new ModelBinderParameterBinding(parameter, binder, valueProvider);
        }
    }
}
