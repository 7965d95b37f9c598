using System;
using System.IO;
using System.Xml;
using Selnomex.Tara.BSInterface.DTOs;
using System.Xml.XPath;
using System.Globalization;
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel
{
	using Selnomex.Tara.BusinessServices.FileStorage;
	using ICSharpCode.SharpZipLib.GZip;
	using System.Drawing;
	using System.Drawing.Imaging;

	public class Images
	{
		private BSManager _bsMgr;
		private FileStore _fileStore;
		private Size _metafileMaxResoution;
		private int _rasterizeDpi; // 0 - not rasterize
		private string _rasterizeFileExtension;
		private System.Drawing.Imaging.ImageFormat _rasterizeImageFormat;
		
		/// <summary>
		/// The rasterize extension, given without a dot, selects the image format for converted
		/// metafiles and also becomes their stored extension.
		/// </summary>
		public Images(BSManager bsMgr, Size metafileMaxResoution, int rasterizeDpi, string rasterizeFileExtension)
		{
			this._bsMgr = bsMgr;
			this._fileStore = _bsMgr.FileStore;
            this._metafileMaxResoution = metafileMaxResoution;
            this._rasterizeDpi = rasterizeDpi;
            this._rasterizeFileExtension = rasterizeFileExtension;

			switch (this._rasterizeFileExtension)
			{
				case "jpg":
					this._rasterizeImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
					break;
				case "gif":
					this._rasterizeImageFormat = System.Drawing.Imaging.ImageFormat.Gif;
					break;
				case "png":
					this._rasterizeImageFormat = System.Drawing.Imaging.ImageFormat.Png;
					break;
				case "bmp":
					this._rasterizeImageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
					break;
				case "tif":
					this._rasterizeImageFormat = System.Drawing.Imaging.ImageFormat.Tiff;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Links one picture's binData name (ImageId, the full src) to its stored file id and
		/// extension.
		/// </summary>
		class ImageMoniker
		{
			public string ImageId;
			public string FileId;
			public string ImageExtension;
			public string FileExtension;
		}

		public void ExtractAllImages(int documentId, int modificationCount, IXPathNavigable xmlDoc)
		{
			XPathNavigator nav = xmlDoc.CreateNavigator();

			HashSet<ImageMoniker> requiredImageMonikers = new HashSet<ImageMoniker>();
			// Every picture reference is an imagedata child of a VML shape; the v prefix is bound
			// through the namespace manager set on the expression.
			XPathExpression expr = nav.Compile("//v:shape/v:imagedata");
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());
			nsmgr.AddNamespace("v", @"urn:schemas-microsoft-com:vml");

			expr.SetContext(nsmgr);

			XPathNodeIterator iter = nav.Select(expr);

			while (iter.MoveNext())
			{
				ImageMoniker imageMoniker = GetImageMoniker(iter.Current.GetAttribute("src", ""));
				if (imageMoniker != null)
					requiredImageMonikers.Add(imageMoniker);
			}

			foreach (ImageMoniker im in requiredImageMonikers)
				ExtractSingleImage(documentId, modificationCount, xmlDoc, im);
		}
        
		private void ExtractSingleImage(int documentId, int modificationCount, IXPathNavigable xmlDoc, ImageMoniker im)
		{
			MemoryStream outputStream = new MemoryStream();
			GetImageData(xmlDoc, im, outputStream);

			// Rewinding lets StoreFile read the image from its first byte.
			outputStream.Position = 0;
			_bsMgr.FileStore.StoreFile(documentId, "image", im.FileId, im.FileExtension, modificationCount, outputStream);
			outputStream.Close();
		}

		private void GetImageData(IXPathNavigable xmlDoc, ImageMoniker im, Stream outputStream)
		{
			XPathNavigator nav = xmlDoc.CreateNavigator();
			XPathExpression expr = nav.Compile("//w:binData[@w:name='" + im.ImageId + "']");
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());
			nsmgr.AddNamespace("w", @"http://schemas.microsoft.com/office/word/2003/wordml");

			expr.SetContext(nsmgr);

			XPathNodeIterator iter = nav.Select(expr);
			// If no binData matches, the image cannot be extracted.
			if (!iter.MoveNext())
				throw new InvalidOperationException("No binData found for image " + im.ImageId);
			string base64Data = iter.Current.Value;

			byte[] bytes = Convert.FromBase64String(base64Data);

			// Compressed metafiles are rasterized; every other image type is stored as the bytes
			// decoded from base64.
			if (im.ImageExtension == ".wmz" || im.ImageExtension == ".emz")
			{
                UncompressAndRasterizeMetafile(bytes, outputStream);
			}
			else
			{
				outputStream.Write(bytes, 0, bytes.Length);
			}
		}

		// returns null if imageId is not in wordml://xxx format
		private ImageMoniker GetImageMoniker(string imageId)
		{
			if (!imageId.StartsWith("wordml://"))
				return null;

			ImageMoniker im = new ImageMoniker();

			string relativePath = imageId.Substring(9);
			im.ImageId = imageId;
			im.ImageExtension = Path.GetExtension(relativePath).ToLower(CultureInfo.InvariantCulture);
			// The file id keeps the original extension, with its dot turned into an underscore, so
			// image1.wmz and image1.png get different ids.
			im.FileId = Path.GetFileNameWithoutExtension(relativePath) + im.ImageExtension.Replace('.', '_');

            if (im.ImageExtension == ".wmz" || im.ImageExtension == ".emz")
            {
                im.FileExtension = "." + _rasterizeFileExtension;
            }
            else
            {
                im.FileExtension = im.ImageExtension;
            }

			return im;
		}

		public FileContentDTO GetImageFromDocument(int documentId, string imageId, int modificationCount, Stream outputStream)
		{
			ImageMoniker im = GetImageMoniker(imageId);

			if (im == null) 
				// imageId is not in wordml://xxx format
				return null;

			// A picture not yet in the file store is extracted from the stored "excelml" file with
			// id "1" for the same modification count, then served from the store like any other.
			if (!_fileStore.FileExists(documentId, "image", im.FileId, modificationCount))
			{
				Stream wordml = _fileStore.GetFile(documentId, "excelml", "1", modificationCount);
				try
				{
					XPathDocument xmlDoc = new XPathDocument(wordml);
					ExtractSingleImage(documentId, modificationCount, xmlDoc, im);
				}
				finally
				{
					// The source stream is closed in finally, so it is released even when
					// extraction throws, for instance when no binData matches.
					wordml.Close();
				}
			}

			// Only FileExtension is set on the result; the image bytes go to outputStream.
			FileContentDTO res = new FileContentDTO();
			res.FileExtension = im.FileExtension;
			
			_fileStore.GetFile(documentId, "image", im.FileId, modificationCount, outputStream);

			return res;
		}

        private void UncompressAndRasterizeMetafile(byte[] bytes, Stream outputStream)
        {
            using (GZipInputStream gzipStream = new GZipInputStream(new MemoryStream(bytes)))
            {
                using (System.Drawing.Image metaImage = new Metafile(gzipStream))
                {                    
                    double scaleWidth = 1;
                    double scaleHeight = 1;
                    // Each axis is scaled in two steps: first down to the target DPI, then further
                    // if the result still exceeds the maximum size. With 96 DPI, a 192 DPI source
                    // of width 2000 and a maximum width of 800, scaleWidth goes from 0.5 to 0.4.
                    if (this._rasterizeDpi > 0 && metaImage.HorizontalResolution > this._rasterizeDpi)
                    {
                        scaleWidth = (double)this._rasterizeDpi / metaImage.HorizontalResolution;
                    }
                    if (this._metafileMaxResoution.Width > 0 && metaImage.Width * scaleWidth > this._metafileMaxResoution.Width)
                    {
                        scaleWidth = (double)this._metafileMaxResoution.Width / metaImage.Width;
                    }

                    if (this._rasterizeDpi > 0 && metaImage.VerticalResolution > this._rasterizeDpi)
                    {
                        scaleHeight = (double)this._rasterizeDpi / metaImage.VerticalResolution;
                    }
                    if (this._metafileMaxResoution.Height > 0 && metaImage.Height * scaleHeight > this._metafileMaxResoution.Height)
                    {
                        scaleHeight = (double)this._metafileMaxResoution.Height / metaImage.Height;
                    }

                    // The smaller factor is used for both axes so the picture keeps its aspect
                    // ratio; with scale 0.4, a 2000 by 1000 metafile becomes an 800 by 400 bitmap.
                    double scale = Math.Min(scaleWidth, scaleHeight);

                    using (System.Drawing.Image image = new Bitmap(
                        (int) (metaImage.Width * scale),
                        (int) (metaImage.Height * scale),
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                    {

                        using (Graphics graphics = Graphics.FromImage(image))
                        {
                            // Clearing to white first gives transparent parts of the metafile a
                            // white background in the 24-bit bitmap, which has no alpha channel.
                            graphics.Clear(Color.White);
                            graphics.DrawImage(metaImage,
                                new Rectangle(new Point(0, 0), new Size(image.Width, image.Height)));
                        }

                        image.Save(outputStream, this._rasterizeImageFormat);
                    }
                }
            }
        }
    }
}
