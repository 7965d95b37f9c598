using System;

namespace Sylara.SyntaxHighlighting
{
    /// <summary>
    /// Signature matches the OccurrenceAdded and OccurrenceRemoved events on INode.
    /// </summary>
    public delegate void OccurrenceEventHandler(object sender, OccurrenceEventArgs e);

    /// <summary>
    /// Carries the occurrence added to or removed from a node.
    /// </summary>
    public class OccurrenceEventArgs : EventArgs
    {
        public OccurrenceEventArgs(Occurrence occurrence)
        {
            Occurrence = occurrence;
        }

        public Occurrence Occurrence { get; }
    }
}
