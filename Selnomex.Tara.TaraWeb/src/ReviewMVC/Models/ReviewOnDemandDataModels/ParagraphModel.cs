/*
 * Paragraph info extended with the current paragraph HTML, its comments and the latest accepted
 * text.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class ParagraphModel : ParagraphInfoModel
    {   
        public ParagraphHtmlDTO CurrentParagraph { get; set; }

        public CommentModel[] Comments { get; set; }

        public string LatestAcceptedText { get; set; }
    }
}
