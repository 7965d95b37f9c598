/*
 * Prepares a user's entry into a review in the classic viewer. Page load reads the request and,
 * when only a paragraph is given, resolves which document part and section to open. It then
 * decides whether the user enters as the owner, as a made-up viewer, or as the requested
 * participant after right, workgroup and permission checks, and initializes the session's
 * ReviewController. A failed check either shows an error panel and stops before initialization, or
 * throws. After initialization it updates the participant's status and watch status and sets flags
 * read by the markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BSInterface = Selnomex.Tara.BSInterface;
using DTOs = Selnomex.Tara.BSInterface.DTOs;
using Common = Selnomex.Tara.Common;
using Shared = Selnomex.Tara.Shared;
using System.Collections;
using FileFormatDTO = Selnomex.Tara.BSInterface.DTOs.FileFormatDTO;
using FileFormats = Selnomex.Tara.Shared.FileFormats;

namespace Selnomex.Tara.TaraWeb.Review
{
	public class LoadDocumentClassic : Code.TaraPage
	{
		/// <summary>
		/// Set to true when EnsureUserWorkgroup switches the login context to the review's
		/// workgroup.
		/// </summary>
		protected bool _reloadTop = false;
		protected bool _pdfUserDirectDownload = false;

		protected string _vid;
		protected FileFormats.DocumentMap _documentMap;

		protected Code.ReviewController _controller;
		protected string _title;

		public const string MODE_REFERENCE = "reference";
		protected bool _isTabletModeAllowed = false;
		/// <summary>
		/// Cleared by either error handler when the user cannot enter the review.
		/// </summary>
		protected bool _enterReview = true;
		protected string _switchToClassicQueryString = String.Empty;

		protected HtmlForm form1;
		protected Panel pnl_PDFOfflineUpload;
		protected Label Label13;
		protected Label Label14;
		protected Label Label15;
		protected Panel pnl_Error;
		protected Label Label2;
		protected Label Label3;
		protected Panel pnl_Error2;
		protected Label Label4;
		protected Literal lit_ReviewRole;
		protected Label Label5;
		protected Literal lit_WorkgroupRole;
		protected Label Label6;
		protected Literal lit_Flag;
		protected Label Label7;
		protected Label Label8;
		protected Literal lit_Flag2;
		protected Label Label9;
		protected Panel pnl_OLCContributors;
		protected Label Label10;
		protected Label Label11;
		protected Label Label12;

		/// <summary>
		///		Generate output
		/// </summary>
		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			_isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);
			DisableNewWizardBrand = true;

			// reviewid and participantid are required; the other parameters fall back to defaults,
			// with modificationcount defaulting to -1 when absent.
			int reviewId = int.Parse(Request["reviewid"]);
			int participantId = int.Parse(Request["participantid"]);
			string mode = Common.Utils.ParseOptionalString(Request["mode"], "");
			int documentId = Common.Utils.ParseOptionalInt(Request["documentid"], 0);
			string paragraphId = Common.Utils.ParseOptionalString(Request["paragraphid"], "");
			int modificationCount = Common.Utils.ParseOptionalInt(Request["modificationcount"], -1);
			_pdfUserDirectDownload = Common.Utils.ParseOptionalBool(Request["olcplugin"], false);
			string exitMode = Request["exitmode"];
			_vid = Request["vid"];
			DTOs.ReviewDTO review = _bsMgr.GetReview(_loginContext, reviewId);
			_title = Common.Utils.QuoteForJavascript(review.Title, Common.Utils.EncodeContentType.None);

			string documentPart = Request["documentPart"];
			// With no documentPart in the request, it is derived from the paragraph id through the
			// document map. It stays null when there is no paragraph, the format has no map, or
			// the map returns an empty part.
			if (Common.Utils.StringIsEmpty(documentPart))
			{
				// If paragraphId is provided, we need to find the documentPart to load.
				if (paragraphId != "")
				{
					DTOs.DocumentDTO documentDTO = _bsMgr.GetDocument(_loginContext, documentId, reviewId);
					// Only an explicit modificationcount of 0 is replaced by the document's
					// current count; an absent value stays -1.
					if (modificationCount == 0) modificationCount = documentDTO.ModificationCount;
					DTOs.FileFormatDTO fileFormatDTO = _appMgr.FileFormatList.GetFormat(documentDTO.FormatName);
					if (fileFormatDTO.SupportsDocumentMap)
					{
						_documentMap = _appMgr.GetFileFormatAdapter(fileFormatDTO.FormatName).GetDocumentMap(
							_bsMgr.GetTableOfContents(_loginContext, documentId, reviewId),false);
					}
					else
					{
						_documentMap = null;
					}
					if (_documentMap != null)
					{
						documentPart = _documentMap.GetDocumentPart(paragraphId);
					}
					if (Common.Utils.StringIsEmpty(documentPart))
					{
						documentPart = null;
					}
				}
				else
				{
					documentPart = null;
				}
			}

			string section = Common.Utils.ParseOptionalString(Request["section"], null);
			// With no section in the request, the section is looked up from the map only when a
			// document part was found; otherwise it stays null.
			if (section == null)
			{
				if (documentPart != null && _documentMap != null)
				{
					section = _documentMap.GetSectionId(paragraphId);
				}
			}

			bool showComments = Common.Utils.ParseOptionalBool(Request["showcomments"], false);

			// Determine the reviewer to use if we are not changing the paricipant
			//
			bool ownerLoggedIn = review.OwnerId == _loginContext.SubjectId;
			// For the review owner, the requested participant id is replaced with the id of the
			// owner's own participant record.
			if (ownerLoggedIn)
			{
				DTOs.ParticipantDTO ownerParticipantDto = _bsMgr.GetParticipant(_loginContext, reviewId, _loginContext.SubjectId, false);
				participantId = ownerParticipantDto.ObjectId;
			}
			
			DTOs.ParticipantDTO participantDto;
			// A viewer participant is made up when no participant is given (id 0), or when a
			// non-owner opens a template, provided the user may enter the review. Otherwise the
			// stored participant is loaded and must pass the right, workgroup and permission
			// checks.
			if ((0 == participantId || (review.IsTemplate && !ownerLoggedIn)) &&
					_bsMgr.CanEnterReview(_loginContext, reviewId, participantId))
			{
				// Make up a viewer participant
				//
				participantDto = this.GetViewerRoleParticipant(review);
			}
			else
			{
				// Get the real thing. Make sure the user has a right to enter this participant
				//
				participantDto = _bsMgr.GetParticipant(_loginContext, participantId, true);
				CheckParticipantRight(participantDto, reviewId); 
				if (!CheckParticipantWorkgroupAndPermissions(review, ref participantDto ))
				{
					// A false result means an error panel is already shown, so the controller is
					// left uninitialized.
					return;
				}
			}

			// The reference document id is passed only in reference mode; in any other mode it is
			// 0.
			Code.ReviewController.Init(this.Context,
				participantDto,
				(mode.Equals(MODE_REFERENCE) ? documentId : 0),   
				documentId,
				paragraphId, 
				documentPart,
				section,
				showComments,
				modificationCount,
				_vid,
				exitMode);
			//update reviewer's invited to review status and watch review status
			if (participantDto.ObjectId != 0)
			{
				// Status is set to "P" only when the review's status is not "T", the participant
				// is not already "P", is not the review owner, and its role title does not match
				// an internal Review permission set.
				if (participantDto.ReviewDTO.Status.Equals("T") == false)
				{
					if (participantDto.Status.Equals("P") == false)
					{
						// Make sure the reviewer role is not an internal permission set, e.g. Workgroup Owner participant.
						DTOs.ReviewDTO reviewDTO = _bsMgr.GetReview(_loginContext, reviewId);
						if (participantDto.SubjectId != reviewDTO.OwnerId)
						{
							DTOs.PermissionSetDTO pSet = new DTOs.PermissionSetDTO();
							// Roles are matched to permission sets by title; with no match, pSet
							// stays the newly created DTO.
							DTOs.PermissionSetDTO[] pSetAray = _bsMgr.ListPermissionSets("Review");
							foreach (DTOs.PermissionSetDTO p in pSetAray)
							{
								if (p.Title == participantDto.Role)
								{
									pSet = p;
									break;
								}
							}
							if (!pSet.Internal)
							{
								participantDto.Status = "P";
								_bsMgr.SaveParticipant(_loginContext, participantDto);
							}
						}
					}
					//Set watch status

					// Watch status is not set for the direct download plugin: reviewers who download
					// the document without reviewing it would otherwise be warned about unviewed comments.
					if(!_pdfUserDirectDownload)
						Code.WebUtils.SetWatchStatus(_bsMgr, _loginContext, participantId, 0);
				}
			}

			if (_pdfUserDirectDownload)
			{
				pnl_PDFOfflineUpload.Visible = true;
			}

			// Loading switch Program query string for tablet
			bool switchToClassic = Common.Utils.ParseOptionalBool(Request["switchToClassic"], false);
			// Appends the flag as lowercase text, e.g. "&switchToClassic=false" when the parameter
			// is absent.
			_switchToClassicQueryString = _switchToClassicQueryString + "&switchToClassic=" + switchToClassic.ToString().ToLower();
		}


		/// <summary>
		/// Only the review id, review, current subject and the Viewer role are filled in; the
		/// participant is not saved.
		/// </summary>
		private DTOs.ParticipantDTO GetViewerRoleParticipant(DTOs.ReviewDTO reviewdto)
		{
			return new DTOs.ParticipantDTO { 
				ReviewId = reviewdto.ObjectId, 
				ReviewDTO = reviewdto, 
				SubjectId = _loginContext.SubjectId, 
				Role = "Viewer" 
			};
		}

		/// <summary>
		/// Check the participant's right to enter review.
		/// </summary>
		private bool HasParticipantRight(DTOs.ParticipantDTO participantDto)
		{
			if (participantDto == null)
			{
				return false;
			}
			// Asks the business service whether the current subject holds the DOREVIEW right for
			// this participant in its review; a null participant has no right.
			return _bsMgr.HasParticipantRight(_loginContext, participantDto.ReviewId, _loginContext.SubjectId, participantDto.ObjectId, "DOREVIEW");
		}

		public void CheckParticipantRight(DTOs.ParticipantDTO participantDto,int reviewId)
		{
			if (!HasParticipantRight(participantDto))
			{
				// The message ends with the subject id and a review id, taken from the method
				// argument when the participant is null.
				throw new Common.TaraUserException(Common.TaraUserExceptionCode.NotFoundException, Resources.LoadDocument.ExMsg1, Resources.LoadDocument.ExMsg2 + _loginContext.SubjectId + Resources.LoadDocument.ExMsg3 + ((null==participantDto)?reviewId:participantDto.ReviewId));
			}
		}
		protected bool CheckParticipantWorkgroupAndPermissions(DTOs.ReviewDTO reviewdto, ref DTOs.ParticipantDTO participantDto)
		{
			// Switching to the review's workgroup can throw a TaraUserException. In this class the
			// handler shows an error panel and always returns true, so the rethrow is reached only
			// when an override returns false.
			try
			{
				EnsureUserWorkgroup(participantDto);
			}
			catch (Common.TaraUserException)
			{
				if (HandleParticipantRemovedFromWorkgroupError())
				{
					return false;
				}
				throw;
			}

			// A system administrator allowed to enter any review by root-workgroup configuration,
			// but not a member of the current workgroup, enters as a viewer and skips the
			// permission check.
			if (IsSysadminRemovedFromWorkgroup(participantDto))
			{
				participantDto = GetViewerRoleParticipant(reviewdto);
				return true;
			}
			
			string[] missingPermissions = GetParticipantMissingReviewPermissions(participantDto).ToArray();
			if (missingPermissions.Length == 0)
			{
				return true;
			}
			else if (HandleParticipantMissingPermissionError(participantDto, missingPermissions))
			{
				return false;
			}
			else
			{
				// With no workgroup role, a resource text stands in for it in the message.
				string workgroupRole = _loginContext.WorkgroupRole != string.Empty ? _loginContext.WorkgroupRole : Resources.LoadDocument.ExMsg4;
				string logMessage = "[participant role: " + participantDto.Role + "]" +
									"[workgroup role: " + workgroupRole + "]" +
									"[missing permissions: " + string.Join(",", missingPermissions) + "]";
				throw new Common.TaraUserException(Common.TaraUserExceptionCode.NotFoundException, logMessage, null);
			}
		}

		protected virtual bool HandleParticipantMissingPermissionError(DTOs.ParticipantDTO participantDto, IReadOnlyList<string> missingPermissions)
		{
			_enterReview = false;
			pnl_Error.Visible = true;
			// Only the first element of the missing-permission array is shown.
			lit_Flag.Text = missingPermissions[0];
			lit_Flag2.Text = lit_Flag.Text;
			lit_ReviewRole.Text = participantDto.Role;
			lit_WorkgroupRole.Text = _loginContext.WorkgroupRole != string.Empty ? _loginContext.WorkgroupRole : Resources.LoadDocument.ExMsg4;
			return true;
		}

		protected virtual bool HandleParticipantRemovedFromWorkgroupError()
		{
			_enterReview = false;
			pnl_Error.Visible = true;
			pnl_Error2.Visible = false;
			pnl_OLCContributors.Visible = false;
			return true;
		}

		private bool IsSysadminRemovedFromWorkgroup(DTOs.ParticipantDTO participantDto)
		{
			return participantDto.SubjectId == _loginContext.SubjectId
				&& _bsMgr.IsSysAdmin(_loginContext)
				&& _bsMgr.IsPermittedByConfiguration(_loginContext, Selnomex.Tara.BSInterface.Configs.ObjectType.WORKGROUP, Selnomex.Tara.BSInterface.Workgroups.ROOT_WORKGROUP_ID, "EnterAnyReview")
				&& !_bsMgr.SubjectInWorkgroup(_loginContext, _loginContext.SubjectDTO, _loginContext.WorkgroupId);
		}

		private void EnsureUserWorkgroup(DTOs.ParticipantDTO participantDto)
		{
			// The workgroup is switched only when the review belongs to a different workgroup than
			// the login context.
			if (participantDto.ReviewDTO.WorkgroupId != _loginContext.WorkgroupId)
			{
				_bsMgr.ChangeWorkgroup(_loginContext, participantDto.ReviewDTO.WorkgroupId);
				_reloadTop = true;
			}
		}

		private IEnumerable<string> GetParticipantMissingReviewPermissions(DTOs.ParticipantDTO participantDto)
		{
			// Missing permissions are the review role's flags minus those the user holds: the
			// workgroup role's flags, or the login context's own flags when there is no workgroup
			// role. For example, role flags {A, B, C} against held flags {A, C} leave {B}.
			var missingPermissions = new HashSet<string>( _appMgr.PermissionSets.GetReviewRole(participantDto.Role).Flags );
			missingPermissions.ExceptWith( _loginContext.WorkgroupRole != string.Empty ?
				_appMgr.PermissionSets.GetWorkgroupRole(_loginContext.WorkgroupRole).Flags :
				_loginContext.PermissionFlags );
			return missingPermissions;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{

		}
		#endregion
	}
}
