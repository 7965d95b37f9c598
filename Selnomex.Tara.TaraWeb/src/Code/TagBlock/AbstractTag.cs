using System.Web.UI;

namespace Selnomex.Tara.TaraWeb.Code.TagBlock
{
    /// <summary>
    /// Tags are registered with the TagBlock
    /// at every page. These get rendered at a single
    /// position in the resulting page.
    /// The intent is to suppress multiple CSS and script
    /// loads that would otherwise occur. This cuts down on
    /// bandwidth.
    /// </summary>
    public abstract class AbstractTag : Control
    {
        /// <summary>
        /// Address of the stylesheet or script; may start with "~" for an app-relative path.
        /// </summary>
        public string Url { get; set; }
    }
}
