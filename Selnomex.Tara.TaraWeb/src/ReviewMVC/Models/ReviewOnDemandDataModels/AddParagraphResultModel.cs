/*
 * Result of adding a paragraph: the base Entity holds the paragraph DTOs, and the added
 * paragraph's string id, optional numeric object id and rendered HTML are stored alongside.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class AddParagraphResultModel : GeneralSaveResultModel<ICollection<ParagraphDTO>>
    {
        public AddParagraphResultModel(bool success, string addedParagraphId = null, int? addedParagraphObjectId = null,
            ICollection<ParagraphDTO> paragraphDtos = null, string message = null, ParagraphHtmlDTO paragraphHtml = null) 
            : base(success, paragraphDtos, message)
        {
            AddedParagraphId = addedParagraphId;
            AddedParagraphObjectId = addedParagraphObjectId;
            ParagraphHtml = paragraphHtml;
        }        

        /// <summary>
        /// Set only by the constructor; ParagraphHtml below is get-only, so all three values are
        /// fixed after construction.
        /// </summary>
        public string AddedParagraphId { get; private set; }

        public int? AddedParagraphObjectId { get; private set; }

        public ParagraphHtmlDTO ParagraphHtml { get; }
    }
}
