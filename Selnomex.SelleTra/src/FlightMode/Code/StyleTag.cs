/*
 * Adds nothing to the shared style tag; TagBlock.Render collects its Url by matching this subclass
 * type.
 */
#pragma warning disable 1591

namespace Selnomex.SelleTra.FlightMode.Code
{
    public class StyleTag : Selnomex.Tara.TaraWeb.Code.TagBlock.StyleTag
    {
    }
}
