/*
 * Serializable value of one cell, with nullable flags so the hidden and formula state can be left
 * unset.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class CellDTO
    {
        public string CellValue;
        public bool? IsHidden;
        public bool? IsFormula;
        public string FormulaValue;
        public FormulaType? FormulaType;
    }
}
