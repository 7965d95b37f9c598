/*
 * Shows a review's offline actions in two tabs: one for setting the caller's participant status
 * and one listing documents with download links. PageLoadEvent reads participantid, reviewid and
 * tab from the query string, then builds both tabs and enables or hides them by the AllowDownload
 * configuration, the review status and runtime permissions. On the first request it selects the
 * requested tab and calls RefreshTab, which also runs on tab selection and shows the matching
 * panel. For downloads, RefreshTab binds the document grid, and grd_DownloadDocs_ItemDataBound
 * wires each row's links to DoDownload calls and greys out the links the caller may not use.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.Common ;
using Selnomex.Tara.BSInterface.DTOs ;
using Selnomex.Tara.TaraWeb.Code ;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.Code.ReviewFlow;
using System.Linq;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Participants;
using System.Globalization;
using Selnomex.Tara.TaraWeb.CommonControls;
using static System.FormattableString;
using static Selnomex.Tara.BSInterface.Edits;
using Selnomex.Tara.Shared;
using static Selnomex.Tara.BSInterface.Documents;
using System.Collections;

namespace Selnomex.Tara.TaraWeb.Main
{
	public class OfflineReview : TaraPage
	{
		/// <summary>
		/// Tab ids; the tab query value is upper-cased before it is compared with them, so
		/// tab=download also selects the download tab.
		/// </summary>
		private const string TabStatus = "STATUS"; 
		private const string TabDownload = "DOWNLOAD";

		protected Selnomex.Tara.TaraWeb.CommonControls.ParticipantStatusCtrl ctl_ParticipantStatus;
		protected Selnomex.Tara.TaraWeb.CommonControls.TabStripCtrl tab_Action;

		protected int _participantId;
		protected int _reviewId;
		protected int _modificationCount;
		/// <summary>
		/// Set on postbacks to true only when the session holds a Download comment selection that
		/// is not the default one.
		/// </summary>
		protected bool _enableSelectionWarning;
		/// <summary>
		/// Filled on each load; row binding looks documents up here by object id to get the DTO
		/// used for the PDF and comparison checks.
		/// </summary>
		private List<DocumentDTO> _documents = new List<DocumentDTO>();

		protected HtmlForm Form1;
		protected Literal lit_PageTitle;
		protected Literal lit_Title;
		protected ValidationSummary ValidationSummary1;
		protected Label lbl_DisplayMsg;
		protected Panel pnl_TabDownload;
		protected Label lbl_SelectComments;
		protected DataGrid grd_DownloadDocs;
		protected Label Label1;
		protected Label Label2;
		protected Label lbl_SelectCommentInstruction;
		protected Panel pnl_ParticipantStatus;
		protected LinkButton cmd_SaveStatus;
		protected HyperLink lnk_Back;

		private TabStripCtrl.TabItem[] _tabItems;

		protected override void PageLoadEvent( object sender, System.EventArgs e )
		{
			lbl_DisplayMsg.Visible = false;

			// int.Parse throws when participantid or reviewid is missing or not numeric.
			_participantId = int.Parse( Request[ "participantid" ] );
			_reviewId = int.Parse( Request[ "reviewid" ] );
			// modificationcount is optional and falls back to 0.
			_modificationCount = Utils.ParseOptionalInt( Request[ "modificationcount" ], 0 );

			// Both tab items are rebuilt on every request before their Enabled and Visible flags
			// are adjusted.
			_tabItems = new TabStripCtrl.TabItem[ 2 ];

			_tabItems[ 0 ] = new TabStripCtrl.TabItem( TabStatus, Resources.OfflineReview.CustomResource1, null, true, true, "" );
			_tabItems[ 1 ] = new TabStripCtrl.TabItem( TabDownload, Resources.OfflineReview.CustomResource2, null, true, true, "" );

			// The back link is hidden only when back is present and parses to false; bool.Parse
			// throws on any text other than true or false.
			if ( Request[ "back" ] != null && !bool.Parse( Request[ "back" ] ) )
			{
				lnk_Back.Visible = false;
			}

			ReviewDTO reviewDto = _bsMgr.GetReview( _loginContext, _reviewId );
			// The review's flow supplies the display switches used for the comment labels and the
			// download columns.
			IDownloadCopy downloadCopy = AppManager.GetReviewFlow( reviewDto.ReviewFlow ).DownloadCopy;

			_documents = _bsMgr.ListDocuments( _loginContext, _reviewId, true, true ).ToList();

			ConfigDTO config = _bsMgr.GetConfiguration( _loginContext, ObjectType.REVIEW, _reviewId, "AllowDownload" );
			bool isViewStatusAllowed = CheckIfViewStatusAllowed( reviewDto.Status );
			bool isOutsider = _participantId == 0; // outsider review, participant id is 0.

			// The status tab needs status viewing allowed for the review state, downloads allowed
			// by configuration, and a non-zero participant id, while the download tab needs only
			// the configuration flag; for example, a review in state C viewed by a non-author
			// disables the status tab even with AllowDownload on.
			_tabItems[ 0 ].Enabled = isViewStatusAllowed && config.IsIntParam1True && !isOutsider;
			_tabItems[ 1 ].Enabled = config.IsIntParam1True;

			// Hiding is separate from the Enabled flags above: the download tab disappears without
			// the download-copy permission or on a supported tablet device.
			if ( !_loginContext.UserTypeRuntimePermission.CP_DOWNLOAD_COPY || _appMgr.IsUserOnSupportedTabletDevice() )
			{
				_tabItems[ 1 ].Visible = false;
			}

			if ( !_loginContext.UserTypeRuntimePermission.CP_SET_STATUS )
			{
				_tabItems[ 0 ].Visible = false;
			}

			// The comment-selection labels show only when the flow allows them and the caller has
			// the GL_COMMENT_SELECTION permission.
			bool showSelectComments = downloadCopy.ShowSelectComments;
			lbl_SelectComments.Visible = showSelectComments;
			lbl_SelectCommentInstruction.Visible = showSelectComments;

			if ( !_loginContext.UserTypeRuntimePermission.GL_COMMENT_SELECTION )
			{
				lbl_SelectComments.Visible = false;
				lbl_SelectCommentInstruction.Visible = false;
			}

			tab_Action.Initialize( _tabItems );
			// The tab query value must be present, because ToUpper is called on it directly.
			string tab = Request[ "tab" ].ToUpper( CultureInfo.InvariantCulture );

			// On postbacks only the warning flag is computed here; tab changes reach RefreshTab
			// through the TabSelected handler.
			if ( IsPostBack )
			{
				CommentSelector.CommentSelection selection =
						CommentSelector.GetSelection( Session, "Download", "" );

				_enableSelectionWarning = ( selection != null && selection.IsDefault == false );
			}
			else
			{
				_enableSelectionWarning = false;

				lit_Title.Text = reviewDto.Title;

				lnk_Back.NavigateUrl = "ManageReview.aspx?reviewid=" + _reviewId;

				// The status tab is the default, and the loop replaces it with the first tab whose
				// id matches; it does not check whether that tab is enabled or visible.
				tab_Action.SelectedItem = _tabItems[ 0 ];
				foreach ( TabStripCtrl.TabItem tabItem in _tabItems.Where( item => tab.Equals( item.Id ) ) )
				{
					tab_Action.SelectedItem = tabItem;
					break;
				}

				RefreshTab();
			}
		}


		private void RefreshTab()
		{
			// The review is loaded again because this runs both from page load and from the tab
			// event.
			ReviewDTO reviewDto = _bsMgr.GetReview( _loginContext, _reviewId );
			IDownloadCopy downloadCopy = AppManager.GetReviewFlow( reviewDto.ReviewFlow ).DownloadCopy;

			//populate page title label
			lit_PageTitle.Text = tab_Action.SelectedItem.Text.ToLower( CultureInfo.InvariantCulture );

			//populate area
			string tabId = tab_Action.SelectedItem.Id;
			// The two tab ids differ, so at most one panel is visible, and an unknown id hides
			// both.
			pnl_ParticipantStatus.Visible = tabId.Equals( TabStatus );
			pnl_TabDownload.Visible = tabId.Equals( TabDownload );

			//populate button panel
			if ( tabId.Equals( TabDownload ) )
			{
				// When the ReviewFailedDocument configuration permits, failed documents are
				// requested too, and the grid keeps only documents whose ConvertStatus is C or F;
				// otherwise the list is bound as returned.
				bool downloadFailedDocument = _bsMgr.IsPermittedByConfiguration( _loginContext, ObjectType.REVIEW, _reviewId, "ReviewFailedDocument" );
				bool showFailedDocument = downloadFailedDocument;
				DocumentDTO[] docs = _bsMgr.ListDocuments( _loginContext, _reviewId, false, showFailedDocument );
				bool isAnyDocuments = false;

				if ( downloadFailedDocument )
				{
					ArrayList newdocs = new ArrayList();
					foreach ( DocumentDTO doc in docs.Where( doc => doc.ConvertStatus.Equals( "C" ) || doc.ConvertStatus.Equals( "F" ) ) )
					{
						newdocs.Add( doc );
					}
					grd_DownloadDocs.DataSource = MakeWrapperDataSource( newdocs, typeof( DocumentDTOWrapper ) );
				}
				else
				{
					grd_DownloadDocs.DataSource = MakeWrapperDataSource( docs, typeof( DocumentDTOWrapper ) );
				}
				grd_DownloadDocs.DataBind();

				// isAnyDocuments ends true when at least one document's type is not RD, and column
				// 1 is shown only then; this check uses the unfiltered list.
				foreach ( DocumentDTO iFileNameUrl in docs.Where( doc => doc.DocumentType != "RD" ) )
				{
					isAnyDocuments = true;
				}

				grd_DownloadDocs.Columns[ 1 ].Visible = isAnyDocuments;

				// The indexes of columns 2 to 6 must match the cell indexes that
				// grd_DownloadDocs_ItemDataBound reads.
				grd_DownloadDocs.Columns[ 2 ].Visible = downloadCopy.ShowOriginalDocument;
				grd_DownloadDocs.Columns[ 3 ].Visible = downloadCopy.ShowWithComments;
				grd_DownloadDocs.Columns[ 4 ].Visible = downloadCopy.ShowDownloadOriginal;
				grd_DownloadDocs.Columns[ 5 ].Visible = downloadCopy.ShowDownloadLatest( reviewDto.Status );
				grd_DownloadDocs.Columns[ 6 ].Visible = downloadCopy.ShowDownloadComparison( reviewDto.Status, null );
			}
			else if ( tabId.Equals( TabStatus ) )
			{
				// The status control is initialized with the participant id from the query string.
				ctl_ParticipantStatus.Initialize( _participantId );
			}
		}

		protected override void OnInit( EventArgs e )
		{
			InitializeComponent();
			base.OnInit( e );
		}

		private void InitializeComponent()
		{
			this.grd_DownloadDocs.ItemDataBound += new DataGridItemEventHandler( this.grd_DownloadDocs_ItemDataBound );
			this.tab_Action.TabSelected += new TabStripCtrl.TabSelectedEventHandler( this.tab_Action_TabSelected );
		}

		private void tab_Action_TabSelected( object sender, TabStripCtrl.TabItem e )
		{
			RefreshTab();
		}

		private void grd_DownloadDocs_ItemDataBound( object sender, DataGridItemEventArgs e )
		{
			if ( e.Item.ItemType == ListItemType.Header ||
				e.Item.ItemType == ListItemType.Footer )
			{
				return;
			}

			// The review and the caller's participant record are fetched again for every data row.
			ReviewDTO reviewDto = _bsMgr.GetReview( _loginContext, _reviewId );
			var doc = (DocumentDTOWrapper) e.Item.DataItem;

			// Starts from the format's OtherDownloadBlankTarget flag; for a PDF found in
			// _documents it becomes whether the PDF is not modern, and the result is passed as the
			// newWindow argument of both link setups.
			bool disableWithComment = _appMgr.FileFormatList.GetFormat( doc.Dto.FormatName ).OtherDownloadBlankTarget; 

			DocumentDTO docDto = _documents.FirstOrDefault( d => d.ObjectId == Convert.ToInt32( doc.ObjectId ) );

			if ( docDto != null && doc.Dto.FormatName == "PDF" )
			{
				disableWithComment = !_bsMgr.IsModernPdfDocument( _loginContext, docDto );
			}

			ICloseout closeoutFlow = AppManager.GetReviewFlow( reviewDto.ReviewFlow ).Closeout;

			ParticipantDTO participantDto = _bsMgr.GetParticipant( _loginContext, _reviewId, _loginContext.SubjectId, false );
			// The original download is also blocked for FB documents, and the with-comments
			// download also for formats in the blocked list, such as a PNG row.
			bool disableDownload = CheckDisableDownload( doc, participantDto );
			bool disableDownloadOriginal = disableDownload || doc.Dto.DocumentType == "FB";
			bool disableDownloadWithComments = DisableDownloadWithCommentDocFormat().Contains( doc.Dto.FormatName ) || disableDownload;

			// Cells 2 to 6 must each hold a HyperLink as their first control, otherwise the casts
			// throw.
			SetupDownloadOriginalDocumentLink( doc, ( HyperLink ) e.Item.Cells[ 2 ].Controls[ 0 ], disableWithComment, disableDownloadOriginal );
			SetupDownloadWithCommentsLink( doc, ( HyperLink ) e.Item.Cells[ 3 ].Controls[ 0 ], disableWithComment, disableDownloadWithComments );

			SetupShowDownloadByFileType( doc, ( HyperLink ) e.Item.Cells[ 4 ].Controls[ 0 ], "orig" );
			SetupShowDownloadByFileType( doc, ( HyperLink ) e.Item.Cells[ 5 ].Controls[ 0 ], "new" );

			HyperLink hlDownloadComparison = ( HyperLink ) e.Item.Cells[ 6 ].Controls[ 0 ];
			// The closeout flow decides comparison visibility per document before setup, because
			// SetupShowDownloadByFileType leaves invisible links alone.
			hlDownloadComparison.Visible = closeoutFlow.ShowDownloadComparison( reviewDto.Status, docDto );
			SetupShowDownloadByFileType( doc, hlDownloadComparison, "compare" );

			//feedback document treatment, display FDBK instead
			if ( doc.Dto.DocumentType == "FB" )
			{
				e.Item.Cells[ 1 ].Text = "FDBK";
			}
		}

		protected void cmd_SaveStatus_Click( object sender, EventArgs e )
		{
			if ( !IsValid )
			{
				return;
			}

			try
			{
				// A completed review raises ReviewIsCompleted, which is shown in red; any other
				// exception propagates.
				ctl_ParticipantStatus.SaveChanges( false );
				lbl_DisplayMsg.Text = Resources.EditWorkgroup.CustomResource4;
				lbl_DisplayMsg.Visible = true;
				lbl_DisplayMsg.ForeColor = System.Drawing.Color.Green;
			}
			catch ( TaraUserException ex ) when ( ex.ExceptionCode == TaraUserExceptionCode.ReviewIsCompleted )
			{
				lbl_DisplayMsg.Text = Resources.OfflineReview.CannotUpdateReviewAsReviewCompleted;
				lbl_DisplayMsg.Visible = true;
				lbl_DisplayMsg.ForeColor = System.Drawing.Color.Red;
			}
		}

		private void SetupDownloadOriginalDocumentLink(
			DocumentDTOWrapper docDtoWrapper, HyperLink hlOriginalDocument, bool newWindow, bool disableDownloadOriginal )
		{
			// A PDF with newWindow true opens LoadAttachment.aspx in a new window; every other
			// case calls DoDownload with the orig variant and returns false, so the browser does
			// not follow the link.
			if ( hlOriginalDocument == null )
			{
				return;
			}

			//Document DTO for PDF format will open in a new window directly on the client browser 
			hlOriginalDocument.Attributes[ "onclick" ] = docDtoWrapper.Dto.FormatName == "PDF" && newWindow
					? "window.open('../Review/LoadAttachment.aspx?vid=&documentid=" + docDtoWrapper.ObjectId + "&reviewid=" + _reviewId + "','NewWindow');"
					: "DoDownload(" + docDtoWrapper.ObjectId + "," + Utils.QuoteForJavascript( newWindow ) + ",true,false,'orig'); return false;";

			// The onclick handler is always set first; DisableDownloadLink removes it again when
			// the link must be disabled.
			if ( !disableDownloadOriginal )
			{
				return;
			}

			DisableDownloadLink( hlOriginalDocument );
		}

		private void SetupDownloadWithCommentsLink(
			DocumentDTOWrapper docDtoWrapper, HyperLink hlWithComments, bool newWindow, bool disableDownloadWithComments )
		{
			if ( hlWithComments == null )
			{
				return;
			}

			// Same call as the original link except that the fourth DoDownload argument is true,
			// the with-comments variant.
			hlWithComments.Attributes[ "onclick" ] = "DoDownload(" + docDtoWrapper.ObjectId + "," + Utils.QuoteForJavascript( newWindow ) + ",true,true,'orig'); return false;";

			if ( !disableDownloadWithComments )
			{
				return;
			}

			DisableDownloadLink( hlWithComments );
		}

		private void SetupShowDownloadByFileType(
			DocumentDTOWrapper docDtoWrapper, HyperLink hlDownload, string fileType )
		{
			// Invisible links are left untouched.
			if ( hlDownload == null || !hlDownload.Visible )
			{
				return;
			}

			// fileType is orig, new or compare from the caller, and the newWindow argument is
			// false for all three.
			hlDownload.Attributes[ "onclick" ] = "DoDownload(" + docDtoWrapper.ObjectId + ",false,true,false,'" + fileType + "'); return false;";

			// When tablet mode is allowed, each of these links is disabled after being wired.
			if ( !_appMgr.IsTabletModeAllowed( _loginContext ) )
			{
				return;
			}

			DisableDownloadLink( hlDownload );
		}

		/// <summary>
		/// If users cannot edit hidden zone then should not be able to download/view. 
		/// Participant role may specify these rights. By default these rights are enabled. 
		///  
		/// When user is in tablet mode then should not be able to download
		/// </summary>
		/// <param name="doc">The doc.</param>
		/// <param name="participantDto">The participant dto.</param>
		/// <returns>true if need to disable download else false</returns>
		private bool CheckDisableDownload( DocumentDTOWrapper doc, ParticipantDTO participantDto )
		{
			// Only formats in MsWordSupportedFormatNames check hidden-zone roles: the
			// participant's own role is checked first, then the per-document extended edit roles;
			// tablet mode disables the download for any format.
			bool disableDownload = false;

			// Check if doc is MS Word supported format.
			if ( doc.Dto != null && FileFormatList.MsWordSupportedFormatNames.Contains( doc.Dto.FormatName ) )
			{
				// DocumentId is filled by the TryParse below, so a non-numeric wrapper id skips
				// the edit-role lookup.
				var extendedEditRoleRequestDto = new ListExtendedEditRoleDTO { ReviewId = _reviewId, SubjectId = _loginContext.SubjectId };

				// The role comparison ignores case, so Hidden and HIDDEN both disable the
				// download.
				if ( participantDto != null &&
					 participantDto.ReviewZoneRole != null &&
					 participantDto.ReviewZoneRole.ToLower( CultureInfo.InvariantCulture ) == "hidden" )
				{
					disableDownload = true;
				}
				else if ( int.TryParse( doc.ObjectId, out extendedEditRoleRequestDto.DocumentId ) )
				{
					var editRoles = _bsMgr.ListExtendedEditRoles( _loginContext, extendedEditRoleRequestDto );
					if ( editRoles.Any( editRole => editRole.ReviewZoneRole != null && editRole.ReviewZoneRole.ToLower( CultureInfo.InvariantCulture ) == "hidden" ) )
					{
						disableDownload = true;
					}
				}
			}

			if ( _appMgr.IsTabletModeAllowed( _loginContext ) )
			{
				disableDownload = true;
			}

			return disableDownload;
		}

		/// <summary>
		/// Disable download with comment doc gormat.
		/// </summary>
		private static IEnumerable<string> DisableDownloadWithCommentDocFormat()
		{
			// Contains on this array is case-sensitive, so a FormatName must match these spellings
			// exactly to block the with-comments link.
			return new[]
			{
				"Bitmap", "Default", "GenericImage",
				"GIF", "ImageList", "JPEG",
				"PNG", "PowerPoint", "PowerPointX", "PowerPointT",
				"PowerPointTM", "PowerPointTX", "PowerPointS", 
				"PowerPointSM", "PowerPointSX", "PowerPointM"
			};
		}

		/// <summary>
		/// Disable download button
		/// </summary>
		private void DisableDownloadLink(HyperLink hlDownload)
		{
			// Sets Enabled to false and strips the href and onclick attributes so a click does
			// nothing; gray, undecorated text marks the link as unavailable.
			hlDownload.Enabled = false;
			hlDownload.Attributes.Remove( "href" );
			hlDownload.Attributes.Remove( "onclick" );
			hlDownload.Attributes.CssStyle[ "text-decoration" ] = "none";
			hlDownload.Attributes.CssStyle[ "Color" ] = "gray";
		}

		/// <summary>
		/// Check if users with the review status are allowed to view
		/// </summary>
		private bool CheckIfViewStatusAllowed( string reviewStatus )
		{
			// States P and O allow status viewing for everyone, C only for callers with the AUTHOR
			// right, and any other state for no one; the AUTHOR lookup runs for every state.
			bool isAuthor = _bsMgr.HasParticipantRight( _loginContext, _reviewId, _loginContext.SubjectId, 0, "AUTHOR" );
			switch ( reviewStatus )
			{
				case "P":
				case "O":
					return true;
				case "C":
					return isAuthor;
				default:
					return false;
			}
		}
	}
}
