/*
 * Base class for annotations that turn a stored comment and its drawing data into a PDF annotation
 * stamped onto a page with iTextSharp. The caller first runs Initialize with the head comment, its
 * drawing data and replies. It then sizes and colours the annotation through
 * CalculateAnnotationRect and the Update methods, before WritePdfAnnotation builds the annotation
 * dictionary and adds it to the stamper. Subclasses supply the subtype, subject, contents and
 * rectangle sizing, and may override the virtual steps that write vertices, line ends, appearances
 * and linked annotations. Shared helpers convert comment coordinates, which measure y down from
 * the page top, into PDF space, where y grows upward.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
  public abstract class SelleTraAnnotation : ISelleTraAnnotation
  {
    /// <summary>
    /// Side length, in PDF points, of the square used when a comment gives no usable width or
    /// height.
    /// </summary>
    public const float DefaultAnnotationSize = 18f;

    public abstract string Subtype { get; }
    public abstract string Subject { get; }
    public abstract string Contents { get; }

    /// <summary>
    /// Called last by CalculateAnnotationRect, once Rect is a zero-size point at the comment's
    /// anchor; the override grows Rect to the annotation's real extent, with pageTop available for
    /// flipping y.
    /// </summary>
    protected abstract void UpdateAnnotationRectSize(float pageTop);

    protected SelleTraAnnotation(IAnnotationBurnerContext context)
    {
      Context = context;
      UseAcrobatDefaultColours = context.UseAcrobatDefaultColours;
    }

    protected IAnnotationBurnerContext Context { get; }
    protected CommentDTO HeadComment { get; private set; }
    protected ModernPdfCommentData CommentData { get; private set; }
    protected List<CommentDTO> ReplyComments { get; private set; }

    #region ISelleTraAnnotation
    public ParagraphId ParagraphId { get; private set; }
    public bool HasLinkedAnnotation => true;
    public ValidationResult ValidationResult { get; private set; }

    /// <summary>
    /// Zero-based page index taken from the paragraph id; every call into the reader or stamper
    /// adds 1 because iTextSharp numbers pages from 1.
    /// </summary>
    public int PageNumber => ParagraphId.P;
    public bool HasReplies => HeadComment.HasChildren;
    public bool IsOpen => HeadComment.Status == "O";
    public virtual BaseColor DefaultColour { get { return YellowColour; } }
    public Rectangle Rect { get; protected set; }
    public BaseColor Colour { get; protected set; }
    public BaseColor FillColour { get; protected set; }
    public bool UseAcrobatDefaultColours { get; set; }

    /// <summary>
    /// Must run before any member that reads HeadComment, CommentData, ReplyComments or
    /// ParagraphId. An unparseable paragraph id is not thrown; it is reported through
    /// ValidationResult so the caller can skip the comment.
    /// </summary>
    public virtual void Initialize(CommentDTO headComment, ModernPdfCommentData pdfCommentData, List<CommentDTO> replyComments)
    {
      HeadComment = headComment;
      CommentData = pdfCommentData;
      ReplyComments = replyComments;

      ParagraphId = new ParagraphId(HeadComment.ParagraphId);
      if (!ParagraphId.IsValid)
        ValidationResult = new ValidationResult { IsValid = false,
          Message = $"Invalid paragraph Id ({HeadComment.ParagraphId})"};
      else
        ValidationResult = new ValidationResult { IsValid = true };
    }

    /// <summary>
    /// Builds the annotation dictionary from state prepared earlier: Rect and Colour are read here,
    /// so CalculateAnnotationRect and UpdateColours must have run. The virtual steps run in a fixed
    /// order so subclasses can add keys, the appearance is built after the other keys, and the
    /// stamper receives the annotation only at the end.
    /// </summary>
    public virtual void WritePdfAnnotation()
    {
      var pdfAnnotation = new PdfAnnotation(Context.Stamper.Writer, Rect);
      pdfAnnotation.Put(PdfName.TYPE, PdfName.Annot);
      pdfAnnotation.Put(PdfName.Subtype, new PdfName(Subtype));
      pdfAnnotation.Title = HeadComment.SubjectDTO.FullName;
      pdfAnnotation.Put(new PdfName("Subj"), new PdfString(Subject));
      pdfAnnotation.Put(PdfName.Creationdate, new PdfDate(HeadComment.CreateDate));
      pdfAnnotation.Put(PdfName.M, new PdfDate(HeadComment.UpdateDate));
      SetAnnotationContents(pdfAnnotation);
      // Print makes the annotation appear when the page is printed; locked stops viewers from
      // moving or deleting it.
      SetAnnotationFlags(pdfAnnotation, PdfAnnotation.FLAGS_PRINT, PdfAnnotation.FLAGS_LOCKED);
      pdfAnnotation.Color = Colour;
      SetAnnotationOpacity(pdfAnnotation);
      SetAnnotationBorder(pdfAnnotation);
      SetAnnotationFillColour(pdfAnnotation);
      CreateVertices(pdfAnnotation);
      SetAnnotationLineEnd(pdfAnnotation);
      CustomizeAppearance(pdfAnnotation);
      CreateAppearance(pdfAnnotation);
      CreateReplyAnnotation(pdfAnnotation);
      CreateLinkedAnnotation(pdfAnnotation);

      Debug.WriteLine("Adding {0} annotation to page {1}", Subtype, PageNumber + 1);
      Context.Stamper.AddAnnotation(pdfAnnotation, PageNumber + 1);
    }

    protected void SetReplyRelationship(PdfAnnotation annotation)
    {
      // Writes a custom key whose value is REPLY_ followed by the head comment's object id, e.g.
      // REPLY_42 for object id 42.
      annotation.Put(PdfCustomName.Reply, new PdfString($"{"REPLY_"}{HeadComment.ObjectId}"));
    }

    public void CreateReplyAnnotation(IList<CommentDTO> replies, int headCommentId)
    {
      // An empty list creates no reply annotation; Rect must already be computed because it is
      // handed to AddReply.
      if (!replies.Any()) return;
      var replyAnnotation = new ReplyAnnotation(Context);
      replyAnnotation.AddReply(Context, Rect, replies, headCommentId);
    }
    public virtual void SetAnnotationLineEnd(PdfDictionary pdfAnnotation) { }
    public virtual void SetAnnotationFillColour(PdfDictionary pdfAnnotation)
    {
      // For Redact annotations the border colour is also written as an array under the Oc name.
      if (Subtype == "Redact")
      {
        CreatePdfArray(pdfAnnotation, PdfName.Oc, CommentData.borderColor.HexToArray());
      }
      // Interior colour comes from fillColor when present; otherwise a shape with an end head
      // takes its stroke colour as fill. With neither, no IC entry is written.
      if (CommentData?.fillColor is object)
      {
        CreatePdfArray(pdfAnnotation, PdfCustomName.IC, CommentData.fillColor.HexToArray());
      }
      else if (CommentData?.endHeadType is object && CommentData?.color is object)
      {
        CreatePdfArray(pdfAnnotation, PdfCustomName.IC, CommentData.color.HexToArray());
      }
    }
    public virtual void SetAnnotationOpacity(PdfDictionary pdfAnnotation)
    {
      // Opacity is on a 0 to 255 scale; CA is written only for 1 to 254, so 0, 255 and a missing
      // CommentData leave the PDF default of 1.0.
      if (CommentData != null && CommentData.opacity > 0 && CommentData.opacity < 255)
      {
        pdfAnnotation.Put(PdfName.CA, new PdfNumber(CommentData.opacity.GetFractionFromValue(255f)));
      }
    }
    public virtual void SetAnnotationBorder(PdfDictionary pdfAnnotation)
    {
      // A width counts as non-default only if it differs from 1 by more than 0.01, e.g. 1.005
      // writes no width but 1.5 does.
      var borderNeeded = CommentData is object && System.Math.Abs(CommentData.strokewidth - 1f) > 0.01;
      // Strips the leading slash from the name, giving style S (solid) whenever CommentData
      // exists; without CommentData the method returns early.
      var borderStyle = CommentData is object ? PdfName.S.ToString().Substring(1) : "";
      if (borderStyle == "" && !borderNeeded)
      {
        return;
      }
      var pdfBorder = new PdfDictionary();
      pdfBorder.Put(PdfName.S, new PdfName(borderStyle));
      if (borderNeeded)
      {
        var borderWidth = CommentData.strokewidth;
        // Shapes with an end head keep at least width 1, e.g. a strokewidth of 0.5 is written as
        // 1.
        if (CommentData?.endHeadType is object && borderWidth < 1) borderWidth = 1f;
        pdfBorder.Put(PdfName.W, new PdfNumber(borderWidth));
      }
      if (pdfBorder.Size > 0)
      {
        pdfAnnotation.Put(PdfName.Bs, pdfBorder);
      }
    }
    public virtual void SetAnnotationContents(PdfDictionary pdfAnnotation)
    {
      // Contents are wrapped in XHTML rich text, prefixed by a status line when the comment is not
      // open; a null Contents becomes empty.
      var richcontent = CreateRichtextComment(HeadComment, $"{Contents ?? ""}");
      pdfAnnotation.Put(PdfName.Rc, new PdfString(richcontent));
    }
    public virtual void SetAnnotationFlags(PdfDictionary pdfAnnotation, params int[] flags)
    {
      int initialFlags = 0;
      PdfNumber pdfFlags = pdfAnnotation.GetAsNumber(PdfName.F);
      if (pdfFlags is object)
      {
        initialFlags = pdfFlags.IntValue;
      }
      // Only flags not already set are added, so existing bits are kept and not counted twice.
      // Example: F=4 with flags 4 and 128 gives 4 + 128 = 132; F=132 gives no change and F is left
      // untouched.
      int newFlags = initialFlags +
        flags.Where(flag => (initialFlags & flag) == 0).Sum(flag => flag);
      if(!(newFlags == initialFlags))
      {
        pdfAnnotation.Put(PdfName.F, new PdfNumber(newFlags));
      }
    }
    /// <summary>
    /// Runs SetDefaultColours first when Acrobat defaults are on. The stroke colour then comes from
    /// the first non-null of borderColor, color and fillColor, falling back to DefaultColour when
    /// that value is not a #RRGGBB string. The fill colour is fillColor when given, otherwise the
    /// stroke colour.
    /// </summary>
    public virtual void UpdateColours()
    {
      if (UseAcrobatDefaultColours)
      {
        SetDefaultColours();
      }
      Colour = GetColour(CommentData.borderColor ?? CommentData.color ?? CommentData.fillColor, DefaultColour);
      FillColour = CommentData.fillColor is object ? GetColour(CommentData.fillColor, DefaultColour) : Colour;
    }

    public virtual void UpdateOpacity() { }

    public virtual void UpdateStrokeWidth()
    {
      if (CommentData != null)
      {
        // Stroke width is reset from thickness, so UpdateBorder, which halves strokewidth, gives a
        // current result only after this runs.
        CommentData.strokewidth = CommentData.thickness;
      }
    }

    public virtual void UpdateBorder()
    {
      if (CommentData != null)
      {
        // Half the stroke width, because a stroke is centred on its path; growing Rect by this on
        // each side keeps the whole stroke inside, e.g. stroke 4 gives border 2.
        CommentData.border = CommentData.strokewidth / 2;
      }
    }

    /// <summary>
    /// Places a zero-size Rect at the comment's anchor and lets the subclass grow it. Paragraph ids
    /// measure y from the page top, so on an upright page X=100, Y=50 with page top 792 gives Left
    /// 100, Top 742. On a page rotated 90 or 270 the coordinates are swapped and not flipped.
    /// CommentData must be set, because its border thickness is read.
    /// </summary>
    public virtual void CalculateAnnotationRect() 
    {
      var size = Context.GetPageSize(ParagraphId.P + 1);
      var rotate = Context.GetPageRotation(ParagraphId.P + 1);
      var isPortrait = rotate == 0 || rotate == 180;
      Rect = new Rectangle(0, 0)
      {
        Left = isPortrait ? ParagraphId.X : ParagraphId.Y,
        Top = isPortrait ? size.Top - ParagraphId.Y : ParagraphId.X
      };
      Rect.Right = Rect.Left;
      Rect.Bottom = Rect.Top;
      Rect.BorderWidth = (float)CommentData.borderThickness;
      UpdateAnnotationRectSize(size.Top);
    }
    public virtual void CreateReplyAnnotation(PdfAnnotation pdfAnnotation)
    {
      // The reply link is written only when the reply list passed to Initialize is non-empty.
      if (ReplyComments.Any())
      {
        SetReplyRelationship(pdfAnnotation);
      }
    }
    public virtual void CreateLinkedAnnotation(PdfAnnotation parent) { }
    public virtual void CustomizeAppearance(PdfAnnotation pdfAnnotation) { }
    public virtual void CreateAppearance(PdfAnnotation pdfAnnotation) { }

    #endregion ISelleTraAnnotation

    #region Protected Functions

    /// <summary>
    /// Grows Rect by the same amount on all four sides, defaulting to CommentData.border; e.g.
    /// border 2 turns Left 100, Right 150 into 98 and 152.
    /// </summary>
    protected void UpdateAnnotationRectSizeWithBorder(float? border = null)
    {
      var borderSize = border ?? CommentData.border;
      Rect.Left -= borderSize;
      Rect.Bottom -= borderSize;
      Rect.Right += borderSize;
      Rect.Top += borderSize;
    }

    protected void UpdateAnnotationRectSizeForArea(bool ignoreRotate, bool rotateParagraphId)
    {
      // A missing width or height becomes -1. A negative width is made positive, so a null width
      // ends as 1 and -30 as 30; a non-positive height, including null, becomes 18.
      var paraWidth = ParagraphId.W ?? -1;
      var paraHeight = ParagraphId.H ?? -1;
      if (paraWidth < 0)
      {
        paraWidth *= -1;
        Debug.WriteLine($"Error: having to correct negative width in parseParagaphId for comment {CommentData.uid}, page {ParagraphId.P + 1}, with paragraphId: {ParagraphId}");
      }
      if (paraWidth <= 0) paraWidth = DefaultAnnotationSize;
      if (paraHeight <= 0) paraHeight = DefaultAnnotationSize;

      var rotate = Context.GetPageRotation(PageNumber + 1);
      // Upright pages, and callers that ignore rotation, extend right and down from the anchor set
      // by CalculateAnnotationRect.
      if ((ignoreRotate || rotate == 0) || rotate == 180)
      {
        Rect.Right = Rect.Left + paraWidth;
        Rect.Bottom = Rect.Top - paraHeight;
      }
      else
      {
        // With rotateParagraphId, the id's Y and X become left and bottom and the box extends up
        // and right, with height along x and width along y. Otherwise X stays left and the top is
        // measured from the page width.
        if (rotateParagraphId)
        {
          Rect.Left = ParagraphId.Y;
          Rect.Bottom = ParagraphId.X;
          Rect.Right = Rect.Left + paraHeight;
          Rect.Top = Rect.Bottom + paraWidth;
        }
        else
        {
          Rect.Left = ParagraphId.X;
          var size = Context.GetPageSize(PageNumber + 1);
          Rect.Top = size.Width - ParagraphId.Y;
          Rect.Right = Rect.Left + paraWidth;
          Rect.Bottom = Rect.Top - paraHeight;
        }
      }
    }

    /// <summary>
    /// Grows Rect to the bounding box of every selected text line, together with the anchor point
    /// already in Rect. Here left holds each line's top and bottom its right edge. On an upright
    /// page, a line at x=10, y=20, width 50, height 12 with pageTop 792 covers x 10 to 60 and y 760
    /// to 772.
    /// </summary>
    protected void UpdateAnnotationRectSizeForTextSelection(float pageTop)
    {
      var rotate = Context.GetPageRotation(PageNumber + 1);
      if (CommentData.lineGroups != null)
      {
        foreach (var lineGroup in CommentData.lineGroups)
        {
          foreach (var line in lineGroup.lines)
          {
            float x;
            float y;
            float left;
            float bottom;
            // On 90 or 270 rotation the line's x and y are swapped and used without flipping.
            if (rotate == 90 || rotate == 270)
            {
              x = line.y;
              y = line.x;
              left = y + line.width;
              bottom = x + line.height;
            }
            else
            {
              x = line.x;
              left = pageTop - line.y;
              bottom = x + line.width;
              y = left - line.height;
            }

            if (x < Rect.Left)
              Rect.Left = x;
            if (y < Rect.Bottom)
              Rect.Bottom = y;
            if (bottom > Rect.Right)
              Rect.Right = bottom;
            if (left > Rect.Top)
              Rect.Top = left;
          }
        }
      }
      // Without N, a box that is still a point gets the default 18 size on that axis so it does
      // not stay zero-sized.
      if (!ParagraphId.N.HasValue)
      {
        if (System.Math.Abs(Rect.Right - Rect.Left) < 0.01)
          Rect.Right = Rect.Left + DefaultAnnotationSize;
        if (System.Math.Abs(Rect.Bottom - Rect.Top) < 0.01)
          Rect.Bottom = Rect.Top - DefaultAnnotationSize;
      }
    }

    /// <summary>
    /// The default gives no vertices; CreatePdfArray then writes nothing, so the empty key is never
    /// used.
    /// </summary>
    protected virtual float[] GetVertices(out string key)
    {
      key = "";
      return null;
    }

    protected virtual void SetDefaultColours()
    { 
      
    }

    public virtual void CreateVertices(PdfAnnotation pdfAnnotation)
    {
      // Subclasses return the vertex array together with the dictionary key it is stored under.
      var vertices = GetVertices(out string key);
      CreatePdfArray(pdfAnnotation, new PdfName(key), vertices);
    }

    /// <summary>
    /// Turns y between top-down and bottom-up measure: y becomes height - y, e.g. 30 on height 792
    /// becomes 762.
    /// </summary>
    protected static void RotatePoint(int rotate, float width, float height, ref float x, ref float y)
    {
      y = height - y;
    }

    /// <summary>
    /// Copies the point's coordinates into locals, flips them with the overload above and writes
    /// them back.
    /// </summary>
    protected static void RotatePoint(int rotate, float width, float height, Point p)
    {
      float x = p.x;
      float y = p.y;
      RotatePoint(rotate, width, height, ref x, ref y);
      p.x = x;
      p.y = y;
    }

    protected static readonly BaseColor RedColour = new BaseColor(255, 0, 0);
    protected static readonly BaseColor YellowColour = new BaseColor(255, 255, 0);
    protected static readonly BaseColor BlueColour = new BaseColor(0, 0, 255);
    protected static readonly BaseColor BlackColour = new BaseColor(0, 0, 0);
    protected static readonly BaseColor GreyColour = new BaseColor(127, 127, 127);

    /// <summary>
    /// Draws a caret sized to Rect: a thin filled spike curving from a 4-unit base at the bottom
    /// centre up to the top centre, with the page's rotation matrix applied.
    /// </summary>
    public void CreateAppearanceCaret(PdfAnnotation pdfAnnotation)
    {
      var appearance = PdfAppearance.CreateAppearance(Context.Stamper.Writer,
        Rect.Width, Rect.Height);
      SetMatrix(appearance, Context.Reader.GetPageRotation(PageNumber + 1));

      appearance.SetColorStroke(Colour);
      appearance.SetColorFill(Colour);

      CreateAppearanceGState(appearance, CommentData.opacity);
      appearance.MoveTo(Rect.Width / 2 - 2, 0);
      appearance.CurveTo(Rect.Width / 2, 0, Rect.Width / 2, Rect.Height / 2, Rect.Width / 2, Rect.Height);
      appearance.CurveTo(Rect.Width / 2, Rect.Height / 2, Rect.Width / 2, 0, Rect.Width / 2 + 2, 0);
      appearance.ClosePath();
      appearance.Fill();
      appearance.Stroke();

      pdfAnnotation.SetAppearance(PdfAnnotation.AppearanceNormal, appearance);
    }

    public void CreateAppearanceStrikeOut(PdfAnnotation pdfAnnotation)
    {
      // Rotated pages get no appearance stream from this method.
      if (Context.Reader.GetPageRotation(PageNumber + 1) != 0) return;

      var appearance = PdfAppearance.CreateAppearance(Context.Stamper.Writer,
        Rect.Width, Rect.Height);
      SetMatrix(appearance, Context.Reader.GetPageRotation(PageNumber + 1));

      appearance.SetLineWidth(CommentData.strokewidth / 2);
      appearance.SetColorStroke(Colour);
      CreateAppearanceGState(appearance, CommentData.opacity);

      if (CommentData.lineGroups.Count > 0)
      {
        var height = Context.Reader.GetPageSize(PageNumber + 1);
        foreach (var lineGroup in CommentData.lineGroups)
        {
          foreach (var line in lineGroup.lines)
          {
            // Line coordinates are page-based with y from the top; subtracting Rect.Left and
            // Rect.Bottom makes them local to the appearance box. The stroke runs through the
            // line's vertical middle, inset by strokewidth at each end.
            var x = line.x - Rect.Left + CommentData.strokewidth;
            var y = height.Top - line.y - (line.height / 2) - Rect.Bottom;

            var right = x + line.width - CommentData.strokewidth;

            appearance.MoveTo(x, y);
            appearance.LineTo(right, y);
          }
        }
      }
      else
      {
        // Without text lines, a single stroke crosses the middle of the box, inset by the stroke
        // width at each end.
        var x = CommentData.strokewidth;
        var y = Rect.Height / 2 - CommentData.strokewidth / 2;
        var right = Rect.Width - CommentData.strokewidth;

        appearance.MoveTo(x, y);
        appearance.LineTo(right, y);
      }

      appearance.Stroke();

      pdfAnnotation.SetAppearance(PdfAnnotation.AppearanceNormal, appearance);
    }

    /// <summary>
    /// Draws the note icon: a rounded rectangle inset 2.5 horizontally and 1.5 vertically with
    /// corner radius 1.5, filled with FillColour and outlined in black, then four short horizontal
    /// lines.
    /// </summary>
    public void CreateAppearanceComment(PdfAnnotation pdfAnnotation)
    {
#pragma warning disable 618
      var appearance = PdfAppearance.CreateAppearance(Context.Stamper.Writer,
        Rect.Width, Rect.Height);
      appearance.SetMatrix(1.0f, 0, 0, 1.0f, 0, 0);
      float radius = 1.5f;
      appearance.SetLineWidth(0.6f);
      appearance.SetColorStroke(BlackColour);
      if (FillColour is object)
      {
        appearance.SetColorFill(FillColour);
      }
      CreateAppearanceGState(appearance, CommentData?.opacity ?? 255);
      var border = 2.5f;
      var vborder = 1.5f;
      var left = border;
      var bottom = vborder;
      var right = Rect.Width - border;
      var top = Rect.Height - vborder;
      // Saving and restoring state keeps the round line join confined to the outline.
      appearance.SaveState();
      appearance.SetLineJoin(1);
      appearance.MoveTo(left, bottom + radius);
      appearance.LineTo(left, top - radius);
      appearance.CurveTo(left, top, left + radius, top);
      appearance.LineTo(right - radius, top);
      appearance.CurveTo(right, top, right, top - radius);

      appearance.LineTo(right, bottom + radius);
      appearance.CurveTo(right, bottom, right - radius, bottom);
      appearance.LineTo(left + radius, bottom);
      appearance.CurveTo(left, bottom, left, bottom + radius);

      appearance.ClosePathFillStroke();
      appearance.RestoreState();

      // The lines run from (width - 5)/2 to width minus that, e.g. 6.5 to 11.5 on an 18-point box,
      // at heights 5, 7.7, 10.4 and 13.1.
      left = (Rect.Width - border * 2) / 2;
      right = Rect.Width - left;
      for (var hl = 0; hl <= 3; hl++)
      {
        appearance.MoveTo(left, 5 + hl * 2.7f);
        appearance.LineTo(right, 5 + hl * 2.7f);
      }

      appearance.Stroke();
      pdfAnnotation.SetAppearance(PdfAnnotation.AppearanceNormal, appearance);
#pragma warning restore
    }

    protected static BaseColor GetColour(string colour, BaseColor defaultColour)
    {
      // Accepts only seven-character #RRGGBB text and skips the first character, so #FF8000 gives
      // 255, 128, 0. Null or any other length returns the default, while non-hex digits make
      // int.Parse throw.
      if (colour?.Length != 7) return defaultColour;

      return new BaseColor(
        int.Parse(colour.Substring(1, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
        int.Parse(colour.Substring(3, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
        int.Parse(colour.Substring(5, 2), System.Globalization.NumberStyles.AllowHexSpecifier)
      );
    }

    protected static string CreateRichtextComment(CommentDTO comment, string contents)
    {
      // Status codes A, W and R are spelled out and any other code is shown as is; an open comment
      // (O) gets no status line.
      string t = "<b><i>Status: " +
            (comment.Status == "A" ? "Accepted" :
             comment.Status == "W" ? "Cancelled" :
             comment.Status == "R" ? "Rejected" :
             comment.Status) + "</i></b>\n";
      var richText = "<?xml version=\"1.0\"?>" +
                     "<body xmlns=\"http://www.w3.org/1999/xhtml\" xmlns:xfa=\"http://www.xfa.org/schema/xfa-data/1.0/\" " +
                     "xfa:APIVersion=\"Acrobat:9.2.0\" xfa:spec=\"2.0.2\" >" +
                     $"<p>{(comment.Status != "O" ? t : "")}{contents}</p></body>";
      return richText;
    }

    protected static void CreateAppearanceGState(PdfAppearance appearance, int opacity)
    {
      // Opacity is 0 to 255; values outside 1 to 254 set no graphics state, so the drawing stays
      // fully opaque. Example: 128 gives 128/255 ≈ 0.502.
      if (!(opacity > 0 && opacity < 255)) return;

      var gState = new PdfGState();
      gState.FillOpacity = gState.StrokeOpacity = (float)(((double)opacity) / 255);
      appearance.SetGState(gState);
    }

    /// <summary>
    /// Sets a rotation matrix for 90, 180 or 270 degrees; any other value, including 0, uses the
    /// identity.
    /// </summary>
    protected static void SetMatrix(PdfAppearance appearance, int rotate)
    {
      switch (rotate)
      {
        case 90:
          appearance.SetMatrix(0, 1, -1, 0, 0, 0);
          break;

        case 270:
          appearance.SetMatrix(0, -1, 1, 0, 0, 0);
          break;

        case 180:
          appearance.SetMatrix(-1, 0, 0, -1, 0, 0);
          break;

        default:
          appearance.SetMatrix(1, 0, 0, 1, 0, 0);
          break;
      }
    }

    private static void CreatePdfArray(PdfDictionary dict, PdfName key, float[] items)
    {
      // Null or empty arrays write nothing, leaving any existing entry for the key as it was.
      if (items is null || items.Length == 0) return;
      var array = new PdfArray(items);
      dict.Put(key, array);
    }
    #endregion Protected Functions

    #region Helper Functions

    /// <summary>
    /// Flattens every line of every group into one array of eight numbers per line, using each
    /// group's page box to flip or mirror coordinates.
    /// </summary>
    protected static float[] GetVerticesForTextSelection(ModernPdfCommentData pdfCommentData, int rotate)
    {
      return pdfCommentData.lineGroups.SelectMany(lineGroup => lineGroup.lines.SelectMany(line => GenerateVertices(lineGroup.pageData, line, rotate))).ToArray();
    }

    /// <summary>
    /// Returns four x,y corner pairs for a text line. On an unrotated page the order is top-left,
    /// top-right, bottom-left, bottom-right, with y flipped against the box height: x=10, y=20,
    /// width 50, height 12 on height 792 gives (10,772), (60,772), (10,760), (60,760).
    /// </summary>
    private static float[] GenerateVertices(MediaBox mediaBox, Line line, int rotate)
    {
      switch (rotate)
      {
        case 90:
          return new[]
          {
              line.y,
              line.x,
              line.y,
              line.x + line.width,
              line.y + line.height,
              line.x,
              line.y + line.height,
              line.x + line.width,
            };
        case 180:
          return new[]
          {
            mediaBox.width - line.x - line.width,
            line.y + line.height,
            mediaBox.width - line.x,
            line.y + line.height,
            mediaBox.width - line.x - line.width,
            line.y,
            mediaBox.width - line.x,
            line.y,
          };
        case 270:
          return new[]
          {
              mediaBox.height - line.y,
              mediaBox.width - line.x,
              mediaBox.height - line.y,
              mediaBox.width - line.x - line.width,
              mediaBox.height - line.y - line.height,
              mediaBox.width - line.x,
              mediaBox.height - line.y - line.height,
              mediaBox.width - line.x - line.width,
            };
        default:
          return new[]
          {
              line.x,
              mediaBox.height - line.y,
              line.x + line.width,
              mediaBox.height - line.y,
              line.x,
              mediaBox.height - line.y - line.height,
              line.x + line.width,
              mediaBox.height - line.y - line.height,
            };
      }
    }
    #endregion
  }
}
