/*
 * A LoginContext that stands for a context kept by a SOAP web service and identified by a context
 * id. Most properties read through LoginContextDTO, which fetches the DTO from the service on
 * first use through the owning ProxyBSManager. It converts the result through _owner.Tc.Out and
 * keeps it until ClearCachedDTO drops it. The external session, user arguments, permission flags,
 * cloned contexts, validity flag and offline values are plain members that are set and read
 * locally.
 */
using System.Collections.Generic;
using System.Web.Services.Protocols;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.WSClient
{
    public class ProxyLoginContext : LoginContext
    { 
        private AbstractExternalSessionData _externalSession;
        private SubjectExtSourceDTO _subjectExtSourceDto=null;
        /// <summary>
        /// Id sent to the service to fetch this context's data; it is fixed at construction.
        /// </summary>
        private string _contextId;
        private ProxyBSManager _owner;
        /// <summary>
        /// Cached service result; it is null until the first read and again after ClearCachedDTO.
        /// </summary>
        private LoginContextDTO _loginContextDTO;
        private bool _contextValid;
        private LoginContext[] _clonedLoginContexts;

        public ProxyLoginContext(string contextId, ProxyBSManager owner)
        {
            _externalSession = null;
            _owner = owner;
            _contextId = contextId;
        }

        /// <summary>
        /// Each DTO-backed property may trigger a service call on first access. Properties that
        /// read a nested DTO's ObjectId throw NullReferenceException when that nested DTO is null.
        /// </summary>
        public int WorkgroupId
        {
            get { return LoginContextDTO.WorkgroupDTO.ObjectId; }
        }

        public WorkgroupDTO WorkgroupDTO
        {
            get { return LoginContextDTO.WorkgroupDTO; }
        }

        public string WorkgroupRole
        {
            get { return LoginContextDTO.WorkgroupRole; }
        }

        public string ComposeRole
        {
            get { return LoginContextDTO.ComposeRole; }
        }

        public int HomeWorkgroupId
        {
            get { return LoginContextDTO.HomeWorkgroupDTO.ObjectId; }
        }

        public WorkgroupDTO HomeWorkgroupDTO
        {
            get { return LoginContextDTO.HomeWorkgroupDTO; }
        }

        public string HomeWorkgroupRole
        {
            get { return LoginContextDTO.HomeWorkgroupRole; }
        }

        public int MasterLicenseWorkgroupId
        {
            get { return LoginContextDTO.MasterLicenseWorkgroupDTO.ObjectId; }
        }

        public WorkgroupDTO MasterLicenseWorkgroupDTO
        {
            get { return LoginContextDTO.MasterLicenseWorkgroupDTO; }
        }

        public string MasterLicenseWorkgroupRole
        {
            get { return LoginContextDTO.MasterLicenseWorkgroupRole; }
        }

        public int SubjectId
        {
            get { return LoginContextDTO.SubjectDTO.ObjectId; }
        }

        public SubjectDTO SubjectDTO
        {
            get { return LoginContextDTO.SubjectDTO; }
        }

        public SubjectExtSourceDTO SubjectExtSourceDTO => _subjectExtSourceDto;
        public LicenseFileDTO LicenseFileDTO
        {
            get { return LoginContextDTO.LicenseFileDTO; }
        }

        public LicenseFileDTO MasterLicenseFileDTO
        {
            get { return LoginContextDTO.MasterLicenseFileDTO; }
        }

        public string AuthenticatingSystemConnector
        {
            get { return LoginContextDTO.AuthenticatingSystemConnector; }
        }
    

        /// <summary>
        /// Starts null and holds only what a caller assigns; it is not part of the fetched DTO.
        /// </summary>
        public AbstractExternalSessionData ExternalSession
        {
            get { return _externalSession; }
            set { _externalSession = value; }
        }

        /// <summary>
        /// UserArg1, UserArg2, PermissionFlags and the offline values are auto-properties kept on
        /// this object only, starting as null.
        /// </summary>
        public string UserArg1 { get; set; }

        public string UserArg2 { get; set; }

        public string ContextId => _contextId;

        /// <summary>
        /// Reads through the LoginContextDTO property, so it fetches the context data if it has
        /// not been loaded yet or was cleared by ClearCachedDTO.
        /// </summary>
        public string CultureName => LoginContextDTO.CultureName;

        public LoginContext[] ClonedLoginContexts
        {
            get { return _clonedLoginContexts; }
            set { _clonedLoginContexts = value; }
        }

        public bool ContextValid
        {
            get { return _contextValid; }
            set { _contextValid = value; }
        }

        public string AuthenticationType => LoginContextDTO.AuthenticationType;

        public HashSet<string> PermissionFlags { get; set; }

        public UserTypeRuntimePermissionDTO UserTypePermission => LoginContextDTO.UserTypePermission;

        public object OfflineWebReviewDTOs { get; set; }

        public object OfflineWebReviewIds { get; set; }

        public object OfflineWebCacheTime { get; set; }

        /// <summary>
        /// The result of GetLoginContext is converted by _owner.Tc.Out and cast to LoginContextDTO.
        /// A SoapException from the fetch is replaced by whatever _owner.HandleSoapException
        /// returns, and that value is thrown.
        /// </summary>
        public LoginContextDTO LoginContextDTO
        {
            get
            {
                try
                {
                    if (_loginContextDTO ==null)
                    {
                        lock (this)
                        {
                            _loginContextDTO = (LoginContextDTO)_owner.Tc.Out(_owner.GetWS().GetLoginContext(_contextId));
                        }
                    }
                    return _loginContextDTO;
                }
                catch (SoapException e)
                {
                    throw _owner.HandleSoapException(e);
                }
            }
        }

        /// <summary>
        /// The next read of any DTO-backed property, CultureName included, fetches a fresh DTO from
        /// the service.
        /// </summary>
        public void ClearCachedDTO()
        {
            _loginContextDTO = null;
        }
        UserTypeRuntimePermissionDTO LoginContext.UserTypeRuntimePermission
        {
            get { throw new System.NotSupportedException(); }
        }
    }
}
