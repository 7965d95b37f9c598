using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.DirectoryServices;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using System.Runtime.InteropServices;
using Utils = Selnomex.Tara.Common.Utils;
using System.Web;

namespace Selnomex.Tara.DirectorySystemConnector
{
    /// <summary>
    ///     An abstract <see cref="ISystemConnector" />
    ///     impl that uses DirectoryServices as it's mechanism
    ///     for finding users
    /// </summary>
    public abstract class AbstractDirectoryService:AbstractSystemConnector, IImpersonateLogin, IPasswordLogin, IAuthenticator, IExternalGroupSync,IExternalUsers, IInjectedConfig
    {
        ///<summary>Code to indicate failure due to there being no matching object on the ldap server</summary>
        private const uint ADSI_ERR_THERE_IS_NO_SUCH_OBJECT_ON_THE_SERVER = 0x80072030;

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
 
        protected const string ImagePath = "../images/";

        private const String LdapPart = "LDAP://";
        private const String GcPart = "GC://";

        private int ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP = 4;

        [ThreadStatic]
        private static HashSet<string> GroupsBeingExpanded;

        protected OrderedDictionary LdapServers;

        protected string[] LdapRoots;

        /// <summary>
        ///     Name of the connector, used as the prefix
        ///     of the icon images
        /// </summary>
        protected abstract string CONNECTORNAME { get; }

        /// <summary>
        ///     Builds the login name used to bind to the
        ///     directory for the supplied subject
        /// </summary>
        /// <param name="subject"></param>
        /// <returns></returns>
        protected abstract string MarkupLoginName(SubjectExtSourceDTO subject);

        /// <summary>
        ///     Given a bool indicating whether a username has
        ///     been supplied or not, return the
        ///     <see cref="AuthenticationTypes" />
        ///     used for login.
        ///     Usually we would set AuthenticationTypes.Sealing to
        ///     encrypt the password over the wire but leave it
        ///     out for Microsoft AD
        /// </summary>
        /// <param name="hasUserName"></param>
        /// <returns></returns>
        protected abstract AuthenticationTypes GetAuthenticationType(bool hasUserName);

        /// <summary>
        ///     Given a <see cref="SearchResult" />
        ///     that contains the subject properties,
        ///     figure out whether this subject is active or
        ///     not
        /// </summary>
        /// <returns></returns>
        /// <param name="result"></param>
        protected abstract bool IsActiveSubject(SearchResult result);

        /// <summary>
        ///     The <see cref="ISystemConnector" />
        ///     name to display
        /// </summary>
        protected abstract string DisplayName { get; }

        /// <summary>
        ///     Name of the property that should be used to look up a subject/group
        ///     by it's guid 
        /// </summary>
        protected abstract String GetIdentityPropertyName { get; }

        /// <summary>
        ///     Takes the raw data returned from the LDAP query
        ///     for the subjects guid or group guid and converts
        ///     it to something that can be used by the consuming code
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected abstract String ProcessIdentityPropertyValue(Object value);

        /// <summary>
        ///     Works out the DN of the targeted object.
        ///     Can be prefixed with GC:// or LDAP:// - in
        ///     which case it's as is.  Otherwise
        ///     this function prefixes it with the server type
        ///     used by AD or OpenLDAP
        /// </summary>
        /// <param name="de"></param>
        /// <param name="extRef"></param>
        /// <returns></returns>
        protected abstract String FormObjectPath(DirectoryEntry de, String extRef);

        /// <summary>
        ///     If the object in question doesn't map
        ///     to any of the defined claim objects, this function
        ///     provides an impl specific fallback action
        ///     to return the object as a general <see cref="ExternalUserDTO" />.
        ///     Both the AD impl and the LDAP impl have functionality for
        ///     this
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        protected abstract ExternalUserDTO MapAsForeignPrincipal(SearchResult result);

        /// <summary>
        /// Name of the subclasses config file
        /// </summary>
        public abstract string ConfigFileName { get; }

        /// <summary>
        /// Common init activities that all impls need to do
        /// </summary>
        /// <param name="configfileName"></param>
        protected void InitDs(string configfileName)
        {
            Init(File.ReadAllText(configfileName));
        }


        /// <summary>
        ///     For the attributes we will use in the 
        ///     search, since we are using the updated_at
        ///     trick we need to overwrite this to specify
        ///     the additional attributes used by that
        ///     impl.
        /// </summary>
        /// <param name="searcher"></param>
        /// <param name="extSource"></param>
        public virtual void AddDefaultUserProperties(DirectorySearcher searcher, string extSource)
        {
            DirectoryServer ldapServer = GetDirectoryServer(extSource);
            foreach (UserObject uobj in ldapServer.Schema.UserObjects)
            {
                searcher.PropertiesToLoad.Add(uobj.MailAttribute);
                searcher.PropertiesToLoad.Add(uobj.NameAttribute);
                searcher.PropertiesToLoad.Add(uobj.UIDAttribute);
                searcher.PropertiesToLoad.Add("objectclass");
            }
        }

