/*
 * Transfers ownership of a review and manages a few document-level review settings.
 * ChangeReviewOwner runs in one database transaction: it checks both the caller's and the new
 * owner's rights, then handles checked-out documents. It then updates the roles of the old and new
 * owner (through ReviewDemoteAndPromoteOwner), their edit-zone roles, the review row and any child
 * reviews of a multiphase flow, and commits last. Other methods choose a context searcher by
 * document format, report whether a review type is in use, and change a document's type only when
 * it has no activity. The rest decides from server version, format and settings whether the
 * classic or the new interface may open, defaulting to the review's first document.
 */
using System;
using System.CodeDom;
using System.Linq;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Web;
using log4net;
using log4net.Appender;
using log4net.Layout;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Selnomex.Tara.BusinessServices.Managers.Participants;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Ionic.Zip;
using HtmlAgilityPack;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BusinessServices.Zones;
using Selnomex.Tara.BusinessServices.Find;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using System.Data.SqlTypes;
using BSResource = Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource;

namespace Selnomex.Tara.BusinessServices
{
	public partial class ReviewManager : IReviewManager
	{
        #region methods

        /// <summary>
        /// changes the review owner
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="reviewId"></param>
        /// <param name="newOwnerId"></param>
        public string ChangeReviewOwner(LoginContext loginContext, int reviewId, int newOwnerId)
        {
            // avoid deadlocks by getting the transaction as soon as possible

            RdbTransaction trans = _bsMgr.RdbManager.GetTransaction(loginContext);
            // Collects a user-facing note for each document whose lock could not be released or
            // transferred; it is HTML-encoded into the returned message.
            string cancelCheckOutMessages = "";
            // Every write below goes through trans and is committed only at the end, so any
            // exception thrown before the commit leaves nothing saved; the finally block always
            // closes the transaction.
            try
            {
                Review review = GetReview(trans, reviewId);
                // The new owner's existing participant record in this review, or a blank DTO;
                // ReviewDemoteAndPromoteOwner treats a DTO with ObjectId 0 as a participant still
                // to be created.
                ParticipantDTO newOwner = ParticipantMgr.GetParticipant(trans, reviewId, newOwnerId)?.GetDto() as ParticipantDTO;
                if (newOwner == null)
                {
                    newOwner = new ParticipantDTO();
                }
                // May be null when the review's owner has no participant row; the edit-role loop
                // and ReviewDemoteAndPromoteOwner check for null before using it.
                Participant currentOwner = ParticipantMgr.GetParticipant(trans, reviewId, review.OwnerId);

                // The caller's right is checked after the reads but before any write, so a refusal
                // changes nothing.
                if (!((ReviewManager) this).HasTakeControlOfReviewRight(loginContext, review))
                {
                    throw new TaraUserException(TaraUserExceptionCode.NoPermission, BSResource.BSResource224,
                        BSResource.BSResource225 + loginContext.SubjectId + BSResource.BSResource114 + reviewId +
                        BSResource.BSResource226 + newOwnerId);
                }
                // The new owner must hold a workgroup role that grants CREATEREVIEW in the
                // review's workgroup, otherwise the transfer is refused.
                string workgroupRole = this._bsMgr.GetWorkgroupRoleForSubject(loginContext, 
                    newOwnerId, review.WorkgroupId);
                if (!this._bsMgr.HasRequiredPermission(loginContext, "Workgroup", workgroupRole, "CREATEREVIEW"))
                {
                    throw new TaraUserException(TaraUserExceptionCode.NoCreatePermission, BSResource.BSResource227, 
                        BSResource.BSResource228 + loginContext.SubjectId + 
                            BSResource.BSResource114 + 
                            reviewId + BSResource.BSResource226 + newOwnerId );
                }

                IList<Document> documents = ListDocuments(trans, reviewId, true, true);

                // Read once for the review; when it is off, checked-out documents are left exactly
                // as they are, not even rewritten to the database.
                bool hasCancelCheckoutOnTransfer = this._bsMgr.IsPermittedByConfiguration(loginContext, 
                    ObjectType.REVIEW, reviewId, "CancelCheckOutOnTransfer");

                foreach (Document document in documents)
                {
                    bool cancelCheckOut = false;
                    bool errorOnTransferLocks = false;

                    // Only documents currently checked out in their external system need lock
                    // handling.
                    if (!this._bsMgr.IsDocumentCheckedOut(loginContext, document.ExtSource, document.ExtRef))
                    {
                        continue;
                    }
                    // With NoTransferIfCheckout set, a single checked-out document aborts the
                    // whole transfer, and nothing from earlier documents is committed.
                    bool notransferifcheckout = this._bsMgr.IsPermittedByConfiguration(loginContext, 
                        ObjectType.REVIEW, reviewId, "NoTransferIfCheckout");
                    if (notransferifcheckout)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.DocumentCheckedOut, 
                            BSResource.BSResource229, "");
                    }

                    if (hasCancelCheckoutOnTransfer)
                    {

                        // Connectors that check out under a super user hold no per-user lock, so
                        // there is nothing to release or move.
                        bool usesSuperuserCheckout = this._bsMgr.UsesSuperUserForCheckout(loginContext, 
                            document.ExtSource);
                        if (usesSuperuserCheckout)
                        {
                            log.Debug(string.Format("Document with id {0} did not require a check in as ExtSource {1} " +
                                                    "is using a super user to check out documents", document.ObjectId, document.ExtSource));
                            continue;
                        }

                        // Keeps the reference from before check-in, because document.ExtRef is
                        // overwritten below but the lock transfer fetches content by this original
                        // reference.
                        string extRef = document.ExtRef;
                        // Starts equal to ExtRef so that a skipped or failed cancel leaves them
                        // equal, which the test further down detects.
                        string checkInRef = document.ExtRef;

                        

                        // Cancel checkout.
                        //-----------------

                        // Dont unlock the original document if the owner is not changing 
                        // (we are changing the orginal onwers password as we non-destructively
                        // create the new document but in this case we want to leave the document locked) 
                        // 
                        // Do allow lock transfer if new and original do not share the same password
                        try
                        {
                            // Despite its name, newUser here holds the current owner's subject,
                            // whose external account owns the lock.
                            Subject newUser = this._bsMgr.UserManager.GetSubject(trans, currentOwner.SubjectId, true);
                            SubjectExtSource currentOwnerExtSource = newUser.GetFirstSubjectExtSource(document.ExtSource);

                            // A sysadmin on a connector that supports impersonation cancels the
                            // checkout as the current owner through a trusted session; otherwise
                            // the caller's own context is used.
                            LoginContext newLogincontext = loginContext;
                            if (this._bsMgr.IsSysAdmin(loginContext) && this._bsMgr.GetSystemConnectorDTO(document.ExtSource).SupportsImpersonation)
                            {
                                // Note: null password causes the creation of a trusted session
                                newLogincontext = this._bsMgr.TrustedLogin(document.ExtSource, currentOwnerExtSource.SubjectRef, null, null, null, null);
                            }

                            // Only perform the cancel check out of the document if ChangeOwnerNoUnlock is not turned ON
                            if (!this._bsMgr.GetSystemConnectorDTO(document.ExtSource).ChangeOwnerNoUnlock)
                            {
                                // A successful cancel returns a new reference that differs from
                                // document.ExtRef.
                                checkInRef = this._bsMgr.CheckinDocument(newLogincontext, 
                                                                   document.ExtSource, document.ExtRef, 
                                                                   SystemConnector.CANCEL_CHECKOUT, 
                                                                   null, null, reviewId, document.ObjectId);
                            }

                            // Same condition as the login above, so only the impersonated session
                            // is closed and the caller's own context stays open.
                            if (this._bsMgr.IsSysAdmin(loginContext) && this._bsMgr.GetSystemConnectorDTO(document.ExtSource).SupportsImpersonation)
                            {
                                this._bsMgr.Logout(newLogincontext);
                            }

                        }
                        catch (Exception e)
                        {
                            // A failure here is only logged; checkInRef then still equals ExtRef,
                            // so the document takes the leave-locked path below.
                            log.Warn("Unable to cancel locks on document " + document.ObjectId +
                                     " to user " + newOwnerId, e);
                        }

                        // An unchanged reference means no unlock happened, either because
                        // ChangeOwnerNoUnlock skipped it or because the cancel failed.
                        if (document.ExtRef == checkInRef)
                        {
                            if (!this._bsMgr.GetSystemConnectorDTO(document.ExtSource).ChangeOwnerNoUnlock)
                            {
                                log.Warn("Unable cancel checkout for document " + document.ObjectId +
                                    " for subject " + loginContext.SubjectId);
                            }
                            else
                            {
                                log.Info("No cancel checkout for document " + document.ObjectId +
                                    " for subject " + loginContext.SubjectId + " because ChangeOwnerNoUnlock is true");
                            }

                            // Cancel check out logic and non-destructive check out happens here.
                            // ------------------------------------------------------------------

                            // non destructive check in because we have failed to unlock the document
                            checkInRef = this._bsMgr.CheckinDocument(loginContext,
                                                                document.ExtSource, document.ExtRef,
                                                                SystemConnector.LEAVE_LOCKED,
                                                                null, null, reviewId, document.ObjectId);
                            // The reference from the leave-locked check-in replaces the old one,
                            // and the flag adds a note for this document to the returned message.
                            document.ExtRef = checkInRef;
                            cancelCheckOut = true;
                        }
                        else
                        {
                            // The cancel succeeded, so the document now points at the reference it
                            // returned.
                            document.ExtRef = checkInRef;
                        }


                        // check out to the new user
                        // -------------------------

                        if (this._bsMgr.IsSysAdmin(loginContext) && this._bsMgr.GetSystemConnectorDTO(document.ExtSource).SupportsImpersonation)
                        {
                            // Moves the lock to the new owner: a trusted session is opened as the
                            // new owner's account in this external source, and the content is
                            // fetched by the original reference; the ExtRef returned by that fetch
                            // becomes the document's.
                            log.Debug("Starting transfer of locks on document " + document.ObjectId +
                                     " to user " + newOwnerId);

                            // Stays null unless the trusted login succeeds, so Logout below is
                            // called only for a session that exists.
                            LoginContext newLogincontext = null;
                            try
                            {
                                Subject newUser = this._bsMgr.UserManager.GetSubject(trans, newOwnerId, true);
                                SubjectExtSource newSubjectExtSource = newUser.GetFirstSubjectExtSource(document.ExtSource);
                                // newOwner user may not be using this external system
                                if (newSubjectExtSource == null)
                                {
                                    // A new owner with no account in this source only gets a
                                    // warning; errorOnTransferLocks stays false, so no note is
                                    // added for the user.
                                    log.Warn("New owner for transfer " + newUser +
                                             " could not be authenticated via extSource " + document.ExtSource);
                                }
                                else
                                {

                                    newLogincontext = this._bsMgr.TrustedLogin(document.ExtSource, newSubjectExtSource.SubjectRef, null, null, null, null);

                                    // Uses extRef saved before check-in, not the updated
                                    // document.ExtRef.
                                    var dto = this._bsMgr.GetContent(newLogincontext, document.ExtSource, extRef);
                                    document.ExtRef = dto.ExtRef;
                                }

                            }
                            catch (Exception e)
                            {
                                // The failure is logged at debug level and flagged, which adds a
                                // per-document note to the returned message.
                                log.Debug("Failed to transfer locks on document " + document.ObjectId +
                                        " to user " + newOwnerId, e);

                                errorOnTransferLocks = true;
                            }

                            // Placed after the try block so the trusted session is closed even
                            // when fetching the content failed.
                            if (newLogincontext != null)
                                this._bsMgr.Logout(newLogincontext);

                            log.Debug("Completed transfer of locks on document " + document.ObjectId +
                                     " to user " + newOwnerId);

                        }

                        // Saves the new ExtRef within the shared transaction; it becomes permanent
                        // only at the commit.
                        document.UpdateInDb(trans);

                        // Report failures
                        //----------------
                        if (cancelCheckOut)
                        {
                            // The note's wording depends on whether the document stayed locked
                            // because of ChangeOwnerNoUnlock or because the cancel failed.
                            if (!this._bsMgr.GetSystemConnectorDTO(document.ExtSource).ChangeOwnerNoUnlock)
                            {
                                cancelCheckOutMessages += string.Format(BSResource.BSResource230, document.Title) + 
                                    " " + BSResource.BSResource231;
                            }
                            else
                            {
                                cancelCheckOutMessages += string.Format(BSResource.NoUnlockOnCheckedOutDoc, document.Title) + 
                                    " " + BSResource.BSResource231;
                            }
                        }
                        if (errorOnTransferLocks)
                        {
                            cancelCheckOutMessages += string.Format(BSResource.BSResource232, document.Title);
                        }

                    }

                }
                
