/*
 * Provides REST user administration: a caller logs in with an access key and gets a session id,
 * then passes that id to read, create, activate or deactivate, and delete users tied to the
 * SSOEXTSOURCE login source. Login checks the key against the caller's host address and service
 * path, logs in as ADMINUSER through PREXTSOURCE, binds the key to that context, stores it in the
 * AppManager and reorders the context id into the session id. Every other public call reverses
 * that with SessionIdToContext and resolves the context again through FindLoginContext before each
 * backend call. All backend work goes through GetBsInterface. Each public operation catches all
 * exceptions and turns them into a FAILURE RestResponse via RestException, so callers receive a
 * response object instead of a throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Configuration;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code;
using LoginContext = Selnomex.Tara.BSInterface.LoginContext;
using Newtonsoft.Json;

namespace Selnomex.Tara.TaraWeb.Services
{
    /// <summary>
    /// this class can be for checking and performing Rest activity
    /// </summary>
    public class RestHelper
    {
        /// <summary>
        /// Application-wide manager looked up in the constructor; it supplies the stored login
        /// contexts, the loopback flag, both backend interfaces and the culture settings used
        /// below.
        /// </summary>
        protected AppManager _appMgr;
        /// <summary>
        /// Request context the instance was built with; its Request gives the client host address
        /// and the file path that GetServiceRef turns into the service reference, so an instance is
        /// tied to that one request.
        /// </summary>
        protected HttpContext _context;

        /// <summary>
        /// Login source used only by Login for the admin sign-in.
        /// </summary>
        protected const string PREXTSOURCE = "SelleTra:NativeUser";
        /// <summary>
        /// Login source whose entries are the users this class reads, creates, updates and deletes;
        /// every lookup and match on login sources below filters on it.
        /// </summary>
        protected const string SSOEXTSOURCE = "External:SAML2";
        protected const string ADMINUSER = "sysadmin";
        protected const string RESPONSESUCCESS = "SUCCESS";
        protected const string RESPONSEFAILURE = "FAILURE";
        /// <summary>
        /// Workgroup role given when AddUserToRootWorkGroup has to create a new membership.
        /// </summary>
        protected const string DEFAULTROLE = "Reviewer";

        /// <summary>
        /// Parameter kinds that ValidateParam can check; a new value needs its own case there or it
        /// passes unchecked.
        /// </summary>
        protected enum URLParameters
        {
            Username = 0,
        }

        protected const string PARAMUSERNAME = "SUCCESS";

        /// <summary>
        /// Keeps the request context and gets the AppManager from that same context's application
        /// state.
        /// </summary>
        public RestHelper(HttpContext Context)
        {
            _context = Context;
            _appMgr = AppManager.GetInstance(Context.Application);
        }

        public RestResponse Login(string accessKey)
        {
            try
            {
                // The access key is checked against the caller's host address and the service path
                // before any login happens; a rejected key throws and the catch returns FAILURE.
                ValidateAccessKey(accessKey);

                //Login as SysAdmin
                LoginContext logincontext = GetBsInterface().Authentication.TrustedLogin(PREXTSOURCE, ADMINUSER, null, null, null, null);
                // Binds the key to the new context and stores it; if the login returned null this
                // gives null, ContextToSessionId then throws on Substring, and the catch reports a
                // general error.
                String loginContextStr = PrepareLoginContext(logincontext, accessKey);

                // The client never sees the raw context id, only the reordered, uppercased form
                // built by ContextToSessionId.
                return new RestResponse 
                { 
                    responseStatus = RESPONSESUCCESS, 
                    sessionId = ContextToSessionId(loginContextStr)
                };
            }
            catch (Exception ex)
            {
                return RestException(ex);
            }
        }

        /// <summary>
        /// This method will get the details of a given user
        /// </summary>
        /// <param name="sessionid">sessionid of the admin user who is performing the organize request</param>
        /// <param name="username">username of the user whose roles are queried</param>
        public RestResponse GetUser(string sessionid, string username)
        {
            try
            {
                string loginContext = SessionIdToContext(sessionid);
                ValidateParam(URLParameters.Username, username);
                // Stays an empty User when the subject exists but none of its SSOEXTSOURCE sources
                // matches username; the call still reports SUCCESS in that case.
                User user = new User();

                //Get SubjectDTO along with the extsources
                SubjectDTO subjectDTO = GetBsInterface().Subjects.GetSubjectBySubjectRef(FindLoginContext(loginContext), username, SSOEXTSOURCE, true);
                if (subjectDTO != null)
                {
                    foreach (SubjectExtSourceDTO extsource in subjectDTO.LoginSources)
                    {
                        // The match ignores letter case under the invariant culture, so 'JSmith'
                        // finds a source stored as 'jsmith'; the break means only the first match
                        // is used.
                        if ((extsource.ExtSource == SSOEXTSOURCE) && (extsource.SubjectRef.ToLower(CultureInfo.InvariantCulture) == username.ToLower(CultureInfo.InvariantCulture)))
                        {
                            user = new User();

                            // The id returned is the login source's id, not the subject's, and
                            // active is the source's own flag rather than the subject's.
                            user.id = extsource.ObjectId;
                            user.userName = extsource.SubjectRef;
                            user.email = subjectDTO.MailAddress;
                            user.fullName = subjectDTO.FullName;
                            user.active = extsource.Active;

                            //get the list of groups user participates in with his role within it
                            List<UsersWorkgroup> lstUserWorkgroups = new List<UsersWorkgroup>();
                            WorkgroupDTO[] WorkgroupDTOList = GetBsInterface().Workgroups.ListWorkgroupsForSubject(FindLoginContext(loginContext), subjectDTO.ObjectId, null, true, true);
                            foreach (WorkgroupDTO workgroupdto in WorkgroupDTOList)
                            {
                                // One extra backend call per workgroup fetches the subject's role
                                // there, so a user in five workgroups costs five role lookups.
                                String role = GetBsInterface().Workgroups.GetWorkgroupRoleForSubject(FindLoginContext(loginContext), subjectDTO.ObjectId, workgroupdto.ObjectId);

                                lstUserWorkgroups.Add(new UsersWorkgroup { workgroupName = workgroupdto.WorkgroupName, id = workgroupdto.ObjectId, role = role });
                            }
                            user.UsersWorkgroups = lstUserWorkgroups;
                            break;
                        }
                    }
                }
                else
                {
                    throw new TaraUserException(TaraUserExceptionCode.SUBJECT_NOT_EXISTS,"User '" + username + "' does not exist");
                }

                return new RestResponse 
                { 
                    responseStatus = RESPONSESUCCESS, 
                    user = user
                };
            }
            catch (Exception ex)
            {
                return RestException(ex);
            }
        }

        /// <summary>
        /// This method will update the active/inactive status
        /// </summary>
        /// <param name="sessionid">sessionid of the admin user who is performing the organize request</param>
        /// <param name="username">username of the user whose active/inactive status has to be updated</param>
        /// <param name="activeStatus">Whether to make active:to value true means make active, false to make inactive</param>
        public RestResponse UpdateUserActiveStatus(string sessionid, string username, bool activeStatus)
        {
            try
            {
                // Stays null, and is returned as null with SUCCESS, when no SSOEXTSOURCE source of
                // the subject matches username.
                string responseMessage = null;
                string loginContext = SessionIdToContext(sessionid);
                ValidateParam(URLParameters.Username, username);

                //Get SubjectDTO along with the extsources
                SubjectDTO subjectDTO = GetBsInterface().Subjects.GetSubjectBySubjectRef(FindLoginContext(loginContext), username, SSOEXTSOURCE, true);
                if (subjectDTO != null)
                {
                    foreach (SubjectExtSourceDTO extsource in subjectDTO.LoginSources)
                    {
                        if ((extsource.ExtSource == SSOEXTSOURCE) && (extsource.SubjectRef.ToLower(CultureInfo.InvariantCulture) == username.ToLower(CultureInfo.InvariantCulture)))
                        {
                            // Nothing is saved when the source already has the requested state.
                            if (extsource.Active != activeStatus)
                            {
                                extsource.Active = activeStatus;
                                // The source flag is saved first; the subject itself is saved only
                                // in the two cases that follow.
                                GetBsInterface().Subjects.SaveSubjectExtSource(FindLoginContext(loginContext), subjectDTO.ObjectId, extsource, null, true);

                                //after updating user extsource status, need to update the subject as well
                                //a. if extsource is being made 'active', need to make the user active too
                                if (activeStatus && !subjectDTO.Active)
                                {
                                    subjectDTO.Active = true;
                                    GetBsInterface().Subjects.SaveSubject(FindLoginContext(loginContext), subjectDTO);
                                }

                                //b. if extsource is being made inactive and its the subject's last extsource that is being made inactive
                                //just need to make the subject inactive. Don't need to make the user extsource inactive because the user
                                //is getting deactivated as a whole which also includes making the user extsource inactive.
                                if (!activeStatus && subjectDTO.Active && subjectDTO.LoginSources.Length == 1)
                                {
                                    // Example: deactivating a subject whose only login source is
                                    // this one makes the whole subject inactive; with two sources
                                    // only the matching source goes inactive and the subject stays
                                    // active.
                                    subjectDTO.Active = false;
                                    GetBsInterface().Subjects.SaveSubject(FindLoginContext(loginContext), subjectDTO);
                                }

                                responseMessage = "User active status updated";
                            }
                            else
                            {
                                // Reports the subject's Active flag, not the source's.
                                responseMessage = "User status was already set to '" + subjectDTO.Active.ToString() + "'";
                            }
                            break;
                        }
                    }
                }
                else
                {
                    throw new TaraUserException(TaraUserExceptionCode.SUBJECT_NOT_EXISTS, "User '" + username + "' does not exist, so cannot be updated");
                }

                return new RestResponse { responseStatus = RESPONSESUCCESS, responseMessage = responseMessage };
            }
            catch (Exception ex)
            {
                return RestException(ex);
            }
        }

        /// <summary>
        /// This method will create a user
        /// </summary>
        /// <param name="sessionid">sessionid of the admin user who is performing the organize request</param>
        /// <param name="username">user name of the user who is being created</param>
        public RestResponse CreateUser(string sessionid, string username, string fullname, string email, string active)
        {
            try
            {
                // Both ids are assigned on each branch below before the response reads
                // extsourceid.
                int subjectid, extsourceid;
                bool subjectExists = false;
                bool activeStatus;

                string loginContext = SessionIdToContext(sessionid);

                // Starts as a new subject with id 0; it is replaced by the stored subject when one
                // is found by email or username, and then the fullname and email given here are
                // not applied.
                SubjectDTO subjectDTO = new SubjectDTO();
                SubjectExtSourceDTO subjectExtSourceDTO = new SubjectExtSourceDTO();

                subjectDTO.ObjectId = 0;
                subjectDTO.MailAddress = email;
                subjectDTO.FullName = fullname;

                //as these are not passed during rest call, get the default from usertype
                UserTypeDTO[] lstUserType = GetBsInterface().UserTypes.ListUserTypes(FindLoginContext(loginContext));
                // The first user type the backend lists is taken as the default; an empty list
                // throws here and ends in a FAILURE response.
                UserTypeDTO userType = lstUserType[0];
                subjectDTO.UserType = userType.Title;

                // Email is optional, but a non-null value must pass EmailUtils.ValidateEmail.
                if ((subjectDTO.MailAddress != null) && !EmailUtils.ValidateEmail(subjectDTO.MailAddress))
                {
                    throw new TaraUserException(TaraUserExceptionCode.INVALID_EMAIL, "Email address '" + email + "' contains an invalid format.");
                }

                // Checks run in this order, so a request missing both username and email reports
                // INVALID_EMAIL rather than MISSING_PARAMETER_USERNAME.
                if (String.IsNullOrEmpty(subjectDTO.MailAddress) && String.IsNullOrEmpty(username))
                {
                    throw new TaraUserException(TaraUserExceptionCode.INVALID_EMAIL, "No 'username' or 'email'  parameter specified");
                }

                if (String.IsNullOrEmpty(username))
                {
                    throw new TaraUserException(TaraUserExceptionCode.MISSING_PARAMETER_USERNAME, "No 'username' parameter specified");
                }

                if (String.IsNullOrEmpty(active))
                {
                    throw new TaraUserException(TaraUserExceptionCode.INVALID_PARAMETER, "No 'active' parameter specified.  Value specified must be 'true' or 'false'");
                }
                else if(!Boolean.TryParse(active, out activeStatus))
                {
                    // Boolean.TryParse accepts 'true' or 'false' in any letter case, such as
                    // 'True'; values like 'yes' or '1' land here.
                    throw new TaraUserException(TaraUserExceptionCode.INVALID_PARAMETER, "Value of 'active' parameter is invalid.  Must be 'true' or 'false'");
                } 

                // Full name is required even when the user turns out to exist already, in which
                // case it is not used.
                if (String.IsNullOrEmpty(subjectDTO.FullName))
                {
                    throw new TaraUserException(TaraUserExceptionCode.MISSING_PARAMETER_FULLNAME, "No 'fullname' parameter specified");
                }

                SubjectDTO subjectDTOSearch = null;
                // Email lookup runs first; the username lookup below, which does not filter by
                // login source, runs only when email was not given or found nothing.
                if (subjectDTO.MailAddress != null)
                {
                    //Check as to whether the subject exists as per the given email address
                    subjectDTOSearch = GetBsInterface().Subjects.GetSubjectByEmail(FindLoginContext(loginContext), subjectDTO.MailAddress);
                }
                if (!String.IsNullOrEmpty(username) && (subjectDTOSearch == null))
                {
                    //in case subject did not exists as per the given email address,
                    //then search as per the username (even though user was not created  explicitly with an extsource, its existed because 'register' url was
                    //used by the author to assign the review etc.,
                    subjectDTOSearch = GetBsInterface().Subjects.GetSubjectBySubjectRef(FindLoginContext(loginContext), username);
                }

                //subject already registered with the application
                if (subjectDTOSearch != null)
                {
                    // From here on subjectDTO is the stored subject, and subjectDTOSearch is
                    // cleared so the duplicate check below starts from null.
                    subjectExists = true;
                    subjectDTO = subjectDTOSearch;
                    subjectDTOSearch = null;
                }

                // The new source uses the username both as its subject reference and as its
                // external reference, and its active flag follows the request.
                subjectExtSourceDTO.ExtSource = SSOEXTSOURCE;
                subjectExtSourceDTO.SubjectRef = username;
                subjectExtSourceDTO.ExtRef = username;
                subjectExtSourceDTO.Active = activeStatus;

                string responseMessage;
                if (subjectExists)
                {
                    // Existing subject: only a new login source is added to it.
                    subjectid = subjectDTO.ObjectId;

                    //need to check whether already a user with this username exists, 
                    //because no point is adding extsource which already exists
                    if (!String.IsNullOrEmpty(username))
                    {
                        // This search covers only SSOEXTSOURCE sources, so a subject found by
                        // email or through another source can still gain one, but a second source
                        // with the same username is refused.
                        subjectDTOSearch = GetBsInterface().Subjects.GetSubjectBySubjectRef(FindLoginContext(loginContext), username, SSOEXTSOURCE, false);
                    }

                    if (subjectDTOSearch != null)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.USER_ALREADY_EXISTS, "User '" + username + "' already exists");
                    }

                    subjectExtSourceDTO.SubjectId = subjectid;
                    extsourceid = GetBsInterface().Subjects.SaveSubjectExtSource(FindLoginContext(loginContext), subjectid, subjectExtSourceDTO, null, true);

                    // Membership is created only if missing; the returned member id is not used
                    // here.
                    AddUserToRootWorkGroup(FindLoginContext(loginContext), subjectid);

                    // An inactive existing subject is switched on when the new source is active;
                    // this branch never switches a subject off.
                    if (activeStatus && !subjectDTO.Active)
                    {
                        subjectDTO.Active = true;
                        GetBsInterface().Subjects.SaveSubject(FindLoginContext(loginContext), subjectDTO);
                    }

                    responseMessage = "User '" + username + "' created successfully";
                }
                else
                {
                    //need to make this user part of 'root' workgroup before saving user so that cache etc., also refreshes and leaves the current logged in user unaffected
                    WorkgroupDTO rootWkgrpDTO = GetBsInterface().Workgroups.GetWorkgroup(FindLoginContext(loginContext), 1);
                    // New subjects get workgroup 1, the same one AddUserToRootWorkGroup uses, as
                    // home workgroup, and their active flag follows the request.
                    subjectDTO.HomeWorkgroupId = rootWkgrpDTO.ObjectId;
                    subjectDTO.Active = activeStatus;

                    // The subject is saved first because the source needs the id the save returns.
                    subjectid = GetBsInterface().Subjects.SaveSubject(FindLoginContext(loginContext), subjectDTO);
                    subjectExtSourceDTO.SubjectId = subjectid;

                    subjectDTO.LoginSources = new SubjectExtSourceDTO[] { subjectExtSourceDTO };
                    extsourceid = GetBsInterface().Subjects.SaveSubjectExtSource(FindLoginContext(loginContext), subjectid, subjectExtSourceDTO, null, true);

                    AddUserToRootWorkGroup(FindLoginContext(loginContext), subjectid);
                    responseMessage = "User '" + username + "' created successfully";
                }

                // The id in the response is the new login source's id, not the subject's.
                return new RestResponse { responseStatus = RESPONSESUCCESS, responseMessage = responseMessage, id = extsourceid };
            }
            catch (Exception ex)
            {
                return RestException(ex);
            }
        }

        /// <summary>
        /// Removes the SSOEXTSOURCE identity for username: when the subject has exactly one login
        /// source the whole subject is deleted, otherwise only the matching source is deleted and
        /// the subject keeps its other sources.
        /// </summary>
        public RestResponse DeleteUser(string sessionid, string username)
        {
            try
            {
                // Stays null, with SUCCESS still returned, if the subject has several sources and
                // none matches username case-insensitively.
                string responseMessage = null;

                string loginContext = SessionIdToContext(sessionid);
                ValidateParam(URLParameters.Username, username);

                //Get SubjectDTO along with the extsources
                SubjectDTO subjectDTO = GetBsInterface().Subjects.GetSubjectBySubjectRef(FindLoginContext(loginContext), username, SSOEXTSOURCE, true);
                if (subjectDTO != null)
                {
                    //if subjectDTO has only one extsource, then delete subject
                    if (subjectDTO.LoginSources.Length == 1)
                    {
                        GetBsInterface().Subjects.DeleteSubject(FindLoginContext(loginContext), subjectDTO.ObjectId);
                        responseMessage = "User '" + username + "' successfully deleted";
                    }
                    else//otherwise delete only the extsource
                    {
                        foreach (SubjectExtSourceDTO extsource in subjectDTO.LoginSources)
                        {
                            if ((extsource.ExtSource == SSOEXTSOURCE) && (extsource.SubjectRef.ToLower(CultureInfo.InvariantCulture) == username.ToLower(CultureInfo.InvariantCulture)))
                            {
                                GetBsInterface().Subjects.DeleteSubjectExtSource(FindLoginContext(loginContext), extsource.ObjectId);
                                responseMessage = "User '" + username + "' successfully deleted";
                                break;
                            }
                        }
                    }
                }
                else
                {
                    throw new TaraUserException(TaraUserExceptionCode.SUBJECT_NOT_EXISTS,"User '" + username + "' does not exist, so cannot be deleted");
                }
                return new RestResponse { responseStatus = RESPONSESUCCESS, responseMessage = responseMessage };
            }
            catch (Exception ex)
            {
                return RestException(ex);
            }
        }

        /// <summary>
        /// Reorders the five groups of a hyphenated context id and inserts fixed characters between
        /// them; e.g. 'aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee' becomes
        /// 'CCCCD0EEEEEEEEEEEEBBBBB4DDDDA2AAAAAAAA', 38 characters, and an input shorter than 36
        /// characters throws.
        /// </summary>
        protected string ContextToSessionId(string loginContext)
        {
            return String.Format("{0}d0{1}b{2}4{3}a2{4}",
                loginContext.Substring(14, 4),
                loginContext.Substring(24, 12),
                loginContext.Substring(9, 4),
                loginContext.Substring(19, 4),
                loginContext.Substring(0, 8))
                .ToUpper();
        }

        /// <summary>
        /// Inverse of ContextToSessionId: reads the groups back from positions 30, 19, 0, 24 and 6
        /// and skips the inserted characters, so the example session id yields
        /// 'aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee'; the result is lowercased, and inputs shorter
        /// than 38 characters throw, which the callers report as a general error.
        /// </summary>
        protected string SessionIdToContext(string sessionId)
        {
            // Missing session ids are reported as LOGIN_CTX_INVALID, the same code
            // FindLoginContext uses for unknown contexts.
            if (String.IsNullOrEmpty(sessionId))
            {
                throw new TaraUserException (TaraUserExceptionCode.LOGIN_CTX_INVALID, "No 'sessionid' parameter specified");  
            }
            return String.Format("{0}-{1}-{2}-{3}-{4}",
                sessionId.Substring(30, 8),
                sessionId.Substring(19, 4),
                sessionId.Substring(0, 4),
                sessionId.Substring(24, 4),
                sessionId.Substring(6, 12))
                .ToLower();
        }

        /// <summary>
        /// Decided on each call, so a change to LoopbackMode applies to the next backend call.
        /// </summary>
        protected BSInterface.BSInterface GetBsInterface()
        {
            return _appMgr.LoopbackMode ? _appMgr.LocalBSInterface : _appMgr.BSInterface;
        }

        /// <summary>
        /// Returns null for a null context without registering anything; otherwise returns the
        /// context id that Login turns into the session id.
        /// </summary>
        protected string PrepareLoginContext(LoginContext loginContext, string accessKey)
        {
            if (loginContext == null)
            {
                return null;
            }

            //Repeated login requests will not corrupt the login context and won't create new logincontext entries, so making it unique
            GetBsInterface().TrustedClients.EnableTrustedClient(accessKey, loginContext,
                _context.Request.UserHostAddress, GetServiceRef());
            // Storing it lets FindLoginContext find this context on later requests carrying the
            // derived session id.
            _appMgr.StoreLoginContext(_context, loginContext);

            return loginContext.ContextId;
        }

        /// <summary>
        /// Throws INVALID_PARAMETER for a null or empty value of a known parameter kind.
        /// </summary>
        protected void ValidateParam(URLParameters paramtype, string paramvalue)
        {
            switch (paramtype)
            {
                case URLParameters.Username:
                    if (string.IsNullOrEmpty(paramvalue))
                    {
                        throw new TaraUserException(TaraUserExceptionCode.INVALID_PARAMETER, "No 'username' parameter specified");
                    }
                    break;
            }
        }

        protected LoginContext FindLoginContext(String loginContextId)
        {
            try
            {
                // Callers call this again before every backend call, so each call re-resolves the
                // context, resets the thread culture and checks the client registration again.
                LoginContext ret = _appMgr.FindLoginContext(_context, loginContextId, true);
                log.Debug("Found context id " + loginContextId);

                // it would be better to do this in some common place. Here is what the original plugin modification did:
                CultureSwitch.SetThreadCulture(ret.SubjectDTO.CultureName, _appMgr.CultureConfig);

                // Checks the context against this request's service path, so a session id obtained
                // through one service path may fail on another.
                GetBsInterface().TrustedClients.ValidateTrustedClient(ret, GetServiceRef());

                return ret;
            }
            catch (TaraUserException ex)
            {
                // Only an invalid-context error gets the message clients see; other
                // TaraUserExceptions are rethrown unchanged and other exceptions are not caught
                // here.
                if (ex.ExceptionCode == TaraUserExceptionCode.LOGIN_CTX_INVALID)
                {
                    throw new TaraUserException(TaraUserExceptionCode.LOGIN_CTX_INVALID, "'sessionid' invalid or expired");
                }
                throw;
            }
        }

        /// <summary>
        /// Strips the application path and the following slash from the file path; e.g.
        /// ApplicationPath '/tara' with FilePath '/tara/rest/login' gives 'rest/login', and '/' is
        /// treated as empty so '/rest/login' also gives 'rest/login'.
        /// </summary>
        protected String GetServiceRef()
        {
            String appPath = _context.Request.ApplicationPath;
            if (appPath == "/")
                appPath = "";
            return _context.Request.FilePath.Substring(appPath.Length + 1);
        }

        /// <summary>
        /// Throws when the key does not match the caller's host address and service path; Login
        /// relies on that throw to stop before logging in.
        /// </summary>
        protected void ValidateAccessKey(string accessKey)
        {
            GetBsInterface().TrustedClients.ValidateTrustedClient(accessKey, _context.Request.UserHostAddress, GetServiceRef());
        }

        /// <summary>
        /// this method adds the given subjectid as member of the root workgroup
        /// </summary>
        /// <param name="subjectid">id of the subject to add</param>
        /// <returns>id of the workgroupmember</returns>
        protected int AddUserToRootWorkGroup(LoginContext logincontext, int subjectid)
        {
            int workgroupmemberId;

            // Workgroup 1 is fetched on each call; its ObjectId is what the membership is checked
            // and created against.
            WorkgroupDTO rootWkgrpDTO = GetBsInterface().Workgroups.GetWorkgroup(logincontext, 1);

            //check if user already part of root workgroup
            WorkgroupMemberDTO workgroupMemberDTO = GetBsInterface().Workgroups.GetWorkgroupMember(logincontext, subjectid, rootWkgrpDTO.ObjectId);
            // Returning an existing membership unchanged makes repeated calls for the same subject
            // harmless, and an existing member keeps its current role.
            if (workgroupMemberDTO == null)
            {
                //prepare the workgroup member related stuff
                workgroupMemberDTO = new WorkgroupMemberDTO();
                workgroupMemberDTO.SubjectId = subjectid;
                workgroupMemberDTO.WorkgroupId = rootWkgrpDTO.ObjectId;
                workgroupMemberDTO.WorkgroupRole = DEFAULTROLE;
                workgroupmemberId = GetBsInterface().Workgroups.SaveWorkgroupMember(logincontext, workgroupMemberDTO);
            }
            else //i.e., if the user already a member, then just return the workgroupmemberid
            {
                workgroupmemberId = workgroupMemberDTO.ObjectId;
            }
            return workgroupmemberId;
        }
 
        /// <summary>
        /// Builds the FAILURE response with a single Error: user exceptions keep their code and
        /// user message and are logged as warnings, while anything else is logged as an error with
        /// a new error id.
        /// </summary>
        public RestResponse RestException(Exception ex)
        {
            string resptype;
            string resperrstr;
            long resperrnumber;

            List<Error> lstErrors = new List<Error>();

            TaraUserException userException = ex as TaraUserException;
            if (userException != null)
            {
                // Example: a SUBJECT_NOT_EXISTS exception yields type 'SUBJECT_NOT_EXISTS', the
                // enum's numeric value as code, and the user message as text.
                resptype =              userException.ExceptionCode.ToString();
                resperrstr =            userException.UserMessage;
                resperrnumber =         (int)userException.ExceptionCode;

                lstErrors.Add(new Error { code = resperrnumber, type = resptype, message = resperrstr });

                log.Warn("TaraUserException exception handling REST api call", userException);
            }
            else
            {
                // Unexpected errors carry the full exception text and a fresh error id that is
                // also written to the log line below, so a client's error can be matched to it;
                // the id string must parse as a long.
                resptype =              AppMgr_Constants.GENERAL_API_ERROR;
                resperrstr =            ex.ToString();
                resperrnumber =         long.Parse(Logging.MakeErrorId());
                lstErrors.Add(new Error { code = resperrnumber, type = resptype, message = resperrstr });

                log.Error("Unexpected exception handling web service request. errorId=" + resperrnumber, ex);
            }

            return new RestResponse { responseStatus = RESPONSEFAILURE, Errors = lstErrors };
        }

        /// <summary>
        /// Turns a search term with '*' wildcards into an anchored, lowercase pattern; Regex.Escape
        /// first makes every other character literal, so 'J.o*' becomes '^j\.o.*$' and matches
        /// 'j.oe' but not 'jxoe'.
        /// </summary>
        public static Regex RegexFromSearchTerm(string s, RegexOptions options)
        {
            s = s.ToLower();
            s = Regex.Escape(s);
            s = s.Replace("\\*", ".*");
            s = "^" + s + "$";
            return new Regex(s, options);
        }

        /// <summary>
        /// A null value never matches; the value is lowercased to agree with the lowercased pattern
        /// from RegexFromSearchTerm.
        /// </summary>
        public static bool SearchValueMatchesRegex(Regex rx, string s)
        {
            return s != null && rx.Match(s.ToLower()).Success;
        }

        #region private fields

        /// <summary>
        /// Logger named after the declaring type, shared by all instances.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion
    }
}
