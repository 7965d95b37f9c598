using System;
using System.Web.UI.WebControls;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;

namespace Selnomex.Tara.TaraWeb.Main
{
    /// <summary>
    /// The participants step of the review wizard: lists the review's participants and adds a
    /// workgroup member in the chosen role. EditReview and the options step link here with
    /// reviewid and mode; Next goes on to the options step (back to EditReview in edit mode) and
    /// Previous returns to document upload.
    /// </summary>
    public partial class NewReview3AddParticipant : TaraPage
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        protected int _reviewId;
        protected WizardMode.Mode _mode;
        protected ReviewDTO _review;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            _reviewId = int.Parse(Request["reviewid"]);
            _mode = WizardMode.Parse(Request["mode"], WizardMode.Mode.WIZARD);
            _review = _bsMgr.GetReview(_loginContext, _reviewId);

            string mode = WizardMode.ToString(_mode);
            lnk_Previous.NavigateUrl = "DocumentUploader.aspx?reviewid=" + _reviewId + "&mode=" + mode;
            lnk_Next.NavigateUrl = (_mode == WizardMode.Mode.EDIT ? "EditReview.aspx" : "NewReview4WithSubteam.aspx")
                + "?reviewid=" + _reviewId + "&mode=" + mode;

            if (!IsPostBack)
            {
                // Bound on the first load only, so the picks survive the postback of the Add button.
                ListUsersAndRoles();
                ListParticipants();
            }
        }

        private void ListUsersAndRoles()
        {
            WorkgroupMemberDTO[] members = _bsMgr.ListWorkgroupMembers(_loginContext, _review.WorkgroupId, false);
            cbo_Users.DataSource = MakeWrapperDataSource(members, typeof(WorkgroupMemberDTOWrapper));
            cbo_Users.DataTextField = "FullName";
            cbo_Users.DataValueField = "SubjectId";
            cbo_Users.DataBind();

            cbo_Role.Items.Add(Participants.PARTICIPANT_ROLE_REVIEWER);
            cbo_Role.Items.Add(Participants.PARTICIPANT_ROLE_VIEWER);
            cbo_Role.Items.Add(Participants.PARTICIPANT_ROLE_AUTHOR);
            cbo_Role.Items.Add(Participants.PARTICIPANT_ROLE_CONTRIBUTOR);
            // The review flow names the role a new participant gets unless the owner picks another.
            IReviewFlow reviewFlow = _bsMgr.GetReviewFlow(_review.ReviewFlow);
            ListItem defaultRole = cbo_Role.Items.FindByValue(
                reviewFlow.GetParticipantsDefaultRole(_loginContext, Configs.ObjectType.REVIEW, _reviewId));
            if (defaultRole != null)
            {
                cbo_Role.ClearSelection();
                defaultRole.Selected = true;
            }
        }

        private void ListParticipants()
        {
            ParticipantDTO[] participants = _bsMgr.ListParticipants(_loginContext, _reviewId, true);
            grd_Participants.DataSource = MakeWrapperDataSource(participants, typeof(ParticipantDTOWrapper));
            grd_Participants.DataBind();
        }

        protected void cmd_Add_Click(object sender, EventArgs e)
        {
            int subjectId = int.Parse(cbo_Users.SelectedValue);
            ParticipantDTO existing = _bsMgr.GetParticipant(_loginContext, _reviewId, subjectId, false);
            // A user already on the review keeps the one participant record; only the role changes.
            ParticipantDTO participant = existing ?? new ParticipantDTO { ReviewId = _reviewId, SubjectId = subjectId };
            participant.Role = cbo_Role.SelectedValue;
            _bsMgr.SaveParticipant(_loginContext, participant);
            Log.Debug("Participant " + subjectId + " saved on review " + _reviewId + " as " + participant.Role);
            ListParticipants();
        }
    }
}