                // Saves the old owner's new role and status at once; the new owner's DTO is only
                // filled in here and is saved later by SaveParticipant.
                ReviewDemoteAndPromoteOwner(loginContext, reviewId, newOwnerId, trans, currentOwner, ref newOwner);

                // Used again for each child review, to copy the old owner's capacity onto the new
                // owner.
                bool capacityEnabled = _bsMgr.IsCapacityEnabled(loginContext, reviewId);
				ListEditDTO editDto = new ListEditDTO() { ReviewId = reviewId };
				// Edit zones of the review; the participant edit roles are then adjusted for the
				// outgoing and incoming owner.
				var editArray = this._bsMgr.ListEdits(loginContext, editDto);
				foreach (EditDTO edit in editArray)
				{
					ListEditRoleDTO participantEditDto = new ListEditRoleDTO();
					participantEditDto.EditId = edit.ObjectId;
					IList participantEditRoles = _bsMgr.ListParticipantEditRole(loginContext, participantEditDto);
					foreach (EditRoleDTO editRole in participantEditRoles)
					{
						// Edit roles are read and saved in the same transaction that is committed
						// below.
						EditRoleDTO dto = ZoneMgr.GetEditRole(trans, editRole.ObjectId);
						// Roles for which GetEditRole finds nothing within the transaction are
						// skipped.
						if(dto != null)
						{
							var isRolechanged = false;
							// The new owner becomes Author in every edit zone of the review,
							// whatever their earlier zone role was.
							if(newOwnerId == dto.SubjectId)
							{
								dto.ReviewZoneRole = "Author";
								isRolechanged = true;
							}
							else if(currentOwner != null && currentOwner.SubjectId == dto.SubjectId)
							{
								// The old owner's zone role comes from the flags of the role set
								// just before by ReviewDemoteAndPromoteOwner, checked in order
								// AUTHOR, COMMENT, DOREVIEW, and otherwise Hidden; for example,
								// flags with COMMENT and DOREVIEW but not AUTHOR give Reviewer.
								PermissionSet ps = this._bsMgr.AuthorizationManager.GetPermissionSet("Review", currentOwner.Role);
								if(ps.Flags.Contains("AUTHOR"))
									dto.ReviewZoneRole = "Author";
								else if(ps.Flags.Contains("COMMENT"))
									dto.ReviewZoneRole = "Reviewer";
                                else if (ps.Flags.Contains("DOREVIEW"))
                                    dto.ReviewZoneRole = "Viewer";
								else
									dto.ReviewZoneRole = "Hidden";
								isRolechanged = true;
							}
							// Roles of other participants are left untouched and not saved.
							if(isRolechanged)
							{
								ZoneMgr.SaveEditRole(trans, dto);
							}
						}
					}
				}
                // Saves the new owner's participant with the role, status and capacity set above;
                // the returned id goes back onto the DTO.
                int newParticipantId = SaveParticipant(trans, loginContext, newOwner, true);

