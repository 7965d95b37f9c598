// Stand-in for Microsoft.Office.Interop.PowerPoint.Presentation, PageSetup and Slides (PowerPoint COM
// interop). The slides, their shapes and notes are read once from the .pptx (a .ppt is converted to
// .pptx by the application's LibreOffice process first); Export renders the slides through that
// process (PDF) and pdftoppm.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;
using P = DocumentFormat.OpenXml.Presentation;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentation
    {
        // Points per EMU: 12700 EMU make one point.
        private const float EmuPerPoint = 12700f;

        private readonly string _path;
        private readonly LibreOfficeServer _office;

        internal Presentation(string path, LibreOfficeServer office)
        {
            _path = path;
            _office = office;
            var workDir = Path.Combine(Path.GetTempPath(), "ppt-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(workDir);
            try
            {
                var pptx = path;
                if (!ExternalTools.IsPackage(path))
                {
                    pptx = Path.Combine(workDir, "presentation.pptx");
                    office.Convert(path, pptx, "presentation", "pptx");
                }
                using (var package = PresentationDocument.Open(pptx, false))
                {
                    var presentationPart = package.PresentationPart;
                    var presentation = presentationPart.Presentation;
                    PageSetup = new PageSetup(presentation.SlideSize.Cx.Value / EmuPerPoint, presentation.SlideSize.Cy.Value / EmuPerPoint);
                    var firstNumber = presentation.FirstSlideNum?.Value ?? 1;
                    var slideIds = presentation.SlideIdList?.Elements<P.SlideId>().ToList() ?? new List<P.SlideId>();
                    Slides = new Slides(slideIds.Select((id, i) =>
                    {
                        var slidePart = (SlidePart)presentationPart.GetPartById(id.RelationshipId);
                        return new Slide((int)id.Id.Value, i + 1, firstNumber + i, slidePart.Slide.CommonSlideData, slidePart.NotesSlidePart?.NotesSlide.CommonSlideData);
                    }).ToList());
                }
            }
            finally
            {
                Directory.Delete(workDir, true);
            }
        }

        public PageSetup PageSetup { get; }
        public Slides Slides { get; }

        /// <summary>
        /// Writes one image per slide into the folder Path, named "Slide" + slide number + "." +
        /// FilterName (png, jpg or tif, with or without a leading dot), ScaleWidth x ScaleHeight pixels.
        /// </summary>
        public void Export(string Path, string FilterName, int ScaleWidth, int ScaleHeight)
        {
            var extension = FilterName.TrimStart('.');
            string device;
            switch (extension.ToLowerInvariant())
            {
                case "png": device = "-png"; break;
                case "jpg":
                case "jpeg": device = "-jpeg"; break;
                case "tif":
                case "tiff": device = "-tiff"; break;
                default: throw new NotSupportedException("Image format " + FilterName + " is not supported.");
            }

            Directory.CreateDirectory(Path);
            var workDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ppt-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(workDir);
            try
            {
                var pdf = System.IO.Path.Combine(workDir, "slides.pdf");
                _office.Convert(_path, pdf, "presentation", "pdf");
                ExternalTools.Run("pdftoppm", $"{device} -scale-to-x {ScaleWidth} -scale-to-y {ScaleHeight} \"{pdf}\" \"{System.IO.Path.Combine(workDir, "page")}\"");

                // pdftoppm numbers its pages from 1 (zero-padded), in slide order.
                var pages = Directory.GetFiles(workDir, "page-*")
                    .Select(f => new { File = f, Index = int.Parse(Regex.Match(System.IO.Path.GetFileNameWithoutExtension(f), @"(\d+)$").Value) })
                    .OrderBy(p => p.Index).ToList();
                for (var i = 0; i < pages.Count && i < Slides.Count; i++)
                {
                    var target = System.IO.Path.Combine(Path, "Slide" + Slides[i + 1].SlideNumber + "." + extension);
                    if (File.Exists(target))
                    {
                        File.Delete(target);
                    }
                    File.Move(pages[i].File, target);
                }
            }
            finally
            {
                Directory.Delete(workDir, true);
            }
        }

        /// <summary>Nothing stays open behind the presentation.</summary>
        public void Close()
        {
        }
    }

    public class PageSetup
    {
        internal PageSetup(float slideWidth, float slideHeight)
        {
            SlideWidth = slideWidth;
            SlideHeight = slideHeight;
        }

        /// <summary>Slide width in points.</summary>
        public float SlideWidth { get; }

        /// <summary>Slide height in points.</summary>
        public float SlideHeight { get; }
    }

    /// <summary>The slides in presentation order; the indexer is 1-based, as in PowerPoint.</summary>
    public class Slides : IEnumerable
    {
        private readonly List<Slide> _slides;

        internal Slides(List<Slide> slides)
        {
            _slides = slides;
        }

        public int Count => _slides.Count;

        public Slide this[int index] => _slides[index - 1];

        public IEnumerator GetEnumerator()
        {
            return _slides.GetEnumerator();
        }
    }
}
