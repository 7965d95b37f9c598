/*
 * Shows the final wizard page after a review or review template has been set up, with a status
 * notice and links to enter it or open its control panel. The page loads the review and the
 * current user's participant record, hides every status label, then hands off to either the
 * template view or the review view. Each view turns on the matching label and, when entry is
 * possible, the enter link. For a multi-phase review, the link targets the user's participant
 * record in the current in-progress phase rather than the parent review.
 */
using System.Linq;
using Interface = Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.TaraWeb.Main {
	public class NewReview6 : Code.TaraPage {
		protected int _reviewId;

		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Label lbl_Header;
		protected System.Web.UI.WebControls.Label lbl_TemplateStarted;
		protected System.Web.UI.WebControls.Label lbl_ReviewStarted;
		protected System.Web.UI.WebControls.Label lbl_OnHold;
		protected System.Web.UI.WebControls.Label lbl_Starting;
		protected System.Web.UI.WebControls.Label lbl_Message;
		protected System.Web.UI.HtmlControls.HtmlGenericControl ul_buttons;
		protected System.Web.UI.HtmlControls.HtmlGenericControl LI_EnterReview;
		protected System.Web.UI.WebControls.HyperLink lnk_EnterReview;
		protected System.Web.UI.HtmlControls.HtmlGenericControl LI2;
		protected System.Web.UI.WebControls.HyperLink lnk_ControlPanel;
		protected System.Web.UI.WebControls.HyperLink lnk_BackToMyReview;

		protected override void PageLoadEvent(object sender, System.EventArgs e) {
			DisallowOEM();
			// The wizard buttons and message are hidden in the new wizard and in the external UI.
			if (IsNewWizard() || IsExternalUI()) {
				ul_buttons.Visible = false;
				lbl_Message.Visible = false;
			} // if

			// The enter link starts hidden; only the views below turn it on.
			LI_EnterReview.Visible = false;

			_reviewId = int.Parse(Request["reviewid"]);

			lnk_ControlPanel.NavigateUrl = "ManageReview.aspx?reviewid=" + _reviewId;


			// Same create-review permission check as the phase page, reusing its messages.
			if(! (_bsMgr.HasRequiredPermission(_loginContext, Interface.Authorization.PERMISSION_TYPE_WORKGROUP, _loginContext.WorkgroupRole, Interface.Authorization.PERMISSION_FLAG_CREATEREVIEW)) ) {
				throw new Common.TaraUserException(Common.TaraUserExceptionCode.WS_USER_NOT_ALLOWED_TO_PERFORM_OPERATION,
					Resources.NewReview5.ExMsg1, Resources.NewReview5.ExMsg2 + _loginContext.SubjectId);
			} // if 

			Interface.DTOs.ReviewDTO reviewDto = _bsMgr.GetReview(_loginContext, _reviewId);

			// The current user's participant record in this review supplies the ids for the enter
			// link.
			Interface.DTOs.ParticipantDTO participantDto = _bsMgr.GetParticipant(_loginContext, reviewDto.ObjectId, _loginContext.SubjectId, true);

			lbl_ReviewStarted.Visible = false;
			lbl_OnHold.Visible = false;
			lbl_Starting.Visible = false;
			lbl_TemplateStarted.Visible = false;

			// Templates and real reviews use different texts and different entry rules.
			if (reviewDto.IsTemplate == true)
				ShowTemplateView(participantDto);
			else
				ShowReviewView(reviewDto, participantDto);
		} // PageLoad


		private void ShowReviewView(Interface.DTOs.ReviewDTO reviewDto, Interface.DTOs.ParticipantDTO participantDto) {
			lbl_Header.Text = Resources.NewReview6.ReviewHeader;
			lnk_EnterReview.Text = Resources.NewReview6.EnterReviewLinkText;
			lnk_EnterReview.ToolTip = Resources.NewReview6.EnterReviewLinkToolTip;
			lnk_ControlPanel.ToolTip = Resources.NewReview6.ReviewControlPanelLinkToolTip;

			// Statuses not listed here leave every status label and the enter link hidden.
			switch (reviewDto.Status) {
				case Interface.StatusCodes.STATUS_REVIEW_NOT_STARTED:
				case Interface.StatusCodes.STATUS_REVIEW_ON_HOLD:
					lbl_OnHold.Visible = true;
					break;

				case Interface.StatusCodes.STATUS_REVIEW_STARTING:
					lbl_Starting.Visible = true;
				    break;
				case Interface.StatusCodes.STATUS_REVIEW_IN_PROGRESS:
				case Interface.StatusCodes.STATUS_REVIEW_OVERDUE:
				case Interface.StatusCodes.STATUS_REVIEW_CLOSED:
				case Interface.StatusCodes.STATUS_REVIEW_COMPLETED:
					lbl_ReviewStarted.Visible = true;
					Interface.IReviewFlow reviewFlow = _bsMgr.GetReviewFlow(reviewDto.ReviewFlow);

					// A single-phase review is entered directly through the user's own participant
					// record.
					if (!reviewFlow.IsMultiphase) {
						lnk_EnterReview.NavigateUrl = "../Review/LoadDocument.aspx?reviewid=" + participantDto.ReviewId +
													  "&participantid=" + participantDto.ObjectId;
					} else {
						Interface.DTOs.ListReviewDTO criteria = new Interface.DTOs.ListReviewDTO();
						criteria.ReviewType = Interface.Reviews.REVIEWTYPE_REVIEW;
						criteria.ParentReviewId = reviewDto.ObjectId;
						// Only phases in progress are considered. With descending sort, the
						// first entry is taken.
						criteria.Status = new[] { Interface.StatusCodes.STATUS_REVIEW_IN_PROGRESS };
						criteria.SortDescending = true;
						Interface.DTOs.ReviewDTO[] activePhases = _bsMgr.ListReviews(_loginContext, criteria);

						// With no phase in progress, the started notice shows but the enter link
						// stays hidden.
						if (activePhases.Length > 0) {
							Interface.DTOs.ReviewDTO phase = activePhases[0];
							participantDto = _bsMgr.GetParticipant(_loginContext, phase.ObjectId, _loginContext.SubjectId, true);

							lnk_EnterReview.NavigateUrl = "../Review/LoadDocument.aspx?reviewid=" + participantDto.ReviewId +
								   "&participantid=" + participantDto.ObjectId;
						} else {
							LI_EnterReview.Visible = false;
							return;
						} // else
					} // else

					LI_EnterReview.Visible = true;
				    break;
			} // switch
		} // ShowReviewView


		private void ShowTemplateView(Interface.DTOs.ParticipantDTO participantDto) {
			lbl_Header.Text = Resources.NewReview6.TemplateHeader;
			lbl_TemplateStarted.Visible = true;
			lbl_Message.Visible = false;

			lnk_EnterReview.Text = Resources.NewReview6.EnterTemplateLinkText;
			lnk_EnterReview.ToolTip = Resources.NewReview6.EnterTemplateLinkToolTip;
			lnk_ControlPanel.ToolTip = Resources.NewReview6.TemplateControlPanelLinkToolTip;

			// The back link opens the inbox filtered to templates.
			lnk_BackToMyReview.NavigateUrl = ResolveUrl("~/Main/Inbox.aspx?ownermode=false&searchmode=false&recyclebinmode=false&templatemode=true");
		    // A template can only be entered once its documents are ready.
		    if (AllDocumentPrepared()) {
                LI_EnterReview.Visible = true;
                lnk_EnterReview.NavigateUrl = "../Review/LoadDocument.aspx?reviewid=" + participantDto.ReviewId +
                                         "&participantid=" + participantDto.ObjectId;
            }
		    
        } // ShowTemplateView

	    /// <summary>
	    /// Returns false when the review has no documents. Otherwise every document must have
	    /// finished conversion, and a failed conversion also counts when the failed-document
	    /// configuration is permitted. For example, one complete and one failed document pass only
	    /// with that configuration.
	    /// </summary>
	    private bool AllDocumentPrepared() {
	        var showFailed = _bsMgr.IsPermittedByConfiguration(_loginContext, Interface.Configs.ObjectType.REVIEW,
	            _reviewId, Interface.Configs.CONFIG_REVIEW_FAILED_DOCUMENT);
            var docs = _bsMgr.ListDocuments(_loginContext, _reviewId, true, true);
            return docs.Any() && (showFailed
                ? docs.All(d => d.ConvertStatus.Equals(Interface.StatusCodes.STATUS_QUEUE_COMPLETE)
                                || d.ConvertStatus.Equals(Interface.StatusCodes.STATUS_QUEUE_FAILED))
                : docs.All(d => d.ConvertStatus.Equals(Interface.StatusCodes.STATUS_QUEUE_COMPLETE)));
        } // AllDocumentPrepared


	   protected override void OnInit(System.EventArgs e) {
		   InitializeComponent();
		   base.OnInit(e);
	   }
	   
	   /// <summary>
	   /// This page attaches no handlers in code.
	   /// </summary>
	   private void InitializeComponent() {
	   } // InitializeComponent

	} // NewReview6 klass
} // namespace
