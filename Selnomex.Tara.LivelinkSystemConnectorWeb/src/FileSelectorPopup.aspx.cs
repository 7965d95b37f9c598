/*
 * Runs a popup page where the user browses a Livelink repository in a tree, ticks documents,
 * adjusts per-document options in a grid and returns the selection as JSON. Every request starts
 * in PageLoadEvent, which opens the interop session and refreshes its token before anything calls
 * _interop. The first load then builds the tree and reopens the last expanded path from a cookie.
 * Postbacks restore the selection table from ViewState, rebind the grid and copy the posted titles
 * back. Tree and grid handlers change rows in _docsToUpload, recompute ExtRef through
 * GenerateExtRef and must write the table back to ViewState, since it is not kept between requests
 * otherwise. The index of the row being edited travels in Session.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.Common;
using static Selnomex.Tara.BSInterface.SystemConnector;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.LivelinkSystemConnector;
using Newtonsoft.Json.Linq;

namespace Selnomex.Tara.LivelinkSystemConnectorWeb
{
    /// <summary>
    /// PageLoadEvent overrides a hook of TaraPage, and _loginContext, _bsMgr and _appMgr used below
    /// are inherited from it.
    /// </summary>
    public class FileSelectorPopup : Selnomex.Tara.TaraWeb.Code.TaraPage
    {
        /// <summary>
        /// Cookie name under which AddNodes stores the value path of the last node it expanded, so
        /// the next first load can reopen the tree there.
        /// </summary>
        private const string PRFSPOPUP = "PRFSPOPUP";
        /// <summary>
        /// AddNodes turns children with subtype 0 into folder nodes; any subtype other than these
        /// three constants is skipped and never shown.
        /// </summary>
        private const int SubTypeFolder = 0;
        private const int SubTypeDocument = 144;
        private const int SubTypeProject = 202;
        protected bool		    treeInit= false;
        /// <summary>
        /// Reassigned on every load and passed by ref to RefreshToken, so it may be replaced by a
        /// refreshed session.
        /// </summary>
        AbstractLivelinkInteropSession _session;
        /// <summary>
        /// ViewState key of the selection table; each handler that changes _docsToUpload stores it
        /// back under this key.
        /// </summary>
        public const string UPLOADLIST = "_uploadlist";

        /// <summary>
        /// One row per selected document, keyed by DocID; grid row N is expected to show table row
        /// N because the grid is bound to an unsorted view of this table.
        /// </summary>
        System.Data.DataTable _docsToUpload = null;

        protected Literal		lbltitle;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        protected string _docbaseName;
        protected int _reviewid;

        /// <summary>
        /// Grid row index being edited, taken from Session on postback; null when no edit is open.
        /// </summary>
        private int? _editingRow = null;
        protected bool _closeAndSubmit = false;
        /// <summary>
        /// Set by cmd_OK_Click together with _closeAndSubmit to the JavaScript-quoted JSON of the
        /// selection.
        /// </summary>
        protected string _JSONData;

        /// <summary>
        /// Read from the cookie on the first load only; null when the cookie is absent.
        /// </summary>
        private string _lastValuePath;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        protected Literal lblLookin;
        protected Label lbl_docbaseName;
        protected TreeView docbaseTree;
        protected HtmlGenericControl div_doclist;
        protected GridView GridView1;
        protected HtmlGenericControl div_docoptions;
        protected HtmlTableRow trRenditions;
        protected Literal lblRenditions;
        protected CheckBox chk_UseRendition;
        protected DropDownList lst_Renditions;
        protected Label lbl_Rendition;
        protected Literal lbltoclevels;
        protected RadioButton rdo_NoToc;
        protected RadioButton rdo_AllToc;
        protected RadioButton rdo_LimitToc;
        protected TextBox txt_TocLimit;
        protected Literal lblreferencedocument;
        protected DropDownList ddl_DocumentType;
        protected Button cmd_Update;
        protected Button cmd_Cancel;
        protected HtmlGenericControl ul_maincontrols;
        protected HtmlGenericControl li_ok;
        protected LinkButton cmd_OK;
        protected HyperLink lnk_Close;
        private ILivelinkInterop _interop;
        private LivelinkServer _server;

        /// <summary>
        /// Order matters: the interop object, session and server must exist before InitTree or
        /// BindData call the repository, and on postback the table must be restored before the
        /// title loop and the edit highlight use it.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            _interop = Selnomex.Tara.LivelinkSystemConnector.LivelinkSystemConnector.InteropFactory();

            _session = LivelinkExternalSession.GetInteropSession(_loginContext.ExternalSession);
            _server = Selnomex.Tara.LivelinkSystemConnector.LivelinkSystemConnector.GetServerInfo(_loginContext.SubjectExtSourceDTO.ExtSource);

            // Done on every request, including postbacks, so that grid binding and event handlers
            // use a current token.
            _interop.RefreshToken(_server, ref _session);

            _docbaseName = _bsMgr.PrettyPrintExtSource(_loginContext.SubjectExtSourceDTO.ExtSource, _loginContext.SubjectExtSourceDTO.ExtRef);
            lbl_docbaseName.Text = _docbaseName;
            // The page needs a reviewid query value; int.Parse throws if it is missing or not
            // numeric.
            _reviewid = int.Parse(Request["reviewid"]);
            if (! IsPostBack )
            {
                _lastValuePath = (Request.Cookies[PRFSPOPUP] == null)?null:Request.Cookies[PRFSPOPUP].Value;
                InitTree();

                if(_lastValuePath != null)
                {
                    // The path is split on the tree's separator and rebuilt one segment at a time,
                    // e.g. segments a, b, c give lookups for "a", "a/b" and "a/b/c", each prefixed
                    // with ":root".
                    string[] sVal = _lastValuePath.Split(docbaseTree.PathSeparator);
                    string[] pathPrefix;
                    string valuePath;
                    TreeNode linkRefNode;

                    for (int i = 1; i <= sVal.Length; i++)
                    {
                        pathPrefix = new string[i];
                        Array.Copy(sVal, pathPrefix, i);
                        valuePath = ":root" + String.Join(docbaseTree.PathSeparator.ToString(), pathPrefix);
                        linkRefNode = docbaseTree.FindNode(valuePath);

                        // A node can only be found after its parent's children were loaded by
                        // AddNodes, so the first missing level ends the walk.
                        if (linkRefNode == null) break;
                        // Loads the children of this level so that the next, longer prefix can be
                        // found on the next pass.
                        AddNodes(linkRefNode);
                        linkRefNode.Expand();
                    }
                }
            }

            if ( !IsPostBack )
            {
                InitTable();
            }
            else
            {
                //ignore events raised by child controls
                _editingRow = (int?)Session["_editingdocdetails"];
                _docsToUpload = (System.Data.DataTable ) ViewState[UPLOADLIST];
                // Binding first recreates GridView1.Rows so that the title boxes below exist and
                // match the table rows by index.
                BindData();

                #region repopulate titles of all rows in _docsToUpload from the grid
                for (int rownum = 0; rownum < GridView1.Rows.Count; rownum++)
                {
                    GridViewRow row = GridView1.Rows[rownum];
                    TextBox ctrl = (TextBox)row.FindControl("txt_Title");
                    // The posted value is read from Request because rebinding just ran
                    // GridView1_RowDataBound, which filled txt_Title with the stored title and
                    // would hide what the user typed.
                    string strTitle = Request.Params[ctrl.UniqueID];
                    // If the title was not posted for this row, the row keeps its stored title.
                    if (strTitle == null)
                    {
                        log.Error("Unable to locate title for row " + rownum);
                        continue;
                    }
                    _docsToUpload.Rows[rownum]["Title"] = strTitle;
                    //we also need to repopulate these textboxes manually as they
                    //wont be set when the page is loaded
                    ctrl.Text = strTitle;
                }
                // Saved so that the typed titles survive into the next request.
                ViewState[UPLOADLIST] = _docsToUpload;
                #endregion

                #region Re-highlight the editing row
                if (_editingRow != null)
                {
                    // The stored index can point past the grid after rows were removed; the stale
                    // Session entry is then dropped.
                    if (_editingRow > (GridView1.Rows.Count - 1))
                    {
                        log.Debug("editing row exceeded row count");
                        Session.Remove("_editingdocdetails");
                    }
                    else
                    {
                        // BindData recreated the rows, so the highlight set in
                        // GridView1_RowEditing has to be applied again.
                        GridView1.Rows[_editingRow.Value].CssClass = "editingrow";
                    }
                }
                #endregion
            }
            #region handle checkbox event when using IE6 on XP
            if (IsPostBack)
            {
                //DEVNOTE: IE4+ only gets us to this point - the server side event actually gets fired
                //in Form_Load because the client-side script runs onClick so the request's EventTarget is the checkbox
                //(chk_Reserve_CheckedChanged)               

                string eventTarget = Request.Params["__EVENTTARGET"];
                // The event target is a UniqueID carrying naming-container prefixes, so the
                // checkbox is matched by the suffix of its ID.
                if ((!String.IsNullOrEmpty(eventTarget)) && eventTarget.EndsWith("chk_Reserve"))
                {
                    Control reserveCheckboxControl = Form1.FindControl(eventTarget);
                    if (reserveCheckboxControl != null)
                    {
                        if (reserveCheckboxControl is CheckBox)
                        {
                            // The handler finds its grid row through the checkbox's
                            // NamingContainer, so passing the found control as sender is enough.
                            chk_Reserve_CheckedChanged(reserveCheckboxControl, e);
                        }
                    }
                }
            }
            #endregion

        }

        /// <summary>
        /// Builds the empty selection table; DocID is unique and the primary key, so adding a
        /// document already in the table makes DataTable throw a ConstraintException.
        /// </summary>
        private void InitTable()
        {
            _docsToUpload = new DataTable();
            DataColumn c = new DataColumn("DocID", Type.GetType("System.String"));
            c.Unique = true;
            _docsToUpload.Columns.Add(c);
            _docsToUpload.Columns.Add(new DataColumn("FileName", Type.GetType("System.String")));
            _docsToUpload.Columns.Add(new DataColumn("Title", Type.GetType("System.String")));
            _docsToUpload.Columns.Add(new DataColumn("Version", Type.GetType("System.String")));
            _docsToUpload.Columns.Add(new DataColumn("Reserve", Type.GetType("System.String")));
            _docsToUpload.Columns.Add(new DataColumn("Rendition", Type.GetType("System.String")));
            _docsToUpload.Columns.Add(new DataColumn("ValuePath", Type.GetType("System.String")));
            // Holds Documents.TOC_LEVEL_ALL, Documents.TOC_LEVEL_NONE or a level number typed into
            // txt_TocLimit.
            _docsToUpload.Columns.Add(new DataColumn("TocLevel", Type.GetType("System.Int32")));
            _docsToUpload.Columns.Add(new DataColumn("ReferenceDoc", Type.GetType("System.String")));
            _docsToUpload.Columns.Add(new DataColumn("FixedDoc", Type.GetType("System.String")));
            // Composite reference built by GenerateExtRef and sent as is in the JSON output.
            _docsToUpload.Columns.Add(new DataColumn("ExtRef", Type.GetType("System.String")));

            _docsToUpload.PrimaryKey = new DataColumn [] {c};
            ViewState[UPLOADLIST] = _docsToUpload;
            BindData();
        }

        /// <summary>
        /// Binding raises GridView1_RowDataBound for each row, which may rewrite Reserve and
        /// ExtRef; the list and OK button show only with at least one row, and OK stays hidden
        /// while the tree is hidden during an edit.
        /// </summary>
        private void BindData()
        {
            GridView1.DataSource = new DataView(_docsToUpload);
            GridView1.DataBind();
            cmd_OK.Visible = div_doclist.Visible = (GridView1.Rows.Count != 0);
            cmd_OK.Visible = cmd_OK.Visible && docbaseTree.Visible;
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion

        #region Populate nodes in treeview

        /// <summary>
        /// Initialize treeview
        /// </summary>
        private void InitTree()
        {
            CreateCabinetNodes();
        }

        /// <summary>
        /// Create cabinet nodes attached to root
        /// </summary>
        private void CreateCabinetNodes()
        {

            #region use search engine approach


            // The root's value is built with node type "root", which AddNodes reads back through
            // TreeViewHelper.GetNodeType to avoid reloading it.
            TreeNode rootNode = new TreeNode()
            {
                Value = TreeViewHelper.MakeNodeValue("", "root"),
                ImageUrl = "images/logo_16.gif"
            };
            rootNode.Text = "Livelink";

            // One workspace node is created per entry returned here; an empty result leaves the
            // root without children.
            LivelinkDocument[] rootNodes = _interop.GetRootNodes(_server, _session);

            foreach (var liveLinkWorkspace in rootNodes)
            {
                var workSpace = new TreeNode()
                {
                    Text = HttpUtility.HtmlEncode(liveLinkWorkspace.Name),
                    Value = TreeViewHelper.MakeNodeValue(liveLinkWorkspace.NodeId, "workspace"),
                    ImageUrl = TreeViewHelper.GetIconByType(_bsMgr, Context.Request, "workspace"),
                    ShowCheckBox = false
                };

                workSpace.ChildNodes.Add(new TreeNode());  // add a dummy child node to make the + sign appear next to the node.

                rootNode.ChildNodes.Add(workSpace);
        }

            // The tree holds this single root; FindNode lookups in PageLoadEvent and
            // GridView1_RowDeleting start from it.
            docbaseTree.Nodes.Add(rootNode);

            #endregion
        }

        /// <summary>
        /// Reloads a node's children from the repository: root keeps its workspace children and
        /// returns, documents lose any children and return, and workspace, folder and project nodes
        /// are cleared and listed again on each call. Child values encode node id and type for
        /// later parsing by TreeViewHelper.
        /// </summary>
        protected void AddNodes(TreeNode parentNode)
        {

            try
            {
                string nodeType = TreeViewHelper.GetNodeType(parentNode.Value);

                if (nodeType != "root")
                {
                    // Clearing first also removes the dummy child placed under containers, so the
                    // emptiness check below passes for folders and projects and they are loaded.
                    parentNode.ChildNodes.Clear();
                }

                if (nodeType != "workspace")
                {
                    if (nodeType == "document")
                    {
                        return;
                    }
                    else if (parentNode.ChildNodes.Count > 0)
                    {
                        // Reached for the root once it has workspace children, so root expansion
                        // makes no repository call.
                        return;
                    }
                }

                try
                {

                    // Both ids are parsed from the node id part of the value; LivelinkUtils
                    // decides how it is split.
                    int volumeId = LivelinkUtils.GetVolumeId(TreeViewHelper.GetNodeId(parentNode.Value));
                    int objectId = LivelinkUtils.GetObjectId(TreeViewHelper.GetNodeId(parentNode.Value));

                    if (nodeType == "project")
                    {
                        // Special case - project nodes never store the VolumeID so we can determine
                        // the workspace.
                        volumeId = LivelinkUtils.GetObjectId(TreeViewHelper.GetNodeId(parentNode.Value));
                        // For projects ListChildren receives the project's object id as the volume
                        // and its negative as the parent id.
                        objectId = -objectId;
                    }

                    var nodes = _interop.ListChildren(_server, _session, volumeId, objectId);

                    foreach (LivelinkDocument doc in nodes)
                    {
                        var folderNode = new TreeNode();

                        string docType;
                        // Each child is classified by subtype into folder, document or project;
                        // the checkbox is offered on documents only.
                        if (doc.SubType == SubTypeFolder)
                        {
                            // FileType is overwritten so GetIconByType picks the folder icon;
                            // documents keep their own FileType, so their icon follows the file
                            // type.
                            doc.FileType = "folder";
                            docType = "folder";
                            folderNode.ShowCheckBox = false;
                        }
                    
                        else if (doc.SubType == SubTypeDocument)
                        {
                            docType = "document";
                            folderNode.ShowCheckBox = true;
                        }

                        else if (doc.SubType == SubTypeProject)
                        {
                            doc.FileType = "project";
                            docType = "project";
                            folderNode.ShowCheckBox = false;
                        }
                        else
                            continue;

                        folderNode.Text = HttpUtility.HtmlEncode(doc.Name);
                        folderNode.ImageUrl = TreeViewHelper.GetIconByType(_bsMgr, Context.Request, doc.FileType);

                        if (doc.SubType == SubTypeDocument)
                        {
                            bool reservedByMe = false;

                            if (doc.IsReserved)
                            {
                                // The login subject's ExtRef must be numeric; a parse failure is
                                // caught by the inner catch, which stops adding the remaining
                                // children.
                                if (Int32.Parse(_loginContext.SubjectExtSourceDTO.ExtRef) == doc.ReservedBy)
                                {
                                    reservedByMe = true;
                                }
                            }

                            folderNode.Text = TreeViewHelper.GetDisplayTitle(_bsMgr, Context.Request, doc.Name, doc.IsReserved, reservedByMe);

                            docType = "document";

                            if (!doc.IsReserved)
                            {
                                // Only unreserved documents can be selected; a reserved one
                                // becomes a link to DocInfo.aspx opened in the "notenabled" target
                                // instead of posting a selection back.
                                folderNode.SelectAction = TreeNodeSelectAction.Select;
                            }
                            else
                            {
                                folderNode.NavigateUrl = "DocInfo.aspx";
                                folderNode.Target = "notenabled";

                                System.Web.HttpBrowserCapabilities browser = Request.Browser;
                                if (browser.Browser.ToUpper().IndexOf("IE") >= 0)
                                {
                                    if (browser.MajorVersion == 6)
                                    {
                                        //display tooltip but no checkbox because it wont post back in IE6
                                        folderNode.ShowCheckBox = false;
                                    }
                                }

                            }

                            //
                            // A document cannot contain child documents so delete
                            // it if it somehow ended up there.
                            //
                            folderNode.ChildNodes.Clear();
                        }
                        else if (doc.SubType == SubTypeFolder || doc.SubType == SubTypeProject)
                        {
                            folderNode.ShowCheckBox = false;
                            // Folders and projects get a dummy child so the tree offers expansion;
                            // AddNodes replaces it when the node is expanded.
                            folderNode.ChildNodes.Add(new TreeNode());
                        }

                        // Encodes the node id with its type; TreeViewHelper.GetNodeType, GetNodeId
                        // and IsContainerNode parse this value, and AddDocToUpload keeps the part
                        // before the first colon.
                        folderNode.Value = TreeViewHelper.MakeNodeValue(doc.NodeId, docType);
                        folderNode.Checked = false;

                        parentNode.ChildNodes.Add(folderNode);
                    }

                    // The cookie is written only when the listing completed, so a failed expansion
                    // leaves the previous path in place.
                    string valuePath = parentNode.ValuePath;

                    // Cookie the last retrieved path for the next time round
                    HttpCookie cookie = new HttpCookie(PRFSPOPUP, valuePath);
                    Response.Cookies.Add(cookie);
                }
                catch (System.Exception ex)
                {
                    // A failure mid-listing leaves the children added so far under the node and is
                    // logged at debug level only.
                    log.Debug("Unable to get object details " + ex.Message, ex);
                }
            }
            catch(Exception ex)
            {
                // Covers failures before listing, such as parsing the node value.
                log.Error(ex);
            }

        }
        #endregion

        #region Tree event handlers
        /// <summary>
        /// Container nodes are reloaded and kept open; clicking a document instead toggles its
        /// checkbox, so one click adds or removes it from the selection.
        /// </summary>
        protected void docbaseTree_TreeNodeExpanded(object sender, TreeNodeEventArgs e)
        {
            if (TreeViewHelper.IsContainerNode(e.Node.Value))
            {
                AddNodes(e.Node);
                e.Node.Expanded = true;
                // Containers never show a checkbox, even if one was set on them.
                e.Node.ShowCheckBox = false;
            }
            else
            {
                //this node is a document node - behave as if the check box is clicked

                e.Node.Checked = !e.Node.Checked;
                docbaseTree_TreeNodeCheckChanged(sender, e);
            }

        }

        /// <summary>
        /// Selecting a node is handled as an expansion, so clicking a document name toggles it like
        /// its checkbox.
        /// </summary>
        protected void docbaseTree_SelectedNodeChanged(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.TreeNodeEventArgs eventArgs = new System.Web.UI.WebControls.TreeNodeEventArgs(docbaseTree.SelectedNode);
            docbaseTree_TreeNodeExpanded(sender, eventArgs);
        }

        /// <summary>
        /// Keeps the table in step with the tree: a checked node adds a row built by AddDocToUpload
        /// and an unchecked node removes the row whose DocID equals the node value.
        /// </summary>
        protected void docbaseTree_TreeNodeCheckChanged(object sender, TreeNodeEventArgs e)
        {
            if (e.Node.Value == ":root")
                return;

            if (e.Node.Checked)
            {
                AddDocToUpload(e.Node, _docsToUpload);
            }
            else
            {
                foreach (DataRow row in _docsToUpload.Rows)
                {
                    // DataRow column lookup by name is case-insensitive when unambiguous, so
                    // "docid" finds the DocID column.
                    if ((string)row["docid"] == e.Node.Value)
                    {
                        _docsToUpload.Rows.Remove(row);
                        // Stopping right after the removal avoids continuing to enumerate a
                        // collection that has just been modified, which would throw.
                        break;
                    }
                }
            }
            e.Node.Selected = true;  // this is so the ValuePath is set

            BindData();
            ViewState[UPLOADLIST] = _docsToUpload;
        }
        #endregion

        #region Build datatable of selected files
        /// <summary>
        /// Builds a row from three repository calls: GetVersion for the file name, GetDocumentInfo
        /// for the display name and the version list for the latest version. Defaults are Reserve
        /// GET, no rendition, all TOC levels and document type "review".
        /// </summary>
        private void AddDocToUpload(System.Web.UI.WebControls.TreeNode node, System.Data.DataTable dt)
        {
            string docId = node.Value;
            // Only the part before the first colon of the node value is the node id parsed into
            // volume and object ids.
            string shortDocId = docId.Split(':')[0];
            int volumeId = LivelinkUtils.GetVolumeId(shortDocId);
            int objectId = LivelinkUtils.GetObjectId(shortDocId);
            
            LivelinkDocument doc = _interop.GetVersion(_server, _session, volumeId, objectId, 0); 
            LivelinkDocument documentInfo = _interop.GetDocumentInfo(_server, _session, volumeId, objectId); // we need this to get the title

            var versions = _interop.GetDocumentVersionList(_server, _session, volumeId, objectId);
            var row = dt.NewRow();
            row["DocID"] = docId;
            row["FileName"] = HttpUtility.HtmlEncode(doc.FileName);
            row["Title"] = documentInfo.Name;
            // Takes the value of the last entry in the version list; later code int.Parses
            // Version, and an empty list would make the index -1.
            row["Version"] = versions.GetByIndex(versions.Count - 1); // go to the last one which is the latest version
            row["Reserve"] = "GET";
            row["Rendition"] = "";
            row["ValuePath"] = node.ValuePath;
            row["TocLevel"] = Documents.TOC_LEVEL_ALL;
            row["FixedDoc"] = bool.FalseString;
            row["ReferenceDoc"] = "review";
            // Built last because it reads Version, Reserve and Rendition from the same row.
            row["ExtRef"] = GenerateExtRef(row);
            dt.Rows.Add(row);
        }

        /// <summary>
        /// Joins the short doc id and version with either the upper-cased Reserve value or
        /// RENDITION and the rendition label, e.g. id X, version 4, Reserve "get" gives "X,4,GET",
        /// and with rendition "pdf" gives "X,4,RENDITION,pdf".
        /// </summary>
        private string GenerateExtRef(DataRow dr)
        {
            StringBuilder sb = new StringBuilder();
            string docId = ((string)dr["DocID"]).Split(':')[0];
            sb.Append(docId).Append(",").Append(dr["Version"]);
            if (string.IsNullOrEmpty((string)dr["Rendition"]))
            {
                sb.Append(",").Append(((string)dr["Reserve"]).ToUpper());
            }
            else
            {
                sb.Append(",").Append("RENDITION").Append(",").Append(dr["Rendition"]);
            }
            return sb.ToString();
        }
        #endregion

        #region Populate version list control
        /// <summary>
        /// Fills a row's version drop-down from the repository's version list, listing entries from
        /// the last index to the first, with each key as the label and each value as the item
        /// value.
        /// </summary>
        private void PopulateVersionListControl(ListControl lst_Versions, DataRowView currentRow)
            {
                var versions = new DataTable();

                string selectedDocId = (string)currentRow["DocID"];
                string shortDocId = selectedDocId.Split(':')[0];
                int volumeId = LivelinkUtils.GetVolumeId(shortDocId);
                int objectId = LivelinkUtils.GetObjectId(shortDocId);
                string currentVersionId = (string)currentRow["Version"];
                
                versions.Columns.Add(new DataColumn("VersionLabel", Type.GetType("System.String")));
                versions.Columns.Add(new DataColumn("VersionObjectId", Type.GetType("System.String")));

                var sl = _interop.GetDocumentVersionList(_server, _session, volumeId, objectId);

                // Note that the versions are in reverse by default as this
                // is how we want them listed in the combo (with the latest
                // first)
                for (int count = sl.Count - 1; count >= 0; count--)
                {
                    DataRow currentVersion = versions.NewRow();
                    currentVersion[0] = sl.GetKey(count);
                    currentVersion[1] = sl.GetByIndex(count);
                    versions.Rows.Add(currentVersion);
                }

                ICollection lst = new DataView(versions);
                // Set before DataBind, so the control holds the value and applies it when the
                // items are bound; it has to equal one of the VersionObjectId values.
                lst_Versions.SelectedValue = currentVersionId;

                lst_Versions.DataSource = lst;
                lst_Versions.DataTextField = "VersionLabel";
                lst_Versions.DataValueField = "VersionObjectId";
                lst_Versions.DataBind();
            }

        #endregion

        #region Control events on GridView (for editing docs)
        /// <summary>
        /// Stores the chosen version in the matching table row, found by the grid row index, then
        /// rebuilds ExtRef and reloads the file name for that version.
        /// </summary>
        protected void cbo_Version_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            GridViewRow row = (GridViewRow)((Control)sender).NamingContainer;

            #region update bound row
            var newVersion = ((DropDownList)sender).SelectedValue;

            DataRow boundRow = _docsToUpload.Rows[row.RowIndex];
            boundRow["Version"] = newVersion;
            boundRow["ExtRef"] = GenerateExtRef(boundRow);
            string fullDocId = (string)boundRow["DocID"];
            
            string shortDocId = fullDocId.Split(':')[0];
            int volumeId = LivelinkUtils.GetVolumeId(shortDocId);
            int objectId = LivelinkUtils.GetObjectId(shortDocId);
            // The drop-down value is the version list's value and must parse as an int here.
            int version = int.Parse((string)boundRow["Version"]);

            LivelinkDocument newFileVersion = _interop.GetVersion(_server, _session, volumeId, objectId, version);
            boundRow["FileName"] = newFileVersion.FileName;

            ViewState[UPLOADLIST] = _docsToUpload;
            // Binds the table directly instead of through BindData, so the visibility of the list
            // and the OK button is not recomputed here.
            GridView1.DataSource = _docsToUpload;
            GridView1.DataBind();
            #endregion

        }

        #region handle checkbox onchange event
        /// <summary>
        /// Maps the checkbox to the Reserve value, CHECKOUT when ticked and GET otherwise, and
        /// rebuilds ExtRef so the row's reference follows the choice.
        /// </summary>
        protected void chk_Reserve_CheckedChanged(object sender, System.EventArgs e)
        {
            //this event is fired by IE4+ & NS4 bcos of the client-side script onClick event
            //on IE6 it is fired from Form_load()
            GridViewRow row = (GridViewRow)((Control)sender).NamingContainer;
            DataRow boundRow = _docsToUpload.Rows[row.RowIndex];

            boundRow["Reserve"] = ((CheckBox)sender).Checked ? "CHECKOUT" : "GET";
            boundRow["ExtRef"] = GenerateExtRef(boundRow);
            ViewState[UPLOADLIST] = _docsToUpload;

            //we have to too bcos of doubling up, otherwise it wont work on 2nd row
            ((System.Web.UI.WebControls.CheckBox)sender).CheckedChanged += new System.EventHandler(this.chk_Reserve_CheckedChanged);
        }

        #endregion

        #region DataBound
        /// <summary>
        /// Prepares each data row's controls, and for rows with a fixed mapping, a rendition or a
        /// non-review type also rewrites the row's Reserve and ExtRef through the DataRowView, so
        /// every rebind can change the table.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.DataItem;
            // Header and footer rows carry no data item.
            if (drv == null)
                return;

            #region populate version drop down
            var cboVersion = (DropDownList)e.Row.FindControl("cbo_Version");
            Label lblVersion = (Label)e.Row.FindControl("lbl_Version");

            // A null ShowAllVersions is handled the same as true, giving the version drop-down.
            if (_server.ShowAllVersions == null || _server.ShowAllVersions == true)
            {
                PopulateVersionListControl(cboVersion, drv);
                cboVersion.Visible = true;
                lblVersion.Visible = false;
            }
            else
            {
                string selectedDocId = (string)drv["DocID"];
                string shortDocId = selectedDocId.Split(':')[0];
                int volumeId1 = LivelinkUtils.GetVolumeId(shortDocId);
                int objectId1 = LivelinkUtils.GetObjectId(shortDocId);
                LivelinkDocument doc1 = _interop.GetVersion(_server, _session, volumeId1, objectId1, 0);
                LivelinkDocument node = _interop.GetDocumentInfo(_server, _session, volumeId1, objectId1);
            
                // The label shows the stored Version value as it is.
                lblVersion.Text = (string)drv["Version"];
                cboVersion.Visible = false;
                lblVersion.Visible = true;
            }
            #endregion

            #region set document type combo value
            var chkReserve = (CheckBox)e.Row.FindControl("chk_Reserve");
            var lblReserve = (Label)e.Row.FindControl("lbl_Reserve");

            var reserve = (string)drv["Reserve"];
            // The file name decides the reserve mode; a mapping of USERCHOICE, compared
            // case-insensitively, lets the user choose, and any other value becomes the row's
            // Reserve, e.g. "GET" makes ExtRef end in ",GET".
            var mapDocType = _bsMgr.GetDocTypeMapping(_loginContext, _loginContext.SubjectExtSourceDTO.ExtSource, "default", (string)drv["FileName"]);
            
            if (string.Compare(mapDocType, "USERCHOICE", true) == 0)
            {
                lblReserve.Visible = false;
                chkReserve.Visible = true;
                chkReserve.Checked = (reserve == "CHECKOUT");
            }
            else
            {
                lblReserve.Visible = true;
                chkReserve.Visible = false;
                lblReserve.Text = mapDocType;
                drv["Reserve"] = mapDocType;
                drv["ExtRef"] = GenerateExtRef(drv.Row);
            }
            #endregion

            #region hook up events
            // The handler is attached while the checkbox is still visible, before the rendition
            // and document-type checks below may hide it.
            if (chkReserve.Visible)
            {
                chkReserve.CheckedChanged += new System.EventHandler(chk_Reserve_CheckedChanged);
            }
            #endregion

            #region Disable references to renditions
            var thisRendition = (string)drv["Rendition"];

            // Rendition rows show GET but keep their stored Reserve; GenerateExtRef already uses
            // the RENDITION form for them.
            if (!string.IsNullOrEmpty(thisRendition))
            {
                chkReserve.Visible = false;
                lblReserve.Visible = true;
                lblReserve.Text = "GET";
            }
            #endregion

            #region Show titles
            TextBox txtTitle = (TextBox)e.Row.FindControl("txt_Title");
            txtTitle.Text = (string)drv["Title"];
            #endregion

            #region Disable checkbox for tabs
            string refdoc = (string)drv["ReferenceDoc"];
            // Any type other than "review" is forced to GET in both the label and the stored row.
            if (refdoc != "review")
            {
                mapDocType = "GET";
                lblReserve.Visible = true;
                chkReserve.Visible = false;
                lblReserve.Text = mapDocType;
                drv["Reserve"] = mapDocType;
                drv["ExtRef"] = GenerateExtRef(drv.Row);
            }
            #endregion
        }

        #endregion

        #region Delete row functionality
        /// <summary>
        /// Closes any open edit first, unticks the matching tree node, then removes the row and
        /// saves and rebinds the table.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

            if (_editingRow != null)
            {
                EndEdit();
            }

            e.Cancel = false;

            // ValuePath was stored when the row was added; FindNode returns null if that node's
            // branch is not loaded, and then nothing is unticked.
            TreeNode tn = docbaseTree.FindNode((string)_docsToUpload.Rows[e.RowIndex]["ValuePath"]);
            if (tn != null)
                tn.Checked = false;

            _docsToUpload.Rows.RemoveAt(e.RowIndex);
            ViewState[UPLOADLIST] = _docsToUpload;

            BindData();
        }

        protected void GridView1_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            System.Console.WriteLine(e.Keys);
        }

        #endregion

        #region Row editing funcitonality
        /// <summary>
        /// Opens the options panel for one row, recording its index in Session and the field,
        /// filling document types, TOC radios and renditions from the row, and hiding the tree,
        /// grid, OK and close controls until EndEdit.
        /// </summary>
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            Session["_editingdocdetails"] = e.NewEditIndex;
            _editingRow = e.NewEditIndex;
            div_docoptions.Visible = true;

            DataRow editingRow = _docsToUpload.Rows[_editingRow.Value];

            ddl_DocumentType.Items.Clear();

            // AddDocToUpload stores "False", so the review option is offered unless the row was
            // marked fixed.
            bool fixedDoc = bool.Parse((string)editingRow["FixedDoc"]);

#pragma warning disable 162
            if (!fixedDoc)
            {
                ddl_DocumentType.Items.Add(new ListItem() { Text = "Review document (default)", Value = "review" });
            }
            ddl_DocumentType.Items.Add(new ListItem() { Text = "Reference document", Value = "ref" });

            //
            // Add feedback if a feedback doc is supported.
            //
            string ext = Path.GetExtension((string)editingRow["FileName"]);
            FileFormatDTO formatDto = _appMgr.FileFormatList.GuessFormat(ext, null, false);

            // The feedback type is offered only when the guessed format supports feedback and
            // feedback is enabled in configuration.
            if ((formatDto.SupportsFeedback) && (_bsMgr.GetFeedbackConfig().IsFeebackEnabled) )
            {
                ddl_DocumentType.Items.Add(new ListItem() { Text = "Feedback document", Value = "FDBK" });
            }

            string referenceDoc = (string)editingRow["ReferenceDoc"];
            
            // An empty stored type is shown as "review".
            if (string.IsNullOrEmpty(referenceDoc))
                referenceDoc = "review";

            ddl_DocumentType.SelectedValue = referenceDoc;
#pragma warning restore 162

            #region TOC splitting
            int tocLevel = (int)editingRow["TocLevel"];

            // TOC_LEVEL_ALL and TOC_LEVEL_NONE select their own radio; any other number selects
            // the limit radio and fills the box, e.g. 3 shows "3".
            switch (tocLevel)
            {
                case Documents.TOC_LEVEL_ALL:
                    rdo_NoToc.Checked = false;
                    rdo_LimitToc.Checked = false;
                    rdo_AllToc.Checked = true;
                    break;
                case Documents.TOC_LEVEL_NONE:
                    rdo_AllToc.Checked = false;
                    rdo_LimitToc.Checked = false;
                    rdo_NoToc.Checked = true;
                    break;
                default:
                    rdo_AllToc.Checked = false;
                    rdo_NoToc.Checked = false;
                    rdo_LimitToc.Checked = true;
                    txt_TocLimit.Text = tocLevel.ToString();
                    break;
            }
            #endregion

            #region Rendition handling
            string thisRendition = (string)editingRow["Rendition"];

            // The list has to be filled before the stored rendition can be selected in it.
            PopulateRenditions(editingRow);

            if (!string.IsNullOrEmpty(thisRendition))
            {
                lst_Renditions.SelectedValue = thisRendition;
                chk_UseRendition.Checked = true;
            }
            else
            {
                chk_UseRendition.Checked = false;
            }
            #endregion

            docbaseTree.Visible = false;
            GridView1.Visible = false;
            div_doclist.Visible = false;
            cmd_OK.Visible = false;
            lnk_Close.Visible = false;

            GridView1.Rows[_editingRow.Value].CssClass = "editingrow";
        }

        /// <summary>
        /// Reverses what GridView1_RowEditing hid and drops the Session entry; it indexes the grid
        /// with _editingRow, so callers must have an open edit.
        /// </summary>
        private void EndEdit()
        {
            div_docoptions.Visible = false;
            Session.Remove("_editingdocdetails");
            docbaseTree.Visible = true;
            div_doclist.Visible = true;
            GridView1.Visible = true;
            GridView1.Rows[_editingRow.Value].CssClass = "";
            cmd_OK.Visible = true;
            lnk_Close.Visible = true;

            BindData();
        }
        /// <summary>
        /// Writes the options panel back to the row being edited, then rebuilds ExtRef, saves the
        /// table and closes the panel.
        /// </summary>
        protected void cmd_Update_Click(object sender, System.EventArgs e)
        {
            DataRow editingRow = _docsToUpload.Rows[_editingRow.Value];

            editingRow["ReferenceDoc"] = ddl_DocumentType.SelectedValue;

            #region TOC Level
            int toclevel;

            if (rdo_AllToc.Checked)
                toclevel = Documents.TOC_LEVEL_ALL;
            else if (rdo_NoToc.Checked)
                toclevel = Documents.TOC_LEVEL_NONE;
            else
            {
                string limitText = txt_TocLimit.Text.Trim();
                // A blank limit means no TOC splitting; text that is not a number makes int.Parse
                // throw.
                toclevel = (limitText.Length == 0) ? Documents.TOC_LEVEL_NONE : int.Parse(limitText);
            }

            editingRow["TocLevel"] = toclevel;
            #endregion

            #region Set rendition
            string rendition = "";

            string selectedDocId = (string)editingRow["DocID"];
            string shortDocId = selectedDocId.Split(':')[0];

            int volumeId = LivelinkUtils.GetVolumeId(shortDocId);

            int objectId = LivelinkUtils.GetObjectId(shortDocId);
            int version = int.Parse((string)editingRow["Version"]);

            if (chk_UseRendition.Checked)
            {
                var rendLiveLinkDocuments = ListRenditions(volumeId, objectId, version);

                // Renditions are listed again with the same call used to fill the drop-down, so
                // the selected index points at the same rendition's file name.
                string filename = (string)rendLiveLinkDocuments.Rows[lst_Renditions.SelectedIndex]["RenditionFileName"];
                editingRow["FileName"] = filename;

                rendition = lst_Renditions.SelectedValue;
            }
            else
            {
                LivelinkDocument fileDoc =this._interop.GetVersion(this._server, this._session, volumeId, objectId, version);
                editingRow["FileName"] = fileDoc.FileName;
            }

            editingRow["Rendition"] = rendition;
            #endregion

            // Rebuilt after Rendition is set so that a chosen rendition switches ExtRef to the
            // RENDITION form.
            editingRow["ExtRef"] = GenerateExtRef(editingRow);
            ViewState[UPLOADLIST] = _docsToUpload;
            EndEdit();
        }

        protected void cmd_Cancel_Click(object sender, System.EventArgs e)
        {
            EndEdit();
        }

        #region Rendition handling
        /// <summary>
        /// Fills the rendition drop-down for the row's version, hiding the rendition controls when
        /// there are none and showing an error label if listing fails.
        /// </summary>
        private void PopulateRenditions(DataRow editingRow)
        {
            string selectedDocId = (string)editingRow["DocID"];
            string shortDocId = selectedDocId.Split(':')[0];
            int objectId = LivelinkUtils.GetObjectId(shortDocId);
            try
            {

                int volumeId = LivelinkUtils.GetVolumeId(shortDocId);
                int version = int.Parse((string)editingRow["Version"]);

                #region get renditions
                chk_UseRendition.Visible = true;
                trRenditions.Visible = true;

                DataTable renditions = ListRenditions(volumeId, objectId, version);

                if (renditions.Rows.Count == 0)
                {
                    // No renditions available
                    trRenditions.Visible = false;
                    chk_UseRendition.Visible = false;
                    return;
                }

                ICollection lst = new DataView(renditions);
                lst_Renditions.DataSource = lst;
                lst_Renditions.DataTextField = "RenditionLabel";
                // Text and value are both the rendition's file type, so that label is what ends up
                // stored in Rendition and in ExtRef.
                lst_Renditions.DataValueField = "RenditionLabel";
                lst_Renditions.DataBind();

                lbl_Rendition.Visible = false;
                lst_Renditions.Visible = true;
                // The first rendition is preselected; GridView1_RowEditing then selects the stored
                // one if the row has it.
                lst_Renditions.SelectedIndex = 0;

                #endregion
            }
            catch(System.Exception ex)
            {
                lbl_Rendition.Text = "No renditions available";
                lbl_Rendition.CssClass = "errorlabel";
                lbl_Rendition.Visible = true;
                lst_Renditions.Visible = false;
                log.Error(ex);
            }
        }

        /// <summary>
        /// Method that lists renditions in UI to a data table
        /// </summary>
        private DataTable ListRenditions(int volumeId, int objectId, int versionId)
        {
            // The table columns keep the order of the positional writes below: label from
            // FileType, then rendition id, file name and MIME type.
            var rendLiveLinkDocuments = this._interop.GetRenditionsForDocument(this._server, this._session, volumeId, objectId, versionId);
            var renditions = new DataTable();
            renditions.Columns.Add(new DataColumn("RenditionLabel", Type.GetType("System.String")));
            renditions.Columns.Add(new DataColumn("RenditionObjectId", Type.GetType("System.String")));
            renditions.Columns.Add(new DataColumn("RenditionFileName", Type.GetType("System.String")));
            renditions.Columns.Add(new DataColumn("RenditionFormat", Type.GetType("System.String")));

            foreach (var rendition in rendLiveLinkDocuments)
            {
                 DataRow r = renditions.NewRow();
                r[0] = rendition.FileType;
                r[1] = rendition.RenditionId;
                r[2] = rendition.FileName;
                r[3] = rendition.MimeType;
                renditions.Rows.Add(r);
            }

            return renditions;
        }
        #endregion

        #region unneeded cruft
        protected void chkUseRendition_CheckedChanged(object sender, System.EventArgs e)
        {
        }
        #endregion
        #endregion
        #endregion

        #region Buttons
        /// <summary>
        /// Serializes the selection in table order into {"documents":[...]} with DocID, Title,
        /// ExtRef, TocLevel and ReferenceDoc per document, and sets _closeAndSubmit once the data
        /// is ready.
        /// </summary>
        protected void cmd_OK_Click(object sender, System.EventArgs e)
        {
            //
            // Serialize into JSON
            //
            var documents = new JArray();

            for (int row = 0; row < _docsToUpload.Rows.Count; row++)
            {
                #region set up title (from control textbox)
                // The grid row with the same index supplies the title, so grid and table must
                // still be in the same order.
                TextBox txtTitle = (TextBox)GridView1.Rows[row].FindControl("txt_Title");
                // An empty title box falls back to the row's FileName.
                string newTitle = (string)(string.IsNullOrEmpty(txtTitle.Text) ? _docsToUpload.Rows[row]["FileName"] : txtTitle.Text);
                newTitle = HttpUtility.HtmlEncode(newTitle);
                #endregion

                #region generate json output
                var document = new JObject(new JProperty("DocID", _docsToUpload.Rows[row]["DocID"]),
                    new JProperty("Title", newTitle),
                    new JProperty("ExtRef", _docsToUpload.Rows[row]["ExtRef"]),
                    new JProperty("TocLevel", _docsToUpload.Rows[row]["TocLevel"]),
                    new JProperty("ReferenceDoc", _docsToUpload.Rows[row]["ReferenceDoc"]));
                documents.Add(document);
                #endregion
            }

            var root = new JObject(new JProperty("documents", documents));

            // The JSON text is quoted for JavaScript and stored in _JSONData.
            _JSONData = Utils.QuoteForJavascript(root.ToString(), Utils.EncodeContentType.None);

            _closeAndSubmit = true;
        }
        #endregion

        protected void GridView1_DataBound(object sender, EventArgs e)
        {
            EnsureChildControls();
        }

    }
}
