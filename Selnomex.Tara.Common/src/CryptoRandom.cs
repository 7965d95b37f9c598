using System;
using System.Security.Cryptography;

namespace Selnomex.Tara.Common
{
    /// <summary>
    /// Random values from the cryptographic random number generator, for identifiers and
    /// passwords that must not be guessable.
    /// </summary>
    public class CryptoRandom
    {
        private static readonly RandomNumberGenerator Generator = RandomNumberGenerator.Create();

        /// <summary>
        /// Returns a random (version 4) GUID whose 122 free bits all come from the cryptographic
        /// generator.
        /// </summary>
        public Guid GetGuid()
        {
            var bytes = new byte[16];
            Generator.GetBytes(bytes);
            // Byte 7 holds the version in its high nibble and byte 8 the variant in its top two
            // bits, in the byte order the Guid constructor reads.
            bytes[7] = (byte)((bytes[7] & 0x0F) | 0x40);
            bytes[8] = (byte)((bytes[8] & 0x3F) | 0x80);
            return new Guid(bytes);
        }
    }
}
