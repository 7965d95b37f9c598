/*
 * Manages the records of external clients that may call web services, and checks incoming calls
 * against those records. The sysadmin-only methods list, fetch, save and delete records through
 * the business object layer, and each of them calls CheckSysadmin first. Validation hashes the raw
 * access key with Utils.MD5HashString and loads the matching record. It then requires the service
 * reference to match without regard to case, and the caller's address to fall within the stored
 * address list or IPv4 mask. EnableTrustedClient runs that check and then records the service
 * reference on the login context, which the LoginContext overload of ValidateTrustedClient
 * consults later.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon;
using TaraResources = Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource;

namespace Selnomex.Tara.BusinessServices
{
    public class TrustedClientManager
    {
        private BSManager _bsMgr;
        private RdbManager _rdbMgr;
        private BusinessObjectManager _businessObjectMgr;

        /// <summary>
        /// The RDB and business object managers are taken from bsMgr once, so every method here
        /// works through the same BSManager.
        /// </summary>
        public TrustedClientManager(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
            _rdbMgr = _bsMgr.RdbManager;
            _businessObjectMgr = _bsMgr.BusinessObjectManager;
        }

        /// <summary>
        /// Built-in title, key and service triples returned by GetPredefinedAccessKey, which looks
        /// them up by exact, case-sensitive title.
        /// </summary>
        private static readonly IReadOnlyCollection<(string title, string accessKey, string serviceRef)> PredefinedAccessKey = new List<(string title, string accessKey, string serviceRef)>
        {
            ("OfflineClient",   "<offline-client-access-key>", "services/taraws.asmx"),
            ("WordPlugin",      "<word-plugin-access-key>", "services/taraws.asmx")
        };

        public TrustedClient? GetTrustedClient(RdbTransaction? trans, int trustedClientId)
        {
            return (TrustedClient?)_businessObjectMgr.GetBusinessObject(trans, typeof(TrustedClient), trustedClientId);
        }

        /// <summary>
        /// Matches the AccessKey column against the given string, which AddQuotes wraps before it
        /// is joined into the filter expression; TrustedClientValid passes the MD5 hash here, not
        /// the raw key.
        /// </summary>
        public TrustedClient? GetTrustedClient(RdbTransaction? trans, string accessKey)
        {
            return (TrustedClient?) _businessObjectMgr.GetBusinessObject(trans, typeof(TrustedClient), "AccessKey=" + _rdbMgr.AddQuotes(accessKey));
        }

        public IList<TrustedClient> ListTrustedClients(RdbTransaction? trans)
        {
            IList<DataRecord> recordList = _bsMgr.DataStore.GetRecordList(trans, "TrustedClient", null, null);
            return _businessObjectMgr.RecordListToObjectList<TrustedClient>(recordList);
        }

        /// <summary>
        /// Reads with no transaction, and only after the sysadmin check has passed.
        /// </summary>
        public TrustedClientDTO[] ListTrustedClients(LoginContext? loginContext)
        {
            CheckSysadmin(loginContext);

            return BusinessObjectManager.BusinessObjectsToDtos<TrustedClientDTO>(ListTrustedClients(trans: null)).ToArray();
        }

        /// <summary>
        /// Returns null when no record has this id, instead of throwing.
        /// </summary>
        public TrustedClientDTO? GetTrustedClient(LoginContext? loginContext, int trustedClientId)
        {
            CheckSysadmin(loginContext);

            TrustedClient? tc = GetTrustedClient(trans: null, trustedClientId);

            if (tc == null)
            {
                return null;
            }

            return (TrustedClientDTO)tc.GetDto();
        }

        /// <summary>
        /// In offline mode this returns without any check; otherwise any failed check in
        /// TrustedClientValid becomes an ExttenalSystemAuthenticationFailure exception.
        /// </summary>
        public void ValidateTrustedClient(string accessKey, string ipAddress, string serviceRef)
        {
            if (_bsMgr.IsInOfflineMode())
            {
                return;
            }

            if (!TrustedClientValid(accessKey, ipAddress, serviceRef))
            {
                throw new TaraUserException(TaraUserExceptionCode.ExttenalSystemAuthenticationFailure, TaraResources.BSResource208, "");
            }
        }

        private bool TrustedClientValid(string accessKey, string ipAddress, string serviceRef)
        {
            if (accessKey == null)
            {
                return false;
            }

            // we look up by the MD5 because we store an MD5 hash of the key, not the key itself
            TrustedClient? trustedClient = GetTrustedClient(null, Utils.MD5HashString(accessKey));

            if (trustedClient == null)
            {
                return false;
            }

            // Both sides are lower-cased with the invariant culture, so "Services/TaraWS.asmx"
            // matches "services/taraws.asmx".
            if (trustedClient.ServiceRef.ToLower(CultureInfo.InvariantCulture) != serviceRef.ToLower(CultureInfo.InvariantCulture))
            {
                return false;
            }

            // A record with an empty address range accepts a caller from any address.
            if (!AddressInRange(ipAddress, trustedClient.IPAddress, trustedClient.Netmask))
            {
                return false;
            }

            return true;
        }

        [ExcludeFromCodeCoverage]
        public void ValidateTrustedClient(LoginContext loginContext, string serviceRef)
        {
            // The cast needs the concrete LoginContextImpl; any other LoginContext implementation
            // throws InvalidCastException here.
            LoginContextImpl loginContextImpl = (LoginContextImpl)loginContext;

            if (!loginContextImpl.ServiceRefEnabled(serviceRef))
            {
                throw new TaraUserException(TaraUserExceptionCode.ExttenalSystemAuthenticationFailure, TaraResources.BSResource271,
                                            TaraResources.BSResource272 + loginContext.ContextId + TaraResources.BSResource273 + serviceRef);
            }
        }

        [ExcludeFromCodeCoverage]
        public void EnableTrustedClient(string accessKey, LoginContext loginContext, string ipAddress, string serviceRef)
        {
            // This comes before AddServiceRef because it throws on failure, so a service reference
            // is added only for a client that has been validated.
            ValidateTrustedClient(accessKey, ipAddress, serviceRef);

            LoginContextImpl loginContextImpl = (LoginContextImpl)loginContext;

            loginContextImpl.AddServiceRef(serviceRef);
        }

        private bool AddressInRange(string stringToCheck, string? range, string netmask)
        {
            if (string.IsNullOrEmpty(range))
            {
                return true;
            }

            IPAddress stc = IPAddress.Parse(stringToCheck);
            IList<IPAddress> listofIPs = ParseAddressList(range);

            foreach (IPAddress aip in listofIPs)
            {
                if (aip.Equals(stc))
                {
                    return true;
                }

                // The mask is used only when the range holds exactly one entry and both addresses
                // are IPv4. In that case the loop ends on its first pass, either with false when
                // there is no netmask or with the mask comparison.
                if (listofIPs.Count == 1 && aip.AddressFamily == AddressFamily.InterNetwork && stc.AddressFamily == AddressFamily.InterNetwork)
                {
                    if (string.IsNullOrEmpty(netmask))
                    {
                        return false;
                    }

                    // IPAddress.Address packs all three IPv4 values the same way, so ANDing each
                    // with the mask keeps the same bytes of both addresses for comparison.
                    long ip1 = stc.Address;
                    long ip2 = aip.Address;
                    long cidrMask = IPAddress.Parse(netmask).Address;

                    return (ip1 & cidrMask) == (ip2 & cidrMask);
                }
            }

            return false;
        }

        /// <summary>
        /// An ObjectId of 0 creates a new record; any other id loads the existing one. Every input
        /// check runs before any field is assigned, so a rejected DTO leaves the object unchanged.
        /// Empty IPAddress and Netmask values pass IpAddressValid.
        /// </summary>
        public int SaveTrustedClient(LoginContext loginContext, TrustedClientDTO dto)
        {
            CheckSysadmin(loginContext);

            TrustedClient trustedClient;

            if (dto.ObjectId == 0)
            {
                trustedClient = (TrustedClient)_businessObjectMgr.CreateBusinessObject(typeof(TrustedClient));
            }
            else
            {
                trustedClient = GetTrustedClient(trans: null, dto.ObjectId)!;
            }

            if (!IpAddressValid(dto.IPAddress))
            {
                throw new TaraUserException(TaraUserExceptionCode.ParameterMissingOrInvalid, dto.IPAddress + TaraResources.BSResource274, null);
            }

            if (!IpAddressValid(dto.Netmask))
            {
                throw new TaraUserException(TaraUserExceptionCode.ParameterMissingOrInvalid, dto.Netmask + TaraResources.BSResource275, null);
            }

            if (string.IsNullOrEmpty(dto.ServiceRef))
            {
                throw new TaraUserException(TaraUserExceptionCode.NullParameter, TaraResources.ServiceRefMustNotBeBlank, null);
            }

            if (string.IsNullOrEmpty(dto.AccessKey))
            {
                throw new TaraUserException(TaraUserExceptionCode.NullParameter, TaraResources.BSResource276, null);
            }

            if (string.IsNullOrEmpty(dto.Title))
            {
                throw new TaraUserException(TaraUserExceptionCode.NullParameter, TaraResources.BSResource277, null);
            }

            trustedClient.Title = dto.Title;
            // The key is stored as the DTO supplies it, while TrustedClientValid matches this
            // column against the MD5 hash of the key a caller presents.
            trustedClient.AccessKey = dto.AccessKey;
            trustedClient.ServiceRef = dto.ServiceRef;
            trustedClient.IPAddress = dto.IPAddress;
            trustedClient.Netmask = dto.Netmask;

            trustedClient.UpdateInDb(null);

            // The ObjectId is read after UpdateInDb, so for a new record it is the id produced by
            // that write.
            return trustedClient.ObjectId;
        }

        /// <summary>
        /// The sysadmin check runs before the record is loaded, and the login context is passed on
        /// to DeleteFromDb.
        /// </summary>
        public void DeleteTrustedClient(LoginContext loginContext, int objectid)
        {
            CheckSysadmin(loginContext);
            TrustedClient? trustedClient = GetTrustedClient(trans: null, objectid);
            trustedClient!.DeleteFromDb(null, loginContext);
        }

        /// <summary>
        /// When no title matches, FirstOrDefault yields a default tuple, so the method returns a
        /// DTO whose fields are null rather than returning null.
        /// </summary>
        public TrustedClientDTO? GetPredefinedAccessKey(LoginContext loginContext, string code)
        {
            CheckSysadmin(loginContext);

            var qry = PredefinedAccessKey.FirstOrDefault(x => x.title == code);

            return new TrustedClientDTO() { Title = qry.title, AccessKey = qry.accessKey, ServiceRef = qry.serviceRef };
        }

        /// <summary>
        /// Each item from Utils.SplitString is parsed in turn, and the first malformed entry throws
        /// FormatException.
        /// </summary>
        public IList<IPAddress> ParseAddressList(string s)
        {
            return new List<IPAddress>(Utils.SplitString(s).Select(o => IPAddress.Parse(o)));
        }

        /// <summary>
        /// A null or empty string counts as valid, which lets the address and netmask fields stay
        /// blank. Only FormatException is caught and turned into false.
        /// </summary>
        public bool IpAddressValid(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return true;
            }

            try
            {
                ParseAddressList(s);
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Every method that takes a LoginContext and returns DTOs or changes records calls this
        /// first; without sysadmin rights it throws OperationNotPermitted.
        /// </summary>
        private void CheckSysadmin(LoginContext? loginContext)
        {
            if (!_bsMgr.IsSysAdmin(loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.OperationNotPermitted, TaraResources.BSResource278, null);
            }
        }

        // End of class

    }


    // End of namespace
}
