using System.Runtime.Serialization;
using Selnomex.Tara.OfficeServiceCore.Configuration;

namespace Selnomex.Tara.OfficeServiceCore.Service
{
    /// <summary>
    /// A file sent to or returned by the office service: an id, a name relative to the working
    /// folder and the whole contents.
    /// </summary>
    [DataContract(Namespace = OfficeServiceConfigurations.ContractNamespace)]
    public class FileDataContract
    {
        [DataMember]
        public string FileID { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public byte[] FileContent { get; set; }
    }
}
