/*
 * Fills a participant summary tooltip for the review named by the reviewid request value. For a
 * multi-phase review, the comment statistics and participant list come from the phase chosen by
 * GetCurrentActivePhaseReviewId; otherwise they come from the review itself. Comment stats cover
 * head comments only, grouped by subject. The control is told whether to show subteam names and a
 * comment column before BindData receives the participants, stats and review.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using System;
using System.Linq;

using ReviewMethods = Selnomex.Tara.BSInterface.Reviews.Methods;
using ParticipantMethods = Selnomex.Tara.BSInterface.Participants.Methods;
using CommentMethods = Selnomex.Tara.BSInterface.Comments.Methods;

namespace Selnomex.Tara.TaraWeb.Main
{
	public class ControlPanelTooltip : TaraPage {

		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected Selnomex.Tara.TaraWeb.CommonControls.ParticipantSummaryCtrl ctl_ParticipantSummary;

		protected override void PageLoadEvent(object sender, System.EventArgs e)
		{
            // Int32.Parse throws if reviewid is missing or not numeric.
            int reviewId = Int32.Parse(Request["reviewid"]);
            var reviewDto = ((ReviewMethods)_bsMgr).GetReview(_loginContext, reviewId);

            var commentStatsParams = new CommentStatsParamsDTO
            {
                ListCommentParamsDTO = new ListCommentParamsDTO
                {
                    ReviewId = reviewDto.ReviewFlow == "Multi-phase"
                    ? GetCurrentActivePhaseReviewId(reviewId)
                    : reviewId,
                    HeadCommentsOnly = true,
                    ModificationCount = -1,
                },
                GroupBySubjectId = true,
            };
            ParticipantDTO[] participants = ((ParticipantMethods)_bsMgr).ListParticipants(_loginContext, commentStatsParams.ListCommentParamsDTO.ReviewId, true);

            CommentStatsDTO[] allParticipantsCommentStats = ((CommentMethods)_bsMgr).GetCommentStats(_loginContext, commentStatsParams);

            // The caller's own participant record is read from the requested review, not the
            // phase, and only feeds the subteam-name decision.
            var participant = ((ParticipantMethods)_bsMgr).GetParticipant(_loginContext, reviewId, _loginContext.SubjectId, false);

            ctl_ParticipantSummary.TooltipMode = true;
            ctl_ParticipantSummary.ShowSubteamNames = Utils.ShowSubteamNames(_bsMgr, _loginContext, reviewDto, participant);
            ctl_ParticipantSummary.ShowCommentColumn = AppManager.GetReviewFlow(reviewDto.ReviewFlow).ControlPanelTooltip.ShowCommentsInfo; // Only shows comment column for review flows that show comments info.
            ctl_ParticipantSummary.BindData(participants, allParticipantsCommentStats, reviewDto);
		}

		/// <summary>
		/// Picks the first child review with status "P"; failing that, the "T" child with the
		/// highest ObjectId; failing both, the parent ID itself. E.g. children 11 (T), 12 (T) and
		/// 13 (neither) give 12.
		/// </summary>
		private int GetCurrentActivePhaseReviewId(int reviewId)
		{
			var childReviews = ((ReviewMethods)_bsMgr).ListChildReviews(_loginContext, reviewId, false);
			var currentActivePhase = childReviews.FirstOrDefault(w => w.Status == "P");
			if (currentActivePhase == null)
			{
				var lastTerminatedPhase = childReviews.OrderByDescending(o => o.ObjectId).FirstOrDefault(w => w.Status == "T");
				return lastTerminatedPhase == null
													? reviewId
													: lastTerminatedPhase.ObjectId;
			}
			return currentActivePhase.ObjectId;
		}
	}
}
