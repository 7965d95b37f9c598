using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using log4net;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.OfficeServiceCore.FileConversion
{
	public class PowerPointConverter : AbstractOfficeOLEConverter
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public const string ConversionTypePrepare = "PowerPoint.Prepare";
		private const string MapFilename = "map.1.xml";

		private float _scalefactor;
		private string _imageFormat;

		private Application _app;

		public override void Init(OfficeServiceConversionManager conversionManager, XmlNode customProperties)
		{
			Log.Debug("Init");

			base.Init(conversionManager, customProperties);

			// load configurations
			foreach (XmlNode node in customProperties.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element)
					continue;

				// Image generation properties
				var element = (XmlElement)node;
				// Only the slideImages element supplies settings; if it appears more than once,
				// the last one wins.
				if (element.Name != "slideImages") 
					continue;
				// Parsed with the invariant culture so a value such as "1.5" reads the same on any
				// system locale; a missing attribute makes the parse throw.
				_scalefactor = float.Parse(element.GetAttribute("scaleFactor"), CultureInfo.InvariantCulture);
				_imageFormat = element.GetAttribute("format");
			}
		}

		protected override object OleServerObject
		{
			get { return _app; }
			set { _app = (Application) value; }
		}

		protected override void CreateServerApp()
		{
			var created = false;

			try
			{
				// PowerPoint.Application, CLSID 91493441-5A91-11CF-8700-00AA0060263B.
				_app = new Application();
				_app.DisplayAlerts = PpAlertLevel.ppAlertsNone;
				_app.FeatureInstall = MsoFeatureInstall.msoFeatureInstallNone;
				_app.AutomationSecurity = MsoAutomationSecurity.msoAutomationSecurityForceDisable;

				created = true;
			}
			finally
			{
				// When the application could not be created or configured, the partly created
				// instance is closed again.
				lock (Thread.CurrentThread)
				{
					if (!created)
					{
						CloseServerApp();
					}
				}
			}
		}

		protected override void DestroyServerApp()
		{
			_app.Quit();
		}

		protected override OfficeServiceFileParameter[] InvokeServerApp(
			string conversionType,
			string workingDir,
			OfficeServiceFileParameter[] inputFiles,
			XmlElement conversionOptions)
		{
			var srcFilename = workingDir + "/" + inputFiles[0].FileName;
			var outputDir = workingDir + "/output";
			var generationSucceed = false;

			// Clears exported images left over from an earlier run before exporting again.
			Utils.DeleteDirectorySilent(outputDir);

			try
			{
				var map = new XmlDocument();
				var documentEl = map.CreateElement("document");
				map.AppendChild(documentEl);

				var presentations = _app.Presentations;

				var pres = presentations.Open(
					srcFilename,
					MsoTriState.msoCTrue,
					MsoTriState.msoFalse,
					MsoTriState.msoFalse);

				// Export size in pixels is slide size in points times the scale factor times
				// 96/72; a 720 x 540 point slide at scale 1.0 gives 960 x 720.
				var width = (int)(pres.PageSetup.SlideWidth * _scalefactor * 96f / 72f);
				var height = (int)(pres.PageSetup.SlideHeight * _scalefactor * 96f / 72f);

				pres.Export(outputDir, _imageFormat, width, height);

				var files = new ArrayList();

				// Export names files with a common prefix followed by the slide number, so the
				// prefix is read from one of them; an empty output folder throws here.
				var slideFilenamePrefix = GetFilenamePrefix(Directory.GetFiles(outputDir)[0]);
				// The last slide's number is used as the count so slide ids are padded to the
				// width of the highest number.
				var slidesCount = pres.Slides[pres.Slides.Count].SlideNumber;
				foreach (Slide slide in pres.Slides)
				{
					var slideElement = map.CreateElement("slide");
					documentEl.AppendChild(slideElement);

					var slideId = Utils.AddLeadingZeroes(slide.SlideNumber, slidesCount);

					slideElement.SetAttribute("slideId", slideId);

					SetSlideShapesTitle(slide.Shapes, slideElement);

					var imageFilename = "slide" + slide.SlideNumber + _imageFormat;
					files.Add(new OfficeServiceFileParameter("image." + slideId + _imageFormat, imageFilename));

					Utils.DeleteFileSilent(workingDir + "/" + imageFilename);
					// The target is deleted first because File.Move throws when the destination
					// already exists.
					File.Move(outputDir + "/" + slideFilenamePrefix + slide.SlideNumber + _imageFormat, 
						workingDir + "/" + imageFilename);

					ProcessNotesPage(map, slideElement, slideId, slide);
				}

				pres.Close();

				XmlUtils.FilterInvalidChars(map.DocumentElement);
				map.Save(workingDir + "/" + MapFilename);
				files.Add(new OfficeServiceFileParameter(MapFilename, MapFilename));

				generationSucceed = true;
				return (OfficeServiceFileParameter[])files.ToArray(typeof(OfficeServiceFileParameter));
			}
			finally
			{
				// On any failure the partly filled export folder is removed so the next run starts
				// empty.
				if (!generationSucceed)
					Utils.DeleteDirectorySilent(outputDir);
			}
		}

		private static void SetSlideShapesTitle(Shapes shapes, XmlElement slideEl)
		{
			if (shapes.HasTitle != MsoTriState.msoTrue)
				return;

			if (shapes.Title.TextFrame.HasText == MsoTriState.msoTrue)
				slideEl.SetAttribute("title", shapes.Title.TextFrame.TextRange.Text);
		}

		/// <summary>
		/// Appends the body text of the slide's notes page to the slide element as notes
		/// paragraphs.
		/// </summary>
		private static void ProcessNotesPage(XmlDocument mapDoc, XmlNode slideEl, string slideId, _Slide slide)
		{
			foreach (Slide notesSlide in slide.NotesPage)
			{
				Log.Debug("  notes slide: " + notesSlide.SlideID + "(index " + notesSlide.SlideIndex + ")");

				ProcessShapes(mapDoc, slideEl, slideId, notesSlide);
			}
		}

		private static void ProcessShapes(XmlDocument mapDoc, XmlNode slideEl, string slideId, _Slide notesSlide)
		{
			foreach (Shape shape in notesSlide.Shapes)
			{
				Log.Debug("    shape: " + shape.Name + ", type: " + shape.Type);

				// Only body placeholders that hold text count as speaker notes; titles, slide
				// images and other shapes are skipped.
				if (shape.Type != MsoShapeType.msoPlaceholder ||
					shape.PlaceholderFormat.Type != PpPlaceholderType.ppPlaceholderBody ||
					shape.HasTextFrame != MsoTriState.msoTrue ||
					shape.TextFrame.HasText != MsoTriState.msoTrue)
					continue;

				Log.Debug("      text: " + shape.TextFrame.TextRange.Text);

				var lines = Utils.SplitString(shape.TextFrame.TextRange.Text, new[] { '\r', '\n' });
				ProcessLines(mapDoc, slideEl, slideId, lines);
			}
		}

		private static void ProcessLines(XmlDocument mapDoc, XmlNode slideEl, string slideId, IReadOnlyCollection<string> lines)
		{
			// A slide without note lines gets no notes element at all.
			if (lines.Count <= 0)
				return;

			var notesEl = mapDoc.CreateElement("notes");
			slideEl.AppendChild(notesEl);

			var paragraphIndex = 0;
			foreach (string line in lines)
			{
				paragraphIndex++;

				// Paragraph ids are padded to the width of the line count; slide 03 with 12 lines
				// gives S03;T1;P01 up to S03;T1;P12.
				var paragraphId = "S" + slideId + ";T1;P" + Utils.AddLeadingZeroes(paragraphIndex, lines.Count);

				var paragraphEl = mapDoc.CreateElement("paragraph");
				notesEl.AppendChild(paragraphEl);
				paragraphEl.SetAttribute("paragraphId", paragraphId);

				var textEl = mapDoc.CreateElement("text");
				paragraphEl.AppendChild(textEl);
				textEl.AppendChild(mapDoc.CreateTextNode(line));
			}
		}

		/// <summary>
		/// Returns the file name up to its trailing digits; "Slide12.png" gives "Slide". Null when
		/// the name is empty.
		/// </summary>
		private static string GetFilenamePrefix(string sampleFilename)
		{
			var filename = Path.GetFileNameWithoutExtension(sampleFilename);
			var digitsStartIndex = 0;

			if (string.IsNullOrEmpty(filename))
				return null;

			// Stops before index 0, so a name made only of digits keeps its first character as the
			// prefix.
			for (var i = filename.Length - 1; i > 0; i--)
			{
				if (char.IsDigit(filename[i]))
					continue;
				digitsStartIndex = i;
				break;
			}

			return filename.Substring(0, digitsStartIndex + 1);
		}
	}
}
