/*
 * Declares file conversion by named conversion type inside a working directory, in two parallel
 * forms: one with FileParameter and an IFileLogger, the other with OfficeServiceFileParameter and
 * a string logging callback. Each form has its own working-directory delete, and converters can be
 * listed or looked up by type.
 */
using System.Xml;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.OfficeServiceCore.FileConversion;
using Selnomex.Tara.TaraServiceIntf;

namespace Selnomex.Tara.BusinessServices.FileConversion
{
    public interface IFileConversionManager
    {
        string OfficeServiceUrl { get; }

        bool PerformFileConversionsInProcess { get; set; }

        FileParameter[] PerformFileConversion(
        IFileLogger flog,
        string     conversionType,
        string     workingDir,
        FileParameter[] inputFiles,
        XmlElement conversionOptions);

        void DeleteWorkingDir(string conversionType, string workingDir);

        void ClearWorkingDirs();

        /// <summary>
        /// The interface does not extend IDisposable, so a using statement on this interface type
        /// does not compile.
        /// </summary>
        void Dispose();

        OfficeServiceFileParameter[] PerformConversion(
            System.Action<string> fileLogger,
            string conversionType,
            string workingDir,
            OfficeServiceFileParameter[] inputFiles,
            XmlElement conversionOptions);

        void DeleteWorkingDir(
            string workingDir);

        IFileConversionAdapter[] GetConverters();

        IFileConversionAdapter GetConverter(
            string conversionType);
    }
}
