/*
 * Zone operation result whose Entity is the zone list, with an edit id, the default review zone
 * and updated paragraphs.
 */
using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class ZonesResultModel : GeneralSaveResultModel<List<EditDTO>>
    {
        public ZonesResultModel(bool success, List<EditDTO> entity = null, string message = null) : base(success, entity, message)
        {
        }

        public int EditId { get; set; }

        public EditDTO DefaultReviewZone { get; set; }

        public ParagraphHtmlDTO[] UpdatedParagraphs { get; set; }
    }
}
