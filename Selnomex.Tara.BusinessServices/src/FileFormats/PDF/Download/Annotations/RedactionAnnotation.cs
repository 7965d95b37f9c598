/*
 * Builds PDF Redact annotations for text selections and drawn areas, with subclasses that differ
 * only in stroke width. Initialize loads a redaction configuration for the comment, UpdateColours
 * sets fixed defaults, and CustomizeAppearance lets that configuration override colours, opacity
 * and overlay text and writes them into the annotation dictionary. CreateAppearance then writes
 * the colour entries and builds an overlay: the redaction rectangles filled with the mouse-over
 * colour plus optional overlay text, stored under RO rather than in the appearance dictionary.
 * Text selections use their line rectangles and QuadPoints; other redactions cover the whole
 * annotation rectangle.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
    using System;
    using System.Drawing;
    using System.Linq;
    using iTextSharp.text;
    using iTextSharp.text.pdf;

    #region redaction annotations

    /// <summary>
    /// Abstract redaction annotation. Can be used to implement more specific redaction annotations.
    /// </summary>
    public abstract class RedactionAnnotation : SelleTraAnnotation
    {
        /// <summary>
        /// Overlay text size used when the configuration gives zero or a negative size.
        /// </summary>
        private const float DefaultRedactionOverlayTextFontSize = 10;
        /// <summary>
        /// Hex colour written to IC and used to fill the overlay; null removes IC and the overlay
        /// falls back to white.
        /// </summary>
        private string _mouseOverColor;
        /// <summary>
        /// Set in Initialize; when null, CustomizeAppearance keeps the defaults and no overlay text
        /// is drawn.
        /// </summary>
        private Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations.Redaction _redactionConfig;

        protected RedactionAnnotation(IAnnotationBurnerContext context)
            : base(context)
        { }

        #region    Public Properties

        public override string Contents => HeadComment.CommentText;

        public override string Subject => "Redact";

        public override string Subtype => "Redact";

        public override iTextSharp.text.BaseColor DefaultColour => BlackColour;

        #endregion

        #region Public Methods

        public override void Initialize(CommentDTO headComment,
            ModernPdfCommentData pdfCommentData, 
            List<CommentDTO> replyComments)
        {
            base.Initialize(headComment, pdfCommentData, replyComments);
            // Must be loaded before CustomizeAppearance and CreateAppearance run, since both read
            // it.
            _redactionConfig = Context.GetRedactionConfig(headComment);
        }

        public override void UpdateColours()
        {
            CommentData.borderColor = "#FF0000";
            CommentData.fillColor = null;
            // The mouse-over colour is black only when proposed redactions are enabled; otherwise
            // IC is left out and the overlay fill falls back to white.
            _mouseOverColor = Context.IsProposedRedactionsEnabled ? "#000000" : null;
            base.UpdateColours();
        }

        #endregion

        #region Private Methods

        protected override float[] GetVertices(out string key)
        {
            // Only text selections produce QuadPoints; other redactions return an empty key and no
            // vertices.
            if (CommentData.lineGroups != null)
            {
                key = "QuadPoints";
                return GetVerticesForTextSelection(CommentData, Context.Reader.GetPageRotation(PageNumber + 1));
            }

            key = "";
            return null;
        }

        protected override void UpdateAnnotationRectSize(float pageTop)
        {
            if (CommentData.lineGroups != null)
            {
                UpdateAnnotationRectSizeForTextSelection(pageTop);
            }
            else
            {
                UpdateAnnotationRectSizeForArea(false, false);
            }
        }

        public override void CustomizeAppearance(PdfAnnotation pdfAnnotation)
        {
            base.CustomizeAppearance(pdfAnnotation);
            // Without a configuration the defaults from UpdateColours stay in place.
            if (_redactionConfig == null)
            {
                return;
            }

            // A null config colour keeps the current value, and "transparent" clears it so
            // CreateAppearance later removes the matching dictionary entry; these changes must
            // happen before CreateAppearance reads them.
            CustomizeColor(_redactionConfig.RedactedColor, color => _mouseOverColor = color);
            CustomizeColor(_redactionConfig.Appearance.OutlineColor, color => CommentData.borderColor = color);
            CustomizeColor(_redactionConfig.Appearance.FillColor, color => CommentData.fillColor = color);
            CommentData.opacity = _redactionConfig.Appearance.Opacity;

            // DA holds the overlay text's default appearance, OverlayText the string itself, and
            // Repeat whether the text repeats across the area.
            pdfAnnotation.Put(PdfCustomName.DA,
                new PdfString(GetDefaultAppearance(_redactionConfig.OverlayText)));
            pdfAnnotation.Put(PdfCustomName.OverlayText,
                new PdfString(_redactionConfig.OverlayText.CustomText));
            pdfAnnotation.Put(PdfCustomName.Repeat,
                new PdfBoolean(_redactionConfig.OverlayText.Repeat));
            SetOverlayTextAlignment(pdfAnnotation, _redactionConfig.OverlayText.Alignment);
            SetAnnotationOpacity(pdfAnnotation, _redactionConfig.Appearance.Opacity);
        }

        public override void CreateAppearance(PdfAnnotation pdfAnnotation)
        {
            // AFC takes the fill colour, OC the outline and IC the mouse-over colour; a null
            // colour removes the key instead of writing it.
            SetAnnotationColor(pdfAnnotation, PdfCustomName.AFC, CommentData.fillColor);
            SetAnnotationColor(pdfAnnotation, PdfName.Oc, CommentData.borderColor);
            SetAnnotationColor(pdfAnnotation, PdfCustomName.IC, _mouseOverColor);
            SetRolloverAppearance(pdfAnnotation, _redactionConfig?.OverlayText);
        }

        private void SetRolloverAppearance(
            PdfAnnotation pdfAnnotation,
            global::Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations.OverlayText overlayText)
        {
            var appearance = PdfAppearance.CreateAppearance(Context.Stamper.Writer, Rect.Width, Rect.Height);

            // add the redaction rectangles
            var textRect = SetRolloverAppearanceRectangle(appearance);

            // fill the redaction with the redacted colour
            SetRolloverAppearanceRedactedColor(appearance);
            // Text is drawn after the fill so it sits on top of the filled rectangles.
            SetRolloverAppearanceOverlayText(appearance, overlayText, textRect);

            // take the current displayed PDF AP and assign it to the R entry in the AP dictionary,
            pdfAnnotation.SetAppearance(PdfAnnotation.AppearanceRollover, appearance);
            // Once the rollover appearance is set, its R value is copied to RO and the whole AP
            // entry is removed, so the annotation ends up with no normal appearance; with no AP
            // dictionary nothing is moved or removed.
            var pdfDict = pdfAnnotation.GetAsDict(PdfName.Ap);
            if (pdfDict == null)
            {
                return;
            }

            var rolloverValue = pdfDict.Get(PdfName.R);
            if (rolloverValue != null)
            {
                pdfAnnotation.Put(PdfCustomName.RO, rolloverValue);
            }

            // delete the AP entry from the annotation's dictionary
            pdfAnnotation.Remove(PdfName.Ap);
        }

        private void SetRolloverAppearanceOverlayText(PdfContentByte appearance, global::Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations.OverlayText overlayText, RectangleF textRect)
        {
            // Missing overlay settings or blank text draw nothing, and no text block is opened.
            if (string.IsNullOrWhiteSpace(overlayText?.CustomText))
            {
                return;
            }

            appearance.BeginText();

            // Set font length
            var font = overlayText.GetBaseFont();
            // Zero or negative sizes fall back to 10.
            var fontSize = overlayText.GetFontSize();
            if (fontSize <= 0)
            {
                fontSize = DefaultRedactionOverlayTextFontSize;
            }

            appearance.SetFontAndSize(font, fontSize);

            // Set font colour
            var fontColor = overlayText.FontColor.HexToArray() ?? new[] { 1f, 1f, 1f };
            // A colour that HexToArray turns into null falls back to white (1, 1, 1).
            appearance.SetRgbColorFillF(fontColor[0], fontColor[1], fontColor[2]);

            // Calculate the total space that font occupies then center align the text
            var fullTextHeight =
                font.GetAscentPoint(overlayText.CustomText,fontSize)
                - font.GetDescentPoint(overlayText.CustomText, fontSize) + 1;

            // The height is the ascent minus the descent, which is negative below the baseline,
            // plus 1: ascent 7 and descent -2 give 10.
            SetRolloverAppearanceCustomText(appearance, overlayText.CustomText, overlayText.Alignment, fullTextHeight, textRect);
            appearance.EndText();
        }

        private void SetRolloverAppearanceCustomText(PdfContentByte appearance, string text, string alignment, float textHeight, RectangleF textRect)
        {
            // Alignment is compared in lower case, so "Center" also centres, and anything else,
            // including null, aligns left; the baseline sits textHeight below the top of the form,
            // not of the text rectangle.
            switch (alignment?.ToLower())
            {
                case "center":
                    appearance.ShowTextAligned(Element.ALIGN_CENTER, text,
                        ((textRect.Left + textRect.Right) / 2), Rect.Height - textHeight, 0);
                    break;
                case "right":
                    appearance.ShowTextAligned(Element.ALIGN_RIGHT, text,
                        textRect.Right, Rect.Height - textHeight, 0);
                    break;
                default:
                    appearance.ShowTextAligned(Element.ALIGN_LEFT, text,
                        textRect.Left, Rect.Height - textHeight, 0);
                    break;
            }
        }

        //fill the redaction with the redacted colour
        private void SetRolloverAppearanceRedactedColor(PdfContentByte appearance)
        {
            // Fill consumes the path built by SetRolloverAppearanceRectangle, so this must run
            // right after it and before any other path is started.
            var color = (_mouseOverColor ?? "#FFFFFF").HexToArray();
            appearance.SetRgbColorFillF(color[0], color[1], color[2]);
            appearance.Fill(); // fill the rectangle formed 
        }

        //add the redaction rectangles
        private RectangleF SetRolloverAppearanceRectangle(PdfContentByte appearance)
        {
            var redactionRect = RectangleF.Empty;
            if (CommentData.lineGroups != null)
            {
                // Line y is measured from the page top, so it is flipped against the page height
                // and shifted by the rectangle's bottom: page height 792, line y 100, line height
                // 12 and Rect.Bottom 670 give y 10.
                var rectList = CommentData.lineGroups.SelectMany(lineGroup =>
                    lineGroup.lines.Select(line => new RectangleF(line.x - Rect.Left,
                        lineGroup.pageData.height - line.y - line.height - Rect.Bottom,
                        line.width,
                        line.height))).ToArray();

                foreach (var rect in rectList)
                {
                    // typical of geography data, y is reverse between C# and PDF Data
                    appearance.Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
                }
                // The first line rectangle is where the overlay text is placed.
                redactionRect = rectList.FirstOrDefault();
            }

            // With no line groups, or a first rectangle equal to RectangleF.Empty, the whole
            // annotation rectangle is drawn and used for text.
            if (redactionRect != RectangleF.Empty)
            {
                return redactionRect;
            }

            appearance.Rectangle(0, 0, Rect.Width, Rect.Height);
            redactionRect = new RectangleF(0, 0, Rect.Width, Rect.Height);
            return redactionRect;
        }

        private static void CustomizeColor(string configColor, Action<string> setColor)
        {
            if (configColor == null)
            {
                return;
            }

            setColor(configColor == "transparent" ? null : configColor);
        }

        private static void SetAnnotationColor(PdfDictionary pdfAnnotation, PdfName key, string color)
        {
            if (color != null)
            {
                pdfAnnotation.Put(key, new PdfArray(color.HexToArray()));
            }
            else
            {
                pdfAnnotation.RemoveIfExists(key);
            }
        }
        
        private static void SetAnnotationOpacity(PdfDictionary pdfAnnotation, int opacity)
        {
            const int maxOpacity = 255;
            // At 255 or more the annotation is fully opaque, the PDF default, so CA is dropped;
            // lower values are written as their GetFractionFromValue against 255.
            if (opacity >= maxOpacity)
            {
                pdfAnnotation.RemoveIfExists(PdfName.CA);
                return;
            }
            
            pdfAnnotation.Put(PdfName.CA, new PdfNumber(opacity.GetFractionFromValue(maxOpacity)));
        }

        private static string GetDefaultAppearance(global::Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations.OverlayText overlayText)
        {
            // Stroke colour from the config, black fill, zero character and word spacing, 100%
            // horizontal scaling, zero leading and rise, fill render mode, then font resource and
            // size; invariant culture keeps the decimal point a dot, so 10.5 never becomes 10,5.
            return $"{overlayText.GetFontColor()} RG 0 g 0 Tc 0 Tw 100 Tz 0 TL 0 Ts 0 Tr /{overlayText.GetFontAbbreviation()} {overlayText.GetFontSize().ToString(System.Globalization.CultureInfo.InvariantCulture)} Tf";
        }
        
        private static void SetOverlayTextAlignment(PdfDictionary pdfAnnotation, string alignment)
        {
            // This comparison is case-sensitive; left alignment writes no Q, and an absent Q means
            // left justification (0) in PDF.
            switch (alignment)
            {
                case "center":
                    pdfAnnotation.Put(PdfCustomName.Q, new PdfNumber(1));
                    break;
                case "right":
                    pdfAnnotation.Put(PdfCustomName.Q, new PdfNumber(2));
                    break;
            }
        }

        #endregion
    }

    /// <summary>
    /// Text selection redaction annotation.
    /// Burns square annotations over text selections.
    /// </summary>
    public class TextSelectionRedactionAnnotation : RedactionAnnotation
    {
        public TextSelectionRedactionAnnotation(IAnnotationBurnerContext context)
            : base(context)
        { }
    }

    /// <summary>
    /// Filled Rectangle redaction annotation.
    /// Burns filled square annotations compliant with PDF/A standard for burnt "black box" redactions.
    /// </summary>
    public class FilledRectangleRedactionAnnotation : RedactionAnnotation
    {
        public FilledRectangleRedactionAnnotation(IAnnotationBurnerContext context)
            : base(context)
        { }

        public override void UpdateStrokeWidth()
        {
            if (CommentData != null)
            {
                // Fixed at 0.5 whatever the comment's border thickness;
                // FullPageRedactionAnnotation inherits this.
                CommentData.strokewidth = 0.5f;
            }
        }
    }

    /// <summary>
    /// Full page redaction annotation.
    /// Burns a filled square annotation that covers the entire page.
    /// </summary>
    public class FullPageRedactionAnnotation : FilledRectangleRedactionAnnotation
    {
        public FullPageRedactionAnnotation(IAnnotationBurnerContext context)
            : base(context)
        { }
    }

    #endregion
}
