namespace Selnomex.Tara.TaraWeb.Code.FileNameManagement
{
    /// <summary>
    /// Names of downloaded files. fileType is the kind of download ("orig", "report", "compare",
    /// ...); showMarkup tells a download with its markup from a plain one where that matters.
    /// </summary>
    public interface IFileNameManager
    {
        string GetDownloadDocumentFileName(string originalFileName, string fileType, bool? showMarkup = null);
    }
}
