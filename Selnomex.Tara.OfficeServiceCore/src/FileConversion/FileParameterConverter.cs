using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.OfficeServiceCore.Service;

namespace Selnomex.Tara.OfficeServiceCore.FileConversion
{
    /// <summary>
    /// Maps between the WCF data contract and the internal file parameter type, one to one and
    /// keeping the order.
    /// </summary>
    internal static class FileParameterConverter
    {
        public static FileDataContract[] ConvertToFileDataContract(OfficeServiceFileParameter[] officeServiceParameters)
        {
            var dataContracts = new List<FileDataContract>();

            // A null array throws; an empty array gives an empty result.
            foreach (var officeServiceParameter in officeServiceParameters)
            {
                var dataContract = new FileDataContract()
                {
                    FileID = officeServiceParameter.FileId,
                    FileName = officeServiceParameter.FileName,
                    FileContent = officeServiceParameter.FileData,
                };

                dataContracts.Add(dataContract);
            }

            return dataContracts.ToArray();
        }

        public static OfficeServiceFileParameter[] ConvertToOfficeServiceFileParameter(FileDataContract[] dataContracts)
        {
            var officeServiceParameters = new List<OfficeServiceFileParameter>();

            foreach (var dataContract in dataContracts)
            {
                var officeServiceParameter = new OfficeServiceFileParameter(dataContract.FileID, dataContract.FileName, dataContract.FileContent);

                officeServiceParameters.Add(officeServiceParameter);
            }

            return officeServiceParameters.ToArray();
        }
    }
}
