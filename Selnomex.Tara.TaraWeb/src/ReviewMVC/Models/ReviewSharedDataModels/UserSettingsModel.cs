/*
 * User settings for the review page: option lists for the default navigation and quick accept
 * modes, a header and footer display flag, and for each whether the user may change it.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class UserSettingsModel
    {
        public IEnumerable<SelectListItemModel> DefaultNavigationMode { get; set; }

        public bool IsDefaultNavigationModeAllowChange { get; set; }

        public IEnumerable<SelectListItemModel> QuickAcceptMode { get; set; }

        public bool IsQuickAcceptModeAllowChange { get; set; }

        public bool DisplayHeadersFooters { get; set; }

        public bool IsDisplayHeadersFootersAllowChange { get; set; }
    }
}
