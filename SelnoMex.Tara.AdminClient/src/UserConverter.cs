/*
 * Runs a Windows Forms tool that finds native user subjects, matches each one by e-mail address to
 * a user in the AD directory connector, and generates SQL that moves each matched subject's
 * external-source row to the AD login and deletes its native credentials. The constructor first
 * checks that a directory connector assembly is loaded. The login control then raises Connected,
 * which supplies the BSManager, and Login, which supplies the LoginContext and shows the search
 * controls. Searching fills the list view and SubjectDT. Each checkbox change syncs SubjectDT and
 * regenerates the SQL text. Convert runs the lines of that text box as they stand at click time,
 * not the rows of SubjectDT.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.DirectorySystemConnector;
using Selnomex.Tara.SystemConnectorCommon;

namespace SelnoMex.Tara.AdminClient
{
    public class UserConverter : Form
    {
        /// <summary>
        /// Holds "connector name:first login source value" and is recomputed on every population; a
        /// subject whose ExtSource equals it already logs in through AD.
        /// </summary>
        private String adExtSource = "";
        /// <summary>
        /// Created only when the connector assembly is found; LogMessage and the log viewer both
        /// depend on it.
        /// </summary>
        private readonly List<String> _log;
        /// <summary>
        /// Fetched from the BSManager on the first population and reused afterwards.
        /// </summary>
        private ActiveDirectorySystemConnector _adsysCon;

        private BSManager _bsMgr;
        private Button cmdClose;
        private Button cmdConvert;
        private Button cmdSearch;
        private Button cmdShowLog;
        private CheckBox chkSelectAll;
        private CheckBox chkUsersNotEnabled;

        private IContainer components;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        /// <summary>
        /// Set by the Login event; GetSubject and FindExternalUsers need it, so a search cannot run
        /// before login.
        /// </summary>
        private LoginContext _loginContext;
        private ListView lv_Subjects;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader5;
        private ImageList imageList1;
        private RdbManager _rdbMgr;
        private GroupBox grpLegend;
        private GroupBox grpUserSearch;
        private Label lblUserName;
        private TextBox txt_UserNameSearch;
        private TextBox txtSQLStatements;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tssl_Connected;
        private ColumnHeader columnHeader1;
        private CheckBox chkNonNativePRUsers;
        /// <summary>
        /// Holds one row per convertible subject. ObjectId is the SubjectExtSource row to update.
        /// ExtSource, ExtRef and SubjectRefNew come from the matched AD user, and SubjectRefL is
        /// the current lower-case ref used to delete the native user.
        /// </summary>
        private DataTable SubjectDT;
        private ColumnHeader columnHeader4;
        private SysadminLogin sysadminLogin;
        private bool DirectorySysConnectorExists = false;
        private Label txtWarning;
        private ColumnHeader columnHeader6;
        private Label txtMessage;

        public UserConverter()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it toggles controls that the designer code
            // creates.
            CheckForADConfiguration();

            if (DirectorySysConnectorExists)
            {
                _log = new List<string>();
                // The login control writes its messages into the same in-memory log that Show Log
                // displays.
                sysadminLogin.LogMessageHandler = LogMessage;   
                CreateSubjectTable();
            }        
        }

        /// <summary>
        /// Counts only assemblies already loaded into the AppDomain whose full name contains the
        /// text; an assembly that is not yet loaded is treated as absent. When none is found, the
        /// login control is hidden, and only the message and Close stay visible.
        /// </summary>
        private void CheckForADConfiguration()
        {
            Cursor = Cursors.WaitCursor;

            foreach (Assembly loAssembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (loAssembly.FullName.Contains("DirectorySystemConnector"))
                {
                    DirectorySysConnectorExists = true;
                    break;
                }
            }

            if (!DirectorySysConnectorExists)
            {
                sysadminLogin.Visible = false;
                txtWarning.Visible = false;
                txtMessage.Visible = true;
                cmdClose.Visible = true;
            }
           
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// The column order here must match the argument order of SubjectDT.Rows.Add in
        /// PopulateSubjectList.
        /// </summary>
        private void CreateSubjectTable()
        {
            SubjectDT = new DataTable("subjects");

            SubjectDT.Columns.Add("Checked", typeof(bool));
            SubjectDT.Columns.Add("ObjectId", typeof(int));
            SubjectDT.Columns.Add("ExtSource", typeof(string));
            SubjectDT.Columns.Add("ExtRef", typeof(string));
            SubjectDT.Columns.Add("SubjectRefL", typeof(string));
            SubjectDT.Columns.Add("SubjectRefNew", typeof(string));
        }

        private void cmdShowLog_Click(object sender, EventArgs e)
        {
            // The viewer receives a snapshot array, so messages logged after it opens do not
            // appear.
            InternalLogViewer loViewer = new InternalLogViewer {txt_Log = { Lines = _log.ToArray() }};
            loViewer.ShowDialog();
        }

        private void LogMessage(String message)
        {
            _log.Add(message);
        }

        /// <summary>
        /// Quotes are doubled and '*' becomes the SQL wildcard. For example, "j*" gives
        /// s.SubjectRef like ('j%'), while "jo" with no star gives like ('%jo%'). Each unchecked
        /// option adds a filter: only active subjects, and only the native ext source.
        /// </summary>
        private IList<SubjectExtSource> GetSubjectExtSources(String UserSearchString, bool IncludeNonNativeUsers, bool IncludeNonActiveUsers)
        {
            string whereClause;

            if (UserSearchString.Contains("*"))
                whereClause = string.Format("s.SubjectRef like ('{0}')", UserSearchString.Replace("'", "''")).Replace("*", "%");
            else
                whereClause = string.Format("s.SubjectRef like ('%{0}%')", UserSearchString.Replace("'", "''"));

            if (!IncludeNonActiveUsers)
                whereClause += " and s.Active = 1";

            if (!IncludeNonNativeUsers)
                whereClause += " and s.ExtSource = 'SelleTra:NativeUser'";

            return _bsMgr.BusinessObjectManager.GetObjectList<SubjectExtSource>(null, "SubjectExtSource", "s", null, whereClause, null);
        }

        /// <summary>
        /// Returns true when the subject already has a SubjectExtSource row for that source; a null
        /// ExtSource is compared as an empty string.
        /// </summary>
        private bool subjectExtSourceExists(int SubjectId, string ExtSource)
        {
            string whereClause = string.Format("s.SubjectId = '{0}' and s.ExtSource = '{1}'", SubjectId.ToString(), (ExtSource ?? "").Replace("'", "''"));           

            IList<SubjectExtSource> subExtSources = _bsMgr.BusinessObjectManager.GetObjectList<SubjectExtSource>(null, "SubjectExtSource", "s", null, whereClause, null);

            return (subExtSources.Count > 0);
        }

        private void cmdSearch_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Logs the filter settings before searching, so the log shows which options
                // produced the list.
                LogMessage("Search users (search string: " + txt_UserNameSearch.Text + ", non native: " + Convert.ToString(chkNonNativePRUsers.Checked) + ", not enabled: " + Convert.ToString(chkUsersNotEnabled.Checked) + ".......");
                PopulateSubjectList();
            }
            catch (Exception ex)
            {
                // Any failure, including a missing BSManager or LoginContext before login, ends in
                // this message box; the cursor is still restored afterwards.
                MessageBox.Show(@"Unable to search for users " + ex.Message, @"SelleTra");
            }
            Cursor = Cursors.Arrow;
        }

        private void cmdConvert_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Nothing runs unless the user answers Yes.
                DialogResult response = MessageBox.Show(@"Are you sure you want to convert the selected Native SelleTra users to Active Directory users?", @"PR to AD Converter", MessageBoxButtons.YesNo);

                if (response == DialogResult.Yes)
                {
                    LogMessage("Converting AD users to PR Users...................");
                    RdbTransaction tr = null;
                    _rdbMgr = _bsMgr.RdbManager;
                    // Uses the text box lines, so manual edits in the box are executed as they
                    // appear; only lines that are exactly empty are skipped.
                    string[] sqlStatements = txtSQLStatements.Lines;
                    try
                    {
                        // All statements share one transaction. If any UpdateRows call throws, the
                        // commit is skipped and the error reaches the outer message box.
                        tr = _rdbMgr.GetTransaction();
                        foreach (string s in sqlStatements)
                        {
                            if (s != "")
                            {
                                _rdbMgr.UpdateRows(tr, s);
                                LogMessage("  '" + s + "' - Executed");                                
                            }
                        }
                        LogMessage("  transaction committed - Executed");
                        _rdbMgr.CommitTransaction(tr); // Write to DB
                    }
                    finally
                    {
                        // The transaction is closed whether or not it was committed.
                        if (tr != null) _rdbMgr.CloseTransaction(tr);
                    }
                   
                    LogMessage("......................convertion complete");
                    // Re-runs the search with the current filters, so converted subjects reappear
                    // with their new ext source.
                    PopulateSubjectList();
                    LogMessage("Subjects Refreshed");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(@"Unable to convert users " + ex.Message, @"SelleTra");
            }
            Cursor = Cursors.Arrow;
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Classifies each found subject with a list icon whose index follows the imageList1 keys:
        /// 1 means already AD, 3 means can convert, and 4 means cannot convert. Only icon-3
        /// subjects get a SubjectDT row and can therefore produce SQL.
        /// </summary>
        private void PopulateSubjectList()
        {
            IList<SubjectExtSource> subjectExtSources = GetSubjectExtSources(txt_UserNameSearch.Text, chkNonNativePRUsers.Checked, chkUsersNotEnabled.Checked);
            // Only a null result counts as no users; an empty list still clears and repopulates
            // the view.
            if (subjectExtSources == null)
            {
                LogMessage("No users found");
                return;
            }

            if (_adsysCon == null)
                _adsysCon = (ActiveDirectorySystemConnector)_bsMgr.GetSystemConnector(ActiveDirectorySystemConnector.Adconnectorname);

            // Only the first login source is used. With connector name "AD" and source value
            // "corp", this gives "AD:corp".
            adExtSource = _adsysCon.DTO.ConnectorName + ":" + _adsysCon.DTO.LoginSources[0].Value;
            
            // The list view and SubjectDT are cleared together, so rows from an earlier search
            // cannot produce SQL.
            lv_Subjects.Items.Clear();
            SubjectDT.Rows.Clear();
            
            chkSelectAll.Enabled = true;
            foreach (SubjectExtSource subjectExtSource in subjectExtSources)
            {
                ListViewItem listViewItem = new ListViewItem(subjectExtSource.SubjectRef) {ImageIndex = 2};
                // Makes one server call per subject to get the mail address and full name shown
                // below.
                SubjectDTO subject = _bsMgr.GetSubject(_loginContext, subjectExtSource.SubjectId,true);
                listViewItem.Selected = false;

                String ConversionNotes = "";

                // Subject 1 is marked first. If its ExtSource equals adExtSource, the icon becomes
                // 1 but this note remains. If it is non-native, the note is replaced. The third
                // branch excludes it either way.
                if (subjectExtSource.SubjectId == 1)
                {
                    listViewItem.ImageIndex = 4; // Cannot convert
                    ConversionNotes = "Cannot convert SysAdmin";
                }

                if (subjectExtSource.ExtSource == adExtSource)// Already a valid AD subject - can not be converted
                {
                    listViewItem.ImageIndex = 1;
                }
                else if (subjectExtSource.ExtSource != "SelleTra:NativeUser")// Subject is not a native user - can not be converted
                {
                    listViewItem.ImageIndex = 4; // Cannot convert
                    ConversionNotes = "Non-native PR user";
                }
                else if (subjectExtSource.SubjectId != 1)// Do not convert the System Admin!!!
                {
                    // Looks up the subject's mail address in the AD source; exactly one match is
                    // required to convert.
                    ExternalUserDTO[] foundExternalUsers = _bsMgr.FindExternalUsers(_loginContext, adExtSource, subject.MailAddress, null, null, false);
                
                    if (foundExternalUsers.Length == 1)// Found a matching AD user
                    {
                        SubjectDTO adSubject = SyncSupport.ConvertExternalUserToSubjectDto(foundExternalUsers[0]);
                        
                        // A subject that already has a row for the matched AD source is marked as
                        // not convertible instead of being given a second row.
                        if (subjectExtSourceExists(subjectExtSource.SubjectId,adSubject.LoginSources[0].ExtSource))
                        {
                            listViewItem.ImageIndex = 4;
                            LogMessage("User " + subjectExtSource.SubjectRef + " already authenticated against source " + adSubject.LoginSources[0].ExtSource);
                            ConversionNotes = "Already AD authenticated";
                        }
                        else
                        {
                            listViewItem.ImageIndex = 3;// Can be converted
                            // New convertible items start with the same checked state as Select
                            // all.
                            listViewItem.Checked = chkSelectAll.Checked;
                            LogMessage("Found user " + subjectExtSource.SubjectRef + " with DN " + subjectExtSource.ExtRef);
                            ConversionNotes = "Ready to convert";

                            // Values are passed in the CreateSubjectTable column order;
                            // SubjectRefNew is the AD user's SubjectRef.
                            SubjectDT.Rows.Add(chkSelectAll.Checked, subjectExtSource.ObjectId,  adSubject.LoginSources[0].ExtSource, adSubject.LoginSources[0].ExtRef, subjectExtSource.SubjectRefL, adSubject.LoginSources[0].SubjectRef);                        
                        }
                    }
                    else if (foundExternalUsers.Length == 0)// Did not find an AD user
                    {
                        listViewItem.ImageIndex = 4;// Cannot convert
                        LogMessage("No items found for email address " + subject.MailAddress);
                        ConversionNotes = "No matching AD e-mail";
                    }
                    else// Found multiple matching AD users
                    {
                        listViewItem.ImageIndex = 4;// Cannot convert
                        LogMessage(foundExternalUsers.Length + " items found for email address " + subject.MailAddress);
                        ConversionNotes = foundExternalUsers.Length + " AD users with email address " + subject.MailAddress;
                    }
                }

                // Sub-item order is username (the item text), email, full name, notes, ext source,
                // ObjectId, so index 5 is the ObjectId that the check handlers look up.
                if (subjectExtSource.Active)
                    listViewItem.SubItems.Add(subject.MailAddress);
                else
                    listViewItem.SubItems.Add(subject.MailAddress + "   NOT ENABLED");
                
                listViewItem.SubItems.Add(subject.FullName);
                listViewItem.SubItems.Add(ConversionNotes);// Conversion notes

                listViewItem.SubItems.Add(subjectExtSource.ExtSource);
                listViewItem.SubItems.Add(subjectExtSource.ObjectId.ToString());            
                lv_Subjects.Items.Add(listViewItem);

            }
            // Builds the initial SQL from the rows whose checked state came from Select all.
            RefreshSQLTextBox();

            cmdSearch.Enabled = true;
            cmdConvert.Enabled = true;
        }

        /// <summary>
        /// Rebuilds the whole text from SubjectDT, so any manual edits are discarded. A checked row
        /// with ObjectId 42, ExtSource "AD:corp", SubjectRefNew "UserA" and SubjectRefL "usera"
        /// yields UPDATE ... SubjectRef='UserA',SubjectRefL='usera' WHERE ObjectId=42; followed by
        /// DELETE FROM T_NativeUser WHERE Username='usera';.
        /// </summary>
        private void RefreshSQLTextBox()
        { 
            txtSQLStatements.Text = "";
            foreach (DataRow row in SubjectDT.Rows)
            {
                if (Convert.ToBoolean(row["Checked"]))
                {
                    // SubjectRefL is written as the invariant lower-case form of the new ref, and
                    // quotes are doubled in each string value.
                    String UpdateSql = string.Format("UPDATE T_SubjectExtSource SET ExtRef='{0}',ExtSource='{1}',SubjectRef='{2}',SubjectRefL='{3}' WHERE ObjectId={4}", row["ExtRef"].ToString().Replace("'", "''"), row["ExtSource"].ToString().Replace("'", "''"), row["SubjectRefNew"].ToString().Replace("'", "''"), row["SubjectRefNew"].ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''"), row["ObjectId"]);
                    txtSQLStatements.Text = txtSQLStatements.Text + UpdateSql + ";" + Environment.NewLine;
                    
                    String DeleteSql = string.Format("DELETE FROM T_NativeUser WHERE Username='{0}'", row["SubjectRefL"].ToString().Replace("'", "''"));
                    txtSQLStatements.Text = txtSQLStatements.Text + DeleteSql + ";" + Environment.NewLine;
                }
            }
        }

        /// <summary>
        /// Items with icon 3 follow the checkbox, and every other item is forced unchecked. Each
        /// Checked change also raises lv_Subjects_ItemChecked, which already syncs the row, so the
        /// lookup below repeats that work.
        /// </summary>
        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem listViewItem in lv_Subjects.Items)
            {
                if (listViewItem.ImageIndex == 3)// can be converted
                {
                    if (listViewItem.Checked != chkSelectAll.Checked)
                        listViewItem.Checked = chkSelectAll.Checked;
                }
                else
                {
                    if (listViewItem.Checked)
                        listViewItem.Checked = false;
                }

                // Items without a SubjectDT row, such as those that cannot be converted, match
                // nothing here and are skipped.
                DataRow[] rows = SubjectDT.Select("ObjectId = '" + listViewItem.SubItems[5].Text + "'");
                if (rows.Length > 0)
                    rows[0]["Checked"] = listViewItem.Checked;
            }

            RefreshSQLTextBox();
        }

        #region Nested type: UpgradeSubject

        private delegate void UpgradeSubject(Subject oldSubject, SubjectDTO newSubject);

        #endregion

        /// <summary>
        /// Connected comes before Login and provides the BSManager that every search and conversion
        /// uses.
        /// </summary>
        private void sysadminLogin_Connected()
        {
            _bsMgr = sysadminLogin.BSManager;
        }

        /// <summary>
        /// Replaces the login control with the working controls; Convert stays disabled until a
        /// search has populated the list.
        /// </summary>
        private void sysadminLogin_Login()
        {   
            _loginContext = sysadminLogin.LoginContext;
            tssl_Connected.Text = @"Logged in to SelleTra Server " + sysadminLogin.ServerVersion + @" as " + sysadminLogin.adminUserName;

            sysadminLogin.Visible = false;
            txtWarning.Visible = false;
            lv_Subjects.Visible = true;
            chkSelectAll.Visible = true;
            cmdConvert.Visible = true;
            cmdClose.Visible = true;
            grpLegend.Visible = true;
            grpUserSearch.Visible = true;
            txtSQLStatements.Visible = true;
            cmdShowLog.Visible = true;
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Only convertible subjects have rows, so checking any other item changes no SQL.
        /// "Un-selected" messages are suppressed while the wait cursor shows, as during a search
        /// that is clearing and refilling the list.
        /// </summary>
        private void lv_Subjects_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            DataRow[] rows = SubjectDT.Select("ObjectId = '" + e.Item.SubItems[5].Text + "'");
            if (rows.Length > 0)
            {
                if (Convert.ToBoolean(rows[0]["Checked"]) != e.Item.Checked)
                {
                    rows[0]["Checked"] = e.Item.Checked;

                    if (e.Item.Checked)
                        LogMessage("User " + e.Item.SubItems[0].Text + " - selected");
                    else if (Cursor != Cursors.WaitCursor)
                        LogMessage("User " + e.Item.SubItems[0].Text + " - un-selected");
                }
            }

            // Runs even when the checked state matches, so every check event rewrites the SQL
            // text.
            RefreshSQLTextBox();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. Most working controls start hidden until login, and
        /// the order of the imageList1 keys sets the icon indices used by the classification logic.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserConverter));
            label5 = new System.Windows.Forms.Label();
            imageList1 = new System.Windows.Forms.ImageList(components);
            label4 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            grpLegend = new System.Windows.Forms.GroupBox();
            label3 = new System.Windows.Forms.Label();
            cmdClose = new System.Windows.Forms.Button();
            cmdShowLog = new System.Windows.Forms.Button();
            statusStrip1 = new System.Windows.Forms.StatusStrip();
            tssl_Connected = new System.Windows.Forms.ToolStripStatusLabel();
            lv_Subjects = new System.Windows.Forms.ListView();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            columnHeader3 = new System.Windows.Forms.ColumnHeader();
            columnHeader4 = new System.Windows.Forms.ColumnHeader();
            columnHeader6 = new System.Windows.Forms.ColumnHeader();
            columnHeader5 = new System.Windows.Forms.ColumnHeader();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            txtSQLStatements = new System.Windows.Forms.TextBox();
            chkSelectAll = new System.Windows.Forms.CheckBox();
            cmdSearch = new System.Windows.Forms.Button();
            cmdConvert = new System.Windows.Forms.Button();
            grpUserSearch = new System.Windows.Forms.GroupBox();
            chkNonNativePRUsers = new System.Windows.Forms.CheckBox();
            chkUsersNotEnabled = new System.Windows.Forms.CheckBox();
            txt_UserNameSearch = new System.Windows.Forms.TextBox();
            lblUserName = new System.Windows.Forms.Label();
            txtWarning = new System.Windows.Forms.Label();
            txtMessage = new System.Windows.Forms.Label();
            sysadminLogin = new SysadminLogin();
            grpLegend.SuspendLayout();
            statusStrip1.SuspendLayout();
            grpUserSearch.SuspendLayout();
            SuspendLayout();
            // 
            // label5
            // 
            label5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label5.ImageIndex = 2;
            label5.ImageList = imageList1;
            label5.Location = new System.Drawing.Point(6, 19);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(120, 13);
            label5.TabIndex = 4;
            label5.Text = "      Not checked";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // imageList1
            // 
            imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = System.Drawing.Color.Transparent;
            imageList1.Images.SetKeyName(0, "forbidden.png");
            imageList1.Images.SetKeyName(1, "check.png");
            imageList1.Images.SetKeyName(2, "bullet_ball_grey.png");
            imageList1.Images.SetKeyName(3, "bullet_square_green.png");
            imageList1.Images.SetKeyName(4, "bullet_square_red.png");
            // 
            // label4
            // 
            label4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label4.ImageIndex = 1;
            label4.ImageList = imageList1;
            label4.Location = new System.Drawing.Point(6, 58);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(120, 13);
            label4.TabIndex = 3;
            label4.Text = "      Converted";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            label6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label6.ImageIndex = 0;
            label6.ImageList = imageList1;
            label6.Location = new System.Drawing.Point(6, 71);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(120, 13);
            label6.TabIndex = 5;
            label6.Text = "      Failed to convert";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            label2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label2.ImageIndex = 4;
            label2.ImageList = imageList1;
            label2.Location = new System.Drawing.Point(6, 45);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(132, 13);
            label2.TabIndex = 2;
            label2.Text = "      Cannot be converted";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // grpLegend
            // 
            grpLegend.Controls.Add(label6);
            grpLegend.Controls.Add(label5);
            grpLegend.Controls.Add(label4);
            grpLegend.Controls.Add(label2);
            grpLegend.Controls.Add(label3);
            grpLegend.Location = new System.Drawing.Point(638, 12);
            grpLegend.Name = "grpLegend";
            grpLegend.Size = new System.Drawing.Size(172, 91);
            grpLegend.TabIndex = 25;
            grpLegend.TabStop = false;
            grpLegend.Text = "Legend";
            grpLegend.Visible = false;
            // 
            // label3
            // 
            label3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label3.ImageIndex = 3;
            label3.ImageList = imageList1;
            label3.Location = new System.Drawing.Point(6, 32);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(120, 13);
            label3.TabIndex = 1;
            label3.Text = "      Can be converted";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmdClose
            // 
            cmdClose.Location = new System.Drawing.Point(720, 468);
            cmdClose.Name = "cmdClose";
            cmdClose.Size = new System.Drawing.Size(90, 23);
            cmdClose.TabIndex = 23;
            cmdClose.Text = "&Close";
            cmdClose.UseVisualStyleBackColor = true;
            cmdClose.Visible = false;
            cmdClose.Click += cmdClose_Click;
            // 
            // cmdShowLog
            // 
            cmdShowLog.Location = new System.Drawing.Point(18, 468);
            cmdShowLog.Name = "cmdShowLog";
            cmdShowLog.Size = new System.Drawing.Size(132, 23);
            cmdShowLog.TabIndex = 22;
            cmdShowLog.Text = "Show Log";
            cmdShowLog.UseVisualStyleBackColor = true;
            cmdShowLog.Visible = false;
            cmdShowLog.Click += cmdShowLog_Click;
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tssl_Connected});
            statusStrip1.Location = new System.Drawing.Point(0, 518);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new System.Drawing.Size(826, 22);
            statusStrip1.TabIndex = 27;
            statusStrip1.Text = "statusStrip1";
            // 
            // tssl_Connected
            // 
            tssl_Connected.BackColor = System.Drawing.SystemColors.ActiveBorder;
            tssl_Connected.Name = "tssl_Connected";
            tssl_Connected.Size = new System.Drawing.Size(79, 17);
            tssl_Connected.Text = "Not Connected";
            // 
            // lv_Subjects
            // 
            lv_Subjects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            lv_Subjects.BackColor = System.Drawing.Color.Lavender;
            lv_Subjects.CheckBoxes = true;
            lv_Subjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader2,
            columnHeader3,
            columnHeader4,
            columnHeader6,
            columnHeader5,
            columnHeader1});
            lv_Subjects.LargeImageList = imageList1;
            lv_Subjects.Location = new System.Drawing.Point(18, 135);
            lv_Subjects.Name = "lv_Subjects";
            lv_Subjects.Size = new System.Drawing.Size(792, 189);
            lv_Subjects.SmallImageList = imageList1;
            lv_Subjects.Sorting = System.Windows.Forms.SortOrder.Ascending;
            lv_Subjects.TabIndex = 28;
            lv_Subjects.UseCompatibleStateImageBehavior = false;
            lv_Subjects.View = System.Windows.Forms.View.Details;
            lv_Subjects.Visible = false;
            lv_Subjects.ItemChecked += lv_Subjects_ItemChecked;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "          User name";
            columnHeader2.Width = 111;
            // 
            // columnHeader3
            // 
            columnHeader3.Text = "Email address";
            columnHeader3.Width = 189;
            // 
            // columnHeader4
            // 
            columnHeader4.Text = "Full Name";
            columnHeader4.Width = 112;
            // 
            // columnHeader6
            // 
            columnHeader6.Text = "Conversion Notes";
            columnHeader6.Width = 148;
            // 
            // columnHeader5
            // 
            columnHeader5.Text = "Authenication Source";
            columnHeader5.Width = 147;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "ObjectId";
            columnHeader1.Width = 117;
            // 
            // txtSQLStatements
            // 
            txtSQLStatements.BackColor = System.Drawing.Color.Lavender;
            txtSQLStatements.Location = new System.Drawing.Point(18, 330);
            txtSQLStatements.Multiline = true;
            txtSQLStatements.Name = "txtSQLStatements";
            txtSQLStatements.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtSQLStatements.Size = new System.Drawing.Size(792, 119);
            txtSQLStatements.TabIndex = 29;
            txtSQLStatements.Visible = false;
            // 
            // chkSelectAll
            // 
            chkSelectAll.AutoSize = true;
            chkSelectAll.Checked = true;
            chkSelectAll.CheckState = System.Windows.Forms.CheckState.Checked;
            chkSelectAll.Enabled = false;
            chkSelectAll.Location = new System.Drawing.Point(18, 112);
            chkSelectAll.Name = "chkSelectAll";
            chkSelectAll.Size = new System.Drawing.Size(165, 17);
            chkSelectAll.TabIndex = 30;
            chkSelectAll.Text = "Select all  (can be converted)";
            chkSelectAll.UseVisualStyleBackColor = true;
            chkSelectAll.Visible = false;
            chkSelectAll.CheckedChanged += chkSelectAll_CheckedChanged;
            // 
            // cmdSearch
            // 
            cmdSearch.Location = new System.Drawing.Point(496, 43);
            cmdSearch.Name = "cmdSearch";
            cmdSearch.Size = new System.Drawing.Size(97, 23);
            cmdSearch.TabIndex = 31;
            cmdSearch.Text = "&Search";
            cmdSearch.UseVisualStyleBackColor = true;
            cmdSearch.Click += cmdSearch_Click;
            // 
            // cmdConvert
            // 
            cmdConvert.Enabled = false;
            cmdConvert.Location = new System.Drawing.Point(587, 468);
            cmdConvert.Name = "cmdConvert";
            cmdConvert.Size = new System.Drawing.Size(128, 23);
            cmdConvert.TabIndex = 33;
            cmdConvert.Text = "Con&vert Selected";
            cmdConvert.UseVisualStyleBackColor = true;
            cmdConvert.Visible = false;
            cmdConvert.Click += cmdConvert_Click;
            // 
            // grpUserSearch
            // 
            grpUserSearch.Controls.Add(chkNonNativePRUsers);
            grpUserSearch.Controls.Add(chkUsersNotEnabled);
            grpUserSearch.Controls.Add(txt_UserNameSearch);
            grpUserSearch.Controls.Add(lblUserName);
            grpUserSearch.Controls.Add(cmdSearch);
            grpUserSearch.Location = new System.Drawing.Point(18, 12);
            grpUserSearch.Name = "grpUserSearch";
            grpUserSearch.Size = new System.Drawing.Size(614, 91);
            grpUserSearch.TabIndex = 26;
            grpUserSearch.TabStop = false;
            grpUserSearch.Text = "User Search";
            grpUserSearch.Visible = false;
            // 
            // chkNonNativePRUsers
            // 
            chkNonNativePRUsers.AutoSize = true;
            chkNonNativePRUsers.Location = new System.Drawing.Point(294, 45);
            chkNonNativePRUsers.Name = "chkNonNativePRUsers";
            chkNonNativePRUsers.Size = new System.Drawing.Size(159, 17);
            chkNonNativePRUsers.TabIndex = 42;
            chkNonNativePRUsers.Text = "Display non-native PR users";
            chkNonNativePRUsers.UseVisualStyleBackColor = true;
            // 
            // chkUsersNotEnabled
            // 
            chkUsersNotEnabled.AutoSize = true;
            chkUsersNotEnabled.Location = new System.Drawing.Point(294, 22);
            chkUsersNotEnabled.Name = "chkUsersNotEnabled";
            chkUsersNotEnabled.Size = new System.Drawing.Size(188, 17);
            chkUsersNotEnabled.TabIndex = 41;
            chkUsersNotEnabled.Text = "Display users who are not enabled";
            chkUsersNotEnabled.UseVisualStyleBackColor = true;
            // 
            // txt_UserNameSearch
            // 
            txt_UserNameSearch.ForeColor = System.Drawing.SystemColors.WindowText;
            txt_UserNameSearch.Location = new System.Drawing.Point(93, 22);
            txt_UserNameSearch.Name = "txt_UserNameSearch";
            txt_UserNameSearch.Size = new System.Drawing.Size(182, 20);
            txt_UserNameSearch.TabIndex = 38;
            txt_UserNameSearch.Text = "*";
            // 
            // lblUserName
            // 
            lblUserName.AutoSize = true;
            lblUserName.Location = new System.Drawing.Point(12, 27);
            lblUserName.Name = "lblUserName";
            lblUserName.Size = new System.Drawing.Size(58, 13);
            lblUserName.TabIndex = 37;
            lblUserName.Text = "User name";
            // 
            // txtWarning
            // 
            txtWarning.AutoSize = true;
            txtWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtWarning.ForeColor = System.Drawing.Color.Red;
            txtWarning.Location = new System.Drawing.Point(359, 124);
            txtWarning.Name = "txtWarning";
            txtWarning.Size = new System.Drawing.Size(405, 112);
            txtWarning.TabIndex = 38;
            txtWarning.Text = resources.GetString("txtWarning.Text");
            // 
            // txtMessage
            // 
            txtMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtMessage.ForeColor = System.Drawing.Color.Black;
            txtMessage.Location = new System.Drawing.Point(217, 111);
            txtMessage.Name = "txtMessage";
            txtMessage.Size = new System.Drawing.Size(434, 112);
            txtMessage.TabIndex = 39;
            txtMessage.Text = "Not Available\r\n\r\nSelleTra is not configured to use Active Directory\r\n";
            txtMessage.Visible = false;
            // 
            // sysadminLogin
            // 
            sysadminLogin.Cursor = System.Windows.Forms.Cursors.Arrow;
            sysadminLogin.Location = new System.Drawing.Point(75, 109);
            sysadminLogin.Name = "sysadminLogin";
            sysadminLogin.Size = new System.Drawing.Size(247, 148);
            sysadminLogin.StartMinimal = false;
            sysadminLogin.TabIndex = 35;
            sysadminLogin.Connected += sysadminLogin_Connected;
            sysadminLogin.Login += sysadminLogin_Login;
            // 
            // UserConverter
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.LightSteelBlue;
            ClientSize = new System.Drawing.Size(826, 540);
            Controls.Add(grpUserSearch);
            Controls.Add(cmdConvert);
            Controls.Add(chkSelectAll);
            Controls.Add(txtSQLStatements);
            Controls.Add(statusStrip1);
            Controls.Add(grpLegend);
            Controls.Add(cmdClose);
            Controls.Add(cmdShowLog);
            Controls.Add(lv_Subjects);
            Controls.Add(txtMessage);
            Controls.Add(txtWarning);
            Controls.Add(sysadminLogin);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            Name = "UserConverter";
            Text = "Native SelleTra to Active Directory User Conversion";
            grpLegend.ResumeLayout(false);
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            grpUserSearch.ResumeLayout(false);
            grpUserSearch.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
