using System.Web;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Authentication;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices
{
    public partial class BSManager
    {
        public LoginContext Login(string extSource, string username, string password, string userArg1, string userArg2, string authenticator)
        {
            return _authenticationMgr.Login(extSource, username, password, userArg1, userArg2, authenticator);
        }

        public LoginContext Login(string extSource, string authenticator, string token)
        {
            return _authenticationMgr.LoginWithToken(extSource, authenticator, token);
        }

        public LoginContext LoginOfflineClient()
        {
            return _authenticationMgr.LoginOfflineClient();
        }
        
        public string GetLoginToken(LoginContext loginContext, string authenticator, int expiryMinutes)
        {
            ValidateLoginContext(loginContext, false);

            return _authenticationMgr.GetLoginToken(loginContext, authenticator, expiryMinutes);
        }

        public bool VerifyPasswordResetToken(string token)
        {
            return _authenticationMgr.VerifyPasswordResetToken(token);
        }

        public string GetPasswordRules(string token)
        {
            return _nativeUserMgr.GetPasswordRules(token);
        }

        public LoginContextDTO GetLoginContext(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, false);
            LoginContextDTO loginContextDto = new LoginContextDTO();
            loginContextDto.AuthenticatingSystemConnector = loginContext.AuthenticatingSystemConnector;

            if (!IsInOfflineMode())
            {
                loginContextDto.LicenseFileDTO = loginContext.LicenseFileDTO;
                loginContextDto.MasterLicenseFileDTO = loginContext.MasterLicenseFileDTO;
            }
            loginContextDto.SubjectDTO = loginContext.SubjectDTO;
            loginContextDto.WorkgroupDTO = loginContext.WorkgroupDTO;
            loginContextDto.WorkgroupRole = loginContext.WorkgroupRole;
            loginContextDto.ComposeRole = loginContext.ComposeRole;
            loginContextDto.HomeWorkgroupDTO = loginContext.HomeWorkgroupDTO;
            loginContextDto.HomeWorkgroupRole = loginContext.HomeWorkgroupRole;
            loginContextDto.MasterLicenseWorkgroupDTO = loginContext.MasterLicenseWorkgroupDTO;
            loginContextDto.MasterLicenseWorkgroupRole = loginContext.MasterLicenseWorkgroupRole;
            loginContextDto.AuthenticationType = loginContext.AuthenticationType;
            loginContextDto.UserTypePermission = loginContext.UserTypeRuntimePermission;

            return loginContextDto;
        }

        public int CheckPasswordStatus(string extSource, string username)
        {
            string systemConnector = ExtSourceObj.GetSyscon(extSource);
            return GetSystemConnector(systemConnector).CheckPasswordStatus(username);
        }

        public void ChangeWorkgroup(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            if (workgroupId == 0)
                ((LoginContextImpl)loginContext).SetDefaultWorkgroup();
            else
                ((LoginContextImpl)loginContext).ChangeWorkgroup(workgroupId);
        }

        /// <summary>
        /// Allows users to shift to another workgroup but still retain their home workgroup profile. 
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="homeWorkgroupId">Workgroup ID to push to further queues when items are completed or forward to another user or subteam. If no ID is provided (e.g. 0 or null), then the method will continue to use the currently logged in workgroup ID for this particular user.</param>
        public void ChangeHomeWorkgroup(LoginContext loginContext, int homeWorkgroupId)
        {
            ValidateLoginContext(loginContext, true);
            
            if (homeWorkgroupId != 0)
                ((LoginContextImpl)loginContext).ChangeHomeWorkgroup(homeWorkgroupId);
        }

        /// <summary>
        /// Send a forgot password email to the incoming email address. 
        /// </summary>
        /// <param name="emailAddress">email address of the user who forgot his password</param>
        public void SendPasswordEmail(string emailAddress)
        {
            _nativeUserMgr.SendPasswordEmail(emailAddress);   
        }

        /// <summary>
        /// Changes the email address of a subject
        /// </summary>
        /// <param name="token">token</param>
        public string ChangeEmailAddress(string token)
        {
            return _nativeUserMgr.ChangeEmailAddress(token);
        }

        public void ChangePassword(string token, string newPassword)
        {
            _nativeUserMgr.ChangePassword(token, newPassword);       
        }

        public void ValidatePassword(LoginContext loginContext, SubjectExtSourceDTO dto, int workgroupId, string password)
        {
            ValidateLoginContext(loginContext, true);
            _nativeUserMgr.ValidatePassword(loginContext, dto, workgroupId, password);
        }

        public string EncryptPassword(LoginContext loginContext, string password)
        {
            ValidateLoginContext(loginContext, true);
            return Utils.MD5HashString(password);
        }

        /// <summary>
        /// This function is to handle logout process, destroy session & cookies
        /// </summary>
        /// <param name="loginContext"></param>
        public void Logout(LoginContext loginContext)
        {
            if (loginContext != null)
            {
                // In some cases the client might try to log out using an 
                // invalid context. Such cases must be ignored and the 
                // resulting exceptions are to be discarded.
                ValidateLoginContext(loginContext, false, true);

                // Mark the loginContext as invalid - prevents the
                // re-use of the login context.
                ((LoginContextImpl)loginContext).ContextValid = false;
            }

            _authenticationMgr.Logout(loginContext);
        }

        /// <summary>
        /// This function retrieves subject information
        /// </summary>
        public SubjectDTO GetSubjectByEmail(LoginContext loginContext, string emailAddress)
        {
            ValidateLoginContext(loginContext, true);

            return _userMgr.GetSubjectByEmail(loginContext, emailAddress);
        }

        /// <summary>
        /// Retrieves subject information
        /// </summary>
        public SubjectDTO GetSubjectBySubjectRef(LoginContext loginContext, string subjectRef)
        {
            ValidateLoginContext(loginContext, true);

            return _userMgr.GetSubjectBySubjectRef(loginContext, subjectRef, loginContext.SubjectExtSourceDTO.ExtSource, false);
        }

        public SubjectDTO GetSubjectByEmail(LoginContext loginContext, string emailAddress, string extSource)
        {
            ValidateLoginContext(loginContext, true);

            return _userMgr.GetSubjectByEmail(loginContext, emailAddress);
        }

        public SubjectDTO GetSubjectBySubjectRef(LoginContext loginContext, string subjectRef, string extSource)
        {
            ValidateLoginContext(loginContext, true);

            return _userMgr.GetSubjectBySubjectRef(loginContext, subjectRef, extSource, false);
        }

        public SubjectDTO GetSubjectBySubjectRef(LoginContext loginContext, string subjectRef, string extSource, bool populateSubjectExtSources)
        {
            ValidateLoginContext(loginContext, true);

            return _userMgr.GetSubjectBySubjectRef(loginContext, subjectRef, extSource, populateSubjectExtSources);
        }

        /// <summary>
        /// this function retrieves subject information using the tara_subject_extsource.id field
        /// </summary>
        public SubjectDTO GetSubjectBySubjectExtSourceId(LoginContext loginContext, int subjectExtSourceId)
        {
            ValidateLoginContext(loginContext, true);

            return _userMgr.GetSubjectBySubjectExtSourceId(loginContext, subjectExtSourceId);
        }
    } 
}
