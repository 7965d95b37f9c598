/*
 * Manages user-type records and the feature flags each type disables. GetAllUserTypeFlags defines
 * the fixed flag catalogue. A user type stores the codes of its disabled features as one
 * semicolon-separated string: GetStringFromFlagArray writes it, and GetFlagsFromUserType reads it
 * back into catalogue entries. ConstructForRuntimePermission then copies those disabled codes onto
 * same-named fields of UserTypeRuntimePermissionDTO through reflection. Records are found by
 * object id or by trimmed, quoted title, and subjects link to a user type by title, so deleting or
 * renaming a type is refused while any subject still carries it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Principal;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.Common;
using System.Reflection;

namespace Selnomex.Tara.BusinessServices
{
    internal class UserTypeManager
    {
        /// <summary>
        /// Supplies the business object manager and data store used by every method here.
        /// </summary>
        BSManager _bsMgr;
        /// <summary>
        /// Taken from _bsMgr and used only to quote titles inside query criteria strings.
        /// </summary>
        RdbManager _rdbMgr;

        public UserTypeManager(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
            _rdbMgr = _bsMgr.RdbManager;
        }

        /// <summary>
        /// Returns every stored user type; the login context is passed in but does not filter the
        /// result.
        /// </summary>
        public UserTypeDTO[] ListUserTypes(LoginContext loginContext)
        {
            return GetAllUserTypes();
        }

        /// <summary>
        /// Builds a new list of all 21 known flags on each call, grouped by code prefix, with
        /// description and tooltip text taken from UserTypeResource. The order here is the order
        /// GetFlagsFromUserType returns. Each code must equal a public field name on
        /// UserTypeRuntimePermissionDTO, because ConstructForRuntimePermission looks the field up
        /// by this string; an unmatched code makes GetField return null and the SetValue call
        /// throw.
        /// </summary>
        public UserTypeFlagDTO[] GetAllUserTypeFlags()
        {
            List<UserTypeFlagDTO> flagList = new List<UserTypeFlagDTO>();
            UserTypeFlagDTO flag = new UserTypeFlagDTO();

            //GL_

            flagList.Add(ConstructUserFlag("GL_USE_BOOKMARK", UserTypeResource.Bookmark, UserTypeResource.BookmarkTooltip));

            flagList.Add(ConstructUserFlag("GL_COMMENT_SELECTION", UserTypeResource.CommentSelection, UserTypeResource.CommentSelectionTooltip));

            flagList.Add(ConstructUserFlag("GL_RECON_REPORT", UserTypeResource.ReconReport, UserTypeResource.ReconReportTooltip));

            //CP_

            flagList.Add(ConstructUserFlag("CP_SET_STATUS", UserTypeResource.SetStatus, UserTypeResource.SetStatusTooltip));

            flagList.Add(ConstructUserFlag("CP_DOWNLOAD_COPY",UserTypeResource.DownloadCopy, UserTypeResource.DownloadCopyTooltip));

            flagList.Add(ConstructUserFlag("CP_NOTIFY", UserTypeResource.NotifyControlPanel, UserTypeResource.NotifyControlPanelTooltip));

            flagList.Add(ConstructUserFlag("CP_SIMPLE_DELEGATE", UserTypeResource.SimpleDelegate, UserTypeResource.SimpleDelegateTooltip));

            flagList.Add(ConstructUserFlag("CP_SUMMARY_COMMENT", UserTypeResource.SummaryComment, UserTypeResource.SummaryCommentTooltip));

            flagList.Add(ConstructUserFlag("CP_WATCH", UserTypeResource.WatchSetting, UserTypeResource.WatchSettingTooltip));

            //RT_

            flagList.Add(ConstructUserFlag("RT_NAVIGATION_PANE", UserTypeResource.NavigationPane, UserTypeResource.NavigationPaneTooltip));

            // This code and CMP_SIMPLIFY are written as true rather than false by
            // ConstructForRuntimePermission when they are disabled.
            flagList.Add(ConstructUserFlag("RT_NAV_MINIMISED", UserTypeResource.NavigationPaneMinimise, UserTypeResource.NavigationPaneMinimiseTooltip));
            
            flagList.Add(ConstructUserFlag("RT_GENERAL_COMMENT", UserTypeResource.GeneralComment, UserTypeResource.GeneralCommentTooltip));

            flagList.Add(ConstructUserFlag("RT_REVIEW_PROPERTIES", UserTypeResource.ReviewProperties, UserTypeResource.ReviewPropertiesTooltip));

            flagList.Add(ConstructUserFlag("RT_VIEW_ORIGINAL_DOCUMENT", UserTypeResource.ViewOriginalDoc, UserTypeResource.ViewOriginalDocTooltip));

            flagList.Add(ConstructUserFlag("RT_PAGE_LAYOUT", UserTypeResource.PageLayoutView, UserTypeResource.PageLayoutViewTooltip));

            flagList.Add(ConstructUserFlag("RT_TRACK_CHANGES", UserTypeResource.TrackChange, UserTypeResource.TrackChangeTooltip));

            flagList.Add(ConstructUserFlag("RT_USER_SETTING", UserTypeResource.UserSetting, UserTypeResource.UserSettingTooltip));

            //CMP_

            flagList.Add(ConstructUserFlag("CMP_NOTIFY", UserTypeResource.NotifyTab, UserTypeResource.NotifyTabTooltip));

            flagList.Add(ConstructUserFlag("CMP_SIMPLIFY", UserTypeResource.SimplifyCommentPane, UserTypeResource.SimplifyCommentPaneTooltip));

            flagList.Add(ConstructUserFlag("CMP_TINYMCE_BUTTON", UserTypeResource.TinyMCEButton, UserTypeResource.TinyMCEButtonTooltip));

            //US_

            flagList.Add(ConstructUserFlag("US_CHANGE_OWN_USER_TYPE", UserTypeResource.ChangeOwnUserType, UserTypeResource.ChangeOwnUserTypeTooltip));

            return flagList.ToArray();
        }

        public UserTypeDTO GetCurrentUserUserType(LoginContext loginContext)
        {
            // Uses the user-type title already held on the login context's subject rather than
            // re-reading the subject from storage.
            string title = loginContext.SubjectDTO.UserType;
            return GetUserType(title);
        }

        public UserTypeDTO GetUserType(int objId)
        {
            // Builds criteria such as "ObjectId=5" for the business object lookup.
            string criteria = "ObjectId=" + objId;
            BusinessObject bo = _bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(UserType), criteria);
            return (UserTypeDTO)bo.GetDto();
        }

        /// <summary>
        /// Returns the catalogue flags whose codes appear in the type's disabled string, in
        /// catalogue order. Example: "GL_RECON_REPORT; CP_WATCH; " splits into "GL_RECON_REPORT", "
        /// CP_WATCH" and a trailing piece; after trimming, the first two match and two flags are
        /// returned. Stored codes that are not in the catalogue are dropped.
        /// </summary>
        public UserTypeFlagDTO[] GetFlagsFromUserType(int objId)
        {
            UserTypeDTO userType = GetUserType(objId);

            List<UserTypeFlagDTO> allFlags = GetAllUserTypeFlags().ToList();

            string[] strDisabledLabel = Utils.SplitString(userType.DisabledFeatureFlags, new char[] { ';' });

            for (int i = 0; i < strDisabledLabel.Length; i++)
            {
                // Trimming is needed because GetStringFromFlagArray writes "; " between codes,
                // which leaves a leading space on every entry after the first.
                strDisabledLabel[i] = strDisabledLabel[i].Trim();
            }

            List<UserTypeFlagDTO> returnFlags = new List<UserTypeFlagDTO>();

            foreach (var flag in allFlags)
            {
                // The match is exact and case-sensitive, and an empty trailing piece never matches
                // a catalogue code.
                if (strDisabledLabel.Contains(flag.FeatureFlagCode))
                {
                    returnFlags.Add(flag);
                }
            }
            return returnFlags.ToArray();
        }

        public bool IsUserTypeTitleExistInDB(string title)
        {
            StringBuilder strBuilder = new StringBuilder();
            // Builds criteria such as "Title = 'Casual'" from the trimmed title; AddQuotes
            // supplies the quoting.
            strBuilder.Append("Title = ").Append(_rdbMgr.AddQuotes(title.Trim()));

            IList<UserType> bObjList = _bsMgr.BusinessObjectManager.GetObjectList<UserType>(
               null,
               "UserType",
               null, //PersistenceFields
               null,  //searchFields
               strBuilder.ToString(), //searchValue
               null
               );

            // Returns true when at least one row matches.
            if (bObjList.Count > 0) return true;
            else return false;
        }

        /// <summary>
        /// Replaces the whole disabled-flag set and help URL of an existing type. Passing an empty
        /// array enables every feature. helpUrl must not be null, because it is trimmed.
        /// </summary>
        public void SaveUserType(UserTypeFlagDTO[] flags, int objId, string helpUrl)
        {
            UserType userType = (UserType)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(UserType), objId);
            userType.HelpURL = helpUrl.Trim();
            userType.DisabledFeatureFlags = GetStringFromFlagArray(flags);
            userType.UpdateInDb();
        }

        /// <summary>
        /// Creates and saves a new type with the given disabled flags. Title uniqueness is not
        /// checked in this method.
        /// </summary>
        public void AddUserType(UserTypeFlagDTO[] flags, string title, string helpUrl)
        {
            UserType userType = (UserType)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(UserType));
            userType.HelpURL = helpUrl.Trim();
            userType.Title = title.Trim();
            userType.DisabledFeatureFlags = GetStringFromFlagArray(flags); ;
            userType.UpdateInDb();
        }

        /// <summary>
        /// Creates a type with only a title. ObjectId is read after UpdateInDb, so it is taken once
        /// the record has been written.
        /// </summary>
        public int AddUserType(string title)
        {
            UserType userType = (UserType)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(UserType));
            userType.Title = title.Trim();
            userType.UpdateInDb();
            return userType.ObjectId;
        }

        public void DeleteUserType(LoginContext loginContext, int objId)
        {
            // Subjects refer to their type by title, so deletion is refused while
            // NoOfUsersInUserType finds any subject with this title.
            if (NoOfUsersInUserType(objId) > 0)
            {
                throw new TaraException("User type cannot be deleted because there are still users attached to it");
            }
            UserType current = (UserType)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(UserType), objId);
            current.DeleteFromDb(null, loginContext);
        }

        /// <summary>
        /// Loads the type to get its title, then fetches every subject whose UserType column equals
        /// that title and counts them. The link between subjects and types is the title string, not
        /// the object id.
        /// </summary>
        public int NoOfUsersInUserType(int objId)
        {
            UserTypeDTO userTypeDto = this.GetUserType(objId);
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("UserType = ").Append(_rdbMgr.AddQuotes(userTypeDto.Title));

            IList<Subject> bObjList = _bsMgr.BusinessObjectManager.GetObjectList<Subject>(
                null,
                "Subject",
                null, //PersistenceFields
                null,  //searchFields
                strBuilder.ToString(), //searchValue
                null
                );
            return bObjList.Count;
        }

        public void RenameUserType(int objId, string newName)
        {
            // Renaming while subjects hold the old title would leave them pointing at a title that
            // no longer exists, so it is refused.
            if (NoOfUsersInUserType(objId) > 0)
            {
                throw new TaraException("User type cannot be renamed because there are still users attached to it");
            }
            UserType current = (UserType)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(UserType), objId);
            current.Title = newName.Trim();
            current.UpdateInDb();
        }

        /// <summary>
        /// Only the types titled Default or Casual can be reset. The title is compared in invariant
        /// upper case, so "casual" qualifies. Default is reset to an empty disabled string, which
        /// enables every feature. Casual is reset with every catalogue code disabled, for example
        /// "GL_USE_BOOKMARK; GL_COMMENT_SELECTION; ...". Both resets clear the help URL.
        /// </summary>
        public void ResetUserType(int objId)
        {
            UserType current = (UserType)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(UserType), objId);

            if (current.Title.ToUpper(System.Globalization.CultureInfo.InvariantCulture) != "DEFAULT" &&
                    current.Title.ToUpper(System.Globalization.CultureInfo.InvariantCulture) != "CASUAL") throw new TaraException("Invalid user type to reset : Can only work on 'Default' or 'Casual'");

            if (current.Title.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == "DEFAULT")
            {
                current.DisabledFeatureFlags = string.Empty;
                current.HelpURL = string.Empty;
                current.UpdateInDb();
            }

            if (current.Title.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == "CASUAL")
            {
                current.DisabledFeatureFlags = GetStringFromFlagArray(GetAllUserTypeFlags());
                current.HelpURL = string.Empty;
                current.UpdateInDb();
            }
        }

        public string GetUserTypeHelpURL(int objId)
        {
            UserType current = (UserType)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(UserType), objId);
            return current.HelpURL;
        }

        public bool IsUserAbleToChangeUserType(LoginContext loginContext)
        {
            // Re-reads the subject by id instead of trusting the type title cached on the login
            // context.
            SubjectDTO subject = _bsMgr.GetSubject(loginContext, loginContext.SubjectId, false);

            string usrTypeTitle = subject.UserType;

            // A null, empty or whitespace-only type title is rejected before any lookup.
            if (usrTypeTitle == null || usrTypeTitle.Trim() == string.Empty) throw new TaraException("User does not have a user-type specified");

            UserTypeDTO userType = GetUserType(usrTypeTitle);

            if (userType == null) throw new TaraException("Unable to find user type : " + usrTypeTitle);

            UserTypeFlagDTO[] flags = GetFlagsFromUserType(userType.ObjectId);

            List<UserTypeFlagDTO> flagsReturned = flags.ToList();

            // The US_CHANGE_OWN_USER_TYPE code lists a disabled feature, so its presence means the
            // user may not change their own type.
            if (flagsReturned.Any(flag => flag.FeatureFlagCode == "US_CHANGE_OWN_USER_TYPE"))
            {
                return false;
            }

            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the full names of all subjects with this type, joined by ", " (for example "A,
        /// B"), or an empty string when there are none. It uses the same title-based subject query
        /// as NoOfUsersInUserType.
        /// </summary>
        public string GetListOfUsersForTooltip(int objId)
        {
            UserTypeDTO userType = GetUserType(objId);
            string userTypeTitle = userType.Title;

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("UserType = ").Append(_rdbMgr.AddQuotes(userTypeTitle));

            IList<Subject> bObjList = _bsMgr.BusinessObjectManager.GetObjectList<Subject>(
                null,
                "Subject",
                null, 
                null,  
                strBuilder.ToString(),
                null
                );

            // The subjects are converted to DTOs before the count check, so an empty list converts
            // to an empty DTO list.
            IList<SubjectDTO> dtoList = BusinessObjectManager.BusinessObjectsToDtos<SubjectDTO>(bObjList);

            if (bObjList.Count > 0)
            {
                return GetListOfFullNames(dtoList);
                
            }
            else
            {
                return string.Empty;
            }


        }

        /// <summary>
        /// Resolves the type from the login context's subject data, then maps its disabled flags to
        /// runtime permissions.
        /// </summary>
        public UserTypeRuntimePermissionDTO GetUserTypeRuntimePermission(LoginContext loginContext)
        {
            UserTypeDTO userType = GetCurrentUserUserType(loginContext);
            UserTypeFlagDTO[] flags = GetFlagsFromUserType(userType.ObjectId);
            return ConstructForRuntimePermission(flags, userType);
        }

        public UserTypeRuntimePermissionDTO GetUserTypeRuntimePermission(int subjectId)
        {
            // Loads the subject by id with no transaction, so this overload works without a login
            // context.
            Subject subject = _bsMgr.UserManager.GetSubject((RdbTransaction)null, subjectId, false);
            UserTypeDTO userType = GetUserType(subject.UserType);
            UserTypeFlagDTO[] flags = GetFlagsFromUserType(userType.ObjectId);
            return ConstructForRuntimePermission(flags, userType);
        }

        /// <summary>
        /// Writes each code followed by "; ", so the result keeps a trailing separator, for example
        /// "GL_USE_BOOKMARK; CP_WATCH; ". An empty array gives an empty string.
        /// </summary>
        protected string GetStringFromFlagArray(UserTypeFlagDTO[] flags)
        {
            StringBuilder sb = new StringBuilder();

            foreach (var val in flags)
            {
                sb.Append(val.FeatureFlagCode + "; ");
            }
            return sb.ToString();
        }

        protected UserTypeFlagDTO ConstructUserFlag(string type, string description, string tooltip)
        {
            UserTypeFlagDTO output = new UserTypeFlagDTO();
            output.FeatureFlagCode = type;
            output.Description = description;
            output.Tooltip = tooltip;
            return output;
        }

        protected UserTypeDTO[] GetAllUserTypes()
        {
            // A null criteria string reads every UserType row.
            IList<DataRecord> records = _bsMgr.DataStore.GetRecordList(null, "UserType", (string)null);
            IList<UserType> bObjList = _bsMgr.BusinessObjectManager.RecordListToObjectList<UserType>(records);
            return (BusinessObjectManager.BusinessObjectsToDtos<UserTypeDTO>(bObjList)).ToArray();
        }

        public UserTypeDTO GetUserType(string title)
        {
            // The title is trimmed before quoting, so surrounding spaces do not affect the match.
            string criteria = "Title = " + _rdbMgr.AddQuotes(title.Trim());
            BusinessObject bo = _bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(UserType), criteria);
            return (UserTypeDTO)bo.GetDto();
        }

        protected string GetListOfFullNames(IEnumerable<SubjectDTO> subjects)
        {
            StringBuilder sb = new StringBuilder();
            foreach (SubjectDTO val in subjects)
            {
                // A separator is added only once something has already been written, so the first
                // name has no leading comma.
                if (sb.Length > 0) sb.Append(", ");
                sb.Append(val.FullName);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Starts from a new DTO and writes only the fields named by disabled flags. Most of those
        /// fields are set to false. RT_NAV_MINIMISED and CMP_SIMPLIFY are set to true instead.
        /// Fields that no disabled flag names keep the value the DTO gives them on construction.
        /// Help_Url is copied from the type.
        /// </summary>
        protected UserTypeRuntimePermissionDTO ConstructForRuntimePermission(UserTypeFlagDTO[] flags, UserTypeDTO userType)
        {
            UserTypeRuntimePermissionDTO ret = new UserTypeRuntimePermissionDTO();

            foreach (var flag in flags)
            {
                Type permissionFlags = typeof(UserTypeRuntimePermissionDTO);

                // With default binding flags, GetField finds only public fields, and the name must
                // match the flag code exactly.
                System.Reflection.FieldInfo flagField = permissionFlags.GetField(flag.FeatureFlagCode);

                if (flag.FeatureFlagCode == "RT_NAV_MINIMISED" || flag.FeatureFlagCode == "CMP_SIMPLIFY")
                {
                    flagField.SetValue(ret, true);
                }

                else
                {
                    flagField.SetValue(ret, false);
                }
            }

            ret.Help_Url = userType.HelpURL;
            return ret;
        }
    }
}