                newOwner.ObjectId = newParticipantId;

                // The owner id on the review changes only after the participant rows are in place,
                // all within the same transaction.
                review.OwnerId = newOwnerId;
                review.UpdateInDb(trans);

                // In a multiphase flow the ownership change is repeated in each child review.
                IReviewFlow reviewFlow = this._bsMgr.GetReviewFlow(review.ReviewFlow);
                if (reviewFlow.IsMultiphase)
                {
                    IList<Review> childReviews = ListChildReviews(trans, review.ObjectId);
                    if (childReviews != null)
                    {

                        // (this should only happen once, so as to abort work to advance child review
                        // subjects does not need the same sort of 'first child review being advanced
                        // message' that is used for the child reviews
                        bool firstChildReviewBeingAdvanced = true;
                        foreach (Review childReview in childReviews)
                        {
                            // Only change the status of the owner in the child review but keep the rest
                            var participant = ParticipantMgr.GetParticipant(trans, childReview.ObjectId, childReview.OwnerId);
                            // participant is the child review's current owner; when that owner has
                            // no participant row the status and role step is skipped, but the
                            // child's owner is still changed.
                            if (participant != null) // validate user is already into the review
                            {
                                // ParticipantDefaultRole is read for the parent review (reviewId),
                                // not the child, so every child's outgoing owner gets the same
                                // role.
                                ConfigDTO ownerDefaultRoleConfigDto =
                                    this._bsMgr.ConfigManager.GetConfiguration(trans,
                                        ObjectType.REVIEW,
                                        reviewId,
                                        "ParticipantDefaultRole");

                                // An outgoing owner with status O gets a new status. In the first
                                // child processed it is always P. In later children it is N when
                                // the child's status is N and that participant has no comments
                                // there, otherwise P. For example, a second child in status N with
                                // no comments from them gives N, and one comment gives P.
                                if (participant.Status == "O")
                                {
                                    ListCommentParamsDTO listComment = new ListCommentParamsDTO();
                                    listComment.ReviewId = childReview.ObjectId;
                                    listComment.SubjectIds = new int[] { participant.SubjectId };

                                    var comments = this._bsMgr.CommentManager.ListComments(trans, listComment);
                                    var status = participant.Status;

                                    if (firstChildReviewBeingAdvanced)
                                    {
                                        firstChildReviewBeingAdvanced = false;
                                        if (participant.Status == "O")
                                        {
                                            status = "P";
                                        }
                                    }
                                    else
                                    {
                                        if (((comments == null || comments.Count == 0) && childReview.Status == "N") && participant.Status != "P")
                                        {
                                            status = "N";
                                        }
                                        else
                                        {
                                            status = "P";
                                        }
                                    }
                                    participant.Status = status;
                                }
                                // The role is set even when the status was not O, and surrounding
                                // whitespace from the configuration value is trimmed.
                                participant.Role = ownerDefaultRoleConfigDto.StringParam1.Trim();
                                participant.UpdateInDb(trans);
                            }

                            // The child's owner changes even when the old owner had no participant
                            // row in it.
                            childReview.OwnerId = newOwnerId;
                            childReview.UpdateInDb(trans);

                            // add the ownership to the review participants
                            Participant newOwnerAsParticipant = ParticipantMgr.GetParticipant(trans, childReview.ObjectId, newOwnerId);
                            // Creates a new participant when the new owner is not yet part of this
                            // child review.
                            if (newOwnerAsParticipant == null)
                            {
                                newOwnerAsParticipant = (Participant)_businessObjectMgr.CreateBusinessObject(typeof(Participant));
                            }

                            if (newOwnerAsParticipant != null)
                            {
                                newOwnerAsParticipant.SubjectId = newOwnerId;
                                newOwnerAsParticipant.ReviewId = childReview.ObjectId;
                                newOwnerAsParticipant.UpdateDate = DateTime.Now;
                                // A new owner who already has status P keeps it; any other status
                                // is reset to N.
                                if (newOwnerAsParticipant.Status != "P")
                                {
                                    newOwnerAsParticipant.Status = "N";
                                }
                                // Unlike ParticipantDefaultRole above, OwnerDefaultRole is looked
                                // up for each child review's own id.
                                newOwnerAsParticipant.Role = this._bsMgr.ConfigManager.GetConfiguration(trans,
                                    ObjectType.REVIEW,
                                    childReview.ObjectId,
                                    "OwnerDefaultRole").StringParam1;
                                // Capacity is copied from the old owner in this child only when
                                // capacity is enabled for the parent review and the new owner has
                                // none.
                                if (capacityEnabled && string.IsNullOrWhiteSpace(newOwnerAsParticipant.Capacity) && participant != null)
                                {
                                    newOwnerAsParticipant.Capacity = participant.Capacity;
                                }
                                newOwnerAsParticipant.UpdateInDb(trans);
                            }
                            log.Debug("Replicate child review owner change in any external copies of the inbox, review: " + review.ObjectId);
                            // Each child review is published to external inbox copies, using the
                            // caller's external source.
                            this._bsMgr.NotifyExternalInboxUpdate(loginContext, trans, loginContext.SubjectExtSourceDTO.ExtSource, childReview.ObjectId);
                        }
                    }
                }
                var license = this._bsMgr.GetLicenseFileForSubject(loginContext, newOwnerId);
                // Only an Active license type leads to the license count check for the new owner.
                if (license.SelleTraLicenseType == "Active")
                {
                    this._bsMgr.LicenseFileManager.CheckHasLicenseCountExceeded(trans, license.ObjectId);
                }

