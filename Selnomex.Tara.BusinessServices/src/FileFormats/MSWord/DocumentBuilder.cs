using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    /// <summary>
    /// Merges Word documents given as this project's sources, and checks the merged file against
    /// the number of styles Word can hold.
    /// </summary>
    public static class DocumentBuilder
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(DocumentBuilder));

        /// <summary>
        /// Word refuses to hold more styles than this in one document.
        /// </summary>
        public const int MaxWordStyleCount = 4079;

        /// <summary>
        /// Builds fileName from the sources in list order. sourceLimit is the number of sources
        /// taken from the start of the list; -1 takes them all.
        /// </summary>
        public static void BuildDocument(List<Source> sources, string fileName, int sourceLimit)
        {
            IEnumerable<Source> taken = sourceLimit < 0 ? sources : sources.Take(sourceLimit);
            OpenXmlPowerTools.DocumentBuilder.BuildDocument(taken.Cast<OpenXmlPowerTools.Source>().ToList(), fileName);
        }

        /// <summary>
        /// True when the document's style definitions hold more styles than Word allows, which
        /// happens when many documents with their own styles are merged.
        /// </summary>
        public static bool ExceedDocumentStyleLength(string fileName)
        {
            using (var document = WordprocessingDocument.Open(fileName, false))
            {
                Styles styles = document.MainDocumentPart.StyleDefinitionsPart?.Styles;
                int count = styles == null ? 0 : styles.Elements<Style>().Count();
                Log.Debug("ExceedDocumentStyleLength: " + count + " styles in " + fileName);
                return count > MaxWordStyleCount;
            }
        }
    }
}
