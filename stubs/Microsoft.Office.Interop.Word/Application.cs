// Stand-in for Microsoft.Office.Interop.Word.Application / _Application (Word COM interop): the
// application settings the converter sets, and the Documents collection that opens files. Like Word's
// COM server process, a LibreOffice process (soffice.bin) runs from its creation to Quit, and the
// documents are converted through it.
using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class Application : _Application
    {
        private readonly LibreOfficeServer _office;

        public Application()
        {
            _office = new LibreOfficeServer();
            Documents = new Documents(_office);
        }

        public WdAlertLevel DisplayAlerts { get; set; }
        public MsoFeatureInstall FeatureInstall { get; set; }
        public MsoAutomationSecurity AutomationSecurity { get; set; }
        public bool Visible { get; set; }

        /// <summary>
        /// The Word file-format level this stand-in reads and writes: the Office Open XML formats
        /// that came with Word 12.0.
        /// </summary>
        public string Version => "12.0";

        public Documents Documents { get; }

        /// <summary>
        /// Plain stand-in: a comparison marked up as tracked changes needs Word's (or LibreOffice's
        /// interactive) document compare, which no served library or command-line tool offers, so
        /// this always fails.
        /// </summary>
        public Document CompareDocuments(Document OriginalDocument, Document RevisedDocument, WdCompareDestination Destination)
        {
            throw new NotSupportedException("Comparing documents is not supported by the Word stand-in.");
        }

        /// <summary>
        /// Closes the documents still open (with SaveChanges true they are saved first) and ends the
        /// LibreOffice process.
        /// </summary>
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            try
            {
                Documents.CloseAll(SaveChanges is bool save && save);
            }
            finally
            {
                _office.Quit();
            }
        }
    }
}
