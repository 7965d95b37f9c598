/*
 * Detects Node.js by starting the configured command, by default node -v, as a child process and
 * reading the first line it prints. GetVersion turns any exception from starting the process or
 * reading its output into a not-present result with an empty version. LogVersion reports that
 * result at info or error level and then returns it unchanged.
 */
using System;
using System.Diagnostics;
using log4net;

namespace Selnomex.Tara.ServerJsRunner
{
    public class NodeVersionChecker
    {
        /// <summary>
        /// Virtual so that a subclass can point the check at another executable or other arguments.
        /// </summary>
        protected internal virtual string NodeCommand { get; } = "node";
        protected internal virtual string NodeArguments { get; } = "-v";

        public (bool isPresent, string version) LogVersion(ILog logger)
        {
            (bool isPresent, string version) longNodeVersion = GetVersion();
            if (longNodeVersion.isPresent)
            {
                logger.Info($"Node.js is installed - Version: {longNodeVersion.version}");
            }
            else
            {
                logger.Error("Node.js is missing or wrongly configured.");
            }
            return longNodeVersion;
        }

        public (bool isPresent, string version) GetVersion()
        {
            try
            {
                var version = ExecuteCommand();
                return (true, version);
            }
            catch
            {
                return (false, string.Empty);
            }
        }

        private string ExecuteCommand()
        {
            var p = new Process();
            p.StartInfo.FileName = NodeCommand;
            p.StartInfo.Arguments = NodeArguments;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.UseShellExecute = false;
            p.Start();
            // Waits at most 3000 ms, then reads the first line of standard output.
            p.WaitForExit(3000);
            return p.StandardOutput.ReadLine();
        }

    }
}
