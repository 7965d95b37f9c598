/*
 * Identifies one document by its numeric id and display title.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ImportCommentModels
{
    public class DocumentModel
    {
        public int DocumentId { get; set; }

        public string Title { get; set; }
    }
}
