/*
 * Declares template permission checks, by review id or Review object and optionally for one
 * document, a check on whether a template may be cloned, and template listing filtered by
 * ListReviewDTO.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
namespace Selnomex.Tara.BusinessServices.Template
{
    public interface ITemplateManager
    {
        bool CanViewTemplateData(LoginContext loginContext, int reviewId);
        bool CanViewTemplateData(LoginContext loginContext, Review review);
        bool CanEnterTemplate(LoginContext loginContext, Review review);
        bool CanEnterTemplate(LoginContext loginContext, Review review, int documentId);
        bool AllowDoCloneTemplate(LoginContext loginContext, int reviewId);
        ReviewDTO[] ListTemplates(LoginContext loginContext, ListReviewDTO listParams);
    }
}
