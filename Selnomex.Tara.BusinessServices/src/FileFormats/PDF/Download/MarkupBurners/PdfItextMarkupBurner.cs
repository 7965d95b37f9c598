/*
 * Burns redaction marks into a PDF. Each redaction annotation gives its page and its rectangles as
 * fractions of the page size. These are turned into absolute PdfRedactionLocation entries, and
 * each entry gets an appearance and overlay text from the optional RedactionCategory. Repeated
 * overlay text is cleared from later lines of the same text selection. The whole list then goes to
 * the redaction tool, which reads the source file and writes the output file named in the
 * settings.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Jalroro.Zalverio.Common.Pdf.Redaction;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Annotation = Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners.Annotation;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners
{
  public class PdfItextMarkupBurner : IPdfMarkupBurner
  {
    private readonly IPdfRedactionTool _redactionTool;
    private readonly PdfMarkupBurnerSetting _setting;
    private readonly IIoHelper _ioHelper;
    private readonly IFileLogger _flog;
    private readonly RedactionCategory _redactionCategory;

    public PdfItextMarkupBurner(IPdfRedactionTool redactionTool, RedactionCategory redactionCategory, PdfMarkupBurnerSetting setting, IIoHelper ioHelper, IFileLogger flog)
    {
      _redactionTool = redactionTool;
      _redactionCategory = redactionCategory;
      _setting = setting;
      _ioHelper = ioHelper;
      _flog = flog;
    }

    public bool Burn(IEnumerable<IRedactionAnnotation> redactionAnnotations)
    {
      _flog.Log("Converting annotations.");
      // Fractions become page units with a flipped Y axis, so the origin is at the bottom-left.
      // For example, with page 600x800, X=0.1, Y=0.2, W=0.5, H=0.05, the rectangle is x=60,
      // y=(1-0.2-0.05)*800=600, width=300, height=40.
      var locations = redactionAnnotations
         .Select(x => (x.GetPage(),  x.GetAnnotations()))
         .SelectMany(x => x.Item2.Select(y => new PdfRedactionLocation
          {
             Uid = y.Uid,
             PageNumber = x.Item1.Id,
             Rectangle = new RectangleF((float)(y.XPercentage * x.Item1.Width),
               (float)((1 - y.YPercentage - y.HeightPercentage) * x.Item1.Height),
               (float)(y.WidthPercentage * x.Item1.Width), (float)(y.HeightPercentage * x.Item1.Height)),
             IsTextSelection = y.DrawType == RedactionAnnotationFactory.TextSelectionRedactDrawType,
             Appearance = GetRedactionAppearance(y.CommentCategory),
             RedactionText = _redactionCategory?.GetRedaction(y.CommentCategory)?.OverlayText?.CustomText
          })).ToList();

      // This step relies on the list keeping each annotation's rectangles next to each other,
      // which SelectMany keeps.
      RemoveRedundantRedactionText(locations);

      var sourcePath = _setting.PdfFilePath;
      var outputPath = _setting.OutputFilePath;
      _flog.Log($"Burning redactions '{sourcePath}' -> '{outputPath}");
      // The source is opened read-only and the output with FileMode.Create, so an existing output
      // file is overwritten.
      using (var inputStream = _ioHelper.OpenFile(sourcePath, FileMode.Open, FileAccess.Read))
      {
        using (var outputStream = _ioHelper.OpenFile(outputPath, FileMode.Create, FileAccess.ReadWrite))
        {
          _redactionTool.Redact(inputStream, outputStream, locations);
        }
      }
      // The method has no false path, so any failure reaches the caller as an exception.
      return true;
    }

    /// <summary>
    /// A text selection split into several lines shares one Uid. Only the first entry of each
    /// consecutive run keeps its overlay text, so the text is not drawn again on every line.
    /// </summary>
    private void RemoveRedundantRedactionText(List<PdfRedactionLocation> locations)
    {
      string previousId = string.Empty;
      foreach (var redactionLocation in locations)
      {
        if (redactionLocation.IsTextSelection && redactionLocation.Uid == previousId)
          redactionLocation.RedactionText = string.Empty;

        previousId = redactionLocation.Uid;
      }
    }

    /// <summary>
    /// Only #RGB or #RRGGBB hex strings are accepted, and anything else gives black. A null value
    /// makes Regex.Match throw, so it is caught, logged and also gives black.
    /// </summary>
    private Color GetColor(string redactedColor)
    {
      try
      {
        if (Regex.Match(redactedColor, "^#(?:[0-9a-fA-F]{3}){1,2}$").Success)
          return ColorTranslator.FromHtml(redactedColor);
        else
          return ColorTranslator.FromHtml("#000000");
      }
      catch (System.Exception ex)
      {
        _flog.Log($"Failed to read custom color {redactedColor}, use black color instead. " + ex.Message);
        return ColorTranslator.FromHtml("#000000");
      }
    }

    /// <summary>
    /// When OverlayText is missing, alignment and font are null, font size falls back to 10, and
    /// auto-size and repeat are false.
    /// </summary>
    private PdfRedactionAppearance GetRedactionAppearance(Configurations.Redaction redaction)
    {
      return new PdfRedactionAppearance
      {
        RedactionColor = GetColor(redaction.RedactedColor),
        TextColor = GetColor(redaction.OverlayText?.FontColor),
        TextAlignment = redaction.OverlayText?.Alignment,
        FontFamily = redaction.OverlayText?.Font,
        FontSize = redaction.OverlayText?.FontSize ?? 10f,
        TextAutoSize = redaction.OverlayText?.AutoSize ?? false,
        TextRepeat = redaction.OverlayText?.Repeat ?? false
      };
    }

    /// <summary>
    /// A missing category config, or a category it does not define, gives a default appearance.
    /// </summary>
    private PdfRedactionAppearance GetRedactionAppearance(string commentCategory)
    {
      if (_redactionCategory == null) return new PdfRedactionAppearance();
      var redaction = _redactionCategory.GetRedaction(commentCategory);
      return redaction == null ? new PdfRedactionAppearance() : GetRedactionAppearance(redaction);
    }
  }
}
