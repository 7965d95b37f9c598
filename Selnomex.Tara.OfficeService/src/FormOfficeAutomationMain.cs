/*
 * Runs a Windows Forms window that starts a conversion service host when the window is built,
 * binds its text boxes to a view model wrapping that host, and re-reads the view model every
 * second from a timer. A startup failure is logged and shown in a dialog, then recorded in a flag.
 * The Load handler checks that flag and closes the form. FormClosing lets the process end only for
 * a requested exit, a system close or a failed start; any other close hides the window to the tray
 * icon. Stop and Abort and Stop reach the host through the view model, and the tray menu items
 * reuse their handlers.
 */
using log4net;
using System;
using System.Windows.Forms;
using Selnomex.Tara.Common;
using System.Reflection;

using Selnomex.Tara.OfficeService.ViewModel;
using Selnomex.Tara.OfficeServiceCore.Service.Host;
using Selnomex.Tara.OfficeService.Properties;

namespace Selnomex.Tara.OfficeService
{
    /// <summary>
    /// Main window: it hosts the conversion service for the life of the process, shows its live
    /// statistics and hides to the tray instead of closing.
    /// </summary>
    public class FormOfficeAutomationMain : Form
    {
        #region Properties / Fields

        /// <summary>
        /// Assigned in IntializeView right after the host starts. Every handler here except Load
        /// and FormClosing reads it without a null check.
        /// </summary>
        public OfficeAutomationViewModel ViewModel { get; private set; }

        /// <summary>
        /// The Log Instance
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// True when the service or the bindings failed to start. In that case ViewModel may be
        /// null.
        /// </summary>
        public bool InitializationFailure { get; private set; }

        #endregion

        /// <summary>
        /// InitializeComponent must run first, because IntializeView binds to controls and enables
        /// a timer that it creates.
        /// </summary>
        public FormOfficeAutomationMain()
        {
            InitializeComponent();

            // Startup errors are caught inside this call, so the constructor does not throw for
            // them; callers learn of a failure only through InitializationFailure.
            this.IntializeView();         
        }

        #region View / Controller Interactions

