using System;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;

namespace Selnomex.Tara.TaraWeb.Main
{
    /// <summary>
    /// The review set up on one page instead of the wizard steps. NewReview sends here with
    /// reviewid when the wizard is not used. It shows the review's title, documents and
    /// participants, links to the document and participant pages in non-wizard mode, and Start
    /// starts the review and goes on to the final wizard page.
    /// </summary>
    public partial class NewReviewNoWizard : TaraPage
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        protected int _reviewId;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            _reviewId = int.Parse(Request["reviewid"]);

            if (!_bsMgr.HasRequiredPermission(_loginContext, Authorization.PERMISSION_TYPE_WORKGROUP, _loginContext.WorkgroupRole, Authorization.PERMISSION_FLAG_CREATEREVIEW))
            {
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.WS_USER_NOT_ALLOWED_TO_PERFORM_OPERATION,
                    Resources.NewReview5.ExMsg1, Resources.NewReview5.ExMsg2 + _loginContext.SubjectId);
            }

            string mode = WizardMode.ToString(WizardMode.Mode.NONWIZARD);
            lnk_Documents.NavigateUrl = "DocumentUploader.aspx?reviewid=" + _reviewId + "&mode=" + mode;
            lnk_Participants.NavigateUrl = "NewReview3AddParticipant.aspx?reviewid=" + _reviewId + "&mode=" + mode;

            ReviewDTO review = _bsMgr.GetReview(_loginContext, _reviewId);
            lbl_Title.Text = review.Title;

            DocumentDTO[] documents = _bsMgr.ListDocuments(_loginContext, _reviewId, true, true);
            grd_Documents.DataSource = MakeWrapperDataSource(documents, typeof(DocumentDTOWrapper));
            grd_Documents.DataBind();

            ParticipantDTO[] participants = _bsMgr.ListParticipants(_loginContext, _reviewId, true);
            grd_Participants.DataSource = MakeWrapperDataSource(participants, typeof(ParticipantDTOWrapper));
            grd_Participants.DataBind();
        }

        protected void cmd_Start_Click(object sender, EventArgs e)
        {
            Log.Debug("Starting review " + _reviewId);
            // The same start routine the wizard's edit page uses, then the wizard's final page.
            WebUtils.StartReview(_bsMgr, _loginContext, _reviewId);
            Response.Redirect("NewReview6.aspx?reviewid=" + _reviewId);
        }
    }
}
