using System;
using System.IO;
using System.Reflection;
using System.Xml;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraServiceIntf;

namespace Selnomex.Tara.TaraService
{
    /// <summary>
    /// The object behind the TaraService contract, published over .NET Remoting at
    /// Tara.Service.RemotingUrl. Conversions and working folders need only the conversion adapters;
    /// the self test needs the business services, and Poke wakes the queue they run.
    /// </summary>
    public class TaraServiceImpl : MarshalByRefObject, TaraServiceIntf.TaraService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ServiceConversionManager _conversions;

        public TaraServiceImpl(ServiceConversionManager conversions)
        {
            _conversions = conversions;
        }

        /// <summary>
        /// Set once the business services have started; null while they have not.
        /// </summary>
        public BSManager BSManager { get; set; }

        /// <summary>
        /// The queue the business services run; null while they have not started.
        /// </summary>
        public QueueRunner Queue { get; set; }

        /// <summary>
        /// Why the business services did not start, told to callers that need them.
        /// </summary>
        public string StartError { get; set; }

        /// <summary>
        /// The published object lives as long as the service, not for the default five-minute lease.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// A caller that is not local sends the file contents and takes the results back as
        /// contents: the inputs are written into workingDir here and the results read from it.
        /// </summary>
        public FileParameter[] PerformFileConversion(IFileLogger flog, string conversionType, bool isLocal, string workingDir, FileParameter[] inputFiles, string conversionOptions)
        {
            Log.Debug("PerformFileConversion: type=" + conversionType + "; local=" + isLocal + "; workingDir=" + workingDir);
            if (!isLocal)
            {
                Directory.CreateDirectory(workingDir);
                foreach (FileParameter inputFile in inputFiles)
                {
                    FileUtils.ByteArrayToFile(inputFile.FileData, workingDir + "/" + inputFile.FileName);
                }
            }

            XmlElement options = null;
            if (conversionOptions != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(conversionOptions);
                options = doc.DocumentElement;
            }

            FileParameter[] result = _conversions.PerformFileConversion(flog, conversionType, workingDir, inputFiles, options);
            if (!isLocal)
            {
                foreach (FileParameter outputFile in result)
                {
                    outputFile.FileData = FileUtils.FileToByteArray(workingDir + "/" + outputFile.FileName);
                }
            }
            return result;
        }

        public void DeleteWorkingDir(string conversionType, string workingDir)
        {
            _conversions.DeleteWorkingDir(workingDir);
        }

        /// <summary>
        /// Without a queue there is nothing to wake; entries wait for a start of the business
        /// services.
        /// </summary>
        public void Poke()
        {
            QueueRunner queue = Queue;
            if (queue == null)
            {
                Log.Debug("Poke: no queue is run (" + StartError + ")");
                return;
            }
            queue.Poke();
        }

        /// <summary>
        /// The format adapter of the document's extension processes it inside tempDir.
        /// </summary>
        public void SelfTest_ProcessDocument(string tempDir, string documentName)
        {
            BSManager bsMgr = BSManager;
            if (bsMgr == null)
            {
                throw new TaraException("The business services of the Tara service did not start: " + StartError);
            }
            FileFormatDTO format = bsMgr.FileFormatManager.GuessFormat(Path.GetExtension(documentName), null);
            bsMgr.FileFormatManager.GetFileFormatAdapter(format.FormatName).SelfTest_ProcessDocument(tempDir, documentName);
        }
    }
}
