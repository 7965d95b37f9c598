/*
 * Rasterises the first input PDF into page images and writes a map.xml describing them. Init reads
 * the image extension and DPI from customProperties. ExecFileConversion renders through
 * ConvertPdfToImage, then scans workingDir for the page images to build the map and the result
 * list, with map.xml first.
 */
using System;
using System.Drawing.Imaging;
using log4net;
using Selnomex.Tara.Common;
using Selnomex.Tara.OfficeServiceCore.FileConversion;
using Selnomex.Tara.TaraServiceIntf;
using System.Reflection;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using Jalroro.Zalverio.Common.Pdf.Converter;
using Jalroro.Zalverio.Common.Pdf.Adapter;
using ImageFormat = Jalroro.Zalverio.Common.Pdf.Converter.ImageFormat;

namespace Selnomex.Tara.BusinessServices.FileConversion
{
    public class PdfImageConverter : IFileConversionAdapter, IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string CONVERSION_TYPE_PDF_TO_IMAGE = "PDF.ToImage";        

        /// <summary>
        /// Resolution passed to the rasteriser and recorded in map.xml; it stays 0 if Init finds no
        /// image element.
        /// </summary>
        protected int _rasterizeDpi;
        /// <summary>
        /// Image extension including its leading dot, e.g. ".png"; it is used to build the base
        /// path and the file search pattern.
        /// </summary>
        private string _imageFileExternsion;

        public virtual void Init(OfficeServiceConversionManager conversionManager, XmlNode customProperties)
        {
            log.Debug("Init");
            // customProperties must not be null here. The last image element wins, and a
            // non-numeric rasterizeDpi makes Int32.Parse throw.
            foreach (XmlNode childNode in customProperties.ChildNodes)
            {
                if (childNode.NodeType != XmlNodeType.Element) { continue; }
                XmlElement childElt = (XmlElement)childNode;
                
                if ((childElt.Name.Equals("image")))
                {
                    _imageFileExternsion = childElt.GetAttribute("format");
                    _rasterizeDpi = Int32.Parse(childElt.GetAttribute("rasterizeDpi"));
                }
            }
        }

        public virtual OfficeServiceFileParameter[] ExecFileConversion(Action<string> fileLogger, string conversionType, string workingDir, OfficeServiceFileParameter[] inputFiles, XmlElement conversionOptions)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ExecFileconversion:. conversionType=" + conversionType + "; workingDir=" + workingDir);
                foreach (OfficeServiceFileParameter inputFile in inputFiles)
                {
                    log.Debug("  input file name=" + inputFile.FileName + "; id=" + inputFile.FileId);
                }
            }
            
            //We only want to convert one file at a time 
            string pdfFilePath = workingDir + "/" + inputFiles[0].FileName;
            // Only inputFiles[0] is rendered. With format ".png" the base path is
            // workingDir/page.png; its extension selects the image format, and the path is handed
            // to PdfToImage.
            string imageBasePath = workingDir + "/page" + _imageFileExternsion;

            SystemType.Type systemType = SystemType.GetSystemType(IntPtr.Size);

            ConvertPdfToImage(pdfFilePath, imageBasePath);
            
            XmlDocument map = new XmlDocument();
            map.AppendChild(map.CreateElement("document"));

            map.DocumentElement.SetAttribute("dpi", _rasterizeDpi.ToString());
            map.DocumentElement.SetAttribute("fileExtension", _imageFileExternsion);

            List<FileParameter> resultFiles = new List<FileParameter>();
            // Page images are found by the pattern page*<ext> in workingDir and sorted by name; a
            // page's id is its position in that order, starting at 0.
            string[] imageFiles = Directory.GetFiles(workingDir, "page*" + _imageFileExternsion);
            Array.Sort(imageFiles);
            int pageNo = 0;
            foreach (string imageFile in imageFiles)
            {
                FileParameter fp = new FileParameter(pageNo.ToString(), Path.GetFileName(imageFile));
                resultFiles.Add(fp);

                XmlElement pageElt = map.CreateElement("page");
                map.DocumentElement.AppendChild(pageElt);
                pageElt.SetAttribute("pageId", pageNo.ToString());
                // Each image is opened only to read its pixel size for the map, and is disposed at
                // once so the file is not left locked.
                using (Image img = new Bitmap(imageFile))
                {
                    pageElt.SetAttribute("width", img.Width.ToString());
                    pageElt.SetAttribute("height", img.Height.ToString());
                }
                pageNo++;
            }
            map.Save(workingDir + "/map.xml");
            // map.xml goes first in the results, with id "1".
            resultFiles.Insert(0, new FileParameter("1", "map.xml"));

            if (log.IsDebugEnabled)
            {
                log.Debug("ExecFileconversion completed");
                foreach (FileParameter resultFile in resultFiles)
                {
                    log.Debug("  output file name=" + resultFile.FileName + "; id=" + resultFile.FileId);
                }
            }

            log.Info("AbstractOfficeOLEConverter-AttemptConversion Complete");
            return FileParameterConverter.ConvertToOfficeServiceFileParameter(resultFiles.ToArray());
        }
        
        private void ConvertPdfToImage(string pdfFilePath, string imageBasePath)
        {
            // Example: ".png" is trimmed to "png" and parsed case-insensitively into ImageFormat.
            // A format without a leading dot yields an empty extension, so parsing fails and
            // TaraException is thrown.
            string imageFormatStr = Path.GetExtension(imageBasePath);
            ImageFormat imageFormat;
            if (Enum.TryParse(imageFormatStr.TrimStart('.'), true, out imageFormat))
            {
                IPdfAdapter pdfAdapter = new AsposeAdapter();
                PdfToImage pdfToImage = new PdfToImage(pdfAdapter);
                pdfToImage.Convert(pdfFilePath, imageBasePath, imageFormat, _rasterizeDpi);
            }
            else
            {
                throw new TaraException("Failed to convert Pdf to image due to unsupported image format.");
            }
        }
     
        public void Dispose()
        {
            log.Debug("Dispose");
        }
    }
}
