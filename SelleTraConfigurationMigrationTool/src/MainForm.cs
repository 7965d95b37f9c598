/*
 * Provides a Windows Forms window that loads migration settings, finds a folder's configuration
 * files and database, runs migration scripts in key order, and logs every step in a coloured log
 * box. MainForm_Load reads MigrationSettings.xml from the application's base directory through
 * MigrationManager, logs the options and fills the labels from resources. The Start button builds
 * an UpdateSettings from the chosen folder and, when no default upgrade version is set, fills the
 * start and end version lists. With a default upgrade version, Start runs the update at once;
 * otherwise the Update button runs it with the versions picked in the lists. Load must succeed
 * before Start, and Start before Update, because each step reads the settings object the previous
 * one stored.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Collections.Generic;
using System.Linq;

namespace SelleTraConfigurationMigrationTool
{
    /// <summary>
    /// Holds the form state for one session: the loaded migration settings, the most recent update
    /// settings, and the controls that show both.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label directoryLabel;
        private System.Windows.Forms.TextBox directoryTextBox;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Label logLabel;
        private System.Windows.Forms.Label instructionLabel;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Label currentVersionLabel;
        private System.Windows.Forms.Label targetVersionLabel;
        private GroupBox migrationFolderGroupBox;
        private GroupBox versionGroupBox;
        private Button updateButton;
        private ComboBox endVersionComboBox;
        private ComboBox startVersionComboBox;
        private RichTextBox logRichTextBox;
        private FlowLayoutPanel flowLayoutPanel;

        // Manager to provide common methods and properties for managing the config file migration
        private MigrationManager _manager = new MigrationManager();
        /// <summary>
        /// Set once by MainForm_Load and read by every later handler; if loading fails the
        /// application exits, so the handlers never see it null.
        /// </summary>
        private MigrationSettings _migrationSettings = null;
        /// <summary>
        /// Replaced on each Start click and read by Update. The version box starts disabled and is
        /// enabled only after a Start that finds versions, so Update cannot run before Start has
        /// filled this field.
        /// </summary>
        private UpdateSettings _updateSettings = null;

        /// <summary>
        /// Disposed together with the form in Dispose when it has been assigned.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disables the button while it runs so a second click cannot start an overlapping run.
        /// Database migration exceptions are logged with ToString, so their details and stack trace
        /// appear. Configuration migration exceptions are logged with their message only. The
        /// finally block restores the cursor and the button even when an error occurs.
        /// </summary>
        private void startButton_Click(object sender, EventArgs e)
        {
            startButton.Enabled = false;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                logRichTextBox.Text = "";
                // If PerformStart throws, this assignment is skipped and any earlier
                // UpdateSettings stays in the field.
                _updateSettings = PerformStart(_migrationSettings);

                // Start and end are both set to the default version, so PerformUpdate logs the
                // single-version message and asks the manager for that one version only.
                if (_migrationSettings.HasDefaultUpgradeVersion)
                {
                    _updateSettings.StartVersion = _migrationSettings.DefaultUpgradeVersion;
                    _updateSettings.EndVersion = _migrationSettings.DefaultUpgradeVersion;

                    PerformUpdate(_migrationSettings, _updateSettings);
                }
            }
            catch (DatabaseConfigurationMigrationException dbEx)
            {
                AppendLog(dbEx.ToString(), Color.Red);
            }
            catch (ConfigurationMigrationException cmEx)
            {
                AppendLog(cmEx.Message, Color.Red);
            }
            catch (Exception ex)
            {
                AppendLog(ex.ToString(), Color.Red);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                startButton.Enabled = true;
            }
        }

        /// <summary>
        /// The combo boxes use DropDownList style, so their Text is always one of the listed
        /// version keys. The settings gathered by the last Start are reused, so a folder typed in
        /// after Start takes effect only after Start is clicked again.
        /// </summary>
        private void updateButton_Click(object sender, EventArgs e)
        {
            updateButton.Enabled = false;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                logRichTextBox.Text = "";

                _updateSettings.StartVersion = startVersionComboBox.Text;
                _updateSettings.EndVersion = endVersionComboBox.Text;

                PerformUpdate(_migrationSettings, _updateSettings);
            }
            catch (DatabaseConfigurationMigrationException dbEx)
            {
                AppendLog(dbEx.ToString(), Color.Red);
            }
            catch (ConfigurationMigrationException cmEx)
            {
                AppendLog(cmEx.Message, Color.Red);
            }
            catch (Exception ex)
            {
                AppendLog(ex.ToString(), Color.Red);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                updateButton.Enabled = true;
            }
        }

        /// <summary>
        /// Loads the settings before touching any label, because both the title and the step
        /// captions depend on HasDefaultUpgradeVersion. Any exception shows a message box and
        /// exits, since no other handler can work without _migrationSettings.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                AppendLog(Utility.EncloseForLogTitle(Properties.Resources.LoadingMigrationSettings), Color.Black);

                string currentDirectory = System.AppDomain.CurrentDomain.BaseDirectory;

                // AppendLog is passed as a callback so the manager writes its progress into the
                // same log box.
                XmlDocument xmlDoc = _manager.GetMigrationSettingsXml("MigrationSettings.xml",
                    currentDirectory, AppendLog);

                _migrationSettings = _manager.CreateMigrationSettings(xmlDoc);

                AppendLog(Utility.EncloseForLogTitle(Properties.Resources.AnalysingMigrationSettings), Color.Black);

                AppendLog(string.Format(Properties.Resources.PerformStandardMigration,
                _migrationSettings.PerformStandardMigration.ToString()), Color.Black);

                AppendLog(string.Format(Properties.Resources.PerformDataMigration,
                    _migrationSettings.PerformDataMigration.ToString()), Color.Black);

                AppendLog(string.Format(Properties.Resources.SaveDataMigration,
                    _migrationSettings.SaveDataMigrationScript.ToString()), Color.Black);

                AppendLog(string.Format(Properties.Resources.DeleteOriginalSettings,
                    _migrationSettings.DeleteOriginalSettings.ToString()), Color.Black);

                if (_migrationSettings.HasDefaultUpgradeVersion)
                {
                    AppendLog(string.Format(Properties.Resources.DefaultUpgradeVersion,
                        _migrationSettings.DefaultUpgradeVersion), Color.Black);
                }

                // The folder dialog opens at the tool's own directory by default.
                folderBrowserDialog.SelectedPath = currentDirectory;
                folderBrowserDialog.Description = Properties.Resources.SelectMigrationFolder;

                StringBuilder instructionSb = new StringBuilder();
                instructionSb.Append(Properties.Resources.Instruction_Purpose);
                instructionSb.Append(" ");
                instructionSb.Append(Properties.Resources.Instruction_SelectMigrationFolder);

                StringBuilder step1Sb = new StringBuilder();

                // With a default version, the title names that version and the versions step is
                // hidden. Because only one step then remains, the folder group box gets no "Step
                // 1:" prefix. Without a default version, the instruction also asks the user to
                // select versions.
                if (_migrationSettings.HasDefaultUpgradeVersion)
                {
                    this.Text = string.Format(Properties.Resources.Title_For_Version,
                        _migrationSettings.DefaultUpgradeVersion);
                    versionGroupBox.Visible = false;
                }
                else
                {
                    this.Text = Properties.Resources.Title;
                    instructionSb.Append(" ");
                    instructionSb.Append(Properties.Resources.Instruction_SelectVersion);
                    step1Sb.Append(Properties.Resources.Step1);
                    step1Sb.Append(":");
                    step1Sb.Append(" ");
                    versionGroupBox.Visible = true;
                }

                instructionLabel.Text = instructionSb.ToString();
                step1Sb.Append(Properties.Resources.EnterMigrationFolderLocation);
                migrationFolderGroupBox.Text = step1Sb.ToString();
                directoryLabel.Text = Properties.Resources.SelleTraMigrationFolder + ":";
                browseButton.Text = Properties.Resources.Browse;
                startButton.Text = Properties.Resources.Start;

                // The step 2 caption is built even when the version box is hidden, so the box
                // reads correctly if it is shown later.
                StringBuilder step2Sb = new StringBuilder();
                step2Sb.Append(Properties.Resources.Step2);
                step2Sb.Append(":");
                step2Sb.Append(" ");
                step2Sb.Append(Properties.Resources.SelectVersions);
                versionGroupBox.Text = step2Sb.ToString();
                currentVersionLabel.Text = Properties.Resources.StartVersion + ":";
                targetVersionLabel.Text = Properties.Resources.EndVersion + ":";
                updateButton.Text = Properties.Resources.Update;
                logLabel.Text = Properties.Resources.Log + ":";
            }
            catch (DatabaseConfigurationMigrationException dbEx)
            {
                ShowErrorMessage(dbEx.ToString());
                // Exits from inside Load, so the form is never used with missing settings.
                Application.Exit();
            }
            catch (ConfigurationMigrationException cmEx)
            {
                ShowErrorMessage(cmEx.Message);
                Application.Exit();
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex.ToString());
                Application.Exit();
            }
        }

        /// <summary>
        /// The order matters: configuration files are read first, because the database type and the
        /// connection string both come from them. Versions are collected only when no default
        /// upgrade version is configured. Returns the filled settings, or throws
        /// ConfigurationMigrationException when no version can be offered.
        /// </summary>
        private UpdateSettings PerformStart(MigrationSettings migrationSettings)
        {
            UpdateSettings updateSettings = new UpdateSettings();

            updateSettings.DirectoryLocation = directoryTextBox.Text;

            AppendLog(Utility.EncloseForLogTitle(Properties.Resources.GettingConfigFiles), Color.Black);
            updateSettings.ConfigurationFiles =
                _manager.GetConfigurationFiles(updateSettings.DirectoryLocation,
                                               migrationSettings.Xml,
                                               AppendLog);

            AppendLog(Utility.EncloseForLogTitle(Properties.Resources.GettingDatabaseType), Color.Black);
            updateSettings.DatabaseType = _manager.GetDatabaseType(updateSettings.ConfigurationFiles, migrationSettings.Xml);

            AppendLog(string.Format(Properties.Resources.DatabaseType, updateSettings.DatabaseType), Color.Black);

            updateSettings.DatabaseManager = _manager.GetDatabaseManager(updateSettings.DatabaseType);

            updateSettings.DatabaseManager.ConnectionString =
                _manager.GetConnectionString(updateSettings.ConfigurationFiles, migrationSettings.Xml);

            if (!migrationSettings.HasDefaultUpgradeVersion)
            {
                // Get SelleTra Server version from Database
                AppendLog(Utility.EncloseForLogTitle(Properties.Resources.GettingVersionInfo), Color.Black);

                string selleTraServerVersion = null;

                if (updateSettings.DatabaseManager != null)
                {
                    selleTraServerVersion = updateSettings.DatabaseManager.GetSelleTraServerVersion();
                }

                // The result may be null or empty, for example when no server version is returned;
                // that case is logged below and no start version is preselected.
                string currentVersion = _manager.FormatVersion(selleTraServerVersion);

                object versionList = null;
                bool versionsDetected = false;

                // Standard migration takes priority: its versions come from the script files found
                // in the folder for this database type. The data migration versions from the
                // settings XML are used only when standard migration is off.
                if (migrationSettings.PerformStandardMigration)
                {
                    SortedDictionary<String, String> standardMigrationFileInfoDict =
                        _manager.GetStandardMigrationFileInfo(updateSettings.DirectoryLocation,
                        updateSettings.DatabaseType);
                    versionsDetected = standardMigrationFileInfoDict.Count > 0;
                    versionList = standardMigrationFileInfoDict.Keys;
                }
                else if (migrationSettings.PerformDataMigration)
                {
                    SortedDictionary<String, List<Path>> dataMigrationVersionInfoDict =
                        _manager.GetPathForDataMigrationVersions(migrationSettings.Xml);
                    versionsDetected = dataMigrationVersionInfoDict.Count > 0;
                    versionList = dataMigrationVersionInfoDict.Keys;
                }

                // The version box is enabled only when versions were found; otherwise an exception
                // below leaves it disabled.
                versionGroupBox.Enabled = versionsDetected;

                if (versionsDetected)
                {
                    // Each combo box gets its own BindingSource; two controls bound to one
                    // BindingSource share a current position, so choosing an end version would
                    // also move the start version.
                    startVersionComboBox.DataSource = new BindingSource(versionList, null);
                    startVersionComboBox.DisplayMember = "Key";

                    endVersionComboBox.DataSource = new BindingSource(versionList, null);
                    endVersionComboBox.DisplayMember = "Key";

                    // Default to the latest version detected
                    endVersionComboBox.SelectedIndex = endVersionComboBox.Items.Count - 1;

                    // Pre-select the start version for the update
                    if (!string.IsNullOrEmpty(currentVersion))
                    {
                        AppendLog(string.Format(Properties.Resources.CurrentVersionDetected, currentVersion), Color.Black);

                        // Versions are compared as text, so keys must be formatted so that text
                        // order matches version order. Example: with current "2.3" and keys "2.1",
                        // "2.2", "2.4", the last key "2.4" is greater, so the loop selects "2.4",
                        // the first version after the installed one. With current "2.5", the last
                        // key is preselected instead.
                        string endVersionComboBoxLastVersion = endVersionComboBox.Items[endVersionComboBox.Items.Count - 1].ToString();

                        if (string.Compare(currentVersion, endVersionComboBoxLastVersion) >= 0)
                        {
                            startVersionComboBox.SelectedIndex = startVersionComboBox.Items.Count - 1;
                        }
                        else
                        {
                            // The branch is reached only when currentVersion is below the last
                            // key, so this loop always finds an item greater than it.
                            foreach (object item in startVersionComboBox.Items)
                            {
                                if (string.Compare(item.ToString(), currentVersion) > 0)
                                {
                                    startVersionComboBox.SelectedItem = item;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        AppendLog(Properties.Resources.CurrentVersionNotDetected, Color.Black);
                    }
                }
                else
                {
                    // Two messages tell apart the case where both migration options are off from
                    // the case where options are on but no versions were found.
                    if (!migrationSettings.PerformStandardMigration && !migrationSettings.PerformDataMigration)
                    {
                        throw new ConfigurationMigrationException(
                            Properties.Resources.AllMigrationOptionsOff);
                    }
                    else
                    {
                        throw new ConfigurationMigrationException(
                            Properties.Resources.NoVersionsDetected);
                    }
                }
            }
            else
            {
                // With a default version the versions step is not used, so its controls stay
                // disabled.
                versionGroupBox.Enabled = false;
            }

            return updateSettings;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            DialogResult result = folderBrowserDialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                directoryTextBox.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void ShowErrorMessage(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Public so it can be passed to the manager as a log callback. The caret is moved to the
        /// end with zero length so that SelectionColor applies only to the appended text. The
        /// colour is then reset to the default. The forced repaint at the end makes each line
        /// appear at once, because the migration runs on the UI thread and would otherwise show the
        /// log only when the run finishes.
        /// </summary>
        public void AppendLog(string log, Color color)
        {
            logRichTextBox.SelectionStart = logRichTextBox.TextLength;
            logRichTextBox.SelectionLength = 0;
            logRichTextBox.SelectionColor = color;

            logRichTextBox.AppendText(log + Environment.NewLine);

            logRichTextBox.SelectionColor = logRichTextBox.ForeColor;

            logRichTextBox.SelectionStart = logRichTextBox.Text.Length;
            logRichTextBox.ScrollToCaret();

            logRichTextBox.Invalidate();
            logRichTextBox.Update();
            logRichTextBox.Refresh();
        }

        /// <summary>
        /// Collects script keys and paths from standard migration and data migration into one
        /// sorted dictionary, runs the scripts in ascending key order, and deletes the original
        /// settings only if every script succeeded.
        /// </summary>
        private void PerformUpdate(MigrationSettings migrationSettings, UpdateSettings updateSettings)
        {
            AppendLog(Utility.EncloseForLogTitle(Properties.Resources.UpdateStarted), Color.Black);

            // Equal versions, as in the default-version path, are logged as a single target
            // version.
            if (string.Compare(updateSettings.StartVersion, updateSettings.EndVersion) == 0)
            {
                AppendLog(string.Format(Properties.Resources.UpdatingTo,
                   updateSettings.EndVersion), Color.Black);
            }
            else
            {
                AppendLog(string.Format(Properties.Resources.UpdatingFromTo,
                    updateSettings.StartVersion, updateSettings.EndVersion), Color.Black);
            }

            // Starts empty and is replaced by the standard scripts when that option is on. Data
            // migration scripts are then added into it. A key that exists in both sources makes
            // Add throw, and that exception reaches the caller's general catch.
            SortedDictionary<string, string> scriptKeyAndPath = new SortedDictionary<string, string>();

            if (migrationSettings.PerformStandardMigration)
            {
                AppendLog(Properties.Resources.GettingStandardMigrationScripts, Color.Black);

                scriptKeyAndPath =
                    _manager.GetStandardMigrationScripts(updateSettings.StartVersion,
                    updateSettings.EndVersion,
                    migrationSettings.Xml,
                    updateSettings.DatabaseType,
                    updateSettings.DirectoryLocation);
            }

            if (migrationSettings.PerformDataMigration)
            {
                AppendLog(Properties.Resources.GettingDataMigrationScripts, Color.Black);

                SortedDictionary<string, string> scriptKeyAndDataPath =
                    _manager.GetDataMigrationScripts(updateSettings.StartVersion,
                    updateSettings.EndVersion,
                    migrationSettings.Xml,
                    updateSettings.ConfigurationFiles,
                    migrationSettings.SaveDataMigrationScript,
                    updateSettings.DirectoryLocation,
                    AppendLog);

                foreach (KeyValuePair<string, string> keyAndPath in scriptKeyAndDataPath)
                {
                    scriptKeyAndPath.Add(keyAndPath.Key, keyAndPath.Value);
                }
            }

            // Throws when neither source yielded any script, so an empty run is reported as an
            // error rather than as a completed update.
            if (scriptKeyAndPath.Count() <= 0)
            {
                throw new ConfigurationMigrationException(
                       Properties.Resources.NoScriptToRun);
            }

            string script = "";
            bool scriptFailed = false;

            // Run the migration scripts
            foreach (KeyValuePair<string, string> keyAndPath in scriptKeyAndPath)
            {
                // Database and configuration errors are logged and the loop goes on to the next
                // script, but the original settings are then kept. Any other exception is
                // rethrown, which stops the remaining scripts and skips deleting the original
                // settings.
                try
                {
                    // The key is stored before the run so the database catch can tag its exception
                    // with the script that failed.
                    script = keyAndPath.Key;

                    AppendLog(string.Format(Properties.Resources.RunningScriptStart, keyAndPath.Key),
                        Color.Black);

                    updateSettings.DatabaseManager.RunScript(keyAndPath.Value);

                    AppendLog(string.Format(Properties.Resources.RunningScriptCompleted, keyAndPath.Key),
                        Color.Green);
                }
                catch (DatabaseConfigurationMigrationException dbEx)
                {
                    // Tags the exception with the failing script before logging it, so ToString
                    // can include which script failed.
                    dbEx.ScriptVersionAndType = script;
                    scriptFailed = true;

                    AppendLog(string.Format(Properties.Resources.RunningScriptError, keyAndPath.Key),
                         Color.Red);

                    AppendLog(dbEx.ToString(), Color.Red);
                }
                catch (ConfigurationMigrationException cmEx)
                {
                    scriptFailed = true;
                    AppendLog(string.Format(Properties.Resources.RunningScriptError, keyAndPath.Key),
                        Color.Red);

                    AppendLog(cmEx.Message, Color.Red);
                }
                catch (Exception ex)
                {
                    AppendLog(string.Format(Properties.Resources.RunningScriptError, keyAndPath.Key),
                        Color.Red);

                    AppendLog(ex.ToString(), Color.Red);

                    throw;
                }
            }

            // Delete the original settings
            if (migrationSettings.DeleteOriginalSettings && !scriptFailed)
            {
                AppendLog(Properties.Resources.DeletingOriginalSettings, Color.Black);

                try
                {
                    AppendLog(Properties.Resources.DeletingOriginalSettingsStart, Color.Black);

                    _manager.DeleteOriginalSettings(updateSettings.StartVersion, updateSettings.EndVersion,
                       migrationSettings.Xml, updateSettings.ConfigurationFiles, AppendLog);

                    AppendLog(Properties.Resources.DeletingOriginalSettingsCompleted,
                        Color.Green);
                }
                catch (DatabaseConfigurationMigrationException dbEx)
                {
                    AppendLog(Properties.Resources.DeletingOriginalSettingsError,
                         Color.Red);

                    AppendLog(dbEx.ToString(), Color.Red);
                }
                catch (ConfigurationMigrationException cmEx)
                {
                    AppendLog(Properties.Resources.DeletingOriginalSettingsError,
                       Color.Red);

                    AppendLog(cmEx.Message, Color.Red);
                }
                catch (Exception ex)
                {
                    AppendLog(Properties.Resources.DeletingOriginalSettingsError,
                         Color.Red);

                    AppendLog(ex.ToString(), Color.Red);

                    throw;
                }
            }

            // Logged after every run that does not throw, including runs where scripts failed and
            // the original settings were kept.
            AppendLog(Utility.EncloseForLogTitle(Properties.Resources.UpdateCompleted), Color.Black);
        }

        /// <summary>
        /// Frees the component container, when present, before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and their layout. The captions set here are replaced by resource
        /// strings in MainForm_Load. The version group box starts hidden and disabled; Load decides
        /// whether it is visible, and Start decides whether it is enabled. The flow layout panel
        /// stacks the instruction, the folder step, the versions step and the log, so hiding the
        /// versions step moves the log up.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.directoryLabel = new System.Windows.Forms.Label();
            this.directoryTextBox = new System.Windows.Forms.TextBox();
            this.startButton = new System.Windows.Forms.Button();
            this.logLabel = new System.Windows.Forms.Label();
            this.instructionLabel = new System.Windows.Forms.Label();
            this.browseButton = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.currentVersionLabel = new System.Windows.Forms.Label();
            this.targetVersionLabel = new System.Windows.Forms.Label();

            this.migrationFolderGroupBox = new System.Windows.Forms.GroupBox();
            this.versionGroupBox = new System.Windows.Forms.GroupBox();
            this.endVersionComboBox = new System.Windows.Forms.ComboBox();
            this.startVersionComboBox = new System.Windows.Forms.ComboBox();
            this.updateButton = new System.Windows.Forms.Button();

            this.logRichTextBox = new System.Windows.Forms.RichTextBox();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.migrationFolderGroupBox.SuspendLayout();
            this.versionGroupBox.SuspendLayout();
            this.flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            //
            // directoryLabel
            //
            this.directoryLabel.AutoSize = true;
            this.directoryLabel.Location = new System.Drawing.Point(6, 19);
            this.directoryLabel.Name = "directoryLabel";
            this.directoryLabel.Size = new System.Drawing.Size(156, 13);
            this.directoryLabel.TabIndex = 2;
            this.directoryLabel.Text = "SelleTra Migration Folder:";

            //
            // directoryTextBox
            //
            this.directoryTextBox.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)));
            this.directoryTextBox.Location = new System.Drawing.Point(168, 16);
            this.directoryTextBox.Name = "directoryTextBox";
            this.directoryTextBox.Size = new System.Drawing.Size(381, 20);
            this.directoryTextBox.TabIndex = 3;

            //
            // startButton
            //
            this.startButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.startButton.Location = new System.Drawing.Point(555, 43);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(75, 23);
            this.startButton.TabIndex = 5;
            this.startButton.Text = "Start";
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.startButton_Click);

            //
            // logLabel
            //
            this.logLabel.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                | System.Windows.Forms.AnchorStyles.Right)));
            this.logLabel.AutoSize = true;
            this.logLabel.Location = new System.Drawing.Point(3, 182);
            this.logLabel.Name = "logLabel";
            this.logLabel.Size = new System.Drawing.Size(28, 13);
            this.logLabel.TabIndex = 12;
            this.logLabel.Text = "Log:";

            //
            // instructionLabel
            //
            this.instructionLabel.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)));
            this.instructionLabel.Location = new System.Drawing.Point(3, 0);
            this.instructionLabel.Name = "instructionLabel";
            this.instructionLabel.Size = new System.Drawing.Size(631, 42);
            this.instructionLabel.TabIndex = 0;
            this.instructionLabel.Text = resources.GetString("instructionLabel.Text");

            //
            // browseButton
            //
            this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseButton.Location = new System.Drawing.Point(555, 14);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(75, 23);
            this.browseButton.TabIndex = 4;
            this.browseButton.Text = "Browse";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);

            //
            // folderBrowserDialog
            //
            this.folderBrowserDialog.Description = "Select SelleTra Migration Folder";

            //
            // currentVersionLabel
            //
            this.currentVersionLabel.AutoSize = true;
            this.currentVersionLabel.Location = new System.Drawing.Point(6, 22);
            this.currentVersionLabel.Name = "currentVersionLabel";
            this.currentVersionLabel.Size = new System.Drawing.Size(70, 13);
            this.currentVersionLabel.TabIndex = 7;
            this.currentVersionLabel.Text = "Start Version:";

            //
            // targetVersionLabel
            //
            this.targetVersionLabel.AutoSize = true;
            this.targetVersionLabel.Location = new System.Drawing.Point(142, 22);
            this.targetVersionLabel.Name = "targetVersionLabel";
            this.targetVersionLabel.Size = new System.Drawing.Size(67, 13);
            this.targetVersionLabel.TabIndex = 9;
            this.targetVersionLabel.Text = "End Version:";

            //
            // migrationFolderGroupBox
            //
            this.migrationFolderGroupBox.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)));
            this.migrationFolderGroupBox.Controls.Add(this.directoryLabel);
            this.migrationFolderGroupBox.Controls.Add(this.directoryTextBox);
            this.migrationFolderGroupBox.Controls.Add(this.browseButton);
            this.migrationFolderGroupBox.Controls.Add(this.startButton);
            this.migrationFolderGroupBox.Location = new System.Drawing.Point(3, 45);
            this.migrationFolderGroupBox.Name = "migrationFolderGroupBox";
            this.migrationFolderGroupBox.Size = new System.Drawing.Size(633, 76);
            this.migrationFolderGroupBox.TabIndex = 1;
            this.migrationFolderGroupBox.TabStop = false;
            this.migrationFolderGroupBox.Text = "Step 1: Enter Migration Folder Location";

            //
            // versionGroupBox
            //
            this.versionGroupBox.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)));
            this.versionGroupBox.Controls.Add(this.endVersionComboBox);
            this.versionGroupBox.Controls.Add(this.startVersionComboBox);
            this.versionGroupBox.Controls.Add(this.updateButton);
            this.versionGroupBox.Controls.Add(this.currentVersionLabel);
            this.versionGroupBox.Controls.Add(this.targetVersionLabel);
            this.versionGroupBox.Enabled = false;
            this.versionGroupBox.Location = new System.Drawing.Point(3, 127);
            this.versionGroupBox.Name = "versionGroupBox";
            this.versionGroupBox.Size = new System.Drawing.Size(633, 52);
            this.versionGroupBox.TabIndex = 6;
            this.versionGroupBox.TabStop = false;
            this.versionGroupBox.Text = "Step 2: Select Versions";
            this.versionGroupBox.Visible = false;

            //
            // endVersionComboBox
            //
            this.endVersionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.endVersionComboBox.FormattingEnabled = true;
            this.endVersionComboBox.ItemHeight = 13;
            this.endVersionComboBox.Location = new System.Drawing.Point(215, 19);
            this.endVersionComboBox.Name = "endVersionComboBox";
            this.endVersionComboBox.Size = new System.Drawing.Size(53, 21);
            this.endVersionComboBox.TabIndex = 10;

            //
            // startVersionComboBox
            //
            this.startVersionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.startVersionComboBox.FormattingEnabled = true;
            this.startVersionComboBox.ItemHeight = 13;
            this.startVersionComboBox.Location = new System.Drawing.Point(82, 19);
            this.startVersionComboBox.Name = "startVersionComboBox";
            this.startVersionComboBox.Size = new System.Drawing.Size(53, 21);
            this.startVersionComboBox.TabIndex = 8;

            //
            // updateButton
            //
            this.updateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.updateButton.Location = new System.Drawing.Point(555, 17);
            this.updateButton.Name = "updateButton";
            this.updateButton.Size = new System.Drawing.Size(75, 23);
            this.updateButton.TabIndex = 11;
            this.updateButton.Text = "Update";
            this.updateButton.UseVisualStyleBackColor = true;
            this.updateButton.Click += new System.EventHandler(this.updateButton_Click);

            //
            // logRichTextBox
            //
            this.logRichTextBox.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)));
            this.logRichTextBox.Location = new System.Drawing.Point(3, 198);
            this.logRichTextBox.Name = "logRichTextBox";
            this.logRichTextBox.ReadOnly = true;
            this.logRichTextBox.Size = new System.Drawing.Size(631, 186);
            this.logRichTextBox.TabIndex = 13;
            this.logRichTextBox.TabStop = false;
            this.logRichTextBox.Text = "";

            //
            // flowLayoutPanel
            //
            this.flowLayoutPanel.Anchor =
                ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                            | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel.Controls.Add(this.instructionLabel);
            this.flowLayoutPanel.Controls.Add(this.migrationFolderGroupBox);
            this.flowLayoutPanel.Controls.Add(this.versionGroupBox);
            this.flowLayoutPanel.Controls.Add(this.logLabel);
            this.flowLayoutPanel.Controls.Add(this.logRichTextBox);
            this.flowLayoutPanel.Location = new System.Drawing.Point(3, 6);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(649, 384);
            this.flowLayoutPanel.TabIndex = 14;

            //
            // MainForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(655, 402);
            this.Controls.Add(this.flowLayoutPanel);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new System.Drawing.Size(480, 440);
            this.Name = "MainForm";
            this.RightToLeftLayout = true;
            this.Text = "SelleTra Update and Configuration Migration Tool";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.migrationFolderGroupBox.ResumeLayout(false);
            this.migrationFolderGroupBox.PerformLayout();
            this.versionGroupBox.ResumeLayout(false);
            this.versionGroupBox.PerformLayout();
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
