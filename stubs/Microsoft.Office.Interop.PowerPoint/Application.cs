// Stand-in for Microsoft.Office.Interop.PowerPoint.Application, Presentations and the enumerations
// PowerPointConverter uses (PowerPoint COM interop). Like PowerPoint's COM server process, a
// LibreOffice process (soffice.bin) runs from the Application's creation to Quit, and the
// presentations are converted through it.
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpAlertLevel
    {
        ppAlertsNone
    }

    /// <summary>Kind of a placeholder (p:ph type); kinds the converter does not tell apart are ppPlaceholderMixed.</summary>
    public enum PpPlaceholderType
    {
        ppPlaceholderMixed,
        ppPlaceholderTitle,
        ppPlaceholderBody,
        ppPlaceholderCenterTitle,
        ppPlaceholderSubtitle,
        ppPlaceholderObject
    }

    public class Application
    {
        private readonly LibreOfficeServer _office;

        public Application()
        {
            _office = new LibreOfficeServer();
            Presentations = new Presentations(_office);
        }

        public PpAlertLevel DisplayAlerts { get; set; }
        public MsoFeatureInstall FeatureInstall { get; set; }
        public MsoAutomationSecurity AutomationSecurity { get; set; }
        public Presentations Presentations { get; }

        /// <summary>Ends the LibreOffice process.</summary>
        public void Quit()
        {
            _office.Quit();
        }
    }

    public class Presentations
    {
        private readonly LibreOfficeServer _office;

        internal Presentations(LibreOfficeServer office)
        {
            _office = office;
        }

        /// <summary>Opens FileName (read only in any case; the window options do not apply).</summary>
        public Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow)
        {
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException("Presentation not found.", FileName);
            }
            return new Presentation(FileName, _office);
        }
    }
}
