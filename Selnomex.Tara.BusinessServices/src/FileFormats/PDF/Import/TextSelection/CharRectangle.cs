/*
 * Pairs a character's index with its bounding rectangle; ToString prints both, in a form such as
 * "<3: {X=10,Y=20,Width=5,Height=8}>".
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection
{
    public struct CharRectangle
    {
        public int Index { get; set; }

        public RectangleF Rectangle { get; set; }

        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return $"<{Index}: {Rectangle}>";
        }
    }
}
