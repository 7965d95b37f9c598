/*
 * Contract for a disposable runner that returns the round-tripped form of given HTML.
 */
using System;

namespace Selnomex.Tara.ServerJsRunner
{
    public interface ITinyMceRoundtripRunner: IDisposable
    {
        string Roundtrip(string originalHtml);
    }
}
