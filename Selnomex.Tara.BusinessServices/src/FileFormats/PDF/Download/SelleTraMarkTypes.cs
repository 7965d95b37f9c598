/*
 * Lists mark kinds as bit flags, each value one distinct bit, so several kinds combine into one
 * value and are tested with bitwise AND.
 */
using System;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download
{
    [Flags]
    public enum SelleTraMarkTypes
    {
        /// <summary>
        /// Zero is the empty set, so HasFlag(Unknown) is true for every value.
        /// </summary>
        Unknown               = 0x0,
        Line                  = 1 << 0,
        Arrow                 = 1 << 1,
        Rectangle             = 1 << 2,
        Ellipse               = 1 << 3,
        Polyline              = 1 << 4,
        Freehand              = 1 << 5,
        StickyNote            = 1 << 6,
        HighlightText         = 1 << 7,
        DeleteText            = 1 << 8,
        ReplaceText           = 1 << 9,
        InsertText            = 1 << 10,
        TextSelectionRedaction = 1 << 11,
        BlockRedaction        = 1 << 12,
        PageRedaction         = 1 << 13,
        /// <summary>
        /// The highest bit is 1 &lt;&lt; 14, so all fifteen flags combined give 0x7FFF.
        /// </summary>
        Reply                 = 1 << 14,
    }
}
