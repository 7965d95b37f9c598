using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices;

namespace SelnoMex.Tara.AdminClient
{
    /// <summary>
    /// Connects a tool to the server in the runtime folder and signs the system administrator in.
    /// Connected is raised once the business services are up, Login once the user has signed in
    /// and proved to be a system administrator.
    /// </summary>
    public partial class SysadminLogin : UserControl
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SysadminLogin));

        /// <summary>
        /// Native users sign in through the built-in connector.
        /// </summary>
        private const string NativeExtSource = "SelleTra:NativeUser";

        private BSManager _bsMgr;
        private LoginContext _loginContext;

        public event Action Connected;
        public event Action Login;

        /// <summary>
        /// Receives each progress and error message, for the caller's own log.
        /// </summary>
        public Action<string> LogMessageHandler { get; set; }

        /// <summary>
        /// Whether the business services start in minimal mode (no event handlers, system
        /// connectors in restricted form).
        /// </summary>
        public bool StartMinimal { get; set; }

        public BSManager BSManager
        {
            get { return _bsMgr; }
        }

        public LoginContext LoginContext
        {
            get { return _loginContext; }
        }

        public string ServerVersion
        {
            get { return _bsMgr == null ? "" : _bsMgr.GetServerVersion(); }
        }

        public string adminUserName
        {
            get { return txtUserName.Text; }
        }

        public SysadminLogin()
        {
            InitializeComponent();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (_bsMgr == null)
                {
                    // The runtime folder is the one the admin client started on; without it the
                    // same setting is read as Program.Initialize reads it.
                    string appDir = Program._appDir ?? Path.GetFullPath(ConfigurationManager.AppSettings["Tara.Runtime.Dir"] ?? "..");
                    WriteLog("Connecting to SelleTra server in " + appDir);
                    _bsMgr = new BSManager(appDir, StartMinimal, null);
                    WriteLog("Connected to SelleTra server " + _bsMgr.GetServerVersion());
                    if (Connected != null)
                        Connected();
                }

                LoginContext lc = _bsMgr.Login(NativeExtSource, txtUserName.Text, txtPassword.Text, null, null, null);
                if (!_bsMgr.IsSysAdmin(lc))
                {
                    _bsMgr.Logout(lc);
                    WriteLog("User " + txtUserName.Text + " is not a system administrator");
                    MessageBox.Show("User " + txtUserName.Text + " is not a system administrator.", "SelleTra");
                    return;
                }

                _loginContext = lc;
                txtPassword.Text = "";
                WriteLog("Logged in as " + txtUserName.Text);
                if (Login != null)
                    Login();
            }
            catch (Exception ex)
            {
                Log.Error("Sysadmin login failed", ex);
                WriteLog("Login failed: " + ex.Message);
                MessageBox.Show("Unable to log in: " + ex.Message, "SelleTra");
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }

        private void WriteLog(string message)
        {
            Log.Info(message);
            if (LogMessageHandler != null)
                LogMessageHandler(message);
        }
    }
}
