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
        REFERENCE
    }
}
