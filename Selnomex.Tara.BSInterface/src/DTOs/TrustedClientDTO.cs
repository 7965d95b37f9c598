/*
 * Serializable trusted client entry: title, access key, service reference, IP address and netmask.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class TrustedClientDTO
    {
        public int ObjectId;
        public string Title;
        public string AccessKey;
        public string ServiceRef;
        public string IPAddress;
        public string Netmask;
    }
}
