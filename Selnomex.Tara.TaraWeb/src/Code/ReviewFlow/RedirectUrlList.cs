/*
 * Holds a classic-interface URL, a new-interface URL and extra URLs together.
 */
namespace Selnomex.Tara.TaraWeb.Code.ReviewFlow
{
    public struct RedirectUrlList
    {
        public string ClassicInterfaceUrl { get; set; }
        public string NewInterfaceUrl { get; set; }
        public string[] AdditionalUrls { get; set; }
    }
}
