/*
 * Builds download file names from the stored name and a file type. Compare and report downloads
 * get a suffix at the very end of the name, and original-document downloads get one before the
 * extension. Other types keep the name unchanged.
 */
namespace Selnomex.Tara.TaraWeb.Code.FileNameManagement
{
    public class FileNameManager : IFileNameManager
    {
        private const string DownloadReportSuffix = "-report";

        private const string DownloadModifiedSuffix = "";
        private const string DownloadOriginalSuffix = "-original";
        private const string DownloadCompareSuffix = "-compare";
        private const string DownloadCommentAttachmentSuffix = "";

        public string GetDownloadDocumentFileName(string originalFileName, string fileType, bool? showMarkup)
        {
            // Null or empty names are returned as they are, so no suffix is ever applied to them.
            if (string.IsNullOrEmpty(originalFileName))
            {
                return originalFileName;
            }

            switch (fileType)
            {
                case "compare":
                    // The suffix goes after any extension, e.g. "a.pdf" becomes "a.pdf-compare".
                    return originalFileName + DownloadCompareSuffix;
                case "report":
                    return originalFileName + DownloadReportSuffix;
                case "comment_attachment":
                    return originalFileName ?? "";
                case "new":
                    return originalFileName ?? "";
                case "orig":

                    // With showMarkup true, the modified suffix is inserted, which is empty, so
                    // the name is unchanged. False or null inserts "-original" before the last
                    // dot, e.g. "plan.v2.docx" becomes "plan.v2-original.docx", and a name without
                    // a dot such as "readme" becomes "readme-original".
                    return (showMarkup == true)
                               ? AddSuffix(originalFileName, DownloadModifiedSuffix)
                               : AddSuffix(originalFileName, DownloadOriginalSuffix);
                default:
                    return originalFileName;
            }
        }

        private string AddSuffix(string fileName, string suffix)
        {
            var dotPosn = fileName.LastIndexOf('.');
            return (dotPosn >= 0) ? fileName.Insert(dotPosn, suffix) : fileName + suffix;
        }
    }
}
