/*
 * Comment model for the active client session, adding login context and ids to render as tracked
 * changes.
 */
using System;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class ActiveCommentModel : CommentModel, ICloneable
    {
        public string LoginContextId { get; set; }

        public int[] SelectedCommentIdsForTrackChangeRendering { get; set; }

        public bool IsAddParagraph { get;  set; }

        /// <summary>
        /// Shallow copy: reference members such as SelectedCommentIdsForTrackChangeRendering are
        /// shared with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }
}
