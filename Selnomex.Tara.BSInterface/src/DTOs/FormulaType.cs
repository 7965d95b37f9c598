using System;
namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// A member's role within a formula.
    /// </summary>
    [Serializable]
    public enum FormulaType
    {
        NONE,
        STANDALONE,
        MASTER,
        REFERENCE,
        /// <summary>
        /// An array formula: its cells hold one formula together, so one cell can't be edited
        /// on its own.
        /// </summary>
        Array
    }
}
