/*
 * Pulls the images embedded in a WordprocessingML 2003 XML document into the file store, and turns
 * WMF/EMF metafiles, which may be gzip-compressed, into raster files. ExtractAllImages reads the
 * src of every VML imagedata element and builds a moniker for each known prefix. For each moniker
 * it finds the w:binData element with the same name, decodes the base64, and either writes the
 * bytes unchanged or rasterizes them. GetImageFromDocument serves a single image on demand: it
 * first extracts the image from the stored "wordml" file "1" when no stored copy exists for that
 * modification count. The rasterization settings are fixed in the constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.XPath;
using ICSharpCode.SharpZipLib.GZip;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileStorage;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
	public class Images
	{
		private BSManager _bsMgr = null;
		private FileStore _fileStore = null;
		private Size _metafileMaxResoution;
		private int _rasterizeDpi;
		private String _rasterizeFileExtension;
		ImageFormat _rasterizeImageFormat;

		public Images(BSManager bsMgr, Size metafileMaxResoution, int rasterizeDpi, string rasterizeFileExtension)
		{
			_bsMgr = bsMgr;
			_fileStore = _bsMgr.FileStore;
			_metafileMaxResoution = metafileMaxResoution;
			_rasterizeDpi = rasterizeDpi;
			_rasterizeFileExtension = rasterizeFileExtension;
			// Maps the configured extension to a GDI+ format. Matching is exact and
			// case-sensitive, so "jpg" matches but "jpeg" and "JPG" do not.
			switch (_rasterizeFileExtension)
			{
				case "jpg":
					_rasterizeImageFormat = ImageFormat.Jpeg;
					break;
				case "gif":
					_rasterizeImageFormat = ImageFormat.Gif;
					break;
				case "png":
					_rasterizeImageFormat = ImageFormat.Png;
					break;
				case "bmp":
					_rasterizeImageFormat = ImageFormat.Bmp;
					break;
				case "tif":
					_rasterizeImageFormat = ImageFormat.Tiff;
					break;
			}
		}

		public void ExtractAllImages(int documentId, int modificationCount, IXPathNavigable xmlDoc)
		{
			XPathNavigator nav = xmlDoc.CreateNavigator();

			System.Collections.Generic.HashSet<ImageMoniker> imageCache = new System.Collections.Generic.HashSet<ImageMoniker>();

			// For extracting images filter on VML sections only as other sections may contain image but the image moniker will be invalid 
			XPathExpression expr = nav.Compile("//v:shape/v:imagedata");
			System.Xml.XmlNamespaceManager nsMgr = new System.Xml.XmlNamespaceManager(new System.Xml.NameTable());
			nsMgr.AddNamespace("v", "urn:schemas-microsoft-com:vml");
			// Without this context the "v" prefix in the compiled expression cannot be resolved
			// when it is evaluated.
			expr.SetContext(nsMgr);

			XPathNodeIterator it = nav.Select(expr);
			while (it.MoveNext())
			{
				// Sources that GetImageMoniker does not recognize give null and are skipped.
				ImageMoniker im = GetImageMoniker(it.Current.GetAttribute("src", ""), documentId);
				if (im != null)
				{
					imageCache.Add(im);
				}
			}

			foreach (ImageMoniker im in imageCache)
			{
				// Each moniker runs its own XPath search over the whole document in GetImageData.
				ExtractSingleImage(documentId, modificationCount, xmlDoc, im);
			}
		}

		private void ExtractSingleImage(int documentId, int modificationCount, IXPathNavigable xmlDoc, ImageMoniker im)
		{
			MemoryStream memoryStream = new MemoryStream();
			GetImageData(xmlDoc, im, memoryStream);
			// Rewinds the stream so StoreFile reads the bytes that GetImageData just wrote,
			// starting from the beginning.
			memoryStream.Position = 0;
			// Stored under the "image" root, keyed by FileId and modificationCount.
			// GetImageFromDocument checks and reads these same keys.
			_bsMgr.FileStore.StoreFile(documentId, "image", im.FileId, im.FileExtension, modificationCount, memoryStream);
			memoryStream.Close();
		}

		private void GetImageData(IXPathNavigable xmlDoc, ImageMoniker im, Stream outputStream)
		{
			XPathNavigator nav = xmlDoc.CreateNavigator();
			// The id is quoted through ToXPathLiteral, so an id that contains quotes still gives a
			// valid expression.
			XPathExpression expr = nav.Compile("//w:binData[@w:name=" + ToXPathLiteral(im.ImageId) + "]");
			System.Xml.XmlNamespaceManager nsMgr = new System.Xml.XmlNamespaceManager(new System.Xml.NameTable());
			nsMgr.AddNamespace("w", "http://schemas.microsoft.com/office/word/2003/wordml");
			expr.SetContext(nsMgr);

			XPathNodeIterator it = nav.Select(expr);
			// If no binData matches, the image cannot be extracted.
			if (!it.MoveNext())
				throw new InvalidOperationException("No binData found for image " + im.ImageId);
			// Only the first matching binData is used.
			string imageDataBase64 = it.Current.Value;

			byte[] imageData = Convert.FromBase64String(imageDataBase64);
			// ImageExtension is already lowercased, so ".WMZ" also takes this branch. The
			// .wmz/.emz payloads are gzip-compressed metafiles.
			if (im.ImageExtension == ".wmz" || im.ImageExtension == ".emz")
			{
				UncompressAndRasterizeMetafile(imageData, outputStream, true);
			}
			else if (im.ImageExtension == ".wmf" || im.ImageExtension == ".emf")
			{
				UncompressAndRasterizeMetafile(imageData, outputStream, false);
			}
			else
			{
				outputStream.Write(imageData, 0, imageData.Length);
			}
		}

		/// <summary>
		/// Builds an XPath string literal. "O'Brien" becomes "\"O'Brien\"". When a value has both
		/// quote kinds, for example a'b"c, it becomes concat('a',"'",'b"c').
		/// </summary>
		private static string ToXPathLiteral(string value)
		{
			if (!value.Contains("'"))
			{
				return "'" + value + "'";
			}
			if (!value.Contains("\""))
			{
				return "\"" + value + "\"";
			}
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}

		#region Image Moniker
		private class ImageMoniker
		{
			public string ImageId;
			public string FileId;
			public string ImageExtension;
			public string FileExtension;
			public bool IsSavedFromHtml = false;
		}

		private ImageMoniker GetImageMoniker(string imageId, int documentId)
		{
			//Add documentId to handle case iput is image inside the HTML file
			if (!imageId.StartsWith("wordml://") && !imageId.StartsWith("/word/media/") && !imageId.StartsWith("/media/") && !imageId.StartsWith(documentId.ToString() + ".images"))
			{
				return null;
			}

			ImageMoniker im = new ImageMoniker();

			string name;
			bool isImageSavedInHTML = false;
			if (imageId.StartsWith("wordml://"))
			{
				name = imageId.Substring(9);
			}
			else if (imageId.StartsWith("/word/media/"))
			{
				name = imageId.Substring(12);
			}
			else if (imageId.StartsWith(documentId.ToString() + ".images"))
			{
				// For documentId 42, "42.images/pic.jpg" gives the name "pic.jpg": everything
				// after the first slash.
				name = imageId.Substring(imageId.IndexOf("/") + 1);
				isImageSavedInHTML = true;
			}
			else 
			{
				// The only prefix left is "/media/", which is 7 characters long.
				name = imageId.Substring(7);
			}

			im.ImageId = imageId;
			im.ImageExtension = Path.GetExtension(name).ToLower(System.Globalization.CultureInfo.InvariantCulture);
			if (isImageSavedInHTML)
			{
				im.FileId = name;
				im.IsSavedFromHtml = true;
			}
			else
			{
				// Turning the dot into an underscore keeps the extension in the id, so "a.png" and
				// "a.gif" stay distinct as "a_png" and "a_gif".
				im.FileId = Path.GetFileNameWithoutExtension(name) + im.ImageExtension.Replace('.', '_');
			}
			// Metafiles are stored in rasterized form, so they take the configured raster
			// extension instead of their own.
			im.FileExtension = im.ImageExtension == ".wmz" || im.ImageExtension == ".emz" || im.ImageExtension == ".wmf" || im.ImageExtension == ".emf" ? "." + _rasterizeFileExtension : im.ImageExtension;

			return im;
		}
		#endregion

		#region GetImageFromDocument
		public FileContentDTO GetImageFromDocument(int documentId, string imageId, int modificationCount, Stream outputStream)
		{
			ImageMoniker im = GetImageMoniker(imageId, documentId);
			if (im == null)
			{
				return null;
			}

			string rootFileName = "image";
			// Images that come from HTML-saved files are looked up under the "images" root, and
			// their FileId keeps its extension.
			if (im.IsSavedFromHtml)
			{
				rootFileName = "images";
			}
			if (!_fileStore.FileExists(documentId, rootFileName, im.FileId, modificationCount))
			{
				Stream wordStream = _fileStore.GetFile(documentId, "wordml", "1", modificationCount);
				try
				{
					XPathDocument xmlDoc = new XPathDocument(wordStream);
					ExtractSingleImage(documentId, modificationCount, xmlDoc, im);
				}
				finally
				{
					wordStream.Close();
				}
			}

			FileContentDTO ret = new FileContentDTO();
			ret.FileExtension = im.FileExtension;
			// Copies the stored bytes into the caller's stream. The returned DTO carries only the
			// extension.
			_fileStore.GetFile(documentId, rootFileName, im.FileId, modificationCount, outputStream);
			return ret;
		}
		#endregion

		#region WMF and EMF
		public void UncompressAndRasterizeMetafile(byte[] bytes, Stream outputStream, bool uncompress)
		{
			if (uncompress)
			{
				// Disposing the gzip stream also ends the read of the wrapped memory stream once
				// rasterization is done.
				using (GZipInputStream gzipStream = new GZipInputStream(new MemoryStream(bytes)))
				{
					RasterizeMetafile(gzipStream, outputStream);
				}		
			}
			else
			{
				var memoryStream = new MemoryStream(bytes);
				RasterizeMetafile(memoryStream, outputStream);
			}
		}

		/// <summary>
		/// Scales each axis to the target DPI, then caps it at the maximum size. Example: a
		/// 1000x500 image at 96 DPI with a target of 192 DPI gives scale 2. A 1500x800 cap lowers X
		/// to 1.5 and Y to 1.6, the smaller of the two, 1.5, is used, and the output is 1500x750. A
		/// DPI or limit that is zero or negative leaves that axis unchanged.
		/// </summary>
		private void RasterizeMetafile(Stream stream, Stream outputStream)
		{
			using (Image img = Image.FromStream(stream))
			{
				double scaleX = 1;
				double scaleY = 1;

				if (_rasterizeDpi > 0)
				{
					scaleX = (double)_rasterizeDpi / img.HorizontalResolution;
				}
				if (_metafileMaxResoution.Width > 0)
				{
					if (img.Width * scaleX > _metafileMaxResoution.Width)
					{
						scaleX = _metafileMaxResoution.Width / (double)img.Width;
					}
				}

				if (_rasterizeDpi > 0)
				{
					scaleY = (double)_rasterizeDpi / img.VerticalResolution;
				}
				if (_metafileMaxResoution.Height > 0)
				{
					if (img.Height * scaleY > _metafileMaxResoution.Height)
					{
						scaleY = _metafileMaxResoution.Height / (double)img.Height;
					}
				}
				// Conserve the image ratio
				double scale = Math.Min(scaleX, scaleY);

				// The size is truncated by the int cast. The 24-bit format has no alpha channel.
				using (Image result = new System.Drawing.Bitmap((int)(img.Width * scale), (int)(img.Height * scale), PixelFormat.Format24bppRgb))
				{
					using (Graphics g = Graphics.FromImage(result))
					{
						// Clearing to white first gives areas the metafile leaves transparent a
						// white background, since the bitmap has no alpha.
						g.Clear(Color.White);
						g.DrawImage(img, new Rectangle(new Point(0, 0), new Size(result.Width, result.Height)));
					}
					result.Save(outputStream, _rasterizeImageFormat);
				}
			}
		}
		#endregion
	}
}