                // Read only for the full name in the returned message.
                Subject ownerSubject = this._bsMgr.UserManager.GetSubject(trans, newOwner.SubjectId, false);

                // Read again after the update so the flow's ownership handler gets the review's
                // current status.
                Review ownerChangedReview = this._bsMgr.ReviewManager.GetReview(trans, reviewId);
                reviewFlow.OnTransferOwnership(ownerChangedReview.Status, reviewId);

                log.Debug("Replicate review owner change in any external copies of the inbox, review: " + review.ObjectId);
                this._bsMgr.NotifyExternalInboxUpdate(loginContext, trans, loginContext.SubjectExtSourceDTO.ExtSource, reviewId);

                // Commits every change made above in one step: document references, participant
                // rows, edit roles, the review and its child reviews.
                this._bsMgr.RdbManager.CommitTransaction(trans);


                // Returns a confirmation with the review title and the new owner's name, followed
                // by any lock notes; only the lock notes are HTML-encoded.
                return BSResource.BSResource234 + review.Title +
                    BSResource.BSResource235 +
                    ownerSubject.FullName + " " + HttpUtility.HtmlEncode(cancelCheckOutMessages);
            }
            finally
            {
                this._bsMgr.RdbManager.CloseTransaction(trans);
            }
        }
        /// <summary>
        /// Sets the outgoing and incoming owner's roles for an owner change. The outgoing owner
        /// becomes Author, or Author-Contributor when allocated to an edit zone; status O becomes
        /// P, and the row is saved at once. The incoming owner's DTO is only filled in and must be
        /// saved by the caller. A DTO with ObjectId 0 is set up as a new participant with status N.
        /// Its role is the review's OwnerDefaultRole, or Owner-Contributor when in an edit zone,
        /// and its zone role is Author. When capacity is enabled and the new owner has none, the
        /// old owner's capacity is copied.
        /// </summary>
        public void ReviewDemoteAndPromoteOwner(LoginContext loginContext, int reviewId, int newOwnerId, RdbTransaction trans, Participant currentOwner, ref ParticipantDTO newOwner)
        {           
            if (currentOwner != null)
            {
                if (!this.ZoneMgr.IsAllocatedToEditZone(trans, reviewId, currentOwner.SubjectId))
                {
                    currentOwner.Role = "Author";
                }
                else
                {
                    currentOwner.Role = "Author-Contributor";
                }
                if (currentOwner.Status == "O")
                {
                    currentOwner.Status = "P";
                }
                currentOwner.UpdateInDb(trans);
            }

            if (newOwner.ObjectId == 0)
            {
                newOwner.SubjectId = newOwnerId;
                newOwner.ReviewId = reviewId;
                newOwner.UpdateDate = DateTime.Now;
                newOwner.Status = "N";
            }
            if (!this.ZoneMgr.IsAllocatedToEditZone(trans, reviewId, newOwner.SubjectId))
            {
                newOwner.Role = this._bsMgr.ConfigManager.GetConfiguration(trans,
                                           ObjectType.REVIEW,
                                           reviewId,
                                           "OwnerDefaultRole").StringParam1;
            }
            else
            {
                newOwner.Role = "Owner-Contributor";
            }
            newOwner.ReviewZoneRole = "Author";
            bool capacityEnabled = _bsMgr.IsCapacityEnabled(loginContext, reviewId);
            if (capacityEnabled && string.IsNullOrWhiteSpace(newOwner.Capacity) && currentOwner != null)
            {
                newOwner.Capacity = currentOwner.Capacity;
            }
        }
        /// <summary>
        /// Scans the document for the search text, and returns any context information (relevent XML or HTML of the document).
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="paramDto"></param>
        /// <param name="reviewId"></param>
        /// <param name="documentId"></param>
        /// <param name="originalKeyword"></param>
        /// <param name="chkIncludeCommentOpenChanges"></param>
        /// <param name="chkCaseSensitive"></param>
        /// <param name="chkAccentSensitive"></param>
        /// <param name="chkRegularExpression"></param>
        /// <returns></returns>
		public async Task<List<ContextSearchDTO>> ContextSearchAsync(LoginContext loginContext, DocMarkUpParamsDTO paramDto, int reviewId, int documentId, string originalKeyword, bool chkIncludeCommentOpenChanges, bool chkCaseSensitive, bool chkAccentSensitive, bool chkRegularExpression, bool breakMatches)
		{
			// Picks a searcher by the document's format. Word-based formats are checked before
			// modern PDF; any other format raises InvalidOperationException before a search
			// starts.
			DocumentDTO documentDto = _bsMgr.GetDocument(loginContext, documentId, reviewId);
			ContextSearcher searcher;
			if (_bsMgr.IsMSWordBaseFileFormat(documentDto.FormatName))
			{
				searcher = new MsWordContextSearcher(this._bsMgr.ReviewManager, this._bsMgr.CommentManager, this._bsMgr.SettingsManager, this._bsMgr.RenderManager, this._bsMgr.ZoneManager, this._bsMgr.FileStore);
			}
			else if (_bsMgr.IsModernPdfDocument(loginContext, documentDto))
			{
				searcher = new ModernPdfContextSearcher(this._bsMgr.ReviewManager, this._bsMgr.CommentManager, this._bsMgr.SettingsManager);
			}
			else
			{
				throw new InvalidOperationException("Document does not support context search (" + documentDto.FormatName + ")");
			}

			IEnumerable<ContextSearchDTO> result = await searcher.ContextSearchAsync(loginContext, paramDto, reviewId, documentDto, originalKeyword, chkIncludeCommentOpenChanges, chkCaseSensitive, chkAccentSensitive, chkRegularExpression, breakMatches);
			// The searcher's lazy result is copied into a list so the caller gets a fixed set.
			return result.ToList();
		}

        private IList<Review> GetReviewByReviewType(RdbTransaction trans, int reviewTypeId)
        {
            // Filters on the review type id as text; for id 7 the filter reads "ReviewTypeId = 7
            // ".
            return _bsMgr.BusinessObjectManager.GetObjectList<Review>(trans,
                "Review",
                null, null,
                "ReviewTypeId" + " = " + reviewTypeId + " ", null);
        }

        /// <summary>
        /// Returns true when at least one review uses the given type. Only a sysadmin or an admin
        /// of the type's workgroup may ask; when the type is not found (null), the workgroup check
        /// is passed over and no exception is thrown.
        /// </summary>
        public bool GetReviewByReviewType(LoginContext loginContext, int reviewTypeId)
        {
            ReviewTypeDTO reviewType = _bsMgr.GetReviewType(loginContext, reviewTypeId);

            if (!_bsMgr.AuthorizationManager.IsSysAdmin(loginContext)
                && null != reviewType && !_bsMgr.IsWorkgroupAdmin(loginContext, reviewType.WorkgroupId))
            {
                throw new TaraUserException(TaraUserExceptionCode.NoAdminPermission, BSResource.BSResource284,
                    BSResource.BSResource52 + loginContext.SubjectId + 
                    BSResource.BSResource285 + 
                    "Review Type ID = " + reviewTypeId);
            }

            // Runs without a transaction of its own.
            IList<Review> reviewByReviewType = GetReviewByReviewType((RdbTransaction)null, reviewTypeId);

            if ((reviewByReviewType).Count > 0)
                return true;

            return false;
        }

  
        /// <summary>
        /// Change the document type of a word processing document for extended report modules
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="reviewId"></param>
        /// <param name="documentId"></param>
        /// <param name="documentType"></param>
        /// <returns></returns>
        public bool ChangeDocumentType(LoginContext loginContext, int reviewId,
            int documentId, string documentType)
        {
            // A caller without permission gets an exception. A document with any activity makes
            // the method return false without changing anything.
            ValidateChangeDocumenTypePermission(loginContext, documentId);
            if (!ValidateAnyActivityByDocumentId(loginContext, reviewId, documentId))
                return false;
           
            return UpdateDocumentType(loginContext, reviewId, documentId, documentType);
        }


        /// <summary>
        /// Documents whose ReviewId is -1 or 0 are not tied to a review and need no check;
        /// otherwise the caller must have the CREATEREVIEW participant right on that review.
        /// </summary>
        private void ValidateChangeDocumenTypePermission(LoginContext loginContext, int documentId)
        {
            Document document = GetDocument((RdbTransaction)null, documentId);
            if (document.ReviewId != -1 && document.ReviewId != 0 && 
                    !HasParticipantRight(loginContext, document.ReviewId, loginContext.SubjectId, 0, "CREATEREVIEW"))
            {
                throw new TaraUserException(TaraUserExceptionCode.NoPermission,
                    BSResource.NoPermissionToChangeDocumentType,
                    BSResource.ValidateChangeDocumenTypePermission + loginContext.SubjectId +
                    BSResource.CannotChangeDocumentType + documentId);
            }
        }


        /// <summary>
        /// Locks the review's documents inside the transaction before changing them, commits on
        /// success and always closes the transaction.
        /// </summary>
        private bool UpdateDocumentType(LoginContext loginContext, int reviewId,
			int documentId, string documentType)
		{
			bool result;
			RdbTransaction trans = null;
			try
			{
				trans = _rdbMgr.GetTransaction(loginContext);
				LockDocuments(trans, reviewId);
				result = UpdateDocumentTypeForReviewDocuments(trans, documentId, documentType);
				_rdbMgr.CommitTransaction(trans);
			}
			finally
			{
				_rdbMgr.CloseTransaction(trans);
			}
			return result;
		}


		/// <summary>
		/// Sets the document's type and the ReferenceOnly flag on every review link of the
		/// document, then saves the document last. Each link is saved, read again from the
		/// database, changed and saved again. Always returns true; a failure surfaces as an
		/// exception.
		/// </summary>
		private bool UpdateDocumentTypeForReviewDocuments(RdbTransaction trans,
            int documentId, string documentType)
		{
		   log.Debug("UpdateDocumentTypeForReviewDocuments");

			Document document = GetDocument(trans, documentId);
			IList<ReviewDocument> reviewDocumentList = _bsMgr.ReviewManager.ListReviewDocumentsForDocument(trans, documentId);
			SetDocumentTypeForDocument(documentType, document);

			foreach (ReviewDocument reviewDoc in reviewDocumentList)
			{
				reviewDoc.UpdateInDb(trans);
				ReviewDocument reviewDocument = _bsMgr.ReviewManager.GetReviewDocument(trans, reviewDoc.ReviewId, reviewDoc.DocumentId);
				SetDocumentTypeForReviewDocument(documentType, reviewDocument);
				reviewDocument.UpdateInDb(trans);
			}
           
			document.UpdateInDb(trans);
			return true;
		}


        /// <summary>
        /// Maps the requested type onto the document: RF is stored as RD and the reference state is
        /// kept on the review link instead. An unknown code leaves DocumentType unchanged.
        /// </summary>
        private static void SetDocumentTypeForDocument(string documentType, Document document)
		{
			switch (documentType)
			{
				case "RD":
					document.DocumentType = "RD";
					break;
				case "RF":
					document.DocumentType = "RD";
					break;
				case "FB":
					document.DocumentType = "FB";
					break;
			}
		}


        /// <summary>
        /// Only RF marks the link as reference-only; for example, RF gives DocumentType RD with
        /// ReferenceOnly true, and FB gives FB with ReferenceOnly false. An unknown code leaves the
        /// flag unchanged.
        /// </summary>
        private static void SetDocumentTypeForReviewDocument(string documentType, ReviewDocument reviewDocument)
		{
			switch (documentType)
			{
				case "RD":
                    reviewDocument.ReferenceOnly = false;
					break;
				case "RF":
					reviewDocument.ReferenceOnly = true;
					break;
				case "FB":
					reviewDocument.ReferenceOnly = false;
					break;
			}
		}


        /// <summary>
        /// Returns false as soon as the review has status T or the document has any comment,
        /// bookmark or edit; only a document with none of these may change type.
        /// </summary>
        private bool ValidateAnyActivityByDocumentId(LoginContext loginContext, int reviewId, int documentId)
		{
			var reviewDto = GetReview(loginContext, reviewId);
			if (reviewDto.Status == "T")
			{
				return false;
			}

			int[] commentIds = _bsMgr.ListCommentIds(loginContext, documentId, reviewId);
			if (commentIds.Length != 0)
				return false;

			ListBookmarkParamsDTO listBookmarkParamsDto = new ListBookmarkParamsDTO();
			listBookmarkParamsDto.DocumentId = documentId;
			listBookmarkParamsDto.AllBookmark = true;
			var bookmarksDto = _bsMgr.ListBookmarks(loginContext, listBookmarkParamsDto);
			if (bookmarksDto.Any())
				return false;

			ListEditDTO listEditDto = new ListEditDTO() { ReviewId = reviewId, DocumentId = documentId };
			var edits = _bsMgr.ListEdits(loginContext, listEditDto);
			if (edits.Any())
				return false;
			return true;
		}

        public bool AllowedToEnterClassicInterface(LoginContext loginContext, 
            int reviewId, int? documentId, bool switchToClassicUI)
        {
            // With no document id given, the review's first document decides.
            var firstDocumentId = this.VerifyDocumentId(loginContext, reviewId, documentId);

            // To check document server version
            var isModernUISupportedDocumentServerVersion = _bsMgr.IsModernUISupportedDocumentServerVersion(loginContext, firstDocumentId);
            // A document server older than 5.0.0 can only use the classic interface.
            if (!isModernUISupportedDocumentServerVersion)
            {
                // we do not yet support version older than 5.0
                return true;
            }

            // Feedback documents always go to the classic interface.
            if (_bsMgr.IsFeedbackDocument(loginContext, firstDocumentId))
            {
                return true;
            }

            // To check if the document format supported in the classic UI
            var isClassicUISupportedFileFormats = _bsMgr.IsClassicUISupportedFileFormats(loginContext, reviewId, firstDocumentId);
            // Checks run in a fixed order, and the first decisive one wins: old server and
            // feedback documents allow classic, a format classic cannot show refuses it, and a
            // format the new interface cannot show allows it.
            if (!isClassicUISupportedFileFormats)
            {
                return false;
            }

            // To check if the document format supported in the modern UI
            var isModernUISupportedFileFormats = _bsMgr.IsModernUISupportedFileFormats(loginContext, reviewId, firstDocumentId);
            if (!isModernUISupportedFileFormats)
            {
                return true;
            }

            // both new and classic UI supported, lets check the configuration
            if (switchToClassicUI && this._bsMgr.AllowClassicInterface)
            {
                return true;
            }

            return false;
        }

        public bool AllowedToEnterNewInterface(LoginContext loginContext, int reviewId, 
            int? documentId, bool? switchToNewUI)
        {
            // Mirrors AllowedToEnterClassicInterface with the outcomes reversed; a null
            // switchToNewUI counts as a request for the new interface.
            var firstDocumentId = this.VerifyDocumentId(loginContext, reviewId, documentId);

            if (switchToNewUI == null)
            {
                switchToNewUI = true;
            }

            var isModernUISupportedDocumentServerVersion = _bsMgr.IsModernUISupportedDocumentServerVersion(loginContext, firstDocumentId);
            if (!isModernUISupportedDocumentServerVersion)
            {
                // we do not yet support version older than 5.0
                return false;
            }

            if (_bsMgr.IsFeedbackDocument(loginContext, firstDocumentId))
            {
                return false;
            }

            // To check if the document format supported in the modern UI
            var isModernUISupportedFileFormats = _bsMgr.IsModernUISupportedFileFormats(loginContext, reviewId, firstDocumentId);
            // A format the new interface cannot show refuses it; one only the new interface can
            // show allows it regardless of settings.
            if (!isModernUISupportedFileFormats)
            {
                return false;
            }

            // To check if the document format supported in the classic UI
            var isClassicUISupportedFileFormats = _bsMgr.IsClassicUISupportedFileFormats(loginContext, reviewId, firstDocumentId);
            if (!isClassicUISupportedFileFormats)
            {
                return true;
            }

            // With both interfaces possible, the new interface wins when requested or when the
            // system does not permit classic; for example, switchToNewUI false with classic
            // permitted gives false.
            if (switchToNewUI.Value || !this._bsMgr.AllowClassicInterface)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This check is to help loading of the error windows ASPX
        /// pages, so that the error page could be tailored to the context of the review.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="reviewId"></param>
        /// <returns></returns>
        public bool IsReviewWithObsoleteDocumentServerVersion(LoginContext loginContext, int reviewId)
        {
            // True when any document in the review runs on a server older than 5.0.0, so the error
            // page can be fitted to that case.
            return this.ListDocuments(loginContext, reviewId, true, true)
               .Any(
                   doc => !this.IsModernUISupportedDocumentServerVersion(doc)
               );
        }
        public bool IsModernUISupportedDocumentServerVersion(LoginContext loginContext, 
            int documentId)
        {
            // To check document server version is at least 5.0.0.
            var documentDto = this.GetDocument(loginContext, documentId);
            return this.IsModernUISupportedDocumentServerVersion(documentDto);
        }

        public bool IsModernUISupportedDocumentServerVersion(DocumentDTO documentDto)
        {
            if (documentDto != null)
            {
                // Versions compare as version strings, so 5.0.0 or higher passes; a null DTO
                // counts as unsupported.
                return Utils.CompareVersionStrings(documentDto.ServerVersion, "5.0.0") >= 0;
            }
            return false;
        }

        /// <summary>
        /// To allowed override the classic interface for ClassicAW.
        /// </summary>
        /// <param name="configDto"></param>
        /// <returns></returns>
        private bool AllowOverrideClassicInterface(ConfigDTO configDto)
        {
            // Allows the override only when the configuration's first int parameter is not true
            // and the configuration permits overriding.
            return !(configDto.IsIntParam1True) && (configDto.AllowOverride);
        }

        private int VerifyDocumentId(LoginContext loginContext, int reviewId, int? documentId)
        {
            // A null document id becomes 0 and a given id is returned unchanged.
            int firstDocumentId = documentId ?? 0;

            if (null == documentId || documentId == 0)
            {
                // The ReviewFailedDocument setting is passed to ListDocuments when looking for the
                // first document.
                var reviewFailedDocConfig = this._bsMgr.IsPermittedByConfiguration(
                        loginContext,
                        ObjectType.REVIEW,
                        reviewId,
                        "ReviewFailedDocument");

                // we take the first document in the review
                var rvDocumentInReview = ListDocuments(
                        loginContext, reviewId, true, reviewFailedDocConfig).FirstOrDefault();
                // A review with no documents yields 0, which callers pass on as the document id.
                if (null != rvDocumentInReview)
                {
                    firstDocumentId = rvDocumentInReview.ObjectId;
                }
            }
            return firstDocumentId;
        }


        #endregion methods
    }
}
