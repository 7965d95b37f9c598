using System;
using System.Xml;

namespace Selnomex.Tara.OfficeServiceCore.FileConversion
{
    /// <summary>
    /// A converter plug-in: created by class name from the configuration, set up once with its
    /// custom properties, then called for each conversion type it is mapped to.
    /// </summary>
    public interface IFileConversionAdapter
    {
        void Init(OfficeServiceConversionManager conversionManager, XmlNode customProperties);

        /// <summary>
        /// Input files lie in workingDir under their file names; results are written there too and
        /// named relative to it.
        /// </summary>
        OfficeServiceFileParameter[] ExecFileConversion(Action<string> fileLogger, string conversionType,
            string workingDir, OfficeServiceFileParameter[] inputFiles, XmlElement conversionOptions);

        /// <summary>
        /// Closes whatever server the adapter has started.
        /// </summary>
        void Dispose();
    }
}
