using System;
using DocumentFormat.OpenXml.Packaging;

namespace OpenXmlPowerTools
{
    /// <summary>
    /// Document-level helpers for spreadsheets built by the reports.
    /// </summary>
    public class ExtSpreadSheetDocumentManager
    {
        /// <summary>
        /// Writes the core (package) properties. A null value leaves that property as it is; the
        /// creation and modification dates are set to now.
        /// </summary>
        public static void AddDocumentProperties(SpreadsheetDocument spreadsheetDoc, string category, string contentStatus,
            string creator, string description, string identifier, string keywords, string subject, string title,
            string language, string version)
        {
            var properties = spreadsheetDoc.PackageProperties;
            if (category != null) properties.Category = category;
            if (contentStatus != null) properties.ContentStatus = contentStatus;
            if (creator != null)
            {
                properties.Creator = creator;
                properties.LastModifiedBy = creator;
            }
            if (description != null) properties.Description = description;
            if (identifier != null) properties.Identifier = identifier;
            if (keywords != null) properties.Keywords = keywords;
            if (subject != null) properties.Subject = subject;
            if (title != null) properties.Title = title;
            if (language != null) properties.Language = language;
            if (version != null) properties.Version = version;

            DateTime now = DateTime.UtcNow;
            properties.Created = now;
            properties.Modified = now;
        }
    }
}
