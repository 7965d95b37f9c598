/*
 * Marks a stylesheet URL for the enclosing TagBlock to render.
 */
namespace Selnomex.Tara.TaraWeb.Code.TagBlock
{
    public class StyleTag : AbstractTag
    {
    }
}
