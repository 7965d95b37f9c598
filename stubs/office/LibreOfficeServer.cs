// Part of the office.dll stand-in: the lasting LibreOffice process (soffice.bin) an interop
// Application stands for, as the Office COM server process stands behind the real one. It runs
// headless with a profile of its own, listening on a free port of 127.0.0.1; documents are converted
// through it by Debian's unoconv, and Quit ends it. Internal, shared with the Word, Excel and
// PowerPoint stand-ins only.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Microsoft.Office.Core
{
    internal sealed class LibreOfficeServer
    {
        /// <summary>
        /// LibreOffice's own process, started without Debian's soffice script and its oosplash
        /// launcher, so the process started here is the one that lives and serves.
        /// </summary>
        private const string OfficeBinary = "/usr/lib/libreoffice/program/soffice.bin";

        /// <summary>
        /// unoconv is run by the python3 that Debian's python3-uno bindings are installed for, as a
        /// python3 found first on PATH (a pyenv one, say) has no uno module.
        /// </summary>
        private const string Python = "/usr/bin/python3";
        private const string Unoconv = "/usr/bin/unoconv";

        /// <summary>The exit code with which soffice.bin asks to be started again (after it made a new profile).</summary>
        private const int RestartExitCode = 81;

        private const int StartTimeoutSeconds = 60;

        private readonly string _workDir;
        private readonly int _port;
        private Process _process;

        /// <summary>Starts soffice.bin and returns once it takes connections.</summary>
        internal LibreOfficeServer()
        {
            _workDir = Path.Combine(Path.GetTempPath(), "lo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_workDir);
            _port = FreePort();
            try
            {
                Start();
            }
            catch
            {
                // Also when the creating thread is aborted: no process is left behind.
                Quit();
                throw;
            }
        }

        /// <summary>
        /// Converts <paramref name="inputPath"/> into <paramref name="outputPath"/> through this
        /// process. <paramref name="doctype"/> and <paramref name="format"/> are unoconv's document
        /// type (document, spreadsheet, presentation) and output format name (unoconv --show lists
        /// them). Files the conversion writes beside its output (images of an HTML export) are moved
        /// beside <paramref name="outputPath"/>.
        /// </summary>
        internal void Convert(string inputPath, string outputPath, string doctype, string format)
        {
            var outDir = Path.Combine(_workDir, "out-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(outDir);
            try
            {
                // unoconv replaces the extension of its output name by the format's own.
                var outputName = Path.GetFileName(outputPath);
                ExternalTools.Run(Python, $"{Unoconv} --no-launch --connection \"socket,host=127.0.0.1,port={_port},tcpNoDelay=1;urp;StarOffice.ComponentContext\" --doctype {doctype} --format \"{format}\" --output \"{Path.Combine(outDir, outputName)}\" \"{Path.GetFullPath(inputPath)}\"");

                var produced = Directory.GetFiles(outDir, Path.GetFileNameWithoutExtension(outputName) + ".*");
                if (produced.Length != 1)
                {
                    throw new IOException($"LibreOffice did not convert '{inputPath}' to {format}.");
                }
                if (File.Exists(outputPath))
                {
                    File.Delete(outputPath);
                }
                File.Move(produced[0], outputPath);

                // Side files of the output (the images of an HTML export) go beside it.
                var targetDir = Path.GetDirectoryName(Path.GetFullPath(outputPath));
                foreach (var sideFile in Directory.GetFiles(outDir))
                {
                    var target = Path.Combine(targetDir, Path.GetFileName(sideFile));
                    if (!File.Exists(target))
                    {
                        File.Move(sideFile, target);
                    }
                }
            }
            finally
            {
                try { Directory.Delete(outDir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
            }
        }

        /// <summary>Ends the process and removes its profile.</summary>
        internal void Quit()
        {
            if (_process != null)
            {
                try
                {
                    if (!_process.HasExited)
                    {
                        _process.Kill();
                    }
                    _process.WaitForExit();
                }
                catch (InvalidOperationException)
                {
                    // It had already ended.
                }
                _process.Dispose();
                _process = null;
            }
            try { Directory.Delete(_workDir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        private void Start()
        {
            var profile = new Uri(Path.Combine(_workDir, "profile")).AbsoluteUri;
            var deadline = DateTime.UtcNow.AddSeconds(StartTimeoutSeconds);
            _process = StartOffice(profile);
            while (!Accepts())
            {
                if (_process.HasExited)
                {
                    // A first start in a new profile ends asking to be started again, as oosplash would.
                    if (_process.ExitCode != RestartExitCode)
                    {
                        throw new InvalidOperationException($"{OfficeBinary} ended with exit code {_process.ExitCode} before it took connections.");
                    }
                    _process.Dispose();
                    _process = StartOffice(profile);
                }
                if (DateTime.UtcNow > deadline)
                {
                    throw new TimeoutException($"{OfficeBinary} took no connections on port {_port} within {StartTimeoutSeconds} seconds.");
                }
                Thread.Sleep(100);
            }
        }

        private Process StartOffice(string profile)
        {
            var startInfo = new ProcessStartInfo(OfficeBinary,
                $"-env:UserInstallation={profile} --headless --invisible --norestore --nologo --nodefault \"--accept=socket,host=127.0.0.1,port={_port},tcpNoDelay=1;urp;\"")
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            return Process.Start(startInfo);
        }

        private bool Accepts()
        {
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, _port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
