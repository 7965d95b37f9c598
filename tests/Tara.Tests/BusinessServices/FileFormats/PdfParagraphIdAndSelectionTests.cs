/*
 * Checks two PDF helpers: how ParagraphId reads its semicolon-separated parts, and how
 * PdfTextSelectionFinder maps areas to a range of characters and maps a range back to lines.
 */
using System.Drawing;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection;
using Xunit;

namespace Tara.Tests.BusinessServices.FileFormats
{
    public class PdfParagraphIdAndSelectionTests
    {
        [Fact]
        public void ParagraphId_ReadsDrawingAndTextSelectionIds_AndRejectsUnknownParts()
        {
            // P is the page number, Y and X are coordinates, and W and H are width and height.
            // "W.50" reads as 0.5. With no N part, N stays null.
            var drawing = new ParagraphId("P004;Y000012.50;X000010.00;W.50;H2.00");
            Assert.True(drawing.IsValid);
            Assert.Equal(4, drawing.P);
            Assert.Equal(12.5f, drawing.Y);
            Assert.Equal(0.5f, drawing.W);
            Assert.Null(drawing.N);

            // The text-selection form adds L, C and N parts, and "N000003" reads as 3.
            var text = new ParagraphId("P0;Y000100.00;X000040.00;L0;C7;N000003");
            Assert.True(text.IsValid);
            Assert.Equal(3, text.N);

            // An id without a Y part is invalid.
            Assert.False(new ParagraphId("P1;X000010.00").IsValid);
            // An unknown part name, here Q, makes the whole id invalid.
            Assert.False(new ParagraphId("P1;Y1;X1;Q5").IsValid);
        }

        [Fact]
        public void SelectionFinder_MapsAreasToCharactersAndBackToLines()
        {
            // "ab cd": a, b on the first line, a joining space, c, d on the second line.
            var finder = new PdfTextSelectionFinder(new[]
            {
                new[] { 10f, 10f, 5f, 10f }, new[] { 15f, 10f, 5f, 10f }, new[] { 20f, 10f, 0f, 10f },
                new[] { 10f, 30f, 5f, 10f }, new[] { 15f, 30f, 5f, 10f }
            });

            // The first area covers b and the joining space on line one. The second covers c but
            // not d, so the selection starts at index 1 and runs 3 characters: "b c".
            var selection = finder.FindTextSelection(new[] { new RectangleF(14, 9, 10, 12), new RectangleF(9, 29, 7, 12) });
            Assert.Equal(1, selection.StartIndex);
            Assert.Equal(3, selection.TextLength);
            Assert.Equal("b c", selection.GetText("ab cd"));

            // The selection spans two rows: the first line starts at b's x of 15, and the second
            // lies at y 30.
            var lines = finder.GetLines(selection);
            Assert.Equal(2, lines.Count);
            Assert.Equal(15f, lines[0].x);
            Assert.Equal(30f, lines[1].y);

            // An area that touches no character gives an empty selection.
            Assert.Equal(0, finder.FindTextSelection(new[] { new RectangleF(100, 100, 1, 1) }).TextLength);
        }
    }
}
