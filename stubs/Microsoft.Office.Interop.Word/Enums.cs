// Stand-in for the Word interop enumerations (Microsoft.Office.Interop.Word) that MSWordConverter uses.
namespace Microsoft.Office.Interop.Word
{
    public enum WdAlertLevel
    {
        wdAlertsNone
    }

    /// <summary>File formats of Document.SaveAs.</summary>
    public enum WdSaveFormat
    {
        wdFormatDocument,
        wdFormatTemplate,
        wdFormatRTF,
        wdFormatFilteredHTML,
        wdFormatXML,
        wdFormatXMLDocument,
        wdFormatXMLDocumentMacroEnabled,
        wdFormatXMLTemplate,
        wdFormatXMLTemplateMacroEnabled,
        wdFormatPDF
    }

    /// <summary>Editing restriction of a document (w:documentProtection w:edit).</summary>
    public enum WdProtectionType
    {
        wdNoProtection,
        wdAllowOnlyRevisions,
        wdAllowOnlyComments,
        wdAllowOnlyFormFields,
        wdAllowOnlyReading
    }

    public enum WdCompareDestination
    {
        wdCompareDestinationNew
    }

    public enum WdFindWrap
    {
        wdFindContinue
    }

    public enum WdReplace
    {
        wdReplaceAll
    }
}
