/*
 * Backs a popup page that searches a document vault through the session's VaultContext, shows the
 * results a page at a time in a grid, and turns the document the user picks into a JSON upload
 * request. PageLoadEvent runs on every request and rebuilds the view, status, type and
 * custom-filter dropdowns for the chosen view and the vault type's search filters. On the first
 * load it also runs a search. On postbacks it restores the selection state from ViewState instead.
 * Every search, filter and paging event goes through RunSearch, which reads the page size and page
 * number, calls RetrieveDocuments and builds a DataTable that is kept in ViewState, so a later row
 * selection can be looked up by grid index. Selecting a row fills the options dialog and stores
 * the file name, document action and ext ref in ViewState, and cmd_OK_Click reads them back to
 * build _JSONData and set _closeAndSubmit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using static Selnomex.Tara.BSInterface.SystemConnector;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb;
using Selnomex.Tara.VeevaVaultSystemConnector;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;
using Selnomex.Tara.TaraWeb.Code;
using Document = Selnomex.Tara.VeevaVaultSystemConnector.Context.Document;
using Group = Selnomex.Tara.VeevaVaultSystemConnector.Context.Group;
using System.Data;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.ServerInfo;

namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb
{
   
    public partial class FileSelectorPopup : TaraPage
    {

        /// <summary>
        /// Server info looked up again on each load from the login context's ext source; its
        /// SearchCriteria supplies the vault type name and the binder setting.
        /// </summary>
        protected VeevaVaultServer _vault;
        /// <summary>
        /// Its SearchFilters array drives the custom filters: filter index i maps to
        /// ddlCustomFilter(i+1), grid column i+2, and the row value customfield(i+1).
        /// </summary>
        protected VaultType _vaultType;
        protected string _vaultName;
        protected int _reviewid;
        protected bool _closeAndSubmit;
        /// <summary>
        /// Set only by cmd_OK_Click, already quoted for embedding in JavaScript, together with
        /// _closeAndSubmit.
        /// </summary>
        protected string _JSONData;
        protected string _docid;
        protected string _docAction;
        protected string _fileName;        
        protected string _docTitle;
        protected string _extRef;
        /// <summary>
        /// Rows of the last search, restored from ViewState on postback; row order matches grid row
        /// order, which lets grd_Documents_SelectedIndexChanged index it by SelectedIndex.
        /// </summary>
        protected DataTable _docsToUpload;
        protected VaultContext _vaultCtx;
        /// <summary>
        /// Page count from the last RunSearch, used to decide whether the Next button is enabled.
        /// </summary>
        protected int _TotalPages;
        protected bool _includeBindersinSearch;
        protected bool _isCurrentUserReadOnly;
        /// <summary>
        /// Catalogs fetched on every load, one per defined search filter, and left null when the
        /// vault type has fewer filters; they are held as object because PopulateCustomFilter only
        /// uses them when they are a List&lt;CatalogItem&gt;.
        /// </summary>
        protected object _customFilter1Catalog;
        protected object _customFilter2Catalog;
        protected object _customFilter3Catalog;
        protected object _customFilter4Catalog;

        /// <summary>
        /// Paging defaults; RunSearch overwrites the first three from the page-size dropdown and
        /// the page-number box before every search.
        /// </summary>
        protected int _RowsDisplayedPerPage = 10;
        protected int _CurrentDocOffset = 0;
        protected int _CurrentPage = 1;
        /// <summary>
        /// Set by txt_PageNumber_OnTextChanged so that a Prev, Next or Filter click handled in the
        /// same postback does not run the search again or shift the page.
        /// </summary>
        protected bool _PageNoUpdated = false;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    

        /// <summary>
        /// Runs on every request before the control event handlers, so the dropdowns, catalogs and
        /// _vaultType are ready before any handler calls RunSearch.
        /// </summary>
        protected override void PageLoadEvent(Object sender, EventArgs e)
        {
            _vaultName = _bsMgr.PrettyPrintExtSource(_loginContext.SubjectExtSourceDTO.ExtSource, _loginContext.SubjectExtSourceDTO.ExtRef);
            _vaultCtx = _loginContext.ExternalSession as VaultContext;

            // Checked before any vault call; Response.Redirect with endResponse true stops the
            // request, so nothing below runs for an expired session.
            if (_vaultCtx.IsSessionValid == false)
            {                
                Response.Redirect("Public/PRSessionTimeout.aspx", true);
                return;
            }

            // The "All documents" view gets a fixed label; any other view uses the lower-cased
            // text of the selected item.
            lblSearchView.Text = ddlView.SelectedValue == VaultContext.SearchViewFilter.AllDocuments.ToString()
                ? "all documents"
                : ddlView.SelectedItem.Text.ToLower();
    

            // int.Parse throws when the reviewid query value is missing or not numeric.
            _reviewid = int.Parse(Request["reviewid"]);
            _vault = VeevaVaultSystemConnector.VeevaVaultSystemConnector.GetServerInfo(_loginContext.SubjectExtSourceDTO.ExtSource);

            _vaultType = VeevaVaultSystemConnector.VeevaVaultSystemConnector.GetVaultType(_vault.SearchCriteria.VaultType);

            // Each catalog is fetched only if the vault type defines that many filters; for
            // example, with two filters only catalogs 1 and 2 are fetched, and 3 and 4 stay null.
            _customFilter4Catalog = _vaultType.SearchFilters.Length > 3 ? _vaultCtx.RetrieveCatalog(_vaultType.SearchFilters[3].Catalog.ToString()) : null;

            _customFilter3Catalog = _vaultType.SearchFilters.Length > 2 ? _vaultCtx.RetrieveCatalog(_vaultType.SearchFilters[2].Catalog.ToString()) : null;

            _customFilter2Catalog = _vaultType.SearchFilters.Length > 1 ? _vaultCtx.RetrieveCatalog(_vaultType.SearchFilters[1].Catalog.ToString()) : null;

            _customFilter1Catalog = _vaultType.SearchFilters.Length > 0 ? _vaultCtx.RetrieveCatalog(_vaultType.SearchFilters[0].Catalog.ToString()) : null;

            // Binders are included for any ReturnBinders value except "false" in any letter case.
            _includeBindersinSearch = _vault.SearchCriteria.ReturnBinders.ToLower() == "false" ? false : true;

            // The all and recent views support document type, status and custom filters; every
            // other view strips these dropdowns back to their first item.
            if (ddlView.SelectedValue == VaultContext.SearchViewFilter.AllDocuments.ToString() || ddlView.SelectedValue == VaultContext.SearchViewFilter.RecentDocuments.ToString())
            {
                // A count of one means only the first markup item is present, so the list is
                // filled once and repeated loads do not add duplicates.
                if (ddlDocumentType.Items.Count == 1)
                {
                    string[] DocumentTypes = _vaultCtx.RetrieveDocumentTypes();

                    foreach (string t in DocumentTypes)
                    {
                        ddlDocumentType.Items.Add(t);
                    }

                }

                if (ddlStatus.Items.Count == 1)
                {
                    // The status choices depend on the vault type name, compared without regard to
                    // case; each value is later converted by SearchStatusFilterFromString.
                    if (_vaultType.Name.ToLower() == "etmf")
                    {
                        ddlStatus.Items.Add(new ListItem(" All ", "All"));
                        ddlStatus.Items.Add(new ListItem(" Planned ", "Planned"));
                        ddlStatus.Items.Add(new ListItem(" In Progress (In House) ", "In Progress (In House)"));
                    }
                    else if (_vaultType.Name.ToLower() == "qualitydocs")
                    {
                        ddlStatus.Items.Add(new ListItem(" All ", "All"));
                        ddlStatus.Items.Add(new ListItem(" In Approval ", "In Approval"));
                    }
                    else
                    {
                        ddlStatus.Items.Add(new ListItem(" All ", "All"));
                        ddlStatus.Items.Add(new ListItem(" Approved ", "Approved"));
                        ddlStatus.Items.Add(new ListItem(" In Review ", "InReview"));
                    }

                }

                // The first status item means Draft in these views but is relabelled " All " in
                // the other views.
                ddlStatus.Items[0].Text = " Draft (Default) ";

                // Filters are set up from the highest index down. A missing filter hides its label
                // and dropdown, and RunSearch and the grid use that Visible flag to decide whether
                // to send the filter and show its column.
                if (_vaultType.SearchFilters.Length > 3)
                {
                    lblCustomFilter4.Text = _vaultType.SearchFilters[3].Label.ToString();
                    PopulateCustomFilter(ddlCustomFilter4, _customFilter4Catalog);
                    grd_Documents.Columns[5].HeaderText = _vaultType.SearchFilters[3].Label;
                }
                else
                {
                    lblCustomFilter4.Visible = false;
                    ddlCustomFilter4.Visible = false;
                }

                if (_vaultType.SearchFilters.Length > 2)
                {
                    lblCustomFilter3.Text = _vaultType.SearchFilters[2].Label.ToString();
                    PopulateCustomFilter(ddlCustomFilter3, _customFilter3Catalog);
                    grd_Documents.Columns[4].HeaderText = _vaultType.SearchFilters[2].Label;
                }
                else
                {
                    lblCustomFilter3.Visible = false;
                    ddlCustomFilter3.Visible = false;
                    // The second filter row is hidden when fewer than three filters exist, because
                    // filters 3 and 4 share that row.
                    tr_customfilters2.Visible = false;
                }

                if (_vaultType.SearchFilters.Length > 1)
                {
                    lblCustomFilter2.Text = _vaultType.SearchFilters[1].Label.ToString();
                    PopulateCustomFilter(ddlCustomFilter2, _customFilter2Catalog);
                    grd_Documents.Columns[3].HeaderText = _vaultType.SearchFilters[1].Label;
                }
                else
                {
                    lblCustomFilter2.Visible = false;
                    ddlCustomFilter2.Visible = false;
                }

                if (_vaultType.SearchFilters.Length > 0)
                {
                    lblCustomFilter1.Text = _vaultType.SearchFilters[0].Label.ToString();
                    PopulateCustomFilter(ddlCustomFilter1, _customFilter1Catalog);
                    grd_Documents.Columns[2].HeaderText = _vaultType.SearchFilters[0].Label;
                }
                else
                {
                    lblCustomFilter1.Visible = false;
                    ddlCustomFilter1.Visible = false;
                    // With no filters at all, the whole first filter row is hidden as well.
                    tr_customfilters1.Visible = false;
                }

            }
            else //Documents shared with me
            {
                // Counts down so that removing an item does not shift the items still to be
                // removed; index 0 is kept as the default choice.
                for (int i = ddlDocumentType.Items.Count - 1; i > 0; i--)
                {
                    this.ddlDocumentType.Items.RemoveAt(i);
                }

                for (int i = ddlStatus.Items.Count - 1; i > 0; i--)
                {
                    this.ddlStatus.Items.RemoveAt(i);
                }
                ddlStatus.Items[0].Text = " All ";

                for (int i = ddlCustomFilter1.Items.Count - 1; i > 0; i--)
                {
                    this.ddlCustomFilter1.Items.RemoveAt(i);
                }
                for (int i = ddlCustomFilter2.Items.Count - 1; i > 0; i--)
                {
                    this.ddlCustomFilter2.Items.RemoveAt(i);
                }
                for (int i = ddlCustomFilter3.Items.Count - 1; i > 0; i--)
                {
                    this.ddlCustomFilter3.Items.RemoveAt(i);
                }
                for (int i = ddlCustomFilter4.Items.Count - 1; i > 0; i--)
                {
                    this.ddlCustomFilter4.Items.RemoveAt(i);
                }
            }


            // Values saved by PopualateDocInfo and the last search are read back here, before the
            // grid and button handlers that use them run.
            if (IsPostBack)
            {
                _docAction = (string)ViewState["_docAction"];
                _fileName = (string)ViewState["_fileName"];                    
                _extRef = (string)ViewState["_extRef"];
                _docid = (string)ViewState["_docid"];
                _docsToUpload = (DataTable)ViewState["_docsToUpload"];
            }
            else
            {
                if (_vaultCtx.IsSessionValid == false)
                {
                    Response.Redirect("Public/PRSessionTimeout.aspx", true);
                    return;
                }

                // The first load searches using the page number and page size the markup starts
                // with, and keeps the table for later row selection.
                DataView SearchTable = RunSearch();
                ViewState["_docsToUpload"] = SearchTable.Table;
                grd_Documents.DataSource = SearchTable;
                grd_Documents.DataBind();

            }

            // The dialog is hidden by default; grd_Documents_SelectedIndexChanged runs later in
            // the same request and can make it visible again.
            div_docoptions.Visible = false;
        }

        // Populate Drop Downs
        protected void PopulateCustomFilter(DropDownList filterDDL, object catalog)
        {
            if (filterDDL.Items.Count == 1)
            {
                if (catalog is List<CatalogItem>)
                {
                    List<CatalogItem> catalogItems = catalog as List<CatalogItem>;

                    foreach (CatalogItem item in catalogItems)
                    {
                        if (item.active)
                        {
                            filterDDL.Items.Add(new ListItem(item.name, item.Id));
                        }
                    }
                }
            }
        }


        // Search Events
        protected void SearchVault(object sender, EventArgs e)
        {
            DataView SearchTable = RunSearch();
            ViewState["_docsToUpload"] = SearchTable.Table;
            grd_Documents.DataSource = SearchTable;
            grd_Documents.DataBind();
        }

        /// <summary>
        /// PageLoadEvent has already rebuilt the dropdowns for the new view. For the My Documents
        /// and Favorites views the text filter is cleared and disabled, and every view change
        /// restarts at page 1.
        /// </summary>
        protected void ddlView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlView.SelectedValue == VaultContext.SearchViewFilter.MyDocuments.ToString() || ddlView.SelectedValue == VaultContext.SearchViewFilter.Favorites.ToString())
            {
                txtFilter.Text = string.Empty;
                this.txtFilter.Enabled = false;
                this.cmd_Filter.Enabled = false;
            }
            else
            {
                this.txtFilter.Enabled = true;
                this.cmd_Filter.Enabled = true;
            }
            this.txt_PageNumber.Text = "1";
            SearchVault(sender, e);
        }

        /// <summary>
        /// Any custom filter change returns to page 1, since the old page may not exist in the new
        /// result set.
        /// </summary>
        protected void customFilter_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            this.txt_PageNumber.Text = "1";
            SearchVault(sender, e);
        }

        protected void cmd_Filter_Click(object sender, EventArgs e)
        {
            if (!_PageNoUpdated) //don;'t automatically redo the search because the render event iss fired twice
            {
                this.txt_PageNumber.Text = "1";
                SearchVault(sender, e);
            }
        }

        /// <summary>
        /// Works on the page number text directly; RunSearch disables this button on page 1, so the
        /// value does not drop below 1 through the button.
        /// </summary>
        protected void cmd_SearchPrev_Click(object sender, EventArgs e)
        {
            if (!_PageNoUpdated) //don;'t automatically redo the search because the render event iss fired twice
            {
                this.txt_PageNumber.Text = (int.Parse(this.txt_PageNumber.Text) - 1).ToString();
                SearchVault(sender, e);
            }
        }
        /// <summary>
        /// The page count is read back from the label RunSearch wrote as " of N"; Substring(4)
        /// skips " of ", so " of 12" gives 12.
        /// </summary>
        protected void txt_PageNumber_OnTextChanged(object sender, EventArgs e)
        {
            _PageNoUpdated = true;
            int curPage;
            int totalPages = int.Parse(this.lblTotalPagesDisplayed.Text.Substring(4));

            // Text that is not a number, or a page outside 1..total, resets to page 1; for
            // example, 15 with 12 pages becomes 1.
            if (!int.TryParse(this.txt_PageNumber.Text, out curPage))
            {
                this.txt_PageNumber.Text = "1";
            }
            else if (curPage < 1 || curPage > totalPages)
            {
                this.txt_PageNumber.Text = "1";
            }

            SearchVault(sender, e);
        }
   
        /// <summary>
        /// RunSearch disables this button on the last page, which keeps the page number within the
        /// page count.
        /// </summary>
        protected void cmd_SearchNext_Click(object sender, EventArgs e)
        {
            if (!_PageNoUpdated) //don;'t automatically redo the search because the render event iss fired twice
            {
                this.txt_PageNumber.Text = (int.Parse(this.txt_PageNumber.Text) + 1).ToString();
                SearchVault(sender, e);
            }
        }

        protected DataView RunSearch()
        {
            // The offset counts from zero; for example, page 3 at 10 rows per page gives offset
            // 20.
            _RowsDisplayedPerPage = int.Parse(this.ddlSearchItemsPerPage.SelectedValue);
            _CurrentPage = int.Parse(this.txt_PageNumber.Text);
            _CurrentDocOffset = ((_CurrentPage - 1) * _RowsDisplayedPerPage);

            // pass selected custom filters for search procedure

            List<SelectedFilter> CustomFilters = new List<SelectedFilter>();

            // Only visible filter dropdowns are sent, each with its catalog, search field and
            // selected value; when nothing has been chosen, that is the value of the first item.
            if (ddlCustomFilter1.Visible == true)
            {
                CustomFilters.Add(new SelectedFilter(_customFilter1Catalog, _vaultType.SearchFilters[0].SearchField.ToString(), ddlCustomFilter1.SelectedValue));
            }

            if (ddlCustomFilter2.Visible == true)
            {
                CustomFilters.Add(new SelectedFilter(_customFilter2Catalog, _vaultType.SearchFilters[1].SearchField.ToString(), ddlCustomFilter2.SelectedValue));
            }

            if (ddlCustomFilter3.Visible == true)
            {
                CustomFilters.Add(new SelectedFilter(_customFilter3Catalog, _vaultType.SearchFilters[2].SearchField.ToString(), ddlCustomFilter3.SelectedValue));
            }

            if (ddlCustomFilter4.Visible == true)
            {
                CustomFilters.Add(new SelectedFilter(_customFilter4Catalog, _vaultType.SearchFilters[3].SearchField.ToString(), ddlCustomFilter4.SelectedValue));
            }

            DocumentSet SearchTable;

            // The text filter is wrapped in wildcards, so "abc" is sent as "*abc*" and an empty
            // box as "**".
            if (ddlView.SelectedValue == VaultContext.SearchViewFilter.AllDocuments.ToString() || ddlView.SelectedValue == VaultContext.SearchViewFilter.RecentDocuments.ToString())
            {
                SearchTable = _vaultCtx.RetrieveDocuments(
                    VaultContext.SearchViewFilterFromString(ddlView.SelectedValue), "*" + txtFilter.Text + "*", ddlDocumentType.SelectedValue,
                    VaultContext.SearchStatusFilterFromString(ddlStatus.SelectedValue), _includeBindersinSearch, VaultContext.SearchSortBy.ModifiedDateNewestFirst, _CurrentDocOffset, _RowsDisplayedPerPage, CustomFilters);
            }
            else
            {

                // In the other views, the first page fetches a larger batch; its TotalRows is
                // stored in lblDocTotalRows, and later pages reuse that stored total instead of
                // their own.
                int docsToRetrieve = _RowsDisplayedPerPage;

                //always get 200 records for the first page
                if (_CurrentDocOffset == 0) { docsToRetrieve = 200; }

                //Documents shared with me
                SearchTable = _vaultCtx.RetrieveDocuments(
                    VaultContext.SearchViewFilterFromString(ddlView.SelectedValue), _includeBindersinSearch, VaultContext.SearchSortBy.ModifiedDateNewestFirst, _CurrentDocOffset, docsToRetrieve, CustomFilters);
            }





            // The results area is shown even when nothing matches, because the empty-results table
            // lives inside it.
            div_Results.Visible = true;
            try
            {
                // For an empty result, columns 2 to 5 of the placeholder table are hidden, then
                // each is shown again under the same rule as the grid header. Each shown column
                // widens the message cell; for example, two shown columns give a ColSpan of 5.
                if (SearchTable.Rows == 0)
                {

                    HtmlTable tbl = this.tbl_noRowsReturned;
                    HtmlTableCellCollection colums = tbl.Rows[0].Cells;
                    HtmlTableCell Msg_Cell = tbl.Rows[1].Cells[0];
                    Msg_Cell.ColSpan = 3;
                    colums[2].Visible = false;
                    colums[3].Visible = false;
                    colums[4].Visible = false;
                    colums[5].Visible = false;

                    if (ddlCustomFilter1.Visible == true)
                    {
                        if (_vaultType.SearchFilters[0].DisplayResults.ToLower() == "true")
                        {
                            colums[2].Visible = true;
                            this.lblCustomField1Title.Text = _vaultType.SearchFilters[0].Label;
                            Msg_Cell.ColSpan += 1;
                        }
                    }
                    if (ddlCustomFilter2.Visible == true)
                    {
                        if (_vaultType.SearchFilters[1].DisplayResults.ToLower() == "true")
                        {
                            colums[3].Visible = true;
                            this.lblCustomField2Title.Text = _vaultType.SearchFilters[1].Label;
                            Msg_Cell.ColSpan += 1;
                        }
                    }
                    if (ddlCustomFilter3.Visible == true)
                    {
                        if (_vaultType.SearchFilters[2].DisplayResults.ToLower() == "true")
                        {
                            colums[4].Visible = true;
                            this.lblCustomField3Title.Text = _vaultType.SearchFilters[2].Label;
                            Msg_Cell.ColSpan += 1;
                        }
                    }
                    if (ddlCustomFilter4.Visible == true)
                    {
                        if (_vaultType.SearchFilters[3].DisplayResults.ToLower() == "true")
                        {
                            colums[5].Visible = true;
                            this.lblCustomField4Title.Text = _vaultType.SearchFilters[3].Label;
                            Msg_Cell.ColSpan += 1;
                        }
                    }
                    tbl_noRowsReturned.Visible = true;

                    return new DataView(); ;
                }

                tbl_noRowsReturned.Visible = false;
            }
            catch (NullReferenceException)

            {
                if (_vaultCtx.ErrorMessage.Contains("Unknown property"))
                {
                    throw new TaraUserException(TaraUserExceptionCode.SearchFailed, _vaultType.Name + " vault filters configuration error", _vaultCtx.ErrorMessage);
                }

                throw new TaraUserException(TaraUserExceptionCode.SearchFailed, "Unable to find documents against vault", "Error: " + _vaultCtx.ErrorType + " - " + _vaultCtx.ErrorMessage);

            }



            int totalRows = SearchTable.TotalRows;

            // For example, 57 rows on the first page at 10 per page keeps the first 10 and reports
            // a total of 57; page 2 then takes 57 from lblDocTotalRows.
            if (ddlView.SelectedValue == VaultContext.SearchViewFilter.MyDocuments.ToString() || ddlView.SelectedValue == VaultContext.SearchViewFilter.Favorites.ToString())
            {
                if (_CurrentDocOffset == 0)
                {
                    SearchTable.DocumentList = SearchTable.DocumentList.Take(_RowsDisplayedPerPage).ToList(); //This stops UI silly rendering errors for only showing one page of results and having a next button
                }
                else
                {
                    totalRows = int.Parse(lblDocTotalRows.Text);
                }
            }

            // The page count is rounded up, so 57 rows at 10 per page gives 6 pages.
            _TotalPages = (Convert.ToInt32(Math.Ceiling(Convert.ToDouble(totalRows) / Convert.ToDouble(_RowsDisplayedPerPage))));

            // The upper bound is page times size, except on the last page; for example, page 2
            // shows "11-20", and page 6 of 57 rows shows "51-57".
            string totalRowsDisplayed = (_CurrentPage != _TotalPages) ? ((_RowsDisplayedPerPage * _CurrentPage).ToString()) : totalRows.ToString();

            this.lblDocDisplaySummary.Text = String.Format("Displaying {0}-{1} of ", _CurrentDocOffset + 1, totalRowsDisplayed);
            this.lblDocTotalRows.Text = totalRows.ToString();
            this.lblTotalPagesDisplayed.Text = String.Format(" of {0}", _TotalPages);

            // These enabled flags are what keep Prev and Next from moving past the first or last
            // page.
            this.cmd_SearchPrev.Enabled = !(_CurrentPage == 1);
            this.cmd_SearchNext.Enabled = !(_CurrentPage == _TotalPages);
            
            // grd_Documents_SelectedIndexChanged reads this table by column position (0, 2, 7, 11,
            // 12, 13), so the columns must not be reordered, and the types must match its casts.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn("id", typeof(int)));
            dataTable.Columns.Add(new DataColumn("lock", typeof(bool)));
            dataTable.Columns.Add(new DataColumn("name", typeof(string)));
            dataTable.Columns.Add(new DataColumn("displayname", typeof(string)));
            dataTable.Columns.Add(new DataColumn("status", typeof(string)));
            dataTable.Columns.Add(new DataColumn("type", typeof(string)));
            dataTable.Columns.Add(new DataColumn("typefull", typeof(string)));
            dataTable.Columns.Add(new DataColumn("format", typeof(string)));
            dataTable.Columns.Add(new DataColumn("isBinder", typeof(string)));
            dataTable.Columns.Add(new DataColumn("createddate", typeof(DateTime)));
            dataTable.Columns.Add(new DataColumn("modifieddate", typeof(DateTime)));
            dataTable.Columns.Add(new DataColumn("majorversion", typeof(int)));
            dataTable.Columns.Add(new DataColumn("minorversion", typeof(int)));
            dataTable.Columns.Add(new DataColumn("title", typeof(string)));
            dataTable.Columns.Add(new DataColumn("customfield1", typeof(string)));
            dataTable.Columns.Add(new DataColumn("customfield2", typeof(string)));
            dataTable.Columns.Add(new DataColumn("customfield3", typeof(string)));
            dataTable.Columns.Add(new DataColumn("customfield4", typeof(string)));
            dataTable.Columns.Add(new DataColumn("fileImageUrl", typeof(string)));
            dataTable.Columns.Add(new DataColumn("selectable", typeof(bool)));


            foreach (Document doc in SearchTable.DocumentList)
            {

                // The format is guessed from the vault format string alone; its name picks the
                // icon, and its default extension feeds the upload check.
                FileFormatDTO fmt = _appMgr.FileFormatList.GuessFormat(null, doc.format);
                var imageUrl = GetImageURL(doc.isbinder, fmt.FormatName);

                // A row is selectable only if the format is enabled for upload, tested with a
                // made-up file name carrying the default extension, and the vault rules permit
                // upload for the document's status, format, type, lock and name.
                doc.selectable = _bsMgr.IsFileFormatEnabledForUpload(_loginContext, "tempFileName" + fmt.DefaultFileExtension) && VeevaVaultUtils.IsUploadPermitted(_vault, doc.status, doc.format, doc.type, doc.islocked, doc.name, false);
                var row = dataTable.NewRow();


                // Each value goes into the column position declared above; customfield1 to
                // customfield4 match grid columns 2 to 5.
                row[0] = doc.Id;
                row[1] = doc.islocked;
                row[2] = doc.name;
                row[3] = doc.displayname;
                row[4] = doc.status;
                row[5] = doc.type;
                row[6] = doc.typefull;
                row[7] = doc.format;
                row[8] = doc.isbinder.ToString();
                row[9] = doc.createddate;
                row[10] = doc.modifieddate;
                row[11] = doc.majorversion;
                row[12] = doc.minorversion;
                row[13] = doc.title;
                row[14] = doc.customfield1;
                row[15] = doc.customfield2;
                row[16] = doc.customfield3;
                row[17] = doc.customfield4;
                
                row[18] = imageUrl;
                row[19] = doc.selectable;
                



                dataTable.Rows.Add(row);
            }

            return new DataView(dataTable);


        }

        /// <summary>
        /// Only the first six characters of the format name are matched, so "MSExcel" becomes
        /// "MSExce", while shorter names such as "PDF" are matched whole. Binders always get the
        /// binder icon, and any unmatched name gets the generic document icon.
        /// </summary>
        protected string GetImageURL(bool is_binder, string fileFormatName)
        {
            string imageURL = "";
            int len = (fileFormatName.Length < 6 ? fileFormatName.Length : 6);
            string fmt = fileFormatName.Substring(0, len);

            if(is_binder == true)
            {
                imageURL = @"images/binder.gif";                
            }
            else
            {
                switch (fmt)
                {
                    case "MSWord":
                        imageURL = @"images/word_document.gif";
                        break;
                    case "PDF":
                        imageURL = @"images/viewable_rendition.gif";
                        break;
                    case "MSExce":
                        imageURL = @"images/excel_document.gif";
                        break;
                    case "PowerP":
                        imageURL = @"images/powerpoint_document.gif";
                        break;
                    case "GIF":
                    case "JPEG":
                    case "PNG":
                    case "Bitmap":
                    case "ImageL":
                        imageURL = @"images/image_document.gif";
                        break;
                    case "XMLSou":
                    case "JavaSo":
                        imageURL = @"images/source_document.gif";
                        break;
                    default:
                        imageURL = @"images/document.gif";
                        break;

                }
            }





            return imageURL;
        }

        /// <summary>
        /// On the header row, columns 2 to 5 are first hidden, then each is shown only if its
        /// filter dropdown is visible and DisplayResults is "true" in any letter case. This is the
        /// same rule RunSearch uses for the empty-results table.
        /// </summary>
        protected void grd_Documents_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                grd_Documents.Columns[2].Visible = false;
                grd_Documents.Columns[3].Visible = false;
                grd_Documents.Columns[4].Visible = false;
                grd_Documents.Columns[5].Visible = false;

                if (ddlCustomFilter1.Visible == true)
                {
                    if (_vaultType.SearchFilters[0].DisplayResults.ToLower() == "true")
                    {
                        grd_Documents.Columns[2].Visible = true;
                    }
                }
                if (ddlCustomFilter2.Visible == true)
                {
                    if (_vaultType.SearchFilters[1].DisplayResults.ToLower() == "true")
                    {
                        grd_Documents.Columns[3].Visible = true;
                    }
                }
                if (ddlCustomFilter3.Visible == true)
                {
                    if (_vaultType.SearchFilters[2].DisplayResults.ToLower() == "true")
                    {
                        grd_Documents.Columns[4].Visible = true;
                    }
                }
                if (ddlCustomFilter4.Visible == true)
                {
                    if (_vaultType.SearchFilters[3].DisplayResults.ToLower() == "true")
                    {
                        grd_Documents.Columns[5].Visible = true;
                    }
                }
            }
        }


        /// <summary>
        /// Reads the selection from the stored table rather than the grid cells. This depends on
        /// the table restored in PageLoadEvent holding the same rows, in the same order, as the
        /// page the grid shows.
        /// </summary>
        protected void grd_Documents_SelectedIndexChanged(object sender, EventArgs e)
        {
            int docId = (int)_docsToUpload.Rows[grd_Documents.SelectedIndex][0];
            string docFileNameOrig = (string)_docsToUpload.Rows[grd_Documents.SelectedIndex][2];
            string docContentType = (string)_docsToUpload.Rows[grd_Documents.SelectedIndex][7];
            int majorVersion = (int)_docsToUpload.Rows[grd_Documents.SelectedIndex][11];
            int minorVersion = (int)_docsToUpload.Rows[grd_Documents.SelectedIndex][12];
            // A missing title becomes an empty string, and PopualateDocInfo then falls back to the
            // file name.
            string docTitle = _docsToUpload.Rows[grd_Documents.SelectedIndex][13] == null ? string.Empty : _docsToUpload.Rows[grd_Documents.SelectedIndex][13].ToString();

            PopualateDocInfo(docId, docFileNameOrig, docTitle, docContentType, majorVersion, minorVersion);
            div_docoptions.Visible = true;

            // Opens the options area as a modal jQuery UI dialog. Moving it back into the form
            // keeps its controls, such as cmd_OK, inside the form so they still post back.
            ScriptManager.RegisterClientScriptBlock(this, typeof(Page), this.UniqueID, @"
             		$(document).ready(function() {
                        $( '#div_docoptions' ).dialog({
			                height: 270,
                            width: 500,
                            title: 'Selected document for upload',
			                autoOpen: true,
			                modal: true,
                            resizable: false,
                            open: function(type, data) {
                                $(this).parent().appendTo('form');
                            }
                        });
                });", true);

        }


        /// <summary>
        /// Hides the dialog on the server and also registers a close script under the same key the
        /// open script uses.
        /// </summary>
        protected void lnk_ClosePopup_Click(object sender, EventArgs e)
        {
            div_docoptions.Visible = false;
            ScriptManager.RegisterClientScriptBlock(this, typeof(Page), this.UniqueID, @"
             		$(document).ready(function() {
   		                $( '#div_docoptions' ).dialog('close');
                        return false;
                });", true);


        }

        /// <summary>
        /// Any failure here hides the dialog and the OK button and shows an error label instead of
        /// throwing.
        /// </summary>
        private void PopualateDocInfo(int docId, string docFileNameOrig, string docTitle, string docContentType, int majorVersion, int minorVersion)
        {
            try
            {

                FileFormatDTO fmt = _appMgr.FileFormatList.GuessFormat(null, docContentType);
                // The displayed name is the sanitised name plus the format's default extension.
                // The title defaults to that name, and '<' and '>' are replaced with spaces.
                var fileName = FileUtils.SanitizeFileName(docFileNameOrig);
                lblVaultFileName.Text = fileName + fmt.DefaultFileExtension;
                log.Debug("lblVaultFileName.Text is " + docFileNameOrig + fmt.DefaultFileExtension + " and it was sanitised to " + lblVaultFileName.Text);
                txt_title.Text = (string.IsNullOrEmpty(docTitle) ? fileName + fmt.DefaultFileExtension : docTitle).Replace('<', ' ').Replace('>', ' ');

                // The mapped action decides what RenderDocAction shows and becomes the last part
                // of the ext ref.
                _docAction = _bsMgr.GetDocTypeMapping(_loginContext,_loginContext.SubjectExtSourceDTO.ExtSource, docContentType, fileName);
                RenderDocAction();


                // Cleared first so that selecting another row does not add the options twice; the
                // Feedback option needs both format support and feedback to be enabled.
                ddl_UploadDocType.Items.Clear();

                ddl_UploadDocType.Items.Add(new ListItem()
                {
                    Text = "Review document (default)",
                    Value = "review",
                    Selected = true
                });

                ddl_UploadDocType.Items.Add(new ListItem()
                {
                    Text = "Reference document",
                    Value = "ref"
                });

                if (fmt.SupportsFeedback && _bsMgr.GetFeedbackConfig().IsFeebackEnabled)
                {
                    ddl_UploadDocType.Items.Add(new ListItem()
                    {
                        Text = "Feedback document",
                        Value = "FDBK"
                    });
                }


                ViewState["_fileName"] = fileName + fmt.DefaultFileExtension;
                // The action is stored upper-cased here, while _extRef keeps it as returned.
                ViewState["_docAction"] = _docAction == null ? null : _docAction.ToUpper();
                ViewState["_docid"] = docId.ToString();

                // Format is id:major:minor:action; for example, document 123, version 2.1 and
                // action GET give "123:2:1:GET", and a null action gives "123:2:1:".
                _extRef = docId.ToString() + ":" + majorVersion.ToString() + ":" + minorVersion.ToString() + ":" + _docAction;

                ViewState["_extRef"] = _extRef;
            }
            catch (Exception ex)
            {
                lbl_NoAction.Visible = true;
                lbl_NoAction.Text = "Unable to get document information";
                lbl_NoAction.CssClass = "errorlabel";
                div_docoptions.Visible = false;
                log.Error(ex);
                cmd_OK.Visible = false;
            }

        }


        /// <summary>
        /// Depends on _extRef, _docid and _fileName having been restored from ViewState by
        /// PageLoadEvent.
        /// </summary>
        protected void cmd_OK_Click(object sender, EventArgs e)
        {
            String _extRefToSend;
            JArray itemArray = new JArray();
            int tocLevel;

            if (rdo_AllToc.Checked == true)
            {
                tocLevel = Selnomex.Tara.BSInterface.Documents.TOC_LEVEL_ALL;
            }
            else if (rdo_NoToc.Checked == true)
            {
                tocLevel = Selnomex.Tara.BSInterface.Documents.TOC_LEVEL_NONE;
            }
            else //limited or empty
            {
                // An empty limit means no TOC; any other text goes to int.Parse, which throws if
                // it is not a whole number.
                string strTocLimit = txt_TocLimit.Text.Trim();
                tocLevel = strTocLimit.Length == 0 ? Selnomex.Tara.BSInterface.Documents.TOC_LEVEL_NONE : int.Parse(strTocLimit);
            }

            // Non-review uploads keep the first three parts of the ext ref and force the action to
            // GET; for example, "123:2:1:CHECKOUT" becomes "123:2:1:GET".
            if (ddl_UploadDocType.SelectedValue == "review")
            {
                _extRefToSend = _extRef;
            }
            else
            {
                string[] _extRefSplit = _extRef.Split(':');
                _extRefToSend = _extRefSplit[0] + ':' + _extRefSplit[1] + ':' + _extRefSplit[2] + ':' + "GET";
            }
                    
            string _chkReferenceDoc = ddl_UploadDocType.SelectedValue; 

            // An empty title falls back to the stored file name, and the result is HTML-encoded
            // before it goes into the JSON.
            string _title = string.IsNullOrEmpty(txt_title.Text) ? _fileName : txt_title.Text;
            _title = System.Web.HttpUtility.HtmlEncode(_title);

            // The payload has the shape {"documents":[{DocID, Title, ExtRef, TocLevel,
            // ReferenceDoc}]}, where ReferenceDoc carries the selected upload type value: review,
            // ref or FDBK.
            JObject itemObject = new JObject(
                            new JProperty("DocID", _docid),
                            new JProperty("Title", _title),
                            new JProperty("ExtRef", _extRefToSend),
                            new JProperty("TocLevel", tocLevel),
                            new JProperty("ReferenceDoc", _chkReferenceDoc)
                            );

            itemArray.Add(itemObject);

            JObject body = new JObject
                (
                   new JProperty("documents", itemArray)
                );

            _JSONData = Utils.QuoteForJavascript(body.ToString(), Utils.EncodeContentType.None);
            _closeAndSubmit = true;            

        }


        /// <summary>
        /// The checkbox is disabled and only shows the action. The action is compared without
        /// regard to case: null or CHECKOUT shows it checked, GET shows it unchecked, and any other
        /// value is shown as an error text with the OK button hidden.
        /// </summary>
        private void RenderDocAction()
        {
            chkUploadAction.Enabled = false; 

            chkUploadAction.Visible = true;
            if (_docAction == null || _docAction.ToUpper() == "CHECKOUT")
            {
                chkUploadAction.Checked = true;
                cmd_OK.Visible = true;
                
            }
            else if (_docAction.ToUpper() == "GET")
            {
                chkUploadAction.Checked = false;
                cmd_OK.Visible = true;
            }
            else //Do Not Import
            {
                lblUploadAction.CssClass = "errorlabel";
                lblUploadAction.Visible = true;
                lblUploadAction.Text = _docAction;
                chkUploadAction.Visible = false;
                cmd_OK.Visible = false;
            }
        }

        /// <summary>
        /// Collects the ids of system groups named exactly "Read-only Users"; the result is empty
        /// when none exist.
        /// </summary>
        protected string[] GetReadonlyGroupIds()
        {
            List<string> readOnlyGrps = new List<string>();
            IList<Group> allVaultGrps = _vaultCtx.RetrieveGroups();

            foreach (Group vGrp in allVaultGrps)
            {
                if (vGrp.systemgroup == true && vGrp.name == "Read-only Users")
                {
                    readOnlyGrps.Add(vGrp.id.ToString());
                }
            }

            return readOnlyGrps.ToArray();
        }

        /// <summary>
        /// Requests the members of each such group in turn and returns true at the first member
        /// whose id, cast to ulong, equals the session's UserId.
        /// </summary>
        protected bool IsCurrentUserReadOnly()
        {
            string[] groupIDs = GetReadonlyGroupIds();

            foreach (string id in groupIDs)
            {
                IList<User> grpUsers = _vaultCtx.RetrieveGroupMembers(id);


                if (grpUsers.Any(groupMember => _vaultCtx.UserId == (ulong)groupMember.id))
                {
                    return true;
                }
            }

            return false;
        }




    }
}
