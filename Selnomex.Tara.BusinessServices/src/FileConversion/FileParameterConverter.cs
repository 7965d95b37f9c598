/*
 * Copies file parameters field by field between the service-interface FileParameter and the
 * office-service OfficeServiceFileParameter, in both directions, so the manager and the adapters
 * can exchange them.
 */
using System.Collections.Generic;
using Selnomex.Tara.OfficeServiceCore.FileConversion;
using Selnomex.Tara.TaraServiceIntf;

namespace Selnomex.Tara.BusinessServices.FileConversion
{
    internal static class FileParameterConverter
    {
        public static FileParameter[] ConvertToFileParameter(OfficeServiceFileParameter[] officeServiceParameters)
        {
            List<FileParameter> list = new List<FileParameter>();
            // Order is kept, so output index i matches input index i; an empty array gives an
            // empty array.
            foreach (OfficeServiceFileParameter p in officeServiceParameters)
            {
                FileParameter fp = new FileParameter(p.FileId, p.FileName, p.FileData);
                list.Add(fp);
            }
            return list.ToArray();
        }

        public static OfficeServiceFileParameter[] ConvertToOfficeServiceFileParameter(FileParameter[] outputParameters)
        {
            List<OfficeServiceFileParameter> list = new List<OfficeServiceFileParameter>();
            foreach (FileParameter p in outputParameters)
            {
                OfficeServiceFileParameter fp = new OfficeServiceFileParameter(p.FileId, p.FileName, p.FileData);
                list.Add(fp);
            }
            return list.ToArray();
        }
        
    }
}
