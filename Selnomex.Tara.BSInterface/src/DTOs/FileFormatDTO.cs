using System;
using System.Xml;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// All the DTO for servlet
    /// Please see C# TARA XML to create the relevant structure
    /// Please prefix your DTO with the name of the storable 
    /// Why not use TARA XML? Performance issue.
    /// </summary>

    [Serializable]
    public class FileFormatDTO
    {        
        /// <summary>
        /// FormatName values of the formats that callers pick out by name.
        /// </summary>
        public static class Names
        {
            public const string MSWord     = "MSWord";
            public const string MSWordDocm = "MSWordDocm";
            public const string MSWordDocx = "MSWordDocx";
            public const string MSWordDot  = "MSWordDot";
            public const string MSWordDotm = "MSWordDotm";
            public const string MSWordDotx = "MSWordDotx";
            public const string MSWordRtf  = "MSWordRtf";
            public const string PDF        = "PDF";
        }

        /// <summary>
        /// The Default fields name what to use when saving. The plural arrays list alternatives
        /// that are also recognised when reading.
        /// </summary>
        public string FormatName;
        public string DefaultFileExtension;           // File extension, if any, to use to save the document in this format. 
        public string[] FileExtensions;               // Alternative file extensions that may be recognized as being in this format. 
        public string[] DefaultFormatFileExtensions;
        public string DefaultContentType;             // Content type to use to save the document in this format.
        public string[] ContentTypes;                 // Alternative content types that may be recognized as being in this format.
        public string[] DefaultFormatContentTypes;
        public bool SupportsDocumentMap;
        public bool SupportsHeadings;
        public bool SupportsParagraphIds;
        /// <summary>
        /// Paragraph ids for this format are numeric when this is set.
        /// </summary>
        public bool NumericParagraphIds;
        /// <summary>
        /// The Review and Other download flags are separate sets, so review downloads and other
        /// downloads can behave differently.
        /// </summary>
        public bool ReviewDownloadUseDirect;
        public bool ReviewDownloadBlankTarget;
        public bool ReviewDownloadUseAttachment;
        public bool ReviewDownloadIsHtml;
        public bool OtherDownloadUseDirect;
        public bool OtherDownloadBlankTarget;
        public bool OtherDownloadUseAttachment;
        public bool OtherDownloadIsHtml;
        public bool BrowserPlugin;
        public bool CanGetParagraphText;
        public bool ImplementsReconcileDownload;
        public bool ImplementsOfflineDownload;
        public bool ImplementsCompare; //To include this format in the list of formats allowed by Document Compare.
        public bool RequiresPreparation; // Whether the FormatBS needs to do special preparation on the server before this type of document can be viewed.
        public bool IsImage;
        /// <summary>
        /// These hold class names as strings, which are resolved elsewhere at runtime.
        /// </summary>
        public string BSAdapterClass;
        public string WebAdapterClass;
        
        public FileFormatViewModeDTO[] ViewModes; // Used for HTML formats. If no ViewModes are defined you don't get the context menu for switching.
        public string ReconcileReportTemplate;
        public string ExtraJavascript; // Extra Javascript to fetch in the viewer frame.
        public string CommentSelector;  // Used with ExtraJavascript to provide formatted comment browsing
        
        /// <summary>
        /// This is raw XML, kept unparsed so each format can add its own settings.
        /// </summary>
        public XmlElement[] CustomProperties; // Custom properties defined in FileFormat.xml
        
        public bool SupportsRichTextEditing;
        public bool SupportsCollaborativeEditing;
        public bool SupportsFeedback;
        public bool IsEmbeddedPackage;
        public bool SkipOleConversion;
        /// <summary>
        /// This marks a format whose files are wrapped as a zip file.
        /// </summary>
        public bool WrappedAsZipFile;
        public bool UseDefaultIcon;
        public string IconFileName;
    }    
    
    [Serializable]
    public class FileFormatViewModeDTO
    {
        public string Name;
        public string DisplayName;
        public string Frameset;
        public string Description;
    }
}
