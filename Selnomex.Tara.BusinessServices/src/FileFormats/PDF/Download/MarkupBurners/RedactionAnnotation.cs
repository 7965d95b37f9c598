/*
 * Turns stored PDF comment data into redaction annotations that give the page size and rectangles
 * as fractions of that size, for the markup burner. The factory picks a subclass and draw type
 * from the mark type. The subclasses read the same comment data and take the category from the
 * first comment entry. Rectangle kinds yield one rectangle. Text selections feed each line through
 * a merger and yield one rectangle per merged line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners
{
  /// <summary>
  /// Behaves exactly like RectangleRedaction and adds no members.
  /// </summary>
  public class BlockRedaction : RectangleRedaction
  {
    public BlockRedaction(ModernPdfCommentData pdfCommentData) : base(pdfCommentData)
    {
    }
  }

  public class RedactionAnnotationFactory : IRedactionAnnotationFactory
  {
    public const string RectangleFilledRedactDrawType = "rectangle_filled_redact";
    public const string TextSelectionRedactDrawType = "text_selection_redact";

       /// <summary>
       /// Block and page redactions both use the filled-rectangle draw type. Null comment data and
       /// any other mark type give null.
       /// </summary>
       public IRedactionAnnotation CreateRedactionAnnotation(ModernPdfCommentData pdfCommentData, ParagraphCommentDetailsDTO commentDTO)
    {
      if (pdfCommentData == null) return null;
      switch (pdfCommentData.MarkType)
      {
        case SelleTraMarkTypes.BlockRedaction: return new BlockRedaction(pdfCommentData) { CommentDTO = commentDTO, DrawType = RectangleFilledRedactDrawType };
        case SelleTraMarkTypes.PageRedaction: return new RectangleRedaction(pdfCommentData) { CommentDTO = commentDTO, DrawType = RectangleFilledRedactDrawType };
        case SelleTraMarkTypes.TextSelectionRedaction: return new TextSelectionRedaction(pdfCommentData) { CommentDTO = commentDTO, DrawType = TextSelectionRedactDrawType };
        default: return null;
      }
    }
  }

  public class RectangleRedaction : RedactionAnnotation
  {
    public RectangleRedaction(ModernPdfCommentData pdfCommentData) : base(pdfCommentData) { }

    /// <summary>
    /// Yields exactly one annotation. For example, x=60 on a page 600 wide gives XPercentage 0.1.
    /// </summary>
    public override IEnumerable<Annotation> GetAnnotations()
    {
      var annotation = new Annotation
      {
        Uid = PdfCommentData.uid,
        DrawType = DrawType,
        XPercentage = PdfCommentData.rectangle.x / PdfCommentData.pageData.width,
        YPercentage = PdfCommentData.rectangle.y / PdfCommentData.pageData.height,
        WidthPercentage = PdfCommentData.rectangle.width / PdfCommentData.pageData.width,
        HeightPercentage = PdfCommentData.rectangle.height / PdfCommentData.pageData.height,
        CommentCategory = GetCommentCategory()
      };
      yield return annotation;
    }
  }

  public abstract class RedactionAnnotation : IRedactionAnnotation
  {
    protected readonly ModernPdfCommentData PdfCommentData;
    public abstract IEnumerable<Annotation> GetAnnotations();

    protected RedactionAnnotation(ModernPdfCommentData pdfCommentData)
    {
      PdfCommentData = pdfCommentData;
    }

    public ParagraphCommentDetailsDTO CommentDTO { get; set; }

    /// <summary>
    /// Returns the CategoryText of the first item in the first comment group. It returns null when
    /// the DTO, its Comments, the first group or its first item is missing or empty.
    /// </summary>
    protected string GetCommentCategory()
    {
      if (!(CommentDTO != null && CommentDTO.Comments != null && CommentDTO.Comments.Length > 0 && CommentDTO.Comments[0] != null)
        || CommentDTO.Comments[0].Length == 0) return null;
      return CommentDTO.Comments[0][0].CategoryText;
    }

    public string DrawType { get; set; }

    public virtual Page GetPage()
    {
      var page = new Page
      {
        Id = PdfCommentData.pageNumber,
        Width = PdfCommentData.pageData.width,
        Height = PdfCommentData.pageData.height
      };
      return page;
    }
  }

  public class TextSelectionRedaction : RedactionAnnotation
  {
    public TextSelectionRedaction(ModernPdfCommentData pdfCommentData) : base(pdfCommentData) { }
    /// <summary>
    /// Page size comes from the first line group, the same size GetAnnotations divides by, and not
    /// from the comment's own page data.
    /// </summary>
    public override Page GetPage()
    {
      var page = new Page
      {
        Id = PdfCommentData.pageNumber,
        Width = PdfCommentData.lineGroups.First().pageData.width,
        Height = PdfCommentData.lineGroups.First().pageData.height
      };
      return page;
    }

    public override IEnumerable<Annotation> GetAnnotations()
    {
      // As an iterator, this body runs only when enumerated. Without line groups, it yields
      // nothing.
      if (PdfCommentData == null || PdfCommentData.lineGroups == null || !PdfCommentData.lineGroups.Any()) yield break;

      // Lazy looks up the category once, and only if some annotation is yielded.
      var commentCategory = new Lazy<string>(GetCommentCategory);

      var pageWidth = PdfCommentData.lineGroups.First().pageData.width;
      var pageHeight = PdfCommentData.lineGroups.First().pageData.height;
      var merger = new TextAnnotationLineMerger();

      // Lines from all groups are flattened in order, because the merger depends on that order.
      var recs = PdfCommentData.lineGroups.SelectMany(lineGroup => lineGroup.lines
            .Select(line => new RectangleF { X = line.x, Y = line.y, Width = line.width, Height = line.height }));

      foreach (var currentRect in recs)
      {
        // An annotation is yielded only when Merge reports isNewLine, using the rectangle Merge
        // returns.
        var (lineRect, isNewLine) = merger.Merge(currentRect);
        if (isNewLine)
          yield return CreateAnnotation(PdfCommentData.uid, lineRect, pageWidth, pageHeight, commentCategory.Value);
      }
      // The rectangle the merger still holds is flushed here, unless it is empty.
      var remainingLineRect = merger.GetRemainingLineRect();
      if (remainingLineRect != RectangleF.Empty)
        yield return CreateAnnotation(PdfCommentData.uid, remainingLineRect, pageWidth, pageHeight, commentCategory.Value);
    }

    /// <summary>
    /// Divides by the page size passed in, so a zero width or height gives infinite or NaN
    /// fractions.
    /// </summary>
    private Annotation CreateAnnotation(string uid, RectangleF rect, float width, float height, string commentCategory)
    {
      return new Annotation
      {
        Uid = uid,
        DrawType = DrawType,
        XPercentage = rect.X / width,
        YPercentage = rect.Y / height,
        WidthPercentage = rect.Width / width,
        HeightPercentage = rect.Height / height,
        CommentCategory = commentCategory
      };
    }
  }
}
