namespace Selnomex.Tara.LivelinkSystemConnector.CWS {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CollaborationClient : System.ServiceModel.ClientBase<Collaboration>, Collaboration {
        
        public CollaborationClient() {
        }
        
        public CollaborationClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public CollaborationClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CollaborationClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CollaborationClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        UpdateMilestoneResponse Collaboration.UpdateMilestone(UpdateMilestoneRequest request) {
            return base.Channel.UpdateMilestone(request);
        }
        
        public void UpdateMilestone( ref OTAuthentication OTAuthentication, MilestoneInfo milestoneInfo) {
            UpdateMilestoneRequest inValue = new UpdateMilestoneRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.milestoneInfo = milestoneInfo;
            UpdateMilestoneResponse retVal = ((Collaboration)(this)).UpdateMilestone(inValue);
            OTAuthentication = retVal.OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateMilestoneResponse> Collaboration.UpdateMilestoneAsync(UpdateMilestoneRequest request) {
            return base.Channel.UpdateMilestoneAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateMilestoneResponse> UpdateMilestoneAsync(OTAuthentication OTAuthentication, MilestoneInfo milestoneInfo) {
            UpdateMilestoneRequest inValue = new UpdateMilestoneRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.milestoneInfo = milestoneInfo;
            return ((Collaboration)(this)).UpdateMilestoneAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        UpdateNewsResponse Collaboration.UpdateNews(UpdateNewsRequest request) {
            return base.Channel.UpdateNews(request);
        }
        
        public void UpdateNews( ref OTAuthentication OTAuthentication, NewsInfo newsInfo) {
            UpdateNewsRequest inValue = new UpdateNewsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.newsInfo = newsInfo;
            UpdateNewsResponse retVal = ((Collaboration)(this)).UpdateNews(inValue);
            OTAuthentication = retVal.OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateNewsResponse> Collaboration.UpdateNewsAsync(UpdateNewsRequest request) {
            return base.Channel.UpdateNewsAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateNewsResponse> UpdateNewsAsync(OTAuthentication OTAuthentication, NewsInfo newsInfo) {
            UpdateNewsRequest inValue = new UpdateNewsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.newsInfo = newsInfo;
            return ((Collaboration)(this)).UpdateNewsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        UpdateProjectResponse Collaboration.UpdateProject(UpdateProjectRequest request) {
            return base.Channel.UpdateProject(request);
        }
        
        public void UpdateProject( ref OTAuthentication OTAuthentication, ProjectInfo projectInfo) {
            UpdateProjectRequest inValue = new UpdateProjectRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.projectInfo = projectInfo;
            UpdateProjectResponse retVal = ((Collaboration)(this)).UpdateProject(inValue);
            OTAuthentication = retVal.OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateProjectResponse> Collaboration.UpdateProjectAsync(UpdateProjectRequest request) {
            return base.Channel.UpdateProjectAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateProjectResponse> UpdateProjectAsync(OTAuthentication OTAuthentication, ProjectInfo projectInfo) {
            UpdateProjectRequest inValue = new UpdateProjectRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.projectInfo = projectInfo;
            return ((Collaboration)(this)).UpdateProjectAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        UpdateProjectParticipantsResponse Collaboration.UpdateProjectParticipants(UpdateProjectParticipantsRequest request) {
            return base.Channel.UpdateProjectParticipants(request);
        }
        
        public void UpdateProjectParticipants( ref OTAuthentication OTAuthentication, long projectID, ProjectRoleUpdateInfo[] roleUpdateInfo) {
            UpdateProjectParticipantsRequest inValue = new UpdateProjectParticipantsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.projectID = projectID;
            inValue.roleUpdateInfo = roleUpdateInfo;
            UpdateProjectParticipantsResponse retVal = ((Collaboration)(this)).UpdateProjectParticipants(inValue);
            OTAuthentication = retVal.OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateProjectParticipantsResponse> Collaboration.UpdateProjectParticipantsAsync(UpdateProjectParticipantsRequest request) {
            return base.Channel.UpdateProjectParticipantsAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateProjectParticipantsResponse> UpdateProjectParticipantsAsync(OTAuthentication OTAuthentication, long projectID, ProjectRoleUpdateInfo[] roleUpdateInfo) {
            UpdateProjectParticipantsRequest inValue = new UpdateProjectParticipantsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.projectID = projectID;
            inValue.roleUpdateInfo = roleUpdateInfo;
            return ((Collaboration)(this)).UpdateProjectParticipantsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        UpdateTaskResponse Collaboration.UpdateTask(UpdateTaskRequest request) {
            return base.Channel.UpdateTask(request);
        }
        
        public void UpdateTask( ref OTAuthentication OTAuthentication, TaskInfo taskInfo) {
            UpdateTaskRequest inValue = new UpdateTaskRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskInfo = taskInfo;
            UpdateTaskResponse retVal = ((Collaboration)(this)).UpdateTask(inValue);
            OTAuthentication = retVal.OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateTaskResponse> Collaboration.UpdateTaskAsync(UpdateTaskRequest request) {
            return base.Channel.UpdateTaskAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateTaskResponse> UpdateTaskAsync(OTAuthentication OTAuthentication, TaskInfo taskInfo) {
            UpdateTaskRequest inValue = new UpdateTaskRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskInfo = taskInfo;
            return ((Collaboration)(this)).UpdateTaskAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        UpdateTaskGroupResponse Collaboration.UpdateTaskGroup(UpdateTaskGroupRequest request) {
            return base.Channel.UpdateTaskGroup(request);
        }
        
        public void UpdateTaskGroup( ref OTAuthentication OTAuthentication, TaskGroupInfo taskGroupInfo) {
            UpdateTaskGroupRequest inValue = new UpdateTaskGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskGroupInfo = taskGroupInfo;
            UpdateTaskGroupResponse retVal = ((Collaboration)(this)).UpdateTaskGroup(inValue);
            OTAuthentication = retVal.OTAuthentication;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateTaskGroupResponse> Collaboration.UpdateTaskGroupAsync(UpdateTaskGroupRequest request) {
            return base.Channel.UpdateTaskGroupAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateTaskGroupResponse> UpdateTaskGroupAsync(OTAuthentication OTAuthentication, TaskGroupInfo taskGroupInfo) {
            UpdateTaskGroupRequest inValue = new UpdateTaskGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskGroupInfo = taskGroupInfo;
            return ((Collaboration)(this)).UpdateTaskGroupAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        CreateChannelResponse Collaboration.CreateChannel(CreateChannelRequest request) {
            return base.Channel.CreateChannel(request);
        }
        
        public Node CreateChannel( ref OTAuthentication OTAuthentication, ChannelInfo channelInfo) {
            CreateChannelRequest inValue = new CreateChannelRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.channelInfo = channelInfo;
            CreateChannelResponse retVal = ((Collaboration)(this)).CreateChannel(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.CreateChannelResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateChannelResponse> Collaboration.CreateChannelAsync(CreateChannelRequest request) {
            return base.Channel.CreateChannelAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateChannelResponse> CreateChannelAsync(OTAuthentication OTAuthentication, ChannelInfo channelInfo) {
            CreateChannelRequest inValue = new CreateChannelRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.channelInfo = channelInfo;
            return ((Collaboration)(this)).CreateChannelAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        CreateDiscussionResponse Collaboration.CreateDiscussion(CreateDiscussionRequest request) {
            return base.Channel.CreateDiscussion(request);
        }
        
        public Node CreateDiscussion( ref OTAuthentication OTAuthentication, DiscussionInfo discussionInfo) {
            CreateDiscussionRequest inValue = new CreateDiscussionRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionInfo = discussionInfo;
            CreateDiscussionResponse retVal = ((Collaboration)(this)).CreateDiscussion(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.CreateDiscussionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateDiscussionResponse> Collaboration.CreateDiscussionAsync(CreateDiscussionRequest request) {
            return base.Channel.CreateDiscussionAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateDiscussionResponse> CreateDiscussionAsync(OTAuthentication OTAuthentication, DiscussionInfo discussionInfo) {
            CreateDiscussionRequest inValue = new CreateDiscussionRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionInfo = discussionInfo;
            return ((Collaboration)(this)).CreateDiscussionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        CreateMilestoneResponse Collaboration.CreateMilestone(CreateMilestoneRequest request) {
            return base.Channel.CreateMilestone(request);
        }
        
        public Node CreateMilestone( ref OTAuthentication OTAuthentication, MilestoneInfo milestoneInfo) {
            CreateMilestoneRequest inValue = new CreateMilestoneRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.milestoneInfo = milestoneInfo;
            CreateMilestoneResponse retVal = ((Collaboration)(this)).CreateMilestone(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.CreateMilestoneResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateMilestoneResponse> Collaboration.CreateMilestoneAsync(CreateMilestoneRequest request) {
            return base.Channel.CreateMilestoneAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateMilestoneResponse> CreateMilestoneAsync(OTAuthentication OTAuthentication, MilestoneInfo milestoneInfo) {
            CreateMilestoneRequest inValue = new CreateMilestoneRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.milestoneInfo = milestoneInfo;
            return ((Collaboration)(this)).CreateMilestoneAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        CreateNewsResponse Collaboration.CreateNews(CreateNewsRequest request) {
            return base.Channel.CreateNews(request);
        }
        
        public Node CreateNews( ref OTAuthentication OTAuthentication, NewsInfo newsInfo, System.Nullable<long> livelinkAttachment, Attachment attach) {
            CreateNewsRequest inValue = new CreateNewsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.newsInfo = newsInfo;
            inValue.livelinkAttachment = livelinkAttachment;
            inValue.attach = attach;
            CreateNewsResponse retVal = ((Collaboration)(this)).CreateNews(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.CreateNewsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateNewsResponse> Collaboration.CreateNewsAsync(CreateNewsRequest request) {
            return base.Channel.CreateNewsAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateNewsResponse> CreateNewsAsync(OTAuthentication OTAuthentication, NewsInfo newsInfo, System.Nullable<long> livelinkAttachment, Attachment attach) {
            CreateNewsRequest inValue = new CreateNewsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.newsInfo = newsInfo;
            inValue.livelinkAttachment = livelinkAttachment;
            inValue.attach = attach;
            return ((Collaboration)(this)).CreateNewsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        CreateProjectResponse Collaboration.CreateProject(CreateProjectRequest request) {
            return base.Channel.CreateProject(request);
        }
        
        public Node CreateProject( ref OTAuthentication OTAuthentication, ProjectInfo projectInfo) {
            CreateProjectRequest inValue = new CreateProjectRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.projectInfo = projectInfo;
            CreateProjectResponse retVal = ((Collaboration)(this)).CreateProject(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.CreateProjectResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateProjectResponse> Collaboration.CreateProjectAsync(CreateProjectRequest request) {
            return base.Channel.CreateProjectAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateProjectResponse> CreateProjectAsync(OTAuthentication OTAuthentication, ProjectInfo projectInfo) {
            CreateProjectRequest inValue = new CreateProjectRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.projectInfo = projectInfo;
            return ((Collaboration)(this)).CreateProjectAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        CreateTaskResponse Collaboration.CreateTask(CreateTaskRequest request) {
            return base.Channel.CreateTask(request);
        }
        
        public Node CreateTask( ref OTAuthentication OTAuthentication, TaskInfo taskInfo) {
            CreateTaskRequest inValue = new CreateTaskRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskInfo = taskInfo;
            CreateTaskResponse retVal = ((Collaboration)(this)).CreateTask(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.CreateTaskResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateTaskResponse> Collaboration.CreateTaskAsync(CreateTaskRequest request) {
            return base.Channel.CreateTaskAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateTaskResponse> CreateTaskAsync(OTAuthentication OTAuthentication, TaskInfo taskInfo) {
            CreateTaskRequest inValue = new CreateTaskRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskInfo = taskInfo;
            return ((Collaboration)(this)).CreateTaskAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        CreateTaskGroupResponse Collaboration.CreateTaskGroup(CreateTaskGroupRequest request) {
            return base.Channel.CreateTaskGroup(request);
        }
        
        public Node CreateTaskGroup( ref OTAuthentication OTAuthentication, TaskGroupInfo taskGroupInfo) {
            CreateTaskGroupRequest inValue = new CreateTaskGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskGroupInfo = taskGroupInfo;
            CreateTaskGroupResponse retVal = ((Collaboration)(this)).CreateTaskGroup(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.CreateTaskGroupResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateTaskGroupResponse> Collaboration.CreateTaskGroupAsync(CreateTaskGroupRequest request) {
            return base.Channel.CreateTaskGroupAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateTaskGroupResponse> CreateTaskGroupAsync(OTAuthentication OTAuthentication, TaskGroupInfo taskGroupInfo) {
            CreateTaskGroupRequest inValue = new CreateTaskGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskGroupInfo = taskGroupInfo;
            return ((Collaboration)(this)).CreateTaskGroupAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        CreateTaskListResponse Collaboration.CreateTaskList(CreateTaskListRequest request) {
            return base.Channel.CreateTaskList(request);
        }
        
        public Node CreateTaskList( ref OTAuthentication OTAuthentication, TaskListInfo taskListInfo) {
            CreateTaskListRequest inValue = new CreateTaskListRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskListInfo = taskListInfo;
            CreateTaskListResponse retVal = ((Collaboration)(this)).CreateTaskList(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.CreateTaskListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateTaskListResponse> Collaboration.CreateTaskListAsync(CreateTaskListRequest request) {
            return base.Channel.CreateTaskListAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateTaskListResponse> CreateTaskListAsync(OTAuthentication OTAuthentication, TaskListInfo taskListInfo) {
            CreateTaskListRequest inValue = new CreateTaskListRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskListInfo = taskListInfo;
            return ((Collaboration)(this)).CreateTaskListAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetChannelResponse Collaboration.GetChannel(GetChannelRequest request) {
            return base.Channel.GetChannel(request);
        }
        
        public ChannelInfo GetChannel( ref OTAuthentication OTAuthentication, long channelID) {
            GetChannelRequest inValue = new GetChannelRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.channelID = channelID;
            GetChannelResponse retVal = ((Collaboration)(this)).GetChannel(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetChannelResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetChannelResponse> Collaboration.GetChannelAsync(GetChannelRequest request) {
            return base.Channel.GetChannelAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetChannelResponse> GetChannelAsync(OTAuthentication OTAuthentication, long channelID) {
            GetChannelRequest inValue = new GetChannelRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.channelID = channelID;
            return ((Collaboration)(this)).GetChannelAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetDiscussionResponse Collaboration.GetDiscussion(GetDiscussionRequest request) {
            return base.Channel.GetDiscussion(request);
        }
        
        public DiscussionInfo GetDiscussion( ref OTAuthentication OTAuthentication, long discussionID) {
            GetDiscussionRequest inValue = new GetDiscussionRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionID = discussionID;
            GetDiscussionResponse retVal = ((Collaboration)(this)).GetDiscussion(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetDiscussionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetDiscussionResponse> Collaboration.GetDiscussionAsync(GetDiscussionRequest request) {
            return base.Channel.GetDiscussionAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetDiscussionResponse> GetDiscussionAsync(OTAuthentication OTAuthentication, long discussionID) {
            GetDiscussionRequest inValue = new GetDiscussionRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionID = discussionID;
            return ((Collaboration)(this)).GetDiscussionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetMilestoneResponse Collaboration.GetMilestone(GetMilestoneRequest request) {
            return base.Channel.GetMilestone(request);
        }
        
        public MilestoneInfo GetMilestone( ref OTAuthentication OTAuthentication, long milestoneID) {
            GetMilestoneRequest inValue = new GetMilestoneRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.milestoneID = milestoneID;
            GetMilestoneResponse retVal = ((Collaboration)(this)).GetMilestone(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetMilestoneResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMilestoneResponse> Collaboration.GetMilestoneAsync(GetMilestoneRequest request) {
            return base.Channel.GetMilestoneAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetMilestoneResponse> GetMilestoneAsync(OTAuthentication OTAuthentication, long milestoneID) {
            GetMilestoneRequest inValue = new GetMilestoneRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.milestoneID = milestoneID;
            return ((Collaboration)(this)).GetMilestoneAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetMyAssignmentsResponse Collaboration.GetMyAssignments(GetMyAssignmentsRequest request) {
            return base.Channel.GetMyAssignments(request);
        }
        
        public Assignment[] GetMyAssignments( ref OTAuthentication OTAuthentication) {
            GetMyAssignmentsRequest inValue = new GetMyAssignmentsRequest();
            inValue.OTAuthentication = OTAuthentication;
            GetMyAssignmentsResponse retVal = ((Collaboration)(this)).GetMyAssignments(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetMyAssignmentsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMyAssignmentsResponse> Collaboration.GetMyAssignmentsAsync(GetMyAssignmentsRequest request) {
            return base.Channel.GetMyAssignmentsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetMyAssignmentsResponse> GetMyAssignmentsAsync(OTAuthentication OTAuthentication) {
            GetMyAssignmentsRequest inValue = new GetMyAssignmentsRequest();
            inValue.OTAuthentication = OTAuthentication;
            return ((Collaboration)(this)).GetMyAssignmentsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetMyChannelsResponse Collaboration.GetMyChannels(GetMyChannelsRequest request) {
            return base.Channel.GetMyChannels(request);
        }
        
        public ChannelInfo[] GetMyChannels( ref OTAuthentication OTAuthentication) {
            GetMyChannelsRequest inValue = new GetMyChannelsRequest();
            inValue.OTAuthentication = OTAuthentication;
            GetMyChannelsResponse retVal = ((Collaboration)(this)).GetMyChannels(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetMyChannelsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMyChannelsResponse> Collaboration.GetMyChannelsAsync(GetMyChannelsRequest request) {
            return base.Channel.GetMyChannelsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetMyChannelsResponse> GetMyChannelsAsync(OTAuthentication OTAuthentication) {
            GetMyChannelsRequest inValue = new GetMyChannelsRequest();
            inValue.OTAuthentication = OTAuthentication;
            return ((Collaboration)(this)).GetMyChannelsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetMyDiscussionsResponse Collaboration.GetMyDiscussions(GetMyDiscussionsRequest request) {
            return base.Channel.GetMyDiscussions(request);
        }
        
        public DiscussionInfo[] GetMyDiscussions( ref OTAuthentication OTAuthentication) {
            GetMyDiscussionsRequest inValue = new GetMyDiscussionsRequest();
            inValue.OTAuthentication = OTAuthentication;
            GetMyDiscussionsResponse retVal = ((Collaboration)(this)).GetMyDiscussions(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetMyDiscussionsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMyDiscussionsResponse> Collaboration.GetMyDiscussionsAsync(GetMyDiscussionsRequest request) {
            return base.Channel.GetMyDiscussionsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetMyDiscussionsResponse> GetMyDiscussionsAsync(OTAuthentication OTAuthentication) {
            GetMyDiscussionsRequest inValue = new GetMyDiscussionsRequest();
            inValue.OTAuthentication = OTAuthentication;
            return ((Collaboration)(this)).GetMyDiscussionsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetMyProjectsResponse Collaboration.GetMyProjects(GetMyProjectsRequest request) {
            return base.Channel.GetMyProjects(request);
        }
        
        public ProjectInfo[] GetMyProjects( ref OTAuthentication OTAuthentication) {
            GetMyProjectsRequest inValue = new GetMyProjectsRequest();
            inValue.OTAuthentication = OTAuthentication;
            GetMyProjectsResponse retVal = ((Collaboration)(this)).GetMyProjects(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetMyProjectsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMyProjectsResponse> Collaboration.GetMyProjectsAsync(GetMyProjectsRequest request) {
            return base.Channel.GetMyProjectsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetMyProjectsResponse> GetMyProjectsAsync(OTAuthentication OTAuthentication) {
            GetMyProjectsRequest inValue = new GetMyProjectsRequest();
            inValue.OTAuthentication = OTAuthentication;
            return ((Collaboration)(this)).GetMyProjectsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetMyTaskListsResponse Collaboration.GetMyTaskLists(GetMyTaskListsRequest request) {
            return base.Channel.GetMyTaskLists(request);
        }
        
        public TaskListInfo[] GetMyTaskLists( ref OTAuthentication OTAuthentication) {
            GetMyTaskListsRequest inValue = new GetMyTaskListsRequest();
            inValue.OTAuthentication = OTAuthentication;
            GetMyTaskListsResponse retVal = ((Collaboration)(this)).GetMyTaskLists(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetMyTaskListsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMyTaskListsResponse> Collaboration.GetMyTaskListsAsync(GetMyTaskListsRequest request) {
            return base.Channel.GetMyTaskListsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetMyTaskListsResponse> GetMyTaskListsAsync(OTAuthentication OTAuthentication) {
            GetMyTaskListsRequest inValue = new GetMyTaskListsRequest();
            inValue.OTAuthentication = OTAuthentication;
            return ((Collaboration)(this)).GetMyTaskListsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetNewsResponse Collaboration.GetNews(GetNewsRequest request) {
            return base.Channel.GetNews(request);
        }
        
        public NewsInfo GetNews( ref OTAuthentication OTAuthentication, long newsID) {
            GetNewsRequest inValue = new GetNewsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.newsID = newsID;
            GetNewsResponse retVal = ((Collaboration)(this)).GetNews(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetNewsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNewsResponse> Collaboration.GetNewsAsync(GetNewsRequest request) {
            return base.Channel.GetNewsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetNewsResponse> GetNewsAsync(OTAuthentication OTAuthentication, long newsID) {
            GetNewsRequest inValue = new GetNewsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.newsID = newsID;
            return ((Collaboration)(this)).GetNewsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetParticipantsResponse Collaboration.GetParticipants(GetParticipantsRequest request) {
            return base.Channel.GetParticipants(request);
        }
        
        public ProjectParticipants GetParticipants( ref OTAuthentication OTAuthentication, long projectID) {
            GetParticipantsRequest inValue = new GetParticipantsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.projectID = projectID;
            GetParticipantsResponse retVal = ((Collaboration)(this)).GetParticipants(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetParticipantsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetParticipantsResponse> Collaboration.GetParticipantsAsync(GetParticipantsRequest request) {
            return base.Channel.GetParticipantsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetParticipantsResponse> GetParticipantsAsync(OTAuthentication OTAuthentication, long projectID) {
            GetParticipantsRequest inValue = new GetParticipantsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.projectID = projectID;
            return ((Collaboration)(this)).GetParticipantsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetProjectResponse Collaboration.GetProject(GetProjectRequest request) {
            return base.Channel.GetProject(request);
        }
        
        public ProjectInfo GetProject( ref OTAuthentication OTAuthentication, long projectID) {
            GetProjectRequest inValue = new GetProjectRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.projectID = projectID;
            GetProjectResponse retVal = ((Collaboration)(this)).GetProject(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetProjectResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetProjectResponse> Collaboration.GetProjectAsync(GetProjectRequest request) {
            return base.Channel.GetProjectAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetProjectResponse> GetProjectAsync(OTAuthentication OTAuthentication, long projectID) {
            GetProjectRequest inValue = new GetProjectRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.projectID = projectID;
            return ((Collaboration)(this)).GetProjectAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetReadListResponse Collaboration.GetReadList(GetReadListRequest request) {
            return base.Channel.GetReadList(request);
        }
        
        public DiscussionReadList[] GetReadList( ref OTAuthentication OTAuthentication, long discussionID) {
            GetReadListRequest inValue = new GetReadListRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionID = discussionID;
            GetReadListResponse retVal = ((Collaboration)(this)).GetReadList(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetReadListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetReadListResponse> Collaboration.GetReadListAsync(GetReadListRequest request) {
            return base.Channel.GetReadListAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetReadListResponse> GetReadListAsync(OTAuthentication OTAuthentication, long discussionID) {
            GetReadListRequest inValue = new GetReadListRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionID = discussionID;
            return ((Collaboration)(this)).GetReadListAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetReplyByNameResponse Collaboration.GetReplyByName(GetReplyByNameRequest request) {
            return base.Channel.GetReplyByName(request);
        }
        
        public ReplyInfo GetReplyByName( ref OTAuthentication OTAuthentication, long topicReplyID, string name) {
            GetReplyByNameRequest inValue = new GetReplyByNameRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.topicReplyID = topicReplyID;
            inValue.name = name;
            GetReplyByNameResponse retVal = ((Collaboration)(this)).GetReplyByName(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetReplyByNameResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetReplyByNameResponse> Collaboration.GetReplyByNameAsync(GetReplyByNameRequest request) {
            return base.Channel.GetReplyByNameAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetReplyByNameResponse> GetReplyByNameAsync(OTAuthentication OTAuthentication, long topicReplyID, string name) {
            GetReplyByNameRequest inValue = new GetReplyByNameRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.topicReplyID = topicReplyID;
            inValue.name = name;
            return ((Collaboration)(this)).GetReplyByNameAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetTaskResponse Collaboration.GetTask(GetTaskRequest request) {
            return base.Channel.GetTask(request);
        }
        
        public TaskInfo GetTask( ref OTAuthentication OTAuthentication, long taskID) {
            GetTaskRequest inValue = new GetTaskRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskID = taskID;
            GetTaskResponse retVal = ((Collaboration)(this)).GetTask(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetTaskResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetTaskResponse> Collaboration.GetTaskAsync(GetTaskRequest request) {
            return base.Channel.GetTaskAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetTaskResponse> GetTaskAsync(OTAuthentication OTAuthentication, long taskID) {
            GetTaskRequest inValue = new GetTaskRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskID = taskID;
            return ((Collaboration)(this)).GetTaskAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetTaskGroupResponse Collaboration.GetTaskGroup(GetTaskGroupRequest request) {
            return base.Channel.GetTaskGroup(request);
        }
        
        public TaskGroupInfo GetTaskGroup( ref OTAuthentication OTAuthentication, long taskGroupID) {
            GetTaskGroupRequest inValue = new GetTaskGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskGroupID = taskGroupID;
            GetTaskGroupResponse retVal = ((Collaboration)(this)).GetTaskGroup(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetTaskGroupResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetTaskGroupResponse> Collaboration.GetTaskGroupAsync(GetTaskGroupRequest request) {
            return base.Channel.GetTaskGroupAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetTaskGroupResponse> GetTaskGroupAsync(OTAuthentication OTAuthentication, long taskGroupID) {
            GetTaskGroupRequest inValue = new GetTaskGroupRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskGroupID = taskGroupID;
            return ((Collaboration)(this)).GetTaskGroupAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetTaskListResponse Collaboration.GetTaskList(GetTaskListRequest request) {
            return base.Channel.GetTaskList(request);
        }
        
        public TaskListInfo GetTaskList( ref OTAuthentication OTAuthentication, long taskListID) {
            GetTaskListRequest inValue = new GetTaskListRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskListID = taskListID;
            GetTaskListResponse retVal = ((Collaboration)(this)).GetTaskList(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetTaskListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetTaskListResponse> Collaboration.GetTaskListAsync(GetTaskListRequest request) {
            return base.Channel.GetTaskListAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetTaskListResponse> GetTaskListAsync(OTAuthentication OTAuthentication, long taskListID) {
            GetTaskListRequest inValue = new GetTaskListRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.taskListID = taskListID;
            return ((Collaboration)(this)).GetTaskListAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetTopicByNameResponse Collaboration.GetTopicByName(GetTopicByNameRequest request) {
            return base.Channel.GetTopicByName(request);
        }
        
        public TopicInfo GetTopicByName( ref OTAuthentication OTAuthentication, long discussionID, string name) {
            GetTopicByNameRequest inValue = new GetTopicByNameRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionID = discussionID;
            inValue.name = name;
            GetTopicByNameResponse retVal = ((Collaboration)(this)).GetTopicByName(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetTopicByNameResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetTopicByNameResponse> Collaboration.GetTopicByNameAsync(GetTopicByNameRequest request) {
            return base.Channel.GetTopicByNameAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetTopicByNameResponse> GetTopicByNameAsync(OTAuthentication OTAuthentication, long discussionID, string name) {
            GetTopicByNameRequest inValue = new GetTopicByNameRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionID = discussionID;
            inValue.name = name;
            return ((Collaboration)(this)).GetTopicByNameAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetTopicReplyResponse Collaboration.GetTopicReply(GetTopicReplyRequest request) {
            return base.Channel.GetTopicReply(request);
        }
        
        public DiscussionItem GetTopicReply( ref OTAuthentication OTAuthentication, long ID) {
            GetTopicReplyRequest inValue = new GetTopicReplyRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.ID = ID;
            GetTopicReplyResponse retVal = ((Collaboration)(this)).GetTopicReply(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetTopicReplyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetTopicReplyResponse> Collaboration.GetTopicReplyAsync(GetTopicReplyRequest request) {
            return base.Channel.GetTopicReplyAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetTopicReplyResponse> GetTopicReplyAsync(OTAuthentication OTAuthentication, long ID) {
            GetTopicReplyRequest inValue = new GetTopicReplyRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.ID = ID;
            return ((Collaboration)(this)).GetTopicReplyAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetUnreadInfoResponse Collaboration.GetUnreadInfo(GetUnreadInfoRequest request) {
            return base.Channel.GetUnreadInfo(request);
        }
        
        public UnreadInfo[] GetUnreadInfo( ref OTAuthentication OTAuthentication, long[] ids) {
            GetUnreadInfoRequest inValue = new GetUnreadInfoRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.ids = ids;
            GetUnreadInfoResponse retVal = ((Collaboration)(this)).GetUnreadInfo(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.GetUnreadInfoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetUnreadInfoResponse> Collaboration.GetUnreadInfoAsync(GetUnreadInfoRequest request) {
            return base.Channel.GetUnreadInfoAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetUnreadInfoResponse> GetUnreadInfoAsync(OTAuthentication OTAuthentication, long[] ids) {
            GetUnreadInfoRequest inValue = new GetUnreadInfoRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.ids = ids;
            return ((Collaboration)(this)).GetUnreadInfoAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        ListMilestonesResponse Collaboration.ListMilestones(ListMilestonesRequest request) {
            return base.Channel.ListMilestones(request);
        }
        
        public MilestoneInfo[] ListMilestones( ref OTAuthentication OTAuthentication, long ID) {
            ListMilestonesRequest inValue = new ListMilestonesRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.ID = ID;
            ListMilestonesResponse retVal = ((Collaboration)(this)).ListMilestones(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.ListMilestonesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListMilestonesResponse> Collaboration.ListMilestonesAsync(ListMilestonesRequest request) {
            return base.Channel.ListMilestonesAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListMilestonesResponse> ListMilestonesAsync(OTAuthentication OTAuthentication, long ID) {
            ListMilestonesRequest inValue = new ListMilestonesRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.ID = ID;
            return ((Collaboration)(this)).ListMilestonesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        ListNewsResponse Collaboration.ListNews(ListNewsRequest request) {
            return base.Channel.ListNews(request);
        }
        
        public NewsInfo[] ListNews( ref OTAuthentication OTAuthentication, long channelID) {
            ListNewsRequest inValue = new ListNewsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.channelID = channelID;
            ListNewsResponse retVal = ((Collaboration)(this)).ListNews(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.ListNewsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListNewsResponse> Collaboration.ListNewsAsync(ListNewsRequest request) {
            return base.Channel.ListNewsAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListNewsResponse> ListNewsAsync(OTAuthentication OTAuthentication, long channelID) {
            ListNewsRequest inValue = new ListNewsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.channelID = channelID;
            return ((Collaboration)(this)).ListNewsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        ListRepliesResponse Collaboration.ListReplies(ListRepliesRequest request) {
            return base.Channel.ListReplies(request);
        }
        
        public ReplyInfo[] ListReplies( ref OTAuthentication OTAuthentication, long topicReplyID) {
            ListRepliesRequest inValue = new ListRepliesRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.topicReplyID = topicReplyID;
            ListRepliesResponse retVal = ((Collaboration)(this)).ListReplies(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.ListRepliesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListRepliesResponse> Collaboration.ListRepliesAsync(ListRepliesRequest request) {
            return base.Channel.ListRepliesAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListRepliesResponse> ListRepliesAsync(OTAuthentication OTAuthentication, long topicReplyID) {
            ListRepliesRequest inValue = new ListRepliesRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.topicReplyID = topicReplyID;
            return ((Collaboration)(this)).ListRepliesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        ListTaskGroupsResponse Collaboration.ListTaskGroups(ListTaskGroupsRequest request) {
            return base.Channel.ListTaskGroups(request);
        }
        
        public TaskGroupInfo[] ListTaskGroups( ref OTAuthentication OTAuthentication, long ID) {
            ListTaskGroupsRequest inValue = new ListTaskGroupsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.ID = ID;
            ListTaskGroupsResponse retVal = ((Collaboration)(this)).ListTaskGroups(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.ListTaskGroupsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListTaskGroupsResponse> Collaboration.ListTaskGroupsAsync(ListTaskGroupsRequest request) {
            return base.Channel.ListTaskGroupsAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListTaskGroupsResponse> ListTaskGroupsAsync(OTAuthentication OTAuthentication, long ID) {
            ListTaskGroupsRequest inValue = new ListTaskGroupsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.ID = ID;
            return ((Collaboration)(this)).ListTaskGroupsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        ListTasksResponse Collaboration.ListTasks(ListTasksRequest request) {
            return base.Channel.ListTasks(request);
        }
        
        public TaskInfo[] ListTasks( ref OTAuthentication OTAuthentication, long ID) {
            ListTasksRequest inValue = new ListTasksRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.ID = ID;
            ListTasksResponse retVal = ((Collaboration)(this)).ListTasks(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.ListTasksResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListTasksResponse> Collaboration.ListTasksAsync(ListTasksRequest request) {
            return base.Channel.ListTasksAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListTasksResponse> ListTasksAsync(OTAuthentication OTAuthentication, long ID) {
            ListTasksRequest inValue = new ListTasksRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.ID = ID;
            return ((Collaboration)(this)).ListTasksAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        ListTopicsResponse Collaboration.ListTopics(ListTopicsRequest request) {
            return base.Channel.ListTopics(request);
        }
        
        public TopicInfo[] ListTopics( ref OTAuthentication OTAuthentication, long discussionID) {
            ListTopicsRequest inValue = new ListTopicsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionID = discussionID;
            ListTopicsResponse retVal = ((Collaboration)(this)).ListTopics(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.ListTopicsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ListTopicsResponse> Collaboration.ListTopicsAsync(ListTopicsRequest request) {
            return base.Channel.ListTopicsAsync(request);
        }
        
        public System.Threading.Tasks.Task<ListTopicsResponse> ListTopicsAsync(OTAuthentication OTAuthentication, long discussionID) {
            ListTopicsRequest inValue = new ListTopicsRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionID = discussionID;
            return ((Collaboration)(this)).ListTopicsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        PostReplyResponse Collaboration.PostReply(PostReplyRequest request) {
            return base.Channel.PostReply(request);
        }
        
        public ReplyInfo PostReply( ref OTAuthentication OTAuthentication, long topicReply, string subject, string comments, System.Nullable<long> livelinkAttachment, Attachment attach) {
            PostReplyRequest inValue = new PostReplyRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.topicReply = topicReply;
            inValue.subject = subject;
            inValue.comments = comments;
            inValue.livelinkAttachment = livelinkAttachment;
            inValue.attach = attach;
            PostReplyResponse retVal = ((Collaboration)(this)).PostReply(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.PostReplyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PostReplyResponse> Collaboration.PostReplyAsync(PostReplyRequest request) {
            return base.Channel.PostReplyAsync(request);
        }
        
        public System.Threading.Tasks.Task<PostReplyResponse> PostReplyAsync(OTAuthentication OTAuthentication, long topicReply, string subject, string comments, System.Nullable<long> livelinkAttachment, Attachment attach) {
            PostReplyRequest inValue = new PostReplyRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.topicReply = topicReply;
            inValue.subject = subject;
            inValue.comments = comments;
            inValue.livelinkAttachment = livelinkAttachment;
            inValue.attach = attach;
            return ((Collaboration)(this)).PostReplyAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        PostTopicResponse Collaboration.PostTopic(PostTopicRequest request) {
            return base.Channel.PostTopic(request);
        }
        
        public TopicInfo PostTopic( ref OTAuthentication OTAuthentication, long discussionID, string subject, string comments, System.Nullable<long> livelinkAttachment, Attachment attach) {
            PostTopicRequest inValue = new PostTopicRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionID = discussionID;
            inValue.subject = subject;
            inValue.comments = comments;
            inValue.livelinkAttachment = livelinkAttachment;
            inValue.attach = attach;
            PostTopicResponse retVal = ((Collaboration)(this)).PostTopic(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.PostTopicResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PostTopicResponse> Collaboration.PostTopicAsync(PostTopicRequest request) {
            return base.Channel.PostTopicAsync(request);
        }
        
        public System.Threading.Tasks.Task<PostTopicResponse> PostTopicAsync(OTAuthentication OTAuthentication, long discussionID, string subject, string comments, System.Nullable<long> livelinkAttachment, Attachment attach) {
            PostTopicRequest inValue = new PostTopicRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionID = discussionID;
            inValue.subject = subject;
            inValue.comments = comments;
            inValue.livelinkAttachment = livelinkAttachment;
            inValue.attach = attach;
            return ((Collaboration)(this)).PostTopicAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        SetReadListResponse Collaboration.SetReadList(SetReadListRequest request) {
            return base.Channel.SetReadList(request);
        }
        
        public DiscussionReadList[] SetReadList( ref OTAuthentication OTAuthentication, long discussionID, DiscussionReadList[] readList) {
            SetReadListRequest inValue = new SetReadListRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionID = discussionID;
            inValue.readList = readList;
            SetReadListResponse retVal = ((Collaboration)(this)).SetReadList(inValue);
            OTAuthentication = retVal.OTAuthentication;
            return retVal.SetReadListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetReadListResponse> Collaboration.SetReadListAsync(SetReadListRequest request) {
            return base.Channel.SetReadListAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetReadListResponse> SetReadListAsync(OTAuthentication OTAuthentication, long discussionID, DiscussionReadList[] readList) {
            SetReadListRequest inValue = new SetReadListRequest();
            inValue.OTAuthentication = OTAuthentication;
            inValue.discussionID = discussionID;
            inValue.readList = readList;
            return ((Collaboration)(this)).SetReadListAsync(inValue);
        }
    }
}
