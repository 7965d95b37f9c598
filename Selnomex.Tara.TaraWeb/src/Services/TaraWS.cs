using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.Xml;
using System.IO;
using static Selnomex.Tara.BSInterface.Authentication;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Bookmarks;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.CommentsLike;
using static Selnomex.Tara.BSInterface.CommentsHistory;
using static Selnomex.Tara.BSInterface.Comments;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.Documents;
using static Selnomex.Tara.BSInterface.DistLists;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.EmailQueues;
using static Selnomex.Tara.BSInterface.Folders;
using static Selnomex.Tara.BSInterface.EditVersions;
using static Selnomex.Tara.BSInterface.Edits;
using static Selnomex.Tara.BSInterface.LicenseFiles;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.ServerInfo;
using static Selnomex.Tara.BSInterface.Subjects;
using static Selnomex.Tara.BSInterface.StatusCodes;
using static Selnomex.Tara.BSInterface.SystemConnector;
using static Selnomex.Tara.BSInterface.SystemSettings;
using static Selnomex.Tara.BSInterface.TrustedClients;
using static Selnomex.Tara.BSInterface.Workgroups;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.Authentication;
using Selnomex.Tara.TaraWeb.Main;
using Feedback = Selnomex.Tara.BSInterface.Feedback;
using Selnomex.Tara.TaraWeb.Review.BusinessObjects;
using static Selnomex.Tara.BSInterface.Feedback;
using static Selnomex.Tara.BSInterface.UserTypes;
using RatingFeedbackResources = Selnomex.Tara.TaraWeb.Review.BusinessObjects.Resources.RatingFeedback;

namespace Selnomex.Tara.TaraWeb.Services
{
    [WebService(Namespace = "http://selnomex.com/tara/taraws")]
    public class TaraWS : TaraAbstractWS       
    {
        #region private Fields
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Constructors

        public TaraWS()
        {
            //CODEGEN: This call is required by the ASP.NET Web Services Designer
            InitializeComponent();
        }

				private void InitializeComponent()
        {
        }
        
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose(disposing);		
        }

		    #endregion

        //**************************
        // Authentication
        //**************************
        #region public Methods
        //
        #region Login

