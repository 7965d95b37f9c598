/*
 * Wraps a Node.js services instance bound to one JavaScript module file and calls that module's
 * exported functions with string arguments, getting a string back. The Node instance is created in
 * the constructor and released by Dispose, so calls are only valid in between. Invoke is a
 * blocking form of InvokeAsync.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.NodeServices;
using Microsoft.Extensions.DependencyInjection;

namespace Selnomex.Tara.ServerJsRunner
{
    public class ScriptInvoker: IDisposable
    {
        private INodeServices NodeServices { get; }
        private string JsFilePath { get; }

        public ScriptInvoker(string jsFilePath)
        {
            JsFilePath = jsFilePath;
            var services = new ServiceCollection();
            var serviceProvider = services.BuildServiceProvider();
            var options = new NodeServicesOptions(serviceProvider)
            {
                ProjectPath = Directory.GetCurrentDirectory(),
                InvocationTimeoutMilliseconds = 120 * 1000 //Timeout in milliseconds
            };
            NodeServices = NodeServicesFactory.CreateNodeServices(options);
        }

        public string Invoke(string functionName, params string[] args)
        {
            // Blocks on the task, so a failure surfaces wrapped in an AggregateException.
            return InvokeAsync(functionName, args).Result;
        }
        
        public async Task<string> InvokeAsync(string functionName, params string[] args)
        {
            // Each string becomes a separate argument to the exported function.
            return await NodeServices.InvokeExportAsync<string>(JsFilePath, functionName, args.Cast<object>().ToArray());
        }

        public void Dispose()
        {
            NodeServices.Dispose();
        }
    }
}
