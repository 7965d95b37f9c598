using Selnomex.Tara.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.UI.WebControls;
using log4net;

namespace Selnomex.Tara.TaraWeb.Code
{
    public class ValidReviewRoles
    {
        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected Dictionary<string, Dictionary<bool, List<PermissionSet>>> _validRoles;
        protected Dictionary<string, List<PermissionSet>> _validReviewRoles;
        protected Dictionary<int, string> _workgroupRoles;
        private BSInterface.BSInterface _bsManager;
        private AppManager _appManager;
        private BSInterface.LoginContext _loginContext;
        private int _workgroupId;
        public BusinessServices.Cache.DataCache.ISubjectWorkgroupMemberFetcher SubjectWorkgroupMemberFetcher { get; }
      

        public ValidReviewRoles( AppManager appManager, BSInterface.LoginContext loginContext, Dictionary<string, List<PermissionSet>> validReviewRoles, Dictionary<int, string> workgroupRoles, int workgroupId)
            : this(appManager, loginContext, workgroupId)
        {
            _validReviewRoles = validReviewRoles;
            _workgroupRoles = workgroupRoles;
        }

        public ValidReviewRoles( AppManager appManager, BSInterface.LoginContext loginContext, int workgroupId) 
        {
            _bsManager = appManager.BSInterface;
            _appManager = appManager;
            _loginContext = loginContext;
            _workgroupId = workgroupId;
        }

       
        public ValidReviewRoles(TaraPage owner, int workgroupId):
            this(owner.AppManager, owner.LoginContext, workgroupId)
        {
            SubjectWorkgroupMemberFetcher = new BusinessServices.Cache.DataCache.SubjectWorkgroupMemberFetcherWithCache(_appManager.PermissionSets, owner.AppManager.BSInterface, workgroupId);
            GenerateValidRoles();
        }

        private void GenerateValidRoles()
        {
            if (_validRoles != null)
                return;

            bool generateReviewRoles = false;
            if (_validReviewRoles == null)
                generateReviewRoles = true;

            // Lookup members of this workgroup
            _workgroupRoles = new Dictionary<int, string>();

            foreach (BSInterface.DTOs.WorkgroupMemberDTO wm in ((BSInterface.Workgroups.Methods)_bsManager).ListWorkgroupMembers(_loginContext, _workgroupId, false))
            {
                _workgroupRoles[wm.SubjectId] = wm.WorkgroupRole;
            }
            

            _validRoles = new Dictionary<string, Dictionary<bool, List<PermissionSet>>>();
            _validReviewRoles = new Dictionary<string, List<PermissionSet>>();

            // permitted permissions for workgroup role X are those permitted for both
            // workgroup role X and review role Y
            List<PermissionSet> workgroupRoles = _appManager.PermissionSets.ListWorkgroupRoles(_loginContext);
            List<PermissionSet> reviewRoles = _appManager.PermissionSets.ListReviewRoles(_loginContext);

            foreach (PermissionSet workgroupRole in workgroupRoles)
            {
                foreach (PermissionSet reviewRole in reviewRoles)
                {
                    if (!reviewRole.Flags.IsSubsetOf(workgroupRole.Flags)) continue;

                    bool isCreateReview = reviewRole.Flags.Contains("CREATEREVIEW");
                    if (!_validRoles.ContainsKey(workgroupRole.Title))
                    {
                        _validRoles[workgroupRole.Title] = new Dictionary<bool, List<PermissionSet>>();
                    }
                    if (!_validRoles[workgroupRole.Title].ContainsKey(isCreateReview))
                    {
                        _validRoles[workgroupRole.Title][isCreateReview] = new List<PermissionSet>();
                    }
                    _validRoles[workgroupRole.Title][isCreateReview].Add(reviewRole);
                    if (generateReviewRoles)
                    {
                        if (!_validReviewRoles.ContainsKey(reviewRole.Title))
                        {
                            _validReviewRoles[reviewRole.Title] = new List<PermissionSet>();
                            _validReviewRoles[reviewRole.Title].Add(reviewRole);
                        }
                    }
                }
                
            }
        }

