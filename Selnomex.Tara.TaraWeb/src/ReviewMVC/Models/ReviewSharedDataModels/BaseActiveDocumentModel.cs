/*
 * Base type holding the DocumentModel that ActiveDocumentModel builds on.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class BaseActiveDocumentModel
    {
        public DocumentModel Document { get; set; }
    }
}
