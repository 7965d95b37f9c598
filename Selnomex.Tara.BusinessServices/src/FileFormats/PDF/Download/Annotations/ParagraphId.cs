/*
 * Parses a semicolon-separated id such as "P0;Y10.5;X3;W20;H8" into a page, a position and an
 * optional size or length, and records whether every part parsed. The constructor looks at each
 * part's first letter, parses the rest, and gathers any failure into IsValid.
 */
using System.Globalization;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
  /// <summary>
  /// The parts of a PDF comment's paragraph id, as written by ModernPdfUtility:
  /// "P&lt;page&gt;;Y&lt;y&gt;;X&lt;x&gt;" followed by ";W&lt;width&gt;;H&lt;height&gt;" for drawings or
  /// ";L&lt;line&gt;;C&lt;start&gt;;N&lt;length&gt;" for text selections. P is the zero-based page.
  /// </summary>
  public class ParagraphId
  {
    private readonly string _value;

    public ParagraphId(string paragraphId)
    {
      _value = paragraphId;
      bool hasPage = false, hasX = false, hasY = false, partsValid = true;
      // A null id becomes one empty part, which is too short, so IsValid ends false.
      foreach (var part in (paragraphId ?? "").Split(';'))
      {
        // An empty part, such as the one after a trailing ";", has no number and invalidates the
        // id.
        if (part.Length < 2)
        {
          partsValid = false;
          continue;
        }
        var number = part.Substring(1);
        switch (part[0])
        {
          case 'P':
            int page;
            // A failed parse still sets P to 0, so check IsValid before using P, X or Y.
            hasPage = int.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out page);
            P = page;
            break;
          case 'X':
            float x;
            hasX = TryParseFloat(number, out x);
            X = x;
            break;
          case 'Y':
            float y;
            hasY = TryParseFloat(number, out y);
            Y = y;
            break;
          case 'W':
            W = ParseOptionalFloat(number, ref partsValid);
            break;
          case 'H':
            H = ParseOptionalFloat(number, ref partsValid);
            break;
          case 'L':
          case 'C':
            ParseOptionalInt(number, ref partsValid);
            break;
          case 'N':
            N = ParseOptionalInt(number, ref partsValid);
            break;
          default:
            partsValid = false;
            break;
        }
      }
      // When a letter repeats, the last part wins for both its value and its success flag.
      IsValid = hasPage && hasX && hasY && partsValid;
    }

    /// <summary>True when the page and the X and Y position parsed and every other part is known.</summary>
    public bool IsValid { get; }

    public int P { get; }
    public float X { get; }
    public float Y { get; }
    public float? W { get; }
    public float? H { get; }
    public int? N { get; }

    public override string ToString()
    {
      return _value;
    }

    private static bool TryParseFloat(string text, out float value)
    {
      // The invariant culture makes "10.5" parse the same whatever the server's locale.
      return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// A bad number leaves the property null and marks the whole id invalid.
    /// </summary>
    private static float? ParseOptionalFloat(string text, ref bool partsValid)
    {
      float value;
      if (TryParseFloat(text, out value))
        return value;
      partsValid = false;
      return null;
    }

    private static int? ParseOptionalInt(string text, ref bool partsValid)
    {
      int value;
      if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        return value;
      partsValid = false;
      return null;
    }
  }
}
