/*
 * Makes the business-service interfaces work against a remote SOAP web service. Most members
 * forward their call to the single TaraWS proxy that GetWS builds on first use. A call sends
 * either the LoginContext's ContextId or, for calls made before login, the access key read from
 * web config. Local BSInterface DTO arguments pass through the shared TypeConverter's In before
 * sending, and results pass through Out before being cast back to the interface types. Almost
 * every forwarding call catches SoapException and rethrows whatever HandleSoapException returns,
 * so server-side exceptions of known types reach callers as themselves. The login calls wrap the
 * returned ticket in a ProxyLoginContext that keeps a reference to this manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.UI;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Selnomex.Tara.BSFactory;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Authentication;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.Common;
using static Selnomex.Tara.BSInterface.SystemConnector;

namespace Selnomex.Tara.TaraWeb.Code.WSClient
{
    /// <summary>
    /// Summary description for ProxyBSManager.
    /// </summary>
    public class ProxyBSManager : Selnomex.Tara.BSInterface.BSInterface,
        Selnomex.Tara.BSInterface.Authentication.Methods,
        Selnomex.Tara.BSInterface.ServerInfo.Methods,
        Selnomex.Tara.BSInterface.StatusCodes.Methods,
        Selnomex.Tara.BSInterface.Subjects.Methods,
        Selnomex.Tara.BSInterface.Workgroups.Methods,
        Selnomex.Tara.BSInterface.Authorization.Methods,
        Selnomex.Tara.BSInterface.Reviews.Methods,
        Selnomex.Tara.BSInterface.Documents.Methods,
        Selnomex.Tara.BSInterface.Participants.Methods,
        Selnomex.Tara.BSInterface.Delegate.Methods,
        Selnomex.Tara.BSInterface.DistLists.Methods,
        Selnomex.Tara.BSInterface.Feedback.Methods,
        Selnomex.Tara.BSInterface.Comments.Methods,
        Selnomex.Tara.BSInterface.Folders.Methods,
        Selnomex.Tara.BSInterface.TrustedClients.Methods,
        Selnomex.Tara.BSInterface.EmailQueues.Methods,
        Selnomex.Tara.BSInterface.SystemSettings.Methods,
        Selnomex.Tara.BSInterface.UserTypes.Methods,
        Selnomex.Tara.BSInterface.Subscription.Methods,
        Selnomex.Tara.BSInterface.SystemConnector.Methods,
        Selnomex.Tara.BSInterface.Reports.Methods,
        Selnomex.Tara.BSInterface.CommentsHistory.Methods,
        Selnomex.Tara.BSInterface.CommentsLike.Methods,
        Selnomex.Tara.BSInterface.Edits.Methods,
        Selnomex.Tara.BSInterface.EditVersions.Methods,
        Selnomex.Tara.BSInterface.Bookmarks.Methods,
        Selnomex.Tara.BSInterface.Cultures.Methods,
        Selnomex.Tara.BSInterface.BSResources.Methods,
        Selnomex.Tara.BSInterface.Events.Events,
        Selnomex.Tara.BSInterface.Archive.Methods,
        Selnomex.Tara.BSInterface.Configs.Methods,
        Selnomex.Tara.BSInterface.ReviewTypes.Methods,
        Selnomex.Tara.BSInterface.ControlSets.Methods,
        Selnomex.Tara.BSInterface.LicenseFiles.Methods,
        Selnomex.Tara.BSInterface.ReviewFlows.Methods,
        Selnomex.Tara.BSInterface.OpenSpaces.Methods,
        Selnomex.Tara.BSInterface.LogFileManagement.Methods,
        Selnomex.Tara.BSInterface.ReviewMetrics.Methods,
        Selnomex.Tara.BSInterface.Paragraphs.Methods
    {
        // The one converter between the generated TaraWS DTOs and the local BSInterface DTOs. It
        // is assigned once in the constructor and never replaced, and the Tc property hands the
        // same instance to outside code, so every caller converts with the same mappings.
        private TypeConverter _tc;
		// Supplies the two web config values read in the constructor; apart from that read, the
		// manager keeps no settings of its own that could change later.
		AppManager _appMgr;
		// Stays null until GetWS first runs. From then on every call on this manager goes through
		// this one proxy instance, so its Url and any other settings made on it apply to all later
		// calls.
		TaraWS.TaraWS _webService = null;
        // Read only when GetWS creates the proxy, where it becomes the proxy's Url. An empty or
        // wrong value causes no error at construction; it fails on the first service call.
        string _wsUrl;
        // Sent as the first argument of every call that has no ticket to send, for example
        // GetServerVersion, ListStatusCodes, SendGeneralEmail and GetSystemConnectorDTO, so all of
        // these work without anyone being logged in.
        string _accessKey;


		// Every setting the proxy needs is read once, at construction. A change to the web service
		// URL or access key in web config affects only managers created after the change.
		public ProxyBSManager(AppManager appMgr)
		{
			// appMgr must not be null: the very next statement calls GetWebConfig on it, and a
			// null manager throws NullReferenceException before the URL, key or converter are set.
			_appMgr = appMgr;
			// The URL is only stored here. Nothing checks it until GetWS builds the proxy, so a
			// missing or wrong entry surfaces on the first service call, not when the manager is
			// created.
			_wsUrl = _appMgr.GetWebConfig("Tara.Web.WebServiceUrl");
			// This access key is sent with the calls that take no login context: login, version
			// checks, server config and root licence queries. Calls made after login send the
			// ticket held in the LoginContext instead.
			_accessKey = _appMgr.GetWebConfig("Tara.Web.WebServiceAccessKey");
            // A single converter is built here and shared by all calls. It maps between the
            // service's generated TaraWS DTO types and the local BSInterface DTO types: In
            // converts outgoing arguments, and Out converts results.
            _tc = new TypeConverter(typeof(TaraWS.CommentDTO), typeof(BSInterface.DTOs.CommentDTO));
		}

		// userArg1, userArg2 and extSource are passed to the service unchanged. The authenticator
		// argument is never sent, because Login1 always receives null in that position.
		public BSInterface.LoginContext Login(string extSource, string username, string password, string userArg1, string userArg2, string authenticator)
		{
            // Both Login overloads follow the same three steps: ask the service for a ticket with
            // the access key, turn a null ticket into a null result, and otherwise wrap the ticket
            // in a ProxyLoginContext bound to this manager.
            try
            {
                // Login1 is the generated name for the credential-based login; the token-based
                // overload below calls Login2. userArg1 and userArg2 go out in the same order they
                // arrive.
                string ticketID = GetWS().Login1(_accessKey, extSource, username, password, userArg1, userArg2, null);
                // A null ticket means the service rejected the login without raising a fault.
                // Callers get null instead of an exception, so they must check the result.
                if (ticketID == null)
                    return null;
                // The ticket string becomes the ContextId of the returned context. Every later
                // call that takes a LoginContext sends that ID to the service.
                return new ProxyLoginContext(ticketID, this);
            }
            catch (SoapException ex)
            {
                // Only SOAP faults are translated here. A connection failure such as a
                // WebException from the proxy, or a NullReferenceException from bad arguments, is
                // not a SoapException and reaches the caller unchanged; the same holds for every
                // forwarding method below.
                throw HandleSoapException(ex);
            } 
        }

        /// <summary>
        /// Login invokes WebService
        /// </summary>
        /// <param name="extSource">null for tara system internal source</param>
        /// <param name="authenticator"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public BSInterface.LoginContext Login(string extSource, string authenticator, string token)
		{
            // The token login uses the same access key as the password login, so both work before
            // any ticket exists.
            try
            {
                // extSource, authenticator and token are sent exactly as given. A null extSource
                // is passed through to the service as null, not replaced by a default.
                string ticketID = GetWS().Login2(_accessKey, extSource, authenticator, token);
                // A rejected token is handled like a rejected password: the service returns no
                // ticket and the caller gets null, not an exception, so the result must be checked
                // before use.
                if (ticketID == null)
                    return null;
                // Each successful login creates a fresh ProxyLoginContext, so two logins with the
                // same credentials give two separate context objects, each with its own ticket.
                return new ProxyLoginContext(ticketID, this);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            } 
		}



		public BSInterface.LoginContext LoginOfflineClient()
		{            
            throw new NotImplementedException();
        }
			
			
		public bool VerifyPasswordResetToken(string token)
		{
           throw new NotImplementedException();			
		}

		public string GetPasswordRules(string token)
		{
		    throw new NotImplementedException(); 
		}
	
 

        /// <summary>
        /// Login As invokes WebService
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="subjectid"></param>
        /// <returns></returns>
		public BSInterface.LoginContext LoginAs(BSInterface.LoginContext loginContext, int subjectid)
		{
            // loginContext must not be null. Its ContextId is read inside the try, and the
            // resulting NullReferenceException is not a SoapException, so it escapes untranslated.
            try
            {
                // The new ticket belongs to the impersonated subject. The caller's own
                // loginContext is left unchanged and still valid.
                string ticketID = GetWS().LoginAs(_accessKey, loginContext.ContextId, subjectid);
                // A null ticket again becomes a null result; the caller then holds only its
                // original context, which stays valid.
                if (ticketID == null)
                    return null;
                // The impersonation context is bound to this same manager, so it shares the proxy
                // and converter with the caller's own context.
                return new ProxyLoginContext(ticketID, this);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

		// Only the service is told to end the ticket. The context object is not changed here, so
		// code still holding it can pass it on, and later calls that use its ticket are left to
		// the service to reject.
		public void Logout(BSInterface.LoginContext loginContext)
		{
            try
            {
                // A null context is ignored, so logging out twice, or logging out before login,
                // does not reach the service.
                if (loginContext != null)
                    GetWS().Logout(loginContext.ContextId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }	       

		public BSInterface.DTOs.LoginContextDTO GetLoginContext(BSInterface.LoginContext loginContext)
		{
            // The cast assumes the context came from this manager. A LoginContext from any other
            // implementation throws InvalidCastException here.
            return ((ProxyLoginContext)loginContext).LoginContextDTO;
        }
        


        // Asks the service to issue a token for the context's ticket; the authenticator name and
        // expiry are forwarded as given, and the token string comes back without conversion.
        public string GetLoginToken(BSInterface.LoginContext loginContext, string authenticator, int expiryMinutes)
        {
            try
            {
                // The token's lifetime in minutes is passed through without any check here.
                return GetWS().GetLoginToken(loginContext.ContextId, authenticator, expiryMinutes);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // Runs without a login: the access key stands in for a ticket. The int status is returned
        // exactly as the service sends it; no mapping of its values happens on this side.
        public int CheckPasswordStatus(string extSource, string username)
        {
            try
            {
                return GetWS().CheckPasswordStatus(_accessKey, extSource, username);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

		public void ChangeWorkgroup(BSInterface.LoginContext loginContext, int workgroupId)
		{
            try
            {
                // The call goes to the service first. The cached DTO is cleared only after the
                // change succeeds, so if the service faults, the cached workgroup data stays as it
                // was.
                GetWS().ChangeWorkgroup(loginContext.ContextId, workgroupId);
                ((ProxyLoginContext)loginContext).ClearCachedDTO();
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
		}

        public string EncodePasword(BSInterface.LoginContext loginContext, string password)
        {
            throw new NotImplementedException();
        }

        public void ChangeHomeWorkgroup(BSInterface.LoginContext loginContext, int homeWorkgroupId)
		{
            try
            {
                // As in ChangeWorkgroup, the cache is cleared only after the service accepts the
                // change.
                GetWS().ChangeHomeWorkgroup(loginContext.ContextId, homeWorkgroupId);
                ((ProxyLoginContext)loginContext).ClearCachedDTO();
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
		}


		// Needs no login: the address goes to the service with the access key. Nothing is
		// returned, so the caller cannot tell from this call whether the address matched an
		// account.
		public void SendPasswordEmail(string emailAddress)
		{            
            try
            {
                GetWS().SendPasswordEmail(_accessKey, emailAddress);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

		public void SendTestEmail()
		{
            throw new NotImplementedException();
        }

        // The token, not a LoginContext, identifies the request, so this works before login. The
        // string result is returned unconverted.
        public string ChangeEmailAddress(string token)
        {
            try
            {
                return GetWS().ChangeEmailAddress(_accessKey, token);
            }  
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // Token-based like ChangeEmailAddress: the token and new password are sent with the access
        // key. Nothing is returned, so a rejection can only reach the caller as an exception.
        public void ChangePassword(string token, string newPassword)
        {            
            try
            {
                GetWS().ChangePassword(_accessKey, token, newPassword);

            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // The password is sent with the ticket and the service returns the encrypted string, which
        // is passed back as it is; no encryption happens in this class.
        public string EncryptPassword(BSInterface.LoginContext loginContext, string password)
        {            
            try
            {
                return GetWS().EncryptPassword(loginContext.ContextId, password);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public LoginContext TrustedLogin(string extSource, string username, string emailAddress, string userArg1, string userArg2, AbstractExternalSessionData externalSession)
        {   
            throw new NotImplementedException();
        }

        public BSInterface.LoginContext DuplicateLoginContext(BSInterface.LoginContext loginContext)
        {
           throw new NotImplementedException(); 
        }
 
        public int SaveSubject(BSInterface.LoginContext loginContext, BSInterface.DTOs.SubjectDTO dto)
        {
            try 
            {
                // Each local DTO is converted to its TaraWS counterpart before sending. A DTO type
                // the converter cannot map fails here, before any network call.
                return GetWS().SaveSubject(loginContext.ContextId, (TaraWS.SubjectDTO)_tc.In(dto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // Only the service changes here. Unlike ChangeWorkgroup, no cached LoginContextDTO is
        // cleared, even when the deleted subject is the one behind the context.
        public void DeleteSubject(BSInterface.LoginContext loginContext, int subjectId)
        {  
            try 
            {
                GetWS().DeleteSubject(loginContext.ContextId, subjectId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }     

        // The password and neverSendEmail travel beside the converted ext source DTO as separate
        // arguments, not inside it. The int result is returned as the service sends it.
        public int SaveSubjectExtSource(BSInterface.LoginContext loginContext, int subjectid, BSInterface.DTOs.SubjectExtSourceDTO subjectExtSourceDTO, string password, bool neverSendEmail)
        {   
            try 
            {
                return GetWS().SaveSubjectExtSource(loginContext.ContextId, subjectid, (TaraWS.SubjectExtSourceDTO)_tc.In(subjectExtSourceDTO), password, neverSendEmail);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }        
        }

        // Removes one ext source record by its own ID, not by subject ID; the ticket must belong
        // to a context created by this manager's login calls.
        public void DeleteSubjectExtSource(BSInterface.LoginContext loginContext, int subjectExtSourceId)
        {  
            try 
            {
                GetWS().DeleteSubjectExtSource(loginContext.ContextId, subjectExtSourceId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public IEnumerable<BSInterface.DTOs.SubjectDTO> ListSubjectsByIds(LoginContext loginContext, params int[] ids)
        {   
            throw new NotImplementedException();
        }

        public virtual IEnumerable<BSInterface.DTOs.SubjectDTO> ListSubjectsByExtSource(BSInterface.LoginContext loginContext, string extSource, string email, string userName, string fullName, string externalId)
        {   
            throw new NotImplementedException();

        }   

        // Takes no workgroup ID, so the service alone decides which workgroup the answer is about.
        // Nothing is cached here, so every call is a new round trip.
        public bool IsWorkgroupMonitor(BSInterface.LoginContext loginContext)
        {

            try 
            {
                return GetWS().IsWorkgroupMonitor(loginContext.ContextId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // Maps to the generated single-argument IsWorkgroupAdmin, sending only the ticket; the
        // overload that takes a workgroup ID does not use this call.
        public bool IsWorkgroupAdmin(BSInterface.LoginContext loginContext)
        {
            
            try 
            {
                return GetWS().IsWorkgroupAdmin(loginContext.ContextId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }  
        }

		public bool IsWorkgroupAdmin(BSInterface.LoginContext loginContext, int workgroupID)
		{
            throw new NotImplementedException();
        }


        // homeWorkgroupId is sent beside the ticket and the service's bool comes back directly,
        // without passing through the converter.
        public bool IsUserOwner(BSInterface.LoginContext loginContext, int homeWorkgroupId)
        {
            
            try 
            {
                return GetWS().IsUserOwner(loginContext.ContextId, homeWorkgroupId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // Every role check in this class is its own round trip. Code that tests several roles in
        // turn, such as sys admin and then workgroup admin, pays one request per check.
        public bool IsSysAdmin(BSInterface.LoginContext loginContext)
        {            
            try 
            {
                return GetWS().IsSysAdmin(loginContext.ContextId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // This variant sends only the ticket and leaves the choice of workgroup to the service;
        // the next method names the workgroup explicitly.
        public bool IsMasterLicenseAdminForCurrentWorkgroup(BSInterface.LoginContext loginContext)
        {            
            try 
            {
                return GetWS().IsMasterLicenseAdminForCurrentWorkgroup(loginContext.ContextId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }  
        }

        // Same check as the current-workgroup variant, but for the workgroup given by workgroupId.
        public bool IsMasterLicenseAdminForWorkgroup(BSInterface.LoginContext loginContext, int workgroupId)
        {            
            try 
            {
                return GetWS().IsMasterLicenseAdminForWorkgroup(loginContext.ContextId, workgroupId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // Sends the workgroup ID with the ticket; the bool is returned unconverted.
        public bool IsAuthorForWorkgroup(BSInterface.LoginContext loginContext, int workgroupId)
        {            
            try 
            {
                return GetWS().IsAuthorForWorkgroup(loginContext.ContextId, workgroupId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool IsMasterReviewSubject(BSInterface.LoginContext loginContext, int subjectId)
		{
            throw new NotImplementedException();
        } 

        public bool IsAccountLockoutEnabled(BSInterface.LoginContext loginContext)
        {
            throw new NotImplementedException();     
        }   

        public bool IsAccountLockedOut(BSInterface.LoginContext loginContext, int subjectId)
        {
            throw new NotImplementedException();                    
        }

        public DateTime GetAccountLockoutDeadLine(BSInterface.LoginContext loginContext, int subjectId)
        {
            throw new NotImplementedException();
        }      

        public void ClearAccountLockout(BSInterface.LoginContext loginContext, int subjectId)
        {
            throw new NotImplementedException();                    
        }   

		public bool ManageTemplateForWorkgroup(BSInterface.LoginContext loginContext, int workgroupId)
		{
            throw new NotImplementedException();
		}
   
		public String GetTempDirectory(BSInterface.LoginContext loginContext)
		{
            throw new NotImplementedException();

		}

        public String GetFileStoreDataDirectory(BSInterface.LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public String GetOfficeServiceUrl(BSInterface.LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public IReadOnlyCollection<NameValueDTO> GetDatabaseDetails(BSInterface.LoginContext loginContext)
        {
            throw new NotImplementedException();  
        }      

        // Returns the service's bool directly. Several later checks, such as the licence-file and
        // email checks, instead route their bool through Out and unbox it.
        public bool UserNameExists(BSInterface.LoginContext loginContext, string username)
        {
            
            try 
            {
                return GetWS().UserNameExists(loginContext.ContextId, username);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
  
        public BSInterface.DTOs.SubjectDTO[] FindSubjects( LoginContext loginContext, String emailAddress, String userName, String fullName, bool showInactiveUsers )
        {
            throw new NotImplementedException();
        }

		// Deletes one membership row by its own ID. The cached LoginContextDTO is not cleared,
		// even if the membership removed is the context user's own.
		public void DeleteWorkgroupMember(BSInterface.LoginContext loginContext, int workgroupMemberId)
		{  
            try 
            {
                GetWS().DeleteWorkgroupMember(loginContext.ContextId, workgroupMemberId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }	
		}
   
        // Maps to GetSubject with no suffix; the overload that adds populateSubjectExtSources maps
        // to GetSubject1.
        public BSInterface.DTOs.SubjectDTO GetSubject(BSInterface.LoginContext loginContext, int subjectId)
        {        
            try 
            {
                // The generated proxy names overloads with numeric suffixes (GetSubject,
                // GetSubject1, ...). Each local overload must call the suffix whose parameter list
                // matches its own.
                return (BSInterface.DTOs.SubjectDTO)_tc.Out(GetWS().GetSubject(loginContext.ContextId, subjectId));

            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
        // The flag is forwarded to GetSubject1 unchanged; the converted SubjectDTO holds whatever
        // ext source data the service chose to include.
        public BSInterface.DTOs.SubjectDTO GetSubject(BSInterface.LoginContext loginContext, int subjectId, bool populateSubjectExtSources)
        {
            
            try 
            {
                return (BSInterface.DTOs.SubjectDTO)_tc.Out(GetWS().GetSubject1(loginContext.ContextId, subjectId, populateSubjectExtSources));

            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
        
        // The email-only lookup calls GetSubjectByEmail; the overload that adds extSource calls
        // GetSubjectByEmail1.
        public BSInterface.DTOs.SubjectDTO GetSubjectByEmail(BSInterface.LoginContext loginContext, string emailAddress)
        {
            
            try 
            {
                return (BSInterface.DTOs.SubjectDTO)_tc.Out(GetWS().GetSubjectByEmail(loginContext.ContextId, emailAddress));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // The reference-only lookup calls GetSubjectBySubjectRef with no suffix, while both
        // overloads that add extSource call GetSubjectBySubjectRef2.
        public BSInterface.DTOs.SubjectDTO GetSubjectBySubjectRef(BSInterface.LoginContext loginContext, string subjectRef)
        {
            
            try 
            {
                return (BSInterface.DTOs.SubjectDTO)_tc.Out(GetWS().GetSubjectBySubjectRef(loginContext.ContextId, subjectRef));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            } 
        }

        // Looks the subject up through the ID of one of its ext source records; the result is
        // converted like the other subject lookups.
        public BSInterface.DTOs.SubjectDTO GetSubjectBySubjectExtSourceId(BSInterface.LoginContext loginContext, int subjectExtSourceId)
        {
            
            try 
            {
                return (BSInterface.DTOs.SubjectDTO)_tc.Out(GetWS().GetSubjectBySubjectExtSourceId(loginContext.ContextId, subjectExtSourceId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            } 
        }


        // Adds extSource to the email lookup by calling GetSubjectByEmail1; the address is sent as
        // given, with no case folding or trimming here.
        public BSInterface.DTOs.SubjectDTO GetSubjectByEmail(BSInterface.LoginContext loginContext, string emailAddress, string extSource)
        {
            
            try 
            {
                return (BSInterface.DTOs.SubjectDTO)_tc.Out(GetWS().GetSubjectByEmail1(loginContext.ContextId, emailAddress, extSource));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.SubjectDTO GetSubjectBySubjectRef(BSInterface.LoginContext loginContext, string subjectRef, string extSource)
        {
            
            try 
            {
                // The overload with suffix 2 takes subjectRef and extSource; ext sources are not
                // populated.
                return (BSInterface.DTOs.SubjectDTO)_tc.Out(GetWS().GetSubjectBySubjectRef2(loginContext.ContextId, subjectRef, extSource, false));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            } 
        }

        public BSInterface.DTOs.SubjectDTO GetSubjectBySubjectRef(BSInterface.LoginContext loginContext, string subjectRef, string extSource, bool populateSubjectExtSources)
        {   
               
            try 
            {
                // The overload with suffix 2 is the one that takes subjectRef, extSource and the
                // populate flag together.
                return (BSInterface.DTOs.SubjectDTO)_tc.Out(GetWS().GetSubjectBySubjectRef2(loginContext.ContextId, subjectRef, extSource, populateSubjectExtSources));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            } 
        }

        public BSInterface.DTOs.SubjectDTO GetSubjectExtSourceByExtRef(BSInterface.LoginContext loginContext, string extRef, string extSource)
        {
            throw new NotImplementedException();
        }

        public BSInterface.DTOs.SubjectDTO[] ListSubjectExtSourceByExtRef(BSInterface.LoginContext loginContext, string[] extRef, string extSource)        
        {
            throw new NotImplementedException();
        }

		// The cast targets the local EditRoleDTO, resolved through the BSInterface.DTOs using, not
		// a generated TaraWS type.
		public BSInterface.DTOs.EditRoleDTO GetSubjectEditRoleByEditId(BSInterface.LoginContext loginContext, int editId)
		{
            
            try 
            {
                return (EditRoleDTO)_tc.Out(GetWS().GetSubjectEditRoleByEditId(loginContext.ContextId, editId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            } 
        }  

		// Needs no login; the version string is returned as the service sends it. Nothing caches
		// it, so each call is a new request.
		public string GetServerVersion()
		{
            
            try 
            {
                return GetWS().GetServerVersion(_accessKey);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
		}


        // The reason code and review ID go out with the ticket, and the text that comes back is
        // returned unconverted.
        public string ReviewDefaultReason(BSInterface.LoginContext loginContext, string reasonCode, int reviewId)
        {  
            
            try 
            {
                return GetWS().ReviewDefaultReason(loginContext.ContextId, reasonCode, reviewId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }		

        // A separate request from GetServerVersion, also sent with the access key; neither value
        // is cached.
        public string GetServerRevision()
        {
            
            try 
            {
                return GetWS().GetServerRevision(_accessKey);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        /// <summary>
        /// No Login is needed.
        /// Verify whether the version is in an acceptable range
        /// that can be accepted by the Web Service. Tell the world
        /// whether it is acceptable
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public bool IsValidVersion(string version)
        {
            // The decision is made entirely by the service. This side does no parsing or
            // comparison of the version string, so any text, including an empty one, is sent as it
            // is.
            try 
            {
                return GetWS().IsValidVersion(_accessKey, version);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        /// <summary>
        /// Format the date based on the locale and user preferences for the date.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        /// <exception cref="EDateNotAvailable"></exception>
        /// <exception cref="EObjectDoesNotExist"></exception>
        /// <exception cref="EDateNotAvailable"></exception>
        /// <exception cref="EObjectDoesNotExist"></exception>
        /// <exception cref="Exception"></exception>  
        public string FormatDateForDisplay(BSInterface.LoginContext loginContext, DateTime date, bool showTime)
        {
            // Formatting happens remotely, one round trip per date. Formatting a list of 50 dates
            // this way makes 50 requests.
            try 
            {
                return GetWS().FormatDateForDisplay(loginContext.ContextId, date, showTime);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

		// Runs with the access key only. If Out returned anything other than a ConfigEntryDTO
		// array, the cast would throw InvalidCastException, which the SoapException catch does not
		// handle.
		public BSInterface.DTOs.ConfigEntryDTO[] GetServerConfig()
		{
            
            try 
            {
                return (ConfigEntryDTO[])_tc.Out(GetWS().GetServerConfig(_accessKey));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

		// Needs no login; the single feedback config DTO is converted and cast the same way the
		// array results are.
		public BSInterface.DTOs.FeedbackConfigDTO GetFeedbackConfig()
		{
            
            try 
            {
                return (FeedbackConfigDTO)_tc.Out(GetWS().GetFeedbackConfig(_accessKey));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
		}


        public bool GetFeedbackConfigForDocumentUploader(BSInterface.LoginContext loginContext, int reviewId)
        {
            
            try 
            {
                // Even simple values such as bool go through the converter. The cast fails if Out
                // returns null, for example when the service returns no value.
                return (bool)_tc.Out(GetWS().GetFeedbackConfigForDocumentUploader(loginContext.ContextId, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // paragraphId is a string key sent as given; the returned DTO is converted from the
        // generated FeedbackTypeDTO.
        public BSInterface.DTOs.FeedbackTypeDTO GetFeedbackType(BSInterface.LoginContext loginContext, int documentId, string paragraphId)
		{
            
            try 
            {
                return (FeedbackTypeDTO)_tc.Out(GetWS().GetFeedbackType(loginContext.ContextId, documentId, paragraphId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
		}

        // The result is cast to a List, not an array, so Out must build a List of
        // FeedbackOptionDTO for this call to succeed.
        public List<BSInterface.DTOs.FeedbackOptionDTO> GetFeedbackOptionList(BSInterface.LoginContext loginContext, int documentId, string paragraphId)
        {
            
            try 
            {
                return (List<FeedbackOptionDTO>)_tc.Out(GetWS().GetFeedbackOptionList(loginContext.ContextId, documentId, paragraphId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        // Same List cast as GetFeedbackOptionList; here the elements are the local CommentDTO
        // type, the same type named when the converter was constructed.
        public List<BSInterface.DTOs.CommentDTO> GetFeedbackResultList(BSInterface.LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            
            try 
            {
                return (List<CommentDTO>)_tc.Out(GetWS().GetFeedbackResultList(loginContext.ContextId, reviewId, documentId, paragraphId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public List<BSInterface.DTOs.FeedbackParagraphDTO> GetFeedbackParagraphListing(BSInterface.LoginContext loginContext, int documentId)
        {
            throw new NotImplementedException();
        }

        public bool CanFeedback(BSInterface.LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            throw new NotImplementedException();
        }

        public int GetLatestSequenceNumber(BSInterface.LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            throw new NotImplementedException();
        }


        public void RejectAllOpenItem(BSInterface.LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            throw new NotImplementedException();
        }



        public void OpenAllRejectItem(BSInterface.LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            throw new NotImplementedException();
        }


        public BSInterface.DTOs.UserTypeDTO[] ListUserTypes(BSInterface.LoginContext loginContext)
        {
            throw new System.NotImplementedException();
        }
        public BSInterface.DTOs.UserTypeFlagDTO[] GetAllUserTypeFlags(BSInterface.LoginContext loginContext)
        {
            throw new System.NotImplementedException();
        }
        public BSInterface.DTOs.UserTypeDTO GetUserType(BSInterface.LoginContext loginContext, int objId)
        {
            throw new System.NotImplementedException();
        }
        public BSInterface.DTOs.UserTypeDTO GetUserType(BSInterface.LoginContext loginContext, string title)
        {
            throw new System.NotImplementedException();
        }

        public BSInterface.DTOs.UserTypeFlagDTO[] GetFlagsFromUserType(BSInterface.LoginContext loginContext, int objId)
        {
            throw new System.NotImplementedException();
        }

        public void SaveUserType(BSInterface.LoginContext loginContext, BSInterface.DTOs.UserTypeFlagDTO[] flags, int objId, string helpUrl)
        {
            throw new System.NotImplementedException();
        }
        public void AddUserType(BSInterface.LoginContext loginContext, BSInterface.DTOs.UserTypeFlagDTO[] flags, string title, string helpUrl)
        {
            throw new System.NotImplementedException();
        }

        public int AddUserType(BSInterface.LoginContext loginContext, string title)
        {
            throw new System.NotImplementedException();
        }

        public bool IsUserTypeTitleExistInDB(BSInterface.LoginContext loginContext, string title)
        {
            throw new System.NotImplementedException();
        }
        public void DeleteUserType(BSInterface.LoginContext loginContext, int objId)
        {
            throw new System.NotImplementedException();
        }
        public String GetUserTypeHelpURL(BSInterface.LoginContext loginContext, int objId)
        {
            throw new System.NotImplementedException();
        }

        public int NoOfUsersInUserType(BSInterface.LoginContext loginContext, int objId)
        {
            throw new System.NotImplementedException();
        }

        public void RenameUserType(BSInterface.LoginContext loginContext, int objId, string newName)
        {
            throw new System.NotImplementedException();
        }
        public void ResetUserType(BSInterface.LoginContext loginContext, int objId)
        {
            throw new System.NotImplementedException();
        }

        public bool IsUserAbleToChangeUserType(BSInterface.LoginContext loginContext)
        {
            throw new System.NotImplementedException();
        }
        public string GetListOfUsersForTooltip(BSInterface.LoginContext loginContext, int objId)
        {
            throw new System.NotImplementedException();
        }

        public BSInterface.DTOs.UserTypeRuntimePermissionDTO GetUserTypeRuntimePermission(BSInterface.LoginContext loginContext)
        {
            throw new System.NotImplementedException();
        }

        // This overload needs no login: it names the user by subjectId and authenticates with the
        // access key instead of a ticket.
        public BSInterface.DTOs.UserTypeRuntimePermissionDTO GetUserTypeRuntimePermission(int subjectId)
        {
         
            try 
            {
                return (UserTypeRuntimePermissionDTO)_tc.Out(GetWS().GetUserTypeRuntimePermission(_accessKey, subjectId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            } 
        }

        public BSInterface.DTOs.UserTypeDTO GetCurrentUserUserType(BSInterface.LoginContext loginContext)
        {
            throw new System.NotImplementedException();
        }

		public string GetNBSPReplacementEntity(BSInterface.LoginContext loginContext, BSInterface.DTOs.DocumentDTO documentDto)
		{
			throw new System.NotImplementedException();
		}

		// The entity string is returned exactly as the service sends it, with no conversion.
		public string GetNBSPReplacementEntity(BSInterface.LoginContext loginContext)
		{
            
			try
			{
				return GetWS().GetNBSPReplacementEntity(loginContext.ContextId);
			}
			catch (System.Web.Services.Protocols.SoapException sex)
			{
				throw HandleSoapException(sex);
			}
        }

        /// <summary>
        /// No Login is needed
        /// Used by the Client offline tool to determine whether it is running
        /// in offline mode.
        /// </summary>
        /// <returns></returns>
        public bool IsInOfflineMode()
        {
            // Answered by the remote service for the access key, not worked out locally, so the
            // answer needs a reachable service.
            try 
            {
                return GetWS().IsInOfflineMode(_accessKey);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
        public string GetLicenseEvaluationMessage(BSInterface.LoginContext loginContext, int licenseFileId)
        {
            throw new NotImplementedException();
        }

        public string GetLicenseEvaluationMessageForRoot()
        {
            throw new NotImplementedException();
        }

        public string GetLicenseDisplayText(BSInterface.LoginContext loginContext)
        {
            throw new NotImplementedException();
        }
        public bool IsSelleTraLicensedForRoot()
        {           
            try 
            {
                // Root licence checks use the access key and need no login; the current-user, user
                // and workgroup checks below send the ticket instead.
                return GetWS().IsSelleTraLicensedForRoot(_accessKey);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool IsSelleTraLicensedForCurrentUser(BSInterface.LoginContext loginContext)
        {
            
            try 
            {
                // Sends only the ticket, so the service decides whose licence is checked from the
                // context alone.
                return GetWS().IsSelleTraLicensedForCurrentUser(loginContext.ContextId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool IsSelleTraLicensedForUser(BSInterface.LoginContext loginContext, int subjectId)
        {
            
            try 
            {
                // subjectId is sent beside the ticket, so the check is about that subject rather
                // than necessarily the context's own user.
                return GetWS().IsSelleTraLicensedForUser(loginContext.ContextId, subjectId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool IsSelleTraLicensedForWorkgroup(BSInterface.LoginContext loginContext, int workgroupId)
        {
            
            try 
            {
                // Checks the licence for the given workgroup; the bool comes back directly from
                // the proxy.
                return GetWS().IsSelleTraLicensedForWorkgroup(loginContext.ContextId, workgroupId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool IsSelleTraUnlimitedForNamedUser()
        {
            throw new NotImplementedException();
        }

        public bool IsSelleTraUnlimitedForNamedUser(BSInterface.LoginContext loginContext)
        {
            throw new NotImplementedException();            
        }

        public bool IsSelleTraUnlimitedForActiveUser()
        {
            throw new NotImplementedException();   
        }
    
        public bool IsSelleTraUnlimitedForActiveUser(BSInterface.LoginContext loginContext)
        {
            throw new NotImplementedException();
        }
    
        public bool IsPleaseComposeLicensedForRoot()
        {            
            try 
            {
                // Same access-key pattern as the other root licence check, for this second
                // product.
                return GetWS().IsPleaseComposeLicensedForRoot(_accessKey);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
    
        public bool IsPleaseComposeLicensedForCurrentUser(BSInterface.LoginContext loginContext)
        {

            try 
            {
                // Ticket-only check; the service works out the user from the context.
                return GetWS().IsPleaseComposeLicensedForCurrentUser(loginContext.ContextId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
            
        }
         
        public bool IsPleaseComposeLicensedForUser(BSInterface.LoginContext loginContext, int subjectId)
        {
            
            try 
            {
                // The subject to check is named explicitly beside the ticket, as in the matching
                // user check above.
                return GetWS().IsPleaseComposeLicensedForUser(loginContext.ContextId, subjectId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }

        }
         
        public bool IsPleaseComposeLicensedForWorkgroup(BSInterface.LoginContext loginContext, int workgroupId)
        {            
            try 
            {
                // The workgroup to check is named explicitly; the result is the service's bool,
                // unconverted.
                return GetWS().IsPleaseComposeLicensedForWorkgroup(loginContext.ContextId, workgroupId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool IsManagerialDelegationFeatureLicensedForCurrentUser(BSInterface.LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public bool IsManagerialDelegationFeatureLicensedForUser(BSInterface.LoginContext loginContext, int subjectId)
        {
            throw new NotImplementedException();
        }

        public bool IsArchiveFeatureLicensedForReview(BSInterface.LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public bool IsManagerialDelegationFeatureLicensedForWorkgroup(BSInterface.LoginContext loginContext, int workgroupId)
        {
            throw new NotImplementedException();
        }

        public bool IsSimpleDelegationFeatureLicensedForCurrentUser(BSInterface.LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public string ServerMode()
        {
            throw new NotImplementedException();
        }

        public bool IsSubscriptionMode()
        {
            throw new NotImplementedException();
        }

        public bool IsSysAdminLoginOnly()
        {
            throw new NotImplementedException();
        }

        public FileFormatDTO[] ListFileFormats()
        {
            
            try 
            {
                // Needs no login; the whole list of file formats comes back in one call as one
                // converted array.
                return (FileFormatDTO[])_tc.Out(GetWS().ListFileFormats(_accessKey));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public String[] GetEnableFileFormatsForUpload(BSInterface.LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public bool IsFileFormatEnabledForUpload(BSInterface.LoginContext loginContext, String fileName)
        {
            
            try 
            {
                // Only the file name is sent, so the service decides from the name alone. The bool
                // is unboxed from Out, and a null there throws NullReferenceException outside the
                // SOAP catch.
                return (bool)_tc.Out(GetWS().IsFileFormatEnabledForUpload(loginContext.ContextId, fileName));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.FileFormatDTO GuessFileFormat(String fileExtension, String contentType)
        {
            
            try 
            {
                // Needs no login. Extension and content type are sent as given, with no trimming
                // or lower-casing here, so ".DOCX" and "docx" reach the service as different
                // strings.
                return (FileFormatDTO)_tc.Out(GetWS().GuessFileFormat(_accessKey, fileExtension, contentType));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public Int32 SaveWorkgroupMember(BSInterface.LoginContext loginContext, BSInterface.DTOs.WorkgroupMemberDTO ddto)
        {
            
            try 
            {
                // The member DTO is converted to its TaraWS counterpart; the Int32 from the
                // service is returned unchanged.
                return GetWS().SaveWorkgroupMember(loginContext.ContextId, (TaraWS.WorkgroupMemberDTO)_tc.In(ddto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.FolderDTO[] ListFolders(BSInterface.LoginContext loginContext, int workgroupId, int folderId)
        {
            
            try 
            {
                // Both workgroupId and folderId are sent; which folders come back for that pair is
                // decided by the service.
                return (FolderDTO[])_tc.Out(GetWS().ListFolders(loginContext.ContextId, workgroupId, folderId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.FolderDTO GetFolder(BSInterface.LoginContext loginContext, int folderId)
        {
            
            try 
            {
                // Fetches one folder by ID and converts it; a missing folder is reported however
                // the service chooses, usually as a translated fault.
                return (FolderDTO)_tc.Out(GetWS().GetFolder(loginContext.ContextId, folderId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.FolderDTO[] GetFolderPath(BSInterface.LoginContext loginContext, int folderId)
        {           
            try 
            {
                // Returns the folders along the path as one array in the order the service sends;
                // nothing is sorted here.
                return (FolderDTO[])_tc.Out(GetWS().GetFolderPath(loginContext.ContextId, folderId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public int SaveFolder(BSInterface.LoginContext loginContext, BSInterface.DTOs.FolderDTO dto)
        {
            
            try 
            {
                // The folder DTO is converted before sending, and the int result comes straight
                // from the service.
                return GetWS().SaveFolder(loginContext.ContextId, (TaraWS.FolderDTO)_tc.In(dto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void DeleteFolder(BSInterface.LoginContext loginContext, int folderId)
        {
            
            try 
            {
                // Deletes by ID only; no local state refers to folders, so nothing else needs
                // updating.
                GetWS().DeleteFolder(loginContext.ContextId, folderId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public int SaveReview(BSInterface.LoginContext loginContext, BSInterface.DTOs.ReviewDTO dto)
        {
            
            try 
            {
                // The review DTO is converted to TaraWS.ReviewDTO before sending, and the int from
                // the service is returned unchanged.
                return GetWS().SaveReview(loginContext.ContextId, (TaraWS.ReviewDTO)_tc.In(dto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }

        }

        public BSInterface.DTOs.ReviewDTO GetSearchReview(BSInterface.LoginContext loginContext, int reviewId, int workgroupId)
        {
            
            try 
            {
                // Sends a workgroup ID as well as the review ID, unlike GetReview, which sends
                // only the review ID.
                return (ReviewDTO)_tc.Out(GetWS().GetSearchReview(loginContext.ContextId, reviewId, workgroupId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.ReviewDTO GetReview(BSInterface.LoginContext loginContext, int reviewId)
        {
            
            try 
            {
                // The single-ID review lookup; the converted ReviewDTO is cast back to the local
                // type.
                return (ReviewDTO)_tc.Out(GetWS().GetReview(loginContext.ContextId, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void SetReviewSubjectIdsParameters(BSInterface.LoginContext loginContext, BSInterface.DTOs.ListCommentParamsDTO commentParams)
        {
            throw new NotImplementedException();
        }
        public void SetReviewSubjectIdsParameters(BSInterface.LoginContext loginContext, BSInterface.DTOs.DocumentHtmlRenderingParamsDTO renderParams)
        {
            throw new NotImplementedException();
        }

        public DownloadedReviewDTO GetFlightModeReviews(BSInterface.LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public int GetLinkedReviewId(BSInterface.LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public int GetComparisonDocumentId(BSInterface.LoginContext loginContext, int documentId)
        {
            throw new NotImplementedException();
        }

        //FOR OFFLINE VERSION
        public BSInterface.DTOs.CommentDTO[] ListChildComments(BSInterface.LoginContext loginContext, BSInterface.DTOs.CommentDTO commentDTO)
        {
            throw new NotImplementedException();
        }        

        public BSInterface.DTOs.ReviewDTO[] ListReviews(BSInterface.LoginContext loginContext, ListReviewDTO listReviewDto)
        {
            
            try 
            {
                // The list filter DTO is converted on the way in and the review array on the way
                // out.
                return (ReviewDTO[])_tc.Out(GetWS().ListReviews(loginContext.ContextId, (TaraWS.ListReviewDTO)_tc.In(listReviewDto)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public BSInterface.DTOs.ReviewDTO[] ListChildReviews(BSInterface.LoginContext loginContext, int reviewId, bool includeDeleted)
        {
            
            try 
            {
                // includeDeleted is forwarded, so one call can return deleted child reviews when
                // the caller asks for them.
                return (ReviewDTO[])_tc.Out(GetWS().ListChildReviews(loginContext.ContextId, reviewId, includeDeleted));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.ReviewDTO[] ListTemplates(BSInterface.LoginContext loginContext, ListReviewDTO listReviewDto)
        {
            throw new NotImplementedException();
        }




        public int SaveSubReview(BSInterface.LoginContext loginContext, int reviewId, int subReviewWorkgroupId)
        {            
            try 
            {
                // Both IDs are sent as given and the int result of the service call is returned
                // unchanged.
                return GetWS().SaveSubReview(loginContext.ContextId, reviewId, subReviewWorkgroupId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
    

        public void DeleteReview(BSInterface.LoginContext loginContext, int reviewId)
        {            
            try 
            {
                // Paired with RestoreReview on the same review ID; neither call touches local
                // state, so undoing a delete is a second request.
                GetWS().DeleteReview(loginContext.ContextId, reviewId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void RestoreReview(BSInterface.LoginContext loginContext, int reviewId)
        {            
            try 
            {
                // Reverses DeleteReview for the given review ID on the service side.
                GetWS().RestoreReview(loginContext.ContextId, reviewId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void SendReconciliationEmails(BSInterface.LoginContext loginContext, int reviewId)
        {            
            try 
            {
                // Returns nothing, so success is signalled only by the absence of an exception.
                GetWS().SendReconciliationEmails(loginContext.ContextId, reviewId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public String ChangeReviewOwner(BSInterface.LoginContext loginContext, int reviewId, int newOwnerId)
        {            
            try 
            {
                // Returns a String from the service, not a status code, and passes it back
                // unconverted.
                return GetWS().ChangeReviewOwner(loginContext.ContextId, reviewId, newOwnerId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public int CreateDiffDocument(BSInterface.LoginContext loginContext, int oldDocumentId, int newDocumentId)
        {            
            try 
            {
                // Both document IDs go to the service, in the order old then new, and the int
                // result is returned unchanged.
                return GetWS().CreateDiffDocument(loginContext.ContextId, oldDocumentId, newDocumentId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


		public void SaveAutoLink(BSInterface.LoginContext loginContext, int reviewId, int linkedReviewId)
		{            
         
            try 
            {
                // Stores the link between the two review IDs on the service; GetAutoLink below
                // reads the stored value back by review ID.
                GetWS().SaveAutoLink(loginContext.ContextId, reviewId, linkedReviewId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }           
        }


        public int GetAutoLink(BSInterface.LoginContext loginContext, int reviewId)
        {            
            try
            {
                // Returns the int the service keeps for this review's auto link, without
                // conversion.
                return GetWS().GetAutoLink(loginContext.ContextId, reviewId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public byte[] MakeOfflineDataPacket(BSInterface.LoginContext loginContext, int reviewId)
        {           
          
            try 
            {
                // The whole packet comes back as one byte array, held in memory in full before the
                // caller sees it.
                return GetWS().MakeOfflineDataPacket(loginContext.ContextId, reviewId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public OfflineDataPackageDTO PrepareOfflineDataPackage(LoginContext loginContext, int reviewId)
        {
            
            try
            {
                // First step of the chunked download: the converted DTO carries what the caller
                // needs before asking for the parts with DownloadOfflineDataPackagePart.
                return (OfflineDataPackageDTO)_tc.Out(GetWS().PrepareOfflineDataPackage(loginContext.ContextId, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // Unlike MakeOfflineDataPacket, the byte array here passes through Out before the cast.
        public byte[] DownloadOfflineDataPackagePart(LoginContext loginContext, int indexOfChunk, int totalNumberOfChunk, String guid)
        {           
            try
            {
                // Chunk index, total count and guid identify one part of a package built by
                // PrepareOfflineDataPackage. Callers fetch the parts in turn using the guid from
                // that package.
                return (byte[])_tc.Out(GetWS().DownloadOfflineDataPackagePart(loginContext.ContextId, indexOfChunk, totalNumberOfChunk, guid));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void DeleteOfflineDataPackage(LoginContext loginContext, String guid)
        {
            
            try
            {
                // Releases the package stored on the server under this guid once all its chunks
                // have been read.
                GetWS().DeleteOfflineDataPackage(loginContext.ContextId, guid);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public byte[] GetOfflineClientWeb(BSInterface.LoginContext loginContext)
		{            
            try
            {
                // Returns raw bytes straight from the proxy, with no converter step.
                return GetWS().GetOfflineClientWeb(loginContext.ContextId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool SaveReviewDocSequence(BSInterface.LoginContext loginContext, int reviewId, BSInterface.DTOs.DocumentSequenceDTO[] lstDocumentSequenceDTO)
        {            
            try 
            {
                // The sequence array is converted as a whole with one In call; the bool result
                // comes straight from the service.
                return GetWS().SaveReviewDocSequence(loginContext.ContextId, reviewId, (TaraWS.DocumentSequenceDTO[])_tc.In(lstDocumentSequenceDTO));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public int SaveDocument(BSInterface.LoginContext loginContext, DocumentDTO documentDto, bool prepareDoc, FileContentDTO[] fileContents)
        {
           throw new NotImplementedException();
        }
        
      
        public int SaveDocument(BSInterface.LoginContext loginContext, BSInterface.DTOs.DocumentDTO documentDto, BSInterface.DTOs.ReviewDocumentDTO reviewDocumentDto, BSInterface.DTOs.FileContentDTO[] fileContents)
        {
            try 
            {
                // Three local DTOs are converted before the call: the document, the review
                // document, and the file contents array.
                return GetWS().SaveDocument(loginContext.ContextId, 
                    (TaraWS.DocumentDTO)_tc.In(documentDto), (TaraWS.ReviewDocumentDTO)_tc.In(reviewDocumentDto), (TaraWS.FileContentDTO[])_tc.In(fileContents));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

		public int SaveCommentAttachment(BSInterface.LoginContext loginContext, BSInterface.DTOs.DocumentDTO documentDto, BSInterface.DTOs.FileContentDTO[] fileContents)
		{            
            try 
            {
                // Same conversion as SaveDocument without the review document DTO: the document
                // and its file contents array are converted and sent together in one request.
                return GetWS().SaveCommentAttachment(loginContext.ContextId,
                    (TaraWS.DocumentDTO)_tc.In(documentDto), (TaraWS.FileContentDTO[])_tc.In(fileContents));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

		public int SaveCommentAttachment(BSInterface.LoginContext loginContext, String attachmentTempFile, String contentType)
		{
            throw new NotImplementedException();
		}

        public void DeleteDocument(BSInterface.LoginContext loginContext, int documentId)
        {          
            try 
            {
                // Deletes by document ID; the service decides what happens to any review links to
                // that document.
                GetWS().DeleteDocument(loginContext.ContextId, documentId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

		public void DeleteReviewDocument(BSInterface.LoginContext loginContext, int reviewId, int documentId)
		{
            throw new NotImplementedException();
		}

        public BSInterface.DTOs.DocumentDTO GetDocument(BSInterface.LoginContext loginContext, int documentId)
        {
            
            try 
            {
                // The one-ID overload calls GetDocument; the overload that adds reviewId calls
                // GetDocument2.
                return (DocumentDTO)_tc.Out(GetWS().GetDocument(loginContext.ContextId, documentId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.DocumentDTO GetDocument(BSInterface.LoginContext loginContext, int documentId, int reviewId)
        {
            
            try 
            {
                // Note the argument order: documentId then reviewId, both passed to GetDocument2
                // in that same order.
                return (DocumentDTO)_tc.Out(GetWS().GetDocument2(loginContext.ContextId, documentId, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.ReviewDocumentDTO GetReviewDocument(BSInterface.LoginContext loginContext, int reviewId, int documentId)
        {

            try
            {
                // reviewId comes before documentId here, the reverse of the GetDocument overload
                // above, matching the order the service call expects.
                return (ReviewDocumentDTO)_tc.Out(GetWS().GetReviewDocument(loginContext.ContextId, reviewId, documentId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        /// <summary>
        /// No login is needed
        /// </summary>
        /// <returns></returns>
		public bool isPdfDocumentWithMap(BSInterface.LoginContext loginContext, string formatName, int documentId, int modificationCount)
		{
            
			// The ticket is read here, so loginContext must not be null even though the call is
			// about a document format.
			try
			{
				return GetWS().isPdfDocumentWithMap(loginContext.ContextId, formatName, documentId, modificationCount);
			}
			catch (System.Web.Services.Protocols.SoapException sex)
			{
				throw HandleSoapException(sex);
			}
		}



        /// <summary>
        /// No login is needed
        /// </summary>
        /// <returns></returns>
        public IList ListOfflineDocumentImages(BSInterface.LoginContext loginContext, int documentId, int modificationCount)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// No Login is needed.
        ///
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="docMarkupParamsDTO"></param>
        /// <param name="outputStream"></param>
        /// <exception cref="EObjectDoesNotExist"></exception>
        /// <exception cref="EInvalidParameter"></exception>
        /// <exception cref="EDateNotAvailable"></exception>
        /// <exception cref="EFileAccess"></exception>
        /// <exception cref="EUnauthorizedAccess"></exception>
        /// <exception cref="Exception"></exception>  
        public void GetDocumentContents(BSInterface.LoginContext loginContext, BSInterface.DTOs.DocMarkUpParamsDTO docMarkUpParamsDTO, Stream outputStream)
		{

            try
            {
                // Stays null only if the service returns null. The MemoryStream constructor then
                // throws ArgumentNullException, which the SoapException catch does not translate.
                byte[] bytes = null;
            
                
                // The whole document arrives as one byte array, so memory use grows with document
                // size before any byte reaches outputStream.
                bytes = GetWS().GetDocumentContents(loginContext.ContextId, (TaraWS.DocMarkUpParamsDTO)_tc.In(docMarkUpParamsDTO));                                              
                // The byte array is wrapped in a stream so Utils.CopyStream can write it to the
                // caller's stream. The output stream is not closed here; the caller owns it.
                MemoryStream ms = new MemoryStream(bytes);
                // Copying starts at the beginning of the array, because a newly created
                // MemoryStream is positioned at zero.
                Utils.CopyStream(ms, outputStream);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
            
        }

        public int SaveGenerateDocumentAudit(BSInterface.LoginContext loginContext, GenerateDocumentAuditDTO generateDocumentAuditDTO)
        {
            throw new NotImplementedException();
        }

        public bool PerformArchiving(BSInterface.LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public void GetReconReportAsExcel(BSInterface.LoginContext loginContext, int reviewId, Stream stream)
        {
           throw new NotImplementedException();
        }

        public void GetShortReconReportAsWord(BSInterface.LoginContext loginContext, XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto, Stream ss)
        {            
            try
            {
                // The whole report is built in memory before any byte reaches ss, and ss is left
                // open for the caller.
                byte[] bytes = null;
                // The comment selection XML is sent as it is; only the markup parameters are
                // converted.
                bytes = GetWS().GetShortReconReportAsWord(loginContext.ContextId, commentSelection, reviewId, supportRichText, (TaraWS.DocMarkUpParamsDTO)_tc.In(paramDto));                
                MemoryStream ms = new MemoryStream(bytes);
                Utils.CopyStream(ms, ss);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        } 

        public void GetReconReportAsWord(BSInterface.LoginContext loginContext, XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto, Stream outputStream)
        {            
            try
            {
                // Declared null and assigned by the next statement; null only matters if the
                // service itself returns null, in which case the MemoryStream constructor throws.
                byte[] bytes = null;                
                // Full-report twin of GetShortReconReportAsWord, with the same arguments; the
                // comment selection XML is sent as it is and only paramDto is converted.
                bytes = GetWS().GetReconReportAsWord(loginContext.ContextId, commentSelection, reviewId, supportRichText, (TaraWS.DocMarkUpParamsDTO)_tc.In(paramDto));
                MemoryStream ms = new MemoryStream(bytes);
                // outputStream receives the bytes and stays open; its position afterwards is at
                // the end of what was written.
                Utils.CopyStream(ms, outputStream);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }



        public BSInterface.DTOs.ReviewDocumentDTO[] ListReviewDocuments(BSInterface.LoginContext loginContext, int reviewId, bool includeReferenceOnly, bool includeNonPrepared)
        {           
            throw new NotImplementedException();
        }

        public BSInterface.DTOs.ReviewDocumentDTO[] ListReviewDocumentsForDocument(BSInterface.LoginContext loginContext, int documentId)
        {            
            throw new NotImplementedException();
        }

        public BSInterface.DTOs.ReviewDocumentDTO[] ListReviewDocumentsForCloning(BSInterface.LoginContext loginContext, int reviewId)
        {            
            try 
            {
                // Lists the review's documents as the service prepares them for cloning, converted
                // out as one array.
                return (ReviewDocumentDTO[])_tc.Out(GetWS().ListReviewDocumentsForCloning(loginContext.ContextId, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public BSInterface.DTOs.DocumentDTO[] ListDocuments(BSInterface.LoginContext loginContext, int reviewId, bool includeReferenceOnly, bool includeNonPrepared)
        {            
            try 
            {
                // The review-based overload, with two flags, calls ListDocuments; the
                // workgroup-and-folder overload calls ListDocuments1.
                return (DocumentDTO[])_tc.Out(GetWS().ListDocuments(loginContext.ContextId, reviewId, includeReferenceOnly, includeNonPrepared));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.DocumentDTO[] ListDocuments(BSInterface.LoginContext loginContext, int workgroupId, int folderId)
        {
            
            try 
            {
                // Both IDs are sent to ListDocuments1 and the converted array is returned as it
                // comes.
                return (DocumentDTO[])_tc.Out(GetWS().ListDocuments1(loginContext.ContextId, workgroupId, folderId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.WordControlDTO[] ListWordControls(BSInterface.LoginContext loginContext, int reviewId, int documentId)
        {
            
            try 
            {
                // Review ID then document ID are sent, and the word controls come back through the
                // converter as one array.
                return (WordControlDTO[])_tc.Out(GetWS().ListWordControls(loginContext.ContextId, reviewId, documentId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.DocumentDTO[] ListModernPdfDocuments(BSInterface.LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

		public void RestoreDocument(BSInterface.LoginContext loginContext, int documentId)
		{
            throw new NotImplementedException();
		}

        public BSInterface.DTOs.DocumentDTO[] ListRecycleBinDocuments(BSInterface.LoginContext loginContext, int workgroupId, int folderId)
        {
			throw new NotImplementedException();
        }

        public BSInterface.DTOs.DocumentDTO[] ListRecycleBinDocuments(BSInterface.LoginContext loginContext, int workgroupId)
        {
			throw new NotImplementedException();
        }

        public bool IsTemplateDocumentPublished(BSInterface.LoginContext loginContext, int documentId)
        {
            throw new NotImplementedException();
        }

        public bool PublishTemplateDocument(BSInterface.LoginContext loginContext, int documentId)
        {
            throw new NotImplementedException();
        }

        public bool UndoPublishTemplateDocument(BSInterface.LoginContext loginContext, int documentId)
        {
            throw new NotImplementedException();
        }

        public DocumentDTO[] ListDocuments(LoginContext loginContext, int workgroupId)
        {

            throw new NotImplementedException();
        }

        /// <summary>
        /// No Login is needed
        /// Gets all information needed to build a table of contents for Word documents
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="documentid"></param>
        /// <paramref name="reviewId"></paramref>
        /// <returns></returns>
        public XmlElement GetTableOfContents(BSInterface.LoginContext loginContext, int documentid, int reviewId)
        {
            
            try 
            {
                // The ticket is sent here too, so loginContext must not be null. The XmlElement
                // result passes through Out before the cast.
                return (XmlElement)_tc.Out(GetWS().GetTableOfContents(loginContext.ContextId, documentid, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        /// <summary>
        /// No Login is needed
        /// </summary>
        /// <returns></returns>
        public Selnomex.Tara.BSInterface.DTOs.FileContentDTO GetImageFromDocument(Selnomex.Tara.BSInterface.LoginContext loginContext, int documentId, int modificationCount, string imageId, System.IO.Stream outputStream)
        {
                     
            try 
            {
                // The image bytes come back inside the DTO.
                FileContentDTO fc = (FileContentDTO)_tc.Out(GetWS().GetImageFromDocument(loginContext.ContextId, documentId, modificationCount, imageId));                
                // A null fc throws NullReferenceException on this line, and a null Data makes the
                // MemoryStream constructor throw ArgumentNullException; neither is caught by the
                // SOAP handler.
                MemoryStream ms = new MemoryStream(fc.Data);
                // The bytes go to the caller's stream first.
                Utils.CopyStream(ms, outputStream);
                // Data is then cleared, so the returned DTO holds only the image metadata and the
                // bytes are not kept twice.
                fc.Data = null;
                // Example: for a 2,000-byte image, all 2,000 bytes are written to outputStream,
                // and the DTO returned has Data set to null with its other fields unchanged.
                return fc;
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // The three text getters share one shape: ticket, document ID and paragraph ID go out, and
        // a plain string comes back without conversion.
        public string GetParagraphText(BSInterface.LoginContext loginContext, int documentId, string paragraphId)
        {    
            try 
            {
                return GetWS().GetParagraphText(loginContext.ContextId, documentId, paragraphId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public string GetHeaderText(BSInterface.LoginContext loginContext, int documentId, string paragraphId)
        {            
            try 
            {
                // Same arguments as GetParagraphText; only the generated method differs.
                return GetWS().GetHeaderText(loginContext.ContextId, documentId, paragraphId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public string GetTitleText(BSInterface.LoginContext loginContext, int documentId, string paragraphId)
        {          
            try 
            {
                // Same arguments again; the title text is returned unconverted.
                return GetWS().GetTitleText(loginContext.ContextId, documentId, paragraphId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public string GetZoneTitleText(BSInterface.LoginContext loginContext, int documentId, string paragraphId)
        {
            throw new NotImplementedException();
        }

        public void SetParagraphText(BSInterface.LoginContext loginContext, int documentId, string paragraphId, string text)
        {
            throw new NotImplementedException();
        }

        public WorkgroupDTO[] SearchWorkgroupsForLicense(LoginContext loginContext, string searchString)
        {
            throw new NotImplementedException();
        }

        public WorkgroupDTO[] SearchAllTaskgroups(LoginContext loginContext, string searchString)
        {
            throw new NotImplementedException();
        }

    //for offline version
        //no login is needed
		public XmlElement GetReconcileReport(BSInterface.LoginContext loginContext, BSInterface.DTOs.ListCommentParamsDTO param, bool showLinks, bool unformatted)
		{

            // The ticket is read here, so loginContext must not be null. Unlike
            // GetTableOfContents, the XmlElement is returned straight from the proxy without Out.
            try 
            {
                return GetWS().GetReconcileReport(loginContext.ContextId, (TaraWS.ListCommentParamsDTO)_tc.In(param), showLinks, unformatted);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public XmlElement GenerateAuditReport(BSInterface.LoginContext loginContext, int documentId, int reviewId, XmlElement options)
        {
            
            try 
            {
                // options is an XmlElement sent as it is, and the report XML comes back
                // unconverted.
                return GetWS().GenerateAuditReport(loginContext.ContextId, documentId, reviewId, options);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.ParticipantDTO GetParticipant(BSInterface.LoginContext loginContext, int participantId, bool includeReviewDto)
        {
            
            try 
            {
                // The participant-ID overload calls GetParticipant; the review-and-subject
                // overload calls GetParticipant1. Both end with includeReviewDto.
                return (ParticipantDTO)_tc.Out(GetWS().GetParticipant(loginContext.ContextId, participantId, includeReviewDto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.ParticipantDTO GetParticipant(BSInterface.LoginContext loginContext, int reviewId, int subjectId, bool includeReviewDto)
        {
            
            try 
            {
                // reviewId and subjectId together identify the participant; includeReviewDto is
                // forwarded as given.
                return (ParticipantDTO)_tc.Out(GetWS().GetParticipant1(loginContext.ContextId, reviewId, subjectId, includeReviewDto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.ParticipantDTO[] ListParticipants(BSInterface.LoginContext loginContext, int reviewId, bool includeSubjectDto)
        {
            
            try 
            {
                // includeSubjectDto is forwarded, so whether each participant carries its subject
                // depends on the caller's flag.
                return (ParticipantDTO[])_tc.Out(GetWS().ListParticipants(loginContext.ContextId, reviewId, includeSubjectDto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.ParticipantDTO[] ListParticipants(BSInterface.LoginContext loginContext, int reviewId, bool includeSubjectDto, bool includeSubjectExtSourceDto)
        {
            throw new System.NotImplementedException();
        }

        public void SaveSubteams(BSInterface.LoginContext loginContext, int reviewId, BSInterface.DTOs.SubteamDTO[] subteams)
        {
            throw new System.NotImplementedException();
        }

        public BSInterface.DTOs.SubteamDTO[] ListSubteams(BSInterface.LoginContext loginContext, int reviewId, bool includeParticipantDtos = true)
        {
            throw new System.NotImplementedException();
        }

        public List<BSInterface.DTOs.ParticipantDTO> ListParticipantCanBeAssignedSubteam(BSInterface.LoginContext loginContext, int reviewId)
        {
            throw new System.NotImplementedException();
        }

        public BSInterface.DTOs.ParticipantDTO[] ListAllParticipants(BSInterface.LoginContext loginContext, int reviewId, bool includeSubjectDto)
        {
            
            try 
            {
                // Throws before any service call, so the catch block never runs.
                throw new NotImplementedException();
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.ParticipantDTO[] ListParticipantsBySubject(BSInterface.LoginContext loginContext, ListParticipantParamsDTO listParticipantParamsDto)
        {
            
            try 
            {
                // The filter DTO is converted on the way in and the participant array on the way
                // out, both with the shared converter.
                return (ParticipantDTO[])_tc.Out(GetWS().ListParticipantsBySubject(loginContext.ContextId, (TaraWS.ListParticipantParamsDTO)_tc.In(listParticipantParamsDto)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.ParticipantDTO[] ListParticipantsParagraphWatch(BSInterface.LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            
            try 
            {
                // Review, document and paragraph are all sent, so the list is for one paragraph of
                // one document within one review.
                return (ParticipantDTO[])_tc.Out(GetWS().ListParticipantsParagraphWatch(loginContext.ContextId, reviewId, documentId, paragraphId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public int SaveParticipant(BSInterface.LoginContext loginContext, BSInterface.DTOs.ParticipantDTO participantDto)
        {
            
            try 
            {
                // The participant DTO is converted before sending; the int result is returned
                // unchanged.
                return GetWS().SaveParticipant(loginContext.ContextId, (TaraWS.ParticipantDTO)_tc.In(participantDto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void DeleteParticipant(BSInterface.LoginContext loginContext, int participantId)
        {            
            try 
            {
                // Deletes by participant ID only; no local state needs clearing.
                GetWS().DeleteParticipant(loginContext.ContextId, participantId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // Needs no login. The generated method is FillParticipantColor, singular, and the
        // XmlDocument it returns has the type GetParticipantsColor expects for colorMap.
        public System.Xml.XmlDocument FillParticipantsColor(int reviewId)
        {
            
            try 
            {
                // The service result is cast straight to XmlDocument without the converter.
                return (System.Xml.XmlDocument) GetWS().FillParticipantColor(_accessKey, reviewId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        // Needs no login. The colour map travels with every call, so looking up ten subjects sends
        // the whole document ten times.
        public string GetParticipantsColor(int subjectId, System.Xml.XmlDocument colorMap)
        {
            
            try 
            {
                return GetWS().GetParticipantColor(_accessKey, subjectId, colorMap);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public int GetParticipantsSubReviewCountByReviewId(BSInterface.LoginContext loginContext, int subjectId, int reviewId, bool excludeCompletedReview)
        {      
            
            try 
            {
                // All four arguments are forwarded unchanged, and the count comes back as a plain
                // int.
                return GetWS().GetParticipantsSubReviewCountByReviewId(loginContext.ContextId,  subjectId, reviewId, excludeCompletedReview);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public List<DistEntryDTO> SearchDelegateCandidates(BSInterface.LoginContext loginContext, string searchText, int reviewId)
        {
            throw new NotImplementedException();
        }

        public List<DistEntryDTO> GetDelegateCandidatesFromDistributionList(BSInterface.LoginContext loginContext, int distributionId, int reviewId, int workgroundId, bool includeInactiveUser)
        {
            throw new NotImplementedException();
        }

        public bool ProcessManagerialDelegation(BSInterface.LoginContext loginContext, List<ParticipantDTO> SelectedParticipantDTO, int reviewId)
        {
            throw new NotImplementedException();
        }

        public bool IsCandidateHasRole(BSInterface.LoginContext loginContext, WorkgroupMemberDTO workgroupRole, string[] permissionflags)
        {
            throw new NotImplementedException();
        }

        public bool ProcessSimpleDelegation(BSInterface.LoginContext loginContext, int reviewId, int oldParticipantId, int newParticipantId, string instruction)
        {
            throw new NotImplementedException();
        }

        public List<ParticipantDTO> ListParticipantsByDelegatorId(BSInterface.LoginContext loginContext, int reviewId, int managerDelegatorId)
        {
            throw new NotImplementedException();
        }

        public BSInterface.DTOs.DistListDTO[] ListDistLists(BSInterface.LoginContext loginContext, int workgroupId, int subjectId)
        {
            
            try
            {
                // The workgroup-and-subject overload calls ListDistLists; the workgroup-only
                // overload calls ListDistLists1.
                return (DistListDTO[])_tc.Out(GetWS().ListDistLists(loginContext.ContextId, workgroupId, subjectId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.DistListDTO[] ListDistLists(BSInterface.LoginContext loginContext, int workgroupId)
        {
            
            try 
            {
                // Calls ListDistLists1 with only the workgroup ID.
                return (DistListDTO[])_tc.Out(GetWS().ListDistLists1(loginContext.ContextId, workgroupId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.DistListDTO[] ListAllDistLists(BSInterface.LoginContext loginContext)
        {
            
            try 
            {
                // The no-argument overload calls ListAllDistLists and the workgroup overload calls
                // ListAllDistLists2.
                return (DistListDTO[])_tc.Out(GetWS().ListAllDistLists(loginContext.ContextId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.DistListDTO[] ListAllDistLists(BSInterface.LoginContext loginContext, int workgroupId)
        {

            try
            {
                // Calls ListAllDistLists2, sending only the workgroup ID beside the ticket.
                return (DistListDTO[])_tc.Out(GetWS().ListAllDistLists2(loginContext.ContextId, workgroupId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.DistListDTO GetDistList(BSInterface.LoginContext loginContext, int distlistid)
        {
            
            try 
            {
                // Fetches one list by ID and converts it back to the local DistListDTO.
                return (DistListDTO)_tc.Out(GetWS().GetDistList(loginContext.ContextId, distlistid));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public int SaveDistList(BSInterface.LoginContext loginContext, BSInterface.DTOs.DistListDTO dto)
        {
            
            try 
            {
                // The list DTO is converted before sending; the int result comes straight from the
                // service.
                return GetWS().SaveDistList(loginContext.ContextId, (TaraWS.DistListDTO)_tc.In(dto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void DeleteDistListEntry(BSInterface.LoginContext loginContext, int objectid)
        {          
            try 
            {
                // Removes one entry by its own ID, not by list ID; DeleteDistList below removes a
                // whole list.
                GetWS().DeleteDistListEntry(loginContext.ContextId, objectid);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void DeleteDistList(BSInterface.LoginContext loginContext, int objectid)
        {            
            try 
            {
                // Removes a whole list by ID.
                GetWS().DeleteDistList(loginContext.ContextId, objectid);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.DistEntryDTO[] ListDistEntries(BSInterface.LoginContext loginContext, int distListId, int workgroupId, bool showInactiveUsers)
        {
            
            try 
            {
                // Overloads are told apart by argument types: (int, int, bool) calls
                // ListDistEntries, while (string, int) calls ListDistEntries1.
                return (DistEntryDTO[])_tc.Out(GetWS().ListDistEntries(loginContext.ContextId, distListId, workgroupId, showInactiveUsers));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        /// <summary>
        /// Search and return distribution list entries from all the list in database within a workgroup.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="searchString"></param>
        /// <returns>a array of distribution list entry</returns>
        public BSInterface.DTOs.DistEntryDTO[] ListDistEntries(BSInterface.LoginContext loginContext, string searchString, int workgroupId)
        {
            
            try 
            {
                // The search string is sent as given; matching is done by the service.
                return (DistEntryDTO[])_tc.Out(GetWS().ListDistEntries1(loginContext.ContextId, searchString, workgroupId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void SaveDistListEntries(BSInterface.LoginContext loginContext, int distListId, BSInterface.DTOs.DistEntryDTO[] dedto)
        {            
            try 
            {
                // The entries array is converted as a whole. Nothing is returned, so the save is
                // confirmed only by the absence of an exception.
                GetWS().SaveDistListEntries(loginContext.ContextId, distListId, (TaraWS.DistEntryDTO[])_tc.In(dedto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.CommentDTO[] ListComments(BSInterface.LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto)
        {
            
            try 
            {
                // The parameter DTO is converted on the way in and the comment array on the way
                // out. An empty result keeps whatever shape the converter gives it.
                return (CommentDTO[])_tc.Out(GetWS().ListComments(loginContext.ContextId, (TaraWS.ListCommentParamsDTO)_tc.In(listCommentParamsDto)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


    
        public BSInterface.DTOs.CommentDTO[] ListPermissibleComments(BSInterface.LoginContext loginContext, BSInterface.DTOs.ListCommentParamsDTO listCommentParamsDto)
        {
            
            try 
            {
                // Same conversion shape as ListComments, calling the service's
                // ListPermissibleComments.
                return (CommentDTO[])_tc.Out(GetWS().ListPermissibleComments(loginContext.ContextId, (TaraWS.ListCommentParamsDTO)_tc.In(listCommentParamsDto)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
    

        public int[] ListCommentIds(BSInterface.LoginContext loginContext, int documentId, int reviewId)
        {
            
            try 
            {
                // Returns the int array directly, without the converter. documentId is sent before
                // reviewId here.
                return GetWS().ListCommentIds(loginContext.ContextId, documentId, reviewId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }

        }

        public BSInterface.DTOs.CommentHistoryDTO[] ListCommentHistory(BSInterface.LoginContext loginContext, int commentId)
        {
            
            try
            {
                // The comment-ID overload calls ListCommentHistory; the document-and-paragraph
                // overload calls ListCommentHistory2.
                return (CommentHistoryDTO[])_tc.Out(GetWS().ListCommentHistory(loginContext.ContextId, commentId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }            
        }

        public BSInterface.DTOs.CommentHistoryDTO[] ListCommentHistory(BSInterface.LoginContext loginContext, int documentId, string paragraphId)
        {
            
            try 
            {
                // Calls ListCommentHistory2 with document and paragraph IDs.
                return (CommentHistoryDTO[])_tc.Out(GetWS().ListCommentHistory2(loginContext.ContextId, documentId, paragraphId ));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.CommentHistoryDTO[] ListCommentHistoryForDocument(BSInterface.LoginContext loginContext, int documentId)
        {
            
            try 
            {
                // Covers the whole document in one call, converted out as one array.
                return (CommentHistoryDTO[])_tc.Out(GetWS().ListCommentHistoryForDocument(loginContext.ContextId, documentId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public BSInterface.DTOs.CommentDTO[][] ListCommentsByThreadForParagraph(BSInterface.LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto)
        {
            
            try 
            {
                // The cast needs Out to produce exactly a CommentDTO[][], an array of arrays.
                return (CommentDTO[][])_tc.Out(GetWS().ListCommentsByThreadForParagraph(loginContext.ContextId, (TaraWS.ListCommentParamsDTO)_tc.In(listCommentParamsDto)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public CommentDTO[][][] ListCommentsByThreadForDocument(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto)
        {
            
            try 
            {
                // Three levels deep for the whole-document version; the cast needs Out to produce
                // exactly CommentDTO[][][].
                return (CommentDTO[][][])_tc.Out(GetWS().ListCommentsByThreadForDocument(loginContext.ContextId, (TaraWS.ListCommentParamsDTO)_tc.In(listCommentParamsDto)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.ParagraphCommentDetailsDTO[] GetParagraphCommentDetails(BSInterface.LoginContext loginContext, ListCommentParamsDTO listCommentParamsDto, string originalText)
        {                           
            try
            {
                // originalText is sent as a plain string next to the converted parameter DTO.
                return (ParagraphCommentDetailsDTO[])_tc.Out(GetWS().GetParagraphCommentDetails(loginContext.ContextId, (TaraWS.ListCommentParamsDTO)_tc.In(listCommentParamsDto), originalText));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }     
    
        public int SaveComment(BSInterface.LoginContext loginContext, BSInterface.DTOs.CommentDTO commentDto, bool closeConflictingChanges = true)
        {            
            try 
            {
                // closeConflictingChanges is not part of this service call; only the converted
                // comment is sent.
                return GetWS().SaveComment(loginContext.ContextId, (TaraWS.CommentDTO)_tc.In(commentDto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool SaveComment(BSInterface.LoginContext loginContext, List<BSInterface.DTOs.CommentDTO> lstCommentDto)
        {            
            try 
            {
                // The list is copied to an array because the converter and the SOAP signature take
                // arrays. A null list throws here, before any call is made.
                return GetWS().SaveComment2(loginContext.ContextId, (TaraWS.CommentDTO[])_tc.In(lstCommentDto.ToArray()));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.AcceptCloseAllDTO AcceptCloseAll(BSInterface.LoginContext loginContext, BSInterface.DTOs.DocumentHtmlRenderingParamsDTO documentRenderingParam, BSInterface.DTOs.CommentDTO referenceCommentDto, bool performAcceptClose)
        {
            throw new NotImplementedException();
        }

		public ParagraphPermission AllowParagraphEdit(BSInterface.LoginContext loginContext, int reviewId, int documentId, string paragraphId)
		{
            throw new NotImplementedException();
		}

        public OfflineReviewCommentSyncError ValidateComment(LoginContext loginContext, List<CommentDTO> lstCommentDto)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Save the comments into another review.
        /// Only master review comments are saved into sub review.
        /// 
        /// Creates a new set of comments. SubjectId and stuff are reset
        /// to the new person. Everything else is copied.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="param">Reconcilation report parameter</param>
        /// <param name="toReviewId">New reviewId</param>
        /// <param name="toSubReview">Whether the toReviewId is a subReview from fromReviewId</param>
        /// <exception cref="EObjectDoesNotExist"></exception>
        /// <exception cref="EInvalidParameter"></exception>
        /// <exception cref="EDateNotAvailable"></exception>
        /// <exception cref="EFileAccess"></exception>
        /// <exception cref="EUnauthorizedAccess"></exception>
        /// <exception cref="Exception"></exception>  
        public void CopyReviewComments(BSInterface.LoginContext loginContext, BSInterface.DTOs.ListCommentParamsDTO param, int toReviewId, bool toSubReview, int documentId)
        {            
            try 
            {               
                // The comment selection is described by the same list parameters used for the
                // reconciliation report.
                GetWS().CopyReviewComments(loginContext.ContextId, (TaraWS.ListCommentParamsDTO)_tc.In(param), toReviewId, toSubReview, documentId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

		public void MergeMasterChangeToSubReview(BSInterface.LoginContext loginContext, BSInterface.DTOs.CommentDTO commentDto, bool reverseMerge)
		{
            throw new NotImplementedException();
		}

		/// <summary>
		/// Checks whether publication of the subreview should be allowed given the
		/// current status of the subreview. In some cases publication may not be
		/// allowed due to reasons arising out of consolidated changes re-opened by
		/// the review author after publication.
		/// </summary>
		public bool AllowPublishSubReview(BSInterface.LoginContext loginContext, int reviewId)
		{
            throw new NotImplementedException();
		}   

		public bool AllowCommentAttachment(BSInterface.LoginContext loginContext, int reviewId, bool isTabletModeAllowed, bool allowComment)
		{
            throw new NotImplementedException();
		}  
		
		       

        public int GetPdfTotalPages(int documentId)
        {
            throw new NotImplementedException();
        }

        public Stream GetPdfPageTextJson(LoginContext loginContext, int reviewId, int documentId, int pageIndex)
        {                      
            throw new NotImplementedException();        
        }
        

		public String PublishSubReview(BSInterface.LoginContext loginContext, int subReviewId)
		{
            throw new NotImplementedException();
        }

		// Deletes by edit ID; nothing is returned.
		public void DeleteEdit(BSInterface.LoginContext loginContext, int editId)
		{
            
			try
			{
				// The ticket and edit ID are the only arguments.
				GetWS().DeleteEdit(loginContext.ContextId, editId);
			}
			catch (SoapException ex)
			{
				throw HandleSoapException(ex);
			}                    
		}     

		public void CompleteEdit(BSInterface.LoginContext loginContext, int editId)
		{
            throw new NotImplementedException();
		}   

		public void RemoveEditZone(BSInterface.LoginContext loginContext, int editId)
		{
            throw new NotImplementedException();
		}

		public void RemoveReviewZone(BSInterface.LoginContext loginContext, int editId)
		{
            throw new NotImplementedException();
		}

		public void DeleteAllReviewZonesAndRole(BSInterface.LoginContext loginContext, int reviewId)
		{
            throw new NotImplementedException();
		}

        public void DeleteEditVersion(BSInterface.LoginContext loginContext, int editVersionId)
        {           
            try
            {
                // Deletes one edit version by its own ID, not the edit's ID.
                GetWS().DeleteEditVersion(loginContext.ContextId, editVersionId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }            
        }

        public int SaveEdit(BSInterface.LoginContext loginContext, BSInterface.DTOs.EditDTO editDto)
        {
            
            try
            {
                // The returned ID also passes through the converter before being unboxed to int.
                return (int)_tc.Out(GetWS().SaveEdit(loginContext.ContextId, (TaraWS.EditDTO)_tc.In(editDto)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }                      
        }      

		public int SaveZoneAndRoles(BSInterface.LoginContext loginContext, BSInterface.DTOs.EditDTO zone)
		{
            throw new NotImplementedException();
		}

        public int SaveEditZone(BSInterface.LoginContext loginContext, BSInterface.DTOs.EditDTO editDto)
        {
            throw new NotImplementedException();
        }

        public int SaveReviewZone(BSInterface.LoginContext loginContext, BSInterface.DTOs.EditDTO editDto)
        {
            throw new NotImplementedException();
        }

		public void CopyReviewZones(BSInterface.LoginContext loginContext, int reviewId, BSInterface.DTOs.EditDTO[] editsDto, bool copyForSubReview)
		{            
            try
            {
                // The edits array is converted with one In call; copyForSubReview is forwarded as
                // given.
                GetWS().CopyReviewZones(loginContext.ContextId, reviewId, (TaraWS.EditDTO[]) _tc.In(editsDto), copyForSubReview);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        /// <summary>
        /// Save the editVersionDto to database.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="EditVersionDto">The DTO to be Save</param>
        /// <exception cref="EObjectDoesNotExist"></exception>
        /// <exception cref="EInvalidParameter"></exception>
        /// <exception cref="EDateNotAvailable"></exception>
        /// <exception cref="EFileAccess"></exception>
        /// <exception cref="EUnauthorizedAccess"></exception>
        /// <exception cref="Exception"></exception>  
        public void SaveEditVersion(BSInterface.LoginContext loginContext, BSInterface.DTOs.EditVersionDTO EditVersionDto)
        {
            
            try
            {
                // The DTO is converted before sending; nothing is returned, so success shows only
                // as no exception.
                GetWS().SaveEditVersion(loginContext.ContextId, (TaraWS.EditVersionDTO)_tc.In(EditVersionDto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }                        
        }


        /// <summary>
        /// Instead of return the tempFilename now return modified xml.
        /// 
        /// Incorporates the changes contained in the XML to the original document
        /// and returns the name of the final document.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="xdoc"></param>
        /// <returns></returns>
        public String SaveWordML(BSInterface.LoginContext loginContext, XmlDocument xdoc, String status)
        {            
            try 
            {
                // The XmlDocument goes out unconverted, while the String result goes through Out
                // and is cast, so a non-string from Out would throw InvalidCastException.
                return (String) _tc.Out(GetWS().SaveWordML(loginContext.ContextId, xdoc, status));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }                        
        }

        public String RevertEditVersion(BSInterface.LoginContext loginContext, int editVersionId, out XmlDocument returnXml)
        {
            returnXml = null;
            // No edit version is reverted. The out XML is null and the return is a fixed text.
            return "Not Implemented";
        }

        /// <summary>
        /// Because of the many methods in .Net for transferring
        /// files from one machine to the other, we can no longer
        /// assume that all files are in the same directory.
        /// SO instead of sending the FILENAME, we must send the
        /// fileContentsDTO (which now has its own location of the file)
        /// Currently called by IE and OFfice Documents
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="documentId"></param>
        /// <param name="editId"></param>
        /// <param name="fc"></param>
        /// <returns></returns>
        public String SaveWordML(BSInterface.LoginContext loginContext, String documentId, String editId, FileContentDTO fc, String status)
        {
            try
            {
                // This overload calls SaveWordML2 and sends the converted file contents DTO
                // instead of an XmlDocument; documentId and editId are strings here, not ints.
                return (String)_tc.Out(GetWS().SaveWordML2(loginContext.ContextId, documentId, editId, (TaraWS.FileContentDTO)_tc.In(fc), status));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }             
        }

        public String SaveWordML(BSInterface.LoginContext loginContext, String documentId, String editId, String fileName, String tempFolder, String status)
        {
            throw new NotImplementedException();
        }

        public EditVersionDTO ProcessEditVersion(BSInterface.LoginContext loginContext, int editId, int editVersionId, String status, XmlDocument xdoc, String fileName)
        {

            try
            {
                // status, xdoc and fileName are sent unconverted beside the two IDs; only the
                // result is converted.
                return (EditVersionDTO)_tc.Out(GetWS().ProcessEditVersion(loginContext.ContextId, editId, editVersionId, status, xdoc, fileName));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }          
        }

        /// <summary>
        /// To support the "continued from previous page (zone)" feature, 
        /// we need to check the hidden zones, because the current zone of
        /// the page could be inside a hidden zone.
        /// So we need the later zone Ids (i.e. hidden zones) 
        /// to determine if there are any "hidden zones" in between the current
        /// zone and the displayed zone.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="reviewId"></param>
        /// <param name="documentId"></param>
        /// <param name="modificationCount"></param>
        /// <param name="subjectId">ID of the requesting user</param>
        /// <param name="updateDate">the minimum modified date (ModifyDate in database table)</param>
        /// <returns></returns>
		public IEnumerable<BSInterface.DTOs.EditDTO> GetReviewZones(BSInterface.LoginContext loginContext, int reviewId, int documentId, int modificationCount, int subjectId, DateTime updateDate)
		{
            throw new NotImplementedException();
        }

		public bool HasDeletedZones(BSInterface.LoginContext loginContext, int reviewId, int documentId, IEnumerable<int> currentZoneIds)
		{
            throw new NotImplementedException();
		}

		public void SaveZoneAsReadOnly(BSInterface.LoginContext loginContext, int editId)
		{
            throw new NotImplementedException();
		}     

		public void SaveZoneAsAllowComments(BSInterface.LoginContext loginContext, int editId)
		{
            throw new NotImplementedException();
		}
		
		public ParagraphZonePermissionDTO GetDefaultParagraphZonePermission(BSInterface.LoginContext loginContext, int subjectId, int reviewId)
		{
            throw new NotImplementedException();
		}

		public IEnumerable<ParagraphZonePermissionDTO> GetParagraphZonePermissions(BSInterface.LoginContext loginContext, 
			int subjectId, int reviewId, int documentId, int modificationCount)
		{
            throw new NotImplementedException();
		}

		public void DeleteComment(BSInterface.LoginContext loginContext, int commentId)
		{            
            try 
            {
                // Deletes by comment ID only.
                GetWS().DeleteComment(loginContext.ContextId, commentId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.CommentDTO GetComment(BSInterface.LoginContext loginContext, int commentId)
        {            
            try
            {
                // Fetches one comment and converts it to the local CommentDTO.
                return (CommentDTO) _tc.Out(GetWS().GetComment(loginContext.ContextId, commentId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

		public BSInterface.DTOs.CommentDTO GetCommentWithCommentLikes(BSInterface.LoginContext loginContext, int commentId)
		{
			 throw new NotImplementedException();
		}


		public BSInterface.DTOs.EditDTO GetEdit(BSInterface.LoginContext loginContext, int editId)
        {
            
            try 
            {
                // Fetches one edit and converts it to the local EditDTO.
                return (EditDTO) _tc.Out(GetWS().GetEdit(loginContext.ContextId, editId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.EditDTO GetSmartEditRange(BSInterface.LoginContext loginContext, int documentId, int modificationCount, string paragraphId, bool returnSection)
        {         
            try 
            {
                // returnSection is forwarded as given; the converted EditDTO describes the range
                // the service works out.
                return (EditDTO)_tc.Out(GetWS().GetSmartEditRange(loginContext.ContextId, documentId, modificationCount, paragraphId, returnSection));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool ValidateSmartEditRange(BSInterface.LoginContext loginContext, int documentId, BSInterface.DTOs.EditDTO edit, BSInterface.DTOs.EditDTO[] editsDto)
        {
            try
            {
                // The candidate edit and the existing edits are converted separately, one In call
                // each, before the single service call; the bool is unboxed from Out.
                return (bool)_tc.Out(GetWS().ValidateSmartEditRange(loginContext.ContextId, documentId,(TaraWS.EditDTO)_tc.In(edit), (TaraWS.EditDTO[])_tc.In(editsDto)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.CellDTO GetExcelResultText(BSInterface.LoginContext loginContext, int documentId, int modificationCount, string paragraphId)
        {
            try
            {
                // The modification count and paragraph ID pick the cell; the converted CellDTO is
                // returned.
                return (CellDTO)_tc.Out(GetWS().GetExcelResultText(loginContext.ContextId, documentId, modificationCount, paragraphId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public String[] GetExistingRange(BSInterface.LoginContext loginContext, int documentId, BSInterface.DTOs.EditDTO edit)
        {            
            try 
            {
                // Sends the whole converted EditDTO, not just its IDs; the String[] comes back
                // through Out.
                return (String[]) _tc.Out(GetWS().GetExistingRange(loginContext.ContextId, documentId, (TaraWS.EditDTO)_tc.In(edit)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public String[] GetExistingRange(BSInterface.LoginContext loginContext, int documentId, string startId, string endId)
        {
            throw new NotImplementedException();
        }

		public BSInterface.DTOs.EditVersionDTO[] ListEditVersions(BSInterface.LoginContext loginContext, BSInterface.DTOs.ListEditVersionDTO listEditVersionDto)
		{           
			try 
			{
				// The filter DTO is converted in and the version array converted out.
				return (EditVersionDTO[]) _tc.Out(GetWS().ListEditVersions(loginContext.ContextId, (TaraWS.ListEditVersionDTO)_tc.In(listEditVersionDto)));
			}
			catch (SoapException ex)
			{
				throw HandleSoapException(ex);
			}
		}

        public BSInterface.DTOs.EditHistoryDTO[] ListEditHistory(BSInterface.LoginContext loginContext, int reviewId, int documentId)
        {
            
            try 
            {
                // Review then document ID are sent, and the history array is converted out.
                return (EditHistoryDTO[]) _tc.Out(GetWS().ListEditHistory(loginContext.ContextId, reviewId, documentId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public BSInterface.DTOs.EditVersionDTO GetEditVersion(BSInterface.LoginContext loginContext, int editVersionId)
        {
            
            try 
            {
                // Fetches one edit version by ID.
                return (EditVersionDTO) _tc.Out(GetWS().GetEditVersion(loginContext.ContextId, editVersionId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.EditDTO[] ListEdits(BSInterface.LoginContext loginContext, ListEditDTO listEditDto)
        {            
            try 
            {
                // Same in-and-out conversion as ListEditVersions, for edits.
                return (EditDTO[]) _tc.Out(GetWS().ListEdits(loginContext.ContextId, (TaraWS.ListEditDTO)_tc.In(listEditDto)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public ExtendedEditRoleDTO[] ListExtendedEditRoles(LoginContext loginContext, ListExtendedEditRoleDTO listEditDto)
        {           
            // Always returns null; no request is made.
            return null;
        }

        public EditRoleDTO[] ListParticipantEditRole(LoginContext loginContext, ListEditRoleDTO EditRoleDTO)
        {
            throw new NotImplementedException();
        }

        public int SaveEditRole(LoginContext loginContext, EditRoleDTO EditRoleDTO)
        {
            throw new NotImplementedException();
        }

        public void UpdateEditZoneRoles(LoginContext loginContext, int editId, IEnumerable<int> subjectIds)
        {
            throw new NotImplementedException();
        }

        public void CheckOutEditZone(BSInterface.LoginContext loginContext, int editId, int subjectId)
        {
            throw new NotImplementedException();
        }

        public void UncheckOutEditZone(BSInterface.LoginContext loginContext, int editId)
        {
            throw new NotImplementedException();
        }

        public void ResetEditZone(LoginContext loginContext, int editId)
        {
            throw new NotImplementedException();
        }

        public bool IsZoneCheckOutUser(BSInterface.LoginContext loginContext, int editId)
        {
            throw new NotImplementedException();
        }

        public bool IsZoneCheckedOut(BSInterface.LoginContext loginContext, int editId)
        {
            throw new NotImplementedException();
        }

        public bool IsZoneExclusiveContributor(BSInterface.LoginContext loginContext, int editId)
        {
            throw new NotImplementedException();
        }

        public void UncheckOutEditZone(BSInterface.LoginContext loginContext, int editId, int subjectId)
        {
            throw new NotImplementedException();
        }

        public EditRoleDTO GetEditRole(LoginContext loginContext, int EditRoleId)
        {
            throw new NotImplementedException();
        }

        public BSInterface.DTOs.CommentStatsDTO[] GetCommentStats(BSInterface.LoginContext loginContext, BSInterface.DTOs.CommentStatsParamsDTO commentStatsParamsDto)
        {
            
            try 
            {
                // The parameter DTO is converted in, and the stats come back as one array.
                return (CommentStatsDTO[]) _tc.Out(GetWS().GetCommentStats(loginContext.ContextId, (TaraWS.CommentStatsParamsDTO)_tc.In(commentStatsParamsDto)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.StatusCodeDTO[] ListStatusCodes()
        {
            
            try 
            {
                // Needs no login; the status code list comes back through Out as one array.
                return (StatusCodeDTO[])_tc.Out(GetWS().ListStatusCodes(_accessKey));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.PermissionSetDTO[] ListPermissionSets(string permissionType)
        {
            
            try 
            {
                // Needs no login; permissionType is forwarded as given.
                return (PermissionSetDTO[])_tc.Out(GetWS().ListPermissionSets(_accessKey, permissionType));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool HasParticipantRight(BSInterface.LoginContext loginContext, int reviewId, int subjectId, int participantId, string requiredPermission)
        {
            
            try 
            {
                // The five-argument overload calls HasParticipantRight; the overload that adds
                // documentId calls HasParticipantRight1.
                return GetWS().HasParticipantRight(loginContext.ContextId, reviewId, subjectId, participantId, requiredPermission);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

		public bool HasParticipantRight(BSInterface.LoginContext loginContext, int reviewId, int documentId, int subjectId, int participantId, string requiredPermission)
		{
            
			try
			{
				// documentId is sent after reviewId, matching HasParticipantRight1.
				return GetWS().HasParticipantRight1(loginContext.ContextId, reviewId, documentId, subjectId, participantId, requiredPermission);
			}
			catch (SoapException ex)
			{
				throw HandleSoapException(ex);
			}            
		}

        public bool HasTakeControlOfReviewRight(BSInterface.LoginContext loginContext, int reviewId)
        {
            
            try 
            {
                // The result is always false; the service is never called, so the catch block
                // cannot run.
                return false;
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool IsReviewOwner(BSInterface.LoginContext loginContext, int reviewId, int subjectId)
        {
            
            try 
            {
                // reviewId and subjectId are both sent, so ownership can be checked for any
                // subject, not only the context user.
                return GetWS().IsReviewOwner(loginContext.ContextId, reviewId, subjectId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool HasRequiredPermission(BSInterface.LoginContext loginContext, string PermissionType, string Role, string RequiredRight)
        {
            
            try 
            {
                // The ticket-only overload calls HasRequiredPermission; the one naming a subject
                // and workgroup calls HasRequiredPermission1.
                return GetWS().HasRequiredPermission(loginContext.ContextId, PermissionType, Role, RequiredRight);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool HasRequiredPermission(BSInterface.LoginContext loginContext, int SubjectId, int WorkgroupdId, string PermissionType, string Role, string RequiredRight)
        {
            
            try 
            {
                // SubjectId and WorkgroupdId are sent before the permission strings, in that
                // order.
                return GetWS().HasRequiredPermission1(loginContext.ContextId, SubjectId, WorkgroupdId, PermissionType, Role, RequiredRight);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }



        public bool SubjectInWorkgroup(BSInterface.LoginContext loginContext, BSInterface.DTOs.SubjectDTO subjectDto, int workgroupid)
        {
            
            try 
            {
                // A whole converted SubjectDTO is sent, not just its ID.
                return GetWS().SubjectInWorkgroup(loginContext.ContextId, (TaraWS.SubjectDTO)_tc.In(subjectDto), workgroupid);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.WorkgroupDTO[] ListAllWorkgroups(BSInterface.LoginContext loginContext)
        {
            
            try 
            {
                // Returns all workgroups the service lists for this ticket, converted out.
                return (WorkgroupDTO[])_tc.Out(GetWS().ListAllWorkgroups(loginContext.ContextId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.WorkgroupDTO[] ListWorkgroupsByParentWorkgroupID(BSInterface.LoginContext loginContext, int parentWorkgroupID)
        {
            throw new NotImplementedException();
        }

        public BSInterface.DTOs.WorkgroupDTO[] ListWorkgroupsForSubject(BSInterface.LoginContext loginContext, int subjectId, String workgroupPermission, bool includeMember)
        {
            
            try 
            {
                // The four-argument overload calls ListWorkgroupsForSubject; adding
                // includeTaskgroup switches to ListWorkgroupsForSubject1.
                return (WorkgroupDTO[])_tc.Out(GetWS().ListWorkgroupsForSubject(loginContext.ContextId, subjectId, workgroupPermission, includeMember));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.WorkgroupDTO[] ListWorkgroupsForSubject(BSInterface.LoginContext loginContext, int subjectId, String workgroupPermission, bool includeMember, bool includeTaskgroup)
        {
            
            try 
            {
                // Calls ListWorkgroupsForSubject1 with includeTaskgroup last.
                return (WorkgroupDTO[])_tc.Out(GetWS().ListWorkgroupsForSubject1(loginContext.ContextId, subjectId, workgroupPermission, includeMember, includeTaskgroup));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
		
		public WorkgroupDTO[] ListWorkgroupsForSubject(LoginContext loginContext, int subjectId, 
			string workgroupPermission, bool includeMember, bool includeTaskgroup, bool returnsAllWorkgroupsForSysAdmin)
		{
            throw new NotImplementedException();
		}
        
        public BSInterface.DTOs.WorkgroupDTO[] ListWorkgroupsVisibleForSubject(BSInterface.LoginContext loginContext)
        {
            
            try 
            {
                // Ticket only; the service decides visibility from the context.
                return (WorkgroupDTO[])_tc.Out(GetWS().ListWorkgroupsVisibleForSubject(loginContext.ContextId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.WorkgroupMemberDTO GetWorkgroupMember(BSInterface.LoginContext loginContext, int workgroupMemberId)
        {
            
            try 
            {
                // By member ID this calls GetWorkgroupMember; by subject and workgroup it calls
                // GetWorkgroupMember1.
                return (WorkgroupMemberDTO)_tc.Out(GetWS().GetWorkgroupMember(loginContext.ContextId, workgroupMemberId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.WorkgroupMemberDTO GetWorkgroupMember(BSInterface.LoginContext loginContext, int subjectid, int workgroupid)
        {
            
            try 
            {
                // subjectid comes before workgroupid, as GetWorkgroupMember1 expects.
                return (WorkgroupMemberDTO)_tc.Out(GetWS().GetWorkgroupMember1(loginContext.ContextId, subjectid, workgroupid));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public String GetWorkgroupRoleForSubject(BSInterface.LoginContext loginContext, int subjectId, int workgroupId)
        {
            
            try 
            {
                // The role comes back as a plain string, with no converter step.
                return GetWS().GetWorkgroupRoleForSubject(loginContext.ContextId, subjectId, workgroupId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.WorkgroupMemberDTO[] ListWorkgroupMembers(BSInterface.LoginContext loginContext, int workgroupId, bool showInactiveUsers)
        {
            
            try 
            {
                // The short overload calls ListWorkgroupMembers; the overload that filters by
                // owner, permission type and right calls ListWorkgroupMembers1.
                return (WorkgroupMemberDTO[])_tc.Out(GetWS().ListWorkgroupMembers(loginContext.ContextId, workgroupId, showInactiveUsers));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.WorkgroupMemberDTO[] ListWorkgroupMembers(BSInterface.LoginContext loginContext, int workgroupId, int ownerId, String permissionType, String requiredRight, bool showInactiveUsers)
        {
            
            try 
            {
                // All five filters are sent to ListWorkgroupMembers1 as given.
                return (WorkgroupMemberDTO[])_tc.Out(GetWS().ListWorkgroupMembers1(loginContext.ContextId, workgroupId, ownerId, permissionType, requiredRight, showInactiveUsers));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

		public int SaveWorkgroup(BSInterface.LoginContext loginContext, BSInterface.DTOs.WorkgroupDTO ddto)
		{            
            try 
            {
                // The workgroup DTO is converted before sending; the int result comes straight
                // back.
                return GetWS().SaveWorkgroup(loginContext.ContextId, (TaraWS.WorkgroupDTO)_tc.In(ddto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
		}
    

        public BSInterface.DTOs.WorkgroupDTO GetWorkgroup(BSInterface.LoginContext loginContext, int workgroupid)
        {
            
            try 
            {
                // Fetches one workgroup by ID and converts it.
                return (WorkgroupDTO)_tc.Out(GetWS().GetWorkgroup(loginContext.ContextId, workgroupid));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }    

        /// <summary>
        /// Gets the Workgroup and all its ancestors.
        /// The order is OLDEST first;
        /// that is root is first , then the  and the leaf is last
        /// 
        /// But.. this may only contain workgroups that are visible 
        /// to the user (ListWorkgroupsVisibleForSubject).
        /// 
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupId"></param>
        /// <param name="includeRoot"></param>
        /// <returns></returns>
        public BSInterface.DTOs.WorkgroupDTO[] GetWorkgroupAncestors(BSInterface.LoginContext loginContext, int workgroupId, bool includeRoot)
        {
            
            try 
            {
                // The array keeps the order the service sends; nothing here sorts or filters it.
                return (WorkgroupDTO[])_tc.Out(GetWS().GetWorkgroupAncestors(loginContext.ContextId, workgroupId, includeRoot));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        /// <summary>
        /// Selects the workgroup and all its descendent workgroups.
        /// No secutiy restrictions are done against them.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupId"></param>
        /// <returns>List of Workgroups.</returns>
        /// <exception cref="EObjectDoesNotExist"></exception>
        /// <exception cref="EInvalidParameter"></exception>
        /// <exception cref="EDateNotAvailable"></exception>
        /// <exception cref="EFileAccess"></exception>
        /// <exception cref="EUnauthorizedAccess"></exception>
        /// <exception cref="Exception"></exception>  
        public BSInterface.DTOs.WorkgroupDTO[] GetWorkgroupDescendents(BSInterface.LoginContext loginContext, int workgroupId)
        {            
            try 
            {
                // The descendant array is converted out in the order received.
                return (WorkgroupDTO[])_tc.Out(GetWS().GetWorkgroupDescendents(loginContext.ContextId, workgroupId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public BSInterface.DTOs.WorkgroupDTO GetWorkgroupByName(BSInterface.LoginContext loginContext, String workgroupName)
        {
            
            try 
            {
                // The name is sent as given; matching is done by the service.
                return (WorkgroupDTO)_tc.Out(GetWS().GetWorkgroupByName(loginContext.ContextId, workgroupName));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.WorkgroupDTO GetChildTaskgroupByName(BSInterface.LoginContext loginContext, int workgroupId, String workgroupName)
        {
            
            try 
            {
                // The parent workgroup ID and the child name are both sent.
                return (WorkgroupDTO)_tc.Out(GetWS().GetChildTaskgroupByName(loginContext.ContextId, workgroupId, workgroupName));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool CheckIfWorkgroupCanBeDeleted(BSInterface.LoginContext loginContext, int workgroupId)
        {
            throw new NotImplementedException();
        }

        public List<SubjectDTO> GetListOfSubjectsByHomeWorkgroupId(BSInterface.LoginContext loginContext, int workgroupId)
        {
            throw new NotImplementedException();
        }

        public List<SubjectDTO> GetListOfSubjectsBySystemRole(BSInterface.LoginContext loginContext, String systemRole)
        {
            throw new NotImplementedException();
        }

        public List<BSInterface.DTOs.WorkgroupDTO> ListWorkgroupsForLicense(BSInterface.LoginContext loginContext, int licenseFileId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Deletes the workgroup from database.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupid">the workgroup that you want to delete.</param>
        /// <exception cref="EObjectDoesNotExist"></exception>
        /// <exception cref="EInvalidParameter"></exception>
        /// <exception cref="EDateNotAvailable"></exception>
        /// <exception cref="EFileAccess"></exception>
        /// <exception cref="EUnauthorizedAccess"></exception>
        /// <exception cref="Exception"></exception>  
        public void DeleteWorkgroup(BSInterface.LoginContext loginContext, int workgroupid, bool confirmedDelete)
		{            
            try 
            {
                // Only the workgroup ID goes to the service; confirmedDelete is not sent.
                GetWS().DeleteWorkgroup(loginContext.ContextId, workgroupid);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
		}

        /// <summary>
        /// Redners the workgroup name to display.
        /// If the workgroup belongs to disabled then display the workgroup name 
        /// with disabled word at the end. For example : Workroup name(disabled)
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroups">The array of workgroups you want to check whether they are belong disabled or not.</param>
        public BSInterface.DTOs.WorkgroupDTO[] RenderWorkgroupNames(BSInterface.LoginContext loginContext, BSInterface.DTOs.WorkgroupDTO[] workgroups)
        {
            
            try 
            {
                // The caller's array is converted in and the service's array converted out;
                // callers should use the returned array.
                return (WorkgroupDTO[])_tc.Out(GetWS().RenderWorkgroupNames(loginContext.ContextId, (TaraWS.WorkgroupDTO[])_tc.In(workgroups)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }

        }

        //Email Queue
        public BSInterface.DTOs.EmailQueueEntryDTO[] ListReviewEmailQueue(BSInterface.LoginContext loginContext, int reviewId)
        {
            
            try 
            {
                // Lists the queue for one review; the entries are converted out as one array.
                return (EmailQueueEntryDTO[]) _tc.Out(GetWS().ListReviewEmailQueue(loginContext.ContextId, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }    


        public BSInterface.DTOs.EmailQueueEntryDTO[] ListAdminEmailQueue(BSInterface.LoginContext loginContext)
        {            
            try 
            {
                // Ticket only; the admin queue is returned as one converted array.
                return (EmailQueueEntryDTO[])_tc.Out(GetWS().ListAdminEmailQueue(loginContext.ContextId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public BSInterface.DTOs.EmailQueueEntryDTO GetEmailQueueEntry(BSInterface.LoginContext loginContext, int queueEntryId)
        {
            
            try 
            {
                // Fetches one queue entry by ID.
                return (EmailQueueEntryDTO) _tc.Out(GetWS().GetEmailQueueEntry(loginContext.ContextId, queueEntryId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public String CheckReviewEmailStatus(BSInterface.LoginContext loginContext, int reviewId)
        {
            
            try 
            {
                // The status comes back as a plain string.
                return GetWS().CheckReviewEmailStatus(loginContext.ContextId, reviewId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public String CheckAdminEmailStatus(BSInterface.LoginContext loginContext)
        {
            
            try 
            {
                // Ticket only; the status string is returned unconverted.
                return GetWS().CheckAdminEmailStatus(loginContext.ContextId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void DeleteEmailQueueEntry(BSInterface.LoginContext loginContext, int queueEntryId)
        {            
            try 
            {
                // Deletes one queue entry by ID.
                GetWS().DeleteEmailQueueEntry(loginContext.ContextId, queueEntryId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public int SaveEmailQueueEntry(BSInterface.LoginContext loginContext, EmailQueueEntryDTO emailQueueEntryDto)
        {            
            try 
            {
                // The entry DTO is converted before sending; the int result is returned unchanged.
                return GetWS().SaveEmailQueueEntry(loginContext.ContextId, (TaraWS.EmailQueueEntryDTO)_tc.In(emailQueueEntryDto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void SendGeneralEmail(string emailType, string senderEmail, string senderName, string emailTo, string textblock1, string textblock2, string textblock3)
        {            
            try 
            {
                // Needs no login: every field of the mail is sent with the access key, and the
                // three text blocks are passed in order, unchanged.
                GetWS().SendGeneralEmail(_accessKey, emailType, senderEmail, senderName, emailTo, textblock1, textblock2, textblock3);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public void SendParagraphEmail(BSInterface.LoginContext loginContext, int reviewId, int documentId, string paragraphId, int[] subjectIds, string subjectLine, string textblock)
        {            
            try 
            {
                // subjectIds is sent as a raw int array with no conversion.
                GetWS().SendParagraphEmail(loginContext.ContextId, reviewId, documentId, paragraphId, subjectIds, subjectLine, textblock);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }

        }

        public void SendReviewEmail(BSInterface.LoginContext loginContext, int reviewId, int[] subjectIds, string subjectLine, string textblock)
        {
            
            try 
            {
                // Same as SendParagraphEmail without the document and paragraph; subjectIds is
                // sent unconverted.
                GetWS().SendReviewEmail(loginContext.ContextId, reviewId, subjectIds, subjectLine, textblock);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        //Settings
        public BSInterface.DTOs.SettingsDTO[] ListSettings(BSInterface.LoginContext loginContext, SettingsDTO param, Int32 minExpected, Int32 maxExpected)
        {            
            try 
            {
                // minExpected and maxExpected are passed through unchanged.
                return (SettingsDTO[]) _tc.Out(GetWS().ListSettings(loginContext.ContextId, (TaraWS.SettingsDTO)_tc.In(param), minExpected, maxExpected));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
        public BSInterface.DTOs.SettingsDTO GetSettings(BSInterface.LoginContext loginContext, String refObjectType, Int32 refObjectId, String entryName, Boolean returnNewIfNone)
        {          
            try 
            {
                // returnNewIfNone is forwarded, so what comes back when no setting exists depends
                // on that flag and the service.
                return (SettingsDTO)_tc.Out(GetWS().GetSettings(loginContext.ContextId, refObjectType, refObjectId, entryName, returnNewIfNone));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void SaveNavigationPanelSettings(BSInterface.LoginContext loginContext, BSInterface.DTOs.SettingsDTO dto)
        {
            throw new NotImplementedException();
        }

        public ConfigDTO GetConfiguration(BSInterface.LoginContext loginContext, Selnomex.Tara.BSInterface.Configs.ObjectType refObjectType, int refObjectId, string entryName)
        {            
            try 
            {
                // The local ObjectType enum is converted to the generated TaraWS ObjectType. Both
                // enums must keep matching members for the conversion to hold.
                return (ConfigDTO)_tc.Out(GetWS().GetConfiguration(loginContext.ContextId, (Selnomex.Tara.TaraWeb.TaraWS.ObjectType)_tc.In(refObjectType), refObjectId, entryName));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool IsReviewMetricsPermitInWorkgroup(LoginContext loginContext, int workgroupId)
        {
            throw new NotImplementedException();
        }

        public bool IsPermittedByConfiguration(BSInterface.LoginContext loginContext, Selnomex.Tara.BSInterface.Configs.ObjectType refObjectType, int refObjectId, string entryName)
        {
            
            try 
            {
                // Uses the same enum conversion as GetConfiguration, but the bool result comes
                // straight from the proxy, not through Out.
                return GetWS().IsPermittedByConfiguration(loginContext.ContextId, (Selnomex.Tara.TaraWeb.TaraWS.ObjectType)_tc.In(refObjectType), refObjectId, entryName);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.SettingsDTO FindSetting(BSInterface.LoginContext loginContext, String refObjectType, Int32 refObjectId, String entryName, String stringParam1, Boolean returnNewIfNone)
        {           
            try 
            {
                // Like GetSettings with stringParam1 added before returnNewIfNone.
                return (SettingsDTO)_tc.Out(GetWS().FindSetting(loginContext.ContextId, refObjectType, refObjectId, entryName, stringParam1, returnNewIfNone));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
    
        public void SaveSettings(BSInterface.LoginContext loginContext, BSInterface.DTOs.SettingsDTO dto)
        {            
            try 
            {
                // The single-DTO overload calls SaveSettings; the array overload calls
                // SaveSettings1.
                GetWS().SaveSettings(loginContext.ContextId, (TaraWS.SettingsDTO)_tc.In(dto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }           
        }

        public void SaveSettings(BSInterface.LoginContext loginContext, BSInterface.DTOs.SettingsDTO[] dtos, bool replaceAll)
        {            
            try 
            {
                // replaceAll is passed through unchanged; what it replaces is decided by the
                // service.
                GetWS().SaveSettings1(loginContext.ContextId, (TaraWS.SettingsDTO[])_tc.In(dtos), replaceAll);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void DeleteSettings(BSInterface.LoginContext loginContext, int objectId)
        {            
            try 
            {
                // By object ID this calls DeleteSettings; by type, object ID and entry name it
                // calls DeleteSettings1.
                GetWS().DeleteSettings(loginContext.ContextId, objectId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public int DeleteSettings(LoginContext loginContext, int[] objectId)
        {
            throw new NotImplementedException();
        }

        public void DeleteSettings(BSInterface.LoginContext loginContext, string refObjectType, Int32 refObjectId, string entryName)
        {            
            try 
            {
                // refObjectType is a string here, not the enum used by GetConfiguration, so no
                // enum conversion happens.
                GetWS().DeleteSettings1(loginContext.ContextId, refObjectType, refObjectId, entryName);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        /// <summary>
        /// Gets the time frequency to be used for auto refresh of document
        /// in the Review window.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <returns></returns>        
        public int GetAutoRefreshRate(BSInterface.LoginContext loginContext)
        {
            
            try 
            {
                // The int is unboxed from Out's result; a null from Out would throw
                // NullReferenceException here, outside the SOAP catch.
                return (int)_tc.Out(GetWS().GetAutoRefreshRate(loginContext.ContextId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        //SYSTEN SETTINGS
        public bool CanSendEmailsForReview(BSInterface.LoginContext loginContext, int reviewId)
        {
            
            try 
            {
                // The CanSendEmails checks route their bool through Out, and a null from Out
                // throws on unboxing.
                return (bool)_tc.Out(GetWS().CanSendEmailsForReview(loginContext.ContextId, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public bool CanSendEmailsForUser(BSInterface.LoginContext loginContext, int subjectId)
        {            
            try
            {
                // Per-user variant; subjectId is sent beside the ticket.
                return (bool)_tc.Out(GetWS().CanSendEmailsForUser(loginContext.ContextId, subjectId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool CanSendEmailsForWorkgroup(BSInterface.LoginContext loginContext, int workgroupId)
        {
            
            try 
            {
                // Per-workgroup variant; workgroupId is sent beside the ticket.
                return (bool)_tc.Out(GetWS().CanSendEmailsForWorkgroup(loginContext.ContextId, workgroupId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool CanSendEmailsForRootWorkgroup()
        {
            
            try 
            {
                // No argument at all is sent here: neither the ticket nor the access key.
                return (bool)_tc.Out(GetWS().CanSendEmailsForRootWorkgroup());
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool CanSendPasswordEmailsForRootWorkgroup()
        {
            
            try 
            {
                // Also argument-free; the bool is unboxed from Out.
                return (bool)_tc.Out(GetWS().CanSendPasswordEmailsForRootWorkgroup());

            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public String SupportMailAddressForRootWorkgroup()
        {          
            try 
            {
                // Argument-free as well; the address string passes through Out and is cast to
                // String.
                return (String)_tc.Out(GetWS().SupportMailAddressForRootWorkgroup());
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
        public String SystemMailAddressForRootWorkgroup()
        {         
            try 
            {
                // Same shape as SupportMailAddressForRootWorkgroup.
                return (String)_tc.Out(GetWS().SystemMailAddressForRootWorkgroup());
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public String[] GetCommentCategory(BSInterface.LoginContext loginContext, int reviewId)
        {
            
            try 
            {
                // The category, capacity, opinion and reason lists below share one shape: a review
                // ID goes in, and a String[] comes out through the converter.
                return (String[])_tc.Out(GetWS().GetCommentCategory(loginContext.ContextId, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }  
        }

        public String[] GetCapacity(BSInterface.LoginContext loginContext, int reviewId)
        {
            
            try 
            {
                return (String[])_tc.Out(GetWS().GetCapacity(loginContext.ContextId, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }  
        }

        public String[] GetOpinion(BSInterface.LoginContext loginContext, int reviewId)
        {
            
            try 
            {
                return (String[])_tc.Out(GetWS().GetOpinion(loginContext.ContextId, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }  
        }

        public String[] GetAcceptCommentReasons(BSInterface.LoginContext loginContext, int reviewId)
        {
            
            try 
            {
                return (String[])_tc.Out(GetWS().GetAcceptCommentReasons(loginContext.ContextId, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }  
        }

        public String[] GetCloseCommentReasons(BSInterface.LoginContext loginContext, int reviewId)
        {
            
            try 
            {
                return (String[])_tc.Out(GetWS().GetCloseCommentReasons(loginContext.ContextId, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public SettingsDTO[] ListReviewActivity(LoginContext loginContext, int participantId)
        {            
            try
            {
                // Activities come back as SettingsDTO entries, fetched by participant rather than
                // by review.
                return (SettingsDTO[])_tc.Out(GetWS().ListReviewActivity(loginContext.ContextId, participantId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void UpdateReviewActivity(LoginContext loginContext, int participantId, int activityType, DateTime dateTime)
        {
            
            try
            {
                // activityType is a plain int and dateTime is sent as given; no time-zone
                // adjustment happens here.
                GetWS().UpdateReviewActivity(loginContext.ContextId, participantId, activityType, dateTime);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public SettingsDTO[] ListEmailOptions(LoginContext loginContext, int reviewId)
        {
            
            try
            {
                // Email options also come back as SettingsDTO entries, here fetched by review ID.
                return (SettingsDTO[])_tc.Out(GetWS().ListEmailOptions(loginContext.ContextId, reviewId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }



        public BSInterface.DTOs.LicenseFileDTO GetLicenseFile(BSInterface.LoginContext loginContext, int licenseFileId)
        {          
            try 
            {
                // Fetches one licence file by ID and converts it.
                return (LicenseFileDTO)_tc.Out(GetWS().GetLicenseFile(loginContext.ContextId, licenseFileId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.LicenseFileDTO GetMasterLicenseFileForSublicense(BSInterface.LoginContext loginContext, int sublicenseFileId)
        {           
            try 
            {
                // Sends the sublicence ID and gets back the converted master licence file.
                return (LicenseFileDTO)_tc.Out(GetWS().GetMasterLicenseFileForSublicense(loginContext.ContextId, sublicenseFileId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.LicenseFileDTO ExtractLicenseFileFromXml(BSInterface.LoginContext loginContext, String licenseDetailXml)
        {           
            try 
            {
                // Parsing happens on the service. The XML string is sent as it is, and a converted
                // LicenseFileDTO is returned.
                return (LicenseFileDTO)_tc.Out(GetWS().ExtractLicenseFileFromXml(loginContext.ContextId, licenseDetailXml));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.LicenseFileDTO GetRootLicenseFile(BSInterface.LoginContext loginContext)
        {        
            try 
            {
                // Unlike the root licence checks that use the access key, this root query sends
                // the ticket, so it needs a login.
                return (LicenseFileDTO)_tc.Out(GetWS().GetRootLicenseFile(loginContext.ContextId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool IsLicenseFileInGracePeriod(BSInterface.LoginContext loginContext, int licenseFileId)
        {            
            try 
            {
                // The bool is unboxed from Out's result.
                return (bool)_tc.Out(GetWS().IsLicenseFileInGracePeriod(loginContext.ContextId, licenseFileId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public string GetLicenseFileBlacklistRemarks(LoginContext loginContext, int licenseFileId)
        {
            throw new NotImplementedException();
        }

        public bool IsLicenseFileInBlacklist(BSInterface.LoginContext loginContext, int licenseFileId)
        {
           
            try 
            {
                // Same bool-through-Out shape as the grace period check.
                return (bool)_tc.Out(GetWS().IsLicenseFileInBlacklist(loginContext.ContextId, licenseFileId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool HasSelleTraContributorLicense(BSInterface.LoginContext loginContext, int licenseFileId)
        {            
            try 
            {
                // Same bool-through-Out shape as the other licence-file checks.
                return (bool)_tc.Out(GetWS().HasSelleTraContributorLicense(loginContext.ContextId, licenseFileId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
    
        public List<BSInterface.DTOs.LicenseFileDTO> GetAllSublicenseFiles(BSInterface.LoginContext loginContext, int masterLicenseFileId)
        {
           
            try 
            {
                // The List results here are cast to List<LicenseFileDTO>, so Out must build a
                // List, not an array, for these calls.
                return (List<LicenseFileDTO>)_tc.Out(GetWS().GetAllSublicenseFiles(loginContext.ContextId, masterLicenseFileId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public List<BSInterface.DTOs.LicenseFileDTO> GetLicenseFiles(BSInterface.LoginContext loginContext, int[] licenseFileIds)
        {
            
            try 
            {
                // The ID array is sent unconverted; the result must come out of Out as a List.
                return (List<LicenseFileDTO>)_tc.Out(GetWS().GetLicenseFiles(loginContext.ContextId, licenseFileIds));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
        public List<BSInterface.DTOs.LicenseFileDTO> GetAllMasterLicenseFiles(BSInterface.LoginContext loginContext)
        {
            
            try 
            {
                // Ticket only; the master licence files come back as a converted List.
                return (List<LicenseFileDTO>)_tc.Out(GetWS().GetAllMasterLicenseFiles(loginContext.ContextId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public List<BSInterface.DTOs.LicenseFileDTO> GetAllLicenseFiles(BSInterface.LoginContext loginContext)
        {
            
            try 
            {
                // Ticket only; every licence file comes back as a converted List.
                return (List<LicenseFileDTO>)_tc.Out(GetWS().GetAllLicenseFiles(loginContext.ContextId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public List<BSInterface.DTOs.LicenseCountDTO> GetAllSuballocations(BSInterface.LoginContext loginContext, int parentLicenseFileId)
        {
            
            try 
            {
                // The count DTOs come back as a List as well.
                return (List<LicenseCountDTO>)_tc.Out(GetWS().GetAllSuballocations(loginContext.ContextId, parentLicenseFileId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public List<BSInterface.DTOs.LicenseCountDTO> GetLicenseFileConsumptionCounts(BSInterface.LoginContext loginContext, int licenseFileId)
        {
            
            try 
            {
                // Same List cast as GetAllSuballocations, per licence file.
                return (List<LicenseCountDTO>)_tc.Out(GetWS().GetLicenseFileConsumptionCounts(loginContext.ContextId, licenseFileId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
        public int SaveSublicenseFile(BSInterface.LoginContext loginContext, BSInterface.DTOs.LicenseFileDTO licenseFileDto)
        {
            
            try 
            {
                // Even the saved ID passes through Out before it is unboxed to int.
                return (int)_tc.Out(GetWS().SaveSublicenseFile(loginContext.ContextId, (TaraWS.LicenseFileDTO)_tc.In(licenseFileDto)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public int SaveMasterLicenseFileXml(BSInterface.LoginContext loginContext, int workgroupId, String licenseDetailsXml, int existingObjectId)
        {
            
            try 
            {
                // existingObjectId is forwarded with the XML; the int result is unboxed from Out.
                return (int)_tc.Out(GetWS().SaveMasterLicenseFileXml(loginContext.ContextId, workgroupId, licenseDetailsXml, existingObjectId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void DeleteLicenseFile(BSInterface.LoginContext loginContext, int licenseFileId)
        {
            
            try 
            {
                // Deletes by licence file ID; nothing is returned.
                GetWS().DeleteLicenseFile(loginContext.ContextId, licenseFileId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool IsSignatureVerified(BSInterface.LoginContext loginContext, string licenseDetailsXml)
        {
            
            try 
            {
                // Verification is done by the service; only the XML text is sent with the ticket.
                return (bool)_tc.Out(GetWS().IsSignatureVerified(loginContext.ContextId, licenseDetailsXml));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool HasLicenseExpired(BSInterface.LoginContext loginContext, BSInterface.DTOs.LicenseFileDTO licenseFile)
        {
            
            try 
            {
                // Sends a whole converted LicenseFileDTO, so the check runs on the data the caller
                // passes rather than on a stored ID.
                return (bool)_tc.Out(GetWS().HasLicenseExpired(loginContext.ContextId, (TaraWS.LicenseFileDTO)_tc.In(licenseFile)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool CanCreateSubLicense(BSInterface.LoginContext loginContext, int workgroupId)
        {
            
            try 
            {
                // The bool is unboxed from Out.
                return (bool)_tc.Out(GetWS().CanCreateSubLicense(loginContext.ContextId, workgroupId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool CanCreateMasterLicense(BSInterface.LoginContext loginContext, int workgroupId)
        {
            
            try 
            {
                // Same shape as CanCreateSubLicense.
                return (bool)_tc.Out(GetWS().CanCreateMasterLicense(loginContext.ContextId, workgroupId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public bool IsTabletFeatureLicensedForCurrentUser(LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public bool IsTabletFeatureLicensedForRoot()
        {
            throw new NotImplementedException();
        }

        public bool IsFlightModeFeatureLicensedForCurrentUser(LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public bool IsFlightModeFeatureLicensed(LoginContext loginContext, int licenseId)
        {
            throw new NotImplementedException();
        }

        public LicenseFileDTO GetLicenseFileForSubject(LoginContext loginContext, int subjectId)
        {
            throw new NotImplementedException();
        }

        public int SaveBookmark(BSInterface.LoginContext loginContext, BSInterface.DTOs.BookmarkDTO bookmarkDto)
        {
            
            try 
            {
                // The bookmark DTO is converted before sending; the int result is returned
                // unchanged.
                return GetWS().SaveBookmark(loginContext.ContextId, (TaraWS.BookmarkDTO)_tc.In(bookmarkDto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.BookmarkDTO GetBookmark(BSInterface.LoginContext loginContext, int bookmarkId)
        {
            
            try 
            {
                // Fetches one bookmark by ID and converts it.
                return (BookmarkDTO)_tc.Out(GetWS().GetBookmark(loginContext.ContextId, bookmarkId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public void DeleteBookmark(BSInterface.LoginContext loginContext, int bookmarkId)
        {
            
            try 
            {
                // Deletes by bookmark ID.
                GetWS().DeleteBookmark(loginContext.ContextId, bookmarkId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.BookmarkDTO[] ListBookmarks(BSInterface.LoginContext loginContext, BSInterface.DTOs.ListBookmarkParamsDTO listBookmarkParamsDto)
        {
            
            try 
            {
                // The parameter DTO is converted in and the bookmark array converted out.
                return (BookmarkDTO[])_tc.Out(GetWS().ListBookmarks(loginContext.ContextId, (TaraWS.ListBookmarkParamsDTO)_tc.In(listBookmarkParamsDto)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
        public BSInterface.DTOs.BookmarkDTO[] ListBookmarkHistory(BSInterface.LoginContext loginContext, BSInterface.DTOs.ListBookmarkParamsDTO listBookmarkParamsDto)
        {
            
            try 
            {
                // Takes the same parameter DTO as ListBookmarks but calls ListBookmarkHistory.
                return (BookmarkDTO[])_tc.Out(GetWS().ListBookmarkHistory(loginContext.ContextId, (TaraWS.ListBookmarkParamsDTO)_tc.In(listBookmarkParamsDto)));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
    
        public String TransformMarkUpText(BSInterface.LoginContext loginContext, XmlNode xmlDiff)
        {
            
            try 
            {
                // The one-XmlNode overload calls TransformMarkUpText, the showMerged overload
                // calls TransformMarkUpText2, and the full overload calls TransformMarkUpText3.
                return GetWS().TransformMarkUpText(loginContext.ContextId, xmlDiff);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public String TransformMarkUpText(BSInterface.LoginContext loginContext, XmlNode xmlDiff, bool showMerged)
        {
            
            try 
            {
                // Adds showMerged, sent to TransformMarkUpText2.
                return GetWS().TransformMarkUpText2(loginContext.ContextId, xmlDiff, showMerged);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public string TransformMarkUpText(LoginContext loginContext, XmlNode xmlDiff, 
            System.Xml.XmlDocument colorMap, string paragraphColor, bool isRecon, bool showMerged, 
            bool displayImage = true, bool isClassicMode = true)
        {
            
            try
            {
                // displayImage and isClassicMode default to true when callers leave them out, and
                // both are always forwarded.
                return GetWS().TransformMarkUpText3(loginContext.ContextId, xmlDiff, colorMap, paragraphColor, isRecon, showMerged, displayImage, isClassicMode);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }            
        }
        public string GetDelegatedByText(LoginContext loginContext, int delegatedBy)
        {
            throw new NotImplementedException();
        }

        public int SaveCommentLike(BSInterface.LoginContext loginContext, BSInterface.DTOs.CommentLikeDTO commentLikeDto)
        {
            
            try 
            {
                // The like DTO is converted before sending; the int result is returned unchanged.
                return GetWS().SaveCommentLike(loginContext.ContextId, (TaraWS.CommentLikeDTO)_tc.In(commentLikeDto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.CommentLikeDTO GetCommentLike(BSInterface.LoginContext loginContext, int commentLikeId)
        {
            
            try 
            {
                // Fetches one like by its ID.
                return (CommentLikeDTO)_tc.Out(GetWS().GetCommentLike(loginContext.ContextId, commentLikeId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.CommentLikeDTO GetCommentLikeBySubject(BSInterface.LoginContext loginContext, int commentId, int subjectId)
        {
            
            try 
            {
                // Looks up the like that one subject gave to one comment.
                return (CommentLikeDTO)_tc.Out(GetWS().GetCommentLikeBySubject(loginContext.ContextId, commentId, subjectId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.CommentLikeDTO[] ListCommentLikes(BSInterface.LoginContext loginContext, int commentId)
        {
            
            try
            {
                // Lists every like on the comment as one converted array.
                return (CommentLikeDTO[])_tc.Out(GetWS().ListCommentLikes(loginContext.ContextId, commentId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public BSInterface.DTOs.SystemConnectorDTO[] ListSystemConnectors()
        {
            
            try 
            {
                // Needs no login; the connector list comes back through Out as one array.
                return (SystemConnectorDTO[]) _tc.Out(GetWS().ListSystemConnectors(_accessKey));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.SystemConnectorDTO GetSystemConnectorDTO(String sysconname)
        {
            
            try 
            {
                // The connector is looked up by name with the access key.
                return (SystemConnectorDTO)_tc.Out(GetWS().GetSystemConnectorDTO(_accessKey, sysconname));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public Object GetAuthenticators()
        {
            throw new NotImplementedException();
        }

        public String GetEncryptedPassword(LoginContext loginContext, String password)
        {
         
            throw new NotImplementedException();
        } 


        public bool IsLockedWorkgroup(string extSource, string extRef)
		{
            
			try
			{
				// An empty string is passed in the second position on each of these access-key
				// calls.
				return GetWS().IsLockedWorkgroup(_accessKey, "", extSource, extRef);
			}
			catch (System.Web.Services.Protocols.SoapException sex)
			{
				throw HandleSoapException(sex);
			}
		}

		public String PrettyPrintExtSource(string extSource, string extRef)
		{            
			try
			{
				// Same access key and empty-string form as IsLockedWorkgroup; the display string
				// comes back unconverted.
				return GetWS().PrettyPrintExtSource(_accessKey, "", extSource, extRef);
			}
			catch (System.Web.Services.Protocols.SoapException sex)
			{
				throw HandleSoapException(sex);
			}
		}

        /// <summary>
        /// returns the JSON string of the icons, or null if ExternalSystem does not exist!
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="textToDisplay"></param>
        /// <param name="extSource"></param>
        /// <param name="extRef"></param>
        /// <returns></returns>
        public String DisplayIcons(string objectType, String textToDisplay, String extSource, String extRef, String ownerExtRef)
		{            
			try
			{
				// objectType, the display text, extSource, extRef and the owner ref are forwarded
				// in that order after the empty string.
				return GetWS().DisplayIcons(_accessKey, "", objectType, textToDisplay, extSource, extRef, ownerExtRef);
			}
			catch (System.Web.Services.Protocols.SoapException sex)
			{
				throw HandleSoapException(sex);
			}
        }

        public string DisplayIcons(string objectType, string textToDisplay, SubjectExtSourceDTO[] extSources, string ownerExtRef)
        {
            throw new NotImplementedException();
        }

        public BSInterface.DTOs.ExternalUserDTO[] FindExternalUsers(BSInterface.LoginContext loginContext, String extSource, String emailAddress, String userName, String fullName, bool showInactiveUsers)
        {           
            try
            {
                // Searches the external source named by extSource; the result array is converted
                // out.
                return (ExternalUserDTO[])_tc.Out(GetWS().FindExternalUsers(loginContext.ContextId, extSource, emailAddress, userName, fullName, showInactiveUsers));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public BSInterface.DTOs.ExternalUserDTO GetExternalUser(BSInterface.LoginContext loginContext, String extSource, String extRef)
        {            
            try 
            {
                // Fetches one external user by source and reference.
                return (ExternalUserDTO)_tc.Out(GetWS().GetExternalUser(loginContext.ContextId, extSource, extRef));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


        public AbstractExternalSessionData LoginSysadminIntoExternalSystem(BSInterface.LoginContext loginContext, String extSource)
        {
            
            try 
            {
                // Throws before any service call, so the catch block never runs.
                throw new NotImplementedException();
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void LogoutSysadminFromExternalSystem(BSInterface.LoginContext loginContext, String extSource, BSInterface.AbstractExternalSessionData externalSession)
        {
            
            try 
            {
                // The external session argument is not forwarded; null is always sent in its
                // place.
                GetWS().LogoutSysadminFromExternalSystem(loginContext.ContextId, extSource, null);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }
    
        // Intentionally has no effect in this client; no keep-alive is sent to the service.
        public void KeepAliveExternalSession(BSInterface.LoginContext loginContext)
		{
		}

		public BSInterface.DTOs.FileContentDTO GetContent(BSInterface.LoginContext loginContext, string extSource, string extRef)
		{            
            try 
            {
                // The file content DTO, bytes included, is converted out as a whole; unlike
                // GetImageFromDocument, Data is left in place.
                return (FileContentDTO)_tc.Out(GetWS().GetContent(loginContext.ContextId, extSource, extRef));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


		public String GetExternalFileSelectionPopupURL(BSInterface.LoginContext loginContext, String extSource)
		{            
            try 
            {
                // The URL string comes back unconverted.
                return GetWS().GetExternalFileSelectionPopupURL(loginContext.ContextId, extSource);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


		public String GetDocTypeMapping(BSInterface.LoginContext loginContext, String extSource, String docType, String fileName)
		{            
            try 
            {
                // extSource, docType and fileName are sent as given; the mapping string comes back
                // unconverted.
                return GetWS().GetDocTypeMapping(loginContext.ContextId, extSource, docType, fileName);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


		public String CheckinDocument(BSInterface.LoginContext loginContext, String extSource, String extRef, int checkinMode, BSInterface.DTOs.FileContentDTO contents, String extraInfo, int reviewid, int documentid)
		{            
            try 
            {
                // Only contents is converted; checkinMode, extraInfo and the two IDs are plain
                // values, and the String result is not converted.
                return GetWS().CheckinDocument(loginContext.ContextId, extSource, extRef, checkinMode, (TaraWS.FileContentDTO)_tc.In(contents), extraInfo, reviewid, documentid);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


		public bool IsDocumentCheckedOut(BSInterface.LoginContext loginContext, String extSource, String extRef)
		{            
            try 
            {
                // The bool comes back directly from the proxy.
                return GetWS().IsDocumentCheckedOut(loginContext.ContextId, extSource, extRef);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

		public BSInterface.DTOs.CheckinOptionDTO[] GetCheckinActions(BSInterface.LoginContext loginContext, String extSource)
		{            
            try 
            {
                // The check-in options come back as one converted array.
                return (CheckinOptionDTO[])_tc.Out(GetWS().GetCheckinActions(loginContext.ContextId, extSource));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


		public String GetExternalCheckinUrl(BSInterface.LoginContext loginContext, String extSource)
		{            
            try 
            {
                // The URL string comes back unconverted.
                return GetWS().GetExternalCheckinUrl(loginContext.ContextId, extSource);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }


		/// <summary>
		/// Synchronizes filestore workgroups with an external system.
		/// </summary>
		/// <param name="loginContext"></param>
		/// <param name="extSource"></param>
		/// <param name="workgroupids"></param>
		/// <param name="syncAllUsersFromExtSource">For workgroups tied to external
		/// groups, indicates whether workgroup members should be synched with the external
		/// group member list. This switch is ignored if useQueue is true.
		/// </param>
		/// <returns>list of queue entry IDs that were queued up for sync, if applicable</returns>
		public string[] SyncWorkgroups(BSInterface.LoginContext loginContext, String extSource, Int32[] workgroupids, bool syncAllUsersFromExtSource, bool useQueue)
		{
			try
			{
				// The queue entry IDs come back as strings, as returned by the service.
				return GetWS().SyncWorkgroups(loginContext.ContextId, extSource, workgroupids, syncAllUsersFromExtSource, useQueue);
			}
			catch (System.Web.Services.Protocols.SoapException sex)
			{
				throw HandleSoapException(sex);
			}
		}	


		public BSInterface.DTOs.ExternalGroupDTO[] FindExternalGroups(BSInterface.LoginContext loginContext, String extSource, String groupName)
		{        
			try
			{
				// groupName is sent as given; the matches come back as one converted array.
				return (ExternalGroupDTO[]) _tc.Out(GetWS().FindExternalGroups(loginContext.ContextId, extSource, groupName));
			}
			catch (SoapException ex)
			{
				throw HandleSoapException(ex);
			}
		}

		public BSInterface.DTOs.ExternalGroupDTO GetExternalGroupFromExtRef(BSInterface.LoginContext loginContext, String extSource, String extRef)
		{            
            throw new NotImplementedException(); 
		}

		public BSInterface.DTOs.SyncDataDTO ListExternalGroupMembers(BSInterface.LoginContext loginContext, String extSource, String[] extRefs)
		{
            throw new NotImplementedException();
		}

		public String FormatExternalGroupNameForDisplay(BSInterface.LoginContext loginContext, String groupName, String extSource)
		{
            throw new NotImplementedException();
		}

		public bool EmbedReviewPane(BSInterface.LoginContext loginContext, String extSource)
		{            
			try
			{
				// The bool comes back directly, without Out.
				return GetWS().EmbedReviewPane(loginContext.ContextId, extSource);
			}
			catch (System.Web.Services.Protocols.SoapException sex)
			{
				throw HandleSoapException(sex);
			}
		}

		public bool EmbedReviewCanBeOverridden(BSInterface.LoginContext loginContext, String extSource)
		{            
			try
			{
				// Same arguments as EmbedReviewPane.
				return GetWS().EmbedReviewCanBeOverridden(loginContext.ContextId, extSource);
			}
			catch (System.Web.Services.Protocols.SoapException sex)
			{
				throw HandleSoapException(sex);
			}
		}

		public void AddAnnotation(BSInterface.LoginContext loginContext, String extSource, String extRef, Int32 documentid)
		{
            throw new NotImplementedException();
		}
    
		public void RemoveAnnotation(BSInterface.LoginContext loginContext, String extSource, String extRef, Int32 documentid)
		{
            throw new NotImplementedException();
		}

        public BSInterface.DTOs.TrustedClientDTO GetTrustedClient(BSInterface.LoginContext loginContext, int trustedClientId)
        {
            
            try 
            {
                // Fetches one trusted client by ID.
                return (TrustedClientDTO)_tc.Out(GetWS().GetTrustedClient(loginContext.ContextId, trustedClientId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }   


        public void ValidateTrustedClient(String accessKey, String ipAddress, String serviceRef)
        {
            
            try 
            {
                // Takes an access key from the caller instead of using _accessKey, so it can
                // validate a key other than this manager's own.
                GetWS().ValidateTrustedClient(accessKey, ipAddress, serviceRef);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void ValidateTrustedClient(BSInterface.LoginContext loginContext, String serviceRef)
        {
            
            try 
            {
                // The ticket overload calls ValidateTrustedClient1.
                GetWS().ValidateTrustedClient1(loginContext.ContextId, serviceRef);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void EnableTrustedClient(String accessKey, BSInterface.LoginContext loginContext, String ipAddress, String serviceRef)
        {
            
            try
            {
                // Only the access key and the context ticket reach the service; ipAddress and
                // serviceRef are not sent.
                GetWS().EnableTrustedClient(accessKey, loginContext.ContextId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }  

        public BSInterface.DTOs.TrustedClientDTO[] ListTrustedClients(BSInterface.LoginContext loginContext)
        {           
            try 
            {
                // Ticket only; the trusted clients come back as one converted array.
                return (TrustedClientDTO[])_tc.Out(GetWS().ListTrustedClients(loginContext.ContextId));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public int SaveTrustedClient(BSInterface.LoginContext loginContext, BSInterface.DTOs.TrustedClientDTO dto)
        {
            
            try 
            {
                // The client DTO is converted before sending; the int result is returned
                // unchanged.
                return GetWS().SaveTrustedClient(loginContext.ContextId, (TaraWS.TrustedClientDTO)_tc.In(dto));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public void DeleteTrustedClient(BSInterface.LoginContext loginContext, int trustedClientId)
        {
            
            try 
            {
                // Deletes by trusted client ID.
                GetWS().DeleteTrustedClient(loginContext.ContextId, trustedClientId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public TrustedClientDTO GetPredefinedAccessKey(LoginContext loginContext, string code)
        {
            throw new NotImplementedException();
        }

        public string GetTempFilename(string prefix, string fileExtension)
        {
            throw new NotImplementedException();
        }

        public void BuildAllReconcileReport(LoginContext loginContext, string tempDir, DocumentDTO[] documents)
        {
            throw new NotImplementedException();
        }
        public bool ChangeDocumentType(LoginContext loginContext, int reviewId, int documentId, string documentType)
        {
            throw new NotImplementedException();
        }

        public bool AllowedToEnterClassicInterface(LoginContext loginContext, int reviewId, int documentId, bool switchToClassicUI)
        {
            throw new NotImplementedException();
        }

        public bool AllowedToEnterNewInterface(LoginContext loginContext, int reviewId, int? documentId, bool? switchToNewUI)
        {
            throw new NotImplementedException();
        }

        public Task<IReadOnlyList<ContextSearchDTO>> ContextSearchAsync(LoginContext loginContext, DocMarkUpParamsDTO paramDto, int reviewId, int documentId, string originalKeyword, bool chkIncludeCommentOpenChanges, bool chkCaseSensitive, bool chkAccentSensitive, bool chkRegularExpression, bool breakMatches)
        {
            throw new NotImplementedException();
        }

        public WorkgroupDTO[] GetWorkgroupPath(LoginContext loginContext, int workgroupId)
        {
            throw new NotImplementedException();
        }

        public bool IsContainSubWorkgroup(LoginContext loginContext, int workgroupId)
        {
            try
            {
                // The bool comes back directly from the proxy.
                return GetWS().IsContainSubWorkgroup(loginContext.ContextId, workgroupId);
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public List<Selnomex.Tara.BSInterface.ConfigCategory> GetConfigCategory(LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public ConfigObjectTypes GetConfigKeysForWorkgroup(LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public ConfigObjectTypes GetConfigKeysForUserType(LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public ConfigObjectTypes GetConfigKeysForReviewType(LoginContext loginContext, int reviewTypeId)
        {
            throw new NotImplementedException();
        }

        public ConfigDTO GetSingleConfiguration(LoginContext loginContext, int objectId)
        {
            throw new NotImplementedException();
        }

        public BSInterface.DTOs.ConfigDTO GetSingleConfiguration(LoginContext loginContext, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone)
        {
            throw new NotImplementedException(); 
        }

        public BSInterface.DTOs.ConfigDTO GetSingleConfiguration(LoginContext loginContext, string refObjectType, int refObjectId, string entryName)
        {
            // Same as the five-argument overload with returnNewIfNone set to false.
            return GetSingleConfiguration(loginContext, refObjectType, refObjectId, entryName, false);
        }

        public ConfigDTO SetSingleConfiguration(LoginContext loginContext, ConfigDTO configurationDTO)
        {
            throw new NotImplementedException();
        }

        public ConfigDTO[] GetListOfConfiguration(LoginContext loginContext, ObjectType objectType, int refObjectId)
        {
            throw new NotImplementedException();
        }

        public bool CopyListOfConfiguration(LoginContext loginContext, ObjectType objectType, int sourceRefObjectId, int targetRefObjectId)
        {
            throw new NotImplementedException();
        }

        public bool DeleteSingleConfiguration(LoginContext loginContext, int objectId)
        {
            throw new NotImplementedException();
        }

        public String GetReviewTypeName(LoginContext loginContext, int objectId)
        {
            throw new NotImplementedException();
        }

        public String GetReviewFlowByReviewType(LoginContext loginContext, int objectId)
        {
            throw new NotImplementedException();
        }

        public ReviewTypeDTO GetReviewType(LoginContext loginContext, int objectId)
        {
            throw new NotImplementedException();
        }

        public ReviewTypeDTO GetReviewType(LoginContext loginContext, int objectId, int workgroupId)
        {
            throw new NotImplementedException();
        }

        public bool IsReviewTypeNameExists(LoginContext loginContext, string reviewTypeName, int workgroupId)
        {
            throw new NotImplementedException();
        }

        public ReviewTypeDTO[] GetListOfReviewType(LoginContext loginContext, int workgroupId)
        {
            throw new NotImplementedException();
        }

        public ReviewTypeDTO[] GetListOfChildReviewType(LoginContext loginContext, int reviewTypeId)
        {
            throw new NotImplementedException();
        }

        public ReviewTypeDTO SetReviewType(LoginContext loginContext, ReviewTypeDTO reviewTypeDTO)
        {
            throw new NotImplementedException();
        }

        public bool HasAssociatedChildReviewType(LoginContext loginContext, int reviewTypeId)
        {
            throw new NotImplementedException();
        }

        public bool DeleteReviewType(LoginContext loginContext, int objectId)
        {
            throw new NotImplementedException();
        }

        public ReviewTypeDTO[] GetReviewTypeAncestors(LoginContext loginContext, int reviewTypeId)
        {
            throw new NotImplementedException();
        }

        public bool GetReviewByReviewType(LoginContext loginContext, int reviewTypeId)
        {
            throw new NotImplementedException();
        }

        public bool IsCapacityEnabledForParticipant(LoginContext loginContext, int reviewId, ParticipantDTO targetParticipant)
        {
            throw new NotImplementedException();
        }

        public bool IsCapacityEnabled(LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public bool IsOpinionEnabled(LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public bool IsModernUISupportedFileFormats(LoginContext loginContext, int reviewId, int? documentId)
        {
            throw new NotImplementedException();
        }

        public bool IsClassicUISupportedFileFormats(LoginContext loginContext, int reviewId, int? documentId)
        {
            throw new NotImplementedException();
        }

        public bool IsAllMSWordBaseDocumentsInReview(LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public bool IsPccDocument(LoginContext loginContext, DocumentDTO documentDto)
        {
            throw new NotImplementedException();
        }

        public bool IsModernPdfDocument(LoginContext loginContext, DocumentDTO documentDto)
        {
            throw new NotImplementedException();
        }

        public bool IsFeedbackDocument(LoginContext loginContext, int documentId)
        {
            throw new NotImplementedException();
        }

        public bool HasEditZonesInDocument(LoginContext loginContext, int reviewId, int documentId)
        {
            throw new NotImplementedException();
        }

        public bool AllowToImportAnnotation(LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public bool IsReviewWithObsoleteDocumentServerVersion(LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public bool IsModernUISupportedDocumentServerVersion(LoginContext loginContext, int documentId)
        {
            throw new NotImplementedException();
        }

        public bool IsModernUISupportedDocumentServerVersion(LoginContext loginContext, DocumentDTO documentDto)
        {
            throw new NotImplementedException();
        }

        public bool TreatEachProposeChangeUnique(LoginContext loginContext, int documentId)
        {
            throw new NotImplementedException();
        }

        public bool IsOtherThanPhase1InMultiPhase(LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public ReviewTypeDTO[] ListAllReviewTypes(LoginContext loginContext, int workgroupId)
        {
            throw new NotImplementedException();
        }

        public ReviewTypeDTO[] ListAllAncestorReviewTypes(LoginContext loginContext, int workgroupId, bool isEnabledOnly = false)
        {
            throw new NotImplementedException();
        }

        public string GetControlSetRepositoryFilePath(LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public string GetControlSetGroupName(LoginContext loginContext, int workgroupId)
        {
            throw new NotImplementedException();
        }

        public string GetControlSetGroupXML(LoginContext loginContext, string controlSetGroupName, string locationName)
        {
            throw new NotImplementedException();
        }

        public bool CanViewLicenseReport(LoginContext loginContext, int workgroupId)
        {
            throw new NotImplementedException();
        }

        public String GetLicenseManagerStatus(LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public List<SubjectDTO> FilterByMasterOrTopLevelSublicense(LoginContext loginContext, int licenseId, List<SubjectDTO> unfilteredSubjects)
        {
            throw new NotImplementedException();
        }

        public DocumentHtmlDTO GetDocumentContentsAsHtml(LoginContext loginContext, DocumentHtmlRenderingParamsDTO renderParams)
        {
            throw new NotImplementedException();
        }

        public ParticipantPermissionDTO GetParticipantPermission(LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public string GetOpenSpaceLoginFromEmailAddress(LoginContext loginContext, string locationTag, string userEmailAddress)
        {
            throw new NotImplementedException();
        }

        public OpenSpaceLocationDTO GetOpenSpaceLocation(LoginContext loginContext, string locationTag)
        {
            throw new NotImplementedException();
        }

        public bool AreOpenSpaceLocationsConfigured()
        {
            throw new NotImplementedException();
        }

        public IReadOnlyList<string> ListLocationTags()
        {
            throw new NotImplementedException();
        }

        public void DeleteOpenSpace(LoginContext loginContext, string locationTag, int reviewId)
        {
            throw new NotImplementedException();
        }

        public string GetSharepointFolderUrl(LoginContext loginContext, string locationTag)
        {
            throw new NotImplementedException();
        }

        public virtual string GetDecryptedWordProtectionPassword(LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public byte[] DownloadDocument(LoginContext loginContext, string locationTag, int reviewId, int documentId)
        {
            throw new NotImplementedException();
        }

        public bool AllowDoZone(LoginContext loginContext, int reviewId, int documentId)
        {
            throw new NotImplementedException();
        }

        public bool AllowZoneActions(LoginContext loginContext, int reviewId, int documentId)
        {
            throw new NotImplementedException();
        }

        public bool AllowShowZone(LoginContext loginContext, int reviewId, int documentId)
        {
            throw new NotImplementedException();
        }

        public virtual bool AllowZoneByReviewAndDocument(LoginContext loginContext, int reviewId, int documentId)
        {
            throw new NotImplementedException();
        }

        #region Public Methods
        

        // Returns the single SOAP proxy shared by every call on this manager. The proxy is built
        // on first use, not in the constructor, so constructing a manager opens no connection and
        // needs no reachable service.
        public TaraWS.TaraWS GetWS()
        {
            // The first check skips the lock on every call after the proxy exists.
            if (_webService == null)
            {
                // The lock is taken on this manager instance, so any other code that locks the
                // same object waits here while the proxy is being built.
                lock (this)
                {
                    // Checked again inside the lock because two threads can both pass the first
                    // check. Only the first one to take the lock builds the proxy; the second
                    // finds it already set.
                    if (_webService == null)
                    {
                        // Created with the generated proxy's default settings; only Url is changed
                        // here.
                        _webService = new TaraWS.TaraWS();
                        // The URL is set before the field is read again outside this block. It
                        // comes from the "Tara.Web.WebServiceUrl" web config entry read in the
                        // constructor.
                        _webService.Url = _wsUrl;
                    }
                }
            }
            // Every caller after the first gets this same instance.
            return _webService;
        }
        #endregion

        #region Public properties


        // Returns the converter this manager uses, so outside code converting DTOs gets the same
        // mappings.
        public TypeConverter Tc
        {
            get { return _tc; }
        }

        // Turns a SOAP fault into the exception callers should see. The result is returned, not
        // thrown, so every caller writes "throw HandleSoapException(ex)", and the compiler still
        // sees that the catch block always exits.
        public Exception HandleSoapException(SoapException sex)
        {
            // When the fault carries an exception type known to Utils, that unwrapped exception
            // goes up in place of the fault. Callers can then catch the same exception types
            // whether the business service runs locally or remotely.
            Exception ex = Utils.UnwrapSoapException(sex);
            // All known exceptions are thrown back to web as they are
            if (ex != null)
                return ex;

            // An SoapException must be thrown if we don't know what kind of exception it is
            return sex;
        }
        #endregion

        // reportType is a plain string; only the parameter DTO is converted before sending.
        public string GenerateReport(LoginContext loginContext, string reportType, ReportParamsDTO reportParams)
        {
            
            try 
            {
                // The report is returned as one string.
                return GetWS().GenerateReport(loginContext.ContextId, reportType, (TaraWS.ReportParamsDTO)_tc.In(reportParams));
            }
            catch (SoapException ex)
            {
                throw HandleSoapException(ex);
            }
        }

        public CultureConfigDTO GetCultureConfig()
        {
            // No catch here, so a SOAP fault reaches the caller as a raw SoapException instead of
            // the unwrapped form.
            return (CultureConfigDTO)_tc.Out(GetWS().GetCultureConfig(_accessKey));
        }

        public BSInterface.DTOs.CultureDTO GetCulture()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Use to determine if using super user login is needed
        /// by asking the external system
        /// </summary>
        /// <param name="loginContext"></param>
        /// <returns>true if using super user  is needed
        /// False if NOT. </returns>
        public bool UsesSuperUserForCheckout(BSInterface.LoginContext loginContext, String extSource)
        {

            try
            {
                // The bool comes back directly from the proxy.
                return GetWS().UsesSuperUserForCheckout(loginContext.ContextId, extSource);
            }
            catch (System.Web.Services.Protocols.SoapException sex)
            {
                throw HandleSoapException(sex);
            }
        }

        public string GetBSResource(string name)
        {
            throw new NotImplementedException();
        }

        public void ValidatePassword(LoginContext loginContext, SubjectExtSourceDTO dto, int workgroupId, string password)
        {
            throw new NotImplementedException();
        }

        //To get distict meanings (the 'Reason' field in the Audit Trail's 'Electronic Signature' related function) are defined in the External DB.
        public string[] ListMeanings(LoginContext loginContext, string extSource, bool isAuthor)
        {
            // Always returns null; callers must handle a null array.
            return null;
        }

        public AuditTrailObjectMode GetAuditTrailObjectMode(LoginContext loginContext, string extSource)
        {

            // Always reports CHECKOUTMAINDOCUMENT, whatever extSource is given.
            return AuditTrailObjectMode.CHECKOUTMAINDOCUMENT;
        }

        /// <summary>
        /// To create audit entries into external database for the specific document.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="subjectMeanings"></param>
        /// <param name="docRevInfo"></param>
        /// <returns></returns>
        public SettingsDTO[] CreateAuditEntriesForDocument(LoginContext loginContext, string extSource, ReviewDTO review, ParticipantDTO[] participants, SettingsDTO[] meanings, DocumentDTO document)
        {
            // Always returns null; no audit entries are created.
            return null;
        }

        /// <summary>
        /// To check whether the &lt; Do Zone &gt; function will result in editZones having status as 'Hide' or not.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="extSource"></param>
        /// <param name="reviewId"></param>
        /// <param name="documentID"></param>
        /// <returns></returns>
        public bool HasHiddenZones(LoginContext loginContext, int reviewId, Selnomex.Tara.BSInterface.DTOs.DocumentDTO documentDto)
        {
            throw new NotImplementedException();
        }

        // Events are not supported through this client. The event members accept their calls and
        // do nothing.
        public void AddEventSource(object eventSource)
        {

        }

        public void RaiseEvent(object Sender, BSInterface.Events.TaraEventArgs EventArgs)
        {

        }

        public void SetHandler(string EventName, MulticastDelegate handler)
        {

        }

        public MulticastDelegate GetHandler(string EventName)
        {
            // No handlers are ever stored, so this lookup is always null.
            return null;
        }

        public object SelfTest(LoginContext loginContext, Guid testId, object param)
        {
            throw new NotImplementedException();
        }

        public string HighlightColor_Conflict 
        {
            get { throw new NotImplementedException(); }
        }

        public string HighlightColor_Normal
        {
            get { throw new NotImplementedException(); }
        }

        // The service areas seen on their own: this proxy serves every area itself.
        Selnomex.Tara.BSInterface.Authentication.Methods Selnomex.Tara.BSInterface.BSInterface.Authentication => this;
        // None of these properties builds a new object or wrapper. All return the same reference,
        // so the shared proxy and converter are common to every area.
        Selnomex.Tara.BSInterface.Authorization.Methods Selnomex.Tara.BSInterface.BSInterface.Authorization => this;
        Selnomex.Tara.BSInterface.Bookmarks.Methods Selnomex.Tara.BSInterface.BSInterface.Bookmarks => this;
        Selnomex.Tara.BSInterface.Comments.Methods Selnomex.Tara.BSInterface.BSInterface.Comments => this;
        Selnomex.Tara.BSInterface.CommentsLike.Methods Selnomex.Tara.BSInterface.BSInterface.CommentsLike => this;
        Selnomex.Tara.BSInterface.Configs.Methods Selnomex.Tara.BSInterface.BSInterface.Configs => this;
        Selnomex.Tara.BSInterface.Cultures.Methods Selnomex.Tara.BSInterface.BSInterface.Cultures => this;
        Selnomex.Tara.BSInterface.Delegate.Methods Selnomex.Tara.BSInterface.BSInterface.Delegate => this;
        Selnomex.Tara.BSInterface.Documents.Methods Selnomex.Tara.BSInterface.BSInterface.Documents => this;
        Selnomex.Tara.BSInterface.EditVersions.Methods Selnomex.Tara.BSInterface.BSInterface.EditVersions => this;
        Selnomex.Tara.BSInterface.Edits.Methods Selnomex.Tara.BSInterface.BSInterface.Edits => this;
        Selnomex.Tara.BSInterface.Feedback.Methods Selnomex.Tara.BSInterface.BSInterface.Feedback => this;
        Selnomex.Tara.BSInterface.LicenseFiles.Methods Selnomex.Tara.BSInterface.BSInterface.LicenseFiles => this;
        Selnomex.Tara.BSInterface.Participants.Methods Selnomex.Tara.BSInterface.BSInterface.Participants => this;
        Selnomex.Tara.BSInterface.Reports.Methods Selnomex.Tara.BSInterface.BSInterface.Reports => this;
        Selnomex.Tara.BSInterface.ReviewFlows.Methods Selnomex.Tara.BSInterface.BSInterface.ReviewFlows => this;
        Selnomex.Tara.BSInterface.ReviewTypes.Methods Selnomex.Tara.BSInterface.BSInterface.ReviewTypes => this;
        Selnomex.Tara.BSInterface.Reviews.Methods Selnomex.Tara.BSInterface.BSInterface.Reviews => this;
        Selnomex.Tara.BSInterface.ServerInfo.Methods Selnomex.Tara.BSInterface.BSInterface.ServerInfo => this;
        Selnomex.Tara.BSInterface.Subjects.Methods Selnomex.Tara.BSInterface.BSInterface.Subjects => this;
        Selnomex.Tara.BSInterface.SystemConnector.Methods Selnomex.Tara.BSInterface.BSInterface.SystemConnector => this;
        Selnomex.Tara.BSInterface.SystemSettings.Methods Selnomex.Tara.BSInterface.BSInterface.SystemSettings => this;
        Selnomex.Tara.BSInterface.TrustedClients.Methods Selnomex.Tara.BSInterface.BSInterface.TrustedClients => this;
        Selnomex.Tara.BSInterface.UserTypes.Methods Selnomex.Tara.BSInterface.BSInterface.UserTypes => this;
        Selnomex.Tara.BSInterface.Workgroups.Methods Selnomex.Tara.BSInterface.BSInterface.Workgroups => this;

        public IReviewFlow GetReviewFlow(string reviewFlowName)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<IReviewFlow> GetReviewFlowsByFeature(Func<IReviewFlow, bool> predicate)
        {
            throw new NotImplementedException();
        }

        public CacheInfoDTO[] GetSystemCacheInformation(LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public void ClearSystemCache(LoginContext loginContext)
        {
            throw new NotImplementedException();
        }

        public bool AllowDoCloneReview(LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public bool AllowDoCloneTemplate(LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public CloneResult<int, IReadOnlyList<string>> CloneReview(LoginContext loginContext, CloneReviewParamsDTO cloneReviewParams)
        {
            throw new NotImplementedException();
        }

        public bool IsReviewTitleUnique(LoginContext loginContext, int reviewId, string title)
        {
            throw new NotImplementedException();
        }

        public bool CanEnterReview(LoginContext loginContext, int reviewId, int participantId)
        {
            throw new NotImplementedException();
        }

        public bool CanEnterReview(LoginContext loginContext, int reviewId, int participantId, int documentId)
        {
            throw new NotImplementedException();
        }

        public bool CanEnterReview(LoginContext loginContext, ReviewDTO review)
        {
            throw new NotImplementedException();
        }

        public bool CanViewReviewData(LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public LogFileDTO[] ListLogFiles(LoginContext loginContext, LogFileType logFileType)
        {
            throw new NotImplementedException();
        }

        public byte[] GetLogFileContent(LoginContext loginContext, string filename)
        {
            throw new NotImplementedException();
        }

        public void DeleteLogFile(LoginContext loginContext, string filename)
        {
            throw new NotImplementedException();
        }

        public IReadOnlyList<ReviewMetricsDTO> ListReviewMetrics(LoginContext loginContext, int workgroupId)
        {
            throw new NotImplementedException();
        }

        public int SaveReviewMetrics(LoginContext loginContext, ReviewMetricsDTO reviewMetricsDto)
        {
            throw new NotImplementedException();
        }

        public void SaveReviewMetricsSnapshot(LoginContext loginContext, int workgroupId, int reviewId)
        {
            throw new NotImplementedException();
        }

        public bool IsSysadminOrWorkgroupAdmin(LoginContext loginContext, int workgroupId)
        {
            throw new NotImplementedException();
        }

        public ReviewMetricsDTO GetReviewMetrics(LoginContext loginContext, int objectId)
        {
            throw new NotImplementedException();
        }

        public void DeleteReviewMetrics(LoginContext loginContext, int objectId)
        {
            throw new NotImplementedException();
        }

        public IReadOnlyList<ReviewMetricsValueDTO> ListReviewMetricsValues(LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public void SaveReviewMetricsValues(LoginContext loginContext, IReadOnlyList<ReviewMetricsValueDTO> reviewMetricsValues)
        {
            throw new NotImplementedException();
        }

        public bool HasEmptyMandatoryReviewMetrics(LoginContext loginContext, int reviewId)
        {
            throw new NotImplementedException();
        }

        public string TransformTitle(string title, string prefix, string suffix)
        {
            throw new NotImplementedException();
        }

        public IList<ParagraphDTO> GetAllParagraphsForReviewDocument(LoginContext loginContext, int reviewId, int documentId)
        {
            throw new NotImplementedException();
        }

        public ParagraphDTO GetParagraph(LoginContext loginContext, int paragraphObjectId)
        {
            throw new NotImplementedException();
        }

        public ParagraphDTO GetParagraph(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            throw new NotImplementedException();
        }

        public bool HasParagraph(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            throw new NotImplementedException();
        }

        public void AddParagraph(LoginContext loginContext, ParagraphDTO dto, bool isAddBefore)
        {
            throw new NotImplementedException();
        }

        public void DeleteParagraph(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            throw new NotImplementedException();
        }
    }
}