        /// <summary>
        ///     DirectoryEntries that result from a search have a
        ///     fully qualified path including the ldap/server part.
        ///     <para>If this is passed into a new DirectoryEntry then it will be used</para>
        ///     <para>as the SearchRoot rather than the SearchRoot configured</para>
        ///     <para>in the Server defintion, leading to 0 results being returned</para>
        ///     <para>This method strips the ldap/server part and returns the shorter path</para>
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public String StripAdsPath(String path)
        {
            // the scheme is matched in any case: some directory clients give the adspath as ldap://
            int ldap = path.IndexOf(LdapPart, StringComparison.OrdinalIgnoreCase);

            int gc = path.IndexOf(GcPart, StringComparison.OrdinalIgnoreCase);
            
            if (ldap == -1 && gc == -1) return path;

            int ind = ldap != -1 ? path.IndexOf("/", ldap + LdapPart.Length + 1, StringComparison.Ordinal) : path.IndexOf("/", ldap + GcPart.Length + 1, StringComparison.Ordinal);
            
            return path.Substring(ind + 1);
        }


        public String GetLdapServer(String path)
        {
            int ldap = path.IndexOf(LdapPart, StringComparison.OrdinalIgnoreCase);

            int gc = path.IndexOf(GcPart, StringComparison.OrdinalIgnoreCase);
            
            if (ldap == -1 && gc == -1) return path;

            int ind;

            if (ldap!=-1)
            {
                ind = path.IndexOf("/", ldap + LdapPart.Length + 1, StringComparison.Ordinal);
                return path.Substring(ldap, ind + 1);
            }
            ind = path.IndexOf("/", gc + GcPart.Length + 1, StringComparison.Ordinal);
            return path.Substring(gc, ind + 1);
        }


        /// <summary>
        ///     Internal helper method to do the actual query
        ///     for users using the supplied search criteria
        /// </summary>
        /// <param name="de"></param>
        /// <param name="searchFilter"></param>
        /// <returns></returns>
        protected ExternalUserDTO[] ExecuteUserQuery(DirectoryEntry de, string searchFilter, string extSource, SearchScope scope,
            bool showInactiveUsers)
        {
            Log.Debug("Search for users in extsource " + extSource + " using filter " + searchFilter);

            List<ExternalUserDTO> retVal = new List<ExternalUserDTO>();

            DirectorySearcher ds = DirectorySearcherFactory(extSource, de, searchFilter);
            ds.SearchScope = scope;
            AddDefaultUserProperties(ds, extSource);

                
            Log.Debug("ExecuteUserQuery: Running filter [" + searchFilter + "] for extsource " + extSource + " with a scope of " + scope);
            using (SearchResultCollection entries = ds.FindAll())
            {
            Log.Debug("ExecuteUserQuery: " + entries.Count + " entries found");

            foreach (SearchResult result in entries)
            {
                ExternalUserDTO userDto = MapFieldsToExternalUser(result, extSource);
                if (userDto != null)
                {
                    if (showInactiveUsers || userDto.Active)
                    {
                        Log.Debug("User " + userDto.SubjectRef +" from " + userDto.ExtSource + " active flag is " + userDto.Active);
                        retVal.Add(userDto);
                    } else {
                        Log.Debug("ExecuteUserQuery: User was inactive ");
                    }
                } else {
                    Log.Debug("ExecuteUserQuery: User mapping failed ");
                }
            }
            }
            return retVal.ToArray();
        }


        /// <summary>
        ///     Given the supplied objectclasses assume that the object
        ///     at hand is a claim object and find the associated mapping.
        ///     Important - if they both map to the same entry the one
        ///     that appears last in the list of UserObjects in the
        ///     <see cref="Schema"/> element takes precedence.
        /// </summary>
        /// <param name="extSource">ExtSourceDef name that defines which ldap server to connect to</param>
        /// <param name="objectclasses">
        ///     The objectclasses of the object found on the directory server.
        ///     i.e (organizationalPerson,person,user,ActiveDirectoryUser)
        /// </param>
        /// <returns></returns>
        public UserObject MapObjectclassToUserObject(string extSource, string[] objectclasses)
        {
            UserObject retVal = null;

            DirectoryServer ldapServer = GetDirectoryServer(extSource);
            UserObject[] userObjects = ldapServer.Schema.UserObjects;
            for (int i = 0; i < userObjects.Length; i++)
            {
                UserObject uobj = userObjects[i];
                if (objectclasses.Any(objectclass => string.Compare(uobj.Name, objectclass, true, CultureInfo.InvariantCulture) == 0))
                {
                    retVal = uobj;
                }
            }
            if (retVal == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.ActiveDirectoryDomainControllerNotSet, "Unable to load user object mapping for in LDAPSystemConnector", String.Join("'", objectclasses));
            }
            return retVal;
        }


        /// <summary>
        ///     Looks up the object with the specified extRef and
        ///     extSource and returns back a single
        ///     <see cref="SearchResult"/>.
        /// 
        ///     The searcher is set in BASE scope - i.e the entry
        ///     represented by the extRef must be an exact
        ///     match.
        /// </summary>
        /// <param name="extSource"></param>
        /// <param name="extRef"></param>
        /// <returns></returns>
        protected virtual SearchResult GetSingleObject(string extSource, string extRef)
        {
            return GetSingleObject(extSource, extRef, null);
        }


