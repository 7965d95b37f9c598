using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using log4net;
using Selnomex.Tara.Common;
using Selnomex.Tara.OfficeServiceCore.Configuration;
using Selnomex.Tara.OfficeServiceCore.FileConversion;
using Selnomex.Tara.OfficeServiceCore.Service.Host;

namespace Selnomex.Tara.OfficeServiceCore.Service
{
    /// <summary>
    /// Runs one conversion per call in a fresh folder under the configured working directory: the
    /// input files are written there, converted, and every file the conversion left is sent back.
    /// One instance serves all calls, one at a time.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single,
        MaxItemsInObjectGraph = int.MaxValue, Namespace = OfficeServiceConfigurations.ContractNamespace)]
    public class OfficeAutomationService : IOfficeAutomationService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly OfficeAutomationServiceHost _host;

        public OfficeAutomationService(OfficeAutomationServiceHost host)
        {
            _host = host;
        }

        /// <summary>
        /// Failures come back as Success false with the error text as Message; on success the
        /// Message lists the output file names, one a line.
        /// </summary>
        public OfficeAutomationReponse PerformConversion(OfficeAutomationRequest request)
        {
            var response = new OfficeAutomationReponse
            {
                OutputFiles = new FileDataContract[0],
                SubFiles = new FileDataContract[0]
            };

            var clientAddress = GetClientAddress();
            if (!IsClientAllowed(clientAddress))
            {
                response.Message = "Client address " + clientAddress + " is not allowed to use the office service.";
                Log.Warn(response.Message);
                return response;
            }

            var workingDir = Path.Combine(OfficeServiceConfigurations.CommonConfig.WorkingDirectory, Guid.NewGuid().ToString("N"));
            try
            {
                Directory.CreateDirectory(workingDir);
                var inputFiles = FileParameterConverter.ConvertToOfficeServiceFileParameter(request.InputFiles);
                foreach (var inputFile in inputFiles)
                {
                    // Only the name is kept: the self test sends whole local paths, and the
                    // converters read their inputs from the working folder.
                    inputFile.FileName = Path.GetFileName(inputFile.FileName);
                    File.WriteAllBytes(Path.Combine(workingDir, inputFile.FileName), inputFile.FileData ?? new byte[0]);
                    inputFile.FileData = null;
                }

                XmlElement conversionOptions = null;
                if (request.ConversionOptions != null)
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(request.ConversionOptions.ToString());
                    conversionOptions = doc.DocumentElement;
                }

                var outputFiles = _host.PerformConversion(request.ConversionType, workingDir, inputFiles, conversionOptions);

                // Converters name results relative to the working folder or by full path; both
                // are sent back relative to it.
                foreach (var outputFile in outputFiles)
                {
                    outputFile.FileName = RelativeToWorkingDir(workingDir, outputFile.FileName);
                    var fullPath = Path.Combine(workingDir, outputFile.FileName);
                    if (outputFile.FileData == null && File.Exists(fullPath))
                    {
                        outputFile.FileData = File.ReadAllBytes(fullPath);
                    }
                }

                var knownFiles = new HashSet<string>(inputFiles.Concat(outputFiles).Select(f => f.FileName), StringComparer.OrdinalIgnoreCase);
                var subFiles = Directory.GetFiles(workingDir, "*", SearchOption.AllDirectories)
                    .Select(f => RelativeToWorkingDir(workingDir, f))
                    .Where(f => !knownFiles.Contains(f))
                    .Select(f => new OfficeServiceFileParameter(null, f, File.ReadAllBytes(Path.Combine(workingDir, f))))
                    .ToArray();

                response.OutputFiles = FileParameterConverter.ConvertToFileDataContract(outputFiles);
                response.SubFiles = FileParameterConverter.ConvertToFileDataContract(subFiles);
                response.Message = string.Join(Environment.NewLine, outputFiles.Select(f => f.FileName));
                response.Success = true;
            }
            catch (Exception ex)
            {
                Log.Error("conversion " + request.ConversionType + " failed", ex);
                response.Message = ex.Message;
            }
            finally
            {
                _host.DeleteWorkingDir(workingDir);
            }
            return response;
        }

        private static string RelativeToWorkingDir(string workingDir, string fileName)
        {
            var basePath = Path.GetFullPath(workingDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(Path.Combine(workingDir, fileName));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new TaraException("Result file is outside of the working directory: " + fileName);
            }
            return fullPath.Substring(basePath.Length);
        }

        private static IPAddress GetClientAddress()
        {
            var context = OperationContext.Current;
            if (context != null
                && context.IncomingMessageProperties.TryGetValue(RemoteEndpointMessageProperty.Name, out var property)
                && property is RemoteEndpointMessageProperty endpoint
                && IPAddress.TryParse(endpoint.Address, out var address))
            {
                return address;
            }
            return null;
        }

        /// <summary>
        /// Without a whitelist section every client is served; with one, the client address must
        /// match one of its filters.
        /// </summary>
        private static bool IsClientAllowed(IPAddress clientAddress)
        {
            var whitelist = OfficeServiceConfigurations.IpWhitelist;
            if (whitelist == null)
            {
                return true;
            }
            return clientAddress != null && whitelist.Any(filter => filter.IsMatch(clientAddress));
        }
    }
}
