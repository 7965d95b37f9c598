namespace Selnomex.Tara.QPulseSystemConnector.QPulseWS
{
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ReportTypeManagedListItem", Namespace="http://www.qpulse.com/QPulseWebServices/v1.2/")]
    public class ReportTypeManagedListItem : ManagedListItem {
        
        [System.Runtime.Serialization.OptionalField()]
        private bool ConfidentialByDefaultField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int FormIDField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool HasImageDataField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool LocationIsMandatoryField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ConfidentialByDefault {
            get {
                return this.ConfidentialByDefaultField;
            }
            set {
                if ((this.ConfidentialByDefaultField.Equals(value) != true)) {
                    this.ConfidentialByDefaultField = value;
                    this.RaisePropertyChanged("ConfidentialByDefault");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FormID {
            get {
                return this.FormIDField;
            }
            set {
                if ((this.FormIDField.Equals(value) != true)) {
                    this.FormIDField = value;
                    this.RaisePropertyChanged("FormID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasImageData {
            get {
                return this.HasImageDataField;
            }
            set {
                if ((this.HasImageDataField.Equals(value) != true)) {
                    this.HasImageDataField = value;
                    this.RaisePropertyChanged("HasImageData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LocationIsMandatory {
            get {
                return this.LocationIsMandatoryField;
            }
            set {
                if ((this.LocationIsMandatoryField.Equals(value) != true)) {
                    this.LocationIsMandatoryField = value;
                    this.RaisePropertyChanged("LocationIsMandatory");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomReferenceListItem", Namespace="http://www.qpulse.com/QPulseWebServices/v1.2/")]
    public class CustomReferenceListItem : ManagedListItem {
        
        [System.Runtime.Serialization.OptionalField()]
        private ReferenceListItemCustomField[] CustomFieldsField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string DisplayColumnField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ReferenceListItemCustomField[] CustomFields {
            get {
                return this.CustomFieldsField;
            }
            set {
                if ((object.ReferenceEquals(this.CustomFieldsField, value) != true)) {
                    this.CustomFieldsField = value;
                    this.RaisePropertyChanged("CustomFields");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayColumn {
            get {
                return this.DisplayColumnField;
            }
            set {
                if ((object.ReferenceEquals(this.DisplayColumnField, value) != true)) {
                    this.DisplayColumnField = value;
                    this.RaisePropertyChanged("DisplayColumn");
                }
            }
        }
    }
}
