/*
 * Declares plain data classes that XmlSerializer maps to and from XML to hold Documentum server
 * settings. DocumentumServerList groups one check-in label with an array of DocumentumServer
 * entries. Each entry carries rendering, short report, review export and audit options, partly
 * through the nested AutoRender, ShortReconReport and AuditEntryMapping objects. None of these
 * classes declares methods, so values arrive only through deserialization or direct field
 * assignment.
 */
using Selnomex.Tara.SystemConnectorCommon;
using System.Xml.Serialization;

namespace Selnomex.Tara.DocumentumSystemConnector
{
    //====================================================
    public class DocumentumServer : BaseServerConfiguration
    {
        public string Name;
        public string DisplayName;
        public string DocumentumWebApiUrl;
        public AutoRender AutoRender;

        public string SetCurrentIfNoLabel;
        public string CheckInDescription;
        /// <summary>
        /// Without array attributes, XmlSerializer writes this array as one element holding a child
        /// element named string for each entry.
        /// </summary>
        public string[] LabelsToBeUsedAsReferenceDocuments;

        /// <summary>
        /// IsNullable makes a null value serialize as an empty element marked xsi:nil instead of
        /// being left out.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public ShortReconReport ShortReconReport;

        /// <summary>
        /// A bool absent from the XML keeps its default of false after deserialization.
        /// </summary>
        public bool CheckoutUsingSystemAccount;

        [XmlElement(IsNullable = true)]
        public string[] FeedbackDocumentContentTypes;

        public bool ExportReviewInboxEnabled;
        public bool ExportReviewIncludeParticipants;
        public bool ExportReviewExcludeDescription;

        public bool AddAnnotationObject;
        public bool TraverseGroups;
        public string[] Meanings;
        public AuditEntryMapping AuditEntryMapping;
        public string WriteAuditTrailAndAddAnnotationObjectMode;
    }
    //====================================================
    public class DocumentumServerList
    {
        public string CheckinLabel;

        /// <summary>
        /// Each array entry is read and written as an element named DocumentumServer, and the
        /// property needs both accessors for XmlSerializer to fill it.
        /// </summary>
        [XmlArrayItem("DocumentumServer", typeof(DocumentumServer))]
        public DocumentumServer[] Servers { set; get; }
    }
    //====================================================
    public class AutoRender
    {
        public bool ForceRenderOnCheckin;
        public string PDFRenditionRequestMessage;
        public string RenditionEventName;
        public string AutorendererName;
    }
    public class ShortReconReport
    {
        public string ShowReviewDetails;
        public string ShowUserName;
        public string ShowLoginName;
        public string ShowEmail;
        public string ShowParticipantStatus;
        public string ShowParticipantRole;
        public string ShowParticipantSummary;
        public string ShowParticipantCommentCount;
    }

    public class AuditEntryMapping
    {
        public string string_1;
        public string string_2;
        public string string_3;
        public string string_4;
        public string string_5;
        public string user_name;
        public string event_name;
        public string event_source;

        public string MeaningIfUserNeverStarted;
        public string OutcomeIfUserNeverStarted;
        public string MeaningIfUserNeverCompleted;
        public string OutcomeIfUserNeverCompleted;
        public string ReviewOwnerDefaultMeaning;
        public bool IncludeExternalParticipant;
    }
}