        protected virtual SearchResult GetSingleObject(string extSource, string extRef,string attributeScopedQuery)
        {
            DirectoryEntry de = GetContext(extSource);
            de.Path = FormObjectPath(de, extRef);
            DirectorySearcher ds = DirectorySearcherFactory(extSource, de);
            ds.SearchScope = SearchScope.Base;

            if (!String.IsNullOrEmpty(attributeScopedQuery))
            {
                ds.PropertiesToLoad.Add(attributeScopedQuery);
            }
            
            return FindOne(ds);
        }


        protected SearchResult FindOne(DirectorySearcher searcher)
        {
            try
            {
                Log.Debug("FindOne SearchRoot=" + searcher.SearchRoot.Path + " Filter=" + searcher.Filter);
                return searcher.FindOne();
            }
            catch (DirectoryServicesCOMException comException) when (comException.ErrorCode == unchecked((int)ADSI_ERR_THERE_IS_NO_SUCH_OBJECT_ON_THE_SERVER))
            {
                Log.Debug(comException);
                return null;

            }
            catch (COMException comException) when (comException.ErrorCode == unchecked((int)ADSI_ERR_THERE_IS_NO_SUCH_OBJECT_ON_THE_SERVER))
            {
                Log.Debug(comException);
                return null;
            }
        }

        public DirectoryServer[] ExtractDirectoryServerList(string configData)
        {
            ArrayList serverList;
            try
            {

                StringReader str = new StringReader(configData);
                XmlSerializer serializer = new XmlSerializer(typeof(DirectoryServerList));

                DirectoryServerList ldap = (DirectoryServerList) serializer.Deserialize(str);
                serverList = new ArrayList(ldap.Servers);
            }
            catch (Exception e)
            {
                Log.Debug("Unable to load config data", e);
                serverList = new ArrayList();
            }

            return (DirectoryServer[]) serverList.ToArray(typeof (DirectoryServer));
        }

        /// <summary>
        ///     Returns the appropriate LDAP server configured for this
        ///     login source.
        /// </summary>
        /// <param name="extSource"></param>
        /// <returns></returns>
        protected DirectoryServer GetDirectoryServer(string extSource)
        {
            string loginSource = ExtSourceObj.GetLoginSource(extSource);
            DirectoryServer retVal = (DirectoryServer) LdapServers[loginSource];
            Log.Debug("Using server " + retVal.Name);

            return retVal;
        }

        /// <summary>
        ///     Convert a given input string into one of the constants
        ///     defined in ReferralChasing.  If no referral mode is
        ///     set the default is NONE.
        /// </summary>
        /// <param name="extSource"></param>
        /// <returns></returns>
        protected ReferralChasingOption ReferralChasingMode(string extSource)
        {
            DirectoryServer ldapServer = GetDirectoryServer(extSource);
            if (string.IsNullOrEmpty(ldapServer.ReferralMode))
            {
                Log.Debug("No referral chasing mode set (ReferralMode was empty) - mode set to NONE");
                return ReferralChasingOption.None;
            }
            switch (ldapServer.ReferralMode.ToLower(CultureInfo.InvariantCulture))
            {
                case "all":
                    return ReferralChasingOption.All;
                case "subordinate":
                    return ReferralChasingOption.Subordinate;
                case "external":
                    return ReferralChasingOption.External;
                case "none":
                    return ReferralChasingOption.None;
            }
            Log.Warn("No referral chasing mode set - mode set to NONE");
            return ReferralChasingOption.None;
        }

        private bool IsGroupObject( string extSource, SearchResult user)
        {
            string objectclass = user.GetDirectoryEntry().SchemaClassName;

            DirectoryServer ldapServer = GetDirectoryServer(extSource);


            return ldapServer.Schema.GroupObjects.Any(gobj => gobj.Name == objectclass);
        }

