using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Selnomex.Tara.DocumentumSystemConnector.DocumentumRemotingLayer
{
    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "DocumentumFileInfo", Namespace = "http://schemas.datacontract.org/2004/07/Selnomex.Tara.DocumentumRemotingLayer")]
    public class DocumentumFileInfo : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [OptionalField]
        private string ChronicleIdField;

        [OptionalField]
        private string ContentTypeField;

        [OptionalField]
        private string DocIdField;

        [OptionalField]
        private string DocTypeField;

        [OptionalField]
        private string ExtRefField;

        [OptionalField]
        private string FileExtensionField;

        [OptionalField]
        private string FileNameField;

        [OptionalField]
        private bool IsVirtualDocumentField;

        [OptionalField]
        private int LockStateField;

        [OptionalField]
        private string TitleField;

        [OptionalField]
        private int UserPermissionField;

        [OptionalField]
        private string VersionLabelField;

        [OptionalField]
        private string[] VersionLabelsField;

        [OptionalField]
        private string VersionObjectIdField;

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataField;
            }
            set
            {
                extensionDataField = value;
            }
        }

        [DataMember]
        public string ChronicleId
        {
            get
            {
                return ChronicleIdField;
            }
            set
            {
                if ((object.ReferenceEquals(ChronicleIdField, value) != true))
                {
                    ChronicleIdField = value;
                    RaisePropertyChanged("ChronicleId");
                }
            }
        }

        [DataMember]
        public string ContentType
        {
            get
            {
                return ContentTypeField;
            }
            set
            {
                if ((object.ReferenceEquals(ContentTypeField, value) != true))
                {
                    ContentTypeField = value;
                    RaisePropertyChanged("ContentType");
                }
            }
        }

        [DataMember]
        public string DocId
        {
            get
            {
                return DocIdField;
            }
            set
            {
                if ((object.ReferenceEquals(DocIdField, value) != true))
                {
                    DocIdField = value;
                    RaisePropertyChanged("DocId");
                }
            }
        }

        [DataMember]
        public string DocType
        {
            get
            {
                return DocTypeField;
            }
            set
            {
                if ((object.ReferenceEquals(DocTypeField, value) != true))
                {
                    DocTypeField = value;
                    RaisePropertyChanged("DocType");
                }
            }
        }

        [DataMember]
        public string ExtRef
        {
            get
            {
                return ExtRefField;
            }
            set
            {
                if ((object.ReferenceEquals(ExtRefField, value) != true))
                {
                    ExtRefField = value;
                    RaisePropertyChanged("ExtRef");
                }
            }
        }

        [DataMember]
        public string FileExtension
        {
            get
            {
                return FileExtensionField;
            }
            set
            {
                if ((object.ReferenceEquals(FileExtensionField, value) != true))
                {
                    FileExtensionField = value;
                    RaisePropertyChanged("FileExtension");
                }
            }
        }

        [DataMember]
        public string FileName
        {
            get
            {
                return FileNameField;
            }
            set
            {
                if ((object.ReferenceEquals(FileNameField, value) != true))
                {
                    FileNameField = value;
                    RaisePropertyChanged("FileName");
                }
            }
        }

        [DataMember]
        public bool IsVirtualDocument
        {
            get
            {
                return IsVirtualDocumentField;
            }
            set
            {
                if ((IsVirtualDocumentField.Equals(value) != true))
                {
                    IsVirtualDocumentField = value;
                    RaisePropertyChanged("IsVirtualDocument");
                }
            }
        }

        [DataMember]
        public int LockState
        {
            get
            {
                return LockStateField;
            }
            set
            {
                if ((LockStateField.Equals(value) != true))
                {
                    LockStateField = value;
                    RaisePropertyChanged("LockState");
                }
            }
        }

        [DataMember]
        public string Title
        {
            get
            {
                return TitleField;
            }
            set
            {
                if ((object.ReferenceEquals(TitleField, value) != true))
                {
                    TitleField = value;
                    RaisePropertyChanged("Title");
                }
            }
        }

        [DataMember]
        public int UserPermission
        {
            get
            {
                return UserPermissionField;
            }
            set
            {
                if ((UserPermissionField.Equals(value) != true))
                {
                    UserPermissionField = value;
                    RaisePropertyChanged("UserPermission");
                }
            }
        }

        [DataMember]
        public string VersionLabel
        {
            get
            {
                return VersionLabelField;
            }
            set
            {
                if ((object.ReferenceEquals(VersionLabelField, value) != true))
                {
                    VersionLabelField = value;
                    RaisePropertyChanged("VersionLabel");
                }
            }
        }

        [DataMember]
        public string[] VersionLabels
        {
            get
            {
                return VersionLabelsField;
            }
            set
            {
                if ((object.ReferenceEquals(VersionLabelsField, value) != true))
                {
                    VersionLabelsField = value;
                    RaisePropertyChanged("VersionLabels");
                }
            }
        }

        [DataMember]
        public string VersionObjectId
        {
            get
            {
                return VersionObjectIdField;
            }
            set
            {
                if ((object.ReferenceEquals(VersionObjectIdField, value) != true))
                {
                    VersionObjectIdField = value;
                    RaisePropertyChanged("VersionObjectId");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
