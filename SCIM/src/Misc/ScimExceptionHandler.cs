/*
 * Replaces the Web API exception handler with one that never produces a response. Leaving Result
 * null tells Web API the exception was not handled, so it propagates instead of being turned into
 * an error response.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.ExceptionHandling;

namespace SCIM.Misc
{
    internal class ScimExceptionHandler : IExceptionHandler
    {
        /// <summary>
        /// The inner handler is required and is exposed through InnerHandler.
        /// </summary>
        public ScimExceptionHandler(IExceptionHandler innerHandler)
        {
            if (innerHandler == null) throw new ArgumentNullException("innerHandler");
            InnerHandler = innerHandler;
        }

        public IExceptionHandler InnerHandler { get; }

        public Task HandleAsync(ExceptionHandlerContext context, CancellationToken cancellationToken)
        {
            Handle(context);
            return Task.FromResult<object>(null);
        }

        public void Handle(ExceptionHandlerContext context)
        {
            context.Result = null;
        }
    }
}