        /// <summary>
        ///     Escapes the characters of a value that would change the
        ///     structure of an LDAP search filter, leaving wildcards intact
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value)) return value;

            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\':
                        sb.Append("\\5c");
                        break;
                    case '(':
                        sb.Append("\\28");
                        break;
                    case ')':
                        sb.Append("\\29");
                        break;
                    case '\0':
                        sb.Append("\\00");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The login method for this directory server
        /// </summary>
        /// <param name="subjectExtSourceDto"></param>
        /// <param name="password"></param>
        /// <param name="userArg1"></param>
        /// <param name="userArg2"></param>
        /// <param name="externalSession"></param>
        /// <returns></returns>
        public bool Login(SubjectExtSourceDTO subjectExtSourceDto, string password, string userArg1, string userArg2, out AbstractExternalSessionData externalSession)
        {
            String extSource = subjectExtSourceDto.ExtSource;
            String subjectRef = subjectExtSourceDto.SubjectRef;

            externalSession = null;
            try
            {
                if (String.IsNullOrEmpty(password)) {
                    throw new TaraUserException(TaraUserExceptionCode.ActiveDirectoryPasswordCannotBeBlank, "Password cannot be blank", "LDAP/AD requires a password" );
                }

                DirectoryEntry context = GetContext(extSource);
                context.Username = MarkupLoginName(subjectExtSourceDto);
                context.Password = password;

                DirectorySearcher directorySearcher = DirectorySearcherFactory(subjectExtSourceDto.ExtSource, context);
                directorySearcher.SearchScope = SearchScope.Base;
                AddDefaultUserProperties(directorySearcher, extSource);
                SearchResult result = directorySearcher.FindOne();

                Log.Debug("login: result is " + (result == null ? " null " : "not null"));
                
                return result != null;
            }
            catch(Exception e)
            {
                Log.Debug("Unable to log on user " + subjectRef + " in extsource " + extSource, e);
                return false;
            }
        }

        public override void Logout(LoginContext loginContext)
        {
            //nop
        }

        /// <summary>
        /// Finds users whose mail, login name or full name match the search text
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="extSource"></param>
        /// <param name="emailAddress"></param>
        /// <param name="userName"></param>
        /// <param name="fullName"></param>
        /// <param name="showInactiveUsers"></param>
        /// <returns></returns>
        public ExternalUserDTO[] FindExternalUsers(LoginContext loginContext, String extSource, String emailAddress, String userName, String fullName, Boolean showInactiveUsers)
        {
            Log.Debug("Searching for users in " + extSource + " using email=" + emailAddress + ",userName="+userName+",fullName="+fullName);

            DirectoryEntry de = GetContext(extSource);

            StringBuilder searchBuilder = new StringBuilder();

            UserObject[] userObjects = GetDirectoryServer(extSource).Schema.UserObjects;

            // Several user objects are joined in an OR; a single one is the filter on its own, as
            // "((&...))" is not a valid filter
            if (userObjects.Length > 1)
            {
                searchBuilder.Append("(|");
            }

            string searchValue = EscapeLdapFilterValue(emailAddress);

            for(int i = 0 ; i < userObjects.Length ; i++)
            {
                //this translates to "give me all users in the claims object of type <x> and the email address matches, or the username matches, or the fullname matches"
                String extractedSearchText = string.Format("(&(objectclass={0})(|({1}={2})({3}={2})({4}={2})))", userObjects[i].Name, userObjects[i].MailAttribute, searchValue, userObjects[i].UIDAttribute, userObjects[i].NameAttribute);
                searchBuilder.Append(extractedSearchText);                        
            }
            
            if (userObjects.Length > 1)
            {
                searchBuilder.Append(")");
            }
                    
            return ExecuteUserQuery(de, searchBuilder.ToString(), extSource, SearchScope.Subtree, showInactiveUsers);
        }

        /// <summary>
        /// Looks up a single user by its external reference
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="extSource"></param>
        /// <param name="extRef"></param>
        /// <returns></returns>
        public ExternalUserDTO GetExternalUser(LoginContext loginContext, String extSource, String extRef)
        {
            DirectoryEntry de = GetContext(extSource);
            de.Path = FormObjectPath(de, extRef);
            DirectorySearcher directorySearcher = DirectorySearcherFactory(extSource, de);
            directorySearcher.SearchScope = SearchScope.Base;

            AddDefaultUserProperties(directorySearcher, extSource);
            SearchResult result = FindOne(directorySearcher);

            Log.Debug("Looking for user: " + extRef + " in extSource " + extSource + "--" + result);

            if (result == null) return null;

            return MapFieldsToExternalUser(result, extSource);
        }


 
        public ExternalGroupDTO[] FindExternalGroups(LoginContext logincontext, String extSource, String groupName)
        {
            Log.Debug("Looking in extSource " + extSource + " for groups called " + groupName);
            List<ExternalGroupDTO> retVal = new List<ExternalGroupDTO>();


            GroupObject[] groupObjects = GetDirectoryServer(extSource).Schema.GroupObjects;
            foreach (GroupObject gobj in groupObjects)
            {
                retVal.AddRange(SearchForGroup(extSource, gobj, groupName));
            }
            return retVal.ToArray();
        }

        public override string PrettyPrintExtSource(string extSource, string extRef)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(DisplayName).Append(" ").Append(ExtSourceObj.GetLoginSource(extSource));
            return sb.ToString();
        }

        public override string DisplayIcons(string objectType, string textToDisplay, string extSource, string extRef, string ownerExtRef)
        {
            if (extRef == null || extRef.Trim().Length == 0)
            {
                return textToDisplay;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("<span title=\"").Append(extRef).Append("\">").Append(textToDisplay).Append("</span>")
                .Append("<img src=\"").Append(ImagePath).Append(CONNECTORNAME).Append("tree.gif").Append("\" alt=\"")
                .Append(PrettyPrintExtSource(extSource, extRef)).Append("\" class=\"icon\"/>");
            switch (objectType)
            {
                case "workgroup":
                    if (SysconUtils.IsLockedWorkgroup(extSource, extRef))
                    {
                        sb.Append("<img src=\"").Append(ImagePath).Append(CONNECTORNAME)
                            .Append("group.gif\" class=\"icon\" alt=\"Membership is managed in ")
                            .Append(PrettyPrintExtSource(extSource, extRef)).Append("\"/>");
                    }
                    break;
            }
            return sb.ToString();
        }

        private ExternalGroupDTO[] SearchForGroup(string loginSource, GroupObject gobj, string groupName)
        {
            DirectoryEntry de = GetContext(loginSource);

            StringBuilder searchBuilder = new StringBuilder();

            searchBuilder
                .Append("(&(objectclass=").Append(gobj.Name).Append(")(")
                .Append(gobj.NameAttribute).Append("=").Append(EscapeLdapFilterValue(groupName)).Append(")");
            if (gobj.FilterRestriction != null)
            {
                searchBuilder.Append("(").Append(gobj.FilterRestriction).Append(")");
            }
            searchBuilder.Append(")");

            DirectorySearcher ds = DirectorySearcherFactory(loginSource, de, searchBuilder.ToString());
            ds.SearchScope = SearchScope.Subtree;

            ds.PropertiesToLoad.Add(GetIdentityPropertyName);
            ds.PropertiesToLoad.Add(gobj.NameAttribute);

            using (SearchResultCollection entries = ds.FindAll())
            {
            Log.Debug(entries.Count + " groups found using " + gobj.Name + " and filter " + searchBuilder);

            return entries.Cast<SearchResult>()
                .Select(o => MakeExternalGroupDto(gobj, o)).ToArray();
            }
        }

        private ExternalGroupDTO MakeExternalGroupDto(GroupObject gobj, SearchResult sr)
        {
            ResultPropertyCollection props = sr.Properties;
            return new ExternalGroupDTO
            {
                Name = (string) props[gobj.NameAttribute][0],
                WorkgroupExtRef = ProcessIdentityPropertyValue(props[GetIdentityPropertyName][0])
            };
        }


        public string GetDefaultWorkgroupRole(LoginContext loginContext, string extSource)
        {
            return GetDirectoryServer(extSource).DefaultRole;
        }

        /// <summary>
        /// Returns the members of a particular group as an array of ExternalGroupMemberDTOs
        /// </summary>
        /// <param name="extSource"></param>
        /// <param name="extRef"></param>
        /// <returns></returns>
        public ExternalGroupMemberDTO[] GetExternalGroupMembers(LoginContext loginContext, string extSource, string extRef)
        {
            Log.Debug("Getting group members for " + extSource + " in a group called " + extRef);

            List<ExternalGroupMemberDTO> retVal = new List<ExternalGroupMemberDTO>();

            SearchResult groupEntry = GetSingleObject(extSource, extRef);
            if (groupEntry == null)
            {
                throw new TaraException("GetExternalGroupMembers: group " + extSource + "/" + extRef + " does not exist");
            }
            string objectName = groupEntry.GetDirectoryEntry().SchemaClassName;
            UserObject[] userObjects = GetDirectoryServer(extSource).Schema.UserObjects;
            GroupObject[] groupObjects = GetDirectoryServer(extSource).Schema.GroupObjects;

            GroupObject gobj = groupObjects.FirstOrDefault(go => string.Compare(go.Name, objectName, true, CultureInfo.InvariantCulture) == 0);
            if (gobj == null)
            {
                throw new TaraException("Unable to load group object mapping for in LDAPSystemConnector for objectclass=" + groupEntry.GetDirectoryEntry().SchemaClassName);
            }
            Log.Debug("GetGroupMembers:gobj is " + gobj.Name);

            string workgroupExtRef = (string)groupEntry.Properties[gobj.NameAttribute][0];


            // There are three methods to retrieving members, MemberAttribute, SearchScope and Objectclass
            GroupMembership[] gms = gobj.Membership;
            for (int i = 0; i < gms.Length; i++)
            {
                GroupMembership gm = gms[i];
                if (gm.SearchScope != null)
                {
                    //ldap_scope is defined in the config dto, so we need to cast it over to a .net scope
                    Log.Debug("AbstractDirectoryServices: gm.SearchScope=" + gm.SearchScope);
                    SearchScope searchScope = SearchScope.Subtree;
                    if (string.Compare(gm.SearchScope, SearchScope.OneLevel.ToString(), true,
                            CultureInfo.InvariantCulture) == 0)
                    {
                        searchScope = SearchScope.OneLevel;
                    }

                    // We need to do a search for each objectclass
                    DirectoryEntry de = GetContext(extSource);
                    de.Path = FormObjectPath(de, extRef);
                    foreach (UserObject uobj in userObjects)
                    {
                        retVal.AddRange(ExecuteUserQuery(de, "(objectclass=" + uobj.Name + ")", extSource,searchScope,false).Select(externalUser => new ExternalGroupMemberDTO
                        {
                            ExtSource = externalUser.ExtSource,
                            ExtRef = externalUser.ExtRef
                        }));
                    }
                }
                else if (gm.MemberAttribute != null)
                {
                    // We receive an array of DN's in gm.MemberAttribute
                    // Given this is an array listing, we need to read the directory entries listed in the array

                    if (groupEntry.Properties.PropertyNames == null)
                    {
                        Log.Debug("No properties returned from member search!");
                        continue;
                    }



                    String[] propertyNames =new String[groupEntry.Properties.PropertyNames.Count];

                    groupEntry.Properties.PropertyNames.CopyTo(propertyNames, 0);
                    if (Log.IsDebugEnabled)
                    {

                        DumpObjectAttributes(groupEntry.GetDirectoryEntry(), groupEntry.Properties);
                    }


                    Log.Debug("AbstractDirectoryServices: gm.MemberAttribute=" + gm.MemberAttribute);
               
                    //AD attempts to resolve link attributes across servers when sending back OU's - but in doing so it might return a different
                    //key to the one we queried, so check for these
                    String rangedProperty = propertyNames.SingleOrDefault(t => t.Contains(gm.MemberAttribute + ";range="));
                    String lastProperty = string.IsNullOrEmpty(rangedProperty) ? gm.MemberAttribute : rangedProperty;

                    //by default we dont care about the servername, but if its a global catalog connection into a domain LOCAL group (which are only visible on the domain controller)
                    //then we need to re-issue the request to the server directly.  

                    //The indicator for a domain  local group is the value of the group type - and bit 4 (ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP) will be set
                    DirectoryEntry adsContext = GetContext(extSource);
                    Log.Debug("Using path " + adsContext.Path );
                    bool domainLocalGroup = false;

                    if (groupEntry.Properties.Contains("groupType"))
                    {
                        int adsGroupType = (int)groupEntry.Properties["groupType"][0];
                        Log.Debug("ADSgroup type is " + adsGroupType + " == " + ((adsGroupType & ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP) == ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP));
                        domainLocalGroup = (adsGroupType & ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP) == ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP;
                    }
                    
                    //short circuit - if there is no grouptype property then its an openldap server - dc's (not gc servers) will answer this, so we can only be talking to the GC.
                    if (adsContext.Path.StartsWith("GC") & domainLocalGroup)
                    {
                        String dn = (string)groupEntry.Properties["distinguishedname"][0];

                        if (string.IsNullOrEmpty(dn))
                        {
                            throw new TaraException("Failed to get dn for for object with a extref of " + extRef);
                        }

                        adsContext.Path = LdapPart + dn;
                        Log.Debug("Searching object path "+adsContext.Path+" using serverless binding");
                        DirectorySearcher searcher = DirectorySearcherFactory(extSource, adsContext);
                        searcher.SearchScope = SearchScope.Base;

                        groupEntry = FindOne(searcher);

                        if(groupEntry==null)
                        {
                            throw new TaraException("Failed to single object for for object with a extref of " + extRef + " and a DN of " + dn);
                        }
                        Log.Debug("Got a single object for for object with a extref of " + extRef + " and a DN of " + dn);
                    }

                //AD attempts to resolve link attributes across servers when sending back OU's - but in doing so it might return a different
                //key to the one we queried, ie its queried (gm.MemberAttribute=member) but it will return
                //the current server as (gm.MemberAttribute=<unspecified>) then all other links  would be returned as (gm.MemberAttribute;range=0-1500)
                //each time we have to query for them.
               
                    if (!string.IsNullOrEmpty(lastProperty))
                    {
                        int low = 0;
                        while (true)
                        {
                            Log.Debug("Loading object from dn " + groupEntry.Path);
                            Log.Debug("Group "+ gobj.Name +" has " + groupEntry.Properties[lastProperty].Count + " members");
                            foreach (string subjectDn in groupEntry.Properties[lastProperty])
                            {
                                // Given an individual DN within the group, we need to retrieve the RDN to create a system connector DTO
                                Log.Debug("Getting AD details for member " + subjectDn);

                                SearchResult user = GetSingleObject(extSource, subjectDn);
                                Log.Debug("User " + (user == null ? "is null" : "is not null"));
                                if (user != null && IsGroupObject(extSource,user))
                                {
                                    Log.Debug("Current object is group - start getting sub-group members ");
                                    HashSet<string> expanding = GroupsBeingExpanded ?? (GroupsBeingExpanded = new HashSet<string>(StringComparer.OrdinalIgnoreCase));
                                    if (expanding.Add(subjectDn))
                                    {
                                        try
                                        {
                                            retVal.AddRange(GetExternalGroupMembers(loginContext, extSource, subjectDn));
                                        }
                                        finally
                                        {
                                            expanding.Remove(subjectDn);
                                        }
                                    }
                                    Log.Debug("Current object is group - done getting sub-group members ");
                                }
                                else
                                {
                                    ExternalUserDTO externalUser = MapFieldsToExternalUser(user, extSource);
                                    if (externalUser != null)
                                    {
                                        retVal.Add(new ExternalGroupMemberDTO
                                        {
                                            ExtSource = externalUser.ExtSource,
                                            ExtRef = externalUser.ExtRef
                                        });
                                    }
                                    else
                                    {
                                        Log.Debug("Map failed for DN=" + subjectDn);
                                    }
                                }

                            }
                            //if the *,range is empty, we've loaded it all
                            if (!string.IsNullOrEmpty(rangedProperty))
                            {
                                //if its the last entry (range=X-*) then stop
                                if (rangedProperty.Contains("*")) break;
                                //Otherwise process more entries
                                int count = groupEntry.Properties[lastProperty].Count;
                                low += count;
                                //format is member:range=0-1500 etc
                                String attributeScopedQuery = string.Format("{0};range={1}-{2}",gm.MemberAttribute,low,low+count);
                                groupEntry = GetSingleObject(extSource, extRef, attributeScopedQuery);

                                propertyNames = new String[groupEntry.Properties.PropertyNames.Count];

                                groupEntry.Properties.PropertyNames.CopyTo(propertyNames, 0);
                                rangedProperty = propertyNames.Single(t => t.Contains(gm.MemberAttribute + ";range="));
                                lastProperty = string.IsNullOrEmpty(rangedProperty) ? gm.MemberAttribute : rangedProperty;
                            } else
                            {
                                break;
                            }
                        }
                    }
                }
                else if(gm.MembershipObjectAttribute!=null && gm.MembershipObject!=null)
                {
                    Log.Debug("AbstractDirectoryServices: gm.MembershipObjectAttribute=" + gm.MembershipObjectAttribute + ",gm.MembershipObject=" + gm.MembershipObject);

                    DirectoryEntry de = GetContext(extSource);

                    //this search string looks for something like (&(objectclass=account)(dn=5))
                    retVal.AddRange(ExecuteUserQuery(de, string.Format("(&(objectclass={0})({1}={2}))", gm.MembershipObject, gm.MembershipObjectAttribute, EscapeLdapFilterValue(workgroupExtRef).Replace("*", "\\2a")), extSource, SearchScope.Subtree,false).Select(externalUser => new ExternalGroupMemberDTO
                    {
                        ExtSource = externalUser.ExtSource,
                        ExtRef = externalUser.ExtRef
                    }));

                }
            }

            Log.Debug("GetGroupMembers return " + retVal.Count + " entries");
            return retVal.ToArray();
        }

        public void Init(string configurationData)
        {
            InitDto();
            if (LdapServers != null) return;
            LdapServers = new OrderedDictionary();
            DirectoryServer[] ldapServers = ExtractDirectoryServerList(configurationData);
            foreach (DirectoryServer ldapServer in ldapServers)
            {
                LdapServers.Add(ldapServer.Name, ldapServer);
            }
            LdapRoots = new string[LdapServers.Count];
            LdapServers.Keys.CopyTo(LdapRoots, 0);
        }

        public DirectoryEntry GetContext(String extSource) {
            DirectoryServer ldapServer = (DirectoryServer) LdapServers[ExtSourceObj.GetLoginSource(extSource)];
            DirectoryEntry context = new DirectoryEntry {Path = ldapServer.Path};

            ServerAdmin serverAdmin = ldapServer.ServerAdmin;
            if (serverAdmin != null && serverAdmin.LoginName != null && serverAdmin.Password != null)
            {
                context.Username = serverAdmin.LoginName;
                context.Password = Utils.SymDecrypt(serverAdmin.Password,"SERVER_ADMIN_PASSWORD_KEY");
                context.AuthenticationType = GetAuthenticationType(true);
            }
            else
            {
                context.AuthenticationType = GetAuthenticationType(false);
            }
            bool reqSSL;
            bool.TryParse(ldapServer.RequireSSL, out reqSSL);
            if (reqSSL)
            {
                context.AuthenticationType |= AuthenticationTypes.Encryption;
            }
            Log.Debug("GetContext will use path " + context.Path);

            return context;
        }


        /// <summary>
        ///     Transform a DirectoryEntry SearchResult into an
        ///     ExternalUserDto.
        ///     
        ///     There are 4 attributes that are declaratively mapped
        ///     by config -
        ///     
        ///     <para>+ displayName - this comes from the nameAttribute on the userObject {name}</para>
        ///     <para>+ userPrincipalName - this comes from the uidAttribute on the userObject {uid}</para>
        ///     <para>+ mail - this comes from the mail attribute on the userObject {mail}</para>
        ///     <para>+ identity - this comes from the identity property of the impl</para>
        /// </summary>
        /// <param name="result"></param>
        /// <param name="extSource"></param>
        /// <returns></returns>
        public ExternalUserDTO MapFieldsToExternalUser(SearchResult result, string extSource)
        {
            try
            {

                ExternalUserDTO retVal = new ExternalUserDTO();

                ResultPropertyCollection props = result.Properties;

                string[] objectClasses = new String[props["objectclass"].Count];
                props["objectclass"].CopyTo(objectClasses, 0);

                UserObject uobj = null;

                try
                {
                    uobj = MapObjectclassToUserObject(extSource, objectClasses);
                }
                catch(Exception e)
                {
                    Log.Debug("Unable to load mapping for objectclasses" + String.Join(",", objectClasses) ,e);
                }
                if (uobj == null)
                {
                    Log.Debug("objectclass not a user " + String.Join(",", objectClasses) );
                    return MapAsForeignPrincipal(result);
                }

                object name = props[uobj.NameAttribute][0];
                string subName;

                byte[] nameAsByteArrayUtf8 = name as byte[];
                if (nameAsByteArrayUtf8 != null)
                {
                    subName = Encoding.UTF8.GetString(nameAsByteArrayUtf8);

                }
                else
                {
                    subName = (string) name;
                }

                retVal.ExtSource = extSource;
                retVal.ExtRef = ProcessIdentityPropertyValue(props[GetIdentityPropertyName][0]);
                retVal.FullName = subName;

                ResultPropertyValueCollection mail = props[uobj.MailAttribute];
                if (mail.Count == 0)
                {
                    Log.Warn("user with GUID "+retVal.ExtRef+" name "+retVal.FullName+" has no email address - treated as if they didn't exist");
                    return null;
                }
                retVal.MailAddress = (string)mail[0];

                ResultPropertyValueCollection uIDAttributesTemp = props[uobj.UIDAttribute];
                if (uIDAttributesTemp.Count == 0)
                {
                    Log.Warn("user with GUID " + retVal.ExtRef + " name " + retVal.FullName + " has no login name - treated as if they didn't exist");
                    return null;
                }
                retVal.SubjectRef = (string)uIDAttributesTemp[0];

                retVal.Active = IsActiveSubject(result);
                return retVal;
            }
            catch (Exception e)
            {
                Log.Debug("Mapsubject failed with error", e);
                return null;
            }
        }


        /// <summary> Use this method when debugging to see what is coming out of Active Directory in a nicer
        /// form.</summary>
        /// <param name="cde"></param>
        /// <param name="props"></param>
        private void DumpObjectAttributes(DirectoryEntry cde, ResultPropertyCollection props)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Objectclass=").Append(cde.SchemaClassName).Append("\r\n");
            sb.Append("Path=").Append(cde.Path).Append("\r\n");

            if (props.PropertyNames != null)
            {
                foreach (string propName in props.PropertyNames)
                {

                    for (int i = 0; i < props[propName].Count; i++)
                    {
                        sb.Append(propName + ":");
                        if (string.Compare(propName, "objectguid", true, CultureInfo.InvariantCulture) == 0)
                        {
                            Guid g = new Guid((byte[])(props[propName][i]));
                            sb.Append(g.ToString());
                        }
                        else
                        {
                            sb.Append(props[propName][i]);
                        }
                        sb.Append("\r\n");
                    }

                }

            }
            sb.Append("==========================\r\n");
            Log.Debug(sb);
        }


        public DirectorySearcher DirectorySearcherFactory(String extSource, DirectoryEntry de) {
            return new DirectorySearcher(de) {
                ReferralChasing = ReferralChasingMode(extSource)
            };
        }


        /// <summary>
        ///     Returns a <see cref="DirectorySearcher"/> for the supplied context
        ///     and search filter
        /// </summary>
        /// <param name="extSource"></param>
        /// <param name="de"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        protected  DirectorySearcher DirectorySearcherFactory(String extSource, DirectoryEntry de,
                                                              String searchText)
        {
            return new DirectorySearcher(de, searchText) { ReferralChasing = ReferralChasingMode(extSource) };
        }


        public AbstractExternalSessionData ImpersonateUser(string extSource, string userName, string userArg1, string userArg2, AbstractExternalSessionData incomingExternalSession)
        {
            return new StringExternalSession(extSource, userName);
        }
        public AbstractExternalSessionData LoginSysadmin(string extSource)
        {
            return new StringExternalSession(extSource, "Sysadmin");
        }

        public void LogoutSysadmin(string extSource, AbstractExternalSessionData externalSession) {
            //nop
        }


        public void Init(Authenticator config, string configDir)
        {
            Log.Debug("ActiveDirectoryLogin init: " + config.Name);
        }

        public void AddLoginMethod(SystemConnectorCommon.Config.LoginMethod lm)
        {
            Log.Debug("AbstractDirectoryConnector AddLoginMethod:"+lm.ExtSource);
        }

        /// <summary>
        ///     Given the supplied extRef, it is expected to return
        ///     an <see cref="ExternalGroupDTO"/> of the requested group
        /// </summary>
        /// <param name="extSource">Group externalSource</param>
        /// <param name="extRef">Group externalRef</param>
        /// <returns>The corresponding <see cref="ExternalGroupDTO"/></returns>
        public ExternalGroupDTO GetExternalGroupFromExtRef(LoginContext logincontext, string extSource, string extRef)
        {
            Log.Debug("GetGroupNameFromExtRef " + extSource + " in a group called " + extRef);

            SearchResult sr = GetSingleObject(extSource, extRef);
            if (sr == null)
            {
                Log.Debug("Attempted to search for a group with the extRef " + extRef + " in the extSource " + extSource + " but it wasn't found");
                return null;
            }
            string objectName = sr.GetDirectoryEntry().SchemaClassName;

            // Workout group name
            GroupObject[] groupObjects = GetDirectoryServer(extSource).Schema.GroupObjects;
            GroupObject gobj = groupObjects.FirstOrDefault(go => string.Compare(go.Name, objectName, true, CultureInfo.InvariantCulture) == 0);
            if (gobj == null)
            {
                Log.Warn("Unable to load group object mapping for in AbstractSystemConnector for objectclass=" + sr.GetDirectoryEntry().SchemaClassName);
                return null;
            }
            Log.Debug("GetGroupNameFromExtRef:gobj is " + gobj.Name);
            return new ExternalGroupDTO
            {
                Name = (string) sr.Properties[gobj.NameAttribute][0],
                WorkgroupExtRef = extRef
            };
        }

        public void RedirectAfterLogout(HttpContextBase context)
        {

        }
    }
}
