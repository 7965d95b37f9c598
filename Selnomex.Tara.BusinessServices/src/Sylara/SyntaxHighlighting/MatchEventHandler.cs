/*
 * Declares the delegate for match callbacks, which receives a sender and MatchEventArgs.
 */
namespace Sylara.SyntaxHighlighting
{
    public delegate void MatchEventHandler(object sender, MatchEventArgs e);
}
