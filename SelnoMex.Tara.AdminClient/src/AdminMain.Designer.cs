namespace SelnoMex.Tara.AdminClient
{
    partial class AdminMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdminMain));
            this.tvXMLTree = new System.Windows.Forms.TreeView();
            this.grbLog = new System.Windows.Forms.GroupBox();
            this.btnSaveAs = new System.Windows.Forms.Button();
            this.btnEmail = new System.Windows.Forms.Button();
            this.lvFileList = new System.Windows.Forms.ListView();
            this.lblDescription = new System.Windows.Forms.Label();
            this.grbXMLConfig = new System.Windows.Forms.GroupBox();
            this.lblXMLTooltips = new System.Windows.Forms.TextBox();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.chkValue = new System.Windows.Forms.CheckBox();
            this.btnLoadXMLDefault = new System.Windows.Forms.Button();
            this.btn_Save = new System.Windows.Forms.Button();
            this.lbl_Status = new System.Windows.Forms.Label();
            this.txtSelectedNode = new System.Windows.Forms.TextBox();
            this.txtSelectedNodeTag = new System.Windows.Forms.TextBox();
            this.txtObjectID = new System.Windows.Forms.TextBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.taraWebToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.taraServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.precompileWebAppToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.launchWebAppToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.systemUtilsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadDocumentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.selleTraToADConverterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.passwordEncoderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllReviewsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importUsersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grbJob = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.btnRunImmediately = new System.Windows.Forms.Button();
            this.dtStartDate = new System.Windows.Forms.DateTimePicker();
            this.lblType = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblExeDuration = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.dtEndDate = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.btnSaveQPeriodic = new System.Windows.Forms.Button();
            this.txtRepeatInterval = new System.Windows.Forms.MaskedTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dtNextRunTime = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.lblQueueCaption = new System.Windows.Forms.TextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.grbDocLog = new System.Windows.Forms.GroupBox();
            this.btn_refresh = new System.Windows.Forms.Button();
            this.chkAutoRefresh = new System.Windows.Forms.CheckBox();
            this.txtDocLog = new System.Windows.Forms.TextBox();
            this.grbSummary = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblTaraWebDir = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblInstallDirectory = new System.Windows.Forms.Label();
            this.lblLog4Net = new System.Windows.Forms.Label();
            this.grbLog4Net = new System.Windows.Forms.GroupBox();
            this.cboLog4NetValue = new System.Windows.Forms.ComboBox();
            this.btnLog4NetLoadDefault = new System.Windows.Forms.Button();
            this.btnLog4NetSave = new System.Windows.Forms.Button();
            this.lblLog4NetCaption = new System.Windows.Forms.TextBox();
            this.tmrViewLog = new System.Windows.Forms.Timer(this.components);
            this.grbPRNotInitialisedNote = new System.Windows.Forms.GroupBox();
            this.lblPRNotInitialisedErrorMsg = new System.Windows.Forms.Label();
            this.lblPRNotInitialisedError = new System.Windows.Forms.Label();
            this.btnShowPRInitialiseError = new System.Windows.Forms.Button();
            this.lblPRNotInitialised = new System.Windows.Forms.Label();
            this.grbLog.SuspendLayout();
            this.grbXMLConfig.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.grbJob.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.grbDocLog.SuspendLayout();
            this.grbSummary.SuspendLayout();
            this.grbLog4Net.SuspendLayout();
            this.grbPRNotInitialisedNote.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvXMLTree
            // 
            this.tvXMLTree.BackColor = System.Drawing.Color.Lavender;
            this.tvXMLTree.Location = new System.Drawing.Point(12, 42);
            this.tvXMLTree.Name = "tvXMLTree";
            this.tvXMLTree.Size = new System.Drawing.Size(262, 625);
            this.tvXMLTree.TabIndex = 8;
            this.tvXMLTree.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvXMLTree_AfterExpand);
            this.tvXMLTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvXMLTree_AfterSelect);
            this.tvXMLTree.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tvXMLTree_MouseClick);
            // 
            // grbLog
            // 
            this.grbLog.Controls.Add(this.btnSaveAs);
            this.grbLog.Controls.Add(this.btnEmail);
            this.grbLog.Controls.Add(this.lvFileList);
            this.grbLog.Location = new System.Drawing.Point(302, 286);
            this.grbLog.Name = "grbLog";
            this.grbLog.Size = new System.Drawing.Size(134, 95);
            this.grbLog.TabIndex = 10;
            this.grbLog.TabStop = false;
            this.grbLog.Text = "Log Files";
            this.grbLog.Visible = false;
            this.grbLog.Enter += new System.EventHandler(this.grbLog_Enter);
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Location = new System.Drawing.Point(6, 572);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(75, 24);
            this.btnSaveAs.TabIndex = 13;
            this.btnSaveAs.Text = "Save As";
            this.btnSaveAs.UseVisualStyleBackColor = true;
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
            // 
            // btnEmail
            // 
            this.btnEmail.Location = new System.Drawing.Point(0, 0);
            this.btnEmail.Name = "btnEmail";
            this.btnEmail.Size = new System.Drawing.Size(75, 23);
            this.btnEmail.TabIndex = 14;
            // 
            // lvFileList
            // 
            this.lvFileList.BackColor = System.Drawing.Color.Lavender;
            this.lvFileList.CheckBoxes = true;
            this.lvFileList.Location = new System.Drawing.Point(6, 19);
            this.lvFileList.Name = "lvFileList";
            this.lvFileList.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lvFileList.Size = new System.Drawing.Size(531, 547);
            this.lvFileList.Sorting = System.Windows.Forms.SortOrder.Descending;
            this.lvFileList.TabIndex = 10;
            this.lvFileList.UseCompatibleStateImageBehavior = false;
            this.lvFileList.View = System.Windows.Forms.View.List;
            this.lvFileList.SelectedIndexChanged += new System.EventHandler(this.lvFileList_SelectedIndexChanged);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(15, 23);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(66, 13);
            this.lblDescription.TabIndex = 4;
            this.lblDescription.Text = "Description :";
            // 
            // grbXMLConfig
            // 
            this.grbXMLConfig.Controls.Add(this.lblXMLTooltips);
            this.grbXMLConfig.Controls.Add(this.txtValue);
            this.grbXMLConfig.Controls.Add(this.chkValue);
            this.grbXMLConfig.Controls.Add(this.lblDescription);
            this.grbXMLConfig.Controls.Add(this.btnLoadXMLDefault);
            this.grbXMLConfig.Controls.Add(this.btn_Save);
            this.grbXMLConfig.Location = new System.Drawing.Point(773, 36);
            this.grbXMLConfig.Name = "grbXMLConfig";
            this.grbXMLConfig.Size = new System.Drawing.Size(70, 121);
            this.grbXMLConfig.TabIndex = 12;
            this.grbXMLConfig.TabStop = false;
            this.grbXMLConfig.Text = "Configuration Settings";
            // 
            // lblXMLTooltips
            // 
            this.lblXMLTooltips.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblXMLTooltips.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblXMLTooltips.Location = new System.Drawing.Point(13, 103);
            this.lblXMLTooltips.Multiline = true;
            this.lblXMLTooltips.Name = "lblXMLTooltips";
            this.lblXMLTooltips.ReadOnly = true;
            this.lblXMLTooltips.Size = new System.Drawing.Size(500, 102);
            this.lblXMLTooltips.TabIndex = 30;
            this.lblXMLTooltips.TextChanged += new System.EventHandler(this.textBox2_TextChanged);
            // 
            // txtValue
            // 
            this.txtValue.Location = new System.Drawing.Point(13, 45);
            this.txtValue.Multiline = true;
            this.txtValue.Name = "txtValue";
            this.txtValue.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtValue.Size = new System.Drawing.Size(271, 20);
            this.txtValue.TabIndex = 29;
            this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
            this.txtValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtValue_KeyPress);
            // 
            // chkValue
            // 
            this.chkValue.AutoSize = true;
            this.chkValue.Location = new System.Drawing.Point(13, 48);
            this.chkValue.Name = "chkValue";
            this.chkValue.Size = new System.Drawing.Size(15, 14);
            this.chkValue.TabIndex = 15;
            this.chkValue.UseVisualStyleBackColor = true;
            this.chkValue.Visible = false;
            // 
            // btnLoadXMLDefault
            // 
            this.btnLoadXMLDefault.Location = new System.Drawing.Point(13, 71);
            this.btnLoadXMLDefault.Name = "btnLoadXMLDefault";
            this.btnLoadXMLDefault.Size = new System.Drawing.Size(88, 24);
            this.btnLoadXMLDefault.TabIndex = 12;
            this.btnLoadXMLDefault.Text = "Select Default";
            this.btnLoadXMLDefault.UseVisualStyleBackColor = true;
            this.btnLoadXMLDefault.Click += new System.EventHandler(this.btnLoadXMLDefault_Click);
            // 
            // btn_Save
            // 
            this.btn_Save.Location = new System.Drawing.Point(103, 71);
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Size = new System.Drawing.Size(78, 24);
            this.btn_Save.TabIndex = 3;
            this.btn_Save.Text = "Save";
            this.btn_Save.UseVisualStyleBackColor = true;
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            // 
            // lbl_Status
            // 
            this.lbl_Status.AutoSize = true;
            this.lbl_Status.ForeColor = System.Drawing.Color.Green;
            this.lbl_Status.Location = new System.Drawing.Point(12, 646);
            this.lbl_Status.Name = "lbl_Status";
            this.lbl_Status.Size = new System.Drawing.Size(0, 13);
            this.lbl_Status.TabIndex = 15;
            // 
            // txtSelectedNode
            // 
            this.txtSelectedNode.BackColor = System.Drawing.Color.Lavender;
            this.txtSelectedNode.Location = new System.Drawing.Point(98, 27);
            this.txtSelectedNode.Name = "txtSelectedNode";
            this.txtSelectedNode.Size = new System.Drawing.Size(240, 20);
            this.txtSelectedNode.TabIndex = 16;
            this.txtSelectedNode.Visible = false;
            // 
            // txtSelectedNodeTag
            // 
            this.txtSelectedNodeTag.BackColor = System.Drawing.Color.Lavender;
            this.txtSelectedNodeTag.Location = new System.Drawing.Point(344, 27);
            this.txtSelectedNodeTag.Name = "txtSelectedNodeTag";
            this.txtSelectedNodeTag.Size = new System.Drawing.Size(240, 20);
            this.txtSelectedNodeTag.TabIndex = 17;
            this.txtSelectedNodeTag.Visible = false;
            // 
            // txtObjectID
            // 
            this.txtObjectID.BackColor = System.Drawing.Color.Lavender;
            this.txtObjectID.Location = new System.Drawing.Point(15, 27);
            this.txtObjectID.Name = "txtObjectID";
            this.txtObjectID.Size = new System.Drawing.Size(77, 20);
            this.txtObjectID.TabIndex = 18;
            this.txtObjectID.Visible = false;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.systemUtilsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1016, 24);
            this.menuStrip1.TabIndex = 19;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stopServiceToolStripMenuItem,
            this.startServiceToolStripMenuItem,
            this.restartToolStripMenuItem,
            this.precompileWebAppToolStripMenuItem,
            this.launchWebAppToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(49, 20);
            this.fileToolStripMenuItem.Text = "&Action";
            this.fileToolStripMenuItem.Click += new System.EventHandler(this.fileToolStripMenuItem_Click);
            // 
            // stopServiceToolStripMenuItem
            // 
            this.stopServiceToolStripMenuItem.Name = "stopServiceToolStripMenuItem";
            this.stopServiceToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.stopServiceToolStripMenuItem.Text = "St&op Service";
            this.stopServiceToolStripMenuItem.Click += new System.EventHandler(this.stopServiceToolStripMenuItem_Click);
            // 
            // startServiceToolStripMenuItem
            // 
            this.startServiceToolStripMenuItem.Name = "startServiceToolStripMenuItem";
            this.startServiceToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.startServiceToolStripMenuItem.Text = "&Start Service";
            this.startServiceToolStripMenuItem.Click += new System.EventHandler(this.startServiceToolStripMenuItem_Click);
            // 
            // restartToolStripMenuItem
            // 
            this.restartToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.taraWebToolStripMenuItem,
            this.taraServiceToolStripMenuItem});
            this.restartToolStripMenuItem.Name = "restartToolStripMenuItem";
            this.restartToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.restartToolStripMenuItem.Text = "&Restart";
            // 
            // taraWebToolStripMenuItem
            // 
            this.taraWebToolStripMenuItem.Name = "taraWebToolStripMenuItem";
            this.taraWebToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.taraWebToolStripMenuItem.Text = "TaraWeb";
            this.taraWebToolStripMenuItem.Click += new System.EventHandler(this.taraWebToolStripMenuItem_Click);
            // 
            // taraServiceToolStripMenuItem
            // 
            this.taraServiceToolStripMenuItem.Name = "taraServiceToolStripMenuItem";
            this.taraServiceToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.taraServiceToolStripMenuItem.Text = "TaraService";
            this.taraServiceToolStripMenuItem.Click += new System.EventHandler(this.taraServiceToolStripMenuItem_Click);
            // 
            // precompileWebAppToolStripMenuItem
            // 
            this.precompileWebAppToolStripMenuItem.Name = "precompileWebAppToolStripMenuItem";
            this.precompileWebAppToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.precompileWebAppToolStripMenuItem.Text = "Pre&compile web app";
            this.precompileWebAppToolStripMenuItem.Click += new System.EventHandler(this.precompileWebAppToolStripMenuItem_Click);
            // 
            // launchWebAppToolStripMenuItem
            // 
            this.launchWebAppToolStripMenuItem.Name = "launchWebAppToolStripMenuItem";
            this.launchWebAppToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.launchWebAppToolStripMenuItem.Text = "Launch &web app";
            this.launchWebAppToolStripMenuItem.Click += new System.EventHandler(this.launchWebAppToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(166, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // systemUtilsToolStripMenuItem
            // 
            this.systemUtilsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.downloadDocumentToolStripMenuItem,
            this.toolStripSeparator2,
            this.selleTraToADConverterToolStripMenuItem,
            this.passwordEncoderToolStripMenuItem,
            this.deleteAllReviewsToolStripMenuItem,
            this.importUsersToolStripMenuItem});
            this.systemUtilsToolStripMenuItem.Name = "systemUtilsToolStripMenuItem";
            this.systemUtilsToolStripMenuItem.Size = new System.Drawing.Size(77, 20);
            this.systemUtilsToolStripMenuItem.Text = "System &Utils";
            // 
            // downloadDocumentToolStripMenuItem
            // 
            this.downloadDocumentToolStripMenuItem.Name = "downloadDocumentToolStripMenuItem";
            this.downloadDocumentToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.downloadDocumentToolStripMenuItem.Text = "&Download Document";
            this.downloadDocumentToolStripMenuItem.Click += new System.EventHandler(this.downloadDocumentToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(219, 6);
            // 
            // selleTraToADConverterToolStripMenuItem
            // 
            this.selleTraToADConverterToolStripMenuItem.Name = "selleTraToADConverterToolStripMenuItem";
            this.selleTraToADConverterToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.selleTraToADConverterToolStripMenuItem.Text = "SelleTra to &AD Converter";
            this.selleTraToADConverterToolStripMenuItem.Click += new System.EventHandler(this.selleTraToADConverterToolStripMenuItem_Click);
            // 
            // passwordEncoderToolStripMenuItem
            // 
            this.passwordEncoderToolStripMenuItem.Name = "passwordEncoderToolStripMenuItem";
            this.passwordEncoderToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.passwordEncoderToolStripMenuItem.Text = "&Password Encoder";
            this.passwordEncoderToolStripMenuItem.Click += new System.EventHandler(this.passwordEncoderToolStripMenuItem_Click);
            // 
            // deleteAllReviewsToolStripMenuItem
            // 
            this.deleteAllReviewsToolStripMenuItem.Name = "deleteAllReviewsToolStripMenuItem";
            this.deleteAllReviewsToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.deleteAllReviewsToolStripMenuItem.Text = "Delete All &Reviews";
            this.deleteAllReviewsToolStripMenuItem.Click += new System.EventHandler(this.deleteAllReviewsToolStripMenuItem_Click);
            // 
            // importUsersToolStripMenuItem
            // 
            this.importUsersToolStripMenuItem.Name = "importUsersToolStripMenuItem";
            this.importUsersToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.importUsersToolStripMenuItem.Text = "Import Users";
            this.importUsersToolStripMenuItem.Click += new System.EventHandler(this.importUsersToolStripMenuItem_Click);
            // 
            // grbJob
            // 
            this.grbJob.Controls.Add(this.label8);
            this.grbJob.Controls.Add(this.btnRunImmediately);
            this.grbJob.Controls.Add(this.dtStartDate);
            this.grbJob.Controls.Add(this.lblType);
            this.grbJob.Controls.Add(this.label5);
            this.grbJob.Controls.Add(this.lblExeDuration);
            this.grbJob.Controls.Add(this.label4);
            this.grbJob.Controls.Add(this.dtEndDate);
            this.grbJob.Controls.Add(this.label3);
            this.grbJob.Controls.Add(this.btnSaveQPeriodic);
            this.grbJob.Controls.Add(this.txtRepeatInterval);
            this.grbJob.Controls.Add(this.label2);
            this.grbJob.Controls.Add(this.dtNextRunTime);
            this.grbJob.Controls.Add(this.label1);
            this.grbJob.Controls.Add(this.lblQueueCaption);
            this.grbJob.Location = new System.Drawing.Point(602, 30);
            this.grbJob.Name = "grbJob";
            this.grbJob.Size = new System.Drawing.Size(114, 50);
            this.grbJob.TabIndex = 20;
            this.grbJob.TabStop = false;
            this.grbJob.Text = "Periodic Jobs";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(226, 136);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 13);
            this.label8.TabIndex = 38;
            this.label8.Text = "Hour(s)";
            // 
            // btnRunImmediately
            // 
            this.btnRunImmediately.Location = new System.Drawing.Point(96, 169);
            this.btnRunImmediately.Name = "btnRunImmediately";
            this.btnRunImmediately.Size = new System.Drawing.Size(92, 24);
            this.btnRunImmediately.TabIndex = 28;
            this.btnRunImmediately.Text = "Run immediately";
            this.btnRunImmediately.UseVisualStyleBackColor = true;
            this.btnRunImmediately.Click += new System.EventHandler(this.btnRunImmediately_Click);
            // 
            // dtStartDate
            // 
            this.dtStartDate.Enabled = false;
            this.dtStartDate.Location = new System.Drawing.Point(352, 16);
            this.dtStartDate.Name = "dtStartDate";
            this.dtStartDate.Size = new System.Drawing.Size(200, 20);
            this.dtStartDate.TabIndex = 26;
            this.dtStartDate.Visible = false;
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(120, 16);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(45, 13);
            this.lblType.TabIndex = 25;
            this.lblType.Text = "Periodic";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 13);
            this.label5.TabIndex = 24;
            this.label5.Text = "Type  :";
            // 
            // lblExeDuration
            // 
            this.lblExeDuration.AutoSize = true;
            this.lblExeDuration.Location = new System.Drawing.Point(120, 76);
            this.lblExeDuration.Name = "lblExeDuration";
            this.lblExeDuration.Size = new System.Drawing.Size(0, 13);
            this.lblExeDuration.TabIndex = 23;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 76);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = "Execute Duration :";
            // 
            // dtEndDate
            // 
            this.dtEndDate.CalendarMonthBackground = System.Drawing.Color.Lavender;
            this.dtEndDate.CalendarTitleForeColor = System.Drawing.Color.Lavender;
            this.dtEndDate.CustomFormat = "dddd,MMMMM dd,yyyy hh:mm:ss tt";
            this.dtEndDate.Enabled = false;
            this.dtEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtEndDate.Location = new System.Drawing.Point(123, 44);
            this.dtEndDate.Name = "dtEndDate";
            this.dtEndDate.Size = new System.Drawing.Size(242, 20);
            this.dtEndDate.TabIndex = 21;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 13);
            this.label3.TabIndex = 20;
            this.label3.Text = "Last Run Time :";
            // 
            // btnSaveQPeriodic
            // 
            this.btnSaveQPeriodic.Location = new System.Drawing.Point(15, 169);
            this.btnSaveQPeriodic.Name = "btnSaveQPeriodic";
            this.btnSaveQPeriodic.Size = new System.Drawing.Size(75, 23);
            this.btnSaveQPeriodic.TabIndex = 19;
            this.btnSaveQPeriodic.Text = "Save";
            this.btnSaveQPeriodic.UseVisualStyleBackColor = true;
            this.btnSaveQPeriodic.Click += new System.EventHandler(this.btnSaveQPeriodic_Click);
            // 
            // txtRepeatInterval
            // 
            this.txtRepeatInterval.BackColor = System.Drawing.Color.Lavender;
            this.txtRepeatInterval.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtRepeatInterval.Location = new System.Drawing.Point(123, 133);
            this.txtRepeatInterval.Mask = "00000";
            this.txtRepeatInterval.Name = "txtRepeatInterval";
            this.txtRepeatInterval.PromptChar = ' ';
            this.txtRepeatInterval.Size = new System.Drawing.Size(100, 20);
            this.txtRepeatInterval.TabIndex = 17;
            this.txtRepeatInterval.ValidatingType = typeof(int);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 133);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(86, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "Repeat Interval :";
            // 
            // dtNextRunTime
            // 
            this.dtNextRunTime.CustomFormat = "dddd,MMMMM dd,yyyy hh:mm:ss tt";
            this.dtNextRunTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtNextRunTime.Location = new System.Drawing.Point(123, 98);
            this.dtNextRunTime.Name = "dtNextRunTime";
            this.dtNextRunTime.Size = new System.Drawing.Size(242, 20);
            this.dtNextRunTime.TabIndex = 15;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 102);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "Next Run Time :";
            // 
            // lblQueueCaption
            // 
            this.lblQueueCaption.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblQueueCaption.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblQueueCaption.Location = new System.Drawing.Point(15, 198);
            this.lblQueueCaption.Multiline = true;
            this.lblQueueCaption.Name = "lblQueueCaption";
            this.lblQueueCaption.ReadOnly = true;
            this.lblQueueCaption.Size = new System.Drawing.Size(500, 102);
            this.lblQueueCaption.TabIndex = 37;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 713);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1016, 22);
            this.statusStrip1.TabIndex = 21;
            this.statusStrip1.Text = "statusStrip1";
            this.statusStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.statusStrip1_ItemClicked);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            this.toolStripStatusLabel1.Click += new System.EventHandler(this.toolStripStatusLabel1_Click);
            // 
            // grbDocLog
            // 
            this.grbDocLog.Controls.Add(this.btn_refresh);
            this.grbDocLog.Controls.Add(this.chkAutoRefresh);
            this.grbDocLog.Controls.Add(this.txtDocLog);
            this.grbDocLog.Location = new System.Drawing.Point(501, 27);
            this.grbDocLog.Name = "grbDocLog";
            this.grbDocLog.Size = new System.Drawing.Size(218, 511);
            this.grbDocLog.TabIndex = 22;
            this.grbDocLog.TabStop = false;
            this.grbDocLog.Text = "Log Details";
            this.grbDocLog.Visible = false;
            // 
            // btn_refresh
            // 
            this.btn_refresh.Location = new System.Drawing.Point(101, 381);
            this.btn_refresh.Name = "btn_refresh";
            this.btn_refresh.Size = new System.Drawing.Size(78, 24);
            this.btn_refresh.TabIndex = 31;
            this.btn_refresh.Text = "Refresh";
            this.btn_refresh.UseVisualStyleBackColor = true;
            this.btn_refresh.Click += new System.EventHandler(this.btn_refresh_Click);
            // 
            // chkAutoRefresh
            // 
            this.chkAutoRefresh.AutoSize = true;
            this.chkAutoRefresh.Location = new System.Drawing.Point(10, 386);
            this.chkAutoRefresh.Name = "chkAutoRefresh";
            this.chkAutoRefresh.Size = new System.Drawing.Size(88, 17);
            this.chkAutoRefresh.TabIndex = 1;
            this.chkAutoRefresh.Text = "Auto Refresh";
            this.chkAutoRefresh.UseVisualStyleBackColor = true;
            this.chkAutoRefresh.CheckedChanged += new System.EventHandler(this.chkAutoRefresh_CheckedChanged);
            // 
            // txtDocLog
            // 
            this.txtDocLog.Location = new System.Drawing.Point(10, 19);
            this.txtDocLog.Multiline = true;
            this.txtDocLog.Name = "txtDocLog";
            this.txtDocLog.ReadOnly = true;
            this.txtDocLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtDocLog.Size = new System.Drawing.Size(556, 356);
            this.txtDocLog.TabIndex = 0;
            // 
            // grbSummary
            // 
            this.grbSummary.Controls.Add(this.label9);
            this.grbSummary.Controls.Add(this.lblVersion);
            this.grbSummary.Controls.Add(this.label7);
            this.grbSummary.Controls.Add(this.lblTaraWebDir);
            this.grbSummary.Controls.Add(this.label6);
            this.grbSummary.Controls.Add(this.lblInstallDirectory);
            this.grbSummary.Location = new System.Drawing.Point(302, 44);
            this.grbSummary.Name = "grbSummary";
            this.grbSummary.Size = new System.Drawing.Size(112, 36);
            this.grbSummary.TabIndex = 23;
            this.grbSummary.TabStop = false;
            this.grbSummary.Text = "Summary";
            this.grbSummary.Visible = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(11, 78);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(48, 13);
            this.label9.TabIndex = 30;
            this.label9.Text = "Version :";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(126, 78);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(75, 13);
            this.lblVersion.TabIndex = 29;
            this.lblVersion.Text = "Web Directroy";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(11, 50);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(109, 13);
            this.label7.TabIndex = 28;
            this.label7.Text = "Tara Web  Directory :";
            // 
            // lblTaraWebDir
            // 
            this.lblTaraWebDir.AutoSize = true;
            this.lblTaraWebDir.Location = new System.Drawing.Point(126, 50);
            this.lblTaraWebDir.Name = "lblTaraWebDir";
            this.lblTaraWebDir.Size = new System.Drawing.Size(75, 13);
            this.lblTaraWebDir.TabIndex = 27;
            this.lblTaraWebDir.Text = "Web Directroy";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(11, 25);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(85, 13);
            this.label6.TabIndex = 26;
            this.label6.Text = "Install Directory :";
            // 
            // lblInstallDirectory
            // 
            this.lblInstallDirectory.AutoSize = true;
            this.lblInstallDirectory.Location = new System.Drawing.Point(126, 25);
            this.lblInstallDirectory.Name = "lblInstallDirectory";
            this.lblInstallDirectory.Size = new System.Drawing.Size(79, 13);
            this.lblInstallDirectory.TabIndex = 25;
            this.lblInstallDirectory.Text = "Install Directory";
            // 
            // lblLog4Net
            // 
            this.lblLog4Net.AutoSize = true;
            this.lblLog4Net.Location = new System.Drawing.Point(11, 25);
            this.lblLog4Net.Name = "lblLog4Net";
            this.lblLog4Net.Size = new System.Drawing.Size(87, 13);
            this.lblLog4Net.TabIndex = 26;
            this.lblLog4Net.Text = "Enable Logging :";
            // 
            // grbLog4Net
            // 
            this.grbLog4Net.Controls.Add(this.cboLog4NetValue);
            this.grbLog4Net.Controls.Add(this.btnLog4NetLoadDefault);
            this.grbLog4Net.Controls.Add(this.btnLog4NetSave);
            this.grbLog4Net.Controls.Add(this.lblLog4Net);
            this.grbLog4Net.Controls.Add(this.lblLog4NetCaption);
            this.grbLog4Net.Location = new System.Drawing.Point(302, 94);
            this.grbLog4Net.Name = "grbLog4Net";
            this.grbLog4Net.Size = new System.Drawing.Size(294, 154);
            this.grbLog4Net.TabIndex = 24;
            this.grbLog4Net.TabStop = false;
            this.grbLog4Net.Text = "System Logging";
            this.grbLog4Net.Visible = false;
            // 
            // cboLog4NetValue
            // 
            this.cboLog4NetValue.BackColor = System.Drawing.Color.Lavender;
            this.cboLog4NetValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLog4NetValue.FormattingEnabled = true;
            this.cboLog4NetValue.Location = new System.Drawing.Point(104, 19);
            this.cboLog4NetValue.Name = "cboLog4NetValue";
            this.cboLog4NetValue.Size = new System.Drawing.Size(180, 21);
            this.cboLog4NetValue.TabIndex = 34;
            // 
            // btnLog4NetLoadDefault
            // 
            this.btnLog4NetLoadDefault.Location = new System.Drawing.Point(10, 51);
            this.btnLog4NetLoadDefault.Name = "btnLog4NetLoadDefault";
            this.btnLog4NetLoadDefault.Size = new System.Drawing.Size(88, 24);
            this.btnLog4NetLoadDefault.TabIndex = 31;
            this.btnLog4NetLoadDefault.Text = "Select Default";
            this.btnLog4NetLoadDefault.UseVisualStyleBackColor = true;
            this.btnLog4NetLoadDefault.Click += new System.EventHandler(this.btnLog4NetLoadDefault_Click);
            // 
            // btnLog4NetSave
            // 
            this.btnLog4NetSave.Location = new System.Drawing.Point(100, 51);
            this.btnLog4NetSave.Name = "btnLog4NetSave";
            this.btnLog4NetSave.Size = new System.Drawing.Size(78, 24);
            this.btnLog4NetSave.TabIndex = 30;
            this.btnLog4NetSave.Text = "Save";
            this.btnLog4NetSave.UseVisualStyleBackColor = true;
            this.btnLog4NetSave.Click += new System.EventHandler(this.btnLog4NetSave_Click);
            // 
            // lblLog4NetCaption
            // 
            this.lblLog4NetCaption.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblLog4NetCaption.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblLog4NetCaption.Location = new System.Drawing.Point(10, 84);
            this.lblLog4NetCaption.Multiline = true;
            this.lblLog4NetCaption.Name = "lblLog4NetCaption";
            this.lblLog4NetCaption.ReadOnly = true;
            this.lblLog4NetCaption.Size = new System.Drawing.Size(500, 102);
            this.lblLog4NetCaption.TabIndex = 36;
            // 
            // tmrViewLog
            // 
            this.tmrViewLog.Interval = 2000;
            this.tmrViewLog.Tick += new System.EventHandler(this.tmrViewLog_Tick);
            // 
            // grbPRNotInitialisedNote
            // 
            this.grbPRNotInitialisedNote.AutoSize = true;
            this.grbPRNotInitialisedNote.Controls.Add(this.lblPRNotInitialisedErrorMsg);
            this.grbPRNotInitialisedNote.Controls.Add(this.lblPRNotInitialisedError);
            this.grbPRNotInitialisedNote.Controls.Add(this.btnShowPRInitialiseError);
            this.grbPRNotInitialisedNote.Controls.Add(this.lblPRNotInitialised);
            this.grbPRNotInitialisedNote.Location = new System.Drawing.Point(302, 44);
            this.grbPRNotInitialisedNote.Name = "grbPRNotInitialisedNote";
            this.grbPRNotInitialisedNote.Size = new System.Drawing.Size(647, 653);
            this.grbPRNotInitialisedNote.TabIndex = 31;
            this.grbPRNotInitialisedNote.TabStop = false;
            this.grbPRNotInitialisedNote.Text = "Warning";
            this.grbPRNotInitialisedNote.Visible = false;
            // 
            // lblPRNotInitialisedErrorMsg
            // 
            this.lblPRNotInitialisedErrorMsg.Location = new System.Drawing.Point(62, 119);
            this.lblPRNotInitialisedErrorMsg.Name = "lblPRNotInitialisedErrorMsg";
            this.lblPRNotInitialisedErrorMsg.Size = new System.Drawing.Size(579, 211);
            this.lblPRNotInitialisedErrorMsg.TabIndex = 29;
            this.lblPRNotInitialisedErrorMsg.Text = "Unspecified";
            this.lblPRNotInitialisedErrorMsg.Visible = false;
            // 
            // lblPRNotInitialisedError
            // 
            this.lblPRNotInitialisedError.AutoSize = true;
            this.lblPRNotInitialisedError.Location = new System.Drawing.Point(11, 119);
            this.lblPRNotInitialisedError.Name = "lblPRNotInitialisedError";
            this.lblPRNotInitialisedError.Size = new System.Drawing.Size(32, 13);
            this.lblPRNotInitialisedError.TabIndex = 28;
            this.lblPRNotInitialisedError.Text = "Error:";
            this.lblPRNotInitialisedError.Visible = false;
            // 
            // btnShowPRInitialiseError
            // 
            this.btnShowPRInitialiseError.Location = new System.Drawing.Point(14, 77);
            this.btnShowPRInitialiseError.Name = "btnShowPRInitialiseError";
            this.btnShowPRInitialiseError.Size = new System.Drawing.Size(88, 24);
            this.btnShowPRInitialiseError.TabIndex = 27;
            this.btnShowPRInitialiseError.Text = "Show Error";
            this.btnShowPRInitialiseError.UseVisualStyleBackColor = true;
            this.btnShowPRInitialiseError.Click += new System.EventHandler(this.btnDisplayPRNotInitMsg_Click);
            // 
            // lblPRNotInitialised
            // 
            this.lblPRNotInitialised.AutoSize = true;
            this.lblPRNotInitialised.Location = new System.Drawing.Point(11, 25);
            this.lblPRNotInitialised.Name = "lblPRNotInitialised";
            this.lblPRNotInitialised.Size = new System.Drawing.Size(461, 13);
            this.lblPRNotInitialised.TabIndex = 26;
            this.lblPRNotInitialised.Text = "SelleTra couldn\'t be initialised, so only the \"Password Encoder\" system utili" +
                "ty may be used.\r\n";
            // 
            // AdminMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ClientSize = new System.Drawing.Size(1016, 735);
            this.Controls.Add(this.grbLog4Net);
            this.Controls.Add(this.grbXMLConfig);
            this.Controls.Add(this.grbLog);
            this.Controls.Add(this.grbSummary);
            this.Controls.Add(this.grbDocLog);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.grbJob);
            this.Controls.Add(this.txtObjectID);
            this.Controls.Add(this.txtSelectedNodeTag);
            this.Controls.Add(this.txtSelectedNode);
            this.Controls.Add(this.lbl_Status);
            this.Controls.Add(this.tvXMLTree);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.grbPRNotInitialisedNote);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(600, 260);
            this.Name = "AdminMain";
            this.Text = "AdminMain";
            this.MaximumSizeChanged += new System.EventHandler(this.AdminMain_MaximumSizeChanged);
            this.Load += new System.EventHandler(this.AdminMain_Load);
            this.ResizeEnd += new System.EventHandler(this.AdminMain_ResizeEnd);
            this.Resize += new System.EventHandler(this.AdminMain_Resize);
            this.grbLog.ResumeLayout(false);
            this.grbXMLConfig.ResumeLayout(false);
            this.grbXMLConfig.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.grbJob.ResumeLayout(false);
            this.grbJob.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.grbDocLog.ResumeLayout(false);
            this.grbDocLog.PerformLayout();
            this.grbSummary.ResumeLayout(false);
            this.grbSummary.PerformLayout();
            this.grbLog4Net.ResumeLayout(false);
            this.grbLog4Net.PerformLayout();
            this.grbPRNotInitialisedNote.ResumeLayout(false);
            this.grbPRNotInitialisedNote.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView tvXMLTree;
        private System.Windows.Forms.GroupBox grbLog;
        private System.Windows.Forms.ListView lvFileList;
        private System.Windows.Forms.Button btnEmail;
        private System.Windows.Forms.Button btnSaveAs;
        private System.Windows.Forms.GroupBox grbXMLConfig;
        private System.Windows.Forms.Button btnLoadXMLDefault;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Button btn_Save;
        private System.Windows.Forms.Label lbl_Status;
        private System.Windows.Forms.TextBox txtSelectedNode;
        private System.Windows.Forms.TextBox txtSelectedNodeTag;
        private System.Windows.Forms.TextBox txtObjectID;
        private System.Windows.Forms.CheckBox chkValue;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopServiceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startServiceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem precompileWebAppToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem launchWebAppToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem taraWebToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem taraServiceToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.GroupBox grbJob;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dtNextRunTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.MaskedTextBox txtRepeatInterval;
        private System.Windows.Forms.Button btnSaveQPeriodic;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblExeDuration;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker dtEndDate;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DateTimePicker dtStartDate;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.GroupBox grbDocLog;
        
        private System.Windows.Forms.TextBox txtDocLog;
        private System.Windows.Forms.Button btnRunImmediately;
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.GroupBox grbSummary;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblTaraWebDir;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblInstallDirectory;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblLog4Net;
        private System.Windows.Forms.GroupBox grbLog4Net;
        private System.Windows.Forms.ComboBox cboLog4NetValue;
        private System.Windows.Forms.Button btnLog4NetLoadDefault;
        private System.Windows.Forms.Button btnLog4NetSave;
        
        private System.Windows.Forms.Timer tmrViewLog;
        private System.Windows.Forms.CheckBox chkAutoRefresh;
        private System.Windows.Forms.TextBox lblXMLTooltips;
        private System.Windows.Forms.TextBox lblQueueCaption;
        private System.Windows.Forms.TextBox lblLog4NetCaption;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btn_refresh;
        private System.Windows.Forms.ToolStripMenuItem systemUtilsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selleTraToADConverterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadDocumentToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem passwordEncoderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteAllReviewsToolStripMenuItem;
        private System.Windows.Forms.GroupBox grbPRNotInitialisedNote;
        private System.Windows.Forms.Label lblPRNotInitialised;
        private System.Windows.Forms.Button btnShowPRInitialiseError;
        private System.Windows.Forms.Label lblPRNotInitialisedErrorMsg;
        private System.Windows.Forms.Label lblPRNotInitialisedError;
        private System.Windows.Forms.ToolStripMenuItem importUsersToolStripMenuItem;
    }
}
