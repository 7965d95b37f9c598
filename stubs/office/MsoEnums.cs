// Stand-in for the enumerations of office.dll (Microsoft.Office.Core) that the Word, Excel and
// PowerPoint converters use.
namespace Microsoft.Office.Core
{
    /// <summary>What the application does when a feature is not installed.</summary>
    public enum MsoFeatureInstall
    {
        msoFeatureInstallNone
    }

    /// <summary>Macro security applied to files the application opens.</summary>
    public enum MsoAutomationSecurity
    {
        msoAutomationSecurityForceDisable
    }

    /// <summary>Office tri-state flag; msoCTrue is the alternative true of older type libraries.</summary>
    public enum MsoTriState
    {
        msoFalse,
        msoTrue,
        msoCTrue
    }

    /// <summary>Kind of a shape on a slide.</summary>
    public enum MsoShapeType
    {
        msoAutoShape,
        msoGroup,
        msoPicture,
        msoPlaceholder
    }
}
