/*
 * Marks a script URL for the enclosing TagBlock to render.
 */
namespace Selnomex.Tara.TaraWeb.Code.TagBlock
{
    public class ScriptTag: AbstractTag
    {
    }
}
