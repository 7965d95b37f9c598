using System;
using System.Windows.Forms;
using log4net;
using Selnomex.Tara.BSInterface;

namespace SelnoMex.Tara.AdminClient
{
    /// <summary>
    /// Deletes every review, with its documents, comments and participants, through the server's
    /// own review deletion as the system administrator.
    /// </summary>
    public partial class DeleteReviewData : Form
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DeleteReviewData));

        /// <summary>
        /// Newest first, so sub-reviews go before the reviews they hang from.
        /// </summary>
        private const string ReviewIdsSql = "select ObjectId from T_Review order by ObjectId desc";

        public DeleteReviewData()
        {
            InitializeComponent();
        }

        private void chkConfirm_CheckedChanged(object sender, EventArgs e)
        {
            btnDelete.Enabled = chkConfirm.Checked;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("All reviews will be deleted and cannot be restored. Continue?", "Delete all reviews", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            Cursor = Cursors.WaitCursor;
            btnDelete.Enabled = false;
            int deleted = 0;
            int failed = 0;
            try
            {
                LoginContext slc = Program._bsMgr.AuthenticationManager.GetSysadminLoginContext();
                // With a recycle-bin period set, the first deletion only moves a review to the
                // recycle bin; the second pass purges what the first left.
                for (int pass = 0; pass < 2; pass++)
                {
                    int[] reviewIds = Program._bsMgr.RdbManager.SelectSingleIntColumn(null, ReviewIdsSql);
                    if (reviewIds.Length == 0)
                        break;
                    failed = 0;
                    foreach (int reviewId in reviewIds)
                    {
                        try
                        {
                            Program._bsMgr.DeleteReview(slc, reviewId);
                            WriteLine("Review " + reviewId + " deleted");
                            deleted++;
                        }
                        catch (Exception ex)
                        {
                            // A sub-review may already have gone with its parent; the next pass
                            // shows whether anything is left.
                            Log.Warn("Unable to delete review " + reviewId, ex);
                            WriteLine("Review " + reviewId + " not deleted: " + ex.Message);
                            failed++;
                        }
                        Application.DoEvents();
                    }
                }
                int left = Program._bsMgr.RdbManager.SelectSingleIntColumn(null, ReviewIdsSql).Length;
                WriteLine(deleted + " deletion(s) done, " + left + " review(s) left.");
            }
            catch (Exception ex)
            {
                Log.Error("Deleting reviews failed", ex);
                WriteLine("Deleting reviews failed: " + ex.Message);
            }
            finally
            {
                Cursor = Cursors.Arrow;
                chkConfirm.Checked = false;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void WriteLine(string text)
        {
            txtLog.AppendText(text + Environment.NewLine);
        }
    }
}
