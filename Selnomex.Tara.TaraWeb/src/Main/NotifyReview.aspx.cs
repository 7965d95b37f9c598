/*
 * Lets a review participant pick other participants of a review and send them an email with a
 * subject and a message. On every request PageLoadEvent reads reviewid, loads the review and its
 * participants, and finds the caller among them. It throws an access-denied TaraUserException
 * unless that participant holds the DOREVIEW right. It then adds the name column to the grid, and
 * on the first request it also fills the subject and binds the grid. On send, lnk_Send_Click reads
 * the checked rows through GetSubjectIds and passes their data keys to SendReviewEmail.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.Common ;
using Selnomex.Tara.BSInterface.DTOs ;
using Selnomex.Tara.TaraWeb.Code ;
using Selnomex.Tara.TaraWeb.Code.ReviewFlow;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.TaraWeb.CommonControls;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using static System.FormattableString;
using static Selnomex.Tara.BSInterface.Documents;
using Selnomex.Tara.Shared;
using static Selnomex.Tara.BSInterface.EmailQueues;

namespace Selnomex.Tara.TaraWeb.Main
{
	public class NotifyReview : TaraPage
	{
		protected int _reviewId;
		protected ReviewDTO _review ;
		protected ParticipantDTO[] _participants;
		protected ParticipantDTO _currentParticipant ;
		protected int _MaxTextLength;
		/// <summary>
		/// Copied from the caller's ManagerDelegator flag, and read again during row binding to
		/// mark participants whose delegator is this user.
		/// </summary>
		protected bool _isReviewManagerDelegator;

		protected HtmlForm Form1;
		protected Label Label1;
		protected ValidationSummary Validationsummary1;
		protected Label lbl_ErrMesg;
		protected Panel pnl_MainScreen;
		protected Label Label2;
		protected DataGrid grd_Participants;
		protected HtmlInputButton cmd_SelectAll;
		protected HtmlInputButton cmd_SelectAllDelegate;
		protected HtmlInputButton cmd_DeselectAll;
		protected Label Label3;
		protected Label Label4;
		protected TextBox txt_Subject;
		protected Label Label5;
		protected TextBox txt_Description;
		protected LinkButton lnk_Send;
		protected HyperLink lnk_Cancel;
		protected HtmlGenericControl pnl_Done;
		protected Label Label6;
		protected HyperLink lnk_Close;
		protected RequiredFieldValidator RequiredFieldValidator1;
		protected CustomValidator CustomValidator1;

		protected override void PageLoadEvent( object sender, EventArgs e )
		{
			// Upper limit for the description length; lnk_Send_Click compares the text against it.
			_MaxTextLength = _appMgr.maxTextLength;
			lbl_ErrMesg.Text = "";

			// int.Parse throws when reviewid is missing or not numeric, so every request,
			// postbacks included, must carry it.
			_reviewId = int.Parse( Request["reviewid"] );
			_review = _bsMgr.GetReview( _loginContext, _reviewId );
			_participants = _bsMgr.ListParticipants( _loginContext, _reviewId, true );

			//find the current author (for security check later)
			foreach( ParticipantDTO p in _participants )
			{
				// The loop does not break, so if several entries match the caller's subject id,
				// the last one becomes the current participant.
				if ( p.SubjectId == _loginContext.SubjectId)
				{
					_currentParticipant = p;
					_isReviewManagerDelegator = p.ManagerDelegator;

					cmd_SelectAllDelegate.Visible = _isReviewManagerDelegator;
				}
			}

			if (_isReviewManagerDelegator)
			{
				// The delegate-selection button made visible above is hidden again when the caller
				// has no delegates in this review.
				List<ParticipantDTO> delegates = _bsMgr.ListParticipantsByDelegatorId(_loginContext, _reviewId, _loginContext.SubjectId);

				if (delegates == null || delegates.Count == 0)
				{
					cmd_SelectAllDelegate.Visible = false;
				}
			}

			// A caller missing from the participant list, or lacking DOREVIEW on their own
			// participant object, is refused before any grid or form work happens.
			if (_currentParticipant == null ||
				!_bsMgr.HasParticipantRight( _loginContext, _reviewId, _loginContext.SubjectId, _currentParticipant.ObjectId, "DOREVIEW" ) )
			{
				throw new TaraUserException( TaraUserExceptionCode.AccessDenied, Resources.NotifyReview.ExMsg1,
					Resources.NotifyReview.ExMsg2 + _loginContext.SubjectId + Resources.NotifyReview.ExMsg3 + _reviewId );
			}

			// Runs on postbacks as well as on the first request, so the name column exists before
			// rows are bound or read.
			ConfigureParticipantTable( _currentParticipant );

			if ( ! this.Page.IsPostBack )
			{
				GetReviewDetails();
			}
		}

		/// <summary>
		/// Configure the participant table based on user's right 
		/// </summary>
		private void ConfigureParticipantTable(ParticipantDTO currentParticipant)
		{
			// Both column choices share the same header and footer text from the page's local
			// resources.
			string headerText = GetLocalResourceObject("grd_Participants_TitleResource1.HeaderText") as string;
			string footerText = GetLocalResourceObject("grd_Participants_TitleResource1.FooterText") as string;

			// Column 0 shows names with subteams when Utils.ShowSubteamNames allows it for this
			// review and participant, and names only otherwise.
			if ( Utils.ShowSubteamNames( _bsMgr, _loginContext, _review, currentParticipant ) )
			{
				grd_Participants.Columns.AddAt( 0, new BoundColumn
				{
					DataField = "FullNameAndSubteam", 
					HeaderText = headerText, 
					FooterText = footerText
				} );
			}
			else
			{
				grd_Participants.Columns.AddAt( 0, new BoundColumn
				{
					DataField = "FullName",
					HeaderText = headerText,
					FooterText = footerText
				} );
			}
		}

		private void GetReviewDetails()
		{
			// The default subject is a resource prefix followed by the review title in double
			// quotes; the user may edit it before sending.
			txt_Subject.Text = Resources.NotifyReview.CustomResource1 + " \"" + _review.Title + "\"";

			// Participants are wrapped so that each row's DataItem is a ParticipantDTOWrapper,
			// which grd_Participants_ItemDataBound casts back.
			grd_Participants.DataSource =
					MakeWrapperDataSource( _participants, typeof( ParticipantDTOWrapper ) );

			grd_Participants.DataBind();

			// Cancel and Close both lead back to the management page of the same review.
			string url = "ManageReview.aspx?reviewid=" + _reviewId;

			lnk_Cancel.NavigateUrl = url;
			lnk_Close.NavigateUrl = url;
		}


		protected void grd_Participants_ItemDataBound( object sender, DataGridItemEventArgs e )
		{
			// Header and footer rows carry no data item or checkbox, so they are skipped.
			if ( e.Item.ItemType == ListItemType.Header ||
				e.Item.ItemType == ListItemType.Footer )
			{
				return;
			}

			ParticipantDTOWrapper info = ( ParticipantDTOWrapper ) e.Item.DataItem;
			CheckBox chk_Selected = (CheckBox) e.Item.FindControl( "chk_Selected" );

			// Only a delegating manager's view marks rows: a participant whose DelegatedBy equals
			// the caller gets the classDelegate CSS class on its checkbox.
			if ( _isReviewManagerDelegator )
			{
				if ( info.DelegatedBy == _loginContext.SubjectId )
				{
					chk_Selected.CssClass = "classDelegate";
				}
			}
		}
		protected override void OnInit( EventArgs e )
		{
			InitializeComponent();
			base.OnInit( e );
		}

		private void InitializeComponent()
		{
			grd_Participants.ItemDataBound += new DataGridItemEventHandler( grd_Participants_ItemDataBound );

			this.PreRender += new System.EventHandler( this.NotifyReview_PreRender );
		}

		protected void NotifyReview_PreRender( object sender, System.EventArgs e )
		{
			// Footer processing runs at PreRender, after load and postback event handlers have
			// finished.
			WebUtils.ProcessFooter( grd_Participants, null );
		}

		private int[] GetSubjectIds()
		{
			// Gathers ids from checked rows only, so an empty selection yields an empty array.
			ArrayList subjectIds = new ArrayList();

			foreach( DataGridItem xi in grd_Participants.Items )
			{
				CheckBox chk = (CheckBox) xi.FindControl( "chk_Selected" );
				if ( chk.Checked )
				{
					// The row's data key is cast to string and parsed as an int; a key of any
					// other type makes the cast throw.
					int objectId = int.Parse( (string) grd_Participants.DataKeys[ xi.ItemIndex ] );
					subjectIds.Add( objectId );
				}
			}
			// ToArray with typeof(int) turns the boxed ints collected above into an int array.
			return (int[]) subjectIds.ToArray( typeof( int ) );
		}

		protected void lnk_Send_Click( object sender, EventArgs e )
		{
			// Stops when any validator on the page reports failure.
			if ( ! IsValid)
			{
				return;
			}

			// The description is checked before the subject, so when both are too long only the
			// description message shows; for example, with a limit of 4000, a 4001-character
			// description sets the error and nothing is sent.
			if ( txt_Description.Text.Length > _MaxTextLength )
			{
				lbl_ErrMesg.Text = Resources.NotifyReview.CustomResource2 + _MaxTextLength + Resources.NotifyReview.CustomResource3;
			}
			else if (txt_Subject.Text.Length > 128)
			{
				// The subject limit of 128 is fixed here, and the same number is written into the
				// error text.
				lbl_ErrMesg.Text = Resources.NotifyReview.CustomResource4 + "128" + Resources.NotifyReview.CustomResource3;
			}
			else
			{
				// The email goes out only when both lengths pass; the form panel is then hidden
				// and the done panel is shown in its place.
				_bsMgr.SendReviewEmail(_loginContext, _reviewId, GetSubjectIds(), txt_Subject.Text, txt_Description.Text);

				pnl_MainScreen.Visible = false;
				pnl_Done.Visible = true;
			}
		}
	}
}
