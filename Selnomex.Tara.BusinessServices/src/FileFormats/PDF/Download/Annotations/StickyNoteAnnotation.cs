/*
 * Sticky note annotation: a Text annotation with a fixed 18-point square that shows the comment
 * text and draws the base class's note icon in yellow.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
  public class StickyNoteAnnotation : SelleTraAnnotation
  {
    public StickyNoteAnnotation(IAnnotationBurnerContext context) : base(context)
    {
    }

    public override string Contents { get { return HeadComment.CommentText; } }
    public override string Subject { get { return "Sticky Note"; } }
    public override string Subtype { get { return PdfName.Text.ToString().Substring(1); } }
    public override BaseColor DefaultColour { get { return YellowColour; } }

    /// <summary>
    /// Ignores the comment's own colours, so a note is always drawn in DefaultColour.
    /// </summary>
    public override void UpdateColours()
    {
      Colour = DefaultColour;
      FillColour = DefaultColour;
    }

    protected override void UpdateAnnotationRectSize(float pageTop)
    {
      var rotate = Context.Reader.GetPageRotation(PageNumber + 1);
      if (rotate == 0 || rotate == 180)
      {
        Rect.Right = Rect.Left + 18;
        Rect.Bottom = Rect.Top - 18;
      }
      else
      {
        Rectangle size = Context.Reader.GetPageSize(PageNumber + 1);
        // On pages rotated 90 or 270 the square is rebuilt from the paragraph id, with its bottom
        // measured from the page width: X=100, Y=50 on width 612 gives Left 100, Right 118, Bottom
        // 544, Top 562.
        Rect.Right = ParagraphId.X + 18;
        Rect.Bottom = size.Width - ParagraphId.Y - 18f;
        Rect.Left = Rect.Right - 18;
        Rect.Top = Rect.Bottom + 18;
      }
    }

    public override void CreateAppearance(PdfAnnotation pdfAnnotation)
    {
      CreateAppearanceComment(pdfAnnotation);
    }
  }
}
