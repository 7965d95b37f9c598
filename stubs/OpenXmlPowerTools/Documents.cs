// Stand-in for OpenXmlPowerTools.OpenXmlPowerToolsDocument, WmlDocument, OpenXmlMemoryStreamDocument
// and Source: an Open XML document held as bytes, a spreadsheet built in memory, and one document of a
// document-builder merge.
using System;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace OpenXmlPowerTools
{
    public class OpenXmlPowerToolsDocument
    {
        public OpenXmlPowerToolsDocument(string fileName, byte[] byteArray)
        {
            FileName = fileName;
            DocumentByteArray = byteArray;
        }

        public string FileName { get; }
        public byte[] DocumentByteArray { get; }
    }

    /// <summary>A Word document read from its file.</summary>
    public class WmlDocument : OpenXmlPowerToolsDocument
    {
        public WmlDocument(string fileName) : base(fileName, File.ReadAllBytes(fileName))
        {
        }
    }

    /// <summary>An Open XML package kept in a memory stream.</summary>
    public class OpenXmlMemoryStreamDocument : IDisposable
    {
        private readonly MemoryStream _stream;

        private OpenXmlMemoryStreamDocument(MemoryStream stream)
        {
            _stream = stream;
        }

        /// <summary>A new workbook with an empty list of sheets.</summary>
        public static OpenXmlMemoryStreamDocument CreateSpreadsheetDocument()
        {
            var stream = new MemoryStream();
            using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                document.AddWorkbookPart().Workbook = new Workbook(new Sheets());
            }
            return new OpenXmlMemoryStreamDocument(stream);
        }

        /// <summary>Opens the package for editing; the caller disposes it to write its changes back.</summary>
        public SpreadsheetDocument GetSpreadsheetDocument()
        {
            return SpreadsheetDocument.Open(_stream, true);
        }

        public OpenXmlPowerToolsDocument GetModifiedDocument()
        {
            return new OpenXmlPowerToolsDocument(null, _stream.ToArray());
        }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }

    /// <summary>One document of a merge: all of it, or Count paragraphs from Start, with or without its sections.</summary>
    public class Source
    {
        public Source(WmlDocument source, bool keepSections)
            : this(source, 0, int.MaxValue, keepSections)
        {
        }

        public Source(WmlDocument source, int start, int count, bool keepSections)
        {
            WmlDocument = source;
            Start = start;
            Count = count;
            KeepSections = keepSections;
        }

        public WmlDocument WmlDocument { get; }
        public int Start { get; }
        public int Count { get; }
        public bool KeepSections { get; }
    }
}
