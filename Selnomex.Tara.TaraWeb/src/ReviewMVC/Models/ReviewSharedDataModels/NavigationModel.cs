/*
 * Node of a navigation tree: a mode, an id to navigate to, an optional table of contents entry and
 * parent id, and child nodes of the same type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Selnomex.Tara.Shared.FileFormats;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class NavigationModel
    {
        /// <summary>
        /// Starts ChildToc as an empty list so children can be added without a null check.
        /// </summary>
        public NavigationModel()
        {
            ChildToc = new List<NavigationModel>();
        }
        public enum NavigationModes
        {
            Contents = 0,
            Comments = 1,
            Bookmarks = 2,
            Feedbacks = 3,
            ReviewZones = 4,
            EditZones = 5,
            Mentions = 6,
        }

        public NavigationModes NavigationMode { get; set; }

        public int NavigateId { get; set; }

        public TocEntryDTO Toc { get; set; }

        public int? ParentId { get; set; }

        public List<NavigationModel> ChildToc { get; set; }
    }
}