        public List<PermissionSet> ListValidRoles(int subjectId, int reviewOwnerId, bool contributorOnly, BSInterface.DTOs.WorkgroupDTO wg, bool includeOtherWorkgroup)
        {
            List<PermissionSet> validRoles = null;
            if (_workgroupRoles.ContainsKey(subjectId))
            {
                string workgroupRole = _workgroupRoles[subjectId];
                bool isOwner = subjectId == reviewOwnerId;
                if (workgroupRole != null && _validRoles.ContainsKey(workgroupRole))
                {
                    Dictionary<bool, List<PermissionSet>> roles = _validRoles[workgroupRole];
                    if (roles.ContainsKey(isOwner))
                    {
                        validRoles = roles[isOwner];
                        if (contributorOnly)
                        {
                            validRoles = validRoles.FindAll(ps => ps.ContainsFlag("CONTRIBUTE"));
                        }
                    }
                }
                else if ((workgroupRole == null || workgroupRole.Trim() == string.Empty) && wg.IsTaskgroup)
                {
                    validRoles = GetTaskGroupRoles(_loginContext, subjectId, reviewOwnerId);
                    if (contributorOnly)
                    {
                        validRoles = validRoles.FindAll(ps => ps.ContainsFlag("CONTRIBUTE"));
                    }
                    if (isOwner)
                    {
                        var actualValidRoles = validRoles.Where(pset => _validRoles.ContainsKey(pset.Title)).Select(pset => new { key = pset.Title, value = _validRoles[pset.Title] });
                        if (actualValidRoles.Any())
                        {
                            validRoles = actualValidRoles.Where(a => a.value.ContainsKey(isOwner)).Select(a => a.value.FirstOrDefault(m => m.Key == isOwner)).LastOrDefault().Value;
                            if (contributorOnly && validRoles != null)
                            {
                                validRoles = validRoles.FindAll(ps => ps.ContainsFlag("CONTRIBUTE"));
                            }
                        }
                    }
                        
                }
                else if (includeOtherWorkgroup)
                {
                    validRoles = GetTaskGroupRoles(_loginContext, subjectId, reviewOwnerId);
                    if (contributorOnly)
                    {
                        validRoles = validRoles.FindAll(ps => ps.ContainsFlag("CONTRIBUTE"));
                    }
                }
                
                   
            }
            else if (includeOtherWorkgroup)
            {
                validRoles = GetTaskGroupRoles(_loginContext, subjectId, reviewOwnerId);
                if (contributorOnly)
                {
                    validRoles = validRoles.FindAll(ps => ps.ContainsFlag("CONTRIBUTE"));
                }
            }



            if (validRoles == null)
                validRoles = new List<PermissionSet>();


            validRoles.Sort(delegate (PermissionSet x, PermissionSet y) { return x.Flags.Count.CompareTo(y.Flags.Count); });

            return validRoles;
        }

        public List<PermissionSet> GetTaskGroupRoles(BSInterface.LoginContext loginContext,int subjectId, int reviewOwnerId)
        {
            Log.Debug("GetTaskGroupRoles start");
            var workGroups = SubjectWorkgroupMemberFetcher.ListWorkgroupsForSubject(loginContext, subjectId);
            var workRoles = new List<PermissionSet>();
            var roles = new List<PermissionSet>();
            var reviewRoles = SubjectWorkgroupMemberFetcher.PermissionSetCache.ListReviewRoles(loginContext);
            foreach (BSInterface.DTOs.WorkgroupDTO wg in workGroups)
            {
                try
                {
                    var subject = SubjectWorkgroupMemberFetcher.GetSubject(null, subjectId);
                    if (subject != null)
                    {
                        if (!wg.IsTaskgroup && SubjectWorkgroupMemberFetcher.SubjectInWorkgroup(subjectId, wg.ObjectId))
                        {

                            var workRoleName = SubjectWorkgroupMemberFetcher.GetWorkgroupRoleForSubject(subjectId, wg.ObjectId);
                            var workRole = SubjectWorkgroupMemberFetcher.PermissionSetCache.GetWorkgroupRole(workRoleName);
                            if (workRole != null)
                            {
                                workRoles.Add(workRole);
                            }
                        }

                    }                                       
                    foreach (var workRole in workRoles)
                    {
                        foreach (var reviewRole in reviewRoles)
                        {
                            var isCreateReview = reviewRole.Flags.Contains("CREATEREVIEW") && subjectId == reviewOwnerId;

                            if (reviewRole.Flags.IsSubsetOf(workRole.Flags))
                            {
                                if (!roles.Contains(reviewRole))
                                {
                                    if (reviewRole.Title.Contains("Owner"))
                                    {
                                        if (isCreateReview)
                                        {
                                            roles.Add(reviewRole);
                                        }
                                    }
                                    else
                                    {
                                        roles.Add(reviewRole);
                                    }
                                    
                                }
                            }
                        }
                    }


                }
                catch (Common.TaraUserException)
                {
                }
            }
            
            Log.Debug("GetTaskGroupRoles end");
            return roles;
        }

