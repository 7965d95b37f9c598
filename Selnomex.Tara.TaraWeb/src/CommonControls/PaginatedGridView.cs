/*
 * Extends GridView with a custom footer pager that replaces the built-in bottom pager. On
 * pre-render the footer is merged into one cell holding a page-size select, a table of page links
 * and a record-range label. Page links post back "Page$n" and the select posts back "PageSize$n",
 * which OnRowCommand turns into a new PageSize on the first page. PageSize is carried across
 * postbacks in an extra control-state slot, and OnClientBeforeDataLoad is attached as client
 * script to sort links, page links and the select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Collections;

namespace Selnomex.Tara.TaraWeb.CommonControls
{
    public class PaginatedGridView : GridView
    {
        /// <summary>
        /// Always true because the custom pager is placed in the footer row.
        /// </summary>
        public override bool ShowFooter { get { return true; } }
        public override bool AllowPaging { get { return true; } }
        public string TotalRecordLabelText
        {
            get { return ViewState["TotalRecordLabelText"] as string ?? string.Empty; }
            set { ViewState["TotalRecordLabelText"] = value; }
        }
        public string OnClientBeforeDataLoad
        {
            get { return ViewState["OnClientBeforeDataLoad"] as string ?? string.Empty; }
            set { ViewState["OnClientBeforeDataLoad"] = value; }
        }
        /// <summary>
        /// Defaults to 5 when unset; values below 1 are rejected.
        /// </summary>
        public int MaxNumberOfVisiblePageLink
        {
            get
            {
                var value = ViewState["MaxNumberOfVisiblePageLink"];
                return value == null ? 5 : (int)value;
            }

            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("MaxNumberOfVisiblePageLink");
                }

                ViewState["MaxNumberOfVisiblePageLink"] = value;
            }
        }

        /// <summary>
        /// Appends PageSize as slot 12 after the base state, which must therefore hold at most
        /// twelve entries.
        /// </summary>
        protected override object SaveControlState()
        {
            object obj = base.SaveControlState();

            object[] state = obj as object[];
            if (state != null)
            {
                object[] max = new object[13];
                Array.Copy(state, max, state.Length);
                max[12] = PageSize;
                return max;
            }
            else
                return obj;
        }

        protected override void LoadControlState(object savedState)
        {
            // The base receives the extended array as well; only slot 12 is read back here.
            base.LoadControlState(savedState);
            object[] state = savedState as object[];
            if (state != null)
            {
                PageSize = (int)state[12];
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // Keeps the built-in pager at the bottom, where OnPreRender hides BottomPagerRow after
            // building its own pager.
            PagerSettings.Position = PagerPosition.Bottom;
            base.OnInit(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (AllowSorting && HeaderRow != null)
            {
                foreach (TableCell cell in HeaderRow.Cells)
                {
                    foreach (Control control in cell.Controls)
                    {
                        LinkButton lbtn = control as LinkButton;
                        if (lbtn != null && lbtn.CommandName.Equals("Sort"))
                        {
                            lbtn.OnClientClick = OnClientBeforeDataLoad;
                        }
                    }
                }
            }

            // Runs only when both rows exist; otherwise the grid renders as GridView would.
            if (FooterRow != null && BottomPagerRow != null)
            {
                // The first footer cell spans all columns, and the others are removed from the
                // last one down so the remaining indexes stay valid.
                FooterRow.Cells[0].ColumnSpan = FooterRow.Cells.Count;

                for (int i = FooterRow.Cells.Count - 1; i > 0; i--) //Remove footer columns
                    FooterRow.Cells.RemoveAt(i);

                Panel panel = new Panel();
                panel.CssClass = "pager-container";
                panel.Controls.Add(new Label { Text = Resources.PaginatedGridView.PageSize });

                HtmlSelect ddlPageSize = new HtmlSelect();
                ddlPageSize.ID = "PageSizeDropDownList";
                ddlPageSize.Items.Add(new ListItem("10", "10"));
                ddlPageSize.Items.Add(new ListItem("25", "25"));
                ddlPageSize.Items.Add(new ListItem("50", "50"));
                ddlPageSize.Items.Add(new ListItem("100", "100"));
                // GridView splits the postback argument at '$', so this arrives in OnRowCommand as
                // command "PageSize" with the chosen value.
                ddlPageSize.Attributes.Add("onchange", OnClientBeforeDataLoad + ";__doPostBack('" + UniqueID + "', 'PageSize$' + this.value);");
                ddlPageSize.Value = PageSize.ToString();
                panel.Controls.Add(ddlPageSize);

                panel.Controls.Add(CreatePagerTable());

                // A DataTable is counted through its list, and a sequence that is not a collection
                // (such as a LINQ query) by enumerating it.
                object source = DataSource is System.ComponentModel.IListSource ? ((System.ComponentModel.IListSource)DataSource).GetList() : DataSource;
                // Counts zero when DataSource is null, for example when the grid was not bound on
                // this request.
                int totalCount = source == null ? 0 : ((IEnumerable)source).Cast<object>().Count();
                // Example: PageIndex 2, PageSize 10, 7 rows shown and 27 records give " 21 - 27 of
                // 27" followed by TotalRecordLabelText.
                Label lblPageOfPages = new Label { Text = string.Format(" {0} - {1} of {2} {3}", (PageIndex * PageSize) + 1, (PageIndex * PageSize) + Rows.Count, totalCount, TotalRecordLabelText) };
                lblPageOfPages.Style.Add("margin-left", "auto");
                panel.Controls.Add(lblPageOfPages);

                FooterRow.Cells[0].Controls.Add(panel);

                BottomPagerRow.Visible = false;
            }

            base.OnPreRender(e);
        }

        protected override void OnRowCommand(GridViewCommandEventArgs e)
        {
            if (e.CommandName == "PageSize")
            {
                // Changing the size returns to the first page, and Handled is set before the base
                // runs.
                PageSize = int.Parse(e.CommandArgument.ToString());
                PageIndex = 0;
                e.Handled = true;
            }

            base.OnRowCommand(e);
        }

        protected override void OnSorting(GridViewSortEventArgs e)
        {
            // A new sort order always starts again from the first page.
            PageIndex = 0;
            base.OnSorting(e);
        }

        private Table CreatePagerTable()
        {
            Table table = new Table();
            table.CssClass = "pager";
            TableRow row = new TableRow();

            table.Rows.Add(row);

            row.Cells.Add(CreatePagerCell(0, "<<"));
            row.Cells.Add(CreatePagerCell(PageIndex - 1, "<"));

            // When there are more pages than links allowed, a window of MaxNumberOfVisiblePageLink
            // pages is shown around the current one. Example with 5 links and 10 pages: at
            // PageIndex 4, lastPage is 6 and i is min(-2, 1) = -2, giving indexes 2 to 6; at
            // PageIndex 9, i is min(-2, -4) = -4, giving 5 to 9; at PageIndex 0, offsets -2 and -1
            // are skipped, giving 0 to 4.
            if (MaxNumberOfVisiblePageLink < PageCount)
            {
                int printedCount = 0;
                int lastPage = PageCount - PageIndex;
                int i = Math.Min(-(MaxNumberOfVisiblePageLink / 2), -(MaxNumberOfVisiblePageLink - (lastPage)));

                while (printedCount < MaxNumberOfVisiblePageLink)
                {
                    if (PageIndex + i >= 0)
                    {
                        row.Cells.Add(CreatePagerCell(PageIndex + i));
                        printedCount++;
                    }

                    i++;
                }
            }
            else
            {
                for (int i = 0; i < PageCount; i++)
                {
                    row.Cells.Add(CreatePagerCell(i));
                }
            }

            row.Cells.Add(CreatePagerCell(PageIndex + 1, ">"));
            row.Cells.Add(CreatePagerCell(PageCount - 1, ">>"));

            return table;
        }

        /// <summary>
        /// A null pageLinkText marks a numbered link, which shows the 1-based page number.
        /// </summary>
        private TableCell CreatePagerCell(int pageIndex, string pageLinkText = null)
        {
            bool isDigitLink = false;
            if (pageLinkText == null)
            {
                pageLinkText = (pageIndex + 1).ToString();
                isDigitLink = true;
            }

            TableCell cell = new TableCell();
            // Out-of-range targets, such as "<" on the first page, and the current page render as
            // plain labels instead of links.
            bool isLink = PageCount >= 1 && pageIndex >= 0 && pageIndex < PageCount && pageIndex != PageIndex;
            if (isLink)
            {
                HtmlAnchor anchor = new HtmlAnchor();
                // The Page$ argument is 1-based, so one is added to the zero-based index.
                anchor.HRef = string.Format("javascript:__doPostBack('{0}', 'Page${1}');", UniqueID, pageIndex + 1);
                anchor.InnerText = pageLinkText;
                anchor.Attributes.Add("onclick", OnClientBeforeDataLoad);
                cell.Controls.Add(anchor);
            }
            else
            {
                Label label = new Label { Text = pageLinkText };
                if (pageIndex == PageIndex && isDigitLink)
                {
                    // Only the numbered label for the current page is marked active, not the
                    // first, previous, next or last arrows.
                    label.CssClass = "active";
                }
                cell.Controls.Add(label);
            }

            return cell;
        }
    }
}
