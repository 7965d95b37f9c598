namespace Selnomex.Tara.LivelinkSystemConnector.CWS {
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UnreadInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DiscussionItem))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TopicInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReplyInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DiscussionReadList))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProjectParticipants))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Assignment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TaskListInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DiscussionInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ChannelInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProjectRoleUpdateInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProjectInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CollaborationAttachment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TopicAttachment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewsAttachment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewsInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TaskListItem))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TaskInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TaskGroupInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MilestoneInfo))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:Collaboration.service.livelink.opentext.com")]
    public abstract partial class ServiceDataObject : System.ComponentModel.INotifyPropertyChanged {
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