        public void FillRoleList(int subjectId, int reviewOwnerId, string currentRole, DropDownList cbo_Role, bool contributorOnly, BSInterface.DTOs.WorkgroupDTO wg, bool includeOtherWorkgroup, string filterRole = null)
        {
            List<PermissionSet> validRoles = ListValidRoles(subjectId, reviewOwnerId, contributorOnly, wg, includeOtherWorkgroup);
            validRoles = string.IsNullOrEmpty(filterRole) ? validRoles.FindAll(ps => ps.Title == currentRole || !ps.Internal) : validRoles.FindAll(av => av.Title == filterRole || av.Title == currentRole);
            cbo_Role.DataSource = validRoles;
            cbo_Role.DataBind();
            try
            {
                cbo_Role.SelectedValue = currentRole;
            }
            catch (ArgumentOutOfRangeException)
            {
                // Not part of our review role! Do not display. 
            }
        }

        /// <summary>
        /// Use this method when you want to display valid default reviewZoneRoles for an existing participant. 
        /// Whether participantDto has a value set for ReviewZoneRole or not, the drop down options are filled
        /// and the selected option is set to ReviewZoneRole, or to the last option when none is set.
        /// </summary>
        /// <param name="cbo_DefaultZoneRole"></param>
        /// <param name="participantDto"></param>
        /// <param name="reviewDto"></param>
        public void PopulateDefaultZoneRoleDropDownOptions(DropDownList cbo_DefaultZoneRole, BSInterface.DTOs.ParticipantDTO participantDto, BSInterface.DTOs.ReviewDTO reviewDto)
        {
            cbo_DefaultZoneRole.DataSource = ListReviewZoneValidRoles(participantDto.SubjectId, participantDto.Role);
            cbo_DefaultZoneRole.DataBind();
            if (cbo_DefaultZoneRole.Items.Count > 0)
                cbo_DefaultZoneRole.Attributes.Add("data-defaultValue", cbo_DefaultZoneRole.Items[cbo_DefaultZoneRole.Items.Count - 1].Text);
            try
            {
                if (!string.IsNullOrWhiteSpace(participantDto.ReviewZoneRole))
                {
                    cbo_DefaultZoneRole.SelectedValue = participantDto.ReviewZoneRole;
                }
                else
                {
                    cbo_DefaultZoneRole.SelectedIndex = cbo_DefaultZoneRole.Items.Count - 1;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                cbo_DefaultZoneRole.SelectedIndex = cbo_DefaultZoneRole.Items.Count - 1;
            }
        }

        public List<PermissionSet> ListReviewZoneValidRoles(int subjectId, int reviewId, string participantRole = null)
        {
            List<PermissionSet> reviewZoneRoles = _appManager.PermissionSets.ListReviewZoneRoles(_loginContext);
            var parti = ((BSInterface.Participants.Methods)_bsManager).GetParticipant(_loginContext, reviewId, subjectId, false);
            return GetValidPermissionSets(subjectId, participantRole, reviewZoneRoles, parti);
        }

        public List<PermissionSet> ListReviewZoneValidRoles(int subjectId, string participantRole)
        {
            List<PermissionSet> reviewZoneRoles = _appManager.PermissionSets.ListReviewZoneRoles(_loginContext);
            return GetValidPermissionSets(subjectId, participantRole, reviewZoneRoles, null);
        }

        public List<PermissionSet> GetValidPermissionSets(int subjectId, string participantRole, List<PermissionSet> reviewZoneRoles, BSInterface.DTOs.ParticipantDTO parti)
        {
            List<PermissionSet> validRoles = new List<PermissionSet>();
            List<PermissionSet> validReviewRoles = new List<PermissionSet>();
            if (_workgroupRoles.ContainsKey(subjectId))
            { 
                // can look here to find their workgroup role
                string role = parti == null ? (string.IsNullOrWhiteSpace(participantRole)? _workgroupRoles[subjectId]: participantRole) : parti.Role;
                if (role != null && _validReviewRoles.ContainsKey(role))
                {
                    if (_validReviewRoles.ContainsKey(role))
                    {
                        validReviewRoles = _validReviewRoles[role];
                    }
                    foreach (PermissionSet reviewZoneRole in reviewZoneRoles)
                    {
                        foreach (PermissionSet reviewRole in validReviewRoles)
                        {
                            if (!reviewZoneRole.Flags.IsSubsetOf(reviewRole.Flags)) continue;
                            validRoles.Add(reviewZoneRole);
                        }
                    }
                }
            }
            var sortedRoles = new List<PermissionSet>();
            foreach (PermissionSet vr in validRoles)
            {
                if (!sortedRoles.Contains(vr))
                {
                    sortedRoles.Add(vr);
                }
            }

            sortedRoles.Sort(delegate (PermissionSet x, PermissionSet y) { return x.Flags.Count.CompareTo(y.Flags.Count); });
            return sortedRoles;
        }

        public string GetValidParticipantReviewZoneRole(int ownerSubjectId, bool isSubReview, int participantSubjectId, string participantRole, string ownerReviewZoneRole, 
            string defaultReviewZoneRoleSetting, string currentReviewZoneRoleSetting)
        {
            List<PermissionSet> permissions = ListReviewZoneValidRoles(participantSubjectId, participantRole);
            return ValidParticipantReviewZoneRole(ownerSubjectId, isSubReview, participantSubjectId, participantRole, ownerReviewZoneRole, defaultReviewZoneRoleSetting, currentReviewZoneRoleSetting, permissions);
        }

        public string GetValidParticipantReviewZoneRole(int reviewId, int ownerSubjectId, bool isSubReview, int participantSubjectId, string participantRole, string ownerReviewZoneRole,
           string defaultReviewZoneRoleSetting)
        {
            List<PermissionSet> permissions = ListReviewZoneValidRoles(participantSubjectId, reviewId, participantRole);
            return ValidParticipantReviewZoneRole(ownerSubjectId, isSubReview, participantSubjectId, participantRole, ownerReviewZoneRole, defaultReviewZoneRoleSetting, null , permissions);
        }

        public string ValidParticipantReviewZoneRole(int ownerSubjectId, bool isSubReview, int participantSubjectId, string participantRole, string ownerReviewZoneRole,
            string defaultReviewZoneRoleSetting, string currentReviewZoneRoleSetting, List<PermissionSet> listPer)
        {
            string selectedPermissionSetTitle = "";
            if (listPer.Any())
            {
                if (isSubReview && ownerReviewZoneRole != null && ownerReviewZoneRole != "Author")
                {
                    selectedPermissionSetTitle = listPer.Exists(p => p.Title == ownerReviewZoneRole) ? ownerReviewZoneRole : participantRole;
                }
                else
                {
                    if (participantSubjectId == ownerSubjectId)
                        return selectedPermissionSetTitle;
                    if (currentReviewZoneRoleSetting != null && defaultReviewZoneRoleSetting == "Hidden")
                    {
                        selectedPermissionSetTitle = "Reviewer";
                    }
                    else if (!string.IsNullOrWhiteSpace(currentReviewZoneRoleSetting) && listPer.Exists(p => p.Title == currentReviewZoneRoleSetting))
                    {
                        selectedPermissionSetTitle = currentReviewZoneRoleSetting;
                    }
                    else if (!string.IsNullOrWhiteSpace(defaultReviewZoneRoleSetting) && listPer.Exists(p => p.Title == defaultReviewZoneRoleSetting))
                    {
                        selectedPermissionSetTitle = defaultReviewZoneRoleSetting;
                    }
                    else if (listPer.Exists(p => p.Title == participantRole))
                    {
                        selectedPermissionSetTitle = participantRole;
                    }
                    else
                    {
                        selectedPermissionSetTitle = listPer[listPer.Count - 1].Title;
                    }
                }
            }
            return selectedPermissionSetTitle; 
        }

        public void FillReviewZoneRoleList(int subjectId, DropDownList cbo_Role, int reviewId)
        {
            cbo_Role.DataSource = ListReviewZoneValidRoles(subjectId, reviewId);
            cbo_Role.DataBind();
            try
            {
                cbo_Role.SelectedIndex = cbo_Role.Items.Count - 1;
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }
    }
}
