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
        /// Value and Array are the type names the document map gives a cell's formulas; Value is
        /// taken when none is given.
        /// </summary>
        Value,
        Array
    }
}
