/*
 * Runs HTML through the TinyMCE roundtrip script Server.js using a ScriptInvoker that is started
 * during construction. The constructor creates the invoker and calls the script's init with the
 * self-host URL. Roundtrip then calls roundtrip on that same invoker, and Dispose releases it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;

using log4net;
using log4net.Util;

using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.ServerJsRunner
{
    public class TinyMceRoundtripRunner : ITinyMceRoundtripRunner, IDisposable
    {
        private ISelfHostInstance SelfHostedWebInstance { get; }
        private string PhysicalRootPath { get; }
        private string RoundtripJsPath { get; }
        private ScriptInvoker ScriptInvoker { get; set; }
        

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TinyMceRoundtripRunner(string configDirectory, ISelfHostInstance selfHostedWebInstance)
        {
            SelfHostedWebInstance = selfHostedWebInstance;
            PhysicalRootPath = Path.Combine(configDirectory, "JavaScript", "Copied") + Path.DirectorySeparatorChar;
            RoundtripJsPath = Path.Combine(configDirectory, "JavaScript", "RoundTrip", "Server.js");
            StartScriptInvoker();
        }

        public string Roundtrip(string originalHtml)
        {
            // Passes the HTML as the only argument and returns the script's string result as is.
            return ScriptInvoker.Invoke("roundtrip", new[] { originalHtml });
        }

        public void Dispose()
        {
            ScriptInvoker.Dispose();
        }

        private void StartScriptInvoker()
        {
            Log.Info("Init: " + RoundtripJsPath);
            ScriptInvoker = new ScriptInvoker(RoundtripJsPath);

            // Init signals success with an empty or whitespace result. Any other text is treated
            // as an error message and thrown, so a failed init aborts the constructor.
            var result = ScriptInvoker.Invoke("init", new[] { SelfHostedWebInstance.HostUrl });
            if (string.IsNullOrWhiteSpace(result))
            {
                // After initialization, we need a little bit of time to be ready
                Thread.Sleep(5000);
            }
            else
            {
                // Error
                throw new Exception(result);
            }
        }
    }
}
