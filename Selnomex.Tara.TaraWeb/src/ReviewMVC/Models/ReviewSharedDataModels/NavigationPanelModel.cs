/*
 * Holds the panel size, a state string and the default navigation. IsPinned and IsShown are both
 * true only when State is exactly "pinned".
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class NavigationPanelModel
    {
        public int Size { get; set; }
        public string State { get; set; }
        public bool IsPinned { get { return State == "pinned"; } }
        public bool IsShown { get { return State == "pinned"; } }
        public string DefaultNavigation { get; set; }
    }
}
