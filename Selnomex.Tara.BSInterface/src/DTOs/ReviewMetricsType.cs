/*
 * Kinds of review metric value, with None as zero.
 */
namespace Selnomex.Tara.BSInterface.DTOs
{
    using System;

    [Flags]
    public enum ReviewMetricsType
    {
        None = 0,
        String,
        Integer,
        Selection
    }
}
