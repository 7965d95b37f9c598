/*
 * Request to add a paragraph, giving parent and source paragraph ids, a before flag, paragraph
 * type and subject id as plain public fields.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class AddParagraphModel : ActiveParagraphModel
    {
        public string ParentParagraphId;

        public string SourceParagraphId;

        public bool IsAddBefore;

        public ParagraphType ParagraphType;

        public int SubjectId;
    }
}
