/*
 * Exposes the remote review service's operations as ordinary C# methods on a partial SOAP client
 * class derived from SoapHttpClientProtocol. Each synchronous method puts its arguments into an
 * object array in declaration order and passes it, with the operation name, to the inherited
 * Invoke, which blocks until the reply has been read. Methods with a return type then cast element
 * 0 of the result array to that type, and void methods ignore the result. Most calls take a
 * loginContextId string that the caller supplies every time, and a smaller set takes an accessKey
 * instead. These methods keep no state of their own. ListChildReviews is the exception: it starts
 * with InvokeAsync and finishes through a cached callback that raises the
 * ListChildReviewsCompleted event.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The SOAP action and namespaces tie this method to one server operation. Literal use with
        /// Wrapped style makes the request body a single element named after the operation, whose
        /// child elements are the parameters in the order handed to Invoke. Every synchronous
        /// method below repeats this pattern with its own action.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetAutoRefreshRate", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetAutoRefreshRate(string loginContextId) {
            // Invoke finds the operation metadata by this string, so it must match the C# method
            // name exactly. If one is renamed without the other, the lookup fails at run time, not
            // at compile time.
            object[] results = this.Invoke("GetAutoRefreshRate", new object[] {
                        loginContextId});
            // Index 0 of results holds the deserialized return value. The cast unboxes it, so it
            // expects a boxed int there. A null at this position would make the unboxing cast
            // throw NullReferenceException rather than give 0.
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CanSendEmailsForReview", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CanSendEmailsForReview(string loginContextId, int reviewId) {
            // Elements must stay in the same order as the method parameters, because Invoke
            // matches them to the parameter list by position, not by name.
            object[] results = this.Invoke("CanSendEmailsForReview", new object[] {
                        loginContextId,
                        reviewId});
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CanSendEmailsForUser", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CanSendEmailsForUser(string loginContextId, int subjectId) {
            object[] results = this.Invoke("CanSendEmailsForUser", new object[] {
                        loginContextId,
                        subjectId});
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CanSendEmailsForWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CanSendEmailsForWorkgroup(string loginContextId, int workgroupId) {
            object[] results = this.Invoke("CanSendEmailsForWorkgroup", new object[] {
                        loginContextId,
                        workgroupId});
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CanSendEmailsForRootWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CanSendEmailsForRootWorkgroup() {
            // A parameterless operation still gets an explicit empty array, so Invoke has a
            // parameter list of length 0 to serialize.
            object[] results = this.Invoke("CanSendEmailsForRootWorkgroup", new object[0]);
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CanSendPasswordEmailsForRootWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CanSendPasswordEmailsForRootWorkgroup() {
            object[] results = this.Invoke("CanSendPasswordEmailsForRootWorkgroup", new object[0]);
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SupportMailAddressForRootWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SupportMailAddressForRootWorkgroup() {
            object[] results = this.Invoke("SupportMailAddressForRootWorkgroup", new object[0]);
            // A reference cast passes null through, so if the reply carries no value this returns
            // null instead of throwing. The int and bool methods differ here, because their
            // unboxing casts would throw on null.
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SystemMailAddressForRootWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SystemMailAddressForRootWorkgroup() {
            object[] results = this.Invoke("SystemMailAddressForRootWorkgroup", new object[0]);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetCommentCategory", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetCommentCategory(string loginContextId, int reviewId) {
            object[] results = this.Invoke("GetCommentCategory", new object[] {
                        loginContextId,
                        reviewId});
            // Casting to string[] lets a null array through unchanged, so callers can see null as
            // well as an empty or filled array.
            return ((string[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetCapacity", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetCapacity(string loginContextId, int reviewId) {
            object[] results = this.Invoke("GetCapacity", new object[] {
                        loginContextId,
                        reviewId});
            return ((string[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetOpinion", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetOpinion(string loginContextId, int reviewId) {
            object[] results = this.Invoke("GetOpinion", new object[] {
                        loginContextId,
                        reviewId});
            return ((string[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetAcceptCommentReasons", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetAcceptCommentReasons(string loginContextId, int reviewId) {
            object[] results = this.Invoke("GetAcceptCommentReasons", new object[] {
                        loginContextId,
                        reviewId});
            return ((string[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetCloseCommentReasons", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetCloseCommentReasons(string loginContextId, int reviewId) {
            object[] results = this.Invoke("GetCloseCommentReasons", new object[] {
                        loginContextId,
                        reviewId});
            return ((string[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListReviewActivity", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsDTO[] ListReviewActivity(string loginContextId, int participantId) {
            object[] results = this.Invoke("ListReviewActivity", new object[] {
                        loginContextId,
                        participantId});
            return ((SettingsDTO[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/UpdateReviewActivity", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateReviewActivity(string loginContextId, int participantId, int activityType, System.DateTime dateTime) {
            // dateTime is written in XmlSerializer's dateTime format, which follows the value's
            // Kind: Local values carry an offset, Utc values end in Z, and Unspecified values
            // carry neither. The Kind the caller sets therefore changes what the server receives.
            // The result array is discarded because the operation returns nothing.
            this.Invoke("UpdateReviewActivity", new object[] {
                        loginContextId,
                        participantId,
                        activityType,
                        dateTime});
        }
        
        /// <summary>
        /// The return attribute below declares the reply element as base64Binary. The payload
        /// therefore arrives as base64 text, and the serializer decodes it into the byte array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DownloadOfflineDataPackagePart", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] DownloadOfflineDataPackagePart(string loginContextId, int indexOfChunk, int totalNumberOfChunk, string guid) {
            // No range check is done locally. For example, an index of 5 with a total of 3 is sent
            // exactly as given, and any rejection comes back from the server as an exception from
            // Invoke.
            object[] results = this.Invoke("DownloadOfflineDataPackagePart", new object[] {
                        loginContextId,
                        indexOfChunk,
                        totalNumberOfChunk,
                        guid});
            return ((byte[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteOfflineDataPackage", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteOfflineDataPackage(string loginContextId, string guid) {
            this.Invoke("DeleteOfflineDataPackage", new object[] {
                        loginContextId,
                        guid});
        }
        
        /// <summary>
        /// Also base64Binary on the reply, but here the whole payload comes back in a single call.
        /// The full byte array is held in memory at once, unlike the indexed download above.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetOfflineClientWeb", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetOfflineClientWeb(string loginContextId) {
            object[] results = this.Invoke("GetOfflineClientWeb", new object[] {
                        loginContextId});
            return ((byte[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetSystemConnectorDTO", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SystemConnectorDTO GetSystemConnectorDTO(string accessKey, string sysconname) {
            object[] results = this.Invoke("GetSystemConnectorDTO", new object[] {
                        accessKey,
                        sysconname});
            return ((SystemConnectorDTO)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsLockedWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsLockedWorkgroup(string accessKey, string sysconname, string extSource, string extRef) {
            object[] results = this.Invoke("IsLockedWorkgroup", new object[] {
                        accessKey,
                        sysconname,
                        extSource,
                        extRef});
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/PrettyPrintExtSource", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string PrettyPrintExtSource(string accessKey, string sysconname, string extSource, string extRef) {
            object[] results = this.Invoke("PrettyPrintExtSource", new object[] {
                        accessKey,
                        sysconname,
                        extSource,
                        extRef});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DisplayIcons", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DisplayIcons(string accessKey, string sysconname, string objectType, string textToDisplay, string extSource, string extRef, string ownerExtRef) {
            // objectType travels as a plain string in this call. Nothing in this method converts
            // it to or from the ObjectType enum, so any text the caller supplies is sent.
            object[] results = this.Invoke("DisplayIcons", new object[] {
                        accessKey,
                        sysconname,
                        objectType,
                        textToDisplay,
                        extSource,
                        extRef,
                        ownerExtRef});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetContent", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileContentDTO GetContent(string loginContextId, string extSource, string extRef) {
            object[] results = this.Invoke("GetContent", new object[] {
                        loginContextId,
                        extSource,
                        extRef});
            return ((FileContentDTO)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SyncWorkgroups", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] SyncWorkgroups(string loginContextId, string extSource, int[] workgroupids, bool syncAllUsersFromExtSource, bool useQueue) {
            // Five parameters are packed in signature order. Adding or reordering parameters
            // requires the same change in this array, or the server receives mismatched values.
            object[] results = this.Invoke("SyncWorkgroups", new object[] {
                        loginContextId,
                        extSource,
                        workgroupids,
                        syncAllUsersFromExtSource,
                        useQueue});
            return ((string[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsInOfflineMode", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsInOfflineMode(string accessKey) {
            object[] results = this.Invoke("IsInOfflineMode", new object[] {
                        accessKey});
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetWorkgroupMember1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupMemberDTO GetWorkgroupMember1(string loginContextId, int subjectid, int workgroupid) {
            object[] results = this.Invoke("GetWorkgroupMember1", new object[] {
                        loginContextId,
                        subjectid,
                        workgroupid});
            return ((WorkgroupMemberDTO)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/RenderWorkgroupNames", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupDTO[] RenderWorkgroupNames(string loginContextId, WorkgroupDTO[] workgroups) {
            object[] results = this.Invoke("RenderWorkgroupNames", new object[] {
                        loginContextId,
                        workgroups});
            return ((WorkgroupDTO[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/FindExternalUsers", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ExternalUserDTO[] FindExternalUsers(string loginContextId, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers) {
            // Six values, five of them strings, so their order is the only thing keeping
            // emailAddress, userName and fullName apart on the wire.
            object[] results = this.Invoke("FindExternalUsers", new object[] {
                        loginContextId,
                        extSource,
                        emailAddress,
                        userName,
                        fullName,
                        showInactiveUsers});
            return ((ExternalUserDTO[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsSelleTraLicensedForUser", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsSelleTraLicensedForUser(string loginContextId, int subjectId) {
            object[] results = this.Invoke("IsSelleTraLicensedForUser", new object[] {
                        loginContextId,
                        subjectId});
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsSelleTraLicensedForWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsSelleTraLicensedForWorkgroup(string loginContextId, int workgroupId) {
            object[] results = this.Invoke("IsSelleTraLicensedForWorkgroup", new object[] {
                        loginContextId,
                        workgroupId});
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/Login1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Login1(string accessKey, string connectorContext, string username, string password, string userArg1, string userArg2, string authenticator) {
            // The seven strings must stay in signature order. Because they share one type, a
            // mix-up compiles and fails only at the server.
            object[] results = this.Invoke("Login1", new object[] {
                        accessKey,
                        connectorContext,
                        username,
                        password,
                        userArg1,
                        userArg2,
                        authenticator});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/Login2", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Login2(string accessKey, string extSource, string authenticator, string token) {
            object[] results = this.Invoke("Login2", new object[] {
                        accessKey,
                        extSource,
                        authenticator,
                        token});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/LoginAs", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string LoginAs(string accessKey, string loginContextId, int subjectid) {
            object[] results = this.Invoke("LoginAs", new object[] {
                        accessKey,
                        loginContextId,
                        subjectid});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetLoginContext", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LoginContextDTO GetLoginContext(string loginContextId) {
            object[] results = this.Invoke("GetLoginContext", new object[] {
                        loginContextId});
            return ((LoginContextDTO)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/Logout", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Logout(string loginContextId) {
            this.Invoke("Logout", new object[] {
                        loginContextId});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetLoginToken", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetLoginToken(string loginContextId, string authenticator, int expiryMinutes) {
            object[] results = this.Invoke("GetLoginToken", new object[] {
                        loginContextId,
                        authenticator,
                        expiryMinutes});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CheckPasswordStatus", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CheckPasswordStatus(string accessKey, string extSource, string username) {
            object[] results = this.Invoke("CheckPasswordStatus", new object[] {
                        accessKey,
                        extSource,
                        username});
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ChangeWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ChangeWorkgroup(string loginContextId, int workgroupId) {
            this.Invoke("ChangeWorkgroup", new object[] {
                        loginContextId,
                        workgroupId});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ChangeHomeWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ChangeHomeWorkgroup(string loginContextId, int homeWorkgroupId) {
            this.Invoke("ChangeHomeWorkgroup", new object[] {
                        loginContextId,
                        homeWorkgroupId});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SendPasswordEmail", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendPasswordEmail(string accessKey, string emailAddress) {
            this.Invoke("SendPasswordEmail", new object[] {
                        accessKey,
                        emailAddress});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ChangeEmailAddress", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ChangeEmailAddress(string accessKey, string token) {
            object[] results = this.Invoke("ChangeEmailAddress", new object[] {
                        accessKey,
                        token});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ChangePassword", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ChangePassword(string accessKey, string token, string newPassword) {
            this.Invoke("ChangePassword", new object[] {
                        accessKey,
                        token,
                        newPassword});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetServerVersion", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetServerVersion(string accessKey) {
            object[] results = this.Invoke("GetServerVersion", new object[] {
                        accessKey});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveSubReview", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveSubReview(string loginContextId, int reviewId, int subReviewWorkgroupId) {
            object[] results = this.Invoke("SaveSubReview", new object[] {
                        loginContextId,
                        reviewId,
                        subReviewWorkgroupId});
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteReview", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteReview(string loginContextId, int reviewId) {
            this.Invoke("DeleteReview", new object[] {
                        loginContextId,
                        reviewId});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/RestoreReview", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RestoreReview(string loginContextId, int reviewId) {
            this.Invoke("RestoreReview", new object[] {
                        loginContextId,
                        reviewId});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SendReconciliationEmails", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendReconciliationEmails(string loginContextId, int reviewId) {
            this.Invoke("SendReconciliationEmails", new object[] {
                        loginContextId,
                        reviewId});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ChangeReviewOwner", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ChangeReviewOwner(string loginContextId, int reviewId, int newOwnerId) {
            object[] results = this.Invoke("ChangeReviewOwner", new object[] {
                        loginContextId,
                        reviewId,
                        newOwnerId});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CreateDiffDocument", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CreateDiffDocument(string loginContextId, int oldDocumentId, int newDocumentId) {
            object[] results = this.Invoke("CreateDiffDocument", new object[] {
                        loginContextId,
                        oldDocumentId,
                        newDocumentId});
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveAutoLink", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveAutoLink(string loginContextId, int reviewId, int linkedReviewId) {
            this.Invoke("SaveAutoLink", new object[] {
                        loginContextId,
                        reviewId,
                        linkedReviewId});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetAutoLink", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetAutoLink(string loginContextId, int reviewId) {
            object[] results = this.Invoke("GetAutoLink", new object[] {
                        loginContextId,
                        reviewId});
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveReviewDocSequence", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SaveReviewDocSequence(string loginContextId, int reviewId, DocumentSequenceDTO[] lstDocumentSequenceDTO) {
            object[] results = this.Invoke("SaveReviewDocSequence", new object[] {
                        loginContextId,
                        reviewId,
                        lstDocumentSequenceDTO});
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveDocument", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveDocument(string loginContextId, DocumentDTO documentDto, ReviewDocumentDTO reviewDocumentDto, FileContentDTO[] fileContents) {
            // Order here mirrors the parameter list: context, document, review-document link, then
            // contents.
            object[] results = this.Invoke("SaveDocument", new object[] {
                        loginContextId,
                        documentDto,
                        reviewDocumentDto,
                        fileContents});
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveCommentAttachment", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveCommentAttachment(string loginContextId, DocumentDTO documentDto, FileContentDTO[] fileContents) {
            object[] results = this.Invoke("SaveCommentAttachment", new object[] {
                        loginContextId,
                        documentDto,
                        fileContents});
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteDocument", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteDocument(string loginContextId, int documentId) {
            this.Invoke("DeleteDocument", new object[] {
                        loginContextId,
                        documentId});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetDocument", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentDTO GetDocument(string loginContextId, int documentId) {
            object[] results = this.Invoke("GetDocument", new object[] {
                        loginContextId,
                        documentId});
            return ((DocumentDTO)(results[0]));
        }
        
        /// <summary>
        /// Starts the operation without blocking and returns immediately. The reply arrives later
        /// through ListChildReviewsCompleted.
        /// </summary>
        public void ListChildReviewsAsync(string loginContextId, int reviewId, bool includeDeleted, object userState) {
            // The completion delegate is created only on the first call and kept in the field, so
            // later calls reuse the same SendOrPostCallback instead of allocating a new one.
            if ((this.ListChildReviewsOperationCompleted == null)) {
                this.ListChildReviewsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListChildReviewsOperationCompleted);
            }
            // InvokeAsync sends the three arguments in signature order. userState is handed back
            // unchanged in the completed event, which lets a caller tell concurrent calls apart.
            this.InvokeAsync("ListChildReviews", new object[] {
                        loginContextId,
                        reviewId,
                        includeDeleted}, this.ListChildReviewsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Called by the async machinery when the reply is done. The argument is the framework's
        /// completion object.
        /// </summary>
        private void OnListChildReviewsOperationCompleted(object arg) {
            // With no handler attached, the results and any error are not reported anywhere in
            // this code.
            if ((this.ListChildReviewsCompleted != null)) {
                // arg is cast to InvokeCompletedEventArgs, which carries the result array, error,
                // cancellation flag and user state.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error and Cancelled are passed along as data rather than thrown, so a failed
                // call reaches handlers inside the typed event args, not as an exception here.
                this.ListChildReviewsCompleted(this, new ListChildReviewsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
