/*
 * Ends a participant's pass through a review. On load it reads the review, participant, view id
 * and exit mode from the request. It then builds EndReviewFlags, either straight from the backend
 * when exitNewInterface is set or from the ReviewController kept in session, and on a first
 * request it saves the participant's status. Depending on those flags it either calls EndTheReview
 * at once or leaves the form up, so the participant can pick a status and, for status "C", a
 * meaning for each external document. The lnk_EndReview click runs the meaning validator before
 * EndTheReview, which saves status and meanings, clears the session controller and then redirects,
 * hides the form or sends the top frame to the main page.
 */
namespace Selnomex.Tara.TaraWeb.Review
{

	using System;
	using System.Linq;
	
	using CommonControls;
	using BSInterface;
	using BSInterface.DTOs;
	using Code;
	using Code.DTOWrappers;
	using Common;

    public class EndReview: TaraPage
	{

        #region Web Form Designer generated code
		protected string ProxyPage;
		protected int ReviewId;
		protected int ParticipantId;
		protected string ExitMode;
		protected bool CallJsExitHandler;
		protected bool IsTabletModeAllowed;

		/// <summary>
		/// Placeholder entry put at the top of a meaning drop-down when nothing valid is selected;
		/// the validator treats a selection equal to it as no choice made.
		/// </summary>
		private const string Meaningnotset = " ";
		protected bool ForceParticipantStatus;
		private string _vid;
		protected ReviewController Controller;

		/// <summary>
		/// Snapshot of the review and participant facts that decide how the page ends; every value
		/// is fixed in the constructor and then read by PageLoadEvent and EndTheReview.
		/// </summary>
		protected class EndReviewFlags
		{
			public EndReviewFlags(LoginContext loginContext, BSInterface bsMgr, ReviewController controller, int reviewId, int participantId, string exitStatus, bool isEndReviewNewInterface, string exitMode)
			{
				var reviewDto = bsMgr.Reviews.GetReview(loginContext, reviewId);
				ReviewCompleted = reviewDto.Status.Equals("T");
				ReviewClosed    = reviewDto.Status.Equals("C");

				// New interface path: participant state is read fresh from the backend, so no
				// session controller is used here.
				if (isEndReviewNewInterface)
				{
					string participantRole = string.Empty;
					var part = bsMgr.Participants.GetParticipant(loginContext, participantId, false);
					if (part != null)
					{
						participantRole = part.Role;
						// Status "N" is reported as "P" and any other status passes through;
						// ParticipantStatus stays null when the participant is not found.
						ParticipantStatus = (part.Status == "N")
							? "P"
							: part.Status;
					}

					IsReviewOwner = reviewDto.OwnerId == loginContext.SubjectId;
					// A participant counts as author only when it exists, has a role, and that
					// role holds the AUTHOR permission on Review.
					if(part == null)
						IsAuthor = false;
					else
						IsAuthor = !string.IsNullOrEmpty(participantRole)
						               && bsMgr.Authorization.HasRequiredPermission(loginContext, "Review", part.Role, "AUTHOR");
					ExitMode = exitMode;
                }
				else
				{
					// The current review status and the requested exit status are written into the
					// controller before its values are read below, so those reads happen after the
					// controller holds them.
					controller.ReviewDTO.Status = reviewDto.Status;
					controller.ExitStatus = exitStatus;
					ParticipantStatus = controller.ParticipantStatus;
					IsReviewOwner = controller.IsReviewOwner;
					IsAuthor = controller.IsAuthor;
					ExitMode = controller.ExitMode;
				}
			}

			public bool ReviewCompleted { get; }
			public bool ReviewClosed { get; }
			public string ParticipantStatus { get; }
			public bool IsReviewOwner { get; }
			public bool IsAuthor { get; }
			public string ExitMode { get; }
		}

        protected CommonControls.ParticipantStatusCtrl ctl_ParticipantStatus;
		protected EndReviewFlags EndReviewFlag;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.Panel pnl_ParticipantMeanings;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Repeater rpt_ExternalDocs;
		protected System.Web.UI.WebControls.LinkButton lnk_EndReview;
		protected System.Web.UI.WebControls.CustomValidator val_CheckDocMeaning;

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
		}

        #endregion

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
			// to display the new report connector in the old site.
			DisableNewWizardBrand = true;

			// A missing session entry yields an empty proxy page rather than null.
			ProxyPage = (string)(Session["_proxyPage"] ?? "");
			// reviewid and participantid are required; int.Parse throws when either is absent or
			// not numeric.
			ReviewId = int.Parse(Request["reviewid"]);
			ParticipantId = int.Parse(Request["participantid"]);
			_vid = Request["vid"];
			ExitMode = Request["exitmode"];

