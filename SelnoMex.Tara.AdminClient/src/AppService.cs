using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using log4net;

namespace SelnoMex.Tara.AdminClient
{
    /// <summary>
    /// Starts, stops and restarts the Tara service through the Windows service manager, restarts
    /// the web application and precompiles its pages. Each action writes its progress to the
    /// output box, so the window can be shown while it runs.
    /// </summary>
    public partial class AppService : Form
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(AppService));

        /// <summary>
        /// How long a start or stop may take before the service manager wait gives up.
        /// </summary>
        private static readonly TimeSpan ServiceTimeout = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Raised for each line the page compiler writes, on the thread that reads it.
        /// </summary>
        public event EventHandler<DataReceivedEventArgs> DataReceived;

        public AppService()
        {
            InitializeComponent();
            DataReceived += AppService_DataReceived;
        }

        /// <summary>
        /// The service name comes from App.config; "TaraService" when it is not set.
        /// </summary>
        private static string TaraServiceName
        {
            get
            {
                string name = ConfigurationManager.AppSettings["Tara.Service.Name"];
                return string.IsNullOrEmpty(name) ? "TaraService" : name;
            }
        }

        public void btnStartTara_Click(object sender, EventArgs e)
        {
            RunInBackground(delegate { ControlService(TaraServiceName, true); });
        }

        public void btnStopTara_Click(object sender, EventArgs e)
        {
            RunInBackground(delegate { ControlService(TaraServiceName, false); });
        }

        public void btnRestartTaraServ_Click(object sender, EventArgs e)
        {
            RunInBackground(delegate
            {
                // The start is only tried once the stop has gone through.
                if (ControlService(TaraServiceName, false) && ControlService(TaraServiceName, true))
                    Program._needRestart = false;
            });
        }

        /// <summary>
        /// ASP.NET restarts an application when its Web.config changes, so touching the file is
        /// enough. This runs on the caller's thread: the menu uses it without showing the window.
        /// </summary>
        public void btnRestartTaraWeb_Click(object sender, EventArgs e)
        {
            string webConfig = Path.Combine(Program._webDir, "Web.config");
            File.SetLastWriteTimeUtc(webConfig, DateTime.UtcNow);
            Log.Info("Web application restarted by touching " + webConfig);
            WriteLine("Web application restarted (" + webConfig + " touched).");
            Program._needRestart = false;
        }

        /// <summary>
        /// Runs the compiler named by ASP.NET.Compiler in AdminClient.xml with its argument, in
        /// the web folder, and shows its output line by line.
        /// </summary>
        public void btnPrecompileASPX_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Program._aspCompiler))
            {
                WriteLine("No ASP.NET compiler is set (ASP.NET.Compiler in AdminClient.xml).");
                return;
            }

            RunInBackground(delegate
            {
                WriteLine("Precompiling " + Program._webDir + " ...");
                try
                {
                    ProcessStartInfo psi = new ProcessStartInfo(Program._aspCompiler, Program._aspCompilerArg ?? "");
                    psi.WorkingDirectory = Program._webDir;
                    psi.UseShellExecute = false;
                    psi.CreateNoWindow = true;
                    psi.RedirectStandardOutput = true;
                    psi.RedirectStandardError = true;
                    using (Process p = new Process())
                    {
                        p.StartInfo = psi;
                        p.OutputDataReceived += (s, a) => { if (a.Data != null) OnDataReceived(a.Data); };
                        p.ErrorDataReceived += (s, a) => { if (a.Data != null) OnDataReceived(a.Data); };
                        p.Start();
                        p.BeginOutputReadLine();
                        p.BeginErrorReadLine();
                        p.WaitForExit();
                        WriteLine("Compiler finished with exit code " + p.ExitCode + ".");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Precompile failed", ex);
                    WriteLine("Unable to precompile: " + ex.Message);
                }
            });
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OnDataReceived(string text)
        {
            EventHandler<DataReceivedEventArgs> handler = DataReceived;
            if (handler != null)
                handler(this, new DataReceivedEventArgs(text));
        }

        private void AppService_DataReceived(object sender, DataReceivedEventArgs e)
        {
            WriteLine(e.Text);
        }

        /// <summary>
        /// Starts or stops a service and waits for it to reach that state. Returns false, after
        /// writing why, when the service manager refuses or the wait times out.
        /// </summary>
        private bool ControlService(string serviceName, bool start)
        {
            WriteLine((start ? "Starting " : "Stopping ") + serviceName + " ...");
            try
            {
                using (ServiceController sc = new ServiceController(serviceName))
                {
                    ServiceControllerStatus wanted = start ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
                    if (sc.Status != wanted)
                    {
                        if (start)
                            sc.Start();
                        else
                            sc.Stop();
                        sc.WaitForStatus(wanted, ServiceTimeout);
                    }
                    WriteLine(serviceName + " is " + sc.Status + ".");
                    Log.Info(serviceName + " is " + sc.Status);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Unable to " + (start ? "start " : "stop ") + serviceName, ex);
                WriteLine("Unable to " + (start ? "start " : "stop ") + serviceName + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs an action off the window's thread with the action buttons disabled, so the window
        /// keeps painting while a service start or stop is awaited.
        /// </summary>
        private void RunInBackground(ThreadStart action)
        {
            SetButtonsEnabled(false);
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    action();
                }
                finally
                {
                    SetButtonsEnabled(true);
                }
            });
        }

        private void SetButtonsEnabled(bool enabled)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(SetButtonsEnabled), enabled);
                return;
            }
            btnStartTara.Enabled = enabled;
            btnStopTara.Enabled = enabled;
            btnRestartTaraServ.Enabled = enabled;
            btnRestartTaraWeb.Enabled = enabled;
            btnPrecompileASPX.Enabled = enabled;
        }

        private void WriteLine(string text)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(WriteLine), text);
                return;
            }
            txtOutput.AppendText(text + Environment.NewLine);
        }
    }
}
