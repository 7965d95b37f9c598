namespace Sylara.SyntaxHighlighting
{
    /// <summary>
    /// Signature matches the OccurrenceAdded and OccurrenceRemoved events on INode.
    /// </summary>
    public delegate void OccurrenceEventHandler(object sender, OccurrenceEventArgs e);
}
