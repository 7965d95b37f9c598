/*
 * Data for a zone contributor file upload: zone, document and review ids, file name, temp folder
 * and a status string.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class ZoneContributorUploadModel
    {
        public int ZoneId;

        public int DocumentId;

        public int ReviewId;

        public string FileName;

        public string UploadTempFolder;

        public string UploadStatus;
    }
}
