/*
 * A collapsible control showing one grid row per document with counts of its comments by status.
 * BindData builds a private CommentsByDoc row for each document, indexes it by ObjectId in a
 * hashtable, then adds each CommentStatsDTO count to the row for its DocumentId; stats for
 * documents not in the list are skipped. grd_Comments binds to the string properties of those
 * rows, and ItemDataBound adjusts rows for reference-only and feedback documents. ShowCommentStats
 * toggles the five count columns, and Page_Load wires the rollup pieces through InitRollup.
 */
namespace Selnomex.Tara.TaraWeb.CommonControls
{
    using Selnomex.Tara.BSInterface.DTOs;
    using Selnomex.Tara.TaraWeb.Code;
    using System;
    using System.Collections;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class DocumentSummaryCtrl : TaraControlLoggedin
    {
        protected Literal lit_Header;
        protected HtmlGenericControl div_RU;
        protected LinkButton lnk_RU;
        protected Image img_RU;
        protected HtmlGenericControl div_Comments;
        protected DataGrid grd_Comments;
        /// <summary>
        /// The footer is processed with no message.
        /// </summary>
        protected void DocumentSummaryCtrl_PreRender(object sender, EventArgs e)
        {
            WebUtils.ProcessFooter(this.grd_Comments, null);
        }

        protected void grd_Comments_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Only rows other than header and footer are treated as carrying a CommentsByDoc data
            // item.
            if (e.Item.ItemType.ToString() != "Header" && e.Item.ItemType.ToString() != "Footer")
            {
                CommentsByDoc doc = (CommentsByDoc)e.Item.DataItem;
                Image img = (Image)e.Item.FindControl("ImgFormatName");
                Label lblRef = (Label)e.Item.FindControl("lblRef");
                string strIsClone = "-";

                // The icon path comes from the format name, so FormatName "pdf" gives
                // ../Images/FileFormat/pdf.gif.
                img.ImageUrl = "../Images/FileFormat/" + doc._formatName + ".gif";
                // Reference-only documents show "-" in cells 2 to 6, the count columns, and the
                // "ref" tag; this is tested first, so a reference-only "FB" document shows "ref".
                if (doc._referenceOnly)
                {
                    // Column visibility is grid-wide, so once any row shows a tag, column 1 stays
                    // visible for every row of this bind.
                    this.grd_Comments.Columns[1].Visible = true;
                    e.Item.Cells[2].Text = strIsClone;
                    e.Item.Cells[3].Text = strIsClone;
                    e.Item.Cells[4].Text = strIsClone;
                    e.Item.Cells[5].Text = strIsClone;
                    e.Item.Cells[6].Text = strIsClone;
                    lblRef.Text = "ref";
                }
                else if (doc.DocumentType == "FB")
                {
                    this.grd_Comments.Columns[1].Visible = true;
                    lblRef.Text = "FDBK";
                }
                else
                {
                    // Other documents get an empty tag and leave column 1's visibility unchanged.
                    lblRef.Text = string.Empty;
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.InitRollup(this.div_Comments, this.img_RU, this.div_RU);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            base.PreRender += new EventHandler(this.DocumentSummaryCtrl_PreRender);
        }

        /// <summary>
        /// Both arrays must be non-null, because iterating a null array throws; an empty documents
        /// array binds an empty grid.
        /// </summary>
        public void BindData(DocumentDTO[] documents, CommentStatsDTO[] stats)
        {
            ArrayList list = new ArrayList();
            // If two documents share an ObjectId, both get rows but the later one replaces the
            // first here, so all their stats go to the later row.
            System.Collections.Hashtable rowDict = new Hashtable();
            foreach (DocumentDTO documentdto in documents)
            {
                CommentsByDoc item = new CommentsByDoc();
                // The display name comes from the system connector, built from the document title,
                // its external source and reference, and the login subject's external reference.
                item._docName = ((Selnomex.Tara.BSInterface.SystemConnector.Methods)Owner.BSInterface).DisplayIcons("document", documentdto.Title, documentdto.ExtSource, documentdto.ExtRef, Owner.LoginContext.SubjectExtSourceDTO.ExtRef);
                item._formatName = documentdto.FormatName;
                item._referenceOnly = documentdto.ReferenceOnly;
                item._isClone = documentdto.IsClone;
                item._documentType = documentdto.DocumentType;
                list.Add(item);
                rowDict[documentdto.ObjectId] = item;
            }
            foreach (CommentStatsDTO rdto in stats)
            {
                CommentsByDoc item = (CommentsByDoc)rowDict[rdto.DocumentId];
                if (item != null)
                {
                    if (rdto.Status.Equals("O"))
                        item._open += rdto.Count;
                    if (rdto.Status.Equals("A"))
                        item._accepted += rdto.Count;
                    if (rdto.Status.Equals("R") || rdto.Status.Equals("I"))
                        item._rejected += rdto.Count;
                    if (rdto.Status.Equals("W"))
                        item._withdrawn += rdto.Count;
                    if (rdto.Status.Equals("M"))
                        item._merged += rdto.Count;
                }
            }

            this.grd_Comments.DataSource = list;
            this.grd_Comments.DataBind();
        }

        /// <summary>
        /// Columns 2 to 6 are the same cells that reference-only rows fill with "-".
        /// </summary>
        public void ShowCommentStats(bool toShow)
        {
            this.grd_Comments.Columns[2].Visible = toShow;
            this.grd_Comments.Columns[3].Visible = toShow;
            this.grd_Comments.Columns[4].Visible = toShow;
            this.grd_Comments.Columns[5].Visible = toShow;
            this.grd_Comments.Columns[6].Visible = toShow;
        }

        public string Header
        {
            set
            {
                this.lit_Header.Text = value;
            }
        }

        /// <summary>
        /// Row model for the grid: counts start at zero and are exposed as strings for binding.
        /// </summary>
        private class CommentsByDoc
        {
            public string _docName;
            public bool _referenceOnly;
            public bool _isClone;
            public int _open;
            public int _accepted;
            public int _rejected;
            public int _withdrawn;
            public int _merged;
            public string _formatName;
            public string _documentType;

            public string DocName
            {
                get
                {
                    return _docName;
                }
            }

            public bool ReferenceOnly
            {
                get
                {
                    return _referenceOnly;
                }
            }

            public bool IsClone
            {
                get
                {
                    return _isClone;
                }
            }

            public string Accepted
            {
                get
                {
                    return _accepted.ToString();
                }
            }

            public string Rejected
            {
                get
                {
                    return _rejected.ToString();
                }
            }

            public string Open
            {
                get
                {
                    return _open.ToString();
                }
            }

            public string Withdrawn
            {
                get
                {
                    return _withdrawn.ToString();
                }
            }

            public string Merged
            {
                get
                {
                    return _merged.ToString();
                }
            }

            public string FormatName
            {
                get
                {
                    return _formatName.ToString();
                }
            }

            public string DocumentType
            {
                get
                {
                    return _documentType.ToString();
                }
            }
        }
    }
}
