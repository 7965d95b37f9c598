using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;
using log4net;
using Selnomex.Tara.LivelinkSystemConnector.CWS;

namespace Selnomex.Tara.LivelinkSystemConnector.CWS
{
	[GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(TypeName = "ServiceDataObject", Namespace = "urn:WorkflowService.service.livelink.opentext.com")]
	[XmlIncludeAttribute(typeof(ProcessStatusObject))]
	[XmlIncludeAttribute(typeof(WorkItemPriorityObject))]
	[XmlIncludeAttribute(typeof(WorkItem))]
	[XmlIncludeAttribute(typeof(WorkItemResult))]
	[XmlIncludeAttribute(typeof(ProcessEvent))]
	[XmlIncludeAttribute(typeof(ProcessSearchOptions))]
	[XmlIncludeAttribute(typeof(WorkItemActions))]
	[XmlIncludeAttribute(typeof(WorkItemDetails))]
	[XmlIncludeAttribute(typeof(ProcessStartData))]
	[XmlIncludeAttribute(typeof(ProcessData))]
	[XmlIncludeAttribute(typeof(ProcessResult))]
	[XmlIncludeAttribute(typeof(ProcessInstance))]
	[XmlIncludeAttribute(typeof(ActivityInstance))]
	[XmlIncludeAttribute(typeof(TransitionLink))]
	[XmlIncludeAttribute(typeof(ActivityComment))]
	[XmlIncludeAttribute(typeof(FormDataInstance))]
	[XmlIncludeAttribute(typeof(ApplicationData))]
	[XmlIncludeAttribute(typeof(CommentData))]
	[XmlIncludeAttribute(typeof(AttachmentData))]
	[XmlIncludeAttribute(typeof(AttributeData))]
	[XmlIncludeAttribute(typeof(FormData))]
	[XmlIncludeAttribute(typeof(ActivityPermissions))]
	[XmlIncludeAttribute(typeof(Activity))]
	[XmlIncludeAttribute(typeof(ProcessDefinition))]
	public abstract class ServiceDataObject4 : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(TypeName = "ServiceDataObject", Namespace = "urn:Core.service.livelink.opentext.com")]
	[XmlIncludeAttribute(typeof(IntegerObject))]
	[XmlIncludeAttribute(typeof(StringObject))]
	[XmlIncludeAttribute(typeof(DataValue))]
	[XmlIncludeAttribute(typeof(PrimitiveValue))]
	[XmlIncludeAttribute(typeof(IntegerValue))]
	[XmlIncludeAttribute(typeof(DateValue))]
	[XmlIncludeAttribute(typeof(BooleanValue))]
	[XmlIncludeAttribute(typeof(RealValue))]
	[XmlIncludeAttribute(typeof(StringValue))]
	[XmlIncludeAttribute(typeof(RowValue))]
	[XmlIncludeAttribute(typeof(TableValue))]
	[XmlIncludeAttribute(typeof(PageHandle))]
	[XmlIncludeAttribute(typeof(ChunkedOperationContext))]
	[XmlIncludeAttribute(typeof(BooleanObject))]
	[XmlIncludeAttribute(typeof(FileAtts))]
	public abstract class ServiceDataObject2 : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
