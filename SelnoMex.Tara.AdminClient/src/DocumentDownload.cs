/*
 * Lets the system administrator save one review document to a local file. The click handler parses
 * both ids and fetches the document under a sysadmin login context to suggest a file name. It then
 * asks for a target path and streams the contents into that file, with format and markup flags
 * taken from the check boxes. Choosing the original format disables the comments box.
 */
using System;
using System.IO;
using System.Windows.Forms;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace SelnoMex.Tara.AdminClient
{
    /// <summary>
    /// Saves a review document to a file as the system administrator, either as it was uploaded
    /// or rendered with the review's comments and edits.
    /// </summary>
    public partial class DocumentDownload : Form
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DocumentDownload));

        public DocumentDownload()
        {
            InitializeComponent();
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            int reviewId, documentId;
            // Both ids must parse after trimming, so "12 " gives 12, while "12a" shows the message
            // and nothing is fetched.
            if (!int.TryParse(txtReviewId.Text.Trim(), out reviewId) || !int.TryParse(txtDocumentId.Text.Trim(), out documentId))
            {
                MessageBox.Show("Please enter a numeric review id and document id");
                return;
            }

            try
            {
                LoginContext slc = Program._bsMgr.AuthenticationManager.GetSysadminLoginContext();
                // The document is fetched only for its file name, and Path.GetFileName keeps just
                // the name part for the dialog.
                DocumentDTO document = Program._bsMgr.GetDocument(slc, documentId, reviewId);

                SaveFileDialog dlg = new SaveFileDialog();
                dlg.FileName = Path.GetFileName(document.FileName);
                // Cancelling returns before any file is created.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                DocMarkUpParamsDTO markUp = new DocMarkUpParamsDTO();
                markUp.ReviewId = reviewId;
                markUp.DocumentId = documentId;
                markUp.OrigFormat = chkOriginal.Checked;
                markUp.ShowMarkup = chkComments.Checked;
                markUp.ShowEdit = chkComments.Checked;

                Cursor = Cursors.WaitCursor;
                // FileMode.Create overwrites an existing file, and the using closes the stream
                // even if GetDocumentContents throws.
                using (FileStream fs = new FileStream(dlg.FileName, FileMode.Create))
                {
                    Program._bsMgr.GetDocumentContents(slc, markUp, fs);
                }
                lblStatus.Text = "Saved to " + dlg.FileName;
            }
            catch (Exception ex)
            {
                Log.Error("Unable to download document " + documentId + " of review " + reviewId, ex);
                MessageBox.Show("Unable to download document: " + ex.Message);
            }
            finally
            {
                // Runs on every exit, including the early return after a cancelled dialog.
                Cursor = Cursors.Arrow;
            }
        }

        private void chkOriginal_CheckedChanged(object sender, EventArgs e)
        {
            // The uploaded file carries no comments.
            chkComments.Enabled = !chkOriginal.Checked;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