        /// <summary>
        /// Returns the Login Context Id for the specified credentials. Obsolete, as Login2 and Login3 should be used instead.
        /// </summary>
        /// <param name="accessKey">Server Connector Access Key</param>
        /// <param name="connectorContext">Connector Context</param>
        /// <param name="username">User</param>
        /// <param name="password">Password</param>
        /// <param name="userArg1">Arbitrary user arguments, user-defined</param>
        /// <param name="userArg2">Arbitrary user arguments, user-defined</param>
        /// <param name="authenticator">Name of authentication provider</param>
        /// <returns>Login Context Id</returns>
        [WebMethod]
        public string Login1(string accessKey, string connectorContext, string username,
            string password, string userArg1, string userArg2, string authenticator)
        {
            try
            {
               ValidateAccessKey(accessKey);
               LoginContext loginContext = GetBsInterface().Login(connectorContext, username, password,
                    userArg1, userArg2, authenticator);
                    return PrepareLoginContext(loginContext, accessKey);

            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        /// <summary>
        /// Returns the Login Context Id for the specified credentials.
        /// </summary>
        /// <param name="accessKey">Server Connector Access Key</param>        
        /// <param name="extSource">External source to check credentials against</param>
        /// <param name="authenticator">Name of authentication provider</param>
        /// <param name="token">External source token</param>
        /// <returns>Login Context Id</returns>
        [WebMethod]
        public string Login2(string accessKey, string extSource, string authenticator, string token)
        {
            try
            {
                ValidateAccessKey(accessKey);
                LoginContext loginContext = GetBsInterface().Login(extSource, authenticator, token);
                return PrepareLoginContext(loginContext, accessKey);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        /// <summary>
        /// Performs SSO login for the specified extSource and redirects user to generic login page
        /// </summary>
        /// <param name="accessKey"></param>        
        /// <param name="extSource"></param>
        /// <param name="authenticator"></param>
        /// <returns></returns>
        [WebMethod]
        public void Login3(string accessKey, string extSource, string authenticator)
        {
            // important: do try catch here instead of in the base class because the end response call would
            // cause the 2 hook methods to run and throw error.
            try
            {
                ValidateAccessKey(accessKey);

                AutomaticLoginHandler autoLoginHandler = new AutomaticLoginHandler(_appMgr, new HttpContextWrapper(Context), _appMgr.AuthenticationMgr.LoginMethods);
                AutomaticLoginResult autoLoginResult = autoLoginHandler.AttemptAutomaticLogin(null, extSource, authenticator, null);
                Context.Response.Redirect(autoLoginResult.SsoStatus == SsoStatus.Success ?
                    "TaraWsSSOLogin.aspx?login3result=" + PrepareLoginContext(autoLoginResult.LoginContext, accessKey) :
                    "TaraWsSSOLogin.aspx?ErrorMsg=SSO Login Fail", false);

            }
            catch (Exception ex)
            {
                HandleException(ex);
                Context.Response.Redirect("TaraWsSSOLogin.aspx?ErrorMsg=Unexpected exception handling web service request.", false);
            }
            finally
            {
                Context.ApplicationInstance.CompleteRequest();
            }
        }
        /// <summary>
        /// Logs in the specified user
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="loginContextId">Login Context Id</param>
        /// <param name="subjectid">Subject Id</param>
        /// <returns>Login Context Id</returns>
        [WebMethod]
        public string LoginAs(string accessKey, string loginContextId, int subjectid)
        {
            try
            {
                ValidateAccessKey(accessKey);
                LoginContext loginContext = GetBsInterface().LoginAs(FindLoginContext(loginContextId), subjectid);
                return PrepareLoginContext(loginContext, accessKey);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }




        #endregion

        #region Login Context

        /// <summary>
        /// Returns the login context data
        /// </summary>
        /// <param name="loginContextId">Login Context Id</param>
        /// <returns>Login Context DTO</returns>
        /// <exception cref="TaraSoapException">Thrown if Login Context is not found</exception>
        [WebMethod]
        public LoginContextDTO GetLoginContext(string loginContextId)
        {

            try
            {
                return GetBsInterface().GetLoginContext(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Logout and remove all instances of the specified login context
        /// </summary>
        /// <param name="loginContextId">Login Context Id</param>
        /// <exception cref="TaraSoapException">Thrown if Login Context is not found</exception>
        [WebMethod]
        public void Logout(string loginContextId)
        {
            try
            {
                GetBsInterface().Logout(_appMgr.FindLoginContext(this.Context, loginContextId, false));
                _appMgr.RemoveLoginContext(this.Context, loginContextId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        /// <summary>
        /// Returns the login token for the specified login context
        /// </summary>
        /// <param name="loginContextId">Login Context Id</param>
        /// <param name="authenticator">Name of authentication provider</param>
        /// <param name="expiryMinutes">Token expiry in minutes or 0 for default expiry</param>
        /// <returns>Login Token</returns>
        /// <exception cref="TaraSoapException">Thrown if Login Context is not found</exception>
        [WebMethod]
        public string GetLoginToken(string loginContextId, string authenticator, int expiryMinutes)
        {
            try
            {
                return GetBsInterface().GetLoginToken(FindLoginContext(loginContextId), authenticator, expiryMinutes);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region CheckPasswordStatus

        /// <summary>
        /// Checks to see if a user is locked
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="extSource">Extsource to get the subjectextsoruce for</param>
        /// <param name="username">username to check if locked</param>
        /// <returns>status code</returns>
        [WebMethod]
        public int CheckPasswordStatus(string accessKey, string extSource, string username)
        {

            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().CheckPasswordStatus(extSource, username);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        #region ChangeWorkgroup

        /// <summary>
        /// Changes the login context's workgroup
        /// </summary>
        /// <param name="loginContextId">Login Context Id</param>
        /// <param name="workgroupId">Workgroup Id</param>
        /// <exception cref="TaraSoapException">Thrown if Login Context is not found, or the login context does not have rights to the new workgroup</exception>
        [WebMethod]
        public void ChangeWorkgroup(string loginContextId, int workgroupId)
        {

            try
            {
                GetBsInterface().ChangeWorkgroup(FindLoginContext(loginContextId), workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        #endregion

        #region ChangeHomeWorkgroup

        /// <summary>
        /// Changes the login context's home workgroup
        /// </summary>
        /// <param name="loginContextId">Login Context Id</param>
        /// <param name="homeWorkgroupId">Workgroup Id</param>
        /// <exception cref="TaraSoapException">Thrown if Login Context is not found, one of the workgroups is not found, or the login context does not have rights to the new workgroup</exception>
        [WebMethod]
        public void ChangeHomeWorkgroup(string loginContextId, int homeWorkgroupId)
        {

            try
            {
                GetBsInterface().ChangeHomeWorkgroup(FindLoginContext(loginContextId), homeWorkgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        #region SendPasswordEmail

        /// <summary>
        /// Sends a new password email for the specified user
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="emailAddress">User's email address</param>
        [WebMethod]
        public void SendPasswordEmail(string accessKey, string emailAddress)
        {

            try
            {
                ValidateAccessKey(accessKey);
                GetBsInterface().SendPasswordEmail(emailAddress);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        #region ChangeEmailAddress

        /// <summary>
        /// Generates the change passwordtoken.
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="token">Token</param>
        /// <returns>the emailaddress</returns>
        [WebMethod]
        public string ChangeEmailAddress(string accessKey, string token)
        {

            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().ChangeEmailAddress(token);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion
        #region ChangePassword

        /// <summary>
        /// Changes the password for the user associated with the token
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="token">Token</param>
        /// <param name="newPassword">The new Password, In encrypted form</param>
        [WebMethod]
        public void ChangePassword(string accessKey, string token, string newPassword)
        {

            try
            {
                ValidateAccessKey(accessKey);
                GetBsInterface().ChangePassword(token, newPassword);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        //**************************
        // ServerInfo
        //**************************
        #region GetServerVersion

        /// <summary>
        /// Returns the server version
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <returns>Server version string</returns>
        [WebMethod]
        public string GetServerVersion(string accessKey)
        {

            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().GetServerVersion();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetServerRevision

        /// <summary>
        /// Returns the server build revision
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <returns>Server revision string</returns>
        [WebMethod]
        public string GetServerRevision(string accessKey)
        {

            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().GetServerRevision();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region IsValidVersion

        /// <summary>
        /// Returns true if the specified version string matches the server version string include the build revision.
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="version">Server version plus the build revision</param>
        /// <returns>true if version value matches the server version</returns>
        [WebMethod]
        public bool IsValidVersion(string accessKey, string version)
        {

            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().IsValidVersion(version);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetServerConfig

        /// <summary>
        /// Returns the server configuration as name/value pairsname/value pairs. 
        /// Does not support getting values with array (multiple values) - getting array values returns null.
        /// </summary>
        /// <returns>Server configuration name/value pairs</returns>
        [WebMethod]
        public ConfigEntryDTO[] GetServerConfig(string accessKey)
        {

            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().GetServerConfig();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetFeedbackConfig

        /// <summary>
        /// Returns the feedback configuration of the server.
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <returns>Feedback configuration</returns>
        [WebMethod]
        public FeedbackConfigDTO GetFeedbackConfig(string accessKey)
        {
            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().GetFeedbackConfig();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetFeedbackConfig
        [WebMethod]
        public bool GetFeedbackConfigForDocumentUploader(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().GetFeedbackConfigForDocumentUploader(FindLoginContext(loginContextId),reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        [WebMethod]
        public string GetPDFPluginCompatibilityConfig(string accessKey)
        {
            try
            {
                this.ValidateAccessKey(accessKey);
                return _appMgr.GetWebConfig("Tara.PDF.PluginCompatibility");
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #region ListFileFormats

        /// <summary>
        /// Returns the list of supported file formats
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <returns>Server list of file formats</returns>
        [WebMethod]
        public FileFormatDTO[] ListFileFormats(string accessKey)
        {

            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().ListFileFormats();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region IsFileFormatEnabledForUpload

        /// <summary>
        /// Returns true if the specified filename is of a supported file format
        /// </summary>
        /// <param name="loginContextId">Login Context Id</param>
        /// <param name="fileName">File name</param>
        /// <returns>true if file format name/value pairs</returns>
        [WebMethod]
        public bool IsFileFormatEnabledForUpload(string loginContextId, string fileName)
        {
            try
            {
                return GetBsInterface().IsFileFormatEnabledForUpload(FindLoginContext(loginContextId), fileName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GuessFileFormat

        /// <summary>
        /// Pick the correct file format.
        /// Returns null if the there is no matching file format in the server.
        /// Either one of the params can be empty string or null but not both.        
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="fileExtension">File extension</param>
        /// <param name="contentType">Content Type</param>
        /// <returns>File format or null</returns>
        [WebMethod]
        public FileFormatDTO GuessFileFormat(string accessKey, string fileExtension, string contentType)
        {

            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().GuessFileFormat(fileExtension, contentType);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListStatusCodes

        /// <summary>
        /// Returns the server list of status codes
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <returns>Server list of status codes</returns>
        [WebMethod]
        public StatusCodeDTO[] ListStatusCodes(string accessKey)
        {

            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().ListStatusCodes();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion


        //**************************
        // Emails
        //**************************
        #region SendGeneralEmail

        /// <summary>
        /// Send a custom email to the specified recipient using a general email notification for the server.
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="emailType">Email template type to use</param>
        /// <param name="senderEmail">Sender email; May be null</param>
        /// <param name="senderName">Sender name; May be null</param>
        /// <param name="emailTo">Receipient email</param>
        /// <param name="textblock1">Main textblock (included in email body)</param>
        /// <param name="textblock2">Optional textblock (included in email body)</param>
        /// <param name="textblock3">Optional textblock (included in email body)</param>
        [WebMethod]
        public void SendGeneralEmail(string accessKey, string emailType, string senderEmail,
                                     string senderName, string emailTo, string textblock1,
                                     string textblock2, string textblock3)
        {

            try
            {
                ValidateAccessKey(accessKey);
                GetBsInterface().SendGeneralEmail(emailType, senderEmail, senderName, emailTo, textblock1,
                    textblock2, textblock3);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        //**************************
        // Security Methods
        //**************************       

        #region ValidateTrustedClient

        /// <summary>
        /// Validates whether the specified access key is a trusted client. Returns true if the access key is trusted, false otherwise.
        /// </summary>
        /// <param name="accessKey">Access Key</param>        
        /// <param name="ipAddress">IP Address of the client</param>
        /// <param name="serviceRef">Identifies the service invoked by the client</param>
        [WebMethod]
        public void ValidateTrustedClient(string accessKey, string ipAddress, string serviceRef)
        {
            try
            {   
                ValidateAccessKey(accessKey);
                GetBsInterface().ValidateTrustedClient(accessKey, ipAddress, serviceRef);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Returns the list of system connectors
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <returns>System connectors</returns>
        [WebMethod]
        public SystemConnectorDTO[] ListSystemConnectors(string accessKey)
        {

            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().ListSystemConnectors();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Returns list of all login methods.
        /// </summary>
        /// <param name="accessKey"></param>
        /// <returns></returns>
        [WebMethod]
        public LoginMethodDTO[] ListLoginMethods(string accessKey)
        {
            try
            {
                ValidateAccessKey(accessKey);
                List<LoginMethodDTO> result = new List<LoginMethodDTO>();

                List<LoginMethod> loginMethods = _appMgr.AuthenticationMgr.LoginMethods;
                foreach (LoginMethod lm in loginMethods)
                {
                    result.Add(LoginMethodToDto(lm));
                }
                return result.ToArray();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private static LoginMethodDTO LoginMethodToDto(LoginMethod loginMethod)
        {
            return new LoginMethodDTO() { Name = loginMethod.FriendlyName, ExtSource = loginMethod.ExtSource, Authenticator = loginMethod.Authenticator};
        }

        /// <summary>
        /// Returns a single login method.   Caller provides ExtSource and Authenticator to query for.
        /// </summary>
        /// <param name="accessKey"></param>
        /// <param name="extSource"></param>
        /// <param name="authenticator"></param>
        /// <returns></returns>
        [WebMethod]
        public LoginMethodDTO GetLoginMethod(string accessKey, string extSource, string authenticator)
        {
            try
            {
                ValidateAccessKey(accessKey);
                LoginMethod loginMethod = _appMgr.AuthenticationMgr.LoginMethods.FirstOrDefault(l => l.ExtSource == extSource && l.Authenticator == authenticator);
                LoginMethodDTO loginMethodDto = LoginMethodToDto(loginMethod);
                // set SSO login url
                Uri ssoLoginUrl = _appMgr.AuthenticationMgr.GetSsoLoginUrl(new HttpContextWrapper(HttpContext.Current), loginMethod);
                loginMethodDto.LoginUrl = ssoLoginUrl?.AbsoluteUri;

                return loginMethodDto;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

        }

        #endregion

		//**************************
        // Participants
        //**************************
        #region FillParticipantColor

        /// <summary>
        /// Returns a list of colors for all the review participants (if any)
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="reviewId">Review Id</param>
        /// <returns>List of colors to be mapped by subject id</returns>
        [WebMethod]
        public XmlDocument FillParticipantColor(string accessKey, int reviewId)
        {
            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().FillParticipantsColor(reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetParticipantColor

        /// <summary>
        /// Returns the color for the specified review participant
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="subjectId">Subject Id</param>
        /// <param name="colorMap">Color Mapping as returned by FillParticipantColor</param>
        /// <returns>Color</returns>
        [WebMethod]
        public string GetParticipantColor(string accessKey, int subjectId, XmlDocument colorMap)
        {
            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().GetParticipantsColor(subjectId, colorMap);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion   
        
        ///<summary>
        /// Returns a list of Permission Sets according to permission type (workgroup or office)
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="permissionType">Permission Type (workgroup or office)</param>
        /// <returns>Permission Sets</returns>
        [WebMethod]
        public PermissionSetDTO[] ListPermissionSets(string accessKey, string permissionType)
        {
            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().ListPermissionSets(permissionType);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #region GenerateReport

        /// <summary>
        /// Returns the report in html format
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="reportType">Report Name</param>
        /// <param name="paramObject">Parameters</param>
        /// <returns>Report in html</returns>
        [WebMethod]
        public string GenerateReport(string loginContextId, string reportType, ReportParamsDTO reportParams)
        {
            try
            {
                return GetBsInterface().GenerateReport(FindLoginContext(loginContextId), reportType, reportParams);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        ///<summary>
        /// Returns the default reason based on reasonCode. Either it will retrive default reason from file,
        /// or from a workgroup setting. (if setting exist, it will retrive from the setting).
        /// </summary>
        /// /// <param name="loginContextId">Login context id</param>
        /// <param name="reasonCode">Reason Code</param>
        /// <param name="reviewId">Review Id</param>
        [WebMethod]
        public string ReviewDefaultReason(string loginContextId, string reasonCode, int reviewId)
        {
            try
            {
                return GetBsInterface().ReviewDefaultReason(FindLoginContext(loginContextId), reasonCode, reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
		
		[WebMethod]
        /// <summary>
        /// Returns an encrypted password
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="password">Password</param>>
        /// <returns>Encrypted password</returns>
        public string EncryptPassword(string loginContextId, string password)
        {
            try
            {
                return GetBsInterface().EncryptPassword(FindLoginContext(loginContextId), password);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #region SaveSubject
        /// <summary>
        /// Creates or modifies a user based on the given username
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="dto">User Dto</param>
        /// <exception cref="TaraSoapException">Signals invalid input - either because the data provided is invalid, or the user to be modified is not found.</exception>
        [WebMethod]
        public int SaveSubject(string loginContextId, SubjectDTO dto)
        {
            try
            {
                return GetBsInterface().SaveSubject(FindLoginContext(loginContextId), dto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DeleteSubject

        /// <summary>
        /// Removes a user from the database
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="subjectId">Subject id</param>
        /// <exception cref="TaraSoapException">Signals invalid input - either because the subject id is not found, user tried to delete them self, or user been deleted was from a external extsource.</exception>
        [WebMethod]
        public void DeleteSubject(string loginContextId, int subjectId)
        {
            try
            {
                GetBsInterface().DeleteSubject(FindLoginContext(loginContextId), subjectId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region SaveSubjectExtSource
        /// <summary>
        /// Modify a user's credentials, but keeps the current password if not specified.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="subjectid">Subject id</param>
        /// <param name="subjectExtSourceDTO">Subject extsource dto</param>
        /// <param name="password">password</param>
        /// <param name="neverSendEmail">true or false</param>  
        /// <returns></returns>
        /// <exception cref="TaraSoapException">Signals invalid input - either because the username is not found, or id is found but has blank password</exception>
        [WebMethod]
        public int SaveSubjectExtSource(string loginContextId, int subjectid, SubjectExtSourceDTO subjectExtSourceDTO, string password, bool neverSendEmail)
        {
            try
            {
                return GetBsInterface().SaveSubjectExtSource(FindLoginContext(loginContextId), subjectid, subjectExtSourceDTO, password, neverSendEmail);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DeleteSubjectExtSource

        /// <summary>
        /// Removes the association of a workgroup and sub-workgroups to all subjects linked to the current external workgroup
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="subjectExtSourceId">Subject extsource id</param>
        /// <exception cref="TaraSoapException">Signals when there is no existing subjectextsource </exception>
        [WebMethod]
        public void DeleteSubjectExtSource(string loginContextId, int subjectExtSourceId)
        {
            try
            {
                GetBsInterface().DeleteSubjectExtSource(FindLoginContext(loginContextId), subjectExtSourceId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region IsWorkgroupMonitor

        /// <summary>
        /// Check if the user is a workgroup monitor of his main workgroup.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <returns>true if this user has a workgroup admin role.</returns>        
        [WebMethod]
        public bool IsWorkgroupMonitor(string loginContextId)
        {
            try
            {
                return GetBsInterface().IsWorkgroupMonitor(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region IsWorkgroupAdmin
        /// <summary>
        /// Check if the user is a workgroup administrator the user's main workgroup.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>        
        /// <returns>true if this user has a workgroup admin role.</returns>
        [WebMethod]
        public bool IsWorkgroupAdmin(string loginContextId)
        {
            try
            {
                return GetBsInterface().IsWorkgroupAdmin(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Check if the user is a workgroup administrator of a specified workgroup.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>        
        /// <param name="workgroupId">Workgroup id</param>
        /// <returns>true if this user has a workgroup admin role.</returns>
        [WebMethod]
        public bool IsWorkgroupAdmin2(string loginContextId, int workgroupId)
        {
            try
            {
                return GetBsInterface().IsWorkgroupAdmin(FindLoginContext(loginContextId), workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region IsUserOwner

        /// <summary>
        /// Check if the user is a user owner of their home workgroup.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>                
        /// <param name="homeWorkgroupId">Workgroup id</param>
        /// <returns>true if this user is a userowner of that specified workgroupid.</returns>
        [WebMethod]
        public bool IsUserOwner(string loginContextId, int homeWorkgroupId)
        {
            try
            {
                return GetBsInterface().IsUserOwner(FindLoginContext(loginContextId), homeWorkgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region IsSysAdmin

        /// <summary>
        /// Check if the user is System Administrator
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <returns></returns>
        [WebMethod]
        public bool IsSysAdmin(string loginContextId)
        {
            try
            {
                return GetBsInterface().IsSysAdmin(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Check wther system is in login only mode.   System is login only when sysadmin mode is being used,
        /// and there are no master licenses existing.
        /// 
        /// In login only mode, the only allowed feature is unlocking licenses.
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool IsSysAdminLoginOnly()
        {
            try
            {
                return GetBsInterface().IsSysAdminLoginOnly();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region IsMasterLicenseAdminForCurrentWorkgroup

        /// <summary>
        /// Check if the user is a is License Admin at root workgroup
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <returns></returns>
        [WebMethod]
        public bool IsMasterLicenseAdminForCurrentWorkgroup(string loginContextId)
        {
            try
            {
                return GetBsInterface().IsMasterLicenseAdminForCurrentWorkgroup(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Check if the user is a is License Admin at specified workgroup
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="workgroupId">Workgroup id</param>
        /// <returns></returns>
        [WebMethod]
        public bool IsMasterLicenseAdminForWorkgroup(string loginContextId, int workgroupId)
        {
            try
            {
                return GetBsInterface().IsMasterLicenseAdminForWorkgroup(FindLoginContext(loginContextId), workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region IsAuthorForWorkgroup

        /// <summary>
        /// Determines if the current user is an author for the specified workgroup
        /// This check searches up the workgroup heirarchy to see if the current user is an author
        /// for a higher workgroup that would include the specified workgroup.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="workgroupId">Workgroup id</param>
        [WebMethod]
        public bool IsAuthorForWorkgroup(string loginContextId, int workgroupId)
        {
            try
            {
                return GetBsInterface().IsAuthorForWorkgroup(FindLoginContext(loginContextId), workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region UserNameExists

        /// <summary>
        /// Returns true if a subject extsource with the specified username exist
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="username">Subject's user name</param>
        /// <returns>true if user name exist</returns>
        [WebMethod]
        public bool UserNameExists(string loginContextId, string username)
        {
            try
            {
                return GetBsInterface().UserNameExists(FindLoginContext(loginContextId), username);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DeleteWorkgroupMember
        /// <summary>
        /// Deletes a workgroup membership.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="workgroupMemberId">Workgroup member id</param>        
        [WebMethod]
        public void DeleteWorkgroupMember(string loginContextId, int workgroupMemberId)
        {
            try
            {
                GetBsInterface().DeleteWorkgroupMember(FindLoginContext(loginContextId), workgroupMemberId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        # region GetNBSPReplacementEntity
        /// <summary>
        /// Get the replacement entity for NBSP
        /// </summary>
        /// <param name="loginContextId">Login Context Id</param>
        /// <returns>Replacement entity</returns>
        /// <exception cref="TaraSoapException">Thrown if Login Context is not found</exception>
        [WebMethod]
        public string GetNBSPReplacementEntity(string loginContextId)
        {

            try
            {
                return GetBsInterface().GetNBSPReplacementEntity(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion 
        #region GetSubject
        /// <summary>
        /// Return user's info
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="subjectId">Subject Id</param>
        /// <returns>user info</returns>
        [WebMethod]
        public SubjectDTO GetSubject(string loginContextId, int subjectId)
        {
            try
            {
                return GetBsInterface().GetSubject(FindLoginContext(loginContextId), subjectId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        [WebMethod]
        public SubjectDTO GetSubject1(string loginContextId, int subjectId, bool populateSubjectExtSources)
        {
            try
            {
                return GetBsInterface().GetSubject(FindLoginContext(loginContextId), subjectId, populateSubjectExtSources);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetSubjectByEmail

        /// <summary>
        /// Return user's info based on the email, this is prefered default extsource in tara.
        /// if there is no user found with this email it will return null.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="emailAddress">Email Address</param>
        /// <returns>user's info</returns>
        [WebMethod]
        public SubjectDTO GetSubjectByEmail(string loginContextId, string emailAddress)
        {
            try
            {
                return GetBsInterface().GetSubjectByEmail(FindLoginContext(loginContextId), emailAddress);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        [WebMethod]
        public SubjectDTO GetSubjectByEmail1(string loginContextId, string emailAddress, string extSource)
        {
            try
            {
                return GetBsInterface().GetSubjectByEmail(FindLoginContext(loginContextId), emailAddress, extSource);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetSubjectBySubjectRef

        /// <summary>
        /// Return user's info based on subjectref using prefered extsource. If special extsource is needed, 
        /// second overload needs to be used.
        /// If no users where found it will return null.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="subjectRef">Subject Ref</param>
        /// <returns>user's info</returns>
        [WebMethod]
        public SubjectDTO GetSubjectBySubjectRef(string loginContextId, string subjectRef)
        {
            try
            {
                return GetBsInterface().GetSubjectBySubjectRef(FindLoginContext(loginContextId), subjectRef);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        [WebMethod]
        public SubjectDTO GetSubjectBySubjectRef1(string loginContextId, string subjectRef, string extSource)
        {
            try
            {
                return GetBsInterface().GetSubjectBySubjectRef(FindLoginContext(loginContextId), subjectRef, extSource);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        [WebMethod]
        public SubjectDTO GetSubjectBySubjectRef2(string loginContextId, string subjectRef, string extSource, bool populateSubjectExtSources)
        {
            try
            {
                return GetBsInterface().GetSubjectBySubjectRef(FindLoginContext(loginContextId), subjectRef, extSource, populateSubjectExtSources);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetSubjectBySubjectExtSourceId

        /// <summary>
        /// Return user's subject info
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="subjectExtSourceId">subjectext source id</param>
        /// <returns>user info dto</returns>
        [WebMethod]
        public SubjectDTO GetSubjectBySubjectExtSourceId(string loginContextId, int subjectExtSourceId)
        {
            try
            {
                return GetBsInterface().GetSubjectBySubjectExtSourceId(FindLoginContext(loginContextId), subjectExtSourceId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetSubjectEditRoleByEditId

        /// <summary>
        /// Return user's edit rolebyedit id
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="editId">edit edit id</param>
        /// <returns>user info dto</returns>
        [WebMethod]
        public EditRoleDTO GetSubjectEditRoleByEditId(string loginContextId, int editId)
        {
            try
            {
                return GetBsInterface().GetSubjectEditRoleByEditId(FindLoginContext(loginContextId), editId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        ///<summary>
        /// Returns the date/time for the current culture.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="date">Invariant Date</param>
        /// <param name="showTime">Show time</param>
        [WebMethod]
        public string FormatDateForDisplay(string loginContextId, DateTime date, bool showTime)
        {
            try
            {
                return GetBsInterface().FormatDateForDisplay(FindLoginContext(loginContextId), date, showTime);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        //**************************
        // Workgroup
        //**************************

        #region SaveWorkgroupMember
        /// <summary>
        /// Modify a user, add user to a workgroup, and set role
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>        
        /// <param name="ddto">Workgroup member dto (includes the subject id and workgroup id to be updated)</param>
        [WebMethod]
        public int SaveWorkgroupMember(string loginContextId, WorkgroupMemberDTO ddto)
        {
            try
            {
                return GetBsInterface().SaveWorkgroupMember(FindLoginContext(loginContextId), ddto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        //**************************
        // Folder
        //**************************
        #region ListFolders

        /// <summary>
        /// Returns a list of descendent folders for the specified folder
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="workgroupId">Workgroup Id; Required if FolderId = 0</param>
        /// <param name="folderId">Folder Id; Required if WorkgroupId = 0</param>
        /// <returns>Subfolders</returns>
        [WebMethod]
        public FolderDTO[] ListFolders(string loginContextId, int workgroupId, int folderId)
        {
            try
            {
                return GetBsInterface().ListFolders(FindLoginContext(loginContextId), workgroupId, folderId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetFolder
        /// <summary>
        /// Retrieves the specified folder
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="folderId">Folder Id</param>        
        /// <returns>Folder</returns>
        [WebMethod]
        public FolderDTO GetFolder(string loginContextId, int folderId)
        {
            try
            {
                return GetBsInterface().GetFolder(FindLoginContext(loginContextId), folderId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetFolderPath
        /// <summary>
        /// Returns the hierarchy from the root down to the specified folder
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="folderId">Folder Id</param>      
        [WebMethod]
        public FolderDTO[] GetFolderPath(string loginContextId, int folderId)
        {
            try
            {
                return GetBsInterface().GetFolderPath(FindLoginContext(loginContextId), folderId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region SaveFolder

        /// <summary>
        /// Saves the folder
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="dto">Folder Dto</param>
        /// <returns>Folder Id</returns>
        [WebMethod]
        public int SaveFolder(string loginContextId, FolderDTO dto)
        {
            try
            {
                return GetBsInterface().SaveFolder(FindLoginContext(loginContextId), dto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region RemoveFolder
        /// <summary>
        /// Deletes the folder including all the reviews and documents in it
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="folderId">folder id</param>        
        [WebMethod]
        public void DeleteFolder(string loginContextId, int folderId)
        {
            try
            {
                GetBsInterface().DeleteFolder(FindLoginContext(loginContextId), folderId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        //**************************
        // Reviews
        //**************************
        #region SaveReview
        /// <summary>
        /// Creates or Modfies a review.
        /// For new reviews, the Id should be 0.
        /// The status needs to be either Published or Prepare.    
        /// Create a subreview using SaveSubReview.
        /// </summary>
        /// /// <param name="loginContextId">Login context id</param>
        /// <param name="dto">Review Dto</param>
        /// <returns>Id of the Review is returned.</returns>
        [WebMethod]
        public int SaveReview(string loginContextId, ReviewDTO dto)
        {
            try
            {
                return GetBsInterface().SaveReview(FindLoginContext(loginContextId), dto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetSearchReview
        /// <summary>
        /// Returns a review by Id only if the value given are the same as the workgroupId, doesn't depend on the login context's workgroupId.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>        
        /// <param name="reviewId">Review Id</param>
        /// <param name="workgroupId">Workgroup id</param>
        /// <returns>Review</returns>
        [WebMethod]
        public ReviewDTO GetSearchReview(string loginContextId, int reviewId, int workgroupId)
        {
            try
            {
                return GetBsInterface().GetSearchReview(FindLoginContext(loginContextId), reviewId, workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetReview
        /// <summary>
        /// Returns a review by Id
        /// </summary>
        /// <param name="loginContextId">Login context id</param>        
        /// <param name="reviewId">Review Id</param>        
        /// <returns>Review</returns>
        [WebMethod]
        public ReviewDTO GetReview(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().GetReview(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListReviews
        /// <summary>
        /// Returns the reviews matching the specified parameters
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="listReviewDto">List review parameters</param>
        /// <returns>Reviews</returns>
        [WebMethod]
        public ReviewDTO[] ListReviews(string loginContextId, ListReviewDTO listReviewDto)
        {
            try
            {
                return GetBsInterface().ListReviews(FindLoginContext(loginContextId), listReviewDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
       #endregion

        #region ListChildReviews

        /// <summary>
        /// Returns a list of child reviews for the specified review Id
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">Review Id</param>
        /// <param name="includeDeleted">Specifies whether to include deleted child reviews</param>
        /// <returns>Child review</returns>
        [WebMethod]
        public ReviewDTO[] ListChildReviews(string loginContextId, int reviewId, bool includeDeleted)
        {
            try
            {
                return GetBsInterface().ListChildReviews(FindLoginContext(loginContextId), reviewId, includeDeleted);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        #region SaveSubReview
        /// <summary>
        /// Create a subreview based on a current review.
        /// User needs to have a take control permission type or the owner of the review.
        /// </summary>
        /// /// <param name="loginContextId">Login context id</param>
        /// <param name="reviewId">Review Id</param>
        /// <param name="subReviewWorkgroupId">SubReviewWorkgroupId</param>
        /// <returns>Id of the Review is returned.</returns>
        [WebMethod]
        public int SaveSubReview(string loginContextId, int reviewId, int subReviewWorkgroupId)
        {
            try
            {
                return GetBsInterface().SaveSubReview(FindLoginContext(loginContextId), reviewId, subReviewWorkgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion


        #region DeleteReview
        /// <summary>
        /// Marks a review as deleted.  Does not remove it from the system.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">review id</param>        
        [WebMethod]
        public void DeleteReview(string loginContextId, int reviewId)
        {
            try
            {
                GetBsInterface().DeleteReview(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region RestoreReview

        /// <summary>
        /// Restores a deleted review to non-deleted state
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">review id</param>        
        [WebMethod]
        public void RestoreReview(string loginContextId, int reviewId)
        {
            try
            {
                GetBsInterface().RestoreReview(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        #region SendReconciliationEmails
        /// <summary>
        /// Sends all pending reconciliation emails
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">review id</param>        
        [WebMethod]
        public void SendReconciliationEmails(string loginContextId, int reviewId)
        {
            try
            {
                GetBsInterface().SendReconciliationEmails(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ChangeReviewOwner

        /// <summary>
        /// Creates a new author user subject for the specified participant and sets newOwner as the review OwnerId.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">Review id</param>
        /// <param name="newOwnerId">New owner Id</param>
        /// <returns>New subject Id for new Author</returns>
        [WebMethod]
        public string ChangeReviewOwner(string loginContextId, int reviewId, int newOwnerId)
        {
            try
            {
                return GetBsInterface().ChangeReviewOwner(FindLoginContext(loginContextId), reviewId, newOwnerId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Create diff document based on 2 original documents.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="oldDocumentId">Old document</param>
        /// <param name="newDocumentId">New document</param>        
        [WebMethod]
        public int CreateDiffDocument(string loginContextId, int oldDocumentId, int newDocumentId)
        {
            try
            {
                return GetBsInterface().CreateDiffDocument(FindLoginContext(loginContextId), oldDocumentId,newDocumentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #region SaveAutoLink
        [WebMethod]
        public void SaveAutoLink(string loginContextId, int reviewId, int linkedReviewId)
        {
            try
            {
                GetBsInterface().SaveAutoLink(FindLoginContext(loginContextId), reviewId, linkedReviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetAutoLink
        [WebMethod]
        public int GetAutoLink(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().GetAutoLink(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        //**************************
        // Documents
        //**************************
        #region SaveReviewDocSequence

        /// <summary>
        /// Saves document image.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">Review Id</param>
        /// <param name="lstDocumentSequenceDTO">List of documentsequencedto</param>
        [WebMethod]
        public bool SaveReviewDocSequence(string loginContextId, int reviewId, DocumentSequenceDTO[] lstDocumentSequenceDTO)
        {
            try
            {
                return GetBsInterface().SaveReviewDocSequence(FindLoginContext(loginContextId), reviewId, lstDocumentSequenceDTO);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region SaveDocument
        /// <summary>
        /// Creates or Modifies a document to the database.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="documentDto">Document Dto</param>
        /// <param name="reviewDocumentDto">Review document Dto</param>
        /// <param name="fileContents">Document contents</param>
        /// <returns>Document id</returns>
        [WebMethod]
        public int SaveDocument(string loginContextId, DocumentDTO documentDto, ReviewDocumentDTO reviewDocumentDto, FileContentDTO[] fileContents)
        {
            try
            {
                return GetBsInterface().SaveDocument(FindLoginContext(loginContextId), documentDto, reviewDocumentDto, fileContents);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region SaveCommentAttachment
        /// <summary>
        /// Save document attached to comment
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="documentDto">Document Dto</param>
        /// <param name="fileContents">Document contents</param>
        /// <returns>Document id</returns>
        [WebMethod]
        public int SaveCommentAttachment(string loginContextId, DocumentDTO documentDto, FileContentDTO[] fileContents)
        {
            try
            {
                return GetBsInterface().SaveCommentAttachment(FindLoginContext(loginContextId), documentDto, fileContents);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region DeleteDocument
        /// <summary>
        /// Removes a document from the database.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="documentId">Document id</param>        
        [WebMethod]
        public void DeleteDocument(string loginContextId, int documentId)
        {
            try
            {
                GetBsInterface().DeleteDocument(FindLoginContext(loginContextId), documentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DeleteReviewDocument
        /// <summary>
        /// Deletes a review document 
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">Review id</param>
        /// <param name="documentId">Document id</param>
        [WebMethod]
        public void DeleteReviewDocument(string loginContextId, int reviewId, int documentId)
        {
            try
            {
                GetBsInterface().DeleteReviewDocument(FindLoginContext(loginContextId), reviewId, documentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetDocument

        /// <summary>
        /// Returns the specified document
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="documentId">Document Id</param>
        /// <returns>Document</returns>
        [WebMethod]
        public DocumentDTO GetDocument(string loginContextId, int documentId)
        {
            try
            {
                return GetBsInterface().GetDocument(FindLoginContext(loginContextId), documentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        [WebMethod]
        public DocumentDTO GetDocument2(string loginContextId, int documentId, int reviewId)
        {
            try
            {
                return GetBsInterface().GetDocument(FindLoginContext(loginContextId), documentId,reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion



        #region GetReviewDocument
        /// <summary>
        /// Returns the specified review document
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">Review Id</param>
        /// <param name="documentId">Document Id</param>        
        /// <returns>Review Document</returns>
        [WebMethod]
        public ReviewDocumentDTO GetReviewDocument(string loginContextId, int reviewId, int documentId)
        {
            try
            {
                return GetBsInterface().GetReviewDocument(FindLoginContext(loginContextId), reviewId, documentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetDocumentContents
        /// <summary>
        /// Returns the contents of the specified document.  This returns the document in WordML, and includes
        /// review markup such as formatting and translations.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="docMarkUpParamsDto">Document Mark Up detail</param>
        /// <returns>Document contents</returns>
        [WebMethod]
        public byte[] GetDocumentContents(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                GetBsInterface().GetDocumentContents(FindLoginContext(loginContextId), docMarkUpParamsDTO, ms);
                return ms.ToArray();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }


        }
        #endregion

        #region isPdfDocumentEditable
        /// <summary>
        /// The document stored on the server originally a PDF document. 
        /// </summary>
        /// <param name="loginContextId">The login context Id</param>
        /// <param name="formatName">File Format</param>
        /// <param name="documentId">The Document Id</param>
        /// <param name="modificationCount">Modification no.</param>
        /// <returns></returns>
        [WebMethod]
        public bool isPdfDocumentWithMap(string loginContextId, string formatName, int documentId, int modificationCount)
        {
            try
            {
                return GetBsInterface().isPdfDocumentWithMap(FindLoginContext(loginContextId), formatName, documentId,modificationCount);
 
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetEditVersion

        /// <summary>
        /// Gets the edit version.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="editVersionId">Edit version id</param>
        /// <returns>Get the edit.</returns>
        [WebMethod]
        public EditVersionDTO GetEditVersion(string loginContextId, int editVersionId)
        {
            try
            {
                return GetBsInterface().GetEditVersion(FindLoginContext(loginContextId), editVersionId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ProcessEditVersion
        [WebMethod]
        public EditVersionDTO ProcessEditVersion(string loginContextId, int editId, int editVersionId, string status, XmlDocument xdoc, string fileName)
        {
            try
            {
                return GetBsInterface().ProcessEditVersion(FindLoginContext(loginContextId), editId, editVersionId, status, xdoc, fileName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetShortReconReportAsWord

        /// <summary>
        /// Returns the reconciliation report for the specified review in Word format using pagebreaks or Content Controls.  
        /// This version does not do any formatting on the comment text.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="commentSelection">Comment Search filter specification as Xml doc</param>
        /// <param name="supportRichText">indication of whether repordisplay column to support richtext or not</param>
        /// <param name="reviewId">Review id</param>
        /// <param name="doc">Document details</param>
        /// <returns>Html formatted recon report</returns>
        [WebMethod]
        public byte[] GetShortReconReportAsWord(string loginContextId, XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                GetBsInterface().GetShortReconReportAsWord(FindLoginContext(loginContextId), commentSelection, reviewId, supportRichText, paramDto, ms);
                return ms.ToArray();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion


        #region GetReconReportAsWord

        /// <summary>
        /// Returns the reconciliation report for the specified review in Word format using pagebreaks or Content Controls.  
        /// This version will do formatting on the comment text.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="commentSelection">Comment Search filter specification as Xml doc</param>
        /// <param name="supportRichText">indication of whether repordisplay column to support richtext or not</param>
        /// <param name="reviewId">Review id</param>
        /// <param name="doc">Document details</param>
        /// <returns>Html formatted recon report</returns>
        [WebMethod]
        public byte[] GetReconReportAsWord(string loginContextId, XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                GetBsInterface().GetReconReportAsWord(FindLoginContext(loginContextId), commentSelection, reviewId, supportRichText, paramDto, ms);
                return ms.ToArray();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListReviewDocuments

        /// <summary>
        /// Returns all documents (and review info) for the specified review
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">Review Id</param>
        /// <param name="includeReferenceOnly">Specifies whether to include referenceonly documents</param>
        /// <param name="includeNonPrepared">Specifies whether to include documents not yet flagged as prepared</param>
        /// <returns>Documents details</returns>
        [WebMethod]
        public ReviewDocumentDTO[] ListReviewDocuments(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared)
        {
            try
            {
                return GetBsInterface().ListReviewDocuments(FindLoginContext(loginContextId),
                    reviewId, includeReferenceOnly, includeNonPrepared);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListReviewDocumentsForDocument
        /// <summary>
        /// Returns all documents (and review info) for the specified Document
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="documentId">Document Id</param>
        /// <returns>Documents details</returns>
        [WebMethod]
        public ReviewDocumentDTO[] ListReviewDocumentsForDocument(string loginContextId, int documentId)
        {
            try
            {
                return GetBsInterface().ListReviewDocumentsForDocument(FindLoginContext(loginContextId),
                    documentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ListReviewDocumentsForCloning
        /// <summary>
        /// Returns all documents (and review info) for the specified review intended for cloning in a subreview
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="reviewId">Review Id</param>
        /// <returns>Documents details</returns>
        [WebMethod]
        public ReviewDocumentDTO[] ListReviewDocumentsForCloning(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().ListReviewDocumentsForCloning(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListDocuments
        /// <summary>
        /// Returns all documents  for the specified review
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">Review Id</param>
        /// <param name="includeReferenceOnly">Specifies whether to include referenceonly documents</param>
        /// <returns>Documents details</returns>
        [WebMethod]
        public DocumentDTO[] ListDocuments(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared)
        {
            try
            {
                return GetBsInterface().ListDocuments(FindLoginContext(loginContextId), 
                    reviewId,  includeReferenceOnly, includeNonPrepared);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListDocuments
        /// <summary>
        /// Returns all documents and review info for the specified folder
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="workgroupId">Workgroup Id; Required if FolderId = 0</param>
        /// <param name="folderId">Folder Id; Required if WorkgroupId = 0</param>
        /// <returns>Documents details</returns>
        [WebMethod]
        public DocumentDTO[] ListDocuments1(string loginContextId, int workgroupId, int folderId)
        {
            try
            {
                return GetBsInterface().ListDocuments(FindLoginContext(loginContextId), workgroupId, folderId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ListWordControls
        [WebMethod]
        public WordControlDTO[] ListWordControls(string loginContextId, int reviewId, int documentId)
        {
            try
            {
                return GetBsInterface().ListWordControls(FindLoginContext(loginContextId), reviewId, documentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetTableOfContents

        /// <summary>
        /// Returns generated table of contents from titles (URL tags) in the document
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">Review Id</param>
        /// <param name="documentId">Document Id</param>
        /// <returns>Table of contents</returns>
        [WebMethod]
        public XmlElement GetTableOfContents(string loginContextId, int documentid, int reviewId)
        {
            try
            {
                return GetBsInterface().GetTableOfContents(FindLoginContext(loginContextId),documentid,reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetImageFromDocument

        /// <summary>
        /// Returns the image with the specified image Id (style attribute in WordML)
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="documentId">Document ID</param>
        /// <param name="modificationCount">Modification number</param>
        /// <param name="imageId">Image Id as specified in WordML</param>
        /// <returns>Image</returns>
        [WebMethod]
        public FileContentDTO GetImageFromDocument(string loginContextId, int documentId, int modificationCount, string imageId)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                FileContentDTO fileContentDto =
                    GetBsInterface().GetImageFromDocument(FindLoginContext(loginContextId),
                    documentId, modificationCount, imageId, ms);
                fileContentDto.Data = ms.ToArray();
                return fileContentDto;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetParagraphText
        /// <summary>
        /// Returns the text for the specified paragraph
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="documentId">Document Id</param>
        /// <param name="paragraphId">Paragraph Id</param>
        /// <returns>Paragraph text</returns>
        [WebMethod]
        public string GetParagraphText(string loginContextId, int documentId, string paragraphId)
        {
            try
            {
                return GetBsInterface().GetParagraphText(FindLoginContext(loginContextId),
                    documentId, paragraphId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetHeaderText

        /// <summary>
        /// Returns the text for the specified header
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="documentId">Document Id</param>
        /// <param name="paragraphId">Paragraph Id</param>
        /// <returns>Paragraph text</returns>
        [WebMethod]
        public string GetHeaderText(string loginContextId, int documentId, string paragraphId)
        {
            try
            {
                return GetBsInterface().GetHeaderText(FindLoginContext(loginContextId),
                    documentId, paragraphId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetTitleText
        /// <summary>
        /// Returns the text for the specified title (URL tag)
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="documentId">Document Id</param>
        /// <param name="paragraphId">Paragraph Id</param>
        /// <returns>Title text</returns>
        [WebMethod]
        public string GetTitleText(string loginContextId, int documentId, string paragraphId)
        {
            try
            {
                return GetBsInterface().GetTitleText(FindLoginContext(loginContextId),
                    documentId, paragraphId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion        

        #region GetReconcileReport
        [WebMethod]
        public XmlElement GetReconcileReport(string loginContextId, ListCommentParamsDTO param, bool showLinks, bool unformatted)
        {
            try
            {
                return GetBsInterface().GetReconcileReport(FindLoginContext(loginContextId), param, showLinks, unformatted);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion


        #region GenerateAuditReport
        /// <summary>
        /// Returns the audit report for the specified document
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="documentId">Document Id</param>
        /// <param name="filter">Audit report filter</param>
        /// <returns>Audit report</returns>
        /// <exception cref="TaraSoapException">Signals the command has failed</exception>
        [WebMethod]
        public XmlElement GenerateAuditReport(string loginContextId, int documentId, int reviewId, XmlElement options)
        {
            try
            {
                return GetBsInterface().GenerateAuditReport(FindLoginContext(loginContextId),
                    documentId, reviewId, options);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        //**************************
        // Participants
        //**************************
        #region GetParticipant


        /// <summary>
        /// Returns a review participant for the specified review and subject.  
        /// This is typically the way to retrieve the review with role info for the specified subject.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="participantId">Participant Id</param>
        /// <param name="includeReviewDto">Flag to indicate whether to get the review dto</param>
        /// <returns>Participant</returns>
        [WebMethod]
        public ParticipantDTO GetParticipant(string loginContextId, int participantId, bool includeReviewDto)
        {
            try
            {
                return GetBsInterface().GetParticipant(FindLoginContext(loginContextId), participantId, includeReviewDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Returns a review participant for the specified review and subject.  
        /// This is typically the way to retrieve the review with role info for the specified subject.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">Review Id</param>
        /// <param name="subjectId">Subject Id</param>
        /// <param name="includeReviewDto">Flag to indicate whether to get the review dto</param>
        /// <returns>Participant</returns>
        [WebMethod]
        public ParticipantDTO GetParticipant1(string loginContextId, int reviewId, int subjectId, bool includeReviewDto)
        {
            try
            {
                return GetBsInterface().GetParticipant(FindLoginContext(loginContextId), reviewId, subjectId, includeReviewDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListParticipants

        /// <summary>
        /// Returns all participants for the specified review.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">Review Id</param>
        /// <param name="includeSubjectDto">Flag to indicate whether to get the subject dto</param>
        /// <returns>Participants</returns>
        [WebMethod]
        public ParticipantDTO[] ListParticipants(string loginContextId, int reviewId, bool includeSubjectDto)
        {
            try
            {
                return GetBsInterface().ListParticipants(FindLoginContext(loginContextId), reviewId, includeSubjectDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        /// <summary>
        /// Returns all reviews for the specified subject
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="listParticipantParamsDto">List Participant Parameters</param>
        /// <returns>Reviews</returns>
        [WebMethod]
        public ParticipantDTO[] ListParticipantsBySubject(string loginContextId, ListParticipantParamsDTO listParticipantParamsDto)
        {
            try
            {
                return GetBsInterface().ListParticipantsBySubject(FindLoginContext(loginContextId), listParticipantParamsDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ListParticipantsParagraphWatch
        /// <summary>
        /// Returns all participants in the email queue and has watchparagraph permisions.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">Review ID</param>
        /// <param name="documentId">Document ID</param>
        /// <param name="paragraphId">Paragraph ID</param>
        /// <returns>Participants</returns>
        [WebMethod]
        public ParticipantDTO[] ListParticipantsParagraphWatch(string loginContextId, int reviewId, int documentId, string paragraphId)
        {
            try
            {
                return GetBsInterface().ListParticipantsParagraphWatch(FindLoginContext(loginContextId), reviewId, documentId, paragraphId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion + GetSubjectParagraphWatch

        #region SaveParticipant
        /// <summary>
        /// Saves the review Participant
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="participantDto">Participant Dto</param>
        /// <returns>Participant Id</returns>
        [WebMethod]
        public int SaveParticipant(string loginContextId, ParticipantDTO participantDto)
        {
            try
            {
                return GetBsInterface().SaveParticipant(FindLoginContext(loginContextId), participantDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DeleteParticipant
        /// <summary>
        /// Deletes a review participanth
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="participantId">Participant Id</param>        
        [WebMethod]
        public void DeleteParticipant(string loginContextId, int participantId)
        {
            try
            {
                GetBsInterface().DeleteParticipant(FindLoginContext(loginContextId), participantId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetParticipantsSubReviewCountByReviewId

        /// <summary>
        /// Get total number of subreviews where the subject is a participant.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>        
        /// <param name="subjectId">Subject Id</param>
        /// <param name="reviewId">master review Id</param>
        /// <param name="excludeCompletedReview">Specifies whether to exclude Completed Reviews</param>
        /// <returns>Count</returns>
        [WebMethod]
        public int GetParticipantsSubReviewCountByReviewId(string loginContextId, int subjectId, int reviewId, bool excludeCompletedReview)
        {
            try
            {
                return GetBsInterface().GetParticipantsSubReviewCountByReviewId(FindLoginContext(loginContextId), subjectId, reviewId, excludeCompletedReview);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region DistLists

        #region ListDistLists



        /// <summary>
        /// Returns a list of distribution lists for workgroup and subject (if subject is specified, 
        /// only the owned dist lists are included).
        /// Call ListAlldistLists to get all public dist lists across workgroups.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="workgroupId">Workgroup id</param>
        /// <param name="subjectId">Subject Id</param>
        [WebMethod]
        public DistListDTO[] ListDistLists(string loginContextId, int workgroupId, int subjectId)
        {
            try
            {
                return GetBsInterface().ListDistLists(FindLoginContext(loginContextId), workgroupId, subjectId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        /// <summary>
        /// Returns a list of distribution lists for workgroup, including members
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="workgroupId">Workgroup id</param>        
        [WebMethod]
        public DistListDTO[] ListDistLists1(string loginContextId, int workgroupId)
        {
            try
            {
                return GetBsInterface().ListDistLists(FindLoginContext(loginContextId), workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ListAllDistLists

        /// <summary>
        /// Lists all distlist for all workgroup where the subject has access to.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <returns>a list of distribution lists that is accessible by the owner or is public</returns>
        [WebMethod]
        public DistListDTO[] ListAllDistLists(string loginContextId)
        {
            try
            {
                return GetBsInterface().ListAllDistLists(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ListDistLists

        /// <summary>
        /// Returns a list of all available distribution lists for the specified workgroup.
        /// ParentId (prior to 5.1)
        /// </summary>
        [WebMethod]
        public DistListDTO[] ListAllDistLists2(string loginContextId, int workgroupId)
        {
            try
            {
                return GetBsInterface().ListAllDistLists(FindLoginContext(loginContextId), workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetDistList


        /// <summary>
        /// Returns the specified distribution list.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="distlistid">Dist List id</param>        
        [WebMethod]
        public DistListDTO GetDistList(string loginContextId, int distlistid)
        {
            try
            {
                return GetBsInterface().GetDistList(FindLoginContext(loginContextId), distlistid);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region SaveDistList


        /// <summary>
        /// Save the specified distribution list.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="dto">Dist List id</param>
        [WebMethod]
        public int SaveDistList(string loginContextId, DistListDTO dto)
        {
            try
            {
                return GetBsInterface().SaveDistList(FindLoginContext(loginContextId), dto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        #region DeleteDistList
        /// <summary>
        /// Deletes a member from the dist list.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="objectid">Object Id</param>        
        [WebMethod]
        public void DeleteDistListEntry(string loginContextId, int objectid)
        {
            try
            {
                GetBsInterface().DeleteDistListEntry(FindLoginContext(loginContextId), objectid);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Removes the specified distribution list from the database
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="objectid">Object Id</param>        
        [WebMethod]
        public void DeleteDistList(string loginContextId, int objectid)
        {
            try
            {
                GetBsInterface().DeleteDistList(FindLoginContext(loginContextId), objectid);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ListDistEntries

        [WebMethod]
        public DistEntryDTO[] ListDistEntries(string loginContextId, int distListId, int workgroupId, bool showInactiveUsers)
        {
            try
            {
                return GetBsInterface().ListDistEntries(FindLoginContext(loginContextId), distListId, workgroupId, showInactiveUsers);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Find existing distribution list entries by display name or email address.
        /// or subjectext source external Id
        ///  - searchString supports wildcard: '_' (single-char) and '%' (multi-char)
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="searchString">Search string (wildcard), '*' will match all</param>
        /// <param name="workgroupId">Workgroup id</param>
        /// <returns></returns>
        [WebMethod]
        public DistEntryDTO[] ListDistEntries1(string loginContextId, string searchString, int workgroupId)
        {
            try
            {
                return GetBsInterface().ListDistEntries(FindLoginContext(loginContextId), searchString, workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        #region SaveDistListEntries
        /// <summary>
        /// Saves the distribution list.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="distListId">Distribution List id</param>
        /// <param name="dedto">Distribution Entry</param>   
        [WebMethod]
        public void SaveDistListEntries(string loginContextId, int distListId, DistEntryDTO[] dedto)
        {
            try
            {
                GetBsInterface().SaveDistListEntries(FindLoginContext(loginContextId), distListId, dedto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #endregion

        #region Comments

        #region ListComments
        /// <summary>
        /// Returns a list of comments for the specified review, document and paragraph. 
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="listCommentParamsDto">List comment details</param>
        /// <returns>Comments</returns>
        [WebMethod]
        public CommentDTO[] ListComments(string loginContextId, ListCommentParamsDTO listCommentParamsDto)
        {
            try
            {
                return GetBsInterface().ListComments(FindLoginContext(loginContextId),
                    listCommentParamsDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListTaraPermissibleComments
        /// <summary>
        /// Returns a list of permissible comments for the specified review, document and paragraph. 
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="listCommentParamsDto">List comment details</param>
        /// <returns>Comments</returns>
        [WebMethod]
        public CommentDTO[] ListPermissibleComments(string loginContextId, ListCommentParamsDTO listCommentParamsDto)
        {
            try
            {
                return GetBsInterface().ListPermissibleComments(FindLoginContext(loginContextId),
                    listCommentParamsDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ListCommentIds

        /// <summary>
        /// Returns the list of comment Ids for the specified review, document and paragraph
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="documentId">Document Id</param>
        /// <param name="reviewId">Review Id</param>
        /// <returns>Comment Ids</returns>
        /// <exception cref="TaraSoapException">Signals the command has failed</exception>
        [WebMethod]
        public int[] ListCommentIds(string loginContextId, int documentId, int reviewId)
        {
            try
            {
                return GetBsInterface().ListCommentIds(FindLoginContext(loginContextId),
                    documentId, reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListCommentHistory
        /// <summary>
        /// Returns the comment version history for the specified comment
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>        
        /// <param name="commentId">Comment Id</param>
        /// <returns>Comment version history</returns>
        /// <exception cref="TaraSoapException">Signals the command has failed</exception>
        [WebMethod]
        public CommentHistoryDTO[] ListCommentHistory(string loginContextId, int commentId)
        {
            try
            {
                return GetBsInterface().ListCommentHistory(FindLoginContext(loginContextId),
                    commentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        /// <summary>
        /// Returns the comment version history for the specified document paragraph.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>        
        /// <param name="documentId">Document Id</param>
        /// <param name="paragraphId">Paragraph Id</param>
        /// <returns>Comment version history</returns>
        /// <exception cref="TaraSoapException">Signals the command has failed</exception>
        [WebMethod]
        public CommentHistoryDTO[] ListCommentHistory2(string loginContextId, int documentId, string paragraphId)
        {
            try
            {
                return GetBsInterface().ListCommentHistory(FindLoginContext(loginContextId),
                    documentId, paragraphId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListCommentHistoryForDocument
        /// <summary>
        /// Returns the comment version history for the specified document.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>        
        /// <param name="documentId">Document Id</param>       
        /// <returns>Comment version history</returns>
        /// <exception cref="TaraSoapException">Signals the command has failed</exception>
        [WebMethod]
        public CommentHistoryDTO[] ListCommentHistoryForDocument(string loginContextId, int documentId)
        {
            try
            {
                return GetBsInterface().ListCommentHistoryForDocument(FindLoginContext(loginContextId), documentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ListCommentsByThread
        /// <summary>
        /// Returns a list of commentswith thread, based on other params (sort order, 
        /// participantline comments, comment owner, affiliation ).
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="listCommentParamsDto">details of list comment parameters</param>
        /// <returns>comment list of  comments in a thread</returns> 
        [WebMethod]
        public CommentDTO[][] ListCommentsByThreadForParagraph(string loginContextId, ListCommentParamsDTO listCommentParamsDto)
        {
            try
            {
                return GetBsInterface().ListCommentsByThreadForParagraph(FindLoginContext(loginContextId), listCommentParamsDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        [WebMethod]
        public CommentDTO[][][] ListCommentsByThreadForDocument(string loginContextId, ListCommentParamsDTO listCommentParamsDto)
        {
            try
            {
                return GetBsInterface().ListCommentsByThreadForDocument(FindLoginContext(loginContextId), listCommentParamsDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetParagraphCommentDetails
        /// <summary>
        /// Returns a list of comments and original text, based on given other params (sort order, participantline comments, comment owner, affiliation ).
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="listCommentParamsDto">List comment parameters</param>
        /// <param name="originalText">Original text</param>
        /// <returns>Comments</returns>
        [WebMethod]
        public ParagraphCommentDetailsDTO[] GetParagraphCommentDetails(string loginContextId, ListCommentParamsDTO listCommentParamsDto, string originalText)
        {
            try
            {
                return GetBsInterface().GetParagraphCommentDetails(FindLoginContext(loginContextId), listCommentParamsDto, originalText);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion
        #region SaveComment
        /// <summary>
        /// Creates or modifies a comment in the specified review and document
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>        
        /// <param name="commentDto">Comment Dto</param>
        /// <returns>Comment id</returns>
        [WebMethod]
        public int SaveComment(string loginContextId, CommentDTO commentDto)
        {
            try
            {
                ValidateReviewDocumentServerVersion(loginContextId, commentDto.ReviewId);

                switch (commentDto.CommentType)
                {
                    case "R":
                        switch (commentDto.Status)
                        {
                            case "A":
                                var commentId = GetBsInterface().SaveComment(FindLoginContext(loginContextId), commentDto, true);
                                GetBsInterface().RejectAllOpenItem(FindLoginContext(loginContextId), commentDto.ReviewId, commentDto.DocumentId, commentDto.ParagraphId);
                                return commentId;
                            default:
                                foreach (
                                    RatingFeedback ratingFeedback in
                                        RatingFeedback.GetAllInDocumentByParagraph(FindLoginContext(loginContextId), commentDto.ReviewId, commentDto.DocumentId, commentDto.ParagraphId)
                                    )
                                {
                                    if (ratingFeedback.ReconcileStatus == "A" &&
                                        (commentDto.Status == "O" ||
                                         (commentDto.ObjectId > 0 &&
                                          commentDto.Status !=
                                          GetBsInterface().GetComment(FindLoginContext(loginContextId), commentDto.ObjectId).Status)))
                                    {
                                        throw new TaraUserException(TaraUserExceptionCode.ERRCODE_NOUPDATETOACCFEEDBACK,
                                            String.Format("{4}\r\n\r\nParagraph: {0}, FeedbackType: {1}\r\nContent: {2}{3}",
                                                commentDto.ParagraphId,
                                                commentDto.CategoryText,
                                                commentDto.CommentText,
                                                commentDto.ParagraphText,
                                                RatingFeedbackResources.err_NoEditToClosedFeedback), string.Empty);
                                    }
                                }

                                break;
                        }
                        break;
                }

                return GetBsInterface().SaveComment(FindLoginContext(loginContextId), commentDto, true);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void ValidateReviewDocumentServerVersion(string loginContextId, int reviewId)
        {
            //5.0 code is no longer built/supported, which means .asmx web method is the only 
            //way that old reviews can be accessed.    Throw 500 error until this feature is obsoleted
            //completely.
            BSInterface.BSInterface bsInterface = GetBsInterface();
            if (bsInterface.IsReviewWithObsoleteDocumentServerVersion(FindLoginContext(loginContextId), reviewId))
            {
                throw new TaraUserException(TaraUserExceptionCode.ERRCODE_UNSUPPORTEDVERSION,
                    "Review document older than 5.0 no longer supported",
                    $"ReviewId: {reviewId}");
            }
        }

        #endregion

        #region SaveComment
        /// <summary>
        /// Creates or modifies a number of comments in the specified review and document
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>        
        /// <param name="commentDto">Comment Dto</param>
        /// <returns>Comment ids</returns>
        [WebMethod]
        public bool SaveComment2(string loginContextId, List<CommentDTO> lstCommentDto)
        {
            try
            {
                return GetBsInterface().SaveComment(FindLoginContext(loginContextId), lstCommentDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ValidateComment

        /// <summary>
        /// Creates or modifies a number of comments in the specified review and document
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>        
        /// <param name="commentDto">Comment Dto</param>
        /// <returns>Comment ids</returns>
        [WebMethod]
        public OfflineReviewCommentSyncError ValidateComment(string loginContextId, List<CommentDTO> lstCommentDto)
        {
            try
            {
                return GetBsInterface().ValidateComment(FindLoginContext(loginContextId),lstCommentDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region CopyReviewComments
        /// <summary>
        /// Copies the comments from the specifed review and parameters to the destination review.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="param">List Comments parameters</param>
        /// <param name="toReviewId">Destination review id</param>
        /// <param name="toSubReview">Specifies whether the destination review is a subreview</param>
        [WebMethod]
        public void CopyReviewComments(string loginContextId, ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId)
        {
            try
            {
                GetBsInterface().CopyReviewComments(FindLoginContext(loginContextId), param, toReviewId, toSubReview, documentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DeleteComment
        /// <summary>
        /// Deletes the specified comment
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="commentId">Comment Id</param>        
        [WebMethod]
        public void DeleteComment(string loginContextId, int commentId)
        {
            try
            {
                GetBsInterface().DeleteComment(FindLoginContext(loginContextId), commentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

        }

        #endregion

        #region GetComment
        /// <summary>
        /// Returns the comment with the specified id
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="commentId">Comment Id</param>
        /// <returns></returns>
        /// <exception cref="TaraSoapException">Signals the command has failed</exception>
        [WebMethod]
        public CommentDTO GetComment(string loginContextId, int commentId)
        {
            try
            {
                return GetBsInterface().GetComment(FindLoginContext(loginContextId),
                    commentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetCommentStats
        /// <summary>
        /// Returns the Comment Stats based on the given parameters
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="commentStatsParamsDto">Comment Stats Parameters</param>
        /// <returns>comment stats</returns>
        [WebMethod]
        public CommentStatsDTO[] GetCommentStats(string loginContextId, CommentStatsParamsDTO commentStatsParamsDto)
        {
            try
            {
                return GetBsInterface().GetCommentStats(FindLoginContext(loginContextId), commentStatsParamsDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #endregion
        #region Authorization

        /// <summary>
        /// Checks if the user has the required right for a specific review participant
        /// </summary>
        /// <param name="loginContextId">logincontext id</param>
        /// <param name="reviewId">review Id</param>
        /// <param name="subjectId">subject Id</param>
        /// <param name="participantId">participant Id</param>        
        /// <param name="requiredPermission">Permission</param>        
        [WebMethod]
        public bool HasParticipantRight(string loginContextId, int reviewId, int subjectId, int participantId,
            string requiredPermission)
        {
            try
            {
                return GetBsInterface().HasParticipantRight(FindLoginContext(loginContextId),
                    reviewId, subjectId, participantId, requiredPermission);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Checks if the user has the required right for a specific review participant document
        /// </summary>
        /// <param name="loginContextId">logincontext id</param>
        /// <param name="reviewId">review Id</param>
        /// <param name="documentId">Document ID</param>
        /// <param name="subjectId">subject Id</param>
        /// <param name="participantId">participant Id</param>        
        /// <param name="requiredPermission">Permission</param>        
        [WebMethod]
        public bool HasParticipantRight1(string loginContextId, int reviewId, int documentId, int subjectId, int participantId,
            string requiredPermission)
        {
            try
            {
                return GetBsInterface().HasParticipantRight(FindLoginContext(loginContextId),
                    reviewId, documentId, subjectId, participantId, requiredPermission);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #region IsReviewOwner

        /// <summary>
        /// Check if the user is the review owner
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="reviewId">review id</param>                
        /// <param name="subjectId">subject id</param>
        /// <returns>true if this user is a review owner.</returns>
        [WebMethod]
        public bool IsReviewOwner(string loginContextId, int reviewId, int subjectId)
        {
            try
            {
                return GetBsInterface().IsReviewOwner(FindLoginContext(loginContextId), reviewId, subjectId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region HasRequiredPermission
        /// <summary>
        /// Returns true if the actor has the required right.
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="PermissionType">Permission Type</param>
        /// <param name="Role">Workgroup Role</param>
        /// <param name="RequiredRight">Required Right</param>        
        [WebMethod]
        public bool HasRequiredPermission(string loginContextId, string PermissionType, string Role, string RequiredRight)
        {
            try
            {
                return GetBsInterface().HasRequiredPermission(FindLoginContext(loginContextId), PermissionType, Role, RequiredRight);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Returns true if the subject has the required right based on server permission sets.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="SubjectId">subject Id</param>
        /// <param name="WorkgroupId">workgroup Id</param>
        /// <param name="PermissionType">Permission Type</param>
        /// <param name="Role">Workgroup Role</param>
        /// <param name="RequiredRight">Required Right</param>                
        [WebMethod]
        public bool HasRequiredPermission1(string loginContextId, int SubjectId, int WorkgroupId, string PermissionType, string Role, string RequiredRight)
        {
            try
            {
                return GetBsInterface().HasRequiredPermission(FindLoginContext(loginContextId), SubjectId, WorkgroupId, PermissionType, Role, RequiredRight);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion


        #region HasTakeControlOfReviewRight

        /// <summary>
        /// Returns true if the specified user has "take control of review" right for the specified review
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="reviewId">Review Id</param>
        [WebMethod]
        public bool HasTakeControlOfReviewRight(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().HasTakeControlOfReviewRight(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region SubjectInWorkgroup

        /// <summary>
        /// Check if the subject is in the specified workgroup. This checks all the descendents as well.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="subjectDto">Subject</param>
        /// <param name="workgroupId">Workgroup id</param>
        /// <returns>true if this user is in workgroup.</returns>
        [WebMethod]
        public bool SubjectInWorkgroup(string loginContextId, SubjectDTO subjectDto, int workgroupid)
        {
            try
            {
                return GetBsInterface().SubjectInWorkgroup(FindLoginContext(loginContextId), subjectDto, workgroupid);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListWorkgroupsForSubject


        /// <summary>
        /// Returns the workgroups (and the roles for each workgroup) for the specified subject.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="subjectId">Subject Id</param>
        /// <param name="workgroupPermission">Indicates workgroup Permission</param>
        /// <param name="includeMember">Indicates whether this method is getting called by workgroup level</param>
        /// <returns>Workgroups</returns>
        [WebMethod]
        public WorkgroupDTO[] ListWorkgroupsForSubject(string loginContextId, int subjectId, string workgroupPermission,
            bool includeMember)
        {
            try
            {
                return GetBsInterface().ListWorkgroupsForSubject(FindLoginContext(loginContextId),
                    subjectId, workgroupPermission, includeMember);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        [WebMethod]
        public WorkgroupDTO[] ListWorkgroupsForSubject1(string loginContextId, int subjectId, string workgroupPermission,
            bool includeMember, bool includeTaskgroup)
        {
            try
            {
                return GetBsInterface().ListWorkgroupsForSubject(FindLoginContext(loginContextId),
                    subjectId, workgroupPermission, includeMember, includeTaskgroup);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListWorkgroupsVisibleForSubject
        /// <summary>
        /// Returns the workgroups that the subject has access, based on these rules:
        /// -  subject is admin of ancestor workgroup, then the descendent workgroups are included
        /// -  subject is not admin, then ancestor workgroup still visible, but not tasks.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>        
        /// <returns>Workgroups</returns>
        [WebMethod]
        public WorkgroupDTO[] ListWorkgroupsVisibleForSubject(string loginContextId)
        {

            try
            {
                return GetBsInterface().ListWorkgroupsVisibleForSubject(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetWorkgroupMember


        /// <summary>
        /// Returns the workgroup member by Id.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="workgroupMemberId">Workgroup Id</param>
        /// <returns>Workgroup Member</returns>
        [WebMethod]
        public WorkgroupMemberDTO GetWorkgroupMember(string loginContextId, int workgroupMemberId)
        {
            try
            {
                return GetBsInterface().GetWorkgroupMember(FindLoginContext(loginContextId),
                    workgroupMemberId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetWorkgroupRoleForSubject

        /// <summary>
        /// Returns the role of a subject to a workgroup
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="subjectId">Subject Id</param>
        /// <param name="workgroupid">Workgroup Id</param>   
        /// <returns>workgroup member role</returns>
        [WebMethod]
        public string GetWorkgroupRoleForSubject(string loginContextId, int subjectId, int workgroupId)
        {
            try
            {
                return GetBsInterface().GetWorkgroupRoleForSubject(FindLoginContext(loginContextId),
                    subjectId, workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ListWorkgroupMembers
        


        /// <summary>
        /// List all workgroup members that is in the setting of the workgroup..
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="workgroupId">Workgroup Id</param>   
        /// <returns>workgroup members</returns>
        [WebMethod]
        public WorkgroupMemberDTO[] ListWorkgroupMembers(string loginContextId, int workgroupId, bool showInactiveUsers)
        {
            try
            {
                return GetBsInterface().ListWorkgroupMembers(FindLoginContext(loginContextId), workgroupId, showInactiveUsers);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);

            }
        }


        /// <summary>
        /// List all workgroup members that is ownerId's workgroup c, must have a right to overridden.
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="workgroupId">Workgroup Id</param>
        /// <param name="ownerId">Owner of the document Id</param>
        /// <param name="permissionType">Permission Type</param> 
        /// <param name="requiredRight">Permission</param> 
        /// <returns>workgroup members</returns>
        [WebMethod]
        public WorkgroupMemberDTO[] ListWorkgroupMembers1(string loginContextId, int workgroupId, int ownerId,string permissionType, string requiredRight, bool showInactiveUsers)
        {
            try
            {
                return GetBsInterface().ListWorkgroupMembers(FindLoginContext(loginContextId), workgroupId,ownerId, permissionType, requiredRight, showInactiveUsers);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region SaveWorkgroup
        /// <summary>
        /// Creates or modfies a workgroup.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="ddto">Workgroup dto</param>
        /// <returns>Workgroup Id is returned.</returns>
        [WebMethod]
        public int SaveWorkgroup(string loginContextId, WorkgroupDTO ddto)
        {
            try
            {
                return GetBsInterface().SaveWorkgroup(FindLoginContext(loginContextId), ddto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetWorkgroup

        /// <summary>
        /// Returns the specified workgroup
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="workgroupid">workgroup Id</param>        
        [WebMethod]
        public WorkgroupDTO GetWorkgroup(string loginContextId, int workgroupid)
        {
            try
            {
                return GetBsInterface().GetWorkgroup(FindLoginContext(loginContextId), workgroupid);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetWorkgroupAncestors
        /// <summary>
        /// Retrieves the hierarchy from the root down to the specified workgroup
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="workgroupId">workgroup id</param>        
        /// <param name="includeRoot">Specifies whether to include the root workgroup</param>        
        [WebMethod]
        public WorkgroupDTO[] GetWorkgroupAncestors(string loginContextId, int workgroupId, bool includeRoot)
        {
            try
            {
                return GetBsInterface().GetWorkgroupAncestors(FindLoginContext(loginContextId), workgroupId, includeRoot);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetWorkgroupAncestors
        /// <summary>
        /// Retrieves a # descendents from the given # workgroup
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="workgroupId">workgroup id</param>
        [WebMethod]
        public WorkgroupDTO[] GetWorkgroupDescendents(string loginContextId, int workgroupId)
        {
            try
            {
                return GetBsInterface().GetWorkgroupDescendents(FindLoginContext(loginContextId), workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetWorkgroupByName

        /// <summary>
        /// Returns the workgroup by name
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="workgroupName">Workgroup Name</param>        
        [WebMethod]
        public WorkgroupDTO GetWorkgroupByName(string loginContextId, string workgroupName)
        {
            try
            {
                return GetBsInterface().GetWorkgroupByName(FindLoginContext(loginContextId), workgroupName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetChildTaskgroupByName

        /// <summary>
        /// Returns a task workgroup by name and parent workgroup id.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="workgroupId">workgroup id</param>
        /// <param name="workgroupName">workgroup name</param>
        /// <returns></returns>
        [WebMethod]
        public WorkgroupDTO GetChildTaskgroupByName(string loginContextId, int workgroupId, string workgroupName)
        {
            try
            {
                return GetBsInterface().GetChildTaskgroupByName(FindLoginContext(loginContextId), workgroupId, workgroupName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region DeleteWorkgroup
        /// <summary>
        /// Removes a workgroup and all sub-workgroups in it
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="workgroupid">workgroup Id</param>        
        [WebMethod]
        public void DeleteWorkgroup(string loginContextId, int workgroupid)
        {
            try
            {
                GetBsInterface().DeleteWorkgroup(FindLoginContext(loginContextId), workgroupid, true);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #endregion

        #region EmailQueues

        #region ListReviewEmailQueue
        /// <summary>
        /// Returns a list of all email queue entries for the specified review
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">review Id</param>        
        [WebMethod]
        public EmailQueueEntryDTO[] ListReviewEmailQueue(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().ListReviewEmailQueue(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListAdminEmailQueue
        /// <summary>
        /// Returns a list of all email queue entries for user owned by the login context
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        [WebMethod]
        public EmailQueueEntryDTO[] ListAdminEmailQueue(string loginContextId)
        {
            try
            {
                return GetBsInterface().ListAdminEmailQueue(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetEmailQueueEntry
        /// <summary>
        /// Returns the email queue entry with the specified id
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="queueEntryId">Queue entry Id</param>        
        /// <returns>EmailQueueEntryDTO dto</returns>
        /// <exception cref="TaraSoapException">Signals the command has failed</exception>
        [WebMethod]
        public EmailQueueEntryDTO GetEmailQueueEntry(string loginContextId, int queueEntryId)
        {
            try
            {
                return GetBsInterface().GetEmailQueueEntry(FindLoginContext(loginContextId), queueEntryId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region CheckReviewEmailStatus
        /// <summary>
        /// Returns the status of the review emails queued for sending
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">Review id</param>
        /// <exception cref="TaraSoapException">Signals the command has failed</exception>
        [WebMethod]
        public string CheckReviewEmailStatus(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().CheckReviewEmailStatus(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region CheckAdminEmailStatus
        /// <summary>
        /// Returns the status of the admin emails queued for sending
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <exception cref="TaraSoapException">Signals the command has failed</exception>
        [WebMethod]
        public string CheckAdminEmailStatus(string loginContextId)
        {
            try
            {
                return GetBsInterface().CheckAdminEmailStatus(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DeleteEmailQueueEntry
        /// <summary>
        /// Deletes the email queue entry with the specified queue entry Id
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="queueEntryId">Queue entry Id</param>        
        [WebMethod]
        public void DeleteEmailQueueEntry(string loginContextId, int queueEntryId)
        {
            try
            {
                GetBsInterface().DeleteEmailQueueEntry(FindLoginContext(loginContextId), queueEntryId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region SaveEmailQueueEntry
        /// <summary>
        /// Saves an email queue entry
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="emailQueueEntryDto">Email queue entry Dto</param>
        /// <returns>Queue entry Id of the saved entry</returns>
        [WebMethod]
        public int SaveEmailQueueEntry(string loginContextId, EmailQueueEntryDTO emailQueueEntryDto)
        {
            try
            {
                return GetBsInterface().SaveEmailQueueEntry(FindLoginContext(loginContextId), emailQueueEntryDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region SendParagraphEmail

        [WebMethod]
        public void SendParagraphEmail(string loginContextId, int reviewId, int documentId, string paragraphId, int[] subjectIds,
            string subjectLine, string textblock)
        {
            try
            {
                GetBsInterface().SendParagraphEmail(FindLoginContext(loginContextId), reviewId, documentId, paragraphId, subjectIds,
                    subjectLine, textblock);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

        }
        #endregion

        [WebMethod]
        public void SendReviewEmail(string loginContextId, int reviewId, int[] subjectIds, string subjectLine,
            string textblock)
        {
            try
            {
                GetBsInterface().SendReviewEmail(FindLoginContext(loginContextId), reviewId, subjectIds,
                    subjectLine, textblock);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

        }

        #endregion

        //**************************
        // System Settings
        //**************************
        #region ListSettings
        /// <summary>
        /// Returns a list of settings matching the given parameters
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="param">List Settings parameters</param>                
        /// <param name="minExpected">Specifies the minimum number of entries expected (throws error if the number of matching entries is less than this value)</param>
        /// <param name="maxExpected">Specifies the maximum number of entries expected (throws error if the number of matching entries is less than this value)</param>
        /// <returns></returns>
        [WebMethod]
        public SettingsDTO[] ListSettings(string loginContextId, SettingsDTO param, int minExpected, int maxExpected)
        {
            try
            {
                return GetBsInterface().ListSettings(FindLoginContext(loginContextId), param, minExpected, maxExpected);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetSettings

        /// <summary>
        /// Returns the settings that match the specified type, object Id and entry name
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="refObjectType">Specifies the "object type" this setting is associated with</param>
        /// <param name="refObjectId">Specifies the ObjectId this setting is associated with</param>
        /// <param name="entryName">Specifies the name of the setting entry to get</param>
        /// <param name="returnNewIfNone">Specifies whether to return a new entry if none is found</param>
        /// <returns>Settings</returns>
        [WebMethod]
        public SettingsDTO GetSettings(string loginContextId, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone)
        {
            try
            {
                return GetBsInterface().GetSettings(FindLoginContext(loginContextId), refObjectType, refObjectId, entryName, returnNewIfNone);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetConfiguration

        /// <summary>
        /// Returns configuration settings for the specified object entryname
        /// The system will do a lookup on the system settings first, and the settings of the root workgroup if none is found in user, Office, or Workgroup
        /// </summary>
        /// <param name="loginContextId">Login context id</param>        
        /// <param name="refObjectType">Specifies the "object type" this setting is associated with</param>
        /// <param name="refObjectId">Specifies the ObjectId this setting is associated with</param>
        /// <param name="entryName">Specifies the name of the setting entry to get</param>
        /// <returns></returns>
        [WebMethod]
        public ConfigDTO GetConfiguration(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName)
        {
            try
            {
                return GetBsInterface().GetConfiguration(FindLoginContext(loginContextId),
                    refObjectType, refObjectId, entryName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region IsPermittedByConfiguration
        /// <summary>
        /// Returns true if the object is either "allowed" or "overridden" to be true by the specified setting.
        /// Either "allowed" or "overridden" must be specified or an error is thrown.
        /// </summary>
        /// <param name="loginContextId">Login Context Id</param>
        /// <param name="refObjectType">Reference object type</param>
        /// <param name="refObjectId">Reference object id</param>
        /// <param name="entryName">Entry Name</param>
        /// <returns>true if allowed or overridden = true</returns>
        [WebMethod]
        public bool IsPermittedByConfiguration(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName)
        {
            try
            {
                return GetBsInterface().IsPermittedByConfiguration(FindLoginContext(loginContextId),
                    refObjectType, refObjectId, entryName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion


        #region FindSetting

        /// <summary>
        /// Returns the settings that match the specified type, object Id, entry name and string param 1 (only using the first one specified entry).
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="refObjectType">Specifies the "object type" this setting is associated with</param>
        /// <param name="refObjectId">Specifies the ObjectId this setting is associated with</param>
        /// <param name="entryName">Specifies the name of the setting entry to get</param>
        /// <param name="stringParam1">Specifies the stringparam1</param>
        /// <param name="returnNewIfNone">Specifies whether to return a new entry if none is found</param>
        /// <returns>Settings</returns>
        [WebMethod]
        public SettingsDTO FindSetting(string loginContextId, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone)
        {
            try
            {
                return GetBsInterface().FindSetting(FindLoginContext(loginContextId), refObjectType, refObjectId, entryName, stringParam1, returnNewIfNone);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region SaveSettings

        /// <summary>
        /// Saves the settings
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="dto">Settings Dto</param>
        [WebMethod]
        public void SaveSettings(string loginContextId, SettingsDTO dto)
        {
            try
            {
                GetBsInterface().SaveSettings(FindLoginContext(loginContextId), dto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Modifies the settings.  
        /// If the setting entry isn't found but is specified as a built-in entry it will be added.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="dtos">List of settings</param>
        /// <param name="replaceAll">Specifies whether to remove all existing entries at that level before adding the specified entries</param>        
        [WebMethod]
        public void SaveSettings1(string loginContextId, SettingsDTO[] dtos, bool replaceAll)
        {
            try
            {
                GetBsInterface().SaveSettings(FindLoginContext(loginContextId), dtos, replaceAll);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DeleteSettings

        /// <summary>
        /// Deletes the specified setting
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="objectid">Object id</param>        
        [WebMethod]
        public void DeleteSettings(string loginContextId, int objectid)
        {
            try
            {
                GetBsInterface().DeleteSettings(FindLoginContext(loginContextId), objectid);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Deletes the setting matching the specified parameters (type, object id and entry name)
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="refObjectType">Specifies the "object type" this setting is associated with</param>
        /// <param name="refObjectId">Specifies the ObjectId this setting is associated with</param>
        /// <param name="entryName">Specifies the name of the setting entry to get</param>        
        [WebMethod]
        public void DeleteSettings1(string loginContextId, string refObjectType, int refObjectId, string entryName)
        {
            try
            {
                GetBsInterface().DeleteSettings(FindLoginContext(loginContextId), refObjectType,
                    refObjectId, entryName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region Auto-refresh

        /// <summary>
        /// Returns the rate that client automatic refresh should take place
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <returns>Rate</returns>
        [WebMethod]
        public int GetAutoRefreshRate(string loginContextId)
        {

            try
            {
                return GetBsInterface().GetAutoRefreshRate(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region CanSendEmailsForReview
        /// <summary>
        /// Returns true if the account is permitted to send emails for the specified review
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="reviewId">Review id</param>
        /// <returns>True/False</returns>
        [WebMethod]
        public bool CanSendEmailsForReview(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().CanSendEmailsForReview(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region CanSendEmailsForUser
        /// <summary>
        /// Returns true if email is enabled for the specified user
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="subjectId">Review id</param>
        /// <returns>True/False</returns>
        [WebMethod]
        public bool CanSendEmailsForUser(string loginContextId, int subjectId)
        {
            try
            {
                return GetBsInterface().CanSendEmailsForUser(FindLoginContext(loginContextId), subjectId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

        }
        #endregion
        #region CanSendEmailsForWorkgroup
        /// <summary>
        /// Returns true if emails is enabled for the specified workgroup
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="workgroupId">Workgroup id</param>
        /// <returns>True/False</returns>
        [WebMethod]
        public bool CanSendEmailsForWorkgroup(string loginContextId, int workgroupId)
        {
            try
            {
                return GetBsInterface().CanSendEmailsForWorkgroup(FindLoginContext(loginContextId), workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

        }
        #endregion
        #region CanSendEmailsForRootWorkgroup
        /// <summary>
        /// Returns true if emails is enabled for rootworkgroup
        /// </summary>        
        /// <returns>True/False</returns>
        [WebMethod]
        public bool CanSendEmailsForRootWorkgroup()
        {
            try
            {
                return GetBsInterface().CanSendEmailsForRootWorkgroup();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

        }
        #endregion
        #region CanSendPasswordEmailsForRootWorkgroup
        /// <summary>
        /// Returns true if emails is enabled for rootworkgroup
        /// </summary>        
        /// <returns>True/False</returns>
        [WebMethod]
        public bool CanSendPasswordEmailsForRootWorkgroup()
        {
            try
            {
                return GetBsInterface().CanSendPasswordEmailsForRootWorkgroup();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region SupportMailAddressForRootWorkgroup
        /// <summary>
        /// Returns the support email address
        /// </summary>  
        [WebMethod]
        public string SupportMailAddressForRootWorkgroup()
        {
            try
            {
                return GetBsInterface().SupportMailAddressForRootWorkgroup();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion 
        #region SystemMailAddressForRootWorkgroup
        /// <summary>
        /// Get the email address that sytem uses when sending a generated email to the recipient
        /// </summary>  
        [WebMethod]
        public string SystemMailAddressForRootWorkgroup()
        {
            try
            {
                return GetBsInterface().SystemMailAddressForRootWorkgroup();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion 
        

        #region GetCommentCategory
        [WebMethod]
        public String[] GetCommentCategory(string loginContextId,int reviewId)
        {
            try
            {
                return GetBsInterface().GetCommentCategory(FindLoginContext(loginContextId),reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetCapacity
        [WebMethod]
        public String[] GetCapacity(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().GetCapacity(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion       
        #region GetOpinion
        [WebMethod]
        public String[] GetOpinion(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().GetOpinion(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetAcceptCommentReasons
        [WebMethod]
        public String[] GetAcceptCommentReasons(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().GetAcceptCommentReasons(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetCloseCommentReasons
        [WebMethod]
        public String[] GetCloseCommentReasons(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().GetCloseCommentReasons(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        //**************************
        // Activity
        //**************************
        #region ListReviewActivity

        /// <summary>
        /// Returns the last activity date for all four activity types (view, comment, edit, reply)
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="participantId">Participant id</param>
        /// <returns>Settings</returns>
        [WebMethod]
        public SettingsDTO[] ListReviewActivity(string loginContextId, int participantId)
        {
            try
            {
                return GetBsInterface().ListReviewActivity(FindLoginContext(loginContextId), participantId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion
        #region UpdateReviewActivity
        [WebMethod]
        public void UpdateReviewActivity(string loginContextId, int participantId, int activityType, DateTime dateTime)
        {
            try
            {
                GetBsInterface().UpdateReviewActivity(FindLoginContext(loginContextId), participantId, activityType, dateTime);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion


        //**************************
        // Emails
        //**************************
        #region ListEmailOptions
        /// <summary>
        /// Returns a list of email options for the specified review. These are all the settings that begin with "Email_" and are bool types
        /// </summary>
        /// <param name="loginContextId">Login Context id</param>
        /// <param name="reviewId">Review id</param>
        /// <returns>Email options Settings</returns>
        [WebMethod]
        public SettingsDTO[] ListEmailOptions(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().ListEmailOptions(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

        }
        #endregion

        //**************************
        // License Files
        //**************************
        #region GetLicenseFile
        /// <summary>
        /// Return a license file with the specified id.
        /// </summary>
        /// <param name="loginContextId"></param>
        /// <param name="licenseFileId"></param>
        /// <returns></returns>
        [WebMethod]
        public LicenseFileDTO GetLicenseFile(string loginContextId, int licenseFileId)
        {
            try
            {
                return GetBsInterface().GetLicenseFile(FindLoginContext(loginContextId), licenseFileId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetMasterLicenseFileForSublicense

        /// <summary>
        /// Return the parent license file for a sublicense file.  Throws an error if the specified id is not a sublicense.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="sublicenseFileId"></param>
        /// <returns></returns>
        [WebMethod]
        public LicenseFileDTO GetMasterLicenseFileForSublicense(string loginContextId, int sublicenseFileId)
        {
            try
            {
                return GetBsInterface().GetMasterLicenseFileForSublicense(FindLoginContext(loginContextId), sublicenseFileId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        #region ExtractLicenseFileFromXml
        [WebMethod]
        public LicenseFileDTO ExtractLicenseFileFromXml(string loginContextId, string licenseDetailXml)
        {
            try
            {
                return GetBsInterface().ExtractLicenseFileFromXml(FindLoginContext(loginContextId), licenseDetailXml);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetRootLicenseFile
        /// <summary>
        /// Return the prevailing root license file. It would only return null if no root license file are found.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <returns></returns>
        [WebMethod]
        public LicenseFileDTO GetRootLicenseFile(string loginContextId)
        {
            try
            {
                return GetBsInterface().GetRootLicenseFile(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region IsLicenseFileInGracePeriod
        /// <summary>
        /// Return true if the license file is in grace period.
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="licenseFileId">license file id</param>
        /// <returns></returns>
        [WebMethod]
        public bool IsLicenseFileInGracePeriod(string loginContextId, int licenseFileId)
        {
            try
            {
                return GetBsInterface().IsLicenseFileInGracePeriod(FindLoginContext(loginContextId), licenseFileId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region IsLicenseFileInBlacklist
        /// <summary>
        /// Return true if the license file is in black list
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="licenseFileId">license file id</param>
        /// <returns>true or false</returns>
        [WebMethod]
        public bool IsLicenseFileInBlacklist(string loginContextId, int licenseFileId)
        {
            try
            {
                return GetBsInterface().IsLicenseFileInBlacklist(FindLoginContext(loginContextId), licenseFileId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region HasSelleTraContributorLicense
        [WebMethod]
        public bool HasSelleTraContributorLicense(string loginContextId, int licenseFileId)
        {
            try
            {
                return GetBsInterface().HasSelleTraContributorLicense(FindLoginContext(loginContextId), licenseFileId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetAllSublicenseFiles
        [WebMethod]
        public List<LicenseFileDTO> GetAllSublicenseFiles(string loginContextId, int masterLicenseFileId)
        {
            try
            {
                return GetBsInterface().GetAllSublicenseFiles(FindLoginContext(loginContextId), masterLicenseFileId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetLicenseFiles

        /// <summary>
        /// Return a list of license files given an array of license file ids.
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="licenseFileIds">array of integer of license file ids</param>
        /// <returns>a list of license files</returns>
        [WebMethod]
        public List<LicenseFileDTO> GetLicenseFiles(string loginContextId, int[] licenseFileIds)
        {
            try
            {
                return GetBsInterface().GetLicenseFiles(FindLoginContext(loginContextId), licenseFileIds);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetAllMasterLicenseFiles
        [WebMethod]
        public List<LicenseFileDTO> GetAllMasterLicenseFiles(string loginContextId)
        {
            try
            {
                return GetBsInterface().GetAllMasterLicenseFiles(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetAllLicenseFiles
        [WebMethod]
        public List<LicenseFileDTO> GetAllLicenseFiles(string loginContextId)
        {
            try
            {
                return GetBsInterface().GetAllLicenseFiles(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetAllSuballocations

        [WebMethod]
        public List<LicenseCountDTO> GetAllSuballocations(string loginContextId, int parentLicenseFileId)
        {
            try
            {
                return GetBsInterface().GetAllSuballocations(FindLoginContext(loginContextId), parentLicenseFileId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetLicenseFileConsumptionCounts
        [WebMethod]
        public List<LicenseCountDTO> GetLicenseFileConsumptionCounts(string loginContextId, int licenseFileId)
        {
            try
            {
                return GetBsInterface().GetLicenseFileConsumptionCounts(FindLoginContext(loginContextId), licenseFileId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region SaveSublicenseFile
        /// <summary>
        /// Save a sublicense file.  This method is used to activate a suballocation (called by the sublicense server)
        /// Sublicense file cannot increase licensing capacity beyond its parent's capacity
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="licenseDetailXml">signed license details xml containing license parent id of the root license</param>
        /// <returns>sublicense model license Id</returns>
        [WebMethod]
        public int SaveSublicenseFile(string loginContextId, LicenseFileDTO licenseFileDto)
        {
            try
            {
                return GetBsInterface().SaveSublicenseFile(FindLoginContext(loginContextId), licenseFileDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region SaveMasterLicenseFileXml
        /// <summary>
        /// Save a master license file.  This method is used primarily to activate a master license file as handled
        /// through backoffice (passed in as a signed license detail width parentId as 0)
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="licenseDetailXml">signed license details xml containing license parent id</param>
        /// <param name="existingObjectId">optional, project with pro account seats can specificy the license id explicitly.   All other accounts should pass null here.</param>
        /// <returns>License Id</returns>
        [WebMethod]
        public int SaveMasterLicenseFileXml(string loginContextId, int workgroupId, string licenseDetailsXml, int existingObjectId)
        {
            try
            {
                return GetBsInterface().SaveMasterLicenseFileXml(FindLoginContext(loginContextId), workgroupId, licenseDetailsXml, existingObjectId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DeleteLicenseFile
        /// <summary>
        /// Delete a license file.
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="licenseFileId">license file id</param>
        [WebMethod]
        public void DeleteLicenseFile(string loginContextId, int licenseFileId)
        {
            try
            {
                GetBsInterface().DeleteLicenseFile(FindLoginContext(loginContextId), licenseFileId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region IsSignatureVerified
        [WebMethod]
        public bool IsSignatureVerified(string loginContextId, string licenseDetailsXml)
        {
            try
            {
                return GetBsInterface().IsSignatureVerified(FindLoginContext(loginContextId), licenseDetailsXml);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region HasLicenseExpired

        /// <summary>
        /// Return true if the specified license file has expired.   
        /// </summary>
        /// <param name="loginContextId"></param>
        /// <param name="licenseFileDto"></param>
        /// <returns></returns>
        [WebMethod]
        public bool HasLicenseExpired(string loginContextId, LicenseFileDTO licenseFileDto)
        {
            try
            {
                return GetBsInterface().HasLicenseExpired(FindLoginContext(loginContextId), licenseFileDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region CanCreateSubLicense

        /// <summary>
        /// Return true if this system can create sub-license for the given workgroupid. Only root master license admin is allowed.
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="workgroupId">workgroup id</param>
        /// <returns>true or false</returns>
        [WebMethod]
        public bool CanCreateSubLicense(string loginContextId, int workgroupId)
        {
            try
            {
                return GetBsInterface().CanCreateSubLicense(FindLoginContext(loginContextId), workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region CanCreateMasterLicense

        /// <summary>
        /// Return true if this system can create master license for the given workgroupid. Only root master license admin is allowed.
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="workgroupId">workgroup id</param>
        /// <returns>true or false</returns>
        [WebMethod]
        public bool CanCreateMasterLicense(string loginContextId, int workgroupId)
        {
            try
            {
                return GetBsInterface().CanCreateMasterLicense(FindLoginContext(loginContextId), workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion


        //**************************
        // Trusted Client
        //**************************


        #region GetTrustedClient

        /// <summary>
        /// Get the Trusted Client Record
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="trustedClientId">Trusted client id</param>        
        [WebMethod]
        public TrustedClientDTO GetTrustedClient(string loginContextId, int trustedClientId)
        {
            try
            {
                return GetBsInterface().GetTrustedClient(FindLoginContext(loginContextId), trustedClientId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ValidateTrustedClient

        /// <summary>
        /// Validates whether the specified access key is a trusted client. Returns true if the access key is trusted, false otherwise.
        /// </summary>
        /// <param name="loginContextId">login context id</param>        
        /// <param name="serviceRef">Identifies the service invoked by the client</param>
        [WebMethod]
        public void ValidateTrustedClient1(string loginContextId, string serviceRef)
        {
            try
            {
                GetBsInterface().ValidateTrustedClient(FindLoginContext(loginContextId), serviceRef);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion


        #region ListTrustedClients

        /// <summary>
        /// Returns the list of Trusted Clients
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <returns>Trusted Clients</returns>
        [WebMethod]
        public TrustedClientDTO[] ListTrustedClients(string loginContextId)
        {
            try
            {
                return GetBsInterface().ListTrustedClients(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region SaveTrustedClient
        /// <summary>
        /// Saves the Trusted Client
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="dto">Trusted Client Dto</param>
        /// <returns>Id of the client is returned.</returns>
        [WebMethod]
        public int SaveTrustedClient(string loginContextId, TrustedClientDTO dto)
        {
            try
            {
                return GetBsInterface().SaveTrustedClient(FindLoginContext(loginContextId), dto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion
        #region DeleteTrustedClient

        /// <summary>
        /// Deletes the specified Trusted Client from the database
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="trustedClientId">Trusted Client Id</param>        
        [WebMethod]
        public void DeleteTrustedClient(string loginContextId, int trustedClientId)
        {
            try
            {
                GetBsInterface().DeleteTrustedClient(FindLoginContext(loginContextId), trustedClientId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        // Offline Review
        #region MakeOfflineDataPacket

        /// <summary>
        /// Makes the data package.
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="reviewId">review id</param>
        /// <returns>Offline data</returns>
        [WebMethod]
        public byte[] MakeOfflineDataPacket(string loginContextId, int reviewId)
        {
            try
            {
                return GetBsInterface().MakeOfflineDataPacket(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region PrepareOfflineDataPackage
        [WebMethod]
        public OfflineDataPackageDTO PrepareOfflineDataPackage(string loginContextId, int reviewId)
        {
            try
            {
                ValidateReviewDocumentServerVersion(loginContextId, reviewId);
                return GetBsInterface().PrepareOfflineDataPackage(FindLoginContext(loginContextId), reviewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DownloadOfflineDataPackagePart
        [WebMethod]
        public byte[] DownloadOfflineDataPackagePart(string loginContextId, int indexOfChunk, int totalNumberOfChunk, string guid)
        {
            try
            {
                return GetBsInterface().DownloadOfflineDataPackagePart(FindLoginContext(loginContextId), indexOfChunk, totalNumberOfChunk, guid);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DeleteOfflineDataPackage
        [WebMethod]
        public void DeleteOfflineDataPackage(string loginContextId, string guid)
        {
            try
            {
                GetBsInterface().DeleteOfflineDataPackage(FindLoginContext(loginContextId), guid);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetOfflineClientWeb

        /// <summary>
        /// Returns the offlineclient.web package zip file.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>        
        /// <returns>Contents of offlineclient/zip</returns>
        [WebMethod]
        public byte[] GetOfflineClientWeb(string loginContextId)
        {
            try
            {
                return GetBsInterface().GetOfflineClientWeb(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        //**************************
        // System Connectors
        //**************************
        #region GetSystemConnectorDTO

        /// <summary>
        /// Returns the system connector DTO for the specified system connector name
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="sysconname">Connector Reference Name</param>
        /// <returns>System Connector</returns>
        [WebMethod]
        public SystemConnectorDTO GetSystemConnectorDTO(string accessKey, string sysconname)
        {
            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().GetSystemConnectorDTO(sysconname);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region IsLockedWorkgroup

        /// <summary>
        /// Returns true if the external reference specified is a locked workgroup for the specified system connector 
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="sysconname">Connector Reference Name</param>
        /// <param name="extSource">External Source Type</param>
        /// <param name="extRef">External Id</param>        
        [WebMethod]
        public bool IsLockedWorkgroup(string accessKey, string sysconname, string extSource, string extRef)
        {
            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().IsLockedWorkgroup(extSource, extRef);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region PrettyPrintExtSource

        /// <summary>
        /// Pretty print the name of the external source for workgroup, review and document.
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="sysconname">Connector Reference Name</param>
        /// <param name="extSource">External Source Type</param>
        /// <param name="extRef">External Id</param>
        /// <returns>Pretty name</returns>
        [WebMethod]
        public string PrettyPrintExtSource(string accessKey, string sysconname, string extSource, string extRef)
        {
            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().PrettyPrintExtSource(extSource, extRef);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region DisplayIcons
        /// <summary>
        /// Returns the html of the specified external object
        /// 
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="sysconname">Connector Reference Name</param>
        /// <param name="objectType">Specifies the object type</param>
        /// <param name="textToDisplay">Specifies the text to display in parenthesis</param>
        /// <param name="extSource">External Source Type</param>
        /// <param name="extRef">External Id</param>
        /// <param name="ownerExtRef">Owner Workgroup Id</param>
        /// <returns>Html for the icons displayed</returns>
        [WebMethod]
        public string DisplayIcons(string accessKey, string sysconname, string objectType, string textToDisplay, string extSource, string extRef, string ownerExtRef)
        {
            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().DisplayIcons(objectType, textToDisplay, extSource, extRef, ownerExtRef);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetContent

        /// <summary>
        /// Returns the contents of the specified external document.
        /// </summary>
        /// <param name="loginContextId">Logincontext ID</param>        
        /// <param name="extSource">External Source Type</param>
        /// <param name="extRef">External Id</param>        
        /// <returns>Document contents</returns>
        [WebMethod]
        public FileContentDTO GetContent(string loginContextId, string extSource, string extRef)
        {
            try
            {
                return GetBsInterface().GetContent(FindLoginContext(loginContextId),
                    extSource, extRef);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region SyncWorkgroups

        /// <summary>
        /// Update an external workgroup's members and external users.
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="extSource">Extsource type</param>
        /// <param name="workgroupids"></param>
        /// <param name="syncAllUsersFromExtSource"></param>
        /// <param name="useQueue"></param>
        /// <returns></returns>
        [WebMethod]
        public string[] SyncWorkgroups(string loginContextId, string extSource, int[] workgroupids, bool syncAllUsersFromExtSource, bool useQueue)
        {
            try
            {
                return GetBsInterface().SyncWorkgroups(FindLoginContext(loginContextId), extSource, workgroupids, syncAllUsersFromExtSource, useQueue);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        // Offline
        #region IsInOfflineMode

        /// <summary>
        /// Returns whether server is in offline mode
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <returns>Flag to indicate whether server is in workgroup mode</returns>
        [WebMethod]
        public bool IsInOfflineMode(string accessKey)
        {
            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().IsInOfflineMode();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion //IsInOfflineMode

        #region GetWorkgroupMember1

        /// <summary>
        /// Get the workgroup member based on workgroup and subject
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="subjectid">subject id</param>
        /// <param name="workgroupid">worgroup id</param>
        /// <returns>workgroup member dto</returns>
        [WebMethod]
        public WorkgroupMemberDTO GetWorkgroupMember1(string loginContextId, int subjectid, int workgroupid)
        {
            try
            {
                return GetBsInterface().GetWorkgroupMember(FindLoginContext(loginContextId), subjectid, workgroupid);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region RenderWorkgroupNames

        /// <summary>
        /// Render workgroup names.  Specialized function for getting a workgroup name (distinct name) instead
        /// of the workgroup name itself (which can be cryptic for tasks.)
        /// </summary>
        /// <param name="loginContextId"></param>
        /// <param name="workgroups"></param>
        /// <returns></returns>
        [WebMethod]
        public WorkgroupDTO[] RenderWorkgroupNames(string loginContextId, WorkgroupDTO[] workgroups)
        {
            try
            {
                return GetBsInterface().RenderWorkgroupNames(FindLoginContext(loginContextId), workgroups);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        #region FindExternalUsers

        /// <summary>
        /// Search for external users using the filter parameters with exact search
        /// </summary>
        /// <param name="loginContextId"></param>
        /// <param name="extSource"></param>
        /// <param name="emailAddress"></param>
        /// <param name="userName"></param>
        /// <param name="fullName"></param>
        /// <param name="showInactiveUsers"></param>
        /// <returns></returns>
        [WebMethod]
        public ExternalUserDTO[] FindExternalUsers(string loginContextId, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers)
        {
            try
            {
                return GetBsInterface().FindExternalUsers(FindLoginContext(loginContextId), extSource, emailAddress, userName, fullName, showInactiveUsers);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

        }

        [WebMethod]
        public SubjectDTO[] ListSubjectsByExtSource(string loginContextId, string extSource, string emailAddress, string userName, string fullName, string externalId)
        {
            try
            {
                return GetBsInterface().ListSubjectsByExtSource(FindLoginContext(loginContextId), extSource, emailAddress, userName, fullName, externalId)
                            .ToArray();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion


        #region GetExternalUser

        /// <summary>
        /// Get a user that resides in an external source:
        /// </summary>
        /// <param name="loginContextId"></param>
        /// <param name="extSource"></param>
        /// <param name="extRef"></param>
        /// <returns></returns>
        [WebMethod]
        public ExternalUserDTO GetExternalUser(string loginContextId, string extSource, string extRef)
        {
            try
            {
                return GetBsInterface().GetExternalUser(FindLoginContext(loginContextId), extSource, extRef);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        #region LoginSysadminIntoExternalSystem


        /// <summary>
        /// Logs in the sysadmin with the external system configured by the workgroupid parameter.
        /// 
        /// This is a specialized method for setup, intended for use by the web mail system admin web pages.
        /// This breaks the idea that users need to log in to Tara to get access to external systems,
        /// because in the case of syncing an external system with what users exist in Tara, the external
        /// system credentials may not be available or obtainable at that stage one is pulling in users from
        /// Exchange System.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="extSource">Extsource to log into</param>
        /// <returns>Admin session for the specified workgroup</returns>
        [WebMethod]
        public AbstractExternalSessionData LoginSysadminIntoExternalSystem(string loginContextId, string extSource)
        {
            try
            {
                return GetBsInterface().LoginSysadminIntoExternalSystem(FindLoginContext(loginContextId), extSource);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Logs out the sysadmin from the external system configured
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="extSource">Extsource to log out from</param>
        /// <param name="externalSession">External session data to use</param>
        [WebMethod]
        public void LogoutSysadminFromExternalSystem(string loginContextId, string extSource, AbstractExternalSessionData externalSession)
        {
            try
            {
                GetBsInterface().LogoutSysadminFromExternalSystem(FindLoginContext(loginContextId), extSource, externalSession);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region FindExternalGroups
        [WebMethod]
        public ExternalGroupDTO[] FindExternalGroups(string loginContextId, string extSource, string groupName)
        {
            try
            {
                return GetBsInterface().FindExternalGroups(FindLoginContext(loginContextId), extSource, groupName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListExternalGroupMembers
        [WebMethod]
        public SyncDataDTO ExternalGroupMembers(string loginContextId, string extSource, string[] extRefs)
        {
            try
            {
                return GetBsInterface().ListExternalGroupMembers(FindLoginContext(loginContextId), extSource, extRefs);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetExternalFileSelectionPopupURL

        /// <summary>
        /// Returns the URL used on the external checkout page for selecting a file.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="extSource">External source</param>
        [WebMethod]
        public string GetExternalFileSelectionPopupURL(string loginContextId, string extSource)
        {
            try
            {
                return GetBsInterface().GetExternalFileSelectionPopupURL(FindLoginContext(loginContextId), extSource);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetDocTypeMapping
        [WebMethod]
        public string GetDocTypeMapping(string loginContextId, string extSource, string docType, string fileName)
        {
            try
            {
                return GetBsInterface().GetDocTypeMapping(FindLoginContext(loginContextId), extSource, docType, fileName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region 4.8 WEB SERVICES - LICENSE ENFORCEMENT

        #region PleaseComposeLicensed
        [WebMethod]
        public bool IsPleaseComposeLicensedForRoot(string accessKey)
        {
            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().IsPleaseComposeLicensedForRoot();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        #region IsPleaseComposeLicensedForCurrentUser
        [WebMethod]
        public bool IsPleaseComposeLicensedForCurrentUser(string loginContextId)
        {
            try
            {
                return GetBsInterface().IsPleaseComposeLicensedForCurrentUser(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion
        #region IsPleaseComposeLicensedForUser
        [WebMethod]
        public bool IsPleaseComposeLicensedForUser(string loginContextId, int subjectId)
        {
            try
            {
                return GetBsInterface().IsPleaseComposeLicensedForUser(FindLoginContext(loginContextId), subjectId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

        }
        #endregion
        #region IsPleaseComposeLicensedForWorkgroup
        [WebMethod]
        public bool IsPleaseComposeLicensedForWorkgroup(string loginContextId, int workgroupId)
        {
            try
            {
                return GetBsInterface().IsPleaseComposeLicensedForWorkgroup(FindLoginContext(loginContextId), workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        // REVIEW
        #region IsSelleTraLicensedForRoot
        [WebMethod]
        public bool IsSelleTraLicensedForRoot(string accessKey)
        {
            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().IsSelleTraLicensedForRoot();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region IsSelleTraLicensedForCurrentUser
        [WebMethod]
        public bool IsSelleTraLicensedForCurrentUser(string loginContextId)
        {
            try
            {
                return GetBsInterface().IsSelleTraLicensedForCurrentUser(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region IsSelleTraLicensedForUser

        [WebMethod]
        public bool IsSelleTraLicensedForUser(string loginContextId, int subjectId)
        {
            try
            {
                return GetBsInterface().IsSelleTraLicensedForUser(FindLoginContext(loginContextId), subjectId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region IsSelleTraLicensedForWorkgroup
        [WebMethod]
        public bool IsSelleTraLicensedForWorkgroup(string loginContextId, int workgroupId)
        {
            try
            {
                return GetBsInterface().IsSelleTraLicensedForWorkgroup(FindLoginContext(loginContextId), workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #endregion

        #region 4.8 WEB SERVICES - CHECKOUT/CHECKIN
        #region CheckinDocument
        [WebMethod]
        public string CheckinDocument(string loginContextId, string extSource, string extRef, int checkinMode, FileContentDTO contents, string extraInfo, int reviewid, int documentid)
        {
            try
            {
                return GetBsInterface().CheckinDocument(FindLoginContext(loginContextId), extSource, extRef, checkinMode, contents, extraInfo, reviewid, 0);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region IsDocumentCheckedOut
        [WebMethod]
        public bool IsDocumentCheckedOut(string loginContextId, string extSource, string extRef)
        {
            try
            {
                return GetBsInterface().IsDocumentCheckedOut(FindLoginContext(loginContextId), extSource, extRef);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetCheckinActions
        [WebMethod]
        public CheckinOptionDTO[] GetCheckinActions(string loginContextId, string extSource)
        {
            try
            {
                return GetBsInterface().GetCheckinActions(FindLoginContext(loginContextId), extSource);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetExternalCheckinUrl
        [WebMethod]
        public string GetExternalCheckinUrl(string loginContextId, string extSource)
        {
            try
            {
                return GetBsInterface().GetExternalCheckinUrl(FindLoginContext(loginContextId), extSource);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #endregion

        #region EDIT VERSIONS

        #region SaveWordML
        [WebMethod]
        public string SaveWordML(string loginContextId, XmlDocument xdoc, string status)
        {
            try
            {
                return GetBsInterface().SaveWordML(FindLoginContext(loginContextId), xdoc, status);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        [WebMethod]
        public string SaveWordML2(string loginContextId, string documentId, string editId, FileContentDTO fc, string status)
        {
            try
            {
                DocumentDTO document = GetBsInterface().GetDocument(FindLoginContext(loginContextId), Int32.Parse(documentId));
                ValidateReviewDocumentServerVersion(loginContextId, document.ReviewId);
                return GetBsInterface().SaveWordML(FindLoginContext(loginContextId), documentId, editId, fc, status);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #endregion

        #region EDITS
        #region GetEdit
        /// <summary>
        /// Get the auto complete edit
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="editId">edit id</param>
        /// <returns>Get the edit.</returns>
        [WebMethod]
        public EditDTO GetEdit(string loginContextId, int editId)
        {
            try
            {
                return GetBsInterface().GetEdit(FindLoginContext(loginContextId), editId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetSmartEditRange
        /// <summary>
        /// Get the row number and the text for the rich control.
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="documentId">document id</param>
        /// <param name="modificationCount">modification count number</param>
        /// <param name="paragraphId">paragraph id</param>
        /// <param name="returnSection">Boolean to indicate whether to return the section details</param>
        /// <returns></returns>
        [WebMethod]
        public EditDTO GetSmartEditRange(string loginContextId, int documentId, int modificationCount, string paragraphId, bool returnSection)
        {
            try
            {
                return GetBsInterface().GetSmartEditRange(FindLoginContext(loginContextId), documentId, modificationCount, paragraphId, returnSection);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ValidateSmartEditRange
        /// <summary>
        /// Validate the proposed range and return a list for existing range.
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="documentId">document id</param>
        /// <param name="edit">edit dto</param>
        /// <param name="editsDto">edits dto</param>
        [WebMethod]
        public bool ValidateSmartEditRange(string loginContextId, int documentId, EditDTO edit, EditDTO[] editsDto)
        {
            try
            {
                return GetBsInterface().ValidateSmartEditRange(FindLoginContext(loginContextId), documentId, edit, editsDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetExcelResultText
        /// <summary>
        /// return the locked and unlock row number
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="documentId">document id</param>
        /// <param name="modificationCount">modification number</param>
        /// <param name="paragraphId">paragraph id</param>
        /// <returns></returns>
        [WebMethod]
        public CellDTO GetExcelResultText(string loginContextId, int documentId, int modificationCount, string paragraphId)
        {
            try
            {
                return GetBsInterface().GetExcelResultText(FindLoginContext(loginContextId), documentId, modificationCount, paragraphId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetExistingRange

        /// <summary>
        /// Return any overlaps ranges. Used from OOXML type of2 documents
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="documentId">document id</param>
        /// <param name="edit">edit object to validate range to be used with oxml2 documents</param>
        /// <returns></returns>
        [WebMethod]
        public string[] GetExistingRange(string loginContextId, int documentId, EditDTO edit)
        {
            try
            {
                return GetBsInterface().GetExistingRange(FindLoginContext(loginContextId), documentId, edit);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ListEdits
        /// <summary>
        /// Returns list of edits
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="listEditDto">list edit dto</param>
        /// <returns></returns>
        [WebMethod]
        public EditDTO[] ListEdits(string loginContextId, ListEditDTO listEditDto)
        {
            try
            {
                return GetBsInterface().ListEdits(FindLoginContext(loginContextId), listEditDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ListExtendEditRole

        /// <summary>
        /// Returns eitrole joined with subject
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="listEditDto">list edit role dto</param>
        /// <returns></returns>
        [WebMethod]
        public ExtendedEditRoleDTO[] ListEditRole(string loginContextId, ListExtendedEditRoleDTO listEditDto)
        {

            try
            {
                return GetBsInterface().ListExtendedEditRoles(FindLoginContext(loginContextId), listEditDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListEditVersions

        /// <summary>
        /// Lsit the editversions
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="listEditVersionDto">List edit dto</param>
        /// <returns></returns>
        [WebMethod]
        public EditVersionDTO[] ListEditVersions(string loginContextId, ListEditVersionDTO listEditVersionDto)
        {

            try
            {
                return GetBsInterface().ListEditVersions(FindLoginContext(loginContextId), listEditVersionDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListEditHistory
        [WebMethod]
        public EditHistoryDTO[] ListEditHistory(string loginContextId, int reviewId, int documentId)
        {
            try
            {
                return GetBsInterface().ListEditHistory(FindLoginContext(loginContextId), reviewId, documentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region SaveEdit
        /// <summary>
        /// Save an edit and return the edit id.
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="editDto">edit Dto</param>
        /// <returns>edit id number</returns>
        [WebMethod]
        public int SaveEdit(string loginContextId, EditDTO editDto)
        {
            try
            {
                return GetBsInterface().SaveEdit(FindLoginContext(loginContextId), editDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        [WebMethod]
        public int SaveEdit1(string loginContextId, EditDTO editDto)
        {
            try
            {
                return GetBsInterface().SaveEdit(FindLoginContext(loginContextId), editDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region SaveEditVersion
        /// <summary>
        /// Saves the editversion.
        /// </summary>
        /// <param name="loginContextId">login contexy id</param>
        /// <param name="EditVersionDto">edit version dto</param>
        [WebMethod]
        public void SaveEditVersion(string loginContextId, EditVersionDTO EditVersionDto)
        {
            try
            {
                GetBsInterface().SaveEditVersion(FindLoginContext(loginContextId), EditVersionDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DeleteEditVersion
        /// <summary>
        /// Delete the edit version based on the id.
        /// </summary>
        /// <param name="loginContextId">login contex id</param>
        /// <param name="editVersionId">edit versions id</param>
        [WebMethod]
        public void DeleteEditVersion(string loginContextId, int editVersionId)
        {
            try
            {
                GetBsInterface().DeleteEditVersion(FindLoginContext(loginContextId), editVersionId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DeleteEdit
        /// <summary>
        /// Delete the edit
        /// </summary>
        /// <param name="loginContextId">login contex id</param>
        /// <param name="editId">edit id</param>
        [WebMethod]
        public void DeleteEdit(string loginContextId, int editId)
        {

            try
            {
                GetBsInterface().DeleteEdit(FindLoginContext(loginContextId), editId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
		
		#region CopyReviewZones

        /// <summary>
        /// Copies the zones from the specifed review to the destination reviews.
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="reviewId">review id</param>
        /// <param name="reviewIds">list of review ids</param>
        [WebMethod]
        public void CopyReviewZones(string loginContextId, int reviewId, EditDTO[] editsDto,bool copyForSubReview)
        {
            try
            {
                GetBsInterface().CopyReviewZones(FindLoginContext(loginContextId), reviewId, editsDto,copyForSubReview);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #endregion

        #region BOOKMARKS
        #region SaveBookmark
        /// <summary>
        /// Save a bookmark
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="bookmarkDto">bookmark Dto</param>
        [WebMethod]
        public int SaveBookmark(string loginContextId, BookmarkDTO bookmarkDto)
        {

            try
            {
                return GetBsInterface().SaveBookmark(FindLoginContext(loginContextId), bookmarkDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetBookmark

        /// <summary>
        /// Get an existing bookmark
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="bookmarkId">bookmark id</param>
        /// <returns></returns>
        [WebMethod]
        public BookmarkDTO GetBookmark(string loginContextId, int bookmarkId)
        {

            try
            {
                return GetBsInterface().GetBookmark(FindLoginContext(loginContextId), bookmarkId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region DeleteBookmark
        /// <summary>
        /// Delete a bookmark
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="bookmarkId">bookmark id</param>
        [WebMethod]
        public void DeleteBookmark(string loginContextId, int bookmarkId)
        {
            try
            {
                GetBsInterface().DeleteBookmark(FindLoginContext(loginContextId), bookmarkId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListBookmarks
        /// <summary>
        /// List a number of bookmarks
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="listBookmarkParamsDto">list bookmark params Dto</param>
        /// <returns></returns>
        [WebMethod]
        public BookmarkDTO[] ListBookmarks(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto)
        {
            try
            {
                return GetBsInterface().ListBookmarks(FindLoginContext(loginContextId), listBookmarkParamsDto);

            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region ListBookmarkHistory
        /// <summary>
        /// List a all bookmarks including the deleted ones
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="listBookmarkParamsDto">list bookmark params Dto</param>
        /// <returns></returns>
        [WebMethod]
        public BookmarkDTO[] ListBookmarkHistory(string loginContextId, ListBookmarkParamsDTO listBookmarkParamsDto)
        {
            try
            {
                return GetBsInterface().ListBookmarkHistory(FindLoginContext(loginContextId), listBookmarkParamsDto);

            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #endregion

        //**************************
        // OFFLINE CLIENT 5.8 Enhancement 
        //**************************
        #region GetCultureConfig

        /// <summary>
        /// Returns a cultureconfig
        /// </summary>
        /// <param name="accessKey">Access Key</param>        
        /// <returns>Culture Config</returns>
        /// <exception cref="TaraSoapException">Thrown if Server Connector is not found</exception>
        [WebMethod]
        public CultureConfigDTO GetCultureConfig(string accessKey)
        {

            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().GetCultureConfig();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region EmbedReview
        [WebMethod]
        public bool EmbedReviewPane(string loginContextId, string extSource)
        {
            try
            {
                return GetBsInterface().EmbedReviewPane(FindLoginContext(loginContextId), extSource);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

        }

        [WebMethod]
        public bool EmbedReviewCanBeOverridden(string loginContextId, string extSource)
        {
            try
            {
                return GetBsInterface().EmbedReviewCanBeOverridden(FindLoginContext(loginContextId), extSource);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region SearchReview

        [WebMethod]
        public ParticipantDTO[] SearchReviews(string loginContextId, string filterBy, bool searchAllWorkgroups, bool searchDeleted)
        {
            try
            {
                LoginContext loginContext = FindLoginContext(loginContextId);
                ParticipantDTO[] participants;
                if (Utils.IsNumeric(filterBy))
                {
                    ReviewDTO[] reviewDto = Inbox.SearchForReviewId(loginContext, GetBsInterface(), filterBy,
                        searchAllWorkgroups, searchDeleted, true, null);

                    if (reviewDto == null)
                    {
                        return new ParticipantDTO[0];
                    }

                    participants = reviewDto.Select(review => GetBsInterface().GetParticipant(loginContext, review.ObjectId, review.OwnerId, true)).ToArray();

                    for (int i = 0; i < reviewDto.Length; i++)
                    {
                        if (participants[i] != null)
                        {
                            participants[i].ReviewDTO.OwnerSubjectDTO = reviewDto[i].OwnerSubjectDTO;
                        }
                    }

                    participants = participants.Where(parti => parti != null).ToArray();
                }
                else
                {

                    participants = Inbox.SearchParticipantReviews(loginContext, GetBsInterface(), filterBy, searchAllWorkgroups, true, 
                        null, searchDeleted);
                }

                return participants;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetWarnings
        [WebMethod]
        public string GetWarnings(string loginContextId, int warningType)
        {
            try
            {
                LoginContext loginContext = FindLoginContext(loginContextId);

                switch (warningType)
                {
                    case 0:
                        return StatusWarnings.GetDocPreparationWarning(loginContext, GetBsInterface());
                    case 1:
                        return StatusWarnings.GetReviewEmailWarning(loginContext, GetBsInterface());
                    case 2:
                        return StatusWarnings.GetAdminEmailWarning(loginContext, GetBsInterface()).ToString();
                    default:
                        throw new NotImplementedException("GetWarnings web service was called with invalid warning type " + warningType);
                }

            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        [WebMethod]
        public bool UsesSuperUserForCheckout(string loginContextId, string extSource)
        {
            try
            {
                var loginContext = FindLoginContext(loginContextId);

                return GetBsInterface().UsesSuperUserForCheckout(loginContext, extSource);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        [WebMethod]
        public string TransformMarkUpText(string loginContextId, XmlNode xmlDiff)
        {
            try
            {
                return GetBsInterface().TransformMarkUpText(FindLoginContext(loginContextId), xmlDiff);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        [WebMethod]
        public string TransformMarkUpText2(string loginContextId, XmlNode xmlDiff, bool showMerged)
        {
            try
            {
                return GetBsInterface().TransformMarkUpText(FindLoginContext(loginContextId), xmlDiff, showMerged);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        [WebMethod]
        public string TransformMarkUpText3(
            string loginContextId, 
            XmlNode xmlDiff,
            XmlDocument colorMap, 
            string paragraphColor,
            bool isRecon,
            bool showMerged, 
            //6.9 Smart Redlining. Intentionally support optional parameters to make 3rd party .asmx callers more sustainable
            bool displayImage = true,
            bool isClassicMode = true)
        {
            try
            {
                return GetBsInterface().TransformMarkUpText(
                    FindLoginContext(loginContextId), 
                    xmlDiff,                     
                    colorMap, 
                    paragraphColor, 
                    isRecon, 
                    showMerged, 
                    displayImage, 
                    isClassicMode);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        
        #region Offline 5.7 - Feedback

        #region GetFeedbackType
        /// <summary>
        /// Return the feedback type of a parapgraph.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="documentId">Document ID</param>
        /// <param name="paragraphId">Paragraph ID</param>
        /// <returns></returns>
        [WebMethod]
        public FeedbackTypeDTO GetFeedbackType(string loginContextId, int documentId, string paragraphId)
        {
            try
            {
                return GetBsInterface().GetFeedbackType(FindLoginContext(loginContextId), documentId, paragraphId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetFeedbackOptionList
        /// <summary>
        /// Return the list of feedback option available to be selected by the user .
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="documentId">Document ID</param>
        /// <param name="paragraphId">Paragraph ID</param>
        /// <returns></returns>
        [WebMethod]
        public List<FeedbackOptionDTO> GetFeedbackOptionList(string loginContextId, int documentId, string paragraphId)
        {
            try
            {
                return GetBsInterface().GetFeedbackOptionList(FindLoginContext(loginContextId), documentId, paragraphId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #region GetFeedbackResultList
        /// <summary>
        /// Return the questionaire the user has filled out based on the document and paragraph.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="reviewId">Review ID</param>
        /// <param name="documentId">Document ID</param>
        /// <param name="paragraphId">Paragraph ID</param>
        /// <returns></returns>
        [WebMethod]
        public List<CommentDTO> GetFeedbackResultList(string loginContextId, int reviewId, int documentId, string paragraphId)
        {
            try
            {
                return GetBsInterface().GetFeedbackResultList(FindLoginContext(loginContextId), reviewId, documentId, paragraphId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
       #endregion

        #region Offline 5.7 - Ratings

        #region SaveCommentLike
        /// <summary>
        /// Save the rating of a feedback.
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <param name="commentLikeDto">Comment like Dto</param>
        /// <returns></returns>
        [WebMethod]
        public int SaveCommentLike(string loginContextId, CommentLikeDTO commentLikeDto)
        {
            try
            {
                return GetBsInterface().SaveCommentLike(FindLoginContext(loginContextId), commentLikeDto);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetCommentLike
        /// <summary>
        /// Returns the comment like with the specified id
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="commentLikeId">Comment Like Id</param>
        /// <returns></returns>
        /// <exception cref="TaraSoapException">Signals the command has failed</exception>
        [WebMethod]
        public CommentLikeDTO GetCommentLike(string loginContextId, int commentLikeId)
        {
            try
            {
                return GetBsInterface().GetCommentLike(FindLoginContext(loginContextId),
                    commentLikeId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region GetCommentLikeBySubject
        /// <summary>
        /// Returns the comment like with the specified id
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="commentId">Comment Id</param>
        /// <returns></returns>
        /// <exception cref="TaraSoapException">Signals the command has failed</exception>
        [WebMethod]
        public CommentLikeDTO GetCommentLikeBySubject(string loginContextId, int commentId, int subjectId)
        {
            try
            {
                return GetBsInterface().GetCommentLikeBySubject(FindLoginContext(loginContextId), commentId, subjectId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
        #region ListCommentLikes
        /// <summary>
        /// Returns the comment like with the specified id
        /// </summary>
        /// <param name="loginContextId">login context id</param>
        /// <param name="commentId">Comment Id</param>
        /// <returns></returns>
        /// <exception cref="TaraSoapException">Signals the command has failed</exception>
        [WebMethod]
        public CommentLikeDTO[] ListCommentLikes(string loginContextId, int commentId)
        {
            try
            {
                return GetBsInterface().ListCommentLikes(FindLoginContext(loginContextId),
                    commentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
       #endregion
       #endregion

        #region FLIGHT MODE
        /// <summary>
        /// Access to the flight mode feature depending on the feature in license
        /// </summary>
        /// <param name="loginContextId">Login context id</param>
        /// <returns>true or false</returns>
        [WebMethod]
        public bool IsFlightModeFeatureLicensed(string loginContextId)
        {
            try
            {
                return GetBsInterface().IsFlightModeFeatureLicensedForCurrentUser(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        /// <summary>
        ///Access to check user type and runtime permission object..
        /// </summary>
        /// <param name="accessKey">Access Key</param>
        /// <param name="subjectId">Subject id</param>
        /// <returns>UserTypeRuntimePermissionDTO</returns>
        [WebMethod]
        public UserTypeRuntimePermissionDTO GetUserTypeRuntimePermission(string accessKey, int subjectId)
        {
            try
            {
                ValidateAccessKey(accessKey);
                return GetBsInterface().GetUserTypeRuntimePermission(subjectId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        [WebMethod]
        public bool IsContainSubWorkgroup(string loginContextId, int workgroupId)
        {
            try
            {
                return GetBsInterface().IsContainSubWorkgroup(FindLoginContext(loginContextId), workgroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        [WebMethod]
        public WorkgroupDTO[] ListAllWorkgroups(string loginContextId)
        {
            try
            {
                return GetBsInterface().ListAllWorkgroups(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
    }
}
