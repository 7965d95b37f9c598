/*
 * Turns a freehand pencil path string into an Ink annotation. CreateAppearance replays the path's
 * M, L and C commands as strokes inside Rect, flipping y and offsetting by the border.
 * CreateVertices walks the same commands to build the InkList, which has one point array per M
 * command and is mapped through the page rotation into page coordinates. Both passes share
 * PathRegex and ParseNumbers, so a command they reject is dropped from both outputs.
 */
using System.Linq;
using System.Text.RegularExpressions;
using iTextSharp.text.exceptions;
using iTextSharp.text.pdf;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
	public class FreehandAnnotation : SelleTraAnnotation
	{
		public FreehandAnnotation(IAnnotationBurnerContext context) : base(context)
		{
		}

		public override string Contents => HeadComment.CommentText;
		public override string Subject => "Pencil";
		public override string Subtype => "Ink";

		protected override void UpdateAnnotationRectSize(float pageTop)
		{
			UpdateAnnotationRectSizeForArea(false, false);
			UpdateAnnotationRectSizeWithBorder();
		}

		public override void CreateAppearance(PdfAnnotation pdfAnnotation)
		{
			// Without a path no appearance is set at all.
			if (CommentData.path == null)
			{
				return;
			}

			var pageRotation = Context.Reader.GetPageRotation(PageNumber + 1);
			var appearance = PdfAppearance.CreateAppearance(Context.Stamper.Writer, Rect.Width, Rect.Height);

			SetMatrix(appearance, pageRotation);

			appearance.SetLineWidth(CommentData.strokewidth);
			appearance.SetColorStroke(Colour);

			CreateAppearanceGState(appearance, CommentData.opacity);
			
			// Path y values grow downward, so each y is subtracted from the rectangle height. With
			// height 100 and border 2, "M10,20" becomes MoveTo(12, 82).
			var originY = CommentData.rectangle.height;

			// Commands the regex does not recognise, such as lowercase relative ones, are skipped.
			// Values must be joined by commas or nothing, because whitespace ends a match: "M10
			// 20" captures one value and is dropped.
			foreach (var commandMatch in PathRegex.Matches(CommentData.path).OfType<Match>().Where(x => x.Success))
			{
				switch (commandMatch.Groups["type"].Value)
				{
					case "M":
						if (ParseNumbers(commandMatch.Groups["values"], 2, out var m))
						{
							appearance.MoveTo(m[0] + CommentData.border, originY - m[1] + CommentData.border);
						}

						break;
					case "L":
						if (ParseNumbers(commandMatch.Groups["values"], 2, out var l))
						{
							appearance.LineTo(l[0] + CommentData.border, originY - l[1] + CommentData.border);
						}

						break;
					case "C":
						if (ParseNumbers(commandMatch.Groups["values"], 6, out var c))
						{
							appearance.CurveTo(
								c[0] + CommentData.border, originY - c[1] + CommentData.border,
								c[2] + CommentData.border, originY - c[3] + CommentData.border,
								c[4] + CommentData.border, originY - c[5] + CommentData.border);
						}

						break;
				}
			}

			appearance.Stroke();
			pdfAnnotation.SetAppearance(PdfAnnotation.AppearanceNormal, appearance);
		}

		/// <summary>
		/// Only absolute M, L and C commands are recognised. Each value is a decimal number with an
		/// optional sign.
		/// </summary>
		private static readonly Regex PathRegex = new Regex(@"(?<type>[MLC])(?:(?<values>[-+]?(?:\d+\.?\d*|\.\d+)),?)+", RegexOptions.Compiled);

		/// <summary>
		/// A command is used only when its capture count exactly equals the expected count. The
		/// values are parsed with the invariant culture, so '.' is always the decimal separator.
		/// </summary>
		private static bool ParseNumbers(System.Text.RegularExpressions.Group group, int count, out float[] values)
		{
			if (group.Captures.Count != count)
			{
				values = null;
				return false;
			}

			values = group.Captures.OfType<Capture>().Select(x => float.Parse(x.Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			return true;
		}

		public override void CreateVertices(PdfAnnotation pdfAnnotation)
		{
			var pageRotation = Context.Reader.GetPageRotation(PageNumber + 1);
			var pageSize = Context.Reader.GetPageSize(PageNumber + 1);
			var xOrigin = Rect.Left + CommentData.border;
			var yOrigin = Rect.Bottom + CommentData.border;
			var pointHeight = CommentData.rectangle.height;
			
			var inkList = new PdfArray();
			// current stays null until the first valid M command, so L or C points before it are
			// lost through AddNumbers' null check.
			PdfArray current = null;

			// A null path yields an empty InkList rather than an error.
			foreach (var commandMatch in PathRegex.Matches(CommentData.path ?? string.Empty).OfType<Match>().Where(x => x.Success))
			{
				switch (commandMatch.Groups["type"].Value)
				{
					case "M":
						if (ParseNumbers(commandMatch.Groups["values"], 2, out var m))
						{
							current = new PdfArray(GetRotatedPoint(pageRotation, m[0], m[1], pointHeight, xOrigin, yOrigin, pageSize.Width, pageSize.Height));
							inkList.Add(current);
						}

						break;
					case "C":
						// Only the curve's end point (c[4], c[5]) is recorded, so the ink list
						// keeps the curve's end points and drops its control points.
						if (ParseNumbers(commandMatch.Groups["values"], 6, out var c))
						{
							AddNumbers(current, GetRotatedPoint(pageRotation, c[4], c[5], pointHeight, xOrigin, yOrigin, pageSize.Width, pageSize.Height));
						}

						break;
					case "L":
						if (ParseNumbers(commandMatch.Groups["values"], 2, out var l))
						{
							AddNumbers(current, GetRotatedPoint(pageRotation, l[0], l[1], pointHeight, xOrigin, yOrigin, pageSize.Width, pageSize.Height));
						}

						break;
				}
			}

			pdfAnnotation.Put(PdfName.Inklist, inkList);
		}

		/// <summary>
		/// Offsets a path point by the Rect origin and maps it onto the page for rotations of 90,
		/// 180 and 270. Any other value takes the unrotated branch. Example at rotation 0: x 10, y
		/// 20, height 100 and origin (50, 60) give (60, 140).
		/// </summary>
		private static float[] GetRotatedPoint(int rotate, float x, float y, float height, float xOrigin, float yOrigin, float pageWidth, float pageHeight)
		{
			switch (rotate)
			{
				// At rotation 90, the path's x and y values are swapped onto the page axes.
				case 90: return new[] {y + xOrigin, x + yOrigin};
				// At 180, the unrotated point is mirrored across both page dimensions.
				case 180: return new[] {pageWidth - (x + xOrigin), pageHeight - ((height - y) + yOrigin)};
				case 270: return new[] {pageWidth - (y + xOrigin), pageHeight - (x + yOrigin)};
				default: return new[] {x + xOrigin, height - y + yOrigin};
			}
		}

		internal static void AddNumbers(PdfArray parent, float[] numbers)
		{
			if (parent == null)
			{
				return;
			}

			foreach (var number in numbers)
			{
				parent.Add(new PdfNumber(number));
			}
		}
	}
}
