/*
 * Works out which review roles a user may hold in one workgroup's reviews, and whether a subject
 * may join a review under a given participant role. The constructor records the workgroup and
 * takes the Vault context from the login's external session. It then calls GenerateValidRoles
 * once, which caches each member's workgroup role and pairs every configured workgroup role with
 * each review role whose flags fit inside it. ListReviewZoneValidRoles reads those caches, so it
 * depends on the constructor having run. HasPermissionOnCurrentWorkgroup instead queries the
 * business-services interface on every call for edits and for the subject's workgroups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BusinessServices.Permissions;
using Selnomex.Tara.Shared;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.VeevaVaultSystemConnector
{
    class VaultValidReviewRoles
    {
        /// <summary>
        /// Maps a workgroup role title to the review roles that fit it, split by whether the review
        /// role carries the CREATEREVIEW flag.
        /// </summary>
        protected Dictionary<string, Dictionary<bool, List<PermissionSet>>> _validRoles;
	    /// <summary>
	    /// Maps a review role title to a one-element list holding that review role; it is filled
	    /// only with review roles that fit at least one workgroup role.
	    /// </summary>
	    protected Dictionary<string, List<PermissionSet>> _validReviewRoles;
	    /// <summary>
	    /// Maps a subject id to that member's workgroup role; it is the fallback role when the
	    /// subject has no participant record in the review.
	    /// </summary>
	    protected Dictionary<int, string> _workgroupRoles;
	    private int _workgroupId;
	    protected BSInterface.BSInterface _bsMgr;
	    protected BSInterface.LoginContext _loginContext;    
        VaultContext _vaultCtx;
        PermissionSetCache _permissionSetCache;

        public VaultValidReviewRoles(BSInterface.BSInterface bsManager, LoginContext loginContext, int  workgroupId)
        {
            _workgroupId = workgroupId;
            _bsMgr = bsManager;
            _loginContext = loginContext;
            // The cast throws if the login's external session is not a VaultContext, so
            // construction fails for any other session type.
            _vaultCtx = (VaultContext)loginContext.ExternalSession;            
            _permissionSetCache = new PermissionSetCache(_bsMgr);
            // Built eagerly so the dictionaries exist before any public method reads them.
            GenerateValidRoles();
        }

        /// <summary>
        /// this function will generate a map of possible roles that can be assigned to users on specific review zones 
        /// </summary>
        private void GenerateValidRoles()
        {
            // Returns early once built, so repeated calls keep the first snapshot of members and
            // roles.
            if (_validRoles != null)
            {
                return;
            }
           
            bool isAddedReviewRoles = false;
            // Review-role entries are filled only on the first build, while _validReviewRoles is
            // still null.
            if (_validReviewRoles == null)
            {
                isAddedReviewRoles = true;
            }

            _workgroupRoles = new Dictionary<int, string>();
            //get all the members of the workgroup 
            WorkgroupMemberDTO[] wgms = _bsMgr.ListWorkgroupMembers(_loginContext, _workgroupId, false);

            foreach (WorkgroupMemberDTO wgm in wgms)
            {
                // Indexer assignment means a subject listed twice keeps the last role returned.
                _workgroupRoles[wgm.SubjectId] = wgm.WorkgroupRole;
            }
                     
            _validRoles = new Dictionary<string, Dictionary<bool, List<PermissionSet>>>();
            _validReviewRoles = new Dictionary<string, List<PermissionSet>>();

            //Read the configured workgroup roles and review roles
            List<PermissionSet> validWorkgroupRoles = _permissionSetCache.ListWorkgroupRoles(_loginContext);
            List<PermissionSet> validReviewRoles = _permissionSetCache.ListReviewRoles(_loginContext);

            foreach (PermissionSet validWorkgroupRole in validWorkgroupRoles)
            {
                foreach (PermissionSet validReviewRole in validReviewRoles)
                {
                    // A review role fits only when all of its flags appear in the workgroup role's
                    // flags; e.g. review {COMMENT, CREATEREVIEW} fits workgroup {COMMENT, EDIT,
                    // CREATEREVIEW} and is filed under that workgroup title with key true.
                    if (!validReviewRole.Flags.IsSubsetOf(validWorkgroupRole.Flags))
                    {
                        //not a valid combo 
                        continue;
                    }

                    bool createReview = validReviewRole.Flags.Contains("CREATEREVIEW");
                    if (!_validRoles.ContainsKey(validWorkgroupRole.Title))
                    {
                        _validRoles[validWorkgroupRole.Title] = new Dictionary<bool, List<PermissionSet>>();
                    }

                    if (!_validRoles[validWorkgroupRole.Title].ContainsKey(createReview))
                    {
                        _validRoles[validWorkgroupRole.Title][createReview] = new List<PermissionSet>();
                    }

                    _validRoles[validWorkgroupRole.Title][createReview].Add(validReviewRole);
                    // The first workgroup role that accepts a review role creates its entry, and
                    // later matches leave it unchanged, so each list holds one PermissionSet.
                    if (isAddedReviewRoles && (!_validReviewRoles.ContainsKey(validReviewRole.Title)))
                    {
                        _validReviewRoles[validReviewRole.Title] = new List<PermissionSet>();                        
                         _validReviewRoles[validReviewRole.Title].Add(validReviewRole);
                    }
                }
            }

            
        }

        //this function will list the roles which a user can be assigned on the review zone 
        public List<PermissionSet> ListReviewZoneValidRoles(int subjectId, int reviewOwnerId, WorkgroupDTO wg, int reviewId)
        {
            // A subject outside the workgroup, or whose role string has no entry in
            // _validReviewRoles, falls through to an empty list.
            List<PermissionSet>  validRolesForUser = new List<PermissionSet>();
            List<PermissionSet> usersRolesInReviewZone = new List<PermissionSet>();

            List<PermissionSet> allReviewRoles = _permissionSetCache.ListReviewRoles(_loginContext);
            List<PermissionSet> reviewZoneRoles = _permissionSetCache.ListReviewZoneRoles(_loginContext);

            // Check to see if this user is a member of the workgroup
            if (_workgroupRoles.ContainsKey(subjectId))
            {                               
                  ParticipantDTO participant = _bsMgr.GetParticipant(_loginContext, reviewId, subjectId, false);
                  bool isOwner = (subjectId == reviewOwnerId);
                  // A participant record for this review overrides the member's workgroup role,
                  // and the resulting string is then looked up by review role title.
                  string workgroupRole = participant!= null ? participant.Role : _workgroupRoles[subjectId];

                //get roles allowed for the current user
                if (workgroupRole != null && _validReviewRoles.ContainsKey(workgroupRole))
                {                   

                    if (workgroupRole != null && _validReviewRoles.ContainsKey(workgroupRole))
                    {
                        usersRolesInReviewZone = _validReviewRoles[workgroupRole];
                    }

                    //check the review zone roles and see if they are valid roles 
                    foreach (PermissionSet roleInReviewZone in reviewZoneRoles)
                    {
                        foreach (PermissionSet validRole in usersRolesInReviewZone)
                        {
                            // Keeps each review zone role whose flags fit inside the user's review
                            // role; e.g. zone role {VIEW} fits review role {VIEW, COMMENT}.
                            if (!roleInReviewZone.Flags.IsSubsetOf(validRole.Flags))
                            {
                                //not a valid combo 
                                continue;
                            }
                          
                            validRolesForUser.Add(roleInReviewZone);
                        }
                    }
                }
            }
           
        
            //remove the duplicate roles in the validRolesForUser list and order them 
            List<PermissionSet> filteredRoles = new List<PermissionSet>();            
            // Duplicates arise when a zone role fits more than one user role; List.Contains
            // removes them using PermissionSet's equality.
            foreach (PermissionSet validRolesForWGrole in validRolesForUser)
            {
                if (!filteredRoles.Contains(validRolesForWGrole))
                {
                    filteredRoles.Add(validRolesForWGrole);
                }
            }

            // Orders by ascending flag count, so a role with 1 flag comes before one with 4;
            // List.Sort is unstable, so roles with equal counts keep no fixed order.
            filteredRoles.Sort((x, y) => (x.Flags.Count().CompareTo(y.Flags.Count())));
            return filteredRoles;
        }            

        //if the user is part of the workgroup then they can be added to the review 
        public bool HasPermissionOnCurrentWorkgroup(int subjectId, string participantRole, int reviewId)
        {
            // Only a positive review id triggers the edit lookup; for 0 or less the subject never
            // counts as having an open review.
            bool hasOpenReview = false;

            //first determine if there are any edits for the the doc already
            if (reviewId > 0)
            {
                ListEditDTO cri = new ListEditDTO();
                cri.ReviewId = reviewId;
                cri.IsEditInWordEnabled = true;
                //get all the edits that we did and make sure we show all of the saved reviews for this user
                EditDTO[] edits = _bsMgr.ListEdits(_loginContext, cri);

                foreach (EditDTO edit in edits)
                {
                    // Any edit in this review by the subject counts, and that later refuses the
                    // Author, Reviewer and Viewer roles.
                    if (edit.SubjectId == subjectId)
                    {
                        hasOpenReview = true;
                        break;
                    }
                }
            }

            //now check the workgroups for the user
            bool hasAccess = true;
            WorkgroupDTO[] participantWorkgroups = null;
            // Each role requires the subject's workgroups under the matching permission to include
            // this workgroup. Role strings are compared case-sensitively, and any unlisted role is
            // refused.
            switch (participantRole)
            {
                case "Contributor":
                    participantWorkgroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, subjectId, "CONTRIBUTE", true);
                    hasAccess = ContainsWorkgroup(participantWorkgroups, _workgroupId);
                    break;

                case "Author":
                    if (hasOpenReview)
                    {
                        hasAccess = false;
                    }
                    else
                    {
                        participantWorkgroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, subjectId, "AUTHOR", true);
                        hasAccess = ContainsWorkgroup(participantWorkgroups, _workgroupId);
                    }
                    break;

                case "Author-Contributor":                                        
                case "Super-Contributor":                    
                    // Combined roles must pass both the AUTHOR and the CONTRIBUTE lookups; the
                    // second query runs only if the first one succeeds.
                    participantWorkgroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, subjectId, "AUTHOR", true);
                    hasAccess = ContainsWorkgroup(participantWorkgroups, _workgroupId);
                    if (hasAccess)
                    {
                         participantWorkgroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, subjectId, "CONTRIBUTE", true);
                        hasAccess = ContainsWorkgroup(participantWorkgroups, _workgroupId);
                    }
                    break;

                case "Reviewer":
                case "Viewer":
                    if (hasOpenReview)
                    {
                        hasAccess = false;
                    }
                    else
                    {
                        participantWorkgroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, subjectId, "DOREVIEW", true);
                        hasAccess = ContainsWorkgroup(participantWorkgroups, _workgroupId);
                    }
                    break;

                default:
                    hasAccess = false;
                    break;

            }

            return hasAccess;
        }

        /// <summary>
        /// Searches the array linearly by ObjectId; a null array gives false.
        /// </summary>
        private bool ContainsWorkgroup(WorkgroupDTO[] participantWorkgroups, int workgroupIdToFind)
        {
            bool hasAccess = false;
            if (participantWorkgroups != null)
            {
                foreach (WorkgroupDTO wg in participantWorkgroups)
                {
                    if (wg.ObjectId.Equals(workgroupIdToFind))
                    {
                        hasAccess = true;
                        break;
                    }
                }
            }

            return hasAccess;
        }

    }
}
