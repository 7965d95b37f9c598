/*
 * Unchanged and ins are each 0, the default value.
 */
namespace Selnomex.Tara.Shared.XmlDiff
{
    internal enum NodeChangeType
    {
        Unchanged,
        SubtreeChanged,
        Deleted
    }

    public enum Change
    {
        ins, del
    }
}
