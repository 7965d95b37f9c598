using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    /// <summary>
    /// User types and their feature flags, which set what each kind of user may do.
    /// </summary>
    public class UserTypes
    {
        public interface Methods
        {
            UserTypeDTO[] ListUserTypes(LoginContext loginContext);
            UserTypeFlagDTO[] GetAllUserTypeFlags(LoginContext loginContext);
            UserTypeDTO GetUserType(LoginContext loginContext, int objectId);
            UserTypeDTO GetUserType(LoginContext loginContext, string title);
            UserTypeFlagDTO[] GetFlagsFromUserType(LoginContext loginContext, int objectId);
            void SaveUserType(LoginContext loginContext, UserTypeFlagDTO[] flags, int objectId, string helpUrl);
            void AddUserType(LoginContext loginContext, UserTypeFlagDTO[] flags, string title, string helpUrl);
            int AddUserType(LoginContext loginContext, string title);
            void DeleteUserType(LoginContext loginContext, int objectId);
            string GetUserTypeHelpURL(LoginContext loginContext, int objectId);
            bool IsUserTypeTitleExistInDB(LoginContext loginContext, string title);
            int NoOfUsersInUserType(LoginContext loginContext, int objectId);
            void RenameUserType(LoginContext loginContext, int objectId, string newName);
            void ResetUserType(LoginContext loginContext, int objectId);
            /// <summary>
            /// Only use for setting at ListUserRights page
            /// </summary>
            /// <param name="loginContext"></param>
            /// <returns>boolean</returns>
            bool IsUserAbleToChangeUserType(LoginContext loginContext);
            string GetListOfUsersForTooltip(LoginContext loginContext, int objectId);
            
            /// <summary>
            /// In Review only, HaveUserRight will replaced by this method
            /// </summary>
            /// <param name="loginContext"></param>
            /// <returns>UserTypeRuntimePermissionDTO</returns>
            UserTypeRuntimePermissionDTO GetUserTypeRuntimePermission(LoginContext loginContext);
            
            /// <summary>
            /// In Review and UserSetting, GetUserTypeRuntimePermission(loginContext) will replaced by this method
            /// </summary>
            /// <param name="subjectId"></param>
            /// <returns>UserTypeRuntimePermissionDTO</returns>
            UserTypeRuntimePermissionDTO GetUserTypeRuntimePermission(int subjectId);
            
            /// <summary>
            /// In multiple file only
            /// </summary>
            /// <returns>UserTypeDTO</returns>
            UserTypeDTO GetCurrentUserUserType(LoginContext loginContext);
        }

        #region Features flags
        //Group-leval: combobox (Comment/Selection);       check value: 'CP_XXXX';
        //Right-level: checkbox (might has sub-feature  ); check value: 'GL_XXXX'
        public const string GL_USE_BOOKMARK = "GL_USE_BOOKMARK";
        public const string GL_COMMENT_SELECTION = "GL_COMMENT_SELECTION";
        public const string GL_RECON_REPORT = "GL_RECON_REPORT";
        public const string CP_SET_STATUS = "CP_SET_STATUS";
        public const string CP_DOWNLOAD_COPY = "CP_DOWNLOAD_COPY";
        public const string CP_NOTIFY = "CP_NOTIFY";
        public const string CP_SIMPLE_DELEGATE = "CP_SIMPLE_DELEGATE";
        public const string CP_SUMMARY_COMMENT = "CP_SUMMARY_COMMENT";
        public const string CP_WATCH = "CP_WATCH";
        /// <summary>
        /// Turning this off should also cover its sub-features: RT_NAV_MINIMISED,
        /// RT_GENERAL_COMMENT and RT_REVIEW_PROPERTIES.
        /// </summary>
        public const string RT_NAVIGATION_PANE = "RT_NAVIGATION_PANE";        //No sub-feature
        public const string RT_NAV_MINIMISED = "RT_NAV_MINIMISED";          //SubFeature of RT_NAVIGATION_PANE
        public const string RT_GENERAL_COMMENT = "RT_GENERAL_COMMENT";         //SubFeature of RT_NAVIGATION_PANE
        public const string RT_REVIEW_PROPERTIES = "RT_REVIEW_PROPERTIES";       //SubFeature of RT_NAVIGATION_PANE
        public const string RT_VIEW_ORIGINAL_DOCUMENT = "RT_VIEW_ORIGINAL_DOCUMENT";
        public const string RT_PAGE_LAYOUT = "RT_PAGE_LAYOUT";                //No sub-feature
        public const string RT_TRACK_CHANGES = "RT_TRACK_CHANGES";              //No sub-feature
        public const string RT_USER_SETTING = "RT_USER_SETTING";              //No sub-feature
        public const string CMP_NOTIFY = "CMP_NOTIFY";                    //No sub-feature
        public const string CMP_SIMPLIFY = "CMP_SIMPLIFY";                  //No sub-feature
        public const string CMP_TINYMCE_BUTTON = "CMP_TINYMCE_BUTTON";          //No sub-feature
        /// <summary>
        /// Works with IsUserAbleToChangeUserType.
        /// </summary>
        public const string US_CHANGE_OWN_USER_TYPE = "US_CHANGE_OWN_USER_TYPE";   //No sub-feature in admin
        #endregion
    }
}
