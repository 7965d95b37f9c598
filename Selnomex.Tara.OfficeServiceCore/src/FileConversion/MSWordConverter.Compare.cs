using System.Collections.Generic;
using System.Xml;
using Microsoft.Office.Interop.Word;

using static Selnomex.Tara.Common.Utils;

namespace Selnomex.Tara.OfficeServiceCore.FileConversion
{
    public partial class MSWordConverter
    {
        /// <summary>
        /// Compares the original document (second input) with the revised one (first input) into a
        /// new document that shows the differences as tracked changes. The result is named after
        /// the revised input: .docx with saveAsDocx, else .doc. Both inputs are closed unchanged.
        /// </summary>
        private OfficeServiceFileParameter[] GenerateCompareDocument(
            string workingDir,
            IReadOnlyList<OfficeServiceFileParameter> inputFiles,
            XmlElement conversionOptions
        )
        {
            var saveAsDocx = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("saveAsDocx"), false);

            var revised = OpenDoc(ResolveInWorkingDir(workingDir, inputFiles[0].FileName), _objTrue);
            var original = OpenDoc(ResolveInWorkingDir(workingDir, inputFiles[1].FileName), _objTrue);
            try
            {
                var compareDoc = _wordApp.CompareDocuments(original, revised, WdCompareDestination.wdCompareDestinationNew);
                if (saveAsDocx)
                {
                    return SaveAsDocument(compareDoc, workingDir, inputFiles, ".docx", _wdFormatXmlDocument, false);
                }
                return SaveAsDocument(compareDoc, workingDir, inputFiles, ".doc", WdSaveFormat.wdFormatDocument, false);
            }
            finally
            {
                ((_Document)original).Close(ref _objFalse, ref _missing, ref _objFalse);
                ((_Document)revised).Close(ref _objFalse, ref _missing, ref _objFalse);
            }
        }
    }
}
