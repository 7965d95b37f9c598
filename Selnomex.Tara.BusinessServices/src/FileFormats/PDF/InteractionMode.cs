/*
 * Two interaction levels with explicit values; Full is 0, so it is what an unset field of this
 * type holds.
 */
namespace Selnomex.Tara.BusinessServices.FileFormats.PDF
{
    public enum InteractionMode
    {
        Full = 0,
        SelectionDisabled = 1,
    }
}
