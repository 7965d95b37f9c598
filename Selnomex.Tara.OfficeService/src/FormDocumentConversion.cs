/*
 * Builds a view model from the common test configuration, binds the dialog's controls to it
 * through one BindingSource, and passes combo-box and file-dialog choices into it. Convert
 * validates the model, marks it busy, runs its conversion on a pool thread and then returns to the
 * UI thread to mark it idle and show the outcome. After each change made in code the binding
 * source is reset so the bound controls re-read the model.
 */
using log4net;
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

using Selnomex.Tara.OfficeService.ViewModel;
using Selnomex.Tara.OfficeServiceCore.Configuration;

namespace Selnomex.Tara.OfficeService
{
    /// <summary>
    /// Test dialog: converts the picked files with a configured conversion type, either directly in
    /// this process or through the running service over net.tcp, and writes the results to the
    /// output directory.
    /// </summary>
    public class FormDocumentConversion : Form
    {
        #region Properties / Fields

        /// <summary>
        /// Created once in IntializeView; every binding and event handler reads or writes this
        /// instance.
        /// </summary>
        public DocumentConversionViewModel ViewModel { get; private set; }

        /// <summary>
        /// The Log Instance
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        public FormDocumentConversion()
        {
            // Must run before IntializeView, which binds and fills the controls this creates; in
            // the other order the control fields are still null.
            InitializeComponent();

            this.IntializeView();
        }

        #region View / Controller Interactions

