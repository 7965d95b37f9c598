using System;
using System.Net;
using System.Xml.Serialization;

namespace Selnomex.Tara.OfficeServiceCore.Security
{
    /// <summary>
    /// One entry of the client address whitelist, read from an IPFilter element such as
    /// &lt;IPFilter Address="10.1.0.0" Mask="255.255.0.0" /&gt;. Without a mask the address must
    /// match exactly.
    /// </summary>
    [Serializable]
    [XmlRoot("IPFilter")]
    public class IPFilter
    {
        [XmlAttribute("Address")]
        public string Address { get; set; }

        [XmlAttribute("Mask")]
        public string Mask { get; set; }

        /// <summary>
        /// Compares the masked bytes; an IPv4 client seen as an IPv6-mapped address is compared as
        /// IPv4, and addresses of different families never match.
        /// </summary>
        public bool IsMatch(IPAddress clientAddress)
        {
            if (clientAddress.IsIPv4MappedToIPv6)
            {
                clientAddress = clientAddress.MapToIPv4();
            }
            var client = clientAddress.GetAddressBytes();
            var allowed = IPAddress.Parse(Address).GetAddressBytes();
            var mask = string.IsNullOrEmpty(Mask) ? null : IPAddress.Parse(Mask).GetAddressBytes();
            if (client.Length != allowed.Length)
            {
                return false;
            }
            for (var i = 0; i < client.Length; i++)
            {
                var maskByte = mask != null && i < mask.Length ? mask[i] : (byte)0xFF;
                if ((client[i] & maskByte) != (allowed[i] & maskByte))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
