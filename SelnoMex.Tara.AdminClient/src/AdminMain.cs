/*
 * Runs the admin window's logic. On load it reads five XML files into documents, builds a
 * navigation tree for configuration, queue and log files, and places every panel at the same spot
 * beside the tree. Selecting a tree node goes through TreeNodeAction, which copies the node's Name
 * and key into the hidden text boxes txtSelectedNode and txtSelectedNodeTag. The Save and default
 * buttons read those boxes later to decide which document, element and attribute to change. Queue
 * entries are read from the database and edited through QueueEntry objects, and log files are
 * streamed into txtDocLog, with optional refresh by a timer. If loading fails, the form falls back
 * to a warning panel and leaves only Exit and Password Encoder usable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using System.Diagnostics ;
using System.Xml;
using System.Configuration;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using System.Globalization;
using SelnoMex.Tara.AdminClient.TaraWS3;



namespace SelnoMex.Tara.AdminClient
{
    public partial class AdminMain : Form
    {
        protected System.Xml.XmlDocument dom;
        /// <summary>
        /// Holds Config.xml from the install's Config folder, loaded once in AdminMain_Load.
        /// loadAppConfigValue reads it; btn_Save_Click edits it in memory and writes the whole
        /// document back to APP_CONFIG.
        /// </summary>
        protected System.Xml.XmlDocument domConfigXML;
        /// <summary>
        /// Holds Web.config from the web directory. loadWebConfigValue reads from it and
        /// btn_Save_Click writes back to WEB_CONFIG; other changes to the file on disk are not
        /// reloaded while the form is open.
        /// </summary>
        protected System.Xml.XmlDocument domWebConfig;
        /// <summary>
        /// Holds AdminClient.xml. It drives the tree layout (configurationTree), the default values
        /// (defaultConfiguration), the log level choices (configurationValue) and the queue
        /// captions. This form never saves it.
        /// </summary>
        protected System.Xml.XmlDocument domAppSetting;
        /// <summary>
        /// Both log4net documents are edited only at log4net/root/level, through
        /// loadLog4NetConfigValue and btnLog4NetSave_Click.
        /// </summary>
        protected System.Xml.XmlDocument domLog4NetServiceConfig;
        protected System.Xml.XmlDocument domLog4NetWebConfig;

        /// <summary>
        /// Branch nodes are kept as fields so the loaders can clear and refill their children later
        /// without searching the tree by name.
        /// </summary>
        TreeNode tnQPeriodic;
        TreeNode tnQDoc;
        /// <summary>
        /// Created in initializeTree but never added under tnQueue there, so its children are
        /// filled by loadQueueTree without being shown in the tree.
        /// </summary>
        TreeNode tnQEmail;
        TreeNode tnConfigWeb;
        TreeNode tnConfigApp;
        TreeNode tnQueue;
        TreeNode tnLog;
        TreeNode tnLogError;
        TreeNode tnLogWeb;

        TreeNode tnLog4Net;
        TreeNode tnLog4NetService;
        TreeNode tnLog4NetWeb;


        TreeNode tnLogService;


        /// <summary>
        /// Set in AdminMain_Load to the install's data/log folder. It is the folder that
        /// loadLogTree lists, that loadDocLogValue searches for prepare logs, and that
        /// getFilesToIList prefixes to checked file names.
        /// </summary>
        public String _logpath;

        /// <summary>
        /// The config paths are filled in AdminMain_Load and reused as save targets, so a document
        /// is always written back to the file it was read from.
        /// </summary>
        private string APP_CONFIG;
        private string LOG4NETSERVICE_CONFIG;
        private string LOG4NETWEB_CONFIG;
        private string WEB_CONFIG;
        /// <summary>
        /// Display name for the selected logging node, built as parent text plus node text, e.g.
        /// "System Logging Web". It is used only in the confirmation and status messages.
        /// </summary>
        private string strLog4NetValue;


        /// <summary>
        /// Set by tvXMLTree_MouseClick. AfterSelect and AfterExpand act only while it is true. It
        /// starts true so selections made before any click are handled. After a right click it
        /// stays false until the next left click, so keyboard selection in between does nothing.
        /// </summary>
        private bool _LeftMouseClick = true;
        public AdminMain()
        {
            // Only builds the controls. Files, trees and paths are loaded later in AdminMain_Load,
            // so the path fields stay null until the Load event has run.
            InitializeComponent();
        }

        

        /// <summary>
        /// All panels share one position (set in AdminMain_Load), so this switch decides which one
        /// the user sees. A group name that matches no case leaves every panel as it was. The
        /// startup warning panel is never touched here.
        /// </summary>
        private void setControlGroup(string groupname)
        {
            switch (groupname)
            {
                case "Log4Net":
                    grbLog4Net.Visible = true; 
                    grbDocLog.Visible = false;
                    grbXMLConfig.Visible = false;
                    grbLog.Visible =false;
                    grbJob.Visible =false;
                    grbSummary.Visible =false;
                    break;
                case "Summary":
                    grbDocLog.Visible = false;
                    grbXMLConfig.Visible = false;
                    grbLog.Visible =false;
                    grbJob.Visible =false;
                    grbSummary.Visible =true;
                    grbLog4Net.Visible =false;
                    break;
                case "QDocEntry":
                    grbDocLog.Visible = true ;
                    grbXMLConfig.Visible = false;
                    grbLog.Visible = false;
                    grbJob.Visible = false;
                    grbSummary.Visible = false;
                    grbLog4Net.Visible = false;
                    break;

                case "WebConfig":
                    grbXMLConfig.Visible =true;
                    grbDocLog.Visible =false;
                    grbLog.Visible = false;
                    grbJob.Visible = false;
                    grbSummary.Visible = false;
                    grbLog4Net.Visible = false;
                    break;
                case "AppConfig":
                    grbXMLConfig.Visible = true;
                    grbLog.Visible = false;
                    grbJob.Visible = false;
                    grbSummary.Visible = false;
                    grbLog4Net.Visible = false;
                    break;
                case "Log":
                    grbXMLConfig.Visible = false;
                    grbDocLog.Visible = false;
                    grbLog.Visible = true;
                    grbJob.Visible = false;
                    grbSummary.Visible = false;
                    grbLog4Net.Visible = false;
                    break;
                case "QPeriodic":
                    grbXMLConfig.Visible = false;
                    grbDocLog.Visible =false;
                    grbLog.Visible = false;
                    grbJob.Visible = true;
                    grbSummary.Visible = false;
                    grbLog4Net.Visible = false;
                    break;

                case "None":
                    grbXMLConfig.Visible = false;
                    grbDocLog.Visible = false;
                    grbLog.Visible = false;
                    grbJob.Visible = false;
                    grbSummary.Visible = false;
                    grbLog4Net.Visible = false;
                    grbDocLog.Visible = false;
                    break;
            }

        }

        /// <summary>
        /// Type is the control-type suffix of a node tag, e.g. "Integer" from "SomeKey-Integer". An
        /// empty Type reuses the type remembered in txtValue.Tag, which is how
        /// btnLoadXMLDefault_Click redisplays a default. The comparisons ignore case through
        /// invariant lower-casing.
        /// </summary>
        private void setValueField(string Type, string value)
        {
            if (Type== "" )
            {
                Type=txtValue.Tag.ToString();
            }

            if (Type.ToLower(CultureInfo.InvariantCulture) == "mstring")
            {
                txtValue.Tag = Type;
                txtValue.Visible  = true;
                chkValue.Visible = false;
                // Stored lists use ";" as separator. They are shown one item per line, e.g. "a;b"
                // becomes two lines, and btn_Save_Click turns the line breaks back into ";".
                txtValue.Text = value.Replace(";", "\r\n");
                txtValue.Multiline = true ;
                // The buttons and tooltip box are moved so they sit under the text box. With a
                // height of 80 the buttons land 90 pixels below the box's top, and the tooltip box
                // lands 32 pixels below the buttons.
                txtValue.Height = 80;
                btnLoadXMLDefault.Top = txtValue.Top + txtValue.Height + 10;
                btn_Save.Top = btnLoadXMLDefault.Top;
                lblXMLTooltips.Top = btn_Save.Top + 32;

            }
            if (Type.ToLower(CultureInfo.InvariantCulture) == "string" )
            {
                txtValue.Tag =Type;
                txtValue.Visible = true ;
                chkValue.Visible = false;
                txtValue.Text = value.Replace(";","\r\n");
                txtValue.Multiline = false ;
                txtValue.Height = 20;
                btnLoadXMLDefault.Top = txtValue.Top + txtValue.Height + 10;
                btn_Save.Top = btnLoadXMLDefault.Top;
                lblXMLTooltips.Top = btn_Save.Top + 32;
            }
            if (Type.ToLower(CultureInfo.InvariantCulture) == "integer")
            {
                txtValue.Tag=Type ;
                txtValue.Visible  = true;
                chkValue.Visible = false;
                // Integer values are shown unchanged. Entry is then limited by txtValue_KeyPress,
                // which filters keys only while the tag is exactly "Integer".
                txtValue.Text = value;
                txtValue.Multiline  = false;
                txtValue.Height = 20;
                btnLoadXMLDefault.Top = txtValue.Top + txtValue.Height + 10;
                btn_Save.Top = btnLoadXMLDefault.Top;
                lblXMLTooltips.Top = btn_Save.Top + 32;
            }
            // Only the exact text "false" clears the box. "False", an empty string or any other
            // text leaves it checked, and btn_Save_Click writes "true" or "false" back.
            if (Type.ToLower(CultureInfo.InvariantCulture) == "checkbox")
            {
                txtValue.Visible = false;
                chkValue.Visible = true ;
                if (value == "false")
                {
                    chkValue.Checked = false;
                }
                else
                {
                    chkValue.Checked = true ;
                }
            }
            // The tag is set last for every type, including checkbox and any unrecognised type.
            // This makes it the type that a later setValueField("") call and txtValue_KeyPress
            // see.
            txtValue.Tag = Type;
        }

        private void AdminMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Program.Initialize must succeed before the paths below can be built from
                // Program._appDir and Program._webDir. Any exception from it or from the file
                // loads lands in the catch block.
                Program.Initialize();
                // The doubled slashes are kept as written. The same form is used in
                // loadErrorLogValue and loadDocLogValue.
                _logpath = Program._appDir + "//data//log";
                APP_CONFIG = Program._appDir + "/Config/Config.xml";
                LOG4NETSERVICE_CONFIG = Program._appDir + "/Config/taraservice.logging.config";
                LOG4NETWEB_CONFIG = Program._appDir + "/Config/taraweb.logging.config";
                WEB_CONFIG = Program._webDir + "/Web.config";
                string APP_SETTING_CONFIG = Program._appDir + "/Config/Resources/AdminClient.xml";
                // domAppSetting must be loaded before the tree builders below, because they all
                // read their captions, keys and tooltips from it.
                domAppSetting = new XmlDocument();
                domAppSetting.Load(APP_SETTING_CONFIG);
                domConfigXML = new XmlDocument();
                domConfigXML.Load(APP_CONFIG);
                
                domWebConfig = new XmlDocument();
                domWebConfig.Load(WEB_CONFIG);

                domLog4NetServiceConfig = new XmlDocument();
                domLog4NetServiceConfig.Load(LOG4NETSERVICE_CONFIG);

                domLog4NetWebConfig = new XmlDocument();
                domLog4NetWebConfig.Load(LOG4NETWEB_CONFIG);

                // initializeTree must run first. It creates the branch node fields that the other
                // loaders add children to.
                initializeTree();
                LoadLog4NetTree();
                loadWebConfigTree();
                loadAppConfigTree();
                loadLogTree();
                // Each panel is moved to x=280 and the tree's top. Panels placed in the designer
                // at other positions all overlap here, and setControlGroup picks the visible one.
                grbLog.Left = 280;
                grbLog.Top = tvXMLTree.Top;

                grbXMLConfig.Left = 280;
                grbXMLConfig.Top = tvXMLTree.Top;

                grbDocLog.Left = 280;
                grbDocLog.Top = tvXMLTree.Top;

                grbSummary.Left = 280;
                grbSummary.Top = tvXMLTree.Top;

                grbLog4Net.Top = tvXMLTree.Top;
                grbLog4Net.Left = 280;

                grbJob.Left = 280;
                grbJob.Top = tvXMLTree.Top;
                // Sizes the panels to the current window only after they have been positioned. The
                // Resize event repeats it later.
                resizeControl();

                // GetFullPath turns a relative install or web directory into an absolute one for
                // the summary labels and the window title.
                lblInstallDirectory.Text = System.IO.Path.GetFullPath(Program._bsMgr.AppDir);
                this.Text = "Admin Client [" + System.IO.Path.GetFullPath(Program._bsMgr.AppDir) + "]";
                lblTaraWebDir.Text = System.IO.Path.GetFullPath(Program._webDir);
                lblVersion.Text = Program._bsMgr.GetServerVersion();

                // args[0] is the program path, so args[1] is the first real argument. "Download"
                // opens the download form straight away; any other argument is ignored.
                string[] args = System.Environment.GetCommandLineArgs();
                if (args.Length > 1)
                {
                    switch (args[1])
                    {
                        case "Download":
                            downloadDocumentToolStripMenuItem_Click(null, null);
                            break;
                    }
                }
            }
            catch (Exception err)
            {
                foreach (Control c in this.Controls)
                {
                    // Only top-level controls are checked. Every visible one is hidden except the
                    // menu, tool strips and tree; the status strip stays because StatusStrip
                    // derives from ToolStrip.
                    if (c.Visible)
                    {
                        //if its not any of these 3 controls hide all controls 
                        if (!(c is MenuStrip || c is ToolStrip || c is TreeView))
                            c.Visible = false;
                    }
                }

                //Go through the items of the mennustrip and only enable the exit button and password encoder button 
                for (int i = 0; i < fileToolStripMenuItem.DropDownItems.Count; i++)
                {
                    // Items are matched by Name, so separators and the Restart submenu are
                    // disabled too. Only Exit stays enabled.
                    if (fileToolStripMenuItem.DropDownItems[i].Name != "exitToolStripMenuItem")
                    {
                        fileToolStripMenuItem.DropDownItems[i].Enabled = false;
                    }
                }

                // Same rule for the utilities menu: only the password encoder item stays enabled.
                for (int i = 0; i < systemUtilsToolStripMenuItem.DropDownItems.Count; i++)
                {
                    if (systemUtilsToolStripMenuItem.DropDownItems[i].Name != "passwordEncoderToolStripMenuItem")
                    {
                        systemUtilsToolStripMenuItem.DropDownItems[i].Enabled = false;
                    }
                }

                // The message and stack trace are stored now but stay hidden until
                // btnDisplayPRNotInitMsg_Click shows them.
                lblPRNotInitialisedErrorMsg.Text = err.Message + ":\r" + err.StackTrace;
                grbPRNotInitialisedNote.Visible  = true;
                lblPRNotInitialised.Visible = true;
                // BringToFront is needed because the warning panel shares its position with the
                // summary panel.
                grbPRNotInitialisedNote.BringToFront();
                resizeControl();
            }
            
        }
        
        /// <summary>
        /// Builds the fixed skeleton: Configuration (Config, Web Config, System Logging with
        /// Service and Web), Queue (Periodic entries, Document preparation) and Log Files (Error,
        /// Web, Service). Each node's Name is the key TreeNodeAction switches on, so renaming a
        /// node changes which handler runs.
        /// </summary>
        private void initializeTree()
        {
            // Clearing first lets the tree be rebuilt from scratch; the node fields are replaced
            // by the new instances.
            tvXMLTree.Nodes.Clear();
            TreeNode tnConfig = new TreeNode("Configuration");
            tnConfig.Name="tnConfig";
            tnConfigWeb = new TreeNode("Web Config");
            tnConfigWeb.Name = "tnConfigWeb";
            tnConfigApp = new TreeNode("Config");
            tnConfigApp.Name = "tnConfigApp";

            tnLog4Net = new TreeNode("System Logging");
            tnLog4Net.Name = "tnLog4Net";
            
            tnLog4NetService  = new TreeNode("Service");
            tnLog4NetService.Name = "tnLog4NetService";
            // The Tag on the two logging nodes becomes the selected key in TreeNodeAction.
            // loadLog4NetConfigValue and btnLog4NetSave_Click compare it with "Log4NetService" to
            // choose the file.
            tnLog4NetService.Tag = "Log4NetService";
            
            tnLog4NetWeb = new TreeNode("Web");
            tnLog4NetWeb.Name = "tnLog4NetWeb";
            tnLog4NetWeb.Tag = "Log4NetWeb";

            tnLog4Net.Nodes.Add(tnLog4NetService);
            tnLog4Net.Nodes.Add(tnLog4NetWeb);

            tnConfig.Nodes.Add(tnConfigApp);
            tnConfig.Nodes.Add(tnConfigWeb);
            tnConfig.Nodes.Add(tnLog4Net);
            tnQueue = new TreeNode("Queue");
            tnQueue.Name = "tnQueue";
            tnQPeriodic = new TreeNode("Periodic entries");
            tnQPeriodic.Name = "tnQPeriodic";
            tnQDoc = new TreeNode("Document preparation");
            tnQDoc.Name = "tnQDoc";
            
            
            tnQEmail = new TreeNode("Email");
            tnQEmail.Name = "tnQEmail";
            tnQueue.Nodes.Add(tnQPeriodic);
            tnQueue.Nodes.Add(tnQDoc);
            tnLog = new TreeNode("Log Files");
            tnLog.Name = "tnLog";
            tnLogError = new TreeNode("Error Log");
            tnLogError.Name = "tnLogError";
            tnLogWeb = new TreeNode("Web application Log");
            tnLogWeb.Name = "tnLogWeb";
            tnLogService = new TreeNode("Service Log");
            tnLogService.Name = "tnLogService";
            tnLog.Nodes.Add(tnLogError);
            tnLog.Nodes.Add(tnLogWeb);
            tnLog.Nodes.Add(tnLogService);
            
            tvXMLTree.Nodes.Add(tnConfig);
            tvXMLTree.Nodes.Add(tnQueue);
            tvXMLTree.Nodes.Add(tnLog);

        }

        /// <summary>
        /// Fills the level combo from every child of configurationValue/Log4Net, enables the
        /// default button when defaultConfiguration/Log4Net has an entry for this node's tag, and
        /// then selects the level currently in log4net/root/level. Any tag other than
        /// "Log4NetService" reads the web logging file.
        /// </summary>
        private void loadLog4NetConfigValue(TreeNode tn)
        {
            if (tn.Tag != null)
            {
                string xPath;
                xPath = "/" + domAppSetting.DocumentElement.Name + "/configurationValue/Log4Net";
                strLog4NetValue = tn.Parent.Text + " " + tn.Text.ToString();
                // This overwrites the node Name that TreeNodeAction just stored with the tag.
                // btnLog4NetSave_Click relies on the tag to pick which logging file to save.
                txtSelectedNode.Text  = tn.Tag.ToString() ;
                System.Xml.XmlNode node =domAppSetting.SelectSingleNode(xPath);
                if (node != null)
                {
                    cboLog4NetValue.Items.Clear();
                    // Each child is expected to carry a value attribute; a child without one makes
                    // the indexer return null and the Value access throw.
                    if (node.ChildNodes.Count > 0)
                    {
                        foreach (XmlNode n in node.ChildNodes)
                        {
                            cboLog4NetValue.Items.Add(n.Attributes["value"].Value.ToString());
                        }
                    }
                }
                xPath = "/" + domAppSetting.DocumentElement.Name + "/defaultConfiguration/Log4Net/add[@key = '" + tn.Tag.ToString() + "']";
                node = domAppSetting.SelectSingleNode(xPath);
                if (node != null)
                {
                    btnLog4NetLoadDefault.Enabled = true;
                }
                else
                {
                    btnLog4NetLoadDefault.Enabled = false;
                }
                if (tn.Tag.ToString() == "Log4NetService")
                {
                    xPath = "log4net/root/level";
                    node = domLog4NetServiceConfig.SelectSingleNode(xPath);
                }
                else
                {
                    xPath = "log4net/root/level";
                    node = domLog4NetWebConfig.SelectSingleNode(xPath);
                }
                if (node != null)
                {
                    // Sets the combo text to the current root level. This is the value
                    // btnLog4NetSave_Click writes back.
                    cboLog4NetValue.Text = node.Attributes["value"].Value.ToString();
                }

            }

        }

        /// <summary>
        /// Fills the periodic job panel from t_queueentry, with single quotes in the id doubled
        /// inside the SQL literal. Zero rows leave the previous values on screen; with several rows
        /// the last one wins.
        /// </summary>
        private void loadQueueValue(string objectid)
        {
            string selectstr = "select * from t_queueentry where Objectid='" + objectid.Replace("'", "''") + "'";
            
            Selnomex.Tara.BusinessServices.Rdb.RdbSelect selectdb = Program._bsMgr.RdbManager.GetSelect(selectstr);
            try
            {
                while (selectdb.Reader.Read())
                {
                    txtObjectID.Text = selectdb.Reader["ObjectID"].ToString();
                    lblType.Text = selectdb.Reader["QueueEntryType"].ToString();
                    // The date columns are converted directly, so each of the three date columns
                    // needs a value in the row.
                    dtNextRunTime.Value = Convert.ToDateTime(selectdb.Reader["DueDate"]);
                    dtEndDate.Value = Convert.ToDateTime(selectdb.Reader["EndDate"]);
                    dtStartDate.Value = Convert.ToDateTime(selectdb.Reader["StartDate"]);
                    // The execution duration is EndDate minus StartDate, e.g. a start of 10:00:00
                    // and an end of 10:02:30 shows "00:02:30".
                    TimeSpan ts= Convert.ToDateTime(selectdb.Reader["EndDate"]) - Convert.ToDateTime(selectdb.Reader["StartDate"]);
                    lblExeDuration.Text = ts.ToString();
                    
                    // RepeatInterval is stored in seconds and shown in whole hours by integer
                    // division, so 5400 shows as 1. btnSaveQPeriodic_Click multiplies by 3600 on
                    // the way back.
                    txtRepeatInterval.Text = Convert.ToString(Convert.ToInt32(selectdb.Reader["RepeatInterval"])/3600);
                    

                }
            }
            finally
            {
                // The select is closed in finally, so it is released even when a conversion above
                // throws.
                Program._bsMgr.RdbManager.CloseSelect(selectdb);
            }


        }
        /// <summary>
        /// Tags have the form key-type. The description label shows the key itself rather than the
        /// caption. The value comes from Config.xml if the key exists there, otherwise from the
        /// runtime default, otherwise it is empty.
        /// </summary>
        private void loadAppConfigValue(TreeNode tn)
        {
            lblDescription.Text = getTagName(tn.Tag.ToString());
            lblXMLTooltips.Text = tn.ToolTipText.ToString();
            // The type is the text after the first '-'. With no '-', IndexOf gives -1 and the +1
            // makes it the whole tag.
            string myTag = tn.Tag.ToString().Substring(tn.Tag.ToString().IndexOf("-") + 1);
            string realTag = getTagName(tn.Tag.ToString());
            // Temporary text only; every branch below overwrites it.
            txtValue.Text = tn.Tag.ToString();
            toolStripStatusLabel1.Text = "";
            //Check if this node has a default value
            string xPath = "/" + domAppSetting.DocumentElement.Name + "/defaultConfiguration/runtime/add[@key = '" + lblDescription.Text + "']";
            // The default lookup uses lblDescription.Text, which at this point holds the bare key.
            XmlNode nodeDefault = domAppSetting.SelectSingleNode(xPath);
            if (nodeDefault != null)
            {
                btnLoadXMLDefault.Enabled = true;
            }
            else
            {
                btnLoadXMLDefault.Enabled = false;
            }

            //Get the Value
            string xPath1 = "configuration/appSettings/add[@key='" + realTag + "']";
            System.Xml.XmlNode node = domConfigXML.SelectSingleNode(xPath1);
            // The value is read as the element's second attribute, so Config.xml entries must list
            // key before value.
            if (node != null)
            {
                //If there is node,then load the value in there
                txtValue.Text = node.Attributes[1].Value.ToString();
            }
            else
            {
                //If there is no value, the check
                //Does this has a default value?
                if (nodeDefault != null && nodeDefault.Attributes.Count > 0)
                {
                    // A default is used only for display here. It is not written to Config.xml
                    // until the user presses Save.
                    txtValue.Text = nodeDefault.Attributes["value"].Value.ToString().Replace(";", "\r\n");
                }
                else
                {
                    txtValue.Text = "";
                }
            }
            setValueField(myTag, txtValue.Text);
        }

        /// <summary>
        /// Unlike the app config view, the description shows the node caption. Most keys are plain
        /// appSettings entries. Four pseudo keys instead read one attribute, chosen by position,
        /// from a system.web element. btn_Save_Click uses the same positions (1, 2, 0, 1) when
        /// writing, so both depend on the attribute order in Web.config.
        /// </summary>
        private void loadWebConfigValue(TreeNode tn) 
        {
            string xPath, xPathValue;
            string value = "";
            setControlGroup("WebConfig");

            lblDescription.Text = tn.Text;
            lblXMLTooltips.Text = tn.ToolTipText.ToString();
            string myTag = tn.Tag.ToString().Substring(tn.Tag.ToString().IndexOf("-") + 1);
            string realTag = getTagName(tn.Tag.ToString());
            txtValue.Text = realTag;
            toolStripStatusLabel1.Text = "";
            //Get the Value
            xPath = "configuration/appSettings/add[@key='" + realTag + "']";
            // value stays empty when the key has no appSettings entry, and that empty text is what
            // setValueField shows.
            System.Xml.XmlNode node = domWebConfig.SelectSingleNode(xPath);
            if (node != null)
            value = domWebConfig.SelectSingleNode(xPath).Attributes[1].Value.ToString();

            // Only the keys listed here reach setValueField. A key not listed leaves the value
            // field showing realTag, set above.
            switch (realTag)
            {
                case "Tara.WebService.LoginContextCacheExpiry":
                    setValueField(myTag, value);
                    break;
                case "Tara.Web.RememberMeEnabled":
                    setValueField(myTag, value);
                    break;
                case "Tara.Web.EnableNoCache":
                    setValueField(myTag, value);
                    break;
                case "Tara.Web.RememberMeTimeout":
                    setValueField(myTag, value);
                    break;
                case "Tara.Web.AlertPollInterval":
                    setValueField(myTag, value);
                    break;
                case "Tara.Web.MaxTextLength":
                    setValueField(myTag, value);
                    break;
                case "Tara.Web.FileUploadTimeout":
                    setValueField(myTag, value);
                    break;
                case "Tara.Web.SysadminLoginOnly":
                    setValueField(myTag, value);
                    break;
                case "Tara.Error.IgnoreErrors":
                    setValueField(myTag, value);
                    break;
                case "authentication.timeout":
                    xPath = "configuration/system.web/authentication/forms";
                    value = domWebConfig.SelectSingleNode(xPath).Attributes[1].Value.ToString();
                    setValueField(myTag, value);
                    break;
                case "sessionState.timeout":
                    xPath = "configuration/system.web/sessionState";
                    value = domWebConfig.SelectSingleNode(xPath).Attributes[2].Value.ToString();
                    setValueField(myTag, value);
                    break;
                case "httpRuntime.maxRequestLength":
                    xPath = "configuration/system.web/httpRuntime";
                    value = domWebConfig.SelectSingleNode(xPath).Attributes[0].Value.ToString();
                    // maxRequestLength is held in KB and shown in MB by integer division, e.g.
                    // 10240 shows 10 and 10000 shows 9. btn_Save_Click multiplies by 1024.
                    int i = Convert.ToInt32(value) / 1024;
                    setValueField(myTag, i.ToString());
                    break;
                case "compilation.debug":
                    xPath = "configuration/system.web/compilation";
                    value = domWebConfig.SelectSingleNode(xPath).Attributes[1].Value.ToString();
                    setValueField(myTag, value);
                    break;
                case "Tara.PDF.PluginCompatibility":
                    setValueField(myTag, value);
                    break;
            }

            //Check if this node has a default value
            xPathValue = "/" + domAppSetting.DocumentElement.Name + "/defaultConfiguration/web/add[@key = '" + realTag + "']";
            // The web defaults live under defaultConfiguration/web. This matches the "web" section
            // btnLoadXMLDefault_Click reads for WebConfig nodes.
            System.Xml.XmlNode nodeDefault = domAppSetting.SelectSingleNode(xPathValue);
            if (nodeDefault != null)
            {
                btnLoadXMLDefault.Enabled = true;
            }
            else
            {
                btnLoadXMLDefault.Enabled = false;
            }

        }

        /// <summary>
        /// Shared by the error, web and service file nodes. The node text is the file name inside
        /// the log folder. The box is cleared first because viewLog appends.
        /// </summary>
        private void loadErrorLogValue(TreeNode tn)
        {
            txtDocLog.Clear();
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(Program._appDir + "//data//log//");
            System.IO.FileInfo[] fi = di.GetFiles(tn.Text);
            viewLog(Program._appDir + "//data//log//" + tn.Text);    

        }

        /// <summary>
        /// The tag is the document's object id. Every temp folder whose name starts with "doc" plus
        /// the id is searched for the first file starting with the id and "_Log", and then the
        /// matching prepare log in the log folder. All found files are appended in that order. The
        /// match is by prefix, so id 12 also matches folders for 123.
        /// </summary>
        private void loadDocLogValue(TreeNode tn)
        {
            txtDocLog.Clear();
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(Program._appDir + "//data//temp//");
            System.IO.DirectoryInfo[] directories = di.GetDirectories("doc" + tn.Tag.ToString() + "*");
            System.IO.FileInfo[] fi;
            int i;

            if (directories.Length != 0)
            {
                for (i = 0; i < directories.Length; i++)
                {
                    fi = directories[i].GetFiles(tn.Tag + "_Log*");
                    if (fi.Length != 0)
                        viewLog(fi[0].FullName);
                    
                }
            }

            di = new System.IO.DirectoryInfo(_logpath);
            fi = di.GetFiles("prepare" + tn.Tag + "_Log.txt");
            if (fi.Length != 0)
            {
                for (i = 0; i < fi.Length; i++)
                {
                    viewLog(fi[i].FullName);
                }
            }


        }

        /// <summary>
        /// Reads the whole file into txtDocLog in blocks and records the path in the timer's Tag,
        /// so both auto refresh and the Refresh button reread the last file viewed. The timer is
        /// stopped during the read and restarted only while auto refresh is checked.
        /// </summary>
        private void viewLog(string filename)
        {
            int charLen = 5000000;
            int blockSize ;
            FileInfo fi = new FileInfo(filename);
            // The buffer holds up to 5,000,000 characters, about 10 MB, and is allocated on every
            // call.
            char[] arr = new char[charLen];
            tmrViewLog.Tag = filename;
            string tempFilename="";
            bool tempFileCreated = false;

            
            tmrViewLog.Enabled = false;

            try
            {
                System.IO.StreamReader sr = System.IO.File.OpenText(filename);
                while (true)
                {
                    // ReadBlock returns 0 only at end of file, so the loop appends until the file
                    // is exhausted.
                    blockSize = sr.ReadBlock(arr, 0, charLen);
                    if (blockSize == 0) { break; }
                    txtDocLog.AppendText(new string(arr, 0, blockSize));
                }
                sr.Close();
                tmrViewLog.Tag = filename;
            }
            catch (Exception exsr)
            {
                //Need to copy the file 
                try
                {
                    // If opening the file fails, it is copied to a new temp file and the copy is
                    // read instead. If that also fails, the queue tree is reloaded.
                    tempFilename = Path.GetTempFileName();
                    System.IO.File.Copy(filename, tempFilename, true);
                    tempFileCreated = true;
                    System.IO.StreamReader sr = System.IO.File.OpenText(tempFilename);
                    while (true)
                    {
                        blockSize = sr.ReadBlock(arr, 0, charLen);
                        if (blockSize == 0) { break; }
                        txtDocLog.AppendText(new string(arr, 0, blockSize));
                    }
                    sr.Close();
                }
                catch (Exception exsrtemp)
                {
                    loadQueueTree();
                }
            }
            // The temp copy is deleted afterwards. A failed delete is ignored, so the copy stays
            // in the temp folder.
            if (tempFileCreated)
            {
                try
                {
                    System.IO.File.Delete(tempFilename);
                }
                catch (Exception exdel)
                {

                }
            }

            if (chkAutoRefresh.Checked)
            {
                tmrViewLog.Enabled = true;
            }



            // Error log files are scrolled back to the top. Other logs stay where AppendText left
            // the caret, at the end.
            if (txtSelectedNodeTag.Text == "tnLogErrorFile")
            {
                txtDocLog.SelectionStart = 0;
                txtDocLog.ScrollToCaret();
            }

         }

        /// <summary>
        /// Rebuilds the three file lists from the log folder each time a log node is selected.
        /// Error logs are added in reverse sorted order. Each of the other two lists starts with
        /// its current log name, added whether or not that file exists, followed by the older files
        /// in reverse sorted order.
        /// </summary>
        private void loadLogTree()
        {
            tnLogError.Nodes.Clear();
            tnLogService.Nodes.Clear();
            tnLogWeb.Nodes.Clear();


            ArrayList fileExtensions;
            int myCount;
            int i;

            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(_logpath);
            // Every .txt file in the log folder goes under Error Log, except names starting with
            // "prepare". Those are per-document preparation logs, read through loadDocLogValue.
            // Names shorter than 7 characters cannot start with "prepare" and are kept. The
            // comparison is case-sensitive.
            FileInfo [] fi = di.GetFiles("*.txt");
            // ArrayList.Sort uses the default comparer, so names are ordered by culture-aware
            // string comparison.
            fileExtensions = new ArrayList();
            for (i = 0; i < fi.Length; i++)
            {

                if (fi[i].Name.Length >= 7)
                {
                    if (fi[i].Name.Substring(0, 7) != "prepare")
                    {
                        fileExtensions.Add(fi[i].Name);
                    }
                }
                else
                {
                    fileExtensions.Add(fi[i].Name);

                }
            

        }

        //Error Log
            fileExtensions.Sort();
            if (fileExtensions .Count >0)
            {
                myCount = fileExtensions.Count - 1;
                // Walks the sorted list backwards, so a.txt, b.txt, c.txt appear as c, b, a.
                for (i = myCount; i >= 0; i--)
                {
                    TreeNode tn = new TreeNode();
                    tn.Text = fileExtensions[i].ToString();
                    // Every file node gets the same Name and Tag. TreeNodeAction dispatches on
                    // that Name, and viewLog checks the Tag value to scroll to the top.
                    tn.Name = "tnLogErrorFile";
                    tn.Tag = "tnLogErrorFile"; ;
                    tnLogError.Nodes.Add(tn);
                }
            }
            // The pattern also matches the current file, so "taraweb.log" is skipped here and
            // added as the first child below; files such as taraweb.log.1 follow it.
            fi = di.GetFiles("taraweb*.*");
            fileExtensions = new ArrayList();
            for (i = 0; i < fi.Length; i++)
            {
                if (fi[i].Name != "taraweb.log")
                    fileExtensions.Add(fi[i].Name);
            }
            fileExtensions.Sort();
            {
                TreeNode tn = new TreeNode();
                tn.Text = "taraweb.log";
                tn.Name = "tnLogWebFile";
                tn.Tag = "tnLogWebFile"; ;
                tnLogWeb.Nodes.Add(tn);
            }
            myCount = fileExtensions.Count - 1;
            for (i = myCount; i >= 0; i--)
            {
                TreeNode tn = new TreeNode();
                tn.Text = (string) fileExtensions[i];
                tn.Name = "tnLogWebFile";
                tn.Tag = "tnLogWebFile"; ;
                tnLogWeb.Nodes.Add(tn);
            }

            //Load tara sevice log here
            fi = di.GetFiles("taraservice*.*");
            // Same scheme for service logs: taraservice.log first, then the other matching files
            // in reverse sorted order.
            fileExtensions = new ArrayList();
            for (i = 0; i < fi.Length; i++)
            {
                if (fi[i].Name != "taraservice.log")
                    fileExtensions.Add(fi[i].Name);
            }
            fileExtensions.Sort();
            {
                TreeNode tn = new TreeNode();
                tn.Text = "taraservice.log";
                tn.Name = "tnLogServiceFile";
                tn.Tag = "tnLogServiceFile"; ;
                tnLogService.Nodes.Add(tn);
            }
            myCount = fileExtensions.Count - 1;
            for (i = myCount; i >= 0; i--)
            {
                TreeNode tn = new TreeNode();
                tn.Text = (string)fileExtensions[i];
                tn.Name = "tnLogServiceFile";
                tn.Tag = "tnLogServiceFile"; ;
                tnLogService.Nodes.Add(tn);
            }


        }

        /// <summary>
        /// Adds no nodes. It only copies the caption and tooltip of the EnableLogging element into
        /// the logging panel, and leaves the designer text when that element is absent.
        /// </summary>
        private void LoadLog4NetTree()
         {
            //Enable Logging
            XmlNode node = domAppSetting.DocumentElement.SelectSingleNode("/configuration/configurationTree/Log4Net/EnableLogging");

            // caption and tooltips must both be present on the element, since each indexer result
            // is dereferenced.
            if (node != null)
            {
                lblLog4Net.Text = node.Attributes["caption"].Value;
                lblLog4NetCaption.Text = node.Attributes["tooltips"].Value;
                lblLog4NetCaption.Visible = true;
            }
            
       }
        

        /// <summary>
        /// Every child of configurationTree/web becomes a node with Name "WebConfig" and Tag
        /// key-ControlType. Each child must carry caption, key, ControlType and tooltips. A missing
        /// web element makes HasChildNodes throw, which sends AdminMain_Load into its fallback.
        /// </summary>
        private void loadWebConfigTree()
        {

            //web config
            TreeNode tn;
            XmlNode node;

            node = domAppSetting.DocumentElement.SelectSingleNode("/configuration/configurationTree/web");
            if (node.HasChildNodes)
            {
                System.Xml.XmlNodeList xList = node.ChildNodes;
                foreach (System.Xml.XmlNode xNode in xList)
                {
                    tn = new TreeNode();
                    tn.Text = xNode.Attributes["caption"].Value;
                        tn.Tag = xNode.Attributes["key"].Value + "-" + xNode.Attributes["ControlType"].Value;
                    tn.ToolTipText = xNode.Attributes["tooltips"].Value;
                    tn.Name = "WebConfig";
                    tnConfigWeb.Nodes.Add(tn);
                }
            }
            // TreeView.Sort orders the whole tree by text, not only this branch, so the fixed
            // top-level and child nodes are re-ordered too.
            tnConfigWeb.TreeView.Sort();


        }

        /// <summary>
        /// Same build as loadWebConfigTree, but for configurationTree/config with Name "AppConfig".
        /// The setControlGroup call leaves the config panel visible after startup.
        /// </summary>
        private void loadAppConfigTree()
        {
            TreeNode tn;
            setControlGroup("AppConfig");

            XmlNode node = domAppSetting.DocumentElement.SelectSingleNode("/configuration/configurationTree/config");
            if (node.HasChildNodes)
            {
                System.Xml.XmlNodeList xList = node.ChildNodes;
                foreach (System.Xml.XmlNode xNode in xList)
                {
                    tn = new TreeNode();
                    tn.Text = xNode.Attributes["caption"].Value;
                        tn.Tag = xNode.Attributes["key"].Value + "-" + xNode.Attributes["ControlType"].Value;
                    tn.ToolTipText = xNode.Attributes["tooltips"].Value;
                    tn.Name = "AppConfig";
                    tnConfigApp.Nodes.Add(tn);
                }
            }
            tnConfigApp.TreeView.Sort();
           
        }

        /// <summary>
        /// The parent node's Name picks the query and the caption entry in queue/add. Each row
        /// becomes a child named parent Name plus "Entry", e.g. "tnQPeriodicEntry", tagged with the
        /// row's object id; TreeNodeAction dispatches on that name.
        /// </summary>
        private void loadQueueByType(TreeNode tn)
        {
            XmlNode node;
            String sqlStr="";
            String caption="";

            switch (tn.Name )
            {
                case "tnQPeriodic":
                    // Lists only repeating entries (RepeatInterval above 0) of the three periodic
                    // types.
                    sqlStr = "select QueueEntryType as tntext,objectid  from t_queueentry where RepeatInterval>0 and QueueEntryType in('Periodic','Digest','ExternalSync')";
                    tnQPeriodic.Nodes.Clear();
                    node = domAppSetting.SelectSingleNode("configuration/configurationTree/queue/add[@key='Periodic']");
                    caption = node.Attributes["caption"].Value;
                    break;
                case "tnQEmail":
                    sqlStr = "select  QueueEntryType as tntext,objectid from t_queueentry where QueueEntryType='SendEmail' and Status='F'";
                    tnQEmail.Nodes.Clear();
                    node = domAppSetting.SelectSingleNode("configuration/configurationTree/queue/add[@key='Email']");
                    caption = node.Attributes["caption"].Value;
                    break;
                case "tnQDoc":
                    // Joins queue entries to their documents, newest first by StartDate, so the
                    // node text can show the file name.
                    sqlStr = "select status,t_document.objectid,t_document.FileName as tntext from t_queueentry ,t_document where t_queueentry.Documentid=t_document.Objectid and t_queueentry.QueueEntryType='PrepareDocument' order by StartDate desc";
                    tnQDoc.Nodes.Clear();
                    node = domAppSetting.SelectSingleNode("configuration/configurationTree/queue/add[@key='Document']");
                    caption = node.Attributes["caption"].Value;
                    break;
            }

            tn.ToolTipText = caption;
            TreeNode tnNew;
            RdbSelect selectdb = Program._bsMgr.RdbManager.GetSelect(sqlStr);
            try
            {
                while (selectdb.Reader.Read())
                {
                    tnNew = new TreeNode();
                    tnNew.Name = tn.Name + "Entry";
                    tnNew.Tag = selectdb.Reader["objectid"].ToString();
                    tnNew.ToolTipText = caption;
                    switch (tn.Name)
                    {
                        case "tnQPeriodic":
                            tnNew.Text = selectdb.Reader["tntext"].ToString();
                            // Each periodic row takes its caption from the queue/add entry keyed
                            // by its own type, so every type returned must have such an entry.
                            node = domAppSetting.SelectSingleNode("configuration/configurationTree/queue/add[@key='" + selectdb.Reader["tntext"].ToString() + "']");
                            caption = node.Attributes["caption"].Value;
                            tnNew.ToolTipText = caption;
                            tnQPeriodic.Nodes.Add(tnNew);
                            break;
                        case "tnQEmail":
                            tnNew.Text = selectdb.Reader["tntext"].ToString();
                            tnQEmail.Nodes.Add(tnNew);
                            break;
                        case "tnQDoc":
                            // Document nodes read as file name, then "(id- status:X)".
                            tnNew.Text = selectdb.Reader["tntext"].ToString() + "(" + selectdb.Reader["objectid"].ToString() + "- status:" + selectdb.Reader["status"].ToString()+ ")";
                            tnQDoc.Nodes.Add(tnNew);
                            break;

                    }

                }
            }
            finally
            {
                // The reader is closed even if a caption lookup throws part way through.
                Program._bsMgr.RdbManager.CloseSelect(selectdb);
            }
        }

        /// <summary>
        /// Refreshes all three queue branches with one query each. It is also used from viewLog's
        /// fallback when a log cannot be read.
        /// </summary>
        private void loadQueueTree()
        {
            loadQueueByType(tnQPeriodic);
            loadQueueByType(tnQDoc);
            loadQueueByType(tnQEmail);


        }

        private void XMLTreeAction(string name, string tag)
        {
        }

        /// <summary>
        /// Copies the file names of one log branch into the checkbox list used by Save As. A tag
        /// matching no case leaves a fresh, childless node, so the list is just cleared.
        /// TreeNodeAction runs loadLogTree first so the branch is current.
        /// </summary>
        private void loadLogToList(string tag)
        { 
            TreeNode tn= new TreeNode();
            switch (tag)
            {
                case "tnLogError":
                    tn = tnLogError;
                    break;
                case "tnLogService":
                    tn = tnLogService;
                    break;
                case "tnLogWeb":
                    tn = tnLogWeb;
                    break;

            }
            lvFileList.Clear();
            if (tn.LastNode != null)
            {
                int max = tn.LastNode.Index;
                // LastNode.Index is the last child's position, so 0 through max covers every
                // child.
                for (int i = 0; i <= max; i++)
                {
                    lvFileList.Items.Add(tn.Nodes[i].Text);
                }
            }
        }








        private void lvFileList_SelectedIndexChanged(object sender, EventArgs e)
        {
     
        }

        /// <summary>
        /// Returns full paths for the checked items only, all under _logpath. An empty list means
        /// nothing was checked.
        /// </summary>
        private IList getFilesToIList()
        {
            IList fileNames=new ArrayList();
            int i;
            int count=0;
            int total = lvFileList.Items.Count;
            for(i =0;i<total ;i++)
            {
                if (lvFileList.Items[i].Checked)
                {
                    fileNames.Add(_logpath + "/" + lvFileList.Items[i].Text);
                    count++;
                }
            }
            return fileNames;


        }
        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            IList fileNames;
            fileNames = getFilesToIList();

            if (fileNames.Count == 0)
            {
                MessageBox.Show("No file selected");
            }
            else
            {
                SaveFileDialog theDialog = new SaveFileDialog();
                theDialog.Filter = "ZIP files (*.zip)|*.zip";
                theDialog.FilterIndex = 2;
                theDialog.RestoreDirectory = true;

                if (theDialog.ShowDialog() == DialogResult.OK)
                {
                    string SaveFileName;
                    // ".zip" and ".Zip" are removed wherever they occur and ".zip" is appended
                    // once, so "logs" and "logs.zip" both give "logs.zip".
                    SaveFileName=theDialog.FileName.Replace(".zip","").Replace(".Zip","") + ".zip";
                    this.Cursor = Cursors.WaitCursor;
                    // The checked paths and target name are handed to Program.AddListToZip.
                    Program.AddListToZip(fileNames, SaveFileName);
                    MessageBox.Show("Log file sucessfully saved to " + SaveFileName.ToString());
                    this.Cursor = Cursors.Arrow;


                }
            }


        }

        private void grbLog_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// txtSelectedNode holds the node Name ("WebConfig" or "AppConfig") and txtSelectedNodeTag
        /// holds the key; both were set by TreeNodeAction. i is the attribute index to overwrite.
        /// It defaults to 1, the value attribute of an appSettings add element.
        /// </summary>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            int j; 
            string value;
            int i = 1; // For "Value" attributes
            XmlNode node;

            // Only Web.config changes ask for confirmation; answering No leaves both the document
            // and the file untouched.
            if (txtSelectedNode.Text  == "WebConfig")
            {
                DialogResult dr = MessageBox.Show("SelleTra will be restart immediately and all users will be logged out. Would you like to proceed?", "Attention", MessageBoxButtons.YesNo);
                if (dr == DialogResult.No)
                    return;

                value = "configuration/appSettings/add[@key = '" + txtSelectedNodeTag.Text + "']";
                if (txtSelectedNodeTag.Text == "authentication.timeout")
                {
                    value = "configuration/system.web/authentication/forms";
                    // The indexes match those used by loadWebConfigValue: forms 1, compilation 1,
                    // sessionState 2 and httpRuntime 0.
                    i = 1;
                }
                if (txtSelectedNodeTag.Text == "compilation.debug")
                {
                    value = "configuration/system.web/compilation";
                    i = 1;
                }
                if (txtSelectedNodeTag.Text == "sessionState.timeout")
                {
                    value = "configuration/system.web/sessionState";
                    i = 2;
                }
                if (txtSelectedNodeTag.Text == "httpRuntime.maxRequestLength")
                {
                    value = "configuration/system.web/httpRuntime";
                    i = 0;
                }
                // For Web.config a missing element is not created, so an absent key ends in the
                // "cannot be save" status.
                node = domWebConfig.SelectSingleNode(value); 
            }
            else
            {
                value = "/" + domConfigXML.DocumentElement.Name + "/appSettings/add[@key = '" + txtSelectedNodeTag.Text + "']";
                node = domConfigXML.SelectSingleNode(value);
                //the node doesn't exist, need to create it
                if (node == null)
                {
                    // A missing Config.xml key is appended with key first and an empty value
                    // second, so the value is Attributes[1] like every other entry.
                    XmlElement root = domConfigXML.CreateElement("add");
                    root.SetAttribute("key", txtSelectedNodeTag.Text);
                    root.SetAttribute("value", "");
                    XmlNode appSetting = domConfigXML.SelectSingleNode("/" + domConfigXML.DocumentElement.Name + "/appSettings");
                    appSetting.AppendChild(root);
                    node = domConfigXML.SelectSingleNode(value);
                }

            }
             
            if (node != null)
            {
                if (node.Attributes.Count >= 1)
                {
                    // The visible control decides the format: text is trimmed and its line breaks
                    // are joined with ";", while a checkbox writes the literal "true" or "false".
                    if (!chkValue.Visible) {

                        if (txtSelectedNodeTag.Text == "httpRuntime.maxRequestLength")
                        {
                            if (txtValue.Text.Trim() == "")
                                j = 0;
                            else
                                j = Convert.ToInt32(txtValue.Text.Trim()) * 1024;
                            // The MB value is stored as KB, e.g. 10 becomes 10240; empty input
                            // stores 0.
                            node.Attributes[i].Value = j.ToString(); 
                        }
                        else
                            node.Attributes[i].Value = txtValue.Text.Trim().Replace("\r\n",";");
                    }
                    else
                    {
                        if (chkValue.Checked) 
                            node.Attributes[i].Value = "true";
                        else
                            node.Attributes[i].Value = "false";
                    
                    }
                    // The whole document is written back to the file it came from, and
                    // Program._needRestart is then set.
                    if (txtSelectedNode.Text == "WebConfig")
                    {
                        domWebConfig.Save(WEB_CONFIG);
                    }
                    else
                    {
                        domConfigXML.Save(APP_CONFIG);
                    }
                    toolStripStatusLabel1.Text = "Changes for " + lblDescription.Text + " saved.";
                    Program._needRestart = true;
                }
            }
            else
            {
                toolStripStatusLabel1.Text = "Changes for " + lblDescription.Text + " cannot be save.";
            }



        }

        /// <summary>
        /// The section is chosen from the node Name: runtime for AppConfig, web for WebConfig,
        /// database otherwise. The default only fills the field and is not written until Save is
        /// pressed.
        /// </summary>
        private void btnLoadXMLDefault_Click(object sender, EventArgs e)
        {
            string xtable = "database";
            switch (txtSelectedNode.Text )
            {
                case "AppConfig":
                    xtable = "runtime";
                    break;
                case "WebConfig":
                    xtable = "web";
                    break;
            }
            
            if (MessageBox.Show("Are you sure you want to load default value for " + lblDescription.Text + "?", "Confirmation of action", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                string xPath = "/" + domAppSetting.DocumentElement.Name + "/defaultConfiguration/"+ xtable +"/add[@key = '" + txtSelectedNodeTag.Text + "']";
                XmlNode node = domAppSetting.SelectSingleNode(xPath);
                if (node != null)
                {
                    if (node.Attributes.Count > 0)
                    {
                        txtValue.Text  = node.Attributes["value"].Value.ToString().Replace(";","\r\n");
                        // The empty type makes setValueField reuse the type remembered in
                        // txtValue.Tag.
                        setValueField("", txtValue.Text);
                        toolStripStatusLabel1.Text = "Default value for " + lblDescription.Text + " loaded.";
                    }
                }
            }

        }


        /// <summary>
        /// Whether the error label is visible is the only state, so each click flips both labels
        /// and the button text.
        /// </summary>
        private void btnDisplayPRNotInitMsg_Click(object sender, EventArgs e)
        {
            try
            { 
                if (!lblPRNotInitialisedError.Visible)
                {
                    lblPRNotInitialisedError.Visible = true;
                    lblPRNotInitialisedErrorMsg.Visible = true;
                    btnShowPRInitialiseError.Text = "Hide Error";
                    

                }
                else
                {
                    lblPRNotInitialisedError.Visible = false;
                    lblPRNotInitialisedErrorMsg.Visible = false;
                    btnShowPRInitialiseError.Text = "Show Error";
                    
                }
            }
            catch (Exception Err)
            {
                MessageBox.Show(Err.Message + ": " + Err.StackTrace);
            }
        }



        private void fileToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }


        private void startServiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the service form owned by this window and calls its handler directly, just as
            // if its own button had been pressed.
            ApplicationService f = new ApplicationService();
            f.Show(this);
            f.btnStartTara_Click(sender, e);
        }

        private void stopServiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ApplicationService f = new ApplicationService();
            f.Show(this);
            f.btnStopTara_Click(sender, e);
        }

        private void taraWebToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Restarting the web app never shows the service form; the form is disposed right
            // after the call and a message confirms.
            ApplicationService f = new ApplicationService();
            f.btnRestartTaraWeb_Click(sender, e);
            f.Dispose();
            MessageBox.Show("Taraweb Restarted.");
        }

        private void taraServiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ApplicationService f = new ApplicationService();
            f.Show(this);
            f.btnRestartTaraServ_Click(sender, e);
        }

        private void precompileWebAppToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ApplicationService f = new ApplicationService();
            f.Show(this);
            f.btnPrecompileASPX_Click(sender, e);
        }



        private void downloadDocumentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Utility forms open modeless and owned by this window; each click creates a new
            // instance.
            Form f = new DocumentDownload();
            f.Show(this);
               
        }

        private void selleTraToADConverterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form f = new UserConverter();
            f.Show(this);
        }

        private void passwordEncoderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form f = new EncoderDisplay();
            f.Show(this);
               
        }


        private void deleteAllReviewsToolStripMenuItem_Click(object sender, EventArgs e)
        {

            Form f = new DeleteReviewData();
            f.Show(this);
        }

        private void importUsersToolStripMenuItem_Click(object sender, EventArgs e)
        {

            Form f = new ImportUsers();
            f.Show(this);
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {

        }

        private void AdminMain_ResizeEnd(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The tree fills the form height minus 55, and every panel copies that height. Panel width
        /// is form width minus tree width minus 30 (60 for the warning panel), so a 1016 wide form
        /// and a 262 wide tree give 724.
        /// </summary>
        private void resizeControl()
        {

            tvXMLTree.Height = this.Height - tvXMLTree.Top-55;


            grbXMLConfig.Height = tvXMLTree.Height;
            grbDocLog.Height=tvXMLTree.Height;
            grbJob.Height=tvXMLTree.Height;
            grbLog.Height = tvXMLTree.Height;
            grbSummary.Height = tvXMLTree.Height;
            grbLog4Net.Height = tvXMLTree.Height;
            
            grbDocLog.Width = this.Width - tvXMLTree.Width -30;
            grbJob.Width = this.Width - tvXMLTree.Width - 30;
            
            grbLog.Width = this.Width - tvXMLTree.Width - 30;
            // The log text box is sized from grbLog. grbLog and grbDocLog get the same height and
            // width formulas, so the result fits grbDocLog as well.
            txtDocLog.Height =grbLog.Height-55;
            chkAutoRefresh.Top = txtDocLog .Height + txtDocLog.Top + 10;
            btn_refresh.Top = chkAutoRefresh.Top - 3;
            lvFileList.Height = grbLog.Height - 55;
            lvFileList.Width = grbLog.Width - 30;
            btnSaveAs.Top = lvFileList.Height + lvFileList.Top + 6;
            btnEmail.Top = lvFileList.Height + lvFileList.Top + 6;
            txtDocLog.Width = grbLog.Width -15;
            grbSummary.Width = this.Width - tvXMLTree.Width - 30;
            grbLog4Net.Width = this.Width - tvXMLTree.Width - 30;
            grbXMLConfig.Width = this.Width - tvXMLTree.Width - 30;

            grbPRNotInitialisedNote.Height = tvXMLTree.Height;
            grbPRNotInitialisedNote.Width = this.Width - tvXMLTree.Width - 60;
            lblPRNotInitialisedErrorMsg.Width = grbPRNotInitialisedNote.Width - 100;
            lblPRNotInitialisedErrorMsg.Height = grbPRNotInitialisedNote.Height - 200;
            
        }
        /// <summary>
        /// Finds the entry shown in the panel by txtObjectID and returns silently if none exists.
        /// It then reschedules it: start and due become the chosen next run time, end becomes one
        /// second later, status "P", and output is cleared.
        /// </summary>
        private void btnSaveQPeriodic_Click(object sender, EventArgs e)
        {
            QueueEntry oQueueEntry;
            string condition = " ObjectID='" + txtObjectID.Text.Replace("'", "''") + "'";
            IList<DataRecord> l_record = Program._bsMgr.DataStore.GetRecordList(null, "QueueEntry", condition, new[] { new OrderByElement("ObjectId", OrderByElement.Direction.ASCENDING) });

            if (l_record.Count == 0)
            {
                return;
            }

            if (txtRepeatInterval.Text == "")
            {
                MessageBox.Show("Please specify repeat Interval in day(s)");
                return;
            }

                oQueueEntry = new QueueEntry();
                oQueueEntry.init(Program._bsMgr.BusinessObjectManager, l_record[0]);
                oQueueEntry.StartDate = dtNextRunTime.Value;
                oQueueEntry.DueDate = dtNextRunTime.Value;
                oQueueEntry.EndDate = dtNextRunTime.Value.AddSeconds(1);
                oQueueEntry.OutputText = "";
                oQueueEntry.Status = "P";
                oQueueEntry.QueueEntryType = lblType.Text;
                // Hours become seconds, e.g. 24 gives 86400. The five-digit mask caps input at
                // 99999, giving 359,996,400, which is within Int32.
                oQueueEntry.RepeatInterval = Convert.ToInt32(txtRepeatInterval.Text) * 3600  ;
                oQueueEntry.UpdateInDb();

                toolStripStatusLabel1.Text = "Periodic entry saved";
                MessageBox.Show("Periodic entry saved");


        }

        private void toolStripStatusLabel1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the web application already signed in. The access key must belong to a trusted
        /// client record; if none has it, the user may add one for this machine. The key id and
        /// the key are this install's settings Tara.AdminClient.AccessKeyId and Tara.AdminClient.AccessKey.
        /// </summary>
        private void launchWebAppToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string xmlfilename;
            // The key id and key come from this program's own application config file, not from
            // Config.xml.
            String adminClientID=ConfigurationManager.AppSettings["Tara.AdminClient.AccessKeyId"];
            String AdminAccessKey=ConfigurationManager.AppSettings["Tara.AdminClient.AccessKey"];
            String Domain = "SelleTra:NativeUser";

            string emailrootURL;

            emailrootURL = Program._bsMgr.GetConfig("Tara.Email.RootUrl");

            bool found = false;
            // The trusted client list is searched for a record whose AccessKey equals this
            // install's key.
            foreach (TrustedClient trustedclient in Program._bsMgr.TrustedClientManager.ListTrustedClients(trans: null))
            {
                if (trustedclient.AccessKey == AdminAccessKey)
                {
                    found = true;
                    break;
                }
            }

            if (found == false)
            {
                string question = "SelleTra does not have the correct \"Trusted Client\" Configuration to launch the web interface" + Environment.NewLine + "Would you like to add it now?" ;
                // Both No and Cancel end the action without adding a record.
                if (MessageBox.Show(question,null,MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                {
                    return;
                }
                //Need to work out the current system ip address
                Uri uri1 = new Uri(emailrootURL);
                //Find the IP Address
                System.Net.Sockets.Socket socket;
                
                // A connection is opened to the root URL's host and port only to learn which local
                // address the system uses to reach it. IPv6 is tried first with IPv4 as fallback;
                // if IPv4 also fails, the exception leaves this handler.
                try
                {
                    socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetworkV6, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.IP);
                    socket.Connect(uri1.Host, uri1.Port);
                }
                catch (Exception exIPv6)
                {
                    
                    socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.IP);
                    socket.Connect(uri1.Host, uri1.Port);
                }
                
                System.Net.IPAddress ipaddr;
                // The socket's local address becomes the trusted client's IP address; the netmask
                // is stored empty.
                ipaddr = ((System.Net.IPEndPoint)socket.LocalEndPoint).Address;
                socket.Disconnect(false);

                TrustedClient oTrustedClient = (TrustedClient)Program._bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(TrustedClient));
                oTrustedClient.AccessKey = AdminAccessKey;
                oTrustedClient.IPAddress = ipaddr.ToString();
                oTrustedClient.Netmask = "";
                oTrustedClient.ServiceRef = "services/taraws3.asmx";
                oTrustedClient.Title = "Admin Application";
                oTrustedClient.UpdateInDb();
            }


            TaraWS3.TaraWS3 oWS = new TaraWS3.TaraWS3();

            oWS.Url = emailrootURL + "/Services/TaraWS3.asmx";

            // The login is read from the row with ObjectID '1'. If there is no row the login stays
            // empty, and with several rows the last one wins.
            String sqlStr_login = "Select SubjectRefL FROM T_SubjectExtSource WHERE ObjectID='1';";
            String login="";
            try
            {
                RdbManager rdbManager = Program._bsMgr.RdbManager;
                RdbSelect rdbSelect = rdbManager.GetSelect(sqlStr_login);
                try
                {
                    try
                    {

                        while (rdbSelect.Reader.Read())
                        {
                            login = rdbSelect.Reader["SubjectRefL"].ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A read error is shown, but impersonation is still attempted with
                        // whatever login was read.
                        MessageBox.Show("Unable to get remote login system admin account.\nWeb URL:[" + emailrootURL + "]\n" + ex.Message);
                    }
                }
                finally
                {
                    rdbManager.CloseSelect(rdbSelect);
                }

                // Impersonate takes the key id, the fixed domain and the login, and returns the
                // value used as the login context id in the page URL.
                xmlfilename = oWS.Impersonate(adminClientID, Domain, login);
            }
            catch (Exception ex)
            {
                // Any failure in the select or in the web service call shows the URL and message
                // and stops before a browser is started.
                MessageBox.Show("Unable to impersonate remote login.\nWeb URL:[" + emailrootURL + "]\n" + ex.Message);
                return;
            }

            string fullURL = emailrootURL + "/main/default.aspx?logincontextid=" + xmlfilename;
            // The finished URL is passed to Process.Start.
            System.Diagnostics.Process.Start(fullURL);

        
        }


        private void tvXMLTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Acts only while the last mouse click was a left click.
            if (_LeftMouseClick)
            {
                TreeView xtn = (TreeView)sender;
                TreeNode tn = xtn.SelectedNode;
                TreeNodeAction(tn);
            }
        }

        /// <summary>
        /// Returns the part before the first '-', e.g. "SomeKey-Integer" gives "SomeKey". A tag
        /// without '-' is returned whole.
        /// </summary>
        private string getTagName(string tag) {
            if (tag.IndexOf("-") != -1)
            {
                return tag.Substring(0, tag.IndexOf("-"));
            }
            else
                return tag;
        }

        /// <summary>
        /// Central dispatch for both selection and expansion. It stores the node Name and key for
        /// the save handlers, stops the log timer and unchecks auto refresh, shows the right panel,
        /// and loads its data. File nodes share one Name per log type, so one case covers every
        /// file. Expanding a branch reruns its loader, e.g. expanding Queue reruns all three
        /// queries.
        /// </summary>
        private void TreeNodeAction(TreeNode tn)
        {
            string name = tn.Name;
            txtSelectedNode.Text = name;
            if (tn.Tag  == null)
                txtSelectedNodeTag.Text = "";
            else
                txtSelectedNodeTag.Text = getTagName (tn.Tag.ToString());

            // Because auto refresh is unchecked here and viewLog restarts the timer only when it
            // is checked, a newly selected file is never refreshed until the user checks the box
            // again.
            tmrViewLog.Enabled = false;
            chkAutoRefresh.Checked = false;
            switch (name)
            { 
                case "tnQueue":
                    setControlGroup("None");
                    loadQueueTree();
                    break;
                case "tnQPeriodic":
                    setControlGroup("None");
                    loadQueueByType(tnQPeriodic);
                    break;
                case "tnQPeriodicEntry":
                    setControlGroup("QPeriodic");
                    lblQueueCaption.Text = tn.ToolTipText;
                    loadQueueValue(tn.Tag.ToString());
                    
                    break;
                case "tnQDoc":
                    setControlGroup("None");
                    loadQueueByType(tn);
                    break;
                case "tnQDocEntry":
                    setControlGroup("QDocEntry");
                    loadDocLogValue(tn);
                    break;

                case "tnQEmail":
                    setControlGroup("None");
                    lblQueueCaption.Text = tn.ToolTipText;
                    loadQueueByType(tnQEmail);
                    break;
                case "tnQEmailEntry":
                    setControlGroup("None");
                    lblQueueCaption.Text = tn.ToolTipText;
                    loadQueueByType(tnQDoc);
                    break;
                case "tnLog":
                    setControlGroup("None");
                    loadLogTree();
                    break;
                case "tnLogError":
                    setControlGroup("Log");
                    loadLogTree();
                    loadLogToList(name);
                    break;
                case "tnLogErrorFile":
                    setControlGroup("QDocEntry");
                    loadErrorLogValue(tn);
                    break;
                case "tnLogService":
                    setControlGroup("Log");
                    loadLogTree();
                    loadLogToList(name);
                    break;
                case "tnLogServiceFile":
                    setControlGroup("QDocEntry");
                    loadErrorLogValue(tn);
                    break;
                case "tnLogWeb":
                    setControlGroup("Log");
                    loadLogTree();
                    loadLogToList(name);
                    break;
                case "tnLogWebFile":
                    setControlGroup("QDocEntry");
                    loadErrorLogValue(tn);
                    break;
                case "tnConfigWeb":
                    setControlGroup("None");
                    break;
                case "tnConfigApp":
                    setControlGroup("None");
                    break;
                case "tnConfig":
                    setControlGroup("Summary");
                    break;
                case "tnConfigSystem":
                    setControlGroup("None");
                    break;
                case "AppConfig":
                    setControlGroup("AppConfig");
                    loadAppConfigValue(tn);
                    break;
                case "WebConfig":
                    setControlGroup("WebConfig");
                    loadWebConfigValue(tn);
                    break;
                case "tnLog4Net":
                    setControlGroup("None");
                    break;
                case "tnLog4NetService":
                    setControlGroup("Log4Net");
                    loadLog4NetConfigValue(tn);
                    break;
                case "tnLog4NetWeb":
                    setControlGroup("Log4Net");
                    loadLog4NetConfigValue(tn);
                    break;
            }
        }

        private void statusStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void tvXMLTree_MouseClick(object sender, MouseEventArgs e)
        {
            // Any button other than left, including middle, counts as not left.
            if (e.Button.ToString() == "Left")
            {
                _LeftMouseClick = true;
            }
            else
            {
                _LeftMouseClick = false;
            }



        }

        /// <summary>
        /// Queues a one-off copy of the periodic entry shown. It loads the entry, sets start and
        /// end to now, due to one second from now, StringParam1 "runonce", status "Q" and
        /// RepeatInterval null. It then clears ObjectID and allocates a new one before UpdateInDb,
        /// so the write goes to a different id from the periodic entry shown.
        /// </summary>
        private void btnRunImmediately_Click(object sender, EventArgs e)
        {
            QueueEntry oQueueEntry;
            string condition = " ObjectID='" + txtObjectID.Text.Replace("'", "''") + "'";
            IList<DataRecord> l_record = Program._bsMgr.DataStore.GetRecordList(null, "QueueEntry", condition, new[] { new OrderByElement("ObjectId", OrderByElement.Direction.ASCENDING) });

            if (l_record.Count == 0)
            {
                return;
            }
            
            oQueueEntry = new QueueEntry();
            oQueueEntry.init(Program._bsMgr.BusinessObjectManager, l_record[0]);
            oQueueEntry.StartDate = DateTime.Now ;
            oQueueEntry.EndDate = DateTime.Now ;
            oQueueEntry.DueDate = DateTime.Now.AddSeconds (1);
            oQueueEntry.StringParam1 = "runonce";
            oQueueEntry.OutputText = "";
            oQueueEntry.Status = "Q";
            oQueueEntry.QueueEntryType = lblType.Text;
            oQueueEntry.setProperty("ObjectID", "");
            oQueueEntry.setProperty("RepeatInterval", null);

            
            oQueueEntry.AllocateNewObjectId();
            oQueueEntry.UpdateInDb();

            toolStripStatusLabel1.Text = "Periodic entry saved";
            MessageBox.Show("Periodic entry placed in queue");


        }


        private void txtValue_TextChanged(object sender, EventArgs e)
        {

        }



        private void txtValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The check is case-sensitive, unlike setValueField, so it applies only when the tag
            // is exactly "Integer".
            if (txtValue.Tag.ToString() == "Integer")
            {
                if (e.KeyChar.ToString() == "\b") return;
                int j;
                if (e.KeyChar.ToString() == "0")
                {
                }
                else
                {
                    // Backspace and '0' pass. Any other key is parsed, and a non-digit parses to
                    // 0, so it is replaced with '\0' and swallowed; digits 1 to 9 parse to
                    // non-zero and pass.
                    int.TryParse(e.KeyChar.ToString(), out j);
                    if (j == 0)
                    {
                        e.KeyChar = '\0';
                        txtValue.Focus();
                    }

                }

            }

        }

        /// <summary>
        /// Puts the default level from defaultConfiguration/Log4Net into the combo only; nothing is
        /// written until Save is pressed.
        /// </summary>
        private void btnLog4NetLoadDefault_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to load default value for " + strLog4NetValue  + "?", "Confirmation of action", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                string xPath = "/" + domAppSetting.DocumentElement.Name + "/defaultConfiguration/Log4Net/add[@key = '" + txtSelectedNodeTag.Text + "']";
                XmlNode node = domAppSetting.SelectSingleNode(xPath);
                if (node != null)
                {
                    if (node.Attributes.Count > 0)
                    {
                        cboLog4NetValue.Text = node.Attributes["value"].Value.ToString();
                        toolStripStatusLabel1.Text = "Default value for " + strLog4NetValue + " loaded.";
                    }
                }
            }


        }

        private void AdminMain_MaximumSizeChanged(object sender, EventArgs e)
        {

        }

        private void AdminMain_Resize(object sender, EventArgs e)
        {
            resizeControl();    
        }

        /// <summary>
        /// txtSelectedNode holds the logging node's tag here, since loadLog4NetConfigValue
        /// overwrote the Name. Only root/level is changed, then the whole file is saved and
        /// Program._needRestart is set.
        /// </summary>
        private void btnLog4NetSave_Click(object sender, EventArgs e)
        {
            XmlNode node;


            if (txtSelectedNode.Text == "Log4NetService")
            {
                string xPath = "log4net/root/level";
                node = domLog4NetServiceConfig.SelectSingleNode(xPath);
            }
            else
            {
                string xPath = "log4net/root/level";
                node = domLog4NetWebConfig.SelectSingleNode(xPath);
                
            }
            if (node != null)
            {
                node.Attributes["value"].Value = cboLog4NetValue.Text;
                if (txtSelectedNode.Text == "Log4NetService")
                {
                    domLog4NetServiceConfig.Save(LOG4NETSERVICE_CONFIG);
                }
                else
                {
                    domLog4NetWebConfig.Save(LOG4NETWEB_CONFIG);
                }
                toolStripStatusLabel1.Text = "Changes for " + strLog4NetValue + " saved.";
                Program._needRestart = true;
            }
        }

        private void lblLog4NetTooltips_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs every 2000 ms while enabled and rereads the whole file from the start. The timer is
        /// only enabled after viewLog has stored a path in Tag.
        /// </summary>
        private void tmrViewLog_Tick(object sender, EventArgs e)
        {
            if (tmrViewLog.Tag.ToString() != "")
            {
                txtDocLog.Clear();

                    try
                    {
                        viewLog(tmrViewLog.Tag.ToString());
                    }
                    catch (Exception err)
                    {
                        statusStrip1.Text  = "Error Refreshing";
                    }

            }
        }

        /// <summary>
        /// Checking the box only enables the timer. After unchecking, the next tick still runs, and
        /// viewLog then leaves the timer stopped.
        /// </summary>
        private void chkAutoRefresh_CheckedChanged(object sender, EventArgs e)
        {
            if (chkAutoRefresh.Checked)
                tmrViewLog.Enabled = true;
        }

        private void tvXMLTree_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Expanding a node with a left click reruns its action, which reloads that branch's
            // children.
            if (_LeftMouseClick)
            {
                TreeNode tn = e.Node;
                TreeNodeAction(tn);
            }
        }

        private void textBox2_TextChanged(object sender, EventArgs e)
        {

        }

        private void btn_refresh_Click(object sender, EventArgs e)
        {
            try
            {
                txtDocLog.Clear();
                // Rereads the last file viewed. Before any file has been viewed, Tag is null and
                // the resulting exception is caught.
                viewLog(tmrViewLog.Tag.ToString());
            }
            catch (Exception err)
            {
                statusStrip1.Text = "Error Refreshing";
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {

            System.Windows.Forms.Application.Exit();

        }

        public bool IsNumeric(string numberString)
        {
            double result;
            // NumberStyles.Integer allows surrounding whitespace and a leading sign but no decimal
            // point or group separators, so " -3 " is true and "1.5" is false.
            return double.TryParse(numberString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
        }
    }
}