			Controller = ReviewController.Get(Session, _vid);

            IsTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);

			bool isEndReviewNewInterface = Utils.ParseOptionalBool(Request["exitNewInterface"], false);
			string exitStatus = Request["exitStatus"] ?? string.Empty;
			// Only the old interface needs the session controller; Response.Redirect ends the
			// response here, so EndReviewFlags never receives a null controller on that path.
			if (Controller == null && !isEndReviewNewInterface)
			{
				Response.Redirect(_appMgr.Logging.GetErrorRedirectUrl(Logging.ErrorType.NO_REVIEW_CONTROLLER));
			}
			EndReviewFlag = new EndReviewFlags(_loginContext, _bsMgr, Controller, ReviewId,
													ParticipantId, exitStatus,
													isEndReviewNewInterface, ExitMode);

			// Looks up the signed-in user's own participant record in this review, separate from
			// ParticipantId; a "Delegated" role skips the status form and ends straight away.
			ParticipantDTO eachPdto = _bsMgr.Participants.GetParticipant(_loginContext,ReviewId, _loginContext.SubjectId, false);
			if (eachPdto != null && eachPdto.Role == "Delegated")
			{
				this.EndTheReview(EndReviewFlag); //do not change exit mode
			}
			else
			{
				if (IsPostBack == false)
				{
					// Status is loaded and saved only on the first request; postbacks keep what
					// the user chose in the control.
					ctl_ParticipantStatus.ParticipantId = ParticipantId;

                    // Do not update the participant status if the review is completed.
                    if (!EndReviewFlag.ReviewCompleted)
                    {
                        ParticipantDTO pdto = _bsMgr.Participants.GetParticipant(_loginContext, ParticipantId, false);
                        if (pdto != null)
                        {
                            // A participant in status "O" keeps it; any other status is
                            // overwritten with the flag's status before the control is
                            // initialized, so the control shows the saved value.
                            if (pdto.Status != "O")
                            {
                                pdto.Status = EndReviewFlag.ParticipantStatus;
                                _bsMgr.Participants.SaveParticipant(_loginContext, pdto);
                            }
                            ctl_ParticipantStatus.Initialize(ParticipantId);

                            // Status "C" needs document meanings, so the meaning panel is filled
                            // already on first display.
                            if(ctl_ParticipantStatus.ParticpantStatus == "C")
                            {
                                PopulateDocsForMeanings();
                            }
                        }
                    }
				}

				ForceParticipantStatus = _bsMgr.Configs.IsPermittedByConfiguration(_loginContext, Configs.ObjectType.REVIEW, ReviewId, "ForceParticipantStatus");

				// The review ends without user input when the user owns it, it is completed, no
				// participant is given, or the configuration does not force a participant status;
				// e.g. a non-owner on an open review with ForceParticipantStatus on falls through
				// and sees the form.
				if (((EndReviewFlag.IsReviewOwner || EndReviewFlag.ReviewCompleted || ParticipantId == 0) || ForceParticipantStatus == false))
				{
					this.EndTheReview(EndReviewFlag);
				}
				else if (EndReviewFlag.ReviewClosed && !EndReviewFlag.IsAuthor) //author user is also the closed review owner
				{
					this.EndTheReview(EndReviewFlag); // do not change exit mode
				}
			}
		}

		protected string GenerateManageReviewUrl(int reviewId)
		{
			return string.Format("../Main/ManageReview.aspx?reviewid={0}", reviewId);
		}

		protected string GenerateExitSelleTraUrl(int reviewId)
		{
			return string.Format("../Main/Default.aspx?action=ManageReview&reviewid={0}", reviewId);
		}


		/// <summary>
		/// True when ownership, a closed review or an unforced status means capacity and opinion
		/// are not saved; e.g. (false, false, true) gives false, so the control saves them.
		/// </summary>
		internal static bool SkipCapacityAndOpinionUpdate(bool isReviewOwner, bool isReviewClosed, bool forceParticipantStatus)
		{
			return isReviewOwner || isReviewClosed || forceParticipantStatus == false;
		}

		private void EndTheReview(EndReviewFlags endReviewFlags)
		{
			// Do not update the participant status if the review is completed.
			if (!endReviewFlags.ReviewCompleted)
			{
				// The completed-review check above leaves a finished review's statuses unchanged.
				this.ctl_ParticipantStatus.SaveChanges(SkipCapacityAndOpinionUpdate(EndReviewFlag.IsReviewOwner, EndReviewFlag.ReviewClosed, ForceParticipantStatus));
				if (ctl_ParticipantStatus.ParticpantStatus == "C")
				{
					if (rpt_ExternalDocs != null
						&& rpt_ExternalDocs.Controls.Count > 0)
					{
						System.Web.UI.Control[] myControlArr = new System.Web.UI.Control[rpt_ExternalDocs.Controls.Count];  
						rpt_ExternalDocs.Controls.CopyTo(myControlArr, 0);  
						// The first repeater child is skipped because it holds the select-all
						// controls rather than a document row; the remaining rows carry the chosen
						// meanings.
						SystemConnectorCommonUI.UpdateDocumentMeanings(_bsMgr, _loginContext, myControlArr.Skip(1).ToArray(), ReviewId, AllMeaningsTheSame);
					}
				}

			}


			// Any non-null exit mode, even an empty one, sets this flag, so the form is hidden
			// instead of redirecting.
			CallJsExitHandler = endReviewFlags.ExitMode != null;

			if (Controller != null)
			{
				// The session controller for this view id is cleared once the review ends; on the
				// new-interface path it can be null.
				Controller.Clear(Session, _vid);
			}

			if ((_bsMgr.ServerInfo.IsInOfflineMode()))
			{
				WebUtils.ReturnToOfflineClient(_appMgr, this.Context);
			}
			else
			{
				if (CallJsExitHandler)
				{
					Form1.Visible = false;
				}
				else
				{
					// Owners are redirected to a review management page; every other user gets a
					// script that moves the top frame to the main page.
					if (endReviewFlags.IsReviewOwner)
					{
						if (endReviewFlags.ExitMode != null)
							Response.Redirect(GenerateExitSelleTraUrl(ReviewId));
						else
							Response.Redirect(GenerateManageReviewUrl(ReviewId));
					}
					else
					{
						// set topmost frame to the place holder page.
						RegisterGetTopmostFrameClientScript();
					}
				}
			}
		}

		protected void lnk_EndReview_Click(object sender, System.EventArgs e)
		{
			// Stops when the meaning validator or any other validator failed, leaving the form
			// shown with its summary.
			if (!IsValid)
			{
				return;
			}
			EndTheReview(EndReviewFlag);
		}

		private void RegisterGetTopmostFrameClientScript()
		{
			// Registered under a fixed type and key, so a second registration in the same request
			// adds no second copy.
			string s = @"<script>window.top.location = '../Main/Default.aspx'</script>";
			ClientScript.RegisterClientScriptBlock(this.GetType(), "clientScript", s);
		}

		/// <summary>
		/// Handle the event when the participant status is changed.
		/// </summary>
		protected void ctl_ParticipantStatus_OnParticipantStatusChanged(object sender, System.EventArgs e)
		{
			// The panel is hidden first and is shown again only from the callback below.
			pnl_ParticipantMeanings.Visible = false;
			PopulateDocsForMeanings();
		}

		/// <summary>
		/// This method will check whether we need to show the Meanings panel or not. If status is 
		/// closed the panel will be shown.
		/// </summary>
		private void PopulateDocsForMeanings()
		{
		    var review = _bsMgr.Reviews.GetReview(_loginContext, ReviewId);
			// Sub-reviews (non-zero parent id) never ask for meanings, and the validator's state
			// is left as it was.
			if (review.SubReviewParentId != 0)
				return;
			if (ctl_ParticipantStatus.ParticpantStatus == "C")
            {
                // The callback receives the documents to show; it binds them to the repeater
                // through wrapper objects and makes the panel visible.
                WebUtils.CheckExternalDocsForMeanings(_bsMgr, _loginContext, ReviewId, false, delegate(DocumentDTO[] docs)
                {
                    pnl_ParticipantMeanings.Visible = true;
                    rpt_ExternalDocs.DataSource = this.MakeWrapperDataSource(docs, typeof(DocumentDTOWrapper));
                    this.DataBind();
                    // do not show all_the_same field if there's only one document
                    if (docs.Length == 1)
					{
						// With a single document, the select-all row in the repeater's first child
						// is hidden.
						rpt_ExternalDocs.Controls[0].Controls[0].FindControl("tr_selectall").Visible = false;
					}
				});
				// The validator is enabled whenever the status is "C", so an end click then
				// requires each shown meaning to be chosen.
				val_CheckDocMeaning.Enabled = true;
			}
			else
			{
				val_CheckDocMeaning.Enabled = false;
			}
		}
		protected void rpt_ExternalDocs_OnItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
		{
			// Header and footer items are skipped; only document rows get a name, an icon and a
			// meaning list.
			if ((e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item) || (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem))
			{
				DocumentDTOWrapper doc = (DocumentDTOWrapper)e.Item.DataItem;

				System.Web.UI.WebControls.Label lbl = (System.Web.UI.WebControls.Label)e.Item.FindControl("lblFileName");
				// The file name is HTML-encoded before DisplayIcons decorates it with source
				// icons.
				lbl.Text = System.Web.HttpUtility.HtmlEncode(doc.FileName);
				lbl.Text = _bsMgr.SystemConnector.DisplayIcons("document", lbl.Text, doc.ExtSource, doc.ExtRef, _loginContext.SubjectExtSourceDTO.ExtRef);

				System.Web.UI.WebControls.Image img = (System.Web.UI.WebControls.Image)e.Item.FindControl("ImgFormatName");
				img.ImageUrl = "../Images/FileFormat/" + doc.Dto.FormatName + ".gif";

				System.Web.UI.WebControls.DropDownList ddl = (System.Web.UI.WebControls.DropDownList)e.Item.FindControl("cdo_Meaning");

				string[] meanings = _bsMgr.SystemConnector.ListMeanings(_loginContext, doc.ExtSource, false);
				// With no meanings for the document's source, the drop-down is left unbound.
				if(meanings == null || meanings.Length == 0)
					return;
				System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
				SettingsDTO setDto = new SettingsDTO();
				setDto.RefObjectId = ParticipantId;
				setDto.RefObjectType = "Participant";
				setDto.EntryName = "ParticipantMeaning";
				// The participant's saved meaning for this document is looked up by participant id
				// and document id; ObjectId must parse as an int.
				setDto.IntParam1 = int.Parse(doc.ObjectId);
				var currentMeanings = _bsMgr.SystemSettings.ListSettings(_loginContext, setDto, 0, 1);

				list.AddRange(meanings);
				// insert the dummy string if needed
				if(currentMeanings == null || currentMeanings.Length == 0)
				{
					// Without a saved meaning a blank entry is put first and selected, e.g.
					// meanings A, B become blank, A, B with index 0.
					list.Insert(0, " ");
					ddl.SelectedIndex = 0;
				}
				else
				{
					// A saved meaning is found by exact ordinal match, e.g. saved "B" in A, B
					// selects index 1; a saved value no longer listed inserts the placeholder and
					// selects it.
					int index = list.FindIndex(t => string.CompareOrdinal(t, currentMeanings[0].StringParam1) == 0);
					if (index == -1)
					{
						list.Insert(0, Meaningnotset);
						index = 0;
					}
					ddl.SelectedIndex = index;
				}

				ddl.DataSource = list;

				ddl.DataBind();
				// When all meanings are to be the same, only the first row's drop-down stays
				// editable.
				if (AllMeaningsTheSame && e.Item.ItemIndex > 0)
				{
					ddl.Attributes.Add("disabled", "disabled");
				}
			}
		}

		protected  void val_CheckDocMeaning_OnServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
		{
			bool hasExternalDocuments = false;
			// The callback only records that external documents were found; without any, the check
			// passes untouched.
			WebUtils.CheckExternalDocsForMeanings(_bsMgr, _loginContext, ReviewId, false, delegate(DocumentDTO[] doc)
			{
				hasExternalDocuments = true;
			});
			if (hasExternalDocuments)
			{
				for (int i = 0; i < rpt_ExternalDocs.Items.Count; i ++)
				{
					System.Web.UI.WebControls.DropDownList dropDown = (System.Web.UI.WebControls.DropDownList)rpt_ExternalDocs.Items[i].FindControl("cdo_Meaning");
					// Later rows are disabled again on the server, so they stay read-only when the
					// form is shown after a failed check.
					if (AllMeaningsTheSame && i != 0)
					{
						dropDown.Attributes.Add("disabled", "disabled");
					}
					// A row still showing the placeholder fails the check, unless all meanings are
					// the same and it is not the first row, since that row's meaning follows the
					// first.
					if (String.Compare(dropDown.SelectedItem.Text, Meaningnotset, StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						if (AllMeaningsTheSame && i != 0)
							continue;
						args.IsValid = false;
					}
				}
			}
		}

		// all_the_same_checkbox is put in outside of repeater, and make it visible after databind.
		private bool AllMeaningsTheSame
		{
			get
			{
				// The checkbox is looked up inside the repeater's first child; when it is not
				// found the result is false.
				System.Web.UI.WebControls.CheckBox chk = (System.Web.UI.WebControls.CheckBox)rpt_ExternalDocs.Controls[0].FindControl("chk_AllMeaningsSame");
				return (chk != null && chk.Checked);
			}
		}
	}
}
