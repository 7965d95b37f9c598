/*
 * Shows the heading for a document-comparison view. It reads the document id from the request and
 * loads the document's "CompareLink" setting, which holds the ids of the older and newer documents
 * being compared. It then fills the title label from a localized format string, choosing one of
 * two strings depending on whether both documents belong to the same review. Review titles come
 * from GetReviewTitle, which falls back to the document's review links when the direct review
 * lookup raises TaraUserException.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.DiffView {
    public class DiffBanner : TaraPage {
        protected HyperLink lnk_Close;
        protected int _documentId;
        protected HtmlForm Form1;
        protected Label lbl_Title;

        protected override void PageLoadEvent(object sender, EventArgs e) {
            // int.Parse throws if "documentid" is absent or not numeric, so the page cannot load
            // without a valid id.
            _documentId = int.Parse(Request["documentid"]);

            DocumentDTO documentDTO = _bsMgr.Documents.GetDocument(_loginContext, _documentId);

            SettingsDTO compareLinkSetting = _bsMgr.SystemSettings.GetSettings(_loginContext,
                "Document", _documentId, "CompareLink", false);

            // IntParam1 of the CompareLink setting is used as the older document's id and
            // IntParam2 as the newer one's.
            DocumentDTO oldDocumentDTO = _bsMgr.Documents.GetDocument(_loginContext, compareLinkSetting.IntParam1);
            DocumentDTO newDocumentDTO = _bsMgr.Documents.GetDocument(_loginContext, compareLinkSetting.IntParam2);

            string oldTitle = GetReviewTitle(oldDocumentDTO);

            // With a shared review, format slots are new title, old title and review title.
            // Otherwise they are new title, new review title and old review title. Every value is
            // HTML-encoded because Label.Text is written to the page unescaped.
            if (oldDocumentDTO.ReviewId == newDocumentDTO.ReviewId) {
                lbl_Title.Text = string.Format(GetLocalResourceObject("lbl_Title1").ToString(),
                    HttpUtility.HtmlEncode(newDocumentDTO.Title), HttpUtility.HtmlEncode(oldDocumentDTO.Title), HttpUtility.HtmlEncode(oldTitle));
            }
            else {
                string newTitle = GetReviewTitle(newDocumentDTO);
                lbl_Title.Text = string.Format(GetLocalResourceObject("lbl_Title2").ToString(),
                    HttpUtility.HtmlEncode(newDocumentDTO.Title), HttpUtility.HtmlEncode(newTitle), HttpUtility.HtmlEncode(oldTitle));
            }
        }

        private string GetReviewTitle(DocumentDTO document) {
            try {
                return _bsMgr.Reviews.GetReview(_loginContext, document.ReviewId).Title;
            }
            catch (TaraUserException) {
                // Fallback: the title of the first review linked to this document is returned. An
                // empty list falls through to the plain Exception below.
                ReviewDocumentDTO[] reviewDocuments = _bsMgr.Documents.ListReviewDocumentsForDocument(_loginContext,
                    document.ObjectId);
                foreach (ReviewDocumentDTO item in reviewDocuments) {
                    try {
                        return item.ReviewDTO.Title;
                    }
                    catch (TaraUserException) { /*Should raise if user not have permission */ throw; }
                }
            }

            throw new Exception();
        }

        #region Web Form Designer generated code
        protected override void OnInit(EventArgs e) {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        ///		
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor
        ///		
        private void InitializeComponent() {

        }
        #endregion
    }
}
