/*
 * Shows the edit history of one document in a review, offering only documents whose file format
 * supports collaborative editing. On first load the page reads the review and document ids from
 * the query string, fills the document dropdown, picks a selection and calls reloadEditHistory to
 * bind the grid. On postback the ids come back from the query string and the dropdown.
 * reloadEditHistory fetches rows through ListEditHistory, applies permission checks and rebinds,
 * and grd_EditHistory_ItemDataBound then wires each row's download and report scripts. The refresh
 * link and a dropdown change both rebind through reloadEditHistory.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;

namespace Selnomex.Tara.TaraWeb.Main
{
    public partial class EditHistory : Selnomex.Tara.TaraWeb.Code.TaraPage
    {
        /// <summary>
        /// Neither field is kept in view state, so PageLoadEvent sets both again on every request.
        /// </summary>
        int _documentId;
        protected int _reviewId;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                _documentId = Utils.ParseOptionalInt(Request["documentid"], 0);
                _reviewId = Utils.ParseOptionalInt(Request["reviewid"], 0);
                _documentId = Utils.ParseOptionalInt(Request["documentid"], 0);
                lnk_Back.NavigateUrl = "ManageReview.aspx?reviewid=" + _reviewId;
                
                var reviewDTO = _bsMgr.GetReview(_loginContext, _reviewId);
                lblTitle.Text = reviewDTO.Title;                

                //  Get the Document Dropdown

                var docs = _bsMgr.ListDocuments(_loginContext, _reviewId, false, false);
                // Documents whose format lacks collaborative editing are left out, so they never
                // appear in the dropdown or the grid.
                var newDocs = new ArrayList();
                foreach (var doc in docs)
                {
                    if (_appMgr.FileFormatList.GetFormat(doc.FormatName).SupportsCollaborativeEditing)
                        newDocs.Add(doc);
                }
                cbo_DocumentId.DataSource = MakeWrapperDataSource(newDocs, typeof(DocumentDTOWrapper));                
                cbo_DocumentId.DataBind();
                //check whether only  1 document ?
                if (cbo_DocumentId.Items.Count == 1)
                {
                    // With a single document there is nothing to choose, so the dropdown and its
                    // label are hidden; that item stays selected and still drives the grid.
                    cbo_DocumentId.Visible = false;
                    lblDocumentId.Visible = false;
                }
                _documentId = Utils.ParseOptionalInt(Request["documentid"], 0);

                // Without a documentid in the query string, the dropdown's current selection is
                // used. With documentid=7, item 7 is selected only if that document passed the
                // format filter; otherwise the default selection stays.
                if (_documentId == 0)
                {
                    _documentId = Utils.ParseOptionalInt(cbo_DocumentId.SelectedValue.ToString(), 0);
                }
                else if (cbo_DocumentId.Items.FindByValue(_documentId.ToString()) != null)
                {
                    cbo_DocumentId.SelectedValue = _documentId.ToString();
                }

                // reloadEditHistory reads the document from the dropdown, not from _documentId, so
                // the selection made above decides what is shown.
                reloadEditHistory();
            }
            else
            {
                _reviewId = Utils.ParseOptionalInt(Request["reviewid"], 0);
                // On postback the document comes from the dropdown, so it reflects the user's
                // latest choice rather than the query string.
                _documentId = Utils.ParseOptionalInt(cbo_DocumentId.SelectedValue, 0);
            }         
        }

        protected void EditHistory_PreRender(object sender, EventArgs e)
        {
  
        }

        /// <summary>
        /// A static pass-through to the business layer, callable without a page instance.
        /// </summary>
        public static EditHistoryDTO[] ListEditHistory(LoginContext loginContext, Selnomex.Tara.BSInterface.BSInterface bsMgr, int reviewId, int documentId)
        {
            return bsMgr.ListEditHistory(loginContext, reviewId, documentId);
        }

        protected void grd_EditHistory_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        protected void grd_EditHistory_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Only data rows carry a DataItem; header and footer rows are skipped.
            if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
            {
                EditHistoryDTOWrapper item = (EditHistoryDTOWrapper)e.Item.DataItem;
                ParticipantDTO participant = _bsMgr.GetParticipant(_loginContext, _reviewId, Convert.ToInt32(item.SubjectID), false);
                LinkButton lnk_HideToolTips = (LinkButton)e.Item.FindControl("lnk_viewdoc");
                LinkButton lnk_ShowToolTips = (LinkButton)e.Item.FindControl("lnk_viewreport");

                // The first row gets no download or report links. Every other row gets client
                // onclick scripts built from its DocumentId and ModificationCount, so each link
                // opens that version. For example, DocumentId 12 with ModificationCount 3 gives
                // "DoDownload(12,3,false,true); return false;", and the trailing return false
                // stops the LinkButton from posting back.
                if (e.Item.ItemIndex == 0)
                {
                    lnk_HideToolTips.Visible = false;
                    lnk_ShowToolTips.Visible = false;
                }
                else
                {
                    lnk_HideToolTips.Attributes["onclick"] = "DoDownload(" + item.DocumentId.ToString() + "," + item.ModificationCount.ToString() + ",false,true); return false;";
                    lnk_ShowToolTips.Attributes["onclick"] = "openPrintableWindow('../Reports/ReviewerReconcileReport.aspx?defdocid=" + item.DocumentId.ToString()+ "&reviewid=" + _reviewId +"&documentId=" + item.DocumentId.ToString() + "&showlinks=false&modificationCount="+ item.ModificationCount.ToString() + "');return false;";
                }

                //check if recon report allowed
                if (!_loginContext.UserTypeRuntimePermission.GL_RECON_REPORT)
                {
                    lnk_ShowToolTips.Visible = false;
                }

                // The negation reduces to: tablet mode is allowed, or the service is offline, or
                // the user lacks CP_DOWNLOAD_COPY. In any of these cases the download link and its
                // line-break panel are hidden.
                if (!(!_appMgr.IsTabletModeAllowed(_loginContext) && !_bsMgr.IsInOfflineMode()) || !_loginContext.UserTypeRuntimePermission.CP_DOWNLOAD_COPY)
                {
                    lnk_HideToolTips.Visible = false;
                    Panel pnl_LineBreak = (Panel)e.Item.FindControl("pnl_LineBreak");
                    pnl_LineBreak.Visible = false;
                }
            }
        }

        protected void lnk_Refresh_Click(object sender, EventArgs e)
        {
            reloadEditHistory();

        }

        protected void cbo_DocumentId_SelectedIndexChanged(object sender, EventArgs e)
        {
            reloadEditHistory();
        }

        private void reloadEditHistory()
        {
            // An empty selection means the dropdown has no items, and the grid is then left
            // unbound.
            if (cbo_DocumentId.SelectedValue != "")
            {
                EditHistoryDTO[] edHistoryResult = ListEditHistory(_loginContext, _bsMgr, _reviewId, Convert.ToInt32(cbo_DocumentId.SelectedValue));
                grd_EditHistory.DataSource = MakeWrapperDataSource(edHistoryResult, typeof(EditHistoryDTOWrapper));
                grd_EditHistory.DataBind();

                // Column 8 is hidden only when the download condition above holds and the user
                // also lacks report permission. The index depends on the column order in the grid
                // markup.
                if (!(!_appMgr.IsTabletModeAllowed(_loginContext) && !_bsMgr.IsInOfflineMode()) || !_loginContext.UserTypeRuntimePermission.CP_DOWNLOAD_COPY)
                {
                    //check for report permission
                    if (!_loginContext.UserTypeRuntimePermission.GL_RECON_REPORT)
                    {
                        grd_EditHistory.Columns[8].Visible = false;
                    }
                }
                //check comment selection
                if (!_loginContext.UserTypeRuntimePermission.GL_COMMENT_SELECTION)
                {
                    hpl_SelectComment.Visible = false;
                }
                // The footer is processed after DataBind, so it works on the rows just bound.
                WebUtils.ProcessFooter(grd_EditHistory, null);
            }
        }


        protected void cbo_DocumentId_DataBinding(object sender, EventArgs e)
        {

        }

        protected void cbo_DocumentId_DataBound(object sender, EventArgs e)
        {

        }
    } 
}
