using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace OpenXmlPowerTools
{
    /// <summary>
    /// The size of an image and its placement limits in English Metric Units, as a drawing
    /// anchor takes them. The image size follows its own resolution; the maximum size is given
    /// in pixels at 96 dpi (none means no limit) and the offsets are already EMUs.
    /// </summary>
    public class ImagePositioningEMU
    {
        private const int EmuPerInch = 914400;
        private const int EmuPerPixel = EmuPerInch / 96;

        public ImagePositioningEMU(Stream imageStream, int? maxWidth, int? maxHeight, int offsetX, int offsetY)
        {
            using (Image image = Image.FromStream(imageStream))
            {
                ImageFormat = image.RawFormat;
                Width = (int)(image.Width * (double)EmuPerInch / image.HorizontalResolution);
                Height = (int)(image.Height * (double)EmuPerInch / image.VerticalResolution);
            }
            MaxWidth = maxWidth.HasValue ? maxWidth.Value * EmuPerPixel : int.MaxValue;
            MaxHeight = maxHeight.HasValue ? maxHeight.Value * EmuPerPixel : int.MaxValue;
            OffsetX = offsetX;
            OffsetY = offsetY;
        }

        public ImageFormat ImageFormat { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int MaxWidth { get; private set; }
        public int MaxHeight { get; private set; }
        public int OffsetX { get; private set; }
        public int OffsetY { get; private set; }
    }
}
