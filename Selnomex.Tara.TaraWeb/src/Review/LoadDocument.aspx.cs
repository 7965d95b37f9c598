/*
 * Checks whether the signed-in user may open a review document and prepares the page for it.
 * PageLoadEvent parses the request, rejects reviews in the recycle bin, resolves the participant
 * (a built Viewer record or the stored one with its rights and workgroup checks), and asks the
 * review flow whether entry is allowed. It then logs activity, chooses between the classic and new
 * interface, rejects obsolete reviews and, where the flow forbids it, completed ones, and builds
 * the flow's redirect URLs. Each failed check throws a TaraUserException, except a failed
 * workgroup check, which returns early.
 */
namespace Selnomex.Tara.TaraWeb.Review
{
	using System;
	using System.Web;
	using BSInterface;
	using BSInterface.DTOs;
	using Code;
	using Common;

	public class LoadDocument : LoadDocumentClassic
	{
		protected bool _isGracePeriod = false;

        protected Code.ReviewFlow.RedirectUrlList RedirectUrls;
		protected string ReviewFlow;

		protected override void PageLoadEvent(System.Object sender, System.EventArgs e)
		{
			var reviewId = int.Parse(Request["reviewid"]);
			var documentId = Utils.ParseOptionalInt(Request["documentid"], 0);
			var participantId = int.Parse(Request["participantid"]);
			var mode = Utils.ParseOptionalString(Request["mode"], "");

			// olcplugin marks a direct PDF download; such requests record no review activity
			// below.
			_pdfUserDirectDownload = Utils.ParseOptionalBool(Request["olcplugin"], false);

			// The license grace period is only queried online; offline it is set to false.
			if (_bsMgr.ServerInfo.IsInOfflineMode())
			{
				_isGracePeriod = false;
			}
			else
			{
				_isGracePeriod = _bsMgr.LicenseFiles.IsLicenseFileInGracePeriod(_loginContext, _loginContext.LicenseFileDTO.ObjectId);
			}

			var reviewDTO = _bsMgr.Reviews.GetReview(_loginContext, reviewId);

			if (IsReviewInRecycleBin(reviewDTO))
			{
				throw new TaraUserException(Common.TaraUserExceptionCode.INVALID_PARTICIPANT, Resources.LoadDocument.ExMsg1, Resources.LoadDocument.ExMsg5 + reviewDTO.ObjectId + Resources.LoadDocument.ExMsg6);
			}

			ParticipantDTO pdto;
			bool haveViewerRights = _bsMgr.Authorization.CanEnterReview(_loginContext, reviewId, participantId);
			bool isOwner = reviewDTO.OwnerId == _loginContext.SubjectId;
			// A viewer record is built when no participant is given or a non-owner opens a
			// template, but only with viewer rights; e.g. participantId 0 without CanEnterReview
			// falls to the stored lookup and its rights check.
			if ((participantId == 0 || (reviewDTO.IsTemplate && !isOwner)) && haveViewerRights)
			{
				pdto = GetViewerRoleParticipant(reviewDTO);
			}
			else
			{
				pdto = _bsMgr.Participants.GetParticipant(_loginContext, participantId, true);
				CheckParticipantRight(pdto, reviewId);
				if (_appMgr.GetReviewFlow(reviewDTO.ReviewFlow).LoadDocument.IsWorkgroupPermissionCheckRequired)
				{
					if (!CheckParticipantWorkgroupAndPermissions(reviewDTO, ref pdto))
					{
						// On a failed workgroup check the load stops here, leaving RedirectUrls
						// and the interface fields unset.
						return;
					}
				}
			}

			if (!_appMgr.GetReviewFlow(reviewDTO.ReviewFlow).IsEnterReviewAllowed(_loginContext, reviewId, pdto))
			{
				throw new TaraUserException(Common.TaraUserExceptionCode.LOG_IN_AS_OTHERS, Resources.LoadDocument.ExMsg1,
					Resources.LoadDocument.ExMsg2 + _loginContext.SubjectId + Resources.LoadDocument.ExMsg3);
			}

			// Activity is recorded only for plain entries, not for requests that switch interface.
			if (string.IsNullOrWhiteSpace(Request["switchToClassic"]) && string.IsNullOrWhiteSpace(Request["switchToNewUI"]))
			{
                if (pdto?.ObjectId != 0)
                    if(!_pdfUserDirectDownload)
				        _bsMgr.SystemSettings.UpdateReviewActivity(_loginContext, participantId, (int)Common.ActivityType.nonQuestionnaireActivity, DateTime.Now);
			}

			// Switch test, switch interface.
			var wantsClassicInterface = Utils.ParseOptionalBool(Request["switchToClassic"], false);
			// The switch flag is appended to the existing query string as lower-case true or
			// false.
			_switchToClassicQueryString = _switchToClassicQueryString + "&switchToClassic=" + wantsClassicInterface.ToString().ToLower();
			// The new interface is used whenever the backend does not allow the classic one for
			// this document.
			_enterNewInterface = !_bsMgr.Reviews.AllowedToEnterClassicInterface(_loginContext, reviewId, documentId, wantsClassicInterface);

			CheckAllowEnterReview(reviewDTO);

		    RedirectUrls = _appMgr.GetReviewFlow(reviewDTO.ReviewFlow).LoadDocument.GenerateRedirectUrls(_loginContext, ContextBase, reviewDTO);
		}

		private void CheckAllowEnterReview(ReviewDTO reviewDto)
		{
			if (_bsMgr.Reviews.IsReviewWithObsoleteDocumentServerVersion(_loginContext, reviewDto.ObjectId))
			{
				throw new TaraUserException(TaraUserExceptionCode.OLD_DOCUMENT_NOT_SUPPORTED,
					Resources.LoadDocument.ExMsgOldDocumentNotSupported,
					Resources.LoadDocument.ExMsg5 + reviewDto.ObjectId);
			}

			// Only reviews in status "T" go on to the flow's completed-review rule.
			if (reviewDto.Status != "T") return;

			if (!_appMgr.GetReviewFlow(reviewDto.ReviewFlow).AllowEnterCompletedReview)
			{
				throw new TaraUserException(TaraUserExceptionCode.COMPLETED_REVIEW_REQUIRES_NEW_REVIEW, Resources.LoadDocument.ExMsg1, Resources.LoadDocument.ExMsg5 + reviewDto.ObjectId);
			}


		}

		private bool IsReviewInRecycleBin(ReviewDTO reviewdto)
		{
			return reviewdto != null && reviewdto.Deleted == 1;
		}

		private ParticipantDTO GetViewerRoleParticipant(ReviewDTO reviewdto)
		{
			var part = new ParticipantDTO();
			part.ReviewId = reviewdto.ObjectId;
			part.ReviewDTO = reviewdto;
			part.SubjectId = _loginContext.SubjectId;
			part.Role = "Viewer";

			return part;
		}

        /// <summary>
        /// Both error hooks return false and do nothing else.
        /// </summary>
        protected override bool HandleParticipantMissingPermissionError(ParticipantDTO participantDto, System.Collections.Generic.IReadOnlyList<string> missingPermissions)
        {
            return false;
        }

        protected override bool HandleParticipantRemovedFromWorkgroupError()
	    {
	        return false;
	    }

	    #region Web Form Designer generated code
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion
        /// <summary>
        /// Defaults to true and is replaced on each load that reaches the interface choice.
        /// </summary>
        protected bool _enterNewInterface = true;
	}
}