        /// <summary>
        /// Starts the service host and binds every text box to the view model. Any exception is
        /// logged and reported, and the form is marked as failed instead of rethrowing.
        /// </summary>
        private void IntializeView()
        {
            // The try covers host creation, the service start and every binding. If a binding call
            // throws, the host has already started and ViewModel is already set when the catch
            // runs.
            try
            {
                // The host is held only in this local and then in the view model, which is the
                // path btnStop and btnAbortAndStop use to reach it later.
                var host = new OfficeAutomationServiceHost();
                
                // If StartService throws, ViewModel stays null and the timer stays disabled, so no
                // handler that reads ViewModel runs after a failed start.
                host.StartService();
                
                // The view model gets a host whose StartService has already returned.
                this.ViewModel = new OfficeAutomationViewModel(host);
                // Uptime is counted from this point, after the service has started.
                this.ViewModel.StartTime = DateTime.Now;

                // Every binding below goes through this BindingSource with
                // DataSourceUpdateMode.OnPropertyChanged, so one data source change updates all
                // fields.
                this.sourceViewModel.DataSource = this.ViewModel;

                #region Data Bindings
                //Form Data Bindings
                this.DataBindings.Add(Expressions.PropertyNameOf(() => this.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.Title), false, DataSourceUpdateMode.OnPropertyChanged);

                //MenuStrip Data Bindings
                this.menuMain.DataBindings.Add(Expressions.PropertyNameOf(() => this.menuMain.Visible), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.IsMainMenuVisible), false, DataSourceUpdateMode.OnPropertyChanged);

                //MainWindow TextBox Data Bindings
                this.txtNetTcpServiceHostUrl.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtNetTcpServiceHostUrl.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.NetTcpServiceHostUrl), false, DataSourceUpdateMode.OnPropertyChanged);
                // Each binding names both sides with lambdas passed to Expressions.PropertyNameOf
                // instead of string literals. The fourth argument, false, turns formatting off for
                // the bound value.
                this.txtDirectory.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtDirectory.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.MainDirectory), false, DataSourceUpdateMode.OnPropertyChanged);
                this.txtUptime.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtUptime.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.Uptime), false, DataSourceUpdateMode.OnPropertyChanged);
                this.txtCurrentStatus.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtCurrentStatus.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.CurrentStatus), false, DataSourceUpdateMode.OnPropertyChanged);
                this.txtCurrentRequestTime.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtCurrentRequestTime.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.CurrentRequestTime), false, DataSourceUpdateMode.OnPropertyChanged);

                // The twelve bindings from here form three groups of four: conversions, failures,
                // last request and last failure, one group per column of the statistics grid.
                this.txtWordConversions.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtWordConversions.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.WordConversions), false, DataSourceUpdateMode.OnPropertyChanged);
                this.txtWordFailures.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtWordFailures.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.WordFailures), false, DataSourceUpdateMode.OnPropertyChanged);
                this.txtWordLastRequest.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtWordLastRequest.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.WordLastRequest), false, DataSourceUpdateMode.OnPropertyChanged);
                this.txtWordLastFailure.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtWordLastFailure.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.WordLastFailure), false, DataSourceUpdateMode.OnPropertyChanged);

                this.txtExcelConversions.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtExcelConversions.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.ExcelConversions), false, DataSourceUpdateMode.OnPropertyChanged);
                this.txtExcelFailures.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtExcelFailures.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.ExcelFailures), false, DataSourceUpdateMode.OnPropertyChanged);
                this.txtExcelLastRequest.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtExcelLastRequest.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.ExcelLastRequest), false, DataSourceUpdateMode.OnPropertyChanged);
                this.txtExcelLastFailure.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtExcelLastFailure.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.ExcelLastFailure), false, DataSourceUpdateMode.OnPropertyChanged);

                this.txtPowerPointConversions.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtPowerPointConversions.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.PowerPointConversions), false, DataSourceUpdateMode.OnPropertyChanged);
                this.txtPowerPointFailures.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtPowerPointFailures.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.PowerPointFailures), false, DataSourceUpdateMode.OnPropertyChanged);
                this.txtPowerPointLastRequest.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtPowerPointLastRequest.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.PowerPointLastRequest), false, DataSourceUpdateMode.OnPropertyChanged);
                this.txtPowerPointLastFailure.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtPowerPointLastFailure.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.PowerPointLastFailure), false, DataSourceUpdateMode.OnPropertyChanged);
                #endregion

                // This copies the text once, so later changes to Title do not reach the tray icon.
                this.notificationIcon.Text = this.Text;
                // With the 1000 ms interval, the statistics refresh once per second, and only
                // after a successful start.
                this.timer.Enabled = true;
            }
            catch (Exception ex)
            {
                // The full exception, including the stack trace, goes to the log. The dialog shows
                // only the message.
                log.Fatal(ex.ToString());

                // The dialog text is the resource string, a blank line, then the exception
                // message.
                MessageBox.Show(Resources.General_StartupFailure + Environment.NewLine + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Only the catch sets this flag, and Load and FormClosing read it.
                this.InitializationFailure = true;
            }
        }

        /// <summary>
        /// Load runs before the form is first shown, so a failed start closes the window before it
        /// appears.
        /// </summary>
        private void FormOfficeAutomationMain_Load(object sender, EventArgs e)
        {
            // The constructor only records a startup failure; the form is closed here instead,
            // which ends the program without showing a working window.
            if (this.InitializationFailure)
            {
                // This Close raises FormClosing. There InitializationFailure is true, so the close
                // goes ahead and logs the exit.
                this.Close();
            }
        }

        /// <summary>
        /// Example: the user clicks the title bar close button with the service running.
        /// CloseReason is UserClosing, IsExiting is false and no failure is flagged, so the close
        /// is cancelled and the window hides. After Stop sets IsExiting to true, the same test is
        /// false and the else branch logs the exit.
        /// </summary>
        private void FormOfficeAutomationMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close only hides the form to the tray and keeps the service running. The
            // program really exits after Stop or Abort sets IsExiting, on an application exit
            // call, on Task Manager, on Windows shutdown, or after a failed start.
            // InitializationFailure must be tested first because ViewModel is null in that case.
            if (!this.InitializationFailure && !this.ViewModel.IsExiting && e.CloseReason != CloseReason.ApplicationExitCall && e.CloseReason != CloseReason.TaskManagerClosing && e.CloseReason != CloseReason.WindowsShutDown)
            {
                // Setting Cancel keeps the form object and its tray icon alive, so the window can
                // be shown again from the tray.
                e.Cancel = true;

                this.Hide();

                // The balloon is requested for 5000 ms so the user can see where the window went.
                notificationIcon.ShowBalloonTip(5000, this.Text, "Minimized.", ToolTipIcon.Info);
            }
            else
            {
                // No cancel is set on this path, so the close completes.
                log.Info("Exiting program.");
            }
        }

        /// <summary>
        /// Opens the test conversion dialog as a modal child owned by this window.
        /// </summary>
        private void itemDocumentConversion_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the test dialog closes, and the using block disposes it
            // afterwards.
            using (FormDocumentConversion form = new FormDocumentConversion())
            {
                form.ShowDialog(this);
            }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // The dialog caption reuses the button's own text.
            DialogResult result = MessageBox.Show(Resources.General_StopWarning, btnStop.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            // Choosing No leaves the service and the window as they were.
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                // StopService(false) returns false while the service is busy, and the window then
                // stays open. IsExiting must be set before Close, or FormClosing cancels the close
                // and only hides the form.
                if (this.ViewModel.OfficeAutomationServiceHost.StopService(false))
                {
                    // StopService returned true, so IsExiting and Close run only after the service
                    // has stopped.
                    this.ViewModel.IsExiting = true;
                    this.Close();
                }
                else
                {
                    // After a busy result, the user can try again or use Abort and Stop.
                    MessageBox.Show(Resources.General_UnableToStopDueToServiceIsBusy, btnStop.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnAbortAndStop_Click(object sender, EventArgs e)
        {
            // Same confirmation pattern as Stop, with the abort warning text.
            DialogResult result = MessageBox.Show(Resources.General_AbortAndStopWarning, btnAbortAndStop.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                // The return value is ignored here, so this path always exits once the user
                // confirms.
                this.ViewModel.OfficeAutomationServiceHost.StopService(true);
                // IsExiting is set whatever StopService returned, so the FormClosing test lets
                // this close through.
                this.ViewModel.IsExiting = true;
                this.Close();
            }
        }

        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so the view model and the bindings
        /// are updated without marshalling.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // UpdateStatuses comes first, so the refresh below reads the values of this tick.
            this.ViewModel.UpdateStatuses();
            // Mono's bindings do not follow PropertyChanged, so the fields are re-read here.
            this.sourceViewModel.ResetBindings(false);
        }

        /// <summary>
        /// Show only makes the form visible again; the window state and focus are left unchanged.
        /// </summary>
        private void notificationIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // This runs for any mouse button, so a right click also brings the window back while
            // the tray menu opens.
            this.Show();
        }

        /// <summary>
        /// Passing this as sender does not matter, because the button handlers ignore sender.
        /// </summary>
        private void itemStop_Click(object sender, EventArgs e)
        {
            // The tray menu reuses the button handlers, so it shows the same confirmation and
            // follows the same exit rules.
            this.btnStop_Click(this, EventArgs.Empty);
        }

        private void itemAbortAndStop_Click(object sender, EventArgs e)
        {
            // The abort path, with the same confirmation and exit as the button.
            this.btnAbortAndStop_Click(this, EventArgs.Empty);
        }
        #endregion

        #region Framework Autogenerated
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The container disposes the tray icon, the tray menu, the binding source and the
            // timer, which InitializeComponent created with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. tableMain has six columns: an auto-sized label column, then three
        /// 33.33% data columns separated by two 20-pixel spacer columns. Row 0 holds the Net TCP
        /// address, row 1 the directory, rows 3 and 4 the uptime, status and request-time headers
        /// and values, row 6 the Word, Excel and PowerPoint headers, and rows 7 to 10 the
        /// statistics; rows 2 and 5 are 20-pixel spacers. The timer is created disabled with a 1000
        /// ms interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOfficeAutomationMain));
            this.notificationIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.menuNotification = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.itemStop = new System.Windows.Forms.ToolStripMenuItem();
            this.itemAbortAndStop = new System.Windows.Forms.ToolStripMenuItem();
            this.btnStop = new System.Windows.Forms.Button();
            this.sourceViewModel = new System.Windows.Forms.BindingSource(this.components);
            this.lbDirectory = new System.Windows.Forms.Label();
            this.txtDirectory = new System.Windows.Forms.TextBox();
            this.lbUptime = new System.Windows.Forms.Label();
            this.lbCurrentStatus = new System.Windows.Forms.Label();
            this.lbCurrentRequestTime = new System.Windows.Forms.Label();
            this.txtUptime = new System.Windows.Forms.TextBox();
            this.txtCurrentStatus = new System.Windows.Forms.TextBox();
            this.txtCurrentRequestTime = new System.Windows.Forms.TextBox();
            this.tableMain = new System.Windows.Forms.TableLayoutPanel();
            this.txtNetTcpServiceHostUrl = new System.Windows.Forms.TextBox();
            this.lbNetTcpServiceHostUrl = new System.Windows.Forms.Label();
            this.lbWord = new System.Windows.Forms.Label();
            this.lbExcel = new System.Windows.Forms.Label();
            this.lbPowerPoint = new System.Windows.Forms.Label();
            this.lbConversions = new System.Windows.Forms.Label();
            this.lbFailures = new System.Windows.Forms.Label();
            this.lbLastRequest = new System.Windows.Forms.Label();
            this.lbLastFailure = new System.Windows.Forms.Label();
            this.txtWordConversions = new System.Windows.Forms.TextBox();
            this.txtWordFailures = new System.Windows.Forms.TextBox();
            this.txtWordLastRequest = new System.Windows.Forms.TextBox();
            this.txtWordLastFailure = new System.Windows.Forms.TextBox();
            this.txtExcelConversions = new System.Windows.Forms.TextBox();
            this.txtExcelFailures = new System.Windows.Forms.TextBox();
            this.txtExcelLastRequest = new System.Windows.Forms.TextBox();
            this.txtExcelLastFailure = new System.Windows.Forms.TextBox();
            this.txtPowerPointConversions = new System.Windows.Forms.TextBox();
            this.txtPowerPointFailures = new System.Windows.Forms.TextBox();
            this.txtPowerPointLastRequest = new System.Windows.Forms.TextBox();
            this.txtPowerPointLastFailure = new System.Windows.Forms.TextBox();
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.itemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.itemDocumentConversion = new System.Windows.Forms.ToolStripMenuItem();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.btnAbortAndStop = new System.Windows.Forms.Button();
            this.menuNotification.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sourceViewModel)).BeginInit();
            this.tableMain.SuspendLayout();
            this.menuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // notificationIcon
            // 
            this.notificationIcon.BalloonTipTitle = "SelleTra Office Service";
            this.notificationIcon.ContextMenuStrip = this.menuNotification;
            this.notificationIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notificationIcon.Icon")));
            this.notificationIcon.Text = "Notification";
            this.notificationIcon.Visible = true;
            this.notificationIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notificationIcon_MouseClick);
            // 
            // menuNotification
            // 
            this.menuNotification.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemStop,
            this.itemAbortAndStop});
            this.menuNotification.Name = "menuNotification";
            this.menuNotification.Size = new System.Drawing.Size(155, 54);
            this.menuNotification.Text = "Notification";
            // 
            // itemStop
            // 
            this.itemStop.AutoSize = false;
            this.itemStop.Name = "itemStop";
            this.itemStop.Size = new System.Drawing.Size(154, 25);
            this.itemStop.Text = "Stop";
            this.itemStop.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.itemStop.Click += new System.EventHandler(this.itemStop_Click);
            // 
            // itemAbortAndStop
            // 
            this.itemAbortAndStop.AutoSize = false;
            this.itemAbortAndStop.Name = "itemAbortAndStop";
            this.itemAbortAndStop.Size = new System.Drawing.Size(154, 25);
            this.itemAbortAndStop.Text = "Abort and Stop";
            this.itemAbortAndStop.Click += new System.EventHandler(this.itemAbortAndStop_Click);
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStop.Location = new System.Drawing.Point(652, 393);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(120, 30);
            this.btnStop.TabIndex = 3;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // lbDirectory
            // 
            this.lbDirectory.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbDirectory.AutoSize = true;
            this.lbDirectory.Location = new System.Drawing.Point(3, 32);
            this.lbDirectory.Name = "lbDirectory";
            this.lbDirectory.Size = new System.Drawing.Size(49, 13);
            this.lbDirectory.TabIndex = 4;
            this.lbDirectory.Text = "Directory";
            // 
            // txtDirectory
            // 
            this.txtDirectory.BackColor = System.Drawing.Color.White;
            this.tableMain.SetColumnSpan(this.txtDirectory, 5);
            this.txtDirectory.Location = new System.Drawing.Point(79, 29);
            this.txtDirectory.Name = "txtDirectory";
            this.txtDirectory.ReadOnly = true;
            this.txtDirectory.Size = new System.Drawing.Size(678, 20);
            this.txtDirectory.TabIndex = 5;
            // 
            // lbUptime
            // 
            this.lbUptime.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbUptime.AutoSize = true;
            this.lbUptime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbUptime.Location = new System.Drawing.Point(160, 72);
            this.lbUptime.Name = "lbUptime";
            this.lbUptime.Size = new System.Drawing.Size(46, 13);
            this.lbUptime.TabIndex = 6;
            this.lbUptime.Text = "Uptime";
            // 
            // lbCurrentStatus
            // 
            this.lbCurrentStatus.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbCurrentStatus.AutoSize = true;
            this.lbCurrentStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCurrentStatus.Location = new System.Drawing.Point(373, 72);
            this.lbCurrentStatus.Name = "lbCurrentStatus";
            this.lbCurrentStatus.Size = new System.Drawing.Size(88, 13);
            this.lbCurrentStatus.TabIndex = 8;
            this.lbCurrentStatus.Text = "Current Status";
            // 
            // lbCurrentRequestTime
            // 
            this.lbCurrentRequestTime.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbCurrentRequestTime.AutoSize = true;
            this.lbCurrentRequestTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCurrentRequestTime.Location = new System.Drawing.Point(587, 72);
            this.lbCurrentRequestTime.Name = "lbCurrentRequestTime";
            this.lbCurrentRequestTime.Size = new System.Drawing.Size(130, 13);
            this.lbCurrentRequestTime.TabIndex = 10;
            this.lbCurrentRequestTime.Text = "Current Request Time";
            // 
            // txtUptime
            // 
            this.txtUptime.BackColor = System.Drawing.Color.White;
            this.txtUptime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtUptime.Location = new System.Drawing.Point(79, 88);
            this.txtUptime.Name = "txtUptime";
            this.txtUptime.ReadOnly = true;
            this.txtUptime.Size = new System.Drawing.Size(208, 20);
            this.txtUptime.TabIndex = 7;
            this.txtUptime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtCurrentStatus
            // 
            this.txtCurrentStatus.BackColor = System.Drawing.Color.White;
            this.txtCurrentStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtCurrentStatus.Location = new System.Drawing.Point(313, 88);
            this.txtCurrentStatus.Name = "txtCurrentStatus";
            this.txtCurrentStatus.ReadOnly = true;
            this.txtCurrentStatus.Size = new System.Drawing.Size(208, 20);
            this.txtCurrentStatus.TabIndex = 9;
            this.txtCurrentStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtCurrentRequestTime
            // 
            this.txtCurrentRequestTime.BackColor = System.Drawing.Color.White;
            this.txtCurrentRequestTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtCurrentRequestTime.Location = new System.Drawing.Point(547, 88);
            this.txtCurrentRequestTime.Name = "txtCurrentRequestTime";
            this.txtCurrentRequestTime.ReadOnly = true;
            this.txtCurrentRequestTime.Size = new System.Drawing.Size(210, 20);
            this.txtCurrentRequestTime.TabIndex = 11;
            this.txtCurrentRequestTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tableMain
            // 
            this.tableMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableMain.ColumnCount = 6;
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableMain.Controls.Add(this.txtNetTcpServiceHostUrl, 1, 0);
            this.tableMain.Controls.Add(this.lbNetTcpServiceHostUrl, 0, 0);
            this.tableMain.Controls.Add(this.txtDirectory, 1, 1);
            this.tableMain.Controls.Add(this.lbDirectory, 0, 1);
            this.tableMain.Controls.Add(this.lbWord, 1, 6);
            this.tableMain.Controls.Add(this.lbExcel, 3, 6);
            this.tableMain.Controls.Add(this.lbPowerPoint, 5, 6);
            this.tableMain.Controls.Add(this.lbConversions, 0, 7);
            this.tableMain.Controls.Add(this.lbFailures, 0, 8);
            this.tableMain.Controls.Add(this.lbLastRequest, 0, 9);
            this.tableMain.Controls.Add(this.lbLastFailure, 0, 10);
            this.tableMain.Controls.Add(this.txtWordConversions, 1, 7);
            this.tableMain.Controls.Add(this.txtWordFailures, 1, 8);
            this.tableMain.Controls.Add(this.txtWordLastRequest, 1, 9);
            this.tableMain.Controls.Add(this.txtWordLastFailure, 1, 10);
            this.tableMain.Controls.Add(this.txtExcelConversions, 3, 7);
            this.tableMain.Controls.Add(this.txtExcelFailures, 3, 8);
            this.tableMain.Controls.Add(this.txtExcelLastRequest, 3, 9);
            this.tableMain.Controls.Add(this.txtExcelLastFailure, 3, 10);
            this.tableMain.Controls.Add(this.txtPowerPointConversions, 5, 7);
            this.tableMain.Controls.Add(this.txtPowerPointFailures, 5, 8);
            this.tableMain.Controls.Add(this.txtPowerPointLastRequest, 5, 9);
            this.tableMain.Controls.Add(this.txtPowerPointLastFailure, 5, 10);
            this.tableMain.Controls.Add(this.txtUptime, 1, 4);
            this.tableMain.Controls.Add(this.txtCurrentStatus, 3, 4);
            this.tableMain.Controls.Add(this.txtCurrentRequestTime, 5, 4);
            this.tableMain.Controls.Add(this.lbCurrentRequestTime, 5, 3);
            this.tableMain.Controls.Add(this.lbCurrentStatus, 3, 3);
            this.tableMain.Controls.Add(this.lbUptime, 1, 3);
            this.tableMain.Location = new System.Drawing.Point(12, 54);
            this.tableMain.Name = "tableMain";
            this.tableMain.RowCount = 12;
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableMain.Size = new System.Drawing.Size(760, 333);
            this.tableMain.TabIndex = 1;
            // 
            // txtNetTcpServiceHostUrl
            // 
            this.txtNetTcpServiceHostUrl.BackColor = System.Drawing.Color.White;
            this.tableMain.SetColumnSpan(this.txtNetTcpServiceHostUrl, 5);
            this.txtNetTcpServiceHostUrl.Location = new System.Drawing.Point(79, 3);
            this.txtNetTcpServiceHostUrl.Name = "txtNetTcpServiceHostUrl";
            this.txtNetTcpServiceHostUrl.ReadOnly = true;
            this.txtNetTcpServiceHostUrl.Size = new System.Drawing.Size(678, 20);
            this.txtNetTcpServiceHostUrl.TabIndex = 3;
            // 
            // lbNetTcpServiceHostUrl
            // 
            this.lbNetTcpServiceHostUrl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbNetTcpServiceHostUrl.AutoSize = true;
            this.lbNetTcpServiceHostUrl.Location = new System.Drawing.Point(3, 6);
            this.lbNetTcpServiceHostUrl.Name = "lbNetTcpServiceHostUrl";
            this.lbNetTcpServiceHostUrl.Size = new System.Drawing.Size(48, 13);
            this.lbNetTcpServiceHostUrl.TabIndex = 2;
            this.lbNetTcpServiceHostUrl.Text = "Net TCP";
            // 
            // lbWord
            // 
            this.lbWord.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbWord.AutoSize = true;
            this.lbWord.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbWord.Location = new System.Drawing.Point(164, 131);
            this.lbWord.Name = "lbWord";
            this.lbWord.Size = new System.Drawing.Size(37, 13);
            this.lbWord.TabIndex = 12;
            this.lbWord.Text = "Word";
            // 
            // lbExcel
            // 
            this.lbExcel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbExcel.AutoSize = true;
            this.lbExcel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbExcel.Location = new System.Drawing.Point(398, 131);
            this.lbExcel.Name = "lbExcel";
            this.lbExcel.Size = new System.Drawing.Size(38, 13);
            this.lbExcel.TabIndex = 13;
            this.lbExcel.Text = "Excel";
            // 
            // lbPowerPoint
            // 
            this.lbPowerPoint.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbPowerPoint.AutoSize = true;
            this.lbPowerPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbPowerPoint.Location = new System.Drawing.Point(614, 131);
            this.lbPowerPoint.Name = "lbPowerPoint";
            this.lbPowerPoint.Size = new System.Drawing.Size(75, 13);
            this.lbPowerPoint.TabIndex = 14;
            this.lbPowerPoint.Text = "Power Point";
            // 
            // lbConversions
            // 
            this.lbConversions.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbConversions.AutoSize = true;
            this.lbConversions.Location = new System.Drawing.Point(3, 150);
            this.lbConversions.Name = "lbConversions";
            this.lbConversions.Size = new System.Drawing.Size(65, 13);
            this.lbConversions.TabIndex = 15;
            this.lbConversions.Text = "Conversions";
            // 
            // lbFailures
            // 
            this.lbFailures.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbFailures.AutoSize = true;
            this.lbFailures.Location = new System.Drawing.Point(3, 176);
            this.lbFailures.Name = "lbFailures";
            this.lbFailures.Size = new System.Drawing.Size(43, 13);
            this.lbFailures.TabIndex = 19;
            this.lbFailures.Text = "Failures";
            // 
            // lbLastRequest
            // 
            this.lbLastRequest.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbLastRequest.AutoSize = true;
            this.lbLastRequest.Location = new System.Drawing.Point(3, 202);
            this.lbLastRequest.Name = "lbLastRequest";
            this.lbLastRequest.Size = new System.Drawing.Size(70, 13);
            this.lbLastRequest.TabIndex = 23;
            this.lbLastRequest.Text = "Last Request";
            // 
            // lbLastFailure
            // 
            this.lbLastFailure.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbLastFailure.AutoSize = true;
            this.lbLastFailure.Location = new System.Drawing.Point(3, 228);
            this.lbLastFailure.Name = "lbLastFailure";
            this.lbLastFailure.Size = new System.Drawing.Size(61, 13);
            this.lbLastFailure.TabIndex = 27;
            this.lbLastFailure.Text = "Last Failure";
            // 
            // txtWordConversions
            // 
            this.txtWordConversions.BackColor = System.Drawing.Color.White;
            this.txtWordConversions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtWordConversions.Location = new System.Drawing.Point(79, 147);
            this.txtWordConversions.Name = "txtWordConversions";
            this.txtWordConversions.ReadOnly = true;
            this.txtWordConversions.Size = new System.Drawing.Size(208, 20);
            this.txtWordConversions.TabIndex = 16;
            this.txtWordConversions.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtWordFailures
            // 
            this.txtWordFailures.BackColor = System.Drawing.Color.White;
            this.txtWordFailures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtWordFailures.Location = new System.Drawing.Point(79, 173);
            this.txtWordFailures.Name = "txtWordFailures";
            this.txtWordFailures.ReadOnly = true;
            this.txtWordFailures.Size = new System.Drawing.Size(208, 20);
            this.txtWordFailures.TabIndex = 20;
            this.txtWordFailures.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtWordLastRequest
            // 
            this.txtWordLastRequest.BackColor = System.Drawing.Color.White;
            this.txtWordLastRequest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtWordLastRequest.Location = new System.Drawing.Point(79, 199);
            this.txtWordLastRequest.Name = "txtWordLastRequest";
            this.txtWordLastRequest.ReadOnly = true;
            this.txtWordLastRequest.Size = new System.Drawing.Size(208, 20);
            this.txtWordLastRequest.TabIndex = 24;
            this.txtWordLastRequest.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtWordLastFailure
            // 
            this.txtWordLastFailure.BackColor = System.Drawing.Color.White;
            this.txtWordLastFailure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtWordLastFailure.Location = new System.Drawing.Point(79, 225);
            this.txtWordLastFailure.Name = "txtWordLastFailure";
            this.txtWordLastFailure.ReadOnly = true;
            this.txtWordLastFailure.Size = new System.Drawing.Size(208, 20);
            this.txtWordLastFailure.TabIndex = 28;
            this.txtWordLastFailure.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtExcelConversions
            // 
            this.txtExcelConversions.BackColor = System.Drawing.Color.White;
            this.txtExcelConversions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtExcelConversions.Location = new System.Drawing.Point(313, 147);
            this.txtExcelConversions.Name = "txtExcelConversions";
            this.txtExcelConversions.ReadOnly = true;
            this.txtExcelConversions.Size = new System.Drawing.Size(208, 20);
            this.txtExcelConversions.TabIndex = 17;
            this.txtExcelConversions.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtExcelFailures
            // 
            this.txtExcelFailures.BackColor = System.Drawing.Color.White;
            this.txtExcelFailures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtExcelFailures.Location = new System.Drawing.Point(313, 173);
            this.txtExcelFailures.Name = "txtExcelFailures";
            this.txtExcelFailures.ReadOnly = true;
            this.txtExcelFailures.Size = new System.Drawing.Size(208, 20);
            this.txtExcelFailures.TabIndex = 21;
            this.txtExcelFailures.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtExcelLastRequest
            // 
            this.txtExcelLastRequest.BackColor = System.Drawing.Color.White;
            this.txtExcelLastRequest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtExcelLastRequest.Location = new System.Drawing.Point(313, 199);
            this.txtExcelLastRequest.Name = "txtExcelLastRequest";
            this.txtExcelLastRequest.ReadOnly = true;
            this.txtExcelLastRequest.Size = new System.Drawing.Size(208, 20);
            this.txtExcelLastRequest.TabIndex = 25;
            this.txtExcelLastRequest.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtExcelLastFailure
            // 
            this.txtExcelLastFailure.BackColor = System.Drawing.Color.White;
            this.txtExcelLastFailure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtExcelLastFailure.Location = new System.Drawing.Point(313, 225);
            this.txtExcelLastFailure.Name = "txtExcelLastFailure";
            this.txtExcelLastFailure.ReadOnly = true;
            this.txtExcelLastFailure.Size = new System.Drawing.Size(208, 20);
            this.txtExcelLastFailure.TabIndex = 29;
            this.txtExcelLastFailure.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtPowerPointConversions
            // 
            this.txtPowerPointConversions.BackColor = System.Drawing.Color.White;
            this.txtPowerPointConversions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPowerPointConversions.Location = new System.Drawing.Point(547, 147);
            this.txtPowerPointConversions.Name = "txtPowerPointConversions";
            this.txtPowerPointConversions.ReadOnly = true;
            this.txtPowerPointConversions.Size = new System.Drawing.Size(210, 20);
            this.txtPowerPointConversions.TabIndex = 18;
            this.txtPowerPointConversions.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtPowerPointFailures
            // 
            this.txtPowerPointFailures.BackColor = System.Drawing.Color.White;
            this.txtPowerPointFailures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPowerPointFailures.Location = new System.Drawing.Point(547, 173);
            this.txtPowerPointFailures.Name = "txtPowerPointFailures";
            this.txtPowerPointFailures.ReadOnly = true;
            this.txtPowerPointFailures.Size = new System.Drawing.Size(210, 20);
            this.txtPowerPointFailures.TabIndex = 22;
            this.txtPowerPointFailures.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtPowerPointLastRequest
            // 
            this.txtPowerPointLastRequest.BackColor = System.Drawing.Color.White;
            this.txtPowerPointLastRequest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPowerPointLastRequest.Location = new System.Drawing.Point(547, 199);
            this.txtPowerPointLastRequest.Name = "txtPowerPointLastRequest";
            this.txtPowerPointLastRequest.ReadOnly = true;
            this.txtPowerPointLastRequest.Size = new System.Drawing.Size(210, 20);
            this.txtPowerPointLastRequest.TabIndex = 26;
            this.txtPowerPointLastRequest.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtPowerPointLastFailure
            // 
            this.txtPowerPointLastFailure.BackColor = System.Drawing.Color.White;
            this.txtPowerPointLastFailure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPowerPointLastFailure.Location = new System.Drawing.Point(547, 225);
            this.txtPowerPointLastFailure.Name = "txtPowerPointLastFailure";
            this.txtPowerPointLastFailure.ReadOnly = true;
            this.txtPowerPointLastFailure.Size = new System.Drawing.Size(210, 20);
            this.txtPowerPointLastFailure.TabIndex = 30;
            this.txtPowerPointLastFailure.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // menuMain
            // 
            this.menuMain.BackColor = System.Drawing.Color.Lavender;
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemFile});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(784, 24);
            this.menuMain.TabIndex = 0;
            // 
            // itemFile
            // 
            this.itemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemDocumentConversion});
            this.itemFile.Name = "itemFile";
            this.itemFile.Size = new System.Drawing.Size(37, 20);
            this.itemFile.Text = "File";
            // 
            // itemDocumentConversion
            // 
            this.itemDocumentConversion.Name = "itemDocumentConversion";
            this.itemDocumentConversion.Size = new System.Drawing.Size(218, 22);
            this.itemDocumentConversion.Text = "Test Document Conversion";
            this.itemDocumentConversion.Click += new System.EventHandler(this.itemDocumentConversion_Click);
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // btnAbortAndStop
            // 
            this.btnAbortAndStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAbortAndStop.Location = new System.Drawing.Point(526, 393);
            this.btnAbortAndStop.Name = "btnAbortAndStop";
            this.btnAbortAndStop.Size = new System.Drawing.Size(120, 30);
            this.btnAbortAndStop.TabIndex = 2;
            this.btnAbortAndStop.Text = "Abort and Stop";
            this.btnAbortAndStop.UseVisualStyleBackColor = true;
            this.btnAbortAndStop.Click += new System.EventHandler(this.btnAbortAndStop_Click);
            // 
            // FormOfficeAutomationMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(784, 435);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnAbortAndStop);
            this.Controls.Add(this.menuMain);
            this.Controls.Add(this.tableMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuMain;
            this.MaximizeBox = false;
            this.Name = "FormOfficeAutomationMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelnoMex OfficeService";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormOfficeAutomationMain_FormClosing);
            this.Load += new System.EventHandler(this.FormOfficeAutomationMain_Load);
            this.menuNotification.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sourceViewModel)).EndInit();
            this.tableMain.ResumeLayout(false);
            this.tableMain.PerformLayout();
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Visible from construction, so the tray icon appears before startup has finished.
        /// </summary>
        private System.Windows.Forms.NotifyIcon notificationIcon;
        private System.Windows.Forms.ContextMenuStrip menuNotification;
        private System.Windows.Forms.ToolStripMenuItem itemAbortAndStop;
        private System.Windows.Forms.Button btnStop;
        /// <summary>
        /// The single data source for all bindings; IntializeView sets its DataSource and the timer
        /// calls ResetBindings on it.
        /// </summary>
        private System.Windows.Forms.BindingSource sourceViewModel;
        private System.Windows.Forms.Label lbDirectory;
        private System.Windows.Forms.TextBox txtDirectory;
        private System.Windows.Forms.ToolStripMenuItem itemStop;
        private System.Windows.Forms.Label lbUptime;
        private System.Windows.Forms.Label lbCurrentStatus;
        private System.Windows.Forms.Label lbCurrentRequestTime;
        private System.Windows.Forms.TextBox txtUptime;
        private System.Windows.Forms.TextBox txtCurrentStatus;
        private System.Windows.Forms.TextBox txtCurrentRequestTime;
        /// <summary>
        /// Holds every bound text box and its label; only the two stop buttons and the main menu
        /// sit outside it.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableMain;
        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.ToolStripMenuItem itemFile;
        private System.Windows.Forms.ToolStripMenuItem itemDocumentConversion;
        /// <summary>
        /// Enabled only at the end of a successful IntializeView.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.TextBox txtNetTcpServiceHostUrl;
        private System.Windows.Forms.Label lbNetTcpServiceHostUrl;
        /// <summary>
        /// Placed to the left of btnStop; both buttons are anchored bottom-right so they follow the
        /// form's lower edge.
        /// </summary>
        private System.Windows.Forms.Button btnAbortAndStop;
        private System.Windows.Forms.Label lbWord;
        private System.Windows.Forms.Label lbExcel;
        private System.Windows.Forms.Label lbPowerPoint;
        private System.Windows.Forms.Label lbConversions;
        private System.Windows.Forms.Label lbFailures;
        private System.Windows.Forms.Label lbLastRequest;
        private System.Windows.Forms.Label lbLastFailure;
        /// <summary>
        /// Word text boxes sit in grid column 1, Excel in column 3 and PowerPoint in column 5, on
        /// rows 7 to 10.
        /// </summary>
        private System.Windows.Forms.TextBox txtWordConversions;
        private System.Windows.Forms.TextBox txtWordFailures;
        private System.Windows.Forms.TextBox txtWordLastRequest;
        private System.Windows.Forms.TextBox txtWordLastFailure;
        private System.Windows.Forms.TextBox txtExcelConversions;
        private System.Windows.Forms.TextBox txtExcelFailures;
        private System.Windows.Forms.TextBox txtExcelLastRequest;
        private System.Windows.Forms.TextBox txtExcelLastFailure;
        private System.Windows.Forms.TextBox txtPowerPointConversions;
        private System.Windows.Forms.TextBox txtPowerPointFailures;
        private System.Windows.Forms.TextBox txtPowerPointLastRequest;
        private System.Windows.Forms.TextBox txtPowerPointLastFailure;
        #endregion
    }
}
