// Stand-in for Microsoft.Office.Interop.PowerPoint.Application, Presentations and the enumerations
// PowerPointConverter uses (PowerPoint COM interop).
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
        public Application()
        {
            Presentations = new Presentations();
        }

        public PpAlertLevel DisplayAlerts { get; set; }
        public MsoFeatureInstall FeatureInstall { get; set; }
        public MsoAutomationSecurity AutomationSecurity { get; set; }
        public Presentations Presentations { get; }

        /// <summary>No process stays behind a presentation, so there is nothing left to end.</summary>
        public void Quit()
        {
        }
    }

    public class Presentations
    {
        /// <summary>Opens FileName (read only in any case; the window options do not apply).</summary>
        public Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow)
        {
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException("Presentation not found.", FileName);
            }
            return new Presentation(FileName);
        }
    }
}
