namespace Selnomex.Tara.LivelinkSystemConnector.CWS {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MemberServiceClient : System.ServiceModel.ClientBase<MemberService>, MemberService {
        
        public MemberServiceClient() {
        }
        
        public MemberServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MemberServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MemberServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MemberServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddListOfMembersToGroupResponse MemberService.AddListOfMembersToGroup(AddListOfMembersToGroupRequest request) {
            return base.Channel.AddListOfMembersToGroup(request);
        }
        
        public void AddListOfMembersToGroup(ref OTAuthentication OTAuthentication, long groupID, long[] memberIDs) {
            AddListOfMembersToGroupRequest inValue = new AddListOfMembersToGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.groupID = groupID;
            inValue.memberIDs = memberIDs;
            AddListOfMembersToGroupResponse retVal = ((MemberService)(this)).AddListOfMembersToGroup(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddListOfMembersToGroupResponse> MemberService.AddListOfMembersToGroupAsync(AddListOfMembersToGroupRequest request) {
            return base.Channel.AddListOfMembersToGroupAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddListOfMembersToGroupResponse> AddListOfMembersToGroupAsync(OTAuthentication OTAuthentication, long groupID, long[] memberIDs) {
            AddListOfMembersToGroupRequest inValue = new AddListOfMembersToGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.groupID = groupID;
            inValue.memberIDs = memberIDs;
            return ((MemberService)(this)).AddListOfMembersToGroupAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddMemberToGroupResponse MemberService.AddMemberToGroup(AddMemberToGroupRequest request) {
            return base.Channel.AddMemberToGroup(request);
        }
        
        public void AddMemberToGroup(ref OTAuthentication OTAuthentication, long groupID, long memberID) {
            AddMemberToGroupRequest inValue = new AddMemberToGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.groupID = groupID;
            inValue.memberID = memberID;
            AddMemberToGroupResponse retVal = ((MemberService)(this)).AddMemberToGroup(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddMemberToGroupResponse> MemberService.AddMemberToGroupAsync(AddMemberToGroupRequest request) {
            return base.Channel.AddMemberToGroupAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddMemberToGroupResponse> AddMemberToGroupAsync(OTAuthentication OTAuthentication, long groupID, long memberID) {
            AddMemberToGroupRequest inValue = new AddMemberToGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.groupID = groupID;
            inValue.memberID = memberID;
            return ((MemberService)(this)).AddMemberToGroupAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateDomainResponse MemberService.CreateDomain(CreateDomainRequest request) {
            return base.Channel.CreateDomain(request);
        }
        
        public long CreateDomain(ref OTAuthentication OTAuthentication, string name) {
            CreateDomainRequest inValue = new CreateDomainRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.name = name;
            CreateDomainResponse retVal = ((MemberService)(this)).CreateDomain(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.CreateDomainResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateDomainResponse> MemberService.CreateDomainAsync(CreateDomainRequest request) {
            return base.Channel.CreateDomainAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateDomainResponse> CreateDomainAsync(OTAuthentication OTAuthentication, string name) {
            CreateDomainRequest inValue = new CreateDomainRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.name = name;
            return ((MemberService)(this)).CreateDomainAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateExternalGroupResponse MemberService.CreateExternalGroup(CreateExternalGroupRequest request) {
            return base.Channel.CreateExternalGroup(request);
        }
        
        public long CreateExternalGroup(ref OTAuthentication OTAuthentication, string name, System.Nullable<long> leaderID) {
            CreateExternalGroupRequest inValue = new CreateExternalGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.name = name;
            inValue.leaderID = leaderID;
            CreateExternalGroupResponse retVal = ((MemberService)(this)).CreateExternalGroup(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.CreateExternalGroupResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateExternalGroupResponse> MemberService.CreateExternalGroupAsync(CreateExternalGroupRequest request) {
            return base.Channel.CreateExternalGroupAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateExternalGroupResponse> CreateExternalGroupAsync(OTAuthentication OTAuthentication, string name, System.Nullable<long> leaderID) {
            CreateExternalGroupRequest inValue = new CreateExternalGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.name = name;
            inValue.leaderID = leaderID;
            return ((MemberService)(this)).CreateExternalGroupAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateExternalUserResponse MemberService.CreateExternalUser(CreateExternalUserRequest request) {
            return base.Channel.CreateExternalUser(request);
        }
        
        public long CreateExternalUser(ref OTAuthentication OTAuthentication, User user) {
            CreateExternalUserRequest inValue = new CreateExternalUserRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.user = user;
            CreateExternalUserResponse retVal = ((MemberService)(this)).CreateExternalUser(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.CreateExternalUserResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateExternalUserResponse> MemberService.CreateExternalUserAsync(CreateExternalUserRequest request) {
            return base.Channel.CreateExternalUserAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateExternalUserResponse> CreateExternalUserAsync(OTAuthentication OTAuthentication, User user) {
            CreateExternalUserRequest inValue = new CreateExternalUserRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.user = user;
            return ((MemberService)(this)).CreateExternalUserAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateGroupResponse MemberService.CreateGroup(CreateGroupRequest request) {
            return base.Channel.CreateGroup(request);
        }
        
        public long CreateGroup(ref OTAuthentication OTAuthentication, string name, System.Nullable<long> leaderID) {
            CreateGroupRequest inValue = new CreateGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.name = name;
            inValue.leaderID = leaderID;
            CreateGroupResponse retVal = ((MemberService)(this)).CreateGroup(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.CreateGroupResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateGroupResponse> MemberService.CreateGroupAsync(CreateGroupRequest request) {
            return base.Channel.CreateGroupAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateGroupResponse> CreateGroupAsync(OTAuthentication OTAuthentication, string name, System.Nullable<long> leaderID) {
            CreateGroupRequest inValue = new CreateGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.name = name;
            inValue.leaderID = leaderID;
            return ((MemberService)(this)).CreateGroupAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateGroupInDomainResponse MemberService.CreateGroupInDomain(CreateGroupInDomainRequest request) {
            return base.Channel.CreateGroupInDomain(request);
        }
        
        public long CreateGroupInDomain(ref OTAuthentication OTAuthentication, string name, System.Nullable<long> leaderID, long domainID) {
            CreateGroupInDomainRequest inValue = new CreateGroupInDomainRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.name = name;
            inValue.leaderID = leaderID;
            inValue.domainID = domainID;
            CreateGroupInDomainResponse retVal = ((MemberService)(this)).CreateGroupInDomain(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.CreateGroupInDomainResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateGroupInDomainResponse> MemberService.CreateGroupInDomainAsync(CreateGroupInDomainRequest request) {
            return base.Channel.CreateGroupInDomainAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateGroupInDomainResponse> CreateGroupInDomainAsync(OTAuthentication OTAuthentication, string name, System.Nullable<long> leaderID, long domainID) {
            CreateGroupInDomainRequest inValue = new CreateGroupInDomainRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.name = name;
            inValue.leaderID = leaderID;
            inValue.domainID = domainID;
            return ((MemberService)(this)).CreateGroupInDomainAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateMemberResponse MemberService.CreateMember(CreateMemberRequest request) {
            return base.Channel.CreateMember(request);
        }
        
        public Member CreateMember(ref OTAuthentication OTAuthentication, Member member) {
            CreateMemberRequest inValue = new CreateMemberRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.member = member;
            CreateMemberResponse retVal = ((MemberService)(this)).CreateMember(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.CreateMemberResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateMemberResponse> MemberService.CreateMemberAsync(CreateMemberRequest request) {
            return base.Channel.CreateMemberAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateMemberResponse> CreateMemberAsync(OTAuthentication OTAuthentication, Member member) {
            CreateMemberRequest inValue = new CreateMemberRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.member = member;
            return ((MemberService)(this)).CreateMemberAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateUserResponse MemberService.CreateUser(CreateUserRequest request) {
            return base.Channel.CreateUser(request);
        }
        
        public long CreateUser(ref OTAuthentication OTAuthentication, User user) {
            CreateUserRequest inValue = new CreateUserRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.user = user;
            CreateUserResponse retVal = ((MemberService)(this)).CreateUser(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.CreateUserResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateUserResponse> MemberService.CreateUserAsync(CreateUserRequest request) {
            return base.Channel.CreateUserAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateUserResponse> CreateUserAsync(OTAuthentication OTAuthentication, User user) {
            CreateUserRequest inValue = new CreateUserRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.user = user;
            return ((MemberService)(this)).CreateUserAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateUserInDomainResponse MemberService.CreateUserInDomain(CreateUserInDomainRequest request) {
            return base.Channel.CreateUserInDomain(request);
        }
        
        public long CreateUserInDomain(ref OTAuthentication OTAuthentication, User user, long domainID) {
            CreateUserInDomainRequest inValue = new CreateUserInDomainRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.user = user;
            inValue.domainID = domainID;
            CreateUserInDomainResponse retVal = ((MemberService)(this)).CreateUserInDomain(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.CreateUserInDomainResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateUserInDomainResponse> MemberService.CreateUserInDomainAsync(CreateUserInDomainRequest request) {
            return base.Channel.CreateUserInDomainAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateUserInDomainResponse> CreateUserInDomainAsync(OTAuthentication OTAuthentication, User user, long domainID) {
            CreateUserInDomainRequest inValue = new CreateUserInDomainRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.user = user;
            inValue.domainID = domainID;
            return ((MemberService)(this)).CreateUserInDomainAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteListOfMembersResponse MemberService.DeleteListOfMembers(DeleteListOfMembersRequest request) {
            return base.Channel.DeleteListOfMembers(request);
        }
        
        public void DeleteListOfMembers(ref OTAuthentication OTAuthentication, long[] memberIDs) {
            DeleteListOfMembersRequest inValue = new DeleteListOfMembersRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.memberIDs = memberIDs;
            DeleteListOfMembersResponse retVal = ((MemberService)(this)).DeleteListOfMembers(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DeleteListOfMembersResponse> MemberService.DeleteListOfMembersAsync(DeleteListOfMembersRequest request) {
            return base.Channel.DeleteListOfMembersAsync(request);
        }
        
        public System.Threading.Tasks.Task<DeleteListOfMembersResponse> DeleteListOfMembersAsync(OTAuthentication OTAuthentication, long[] memberIDs) {
            DeleteListOfMembersRequest inValue = new DeleteListOfMembersRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.memberIDs = memberIDs;
            return ((MemberService)(this)).DeleteListOfMembersAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteMemberResponse MemberService.DeleteMember(DeleteMemberRequest request) {
            return base.Channel.DeleteMember(request);
        }
        
        public void DeleteMember(ref OTAuthentication OTAuthentication, long memberID) {
            DeleteMemberRequest inValue = new DeleteMemberRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.memberID = memberID;
            DeleteMemberResponse retVal = ((MemberService)(this)).DeleteMember(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DeleteMemberResponse> MemberService.DeleteMemberAsync(DeleteMemberRequest request) {
            return base.Channel.DeleteMemberAsync(request);
        }
        
        public System.Threading.Tasks.Task<DeleteMemberResponse> DeleteMemberAsync(OTAuthentication OTAuthentication, long memberID) {
            DeleteMemberRequest inValue = new DeleteMemberRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.memberID = memberID;
            return ((MemberService)(this)).DeleteMemberAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAuthenticatedUserResponse MemberService.GetAuthenticatedUser(GetAuthenticatedUserRequest request) {
            return base.Channel.GetAuthenticatedUser(request);
        }
        
        public User GetAuthenticatedUser(ref OTAuthentication OTAuthentication) {
            GetAuthenticatedUserRequest inValue = new GetAuthenticatedUserRequest();
            inValue.OTAuthentication = OTAuthentication;
            GetAuthenticatedUserResponse retVal = ((MemberService)(this)).GetAuthenticatedUser(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.GetAuthenticatedUserResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetAuthenticatedUserResponse> MemberService.GetAuthenticatedUserAsync(GetAuthenticatedUserRequest request) {
            return base.Channel.GetAuthenticatedUserAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetAuthenticatedUserResponse> GetAuthenticatedUserAsync(OTAuthentication OTAuthentication) {
            GetAuthenticatedUserRequest inValue = new GetAuthenticatedUserRequest();
            inValue.OTAuthentication = OTAuthentication;
            return ((MemberService)(this)).GetAuthenticatedUserAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetGroupByNameResponse MemberService.GetGroupByName(GetGroupByNameRequest request) {
            return base.Channel.GetGroupByName(request);
        }
        
        public Group GetGroupByName(ref OTAuthentication OTAuthentication, string name) {
            GetGroupByNameRequest inValue = new GetGroupByNameRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.name = name;
            GetGroupByNameResponse retVal = ((MemberService)(this)).GetGroupByName(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.GetGroupByNameResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetGroupByNameResponse> MemberService.GetGroupByNameAsync(GetGroupByNameRequest request) {
            return base.Channel.GetGroupByNameAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetGroupByNameResponse> GetGroupByNameAsync(OTAuthentication OTAuthentication, string name) {
            GetGroupByNameRequest inValue = new GetGroupByNameRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.name = name;
            return ((MemberService)(this)).GetGroupByNameAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetGroupByNameInDomainResponse MemberService.GetGroupByNameInDomain(GetGroupByNameInDomainRequest request) {
            return base.Channel.GetGroupByNameInDomain(request);
        }
        
        public Group GetGroupByNameInDomain(ref OTAuthentication OTAuthentication, string name, long domainID) {
            GetGroupByNameInDomainRequest inValue = new GetGroupByNameInDomainRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.name = name;
            inValue.domainID = domainID;
            GetGroupByNameInDomainResponse retVal = ((MemberService)(this)).GetGroupByNameInDomain(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.GetGroupByNameInDomainResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetGroupByNameInDomainResponse> MemberService.GetGroupByNameInDomainAsync(GetGroupByNameInDomainRequest request) {
            return base.Channel.GetGroupByNameInDomainAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetGroupByNameInDomainResponse> GetGroupByNameInDomainAsync(OTAuthentication OTAuthentication, string name, long domainID) {
            GetGroupByNameInDomainRequest inValue = new GetGroupByNameInDomainRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.name = name;
            inValue.domainID = domainID;
            return ((MemberService)(this)).GetGroupByNameInDomainAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMemberByIdResponse MemberService.GetMemberById(GetMemberByIdRequest request) {
            return base.Channel.GetMemberById(request);
        }
        
        public Member GetMemberById(ref OTAuthentication OTAuthentication, long memberID) {
            GetMemberByIdRequest inValue = new GetMemberByIdRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.memberID = memberID;
            GetMemberByIdResponse retVal = ((MemberService)(this)).GetMemberById(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.GetMemberByIdResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMemberByIdResponse> MemberService.GetMemberByIdAsync(GetMemberByIdRequest request) {
            return base.Channel.GetMemberByIdAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetMemberByIdResponse> GetMemberByIdAsync(OTAuthentication OTAuthentication, long memberID) {
            GetMemberByIdRequest inValue = new GetMemberByIdRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.memberID = memberID;
            return ((MemberService)(this)).GetMemberByIdAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMemberByLoginNameResponse MemberService.GetMemberByLoginName(GetMemberByLoginNameRequest request) {
            return base.Channel.GetMemberByLoginName(request);
        }
        
        public Member GetMemberByLoginName(ref OTAuthentication OTAuthentication, string loginName) {
            GetMemberByLoginNameRequest inValue = new GetMemberByLoginNameRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.loginName = loginName;
            GetMemberByLoginNameResponse retVal = ((MemberService)(this)).GetMemberByLoginName(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.GetMemberByLoginNameResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMemberByLoginNameResponse> MemberService.GetMemberByLoginNameAsync(GetMemberByLoginNameRequest request) {
            return base.Channel.GetMemberByLoginNameAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetMemberByLoginNameResponse> GetMemberByLoginNameAsync(OTAuthentication OTAuthentication, string loginName) {
            GetMemberByLoginNameRequest inValue = new GetMemberByLoginNameRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.loginName = loginName;
            return ((MemberService)(this)).GetMemberByLoginNameAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMembersByIDResponse MemberService.GetMembersByID(GetMembersByIDRequest request) {
            return base.Channel.GetMembersByID(request);
        }
        
        public Member[] GetMembersByID(ref OTAuthentication OTAuthentication, long[] memberIDs) {
            GetMembersByIDRequest inValue = new GetMembersByIDRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.memberIDs = memberIDs;
            GetMembersByIDResponse retVal = ((MemberService)(this)).GetMembersByID(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.GetMembersByIDResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMembersByIDResponse> MemberService.GetMembersByIDAsync(GetMembersByIDRequest request) {
            return base.Channel.GetMembersByIDAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetMembersByIDResponse> GetMembersByIDAsync(OTAuthentication OTAuthentication, long[] memberIDs) {
            GetMembersByIDRequest inValue = new GetMembersByIDRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.memberIDs = memberIDs;
            return ((MemberService)(this)).GetMembersByIDAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMetadataLanguageResponse MemberService.GetMetadataLanguage(GetMetadataLanguageRequest request) {
            return base.Channel.GetMetadataLanguage(request);
        }
        
        public string GetMetadataLanguage(ref OTAuthentication OTAuthentication) {
            GetMetadataLanguageRequest inValue = new GetMetadataLanguageRequest();
            inValue.OTAuthentication = OTAuthentication;
            GetMetadataLanguageResponse retVal = ((MemberService)(this)).GetMetadataLanguage(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.GetMetadataLanguageResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMetadataLanguageResponse> MemberService.GetMetadataLanguageAsync(GetMetadataLanguageRequest request) {
            return base.Channel.GetMetadataLanguageAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetMetadataLanguageResponse> GetMetadataLanguageAsync(OTAuthentication OTAuthentication) {
            GetMetadataLanguageRequest inValue = new GetMetadataLanguageRequest();
            inValue.OTAuthentication = OTAuthentication;
            return ((MemberService)(this)).GetMetadataLanguageAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSearchResultsResponse MemberService.GetSearchResults(GetSearchResultsRequest request) {
            return base.Channel.GetSearchResults(request);
        }
        
        public MemberSearchResults GetSearchResults(ref OTAuthentication OTAuthentication, PageHandle pageHandle) {
            GetSearchResultsRequest inValue = new GetSearchResultsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.pageHandle = pageHandle;
            GetSearchResultsResponse retVal = ((MemberService)(this)).GetSearchResults(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.GetSearchResultsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetSearchResultsResponse> MemberService.GetSearchResultsAsync(GetSearchResultsRequest request) {
            return base.Channel.GetSearchResultsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetSearchResultsResponse> GetSearchResultsAsync(OTAuthentication OTAuthentication, PageHandle pageHandle) {
            GetSearchResultsRequest inValue = new GetSearchResultsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.pageHandle = pageHandle;
            return ((MemberService)(this)).GetSearchResultsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetUserByLoginNameResponse MemberService.GetUserByLoginName(GetUserByLoginNameRequest request) {
            return base.Channel.GetUserByLoginName(request);
        }
        
        public User GetUserByLoginName(ref OTAuthentication OTAuthentication, string loginName) {
            GetUserByLoginNameRequest inValue = new GetUserByLoginNameRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.loginName = loginName;
            GetUserByLoginNameResponse retVal = ((MemberService)(this)).GetUserByLoginName(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.GetUserByLoginNameResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetUserByLoginNameResponse> MemberService.GetUserByLoginNameAsync(GetUserByLoginNameRequest request) {
            return base.Channel.GetUserByLoginNameAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetUserByLoginNameResponse> GetUserByLoginNameAsync(OTAuthentication OTAuthentication, string loginName) {
            GetUserByLoginNameRequest inValue = new GetUserByLoginNameRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.loginName = loginName;
            return ((MemberService)(this)).GetUserByLoginNameAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetUserByLoginNameInDomainResponse MemberService.GetUserByLoginNameInDomain(GetUserByLoginNameInDomainRequest request) {
            return base.Channel.GetUserByLoginNameInDomain(request);
        }
        
        public User GetUserByLoginNameInDomain(ref OTAuthentication OTAuthentication, string loginName, long domainID) {
            GetUserByLoginNameInDomainRequest inValue = new GetUserByLoginNameInDomainRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.loginName = loginName;
            inValue.domainID = domainID;
            GetUserByLoginNameInDomainResponse retVal = ((MemberService)(this)).GetUserByLoginNameInDomain(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.GetUserByLoginNameInDomainResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetUserByLoginNameInDomainResponse> MemberService.GetUserByLoginNameInDomainAsync(GetUserByLoginNameInDomainRequest request) {
            return base.Channel.GetUserByLoginNameInDomainAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetUserByLoginNameInDomainResponse> GetUserByLoginNameInDomainAsync(OTAuthentication OTAuthentication, string loginName, long domainID) {
            GetUserByLoginNameInDomainRequest inValue = new GetUserByLoginNameInDomainRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.loginName = loginName;
            inValue.domainID = domainID;
            return ((MemberService)(this)).GetUserByLoginNameInDomainAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListMemberOfResponse MemberService.ListMemberOf(ListMemberOfRequest request) {
            return base.Channel.ListMemberOf(request);
        }
        
        public Group[] ListMemberOf(ref OTAuthentication OTAuthentication, long memberID) {
            ListMemberOfRequest inValue = new ListMemberOfRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.memberID = memberID;
            ListMemberOfResponse retVal = ((MemberService)(this)).ListMemberOf(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.ListMemberOfResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListMemberOfResponse> MemberService.ListMemberOfAsync(ListMemberOfRequest request) {
            return base.Channel.ListMemberOfAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListMemberOfResponse> ListMemberOfAsync(OTAuthentication OTAuthentication, long memberID) {
            ListMemberOfRequest inValue = new ListMemberOfRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.memberID = memberID;
            return ((MemberService)(this)).ListMemberOfAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListMembersResponse MemberService.ListMembers(ListMembersRequest request) {
            return base.Channel.ListMembers(request);
        }
        
        public Member[] ListMembers(ref OTAuthentication OTAuthentication, long groupID) {
            ListMembersRequest inValue = new ListMembersRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.groupID = groupID;
            ListMembersResponse retVal = ((MemberService)(this)).ListMembers(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.ListMembersResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListMembersResponse> MemberService.ListMembersAsync(ListMembersRequest request) {
            return base.Channel.ListMembersAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListMembersResponse> ListMembersAsync(OTAuthentication OTAuthentication, long groupID) {
            ListMembersRequest inValue = new ListMembersRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.groupID = groupID;
            return ((MemberService)(this)).ListMembersAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListRightsByIDResponse MemberService.ListRightsByID(ListRightsByIDRequest request) {
            return base.Channel.ListRightsByID(request);
        }
        
        public MemberRight[] ListRightsByID(ref OTAuthentication OTAuthentication, long id) {
            ListRightsByIDRequest inValue = new ListRightsByIDRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.id = id;
            ListRightsByIDResponse retVal = ((MemberService)(this)).ListRightsByID(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.ListRightsByIDResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListRightsByIDResponse> MemberService.ListRightsByIDAsync(ListRightsByIDRequest request) {
            return base.Channel.ListRightsByIDAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListRightsByIDResponse> ListRightsByIDAsync(OTAuthentication OTAuthentication, long id) {
            ListRightsByIDRequest inValue = new ListRightsByIDRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.id = id;
            return ((MemberService)(this)).ListRightsByIDAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveListOfMembersFromGroupResponse MemberService.RemoveListOfMembersFromGroup(RemoveListOfMembersFromGroupRequest request) {
            return base.Channel.RemoveListOfMembersFromGroup(request);
        }
        
        public void RemoveListOfMembersFromGroup(ref OTAuthentication OTAuthentication, long groupID, long[] memberIDs) {
            RemoveListOfMembersFromGroupRequest inValue = new RemoveListOfMembersFromGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.groupID = groupID;
            inValue.memberIDs = memberIDs;
            RemoveListOfMembersFromGroupResponse retVal = ((MemberService)(this)).RemoveListOfMembersFromGroup(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RemoveListOfMembersFromGroupResponse> MemberService.RemoveListOfMembersFromGroupAsync(RemoveListOfMembersFromGroupRequest request) {
            return base.Channel.RemoveListOfMembersFromGroupAsync(request);
        }
        
        public System.Threading.Tasks.Task<RemoveListOfMembersFromGroupResponse> RemoveListOfMembersFromGroupAsync(OTAuthentication OTAuthentication, long groupID, long[] memberIDs) {
            RemoveListOfMembersFromGroupRequest inValue = new RemoveListOfMembersFromGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.groupID = groupID;
            inValue.memberIDs = memberIDs;
            return ((MemberService)(this)).RemoveListOfMembersFromGroupAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveMemberFromGroupResponse MemberService.RemoveMemberFromGroup(RemoveMemberFromGroupRequest request) {
            return base.Channel.RemoveMemberFromGroup(request);
        }
        
        public void RemoveMemberFromGroup(ref OTAuthentication OTAuthentication, long groupID, long memberID) {
            RemoveMemberFromGroupRequest inValue = new RemoveMemberFromGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.groupID = groupID;
            inValue.memberID = memberID;
            RemoveMemberFromGroupResponse retVal = ((MemberService)(this)).RemoveMemberFromGroup(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RemoveMemberFromGroupResponse> MemberService.RemoveMemberFromGroupAsync(RemoveMemberFromGroupRequest request) {
            return base.Channel.RemoveMemberFromGroupAsync(request);
        }
        
        public System.Threading.Tasks.Task<RemoveMemberFromGroupResponse> RemoveMemberFromGroupAsync(OTAuthentication OTAuthentication, long groupID, long memberID) {
            RemoveMemberFromGroupRequest inValue = new RemoveMemberFromGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.groupID = groupID;
            inValue.memberID = memberID;
            return ((MemberService)(this)).RemoveMemberFromGroupAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SearchForMembersResponse MemberService.SearchForMembers(SearchForMembersRequest request) {
            return base.Channel.SearchForMembers(request);
        }
        
        public PageHandle SearchForMembers(ref OTAuthentication OTAuthentication, MemberSearchOptions options) {
            SearchForMembersRequest inValue = new SearchForMembersRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.options = options;
            SearchForMembersResponse retVal = ((MemberService)(this)).SearchForMembers(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.SearchForMembersResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SearchForMembersResponse> MemberService.SearchForMembersAsync(SearchForMembersRequest request) {
            return base.Channel.SearchForMembersAsync(request);
        }
        
        public System.Threading.Tasks.Task<SearchForMembersResponse> SearchForMembersAsync(OTAuthentication OTAuthentication, MemberSearchOptions options) {
            SearchForMembersRequest inValue = new SearchForMembersRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.options = options;
            return ((MemberService)(this)).SearchForMembersAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetMetadataLanguageResponse MemberService.SetMetadataLanguage(SetMetadataLanguageRequest request) {
            return base.Channel.SetMetadataLanguage(request);
        }
        
        public void SetMetadataLanguage(ref OTAuthentication OTAuthentication, string languageCode) {
            SetMetadataLanguageRequest inValue = new SetMetadataLanguageRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.languageCode = languageCode;
            SetMetadataLanguageResponse retVal = ((MemberService)(this)).SetMetadataLanguage(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetMetadataLanguageResponse> MemberService.SetMetadataLanguageAsync(SetMetadataLanguageRequest request) {
            return base.Channel.SetMetadataLanguageAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetMetadataLanguageResponse> SetMetadataLanguageAsync(OTAuthentication OTAuthentication, string languageCode) {
            SetMetadataLanguageRequest inValue = new SetMetadataLanguageRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.languageCode = languageCode;
            return ((MemberService)(this)).SetMetadataLanguageAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateMemberResponse MemberService.UpdateMember(UpdateMemberRequest request) {
            return base.Channel.UpdateMember(request);
        }
        
        public Member UpdateMember(ref OTAuthentication OTAuthentication, Member member) {
            UpdateMemberRequest inValue = new UpdateMemberRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.member = member;
            UpdateMemberResponse retVal = ((MemberService)(this)).UpdateMember(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
            return retVal.UpdateMemberResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateMemberResponse> MemberService.UpdateMemberAsync(UpdateMemberRequest request) {
            return base.Channel.UpdateMemberAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateMemberResponse> UpdateMemberAsync(OTAuthentication OTAuthentication, Member member) {
            UpdateMemberRequest inValue = new UpdateMemberRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.member = member;
            return ((MemberService)(this)).UpdateMemberAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdatePasswordResponse MemberService.UpdatePassword(UpdatePasswordRequest request) {
            return base.Channel.UpdatePassword(request);
        }
        
        public void UpdatePassword(ref OTAuthentication OTAuthentication, long memberID, string newPassword, string oldPassword) {
            UpdatePasswordRequest inValue = new UpdatePasswordRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.memberID = memberID;
            inValue.newPassword = newPassword;
            inValue.oldPassword = oldPassword;
            UpdatePasswordResponse retVal = ((MemberService)(this)).UpdatePassword(inValue);
            OTAuthentication = retVal.OTAuthentication ?? OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdatePasswordResponse> MemberService.UpdatePasswordAsync(UpdatePasswordRequest request) {
            return base.Channel.UpdatePasswordAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdatePasswordResponse> UpdatePasswordAsync(OTAuthentication OTAuthentication, long memberID, string newPassword, string oldPassword) {
            UpdatePasswordRequest inValue = new UpdatePasswordRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.memberID = memberID;
            inValue.newPassword = newPassword;
            inValue.oldPassword = oldPassword;
            return ((MemberService)(this)).UpdatePasswordAsync(inValue);
        }
    }
}