        /// <summary>
        /// Starts on the configured test folders and on the service path, the one the view model
        /// takes until a choice is made.
        /// </summary>
        private void IntializeView()
        {
            CommonConfig config = OfficeServiceConfigurations.CommonConfig;
            // CreateDirectory does nothing when the folder already exists, so the dialogs always
            // open on an existing folder.
            Directory.CreateDirectory(config.TestInputDirectory);
            Directory.CreateDirectory(config.TestOutputDirectory);

            this.ViewModel = new DocumentConversionViewModel();
            this.ViewModel.UseWcfConversion = true;
            this.ViewModel.OutputDirectory = config.TestOutputDirectory;
            this.dialogInputFiles.InitialDirectory = config.TestInputDirectory;

            // Set before the bindings below, so each binding resolves its member name against the
            // view model.
            this.sourceViewModel.DataSource = this.ViewModel;

            #region Data Bindings
            // PropertyNameOf yields "Text" and "OutputDirectory" here; OnPropertyChanged pushes
            // every keystroke into the model rather than waiting for validation.
            this.txtOutputDirectory.DataBindings.Add(Expressions.PropertyNameOf(() => this.txtOutputDirectory.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.OutputDirectory), false, DataSourceUpdateMode.OnPropertyChanged);
            this.cmbConversionOptions.DataBindings.Add(Expressions.PropertyNameOf(() => this.cmbConversionOptions.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.ConversionOptions), false, DataSourceUpdateMode.OnPropertyChanged);
            this.rbDirect.DataBindings.Add(Expressions.PropertyNameOf(() => this.rbDirect.Checked), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.UseDirectConversion), false, DataSourceUpdateMode.OnPropertyChanged);
            this.rbWcf.DataBindings.Add(Expressions.PropertyNameOf(() => this.rbWcf.Checked), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.UseWcfConversion), false, DataSourceUpdateMode.OnPropertyChanged);
            this.lbStatus.DataBindings.Add(Expressions.PropertyNameOf(() => this.lbStatus.Text), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.Status), false, DataSourceUpdateMode.OnPropertyChanged);
            // Enabled follows IsIdle, so Convert stays greyed while a conversion runs.
            this.btnConvert.DataBindings.Add(Expressions.PropertyNameOf(() => this.btnConvert.Enabled), this.sourceViewModel, Expressions.PropertyNameOf(() => this.ViewModel.IsIdle), false, DataSourceUpdateMode.OnPropertyChanged);
            #endregion

            // The type and option lists are refilled by the view model when the adapter changes.
            this.cmbConversionType.DataSource = this.ViewModel.ConversionTypeList;
            this.cmbConversionOptions.DataSource = this.ViewModel.ConversionOptionList;
            // The adapter list is bound last: filling it selects an item and raises
            // cmbAdapter_SelectedIndexChanged, and the type and option lists must already be bound
            // when that happens.
            this.cmbAdapter.DataSource = this.ViewModel.AdapterList;
        }

        private void cmbAdapter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when the list is empty, and then the current adapter is kept.
            if (this.cmbAdapter.SelectedItem != null)
            {
                this.ViewModel.Adapter = (string)this.cmbAdapter.SelectedItem;
            }
        }

        private void cmbConversionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unlike the adapter handler this passes null on to the model when the type list is
            // emptied.
            this.ViewModel.ConversionType = (string)this.cmbConversionType.SelectedItem;
        }

        private void btnInputFiles_Click(object sender, EventArgs e)
        {
            if (this.dialogInputFiles.ShowDialog(this) == DialogResult.OK)
            {
                // Multiselect is on, so FileNames holds every picked path; the text box shows the
                // model's merged form of them.
                this.ViewModel.InputFilePaths = this.dialogInputFiles.FileNames;
                this.txtInputFiles.Text = this.ViewModel.InputFilePathsMerged;
            }
        }

        private void btnOutputDirectory_Click(object sender, EventArgs e)
        {
            // The folder dialog opens on the current output directory.
            this.dialogOutputDirectory.SelectedPath = this.ViewModel.OutputDirectory;
            if (this.dialogOutputDirectory.ShowDialog(this) == DialogResult.OK)
            {
                this.ViewModel.OutputDirectory = this.dialogOutputDirectory.SelectedPath;
                // The output directory was set in code, not typed, so the text box is refreshed
                // here.
                this.sourceViewModel.ResetBindings(false);
            }
        }

        /// <summary>
        /// Shows every validation message at once; otherwise converts on a worker thread, so the
        /// dialog keeps painting, and reports the result when it is done.
        /// </summary>
        private void btnConvert_Click(object sender, EventArgs e)
        {
            ActionResult validation = this.ViewModel.Validate();
            if (!validation.Success)
            {
                MessageBox.Show(validation.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Disables Convert through the IsIdle binding before the work starts.
            this.ViewModel.IsIdle = false;
            // Mono's bindings do not follow PropertyChanged, so the fields are re-read after each
            // change made here.
            this.sourceViewModel.ResetBindings(false);
            // The continuation runs on the UI thread because of FromCurrentSynchronizationContext,
            // which the bindings and message boxes need; it runs whether the task succeeded or
            // not.
            Task.Run(() => this.ViewModel.PerformConversion()).ContinueWith(task =>
            {
                this.ViewModel.IsIdle = true;
                this.sourceViewModel.ResetBindings(false);
                ActionResult result = task.Result;
                // Logged before the message box, so the outcome is recorded even while the dialog
                // waits for the user.
                log.Info("Test conversion " + this.ViewModel.ConversionType + " success=" + result.Success);
                if (result.Success)
                {
                    // On success Message carries the list of output files; on failure it carries
                    // the error text shown below.
                    MessageBox.Show("Conversion completed. Output files:" + Environment.NewLine + result.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(result.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        #endregion

        #region Framework Autogenerated
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides placing the controls, AcceptButton makes Enter press Convert, and CancelButton
        /// with btnClose's Cancel result makes Escape close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.sourceViewModel = new System.Windows.Forms.BindingSource(this.components);
            this.lbInputFiles = new System.Windows.Forms.Label();
            this.txtInputFiles = new System.Windows.Forms.TextBox();
            this.btnInputFiles = new System.Windows.Forms.Button();
            this.lbAdapter = new System.Windows.Forms.Label();
            this.cmbAdapter = new System.Windows.Forms.ComboBox();
            this.lbConversionType = new System.Windows.Forms.Label();
            this.cmbConversionType = new System.Windows.Forms.ComboBox();
            this.lbConversionOptions = new System.Windows.Forms.Label();
            this.cmbConversionOptions = new System.Windows.Forms.ComboBox();
            this.lbOutputDirectory = new System.Windows.Forms.Label();
            this.txtOutputDirectory = new System.Windows.Forms.TextBox();
            this.btnOutputDirectory = new System.Windows.Forms.Button();
            this.lbConversion = new System.Windows.Forms.Label();
            this.rbDirect = new System.Windows.Forms.RadioButton();
            this.rbWcf = new System.Windows.Forms.RadioButton();
            this.lbStatus = new System.Windows.Forms.Label();
            this.btnConvert = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.dialogInputFiles = new System.Windows.Forms.OpenFileDialog();
            this.dialogOutputDirectory = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.sourceViewModel)).BeginInit();
            this.SuspendLayout();
            // 
            // lbInputFiles
            // 
            this.lbInputFiles.AutoSize = true;
            this.lbInputFiles.Location = new System.Drawing.Point(12, 15);
            this.lbInputFiles.Name = "lbInputFiles";
            this.lbInputFiles.Text = "Input Files";
            // 
            // txtInputFiles
            // 
            this.txtInputFiles.BackColor = System.Drawing.Color.White;
            this.txtInputFiles.Location = new System.Drawing.Point(130, 12);
            this.txtInputFiles.Multiline = true;
            this.txtInputFiles.Name = "txtInputFiles";
            this.txtInputFiles.ReadOnly = true;
            this.txtInputFiles.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInputFiles.Size = new System.Drawing.Size(364, 60);
            this.txtInputFiles.TabIndex = 0;
            // 
            // btnInputFiles
            // 
            this.btnInputFiles.Location = new System.Drawing.Point(500, 11);
            this.btnInputFiles.Name = "btnInputFiles";
            this.btnInputFiles.Size = new System.Drawing.Size(40, 23);
            this.btnInputFiles.TabIndex = 1;
            this.btnInputFiles.Text = "...";
            this.btnInputFiles.Click += new System.EventHandler(this.btnInputFiles_Click);
            // 
            // lbAdapter
            // 
            this.lbAdapter.AutoSize = true;
            this.lbAdapter.Location = new System.Drawing.Point(12, 88);
            this.lbAdapter.Name = "lbAdapter";
            this.lbAdapter.Text = "Adapter";
            // 
            // cmbAdapter
            // 
            this.cmbAdapter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAdapter.Location = new System.Drawing.Point(130, 85);
            this.cmbAdapter.Name = "cmbAdapter";
            this.cmbAdapter.Size = new System.Drawing.Size(410, 21);
            this.cmbAdapter.TabIndex = 2;
            this.cmbAdapter.SelectedIndexChanged += new System.EventHandler(this.cmbAdapter_SelectedIndexChanged);
            // 
            // lbConversionType
            // 
            this.lbConversionType.AutoSize = true;
            this.lbConversionType.Location = new System.Drawing.Point(12, 118);
            this.lbConversionType.Name = "lbConversionType";
            this.lbConversionType.Text = "Conversion Type";
            // 
            // cmbConversionType
            // 
            this.cmbConversionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConversionType.Location = new System.Drawing.Point(130, 115);
            this.cmbConversionType.Name = "cmbConversionType";
            this.cmbConversionType.Size = new System.Drawing.Size(410, 21);
            this.cmbConversionType.TabIndex = 3;
            this.cmbConversionType.SelectedIndexChanged += new System.EventHandler(this.cmbConversionType_SelectedIndexChanged);
            // 
            // lbConversionOptions
            // 
            this.lbConversionOptions.AutoSize = true;
            this.lbConversionOptions.Location = new System.Drawing.Point(12, 148);
            this.lbConversionOptions.Name = "lbConversionOptions";
            this.lbConversionOptions.Text = "Conversion Options";
            // 
            // cmbConversionOptions
            // 
            this.cmbConversionOptions.Location = new System.Drawing.Point(130, 145);
            this.cmbConversionOptions.Name = "cmbConversionOptions";
            this.cmbConversionOptions.Size = new System.Drawing.Size(410, 21);
            this.cmbConversionOptions.TabIndex = 4;
            // 
            // lbOutputDirectory
            // 
            this.lbOutputDirectory.AutoSize = true;
            this.lbOutputDirectory.Location = new System.Drawing.Point(12, 178);
            this.lbOutputDirectory.Name = "lbOutputDirectory";
            this.lbOutputDirectory.Text = "Output Directory";
            // 
            // txtOutputDirectory
            // 
            this.txtOutputDirectory.Location = new System.Drawing.Point(130, 175);
            this.txtOutputDirectory.Name = "txtOutputDirectory";
            this.txtOutputDirectory.Size = new System.Drawing.Size(364, 20);
            this.txtOutputDirectory.TabIndex = 5;
            // 
            // btnOutputDirectory
            // 
            this.btnOutputDirectory.Location = new System.Drawing.Point(500, 174);
            this.btnOutputDirectory.Name = "btnOutputDirectory";
            this.btnOutputDirectory.Size = new System.Drawing.Size(40, 23);
            this.btnOutputDirectory.TabIndex = 6;
            this.btnOutputDirectory.Text = "...";
            this.btnOutputDirectory.Click += new System.EventHandler(this.btnOutputDirectory_Click);
            // 
            // lbConversion
            // 
            this.lbConversion.AutoSize = true;
            this.lbConversion.Location = new System.Drawing.Point(12, 208);
            this.lbConversion.Name = "lbConversion";
            this.lbConversion.Text = "Conversion";
            // 
            // rbDirect
            // 
            this.rbDirect.AutoSize = true;
            this.rbDirect.Location = new System.Drawing.Point(130, 206);
            this.rbDirect.Name = "rbDirect";
            this.rbDirect.TabIndex = 7;
            this.rbDirect.Text = "Direct";
            // 
            // rbWcf
            // 
            this.rbWcf.AutoSize = true;
            this.rbWcf.Location = new System.Drawing.Point(230, 206);
            this.rbWcf.Name = "rbWcf";
            this.rbWcf.TabIndex = 8;
            this.rbWcf.Text = "WCF (net.tcp)";
            // 
            // lbStatus
            // 
            this.lbStatus.AutoSize = true;
            this.lbStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbStatus.Location = new System.Drawing.Point(12, 250);
            this.lbStatus.Name = "lbStatus";
            // 
            // btnConvert
            // 
            this.btnConvert.Location = new System.Drawing.Point(314, 243);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(110, 30);
            this.btnConvert.TabIndex = 9;
            this.btnConvert.Text = "Convert";
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(430, 243);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(110, 30);
            this.btnClose.TabIndex = 10;
            this.btnClose.Text = "Close";
            // 
            // dialogInputFiles
            // 
            this.dialogInputFiles.Multiselect = true;
            this.dialogInputFiles.Title = "Input Files";
            // 
            // FormDocumentConversion
            // 
            this.AcceptButton = this.btnConvert;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(554, 287);
            this.Controls.Add(this.lbInputFiles);
            this.Controls.Add(this.txtInputFiles);
            this.Controls.Add(this.btnInputFiles);
            this.Controls.Add(this.lbAdapter);
            this.Controls.Add(this.cmbAdapter);
            this.Controls.Add(this.lbConversionType);
            this.Controls.Add(this.cmbConversionType);
            this.Controls.Add(this.lbConversionOptions);
            this.Controls.Add(this.cmbConversionOptions);
            this.Controls.Add(this.lbOutputDirectory);
            this.Controls.Add(this.txtOutputDirectory);
            this.Controls.Add(this.btnOutputDirectory);
            this.Controls.Add(this.lbConversion);
            this.Controls.Add(this.rbDirect);
            this.Controls.Add(this.rbWcf);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.btnConvert);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDocumentConversion";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Test Document Conversion";
            ((System.ComponentModel.ISupportInitialize)(this.sourceViewModel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Every control binding goes through this one source, so one ResetBindings call refreshes
        /// all bound controls together.
        /// </summary>
        private System.Windows.Forms.BindingSource sourceViewModel;
        private System.Windows.Forms.Label lbInputFiles;
        private System.Windows.Forms.TextBox txtInputFiles;
        private System.Windows.Forms.Button btnInputFiles;
        private System.Windows.Forms.Label lbAdapter;
        private System.Windows.Forms.ComboBox cmbAdapter;
        private System.Windows.Forms.Label lbConversionType;
        private System.Windows.Forms.ComboBox cmbConversionType;
        private System.Windows.Forms.Label lbConversionOptions;
        private System.Windows.Forms.ComboBox cmbConversionOptions;
        private System.Windows.Forms.Label lbOutputDirectory;
        private System.Windows.Forms.TextBox txtOutputDirectory;
        private System.Windows.Forms.Button btnOutputDirectory;
        private System.Windows.Forms.Label lbConversion;
        private System.Windows.Forms.RadioButton rbDirect;
        private System.Windows.Forms.RadioButton rbWcf;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.Button btnConvert;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.OpenFileDialog dialogInputFiles;
        private System.Windows.Forms.FolderBrowserDialog dialogOutputDirectory;
        #endregion
    }
}
