/*
 * Adds nothing to the shared script tag; TagBlock.Render collects its Url by matching this
 * subclass type.
 */
#pragma warning disable 1591

namespace Selnomex.SelleTra.FlightMode.Code
{
    public class ScriptTag : Selnomex.Tara.TaraWeb.Code.TagBlock.ScriptTag
    {
    }
}
