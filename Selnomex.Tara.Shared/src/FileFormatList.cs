/*
 * Maps file format names to the format records supplied at construction, and guesses a record from
 * a file extension and content type. The constructor indexes the records by name into a hashtable,
 * which GetFormat, MsWordSupportedFormats and GetFileExtension read, while GuessFormat scans the
 * array in order. The name constants and Word name lists are static and need no instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.Shared
{
    public class FileFormatList
    {
        public const string FILE_FORMAT_DEFAULT = "Default";
        public const string FILE_FORMAT_IMAGE_LIST = "ImageList";
        public const string FILE_FORMAT_GENERIC_IMAGE = "GenericImage";
        public const string FILE_FORMAT_GIF = "GIF";
        public const string FILE_FORMAT_JPEG = "JPEG";
        public const string FILE_FORMAT_PNG = "PNG";
        public const string FILE_FORMAT_BITMAP = "Bitmap";
        public const string FILE_FORMAT_MSPOWERPOINT_PPT = "PowerPoint";
        public const string FILE_FORMAT_MSPOWERPOINT_PPTX = "PowerPointX";
        public const string FILE_FORMAT_MSPOWERPOINT_POT = "PowerPointT";
        public const string FILE_FORMAT_MSPOWERPOINT_PPS = "PowerPointS";
        public const string FILE_FORMAT_MSPOWERPOINT_PPTM = "PowerPointM";
        public const string FILE_FORMAT_MSPOWERPOINT_POTX = "PowerPointTX";
        public const string FILE_FORMAT_MSPOWERPOINT_POTM = "PowerPointTM";
        public const string FILE_FORMAT_MSPOWERPOINT_PPSX = "PowerPointSX";
        public const string FILE_FORMAT_MSPOWERPOINT_PPSM = "PowerPointSM";
        public const string FILE_FORMAT_MSWORD = "MSWord";
        public const string FILE_FORMAT_MSWORD_DOCX = "MSWordDocx";
        public const string FILE_FORMAT_MSWORD_DOCM = "MSWordDocm";
        public const string FILE_FORMAT_MSWORD_DOTM = "MSWordDotm";
        public const string FILE_FORMAT_MSWORD_DOTX = "MSWordDotx";
        public const string FILE_FORMAT_MSWORD_DOT = "MSWordDot";
        public const string FILE_FORMAT_MSWORD_RTF = "MSWordRtf";
        public const string FILE_FORMAT_MSEXCEL = "MSExcel";
        public const string FILE_FORMAT_MSEXCEL_XLSX = "MSExcelXlsx";
        public const string FILE_FORMAT_MSEXCEL_XLSM = "MSExcelXlsm";
        public const string FILE_FORMAT_MSEXCEL_XLTX = "MSExcelXltx";
        public const string FILE_FORMAT_MSEXCEL_XLTM = "MSExcelXltm";
        public const string FILE_FORMAT_MSEXCEL_XLAM = "MSExcelXlam";
        public const string FILE_FORMAT_MSEXCEL_XLSB = "MSExcelXlsb";
        public const string FILE_FORMAT_MSEXCEL_XLT = "MSExcelXlt";
        public const string FILE_FORMAT_PDF = "PDF";
        public const string FILE_FORMAT_PLAINTEXT = "PlainText";
        public const string FILE_FORMAT_VHDL = "VHDLSource";
        public const string FILE_FORMAT_XML = "XMLSource";
        public const string FILE_FORMAT_FORTRAN = "Fortran";
        public const string FILE_FORMAT_FORTRAN90 = "Fortran90";
        /// <summary>
        /// Seven Word-family names, which MsWordSupportedFormats resolves through GetFormat in this
        /// order.
        /// </summary>
        public static IReadOnlyList<string> MsWordSupportedFormatNames { get; } = new[]
        {
            FILE_FORMAT_MSWORD, FILE_FORMAT_MSWORD_DOCX, FILE_FORMAT_MSWORD_DOCM, 
            FILE_FORMAT_MSWORD_DOTM, FILE_FORMAT_MSWORD_DOTX, FILE_FORMAT_MSWORD_DOT,
            FILE_FORMAT_MSWORD_RTF
        };

        /// <summary>
        /// Four-name subset of the Word list that leaves out the MSWord, Dot and Rtf names.
        /// </summary>
        public static IReadOnlyList<string> MsDocxSupportedFormatNames { get; } = new[]
        {
            FILE_FORMAT_MSWORD_DOCX, FILE_FORMAT_MSWORD_DOCM,
            FILE_FORMAT_MSWORD_DOTM, FILE_FORMAT_MSWORD_DOTX
        };

        /// <summary>
        /// Exact, case-sensitive match, so a null or differently cased name gives false.
        /// </summary>
        public static bool IsMsWordSupportedFormatName(string formatName) =>
            MsWordSupportedFormatNames.Contains(formatName);

        private FileFormatDTO[] _allFormats;
        private Hashtable _formatsByName;

        public FileFormatList(FileFormatDTO[] allFormats)
        {
            _allFormats = allFormats;

            // Keyed by FormatName, so a repeated name keeps the record that comes last in the
            // array, and a null name throws ArgumentNullException from the hashtable.
            _formatsByName = new Hashtable();
            foreach (FileFormatDTO dto in _allFormats)
            {
                _formatsByName[dto.FormatName] = dto;
            }
        }

        public FileFormatDTO[] AllFormats
        {
            get { return _allFormats; }
        }

        /// <summary>
        /// A name with no record yields a null entry rather than being skipped, so the array always
        /// has seven entries.
        /// </summary>
        public FileFormatDTO[] MsWordSupportedFormats => MsWordSupportedFormatNames.Select(GetFormat).ToArray();

        /// <summary>
        /// Priority runs from an extension match to a content-type match to the record named
        /// Default. The result is null when none of these is found.
        /// </summary>
        public FileFormatDTO GuessFormat(string fileExtension, string contentType, bool isPlainText = false)
        {
            // Inputs are lowered invariantly but stored lists are compared as they are, so their
            // entries must be lowercase to match. For example, ".PDF" becomes ".pdf".
            if (fileExtension != null)
                fileExtension = fileExtension.ToLower(CultureInfo.InvariantCulture);
            if (contentType != null)
                contentType = contentType.ToLower(CultureInfo.InvariantCulture);

            FileFormatDTO formatByExt = null;
            FileFormatDTO formatByContent = null;
            FileFormatDTO defaultFmt = null;

            var htmlExtensions = new[] { ".html", ".htm" };
            // For plain-text HTML input, the extension and content type are not matched at all,
            // and the result is the PlainText record, or null if there is none.
            if (isPlainText && htmlExtensions.Contains(fileExtension))
                defaultFmt = _allFormats.Where(m => m.FormatName.Equals(FILE_FORMAT_PLAINTEXT)).FirstOrDefault();
            else
            {
                foreach (FileFormatDTO dto in _allFormats)
                {
                    if (dto.FormatName.Equals(FILE_FORMAT_DEFAULT))
                        defaultFmt = dto;

                    foreach (string extension in dto.DefaultFormatFileExtensions)
                    {
                        if (extension.Equals(fileExtension))
                            formatByExt = dto;
                    }

                    // There is no early exit here, so a later record with the same content type
                    // overwrites an earlier one and the last match in the array wins.
                    foreach (string content_type in dto.DefaultFormatContentTypes)
                    {
                        if (content_type.Equals(contentType))
                            formatByContent = dto;
                    }


                    // An extension match returns at once, even if the Default record comes later
                    // and was never reached. For example, ".docx" wins over a content type that
                    // points to another record.
                    if (formatByExt != null)
                        return formatByExt;
                }
            }

            if (formatByContent != null)
                return formatByContent;
            return defaultFmt;
        }

        /// <summary>
        /// Returns null for an unknown name, and a null name throws ArgumentNullException from the
        /// hashtable lookup.
        /// </summary>
        public FileFormatDTO GetFormat(string formatName)
        {
            return (FileFormatDTO)_formatsByName[formatName];
        }

        public string GetFileExtension(string formatName, string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                // Path.GetExtension keeps the dot and the original case, so "report.PDF" gives
                // ".PDF". A name without an extension gives an empty string and falls through to
                // the format's default.
                string ext = Path.GetExtension(fileName);
                if (!string.IsNullOrEmpty(ext))
                {
                    return ext;
                }
            }
            // The format name must be known here, because the lookup result is dereferenced
            // without a null check.
            return GetFormat(formatName).DefaultFileExtension;
        }
    }
}
