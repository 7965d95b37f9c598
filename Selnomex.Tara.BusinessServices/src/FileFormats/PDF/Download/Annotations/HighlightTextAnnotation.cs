using iTextSharp.text.pdf;
using Selnomex.Tara.BSInterface.DTOs;
using iTextSharp_Color = iTextSharp.text.BaseColor;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
	public class HighlightTextAnnotation : SelleTraAnnotation
	{
		public HighlightTextAnnotation(IAnnotationBurnerContext context) : base(context)
		{
		}

		public override string Contents => HeadComment.CommentText;

		public override iTextSharp_Color DefaultColour => YellowColour;
		public override string Subject => "Highlight";
		public override string Subtype => "Highlight";

		public override void UpdateOpacity()
		{
			// An opacity of 0 is treated as unset and replaced with 127, about half of 255, so the
			// highlight stays visible.
			if (CommentData.opacity == 0)
			{
				CommentData.opacity = 127;
			}

			base.UpdateOpacity();
		}

		public override void UpdateColours()
		{
			Colour = DefaultColour;
			FillColour = DefaultColour;
		}

		protected override void UpdateAnnotationRectSize(float pageTop) =>
			UpdateAnnotationRectSizeForTextSelection(pageTop);

		protected override float[] GetVertices(out string key)
		{
			key = "QuadPoints";
			return GetVerticesForTextSelection(CommentData, Context.GetPageRotation(PageNumber + 1));
		}

		public override void CreateAppearance(PdfAnnotation pdfAnnotation)
		{
            // In Burner, we should not generate comment appearance on the pages which are rotated, as we are not generating the annotations on pages which are rotated.
            // When rotation of 90 is maintained, validation starts failing in acrobat because of the negative values in the appearance stream.
            // So, if rotation is not equals to 0, exiting the method. This will avoid generating comments appearance on the pages which are rotated in the burner,
            // as burner is not generating the annotations of these
            if (Context.GetPageRotation(PageNumber + 1) != 0)
                return;

			var appearance = PdfAppearance.CreateAppearance(Context.Stamper.Writer, Rect.Width, Rect.Height);
			SetMatrix(appearance, Context.GetPageRotation(PageNumber + 1));

			appearance.SetLineWidth(CommentData.strokewidth / 2);
			appearance.SetColorFill(Colour);

			CreateAppearanceGState(appearance, CommentData.opacity);

			// Each stored text line gets its own rectangle, moved into rect-relative space with y
			// flipped against the page top. Without lines, the whole rect is filled.
			if (CommentData.lineGroups.Count > 0)
			{
				var pageSize = Context.Reader.GetPageSize(PageNumber + 1);

				for (var j = 0; j < CommentData.lineGroups.Count; j++)
				{
					for (var i = 0; i < CommentData.lineGroups[j].lines.Count; i++)
					{
						var x = CommentData.lineGroups[j].lines[i].x - Rect.Left;
						var y = (pageSize.Top - CommentData.lineGroups[j].lines[i].y) - CommentData.lineGroups[j].lines[i].height - Rect.Bottom;

						appearance.Rectangle(x, y, CommentData.lineGroups[j].lines[i].width, CommentData.lineGroups[j].lines[i].height);
					}
				}
			}
			else
			{
				appearance.Rectangle(0, 0, Rect.Width, Rect.Height);
			}

			appearance.Fill();

			pdfAnnotation.SetAppearance(PdfAnnotation.AppearanceNormal, appearance);
		}
	}
}
