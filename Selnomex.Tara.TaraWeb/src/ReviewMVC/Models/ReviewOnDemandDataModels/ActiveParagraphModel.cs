/*
 * Paragraph model for the active session with a login context; Clone makes a shallow copy, so
 * nested objects stay shared.
 */
using System;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class ActiveParagraphModel : ParagraphModel, ICloneable
    {
        public string LoginContextId { get; set; }
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
