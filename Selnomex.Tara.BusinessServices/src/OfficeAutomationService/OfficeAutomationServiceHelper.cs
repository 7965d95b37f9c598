/*
 * Sends a conversion request to a remote office automation service over net.tcp and writes the
 * returned files into the working directory. Input files that carry no bytes are read from the
 * working directory by name before the call. The client is closed right after the call, and only
 * then is the result checked. On success, output and unlockable files are merged and written under
 * the working directory, with a path check, and then returned as FileParameter values. On failure,
 * the service message is logged and thrown.
 */
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.OfficeAutomationServiceReference;
using Selnomex.Tara.Common;
using Selnomex.Tara.OfficeServiceCore.Configuration;
using Selnomex.Tara.OfficeServiceCore.Service;
using Selnomex.Tara.TaraServiceIntf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml;

namespace Selnomex.Tara.BusinessServices.OfficeAutomationService
{
    public static class OfficeAutomationServiceHelper
    {
        private static readonly ILog Log =
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static FileParameter[] PerformWcfServiceCall(
            IFileLogger flog,
            string officeServiceUrl,
            string workingDir,
            string conversionType,
            FileParameter[] inputParameters,
            XmlElement conversionOptions)
        {
            // Every size and reader quota is raised to Int32.MaxValue so that large documents are
            // not refused by the default WCF limits. Security is off for both transport and
            // message, so the remote endpoint has to be configured without security as well.
            var binding = new NetTcpBinding
            {
                MaxReceivedMessageSize = Int32.MaxValue,
                MaxBufferSize = Int32.MaxValue,
                MaxBufferPoolSize = Int32.MaxValue,

                ReaderQuotas =
                {
                    MaxArrayLength = Int32.MaxValue,
                    MaxBytesPerRead = Int32.MaxValue,
                    MaxStringContentLength = Int32.MaxValue,
                    MaxNameTableCharCount = Int32.MaxValue,
                    MaxDepth = Int32.MaxValue
                },
                Security =
                {
                    Mode = SecurityMode.None,
                    Transport =
                    {
                        ClientCredentialType = TcpClientCredentialType.None
                    },
                    Message =
                    {
                        ClientCredentialType = MessageCredentialType.None
                    }
                },
                SendTimeout = BindingConfig.StandardLongTimeout
            };

            var endpoint = new EndpointAddress(officeServiceUrl);

            var client = new OfficeAutomationServiceClient(binding, endpoint);

            var contractInputFiles = new List<FileDataContract>();
            foreach (var cur in inputParameters)
            {
                var fileDataContract = new FileDataContract
                {
                    FileID = cur.FileId,
                    FileName = cur.FileName,
                    FileContent = cur.FileData
                };

                // Inputs without in-memory bytes are loaded from workingDir combined with
                // FileName, so the file must already exist there.
                if (cur.FileData == null)
                {
                    var fullPath = Path.Combine(
                        workingDir,
                        cur.FileName);
                    fileDataContract.FileContent = FileUtils.FileToByteArray(fullPath);
                }

                contractInputFiles.Add(fileDataContract);
            }

            // The call is synchronous and returns a success flag. The message and both file arrays
            // come back through out parameters.
            var callResult = client.PerformConversion(
                conversionType,
                XmlUtils.ConvertToXElement(conversionOptions),
                contractInputFiles.ToArray(),
                out var message,
                out var contractOutputFiles,
                out var contractUnlockableFiles);

            // Close throws if the channel has faulted. Abort then tears it down without the
            // graceful shutdown, and the exception from Close is dropped.
            try
            {
                client.Close();
            }
            catch
            {
                client.Abort();
            }

            if (callResult)
            {
                var resultlist = new List<FileParameter>();

                // Union merges the two arrays and drops entries that FileDataContract's default
                // equality treats as the same.
                foreach (var cur in contractOutputFiles.Union(contractUnlockableFiles))
                {
                    // Entries with null content are not written to disk but are still returned,
                    // with null data.
                    if (cur.FileContent != null)
                    {
                        var fullPath = GetPathInsideWorkingDir(
                            workingDir,
                            cur.FileName);
                        // Creates subfolders for names such as "media\img1.png" before the file is
                        // written.
                        var directory = Path.GetDirectoryName(fullPath);
                        if (!string.IsNullOrEmpty(directory))
                        {
                            Directory.CreateDirectory(directory);
                        }
                        FileUtils.ByteArrayToFile(cur.FileContent, fullPath);
                    }

                    var addParam = new FileParameter(
                        cur.FileID,
                        cur.FileName,
                        cur.FileContent);
                    resultlist.Add(addParam);
                }

                flog.Log("Office service conversion completed.");
                return resultlist.ToArray();
            }
            // The same service message reaches both logs and becomes the text of the thrown
            // exception.
            flog.Log(message);
            Log.Error(message);
            throw new Exception(message);
        }

        /// <summary>
        /// Both paths are resolved to absolute form, and an empty workingDir means the current
        /// directory. With base C:\work, "sub\a.docx" resolves to C:\work\sub\a.docx and passes.
        /// "..\a.docx" resolves to C:\a.docx and throws. A rooted fileName replaces the base in
        /// Path.Combine, so it is rejected unless it lies inside the base. The trailing separator
        /// keeps C:\work2\x from matching C:\work, and the comparison ignores case.
        /// </summary>
        private static string GetPathInsideWorkingDir(string workingDir, string fileName)
        {
            var baseDir = Path.GetFullPath(string.IsNullOrEmpty(workingDir) ? "." : workingDir);
            var fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName));
            var basePrefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? baseDir
                : baseDir + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception($"Output file name '{fileName}' is outside the working directory.");
            }
            return fullPath;
        }
    }
}
