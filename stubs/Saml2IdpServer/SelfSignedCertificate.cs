// Part of the SAML 2.0 identity provider stand-in: makes the X.509 certificate for the signing key
// pair made at start. Mono has no CertificateRequest, so the DER of a version 3 self-signed
// certificate (sha256WithRSAEncryption) is written here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Saml2IdpServer
{
    public static class SelfSignedCertificate
    {
        private const string RsaEncryption = "1.2.840.113549.1.1.1";
        private const string Sha256WithRsa = "1.2.840.113549.1.1.11";
        private const string CommonName = "2.5.4.3";

        public static X509Certificate2 Create(RSA key, string subject, DateTime notBefore, DateTime notAfter)
        {
            RSAParameters p = key.ExportParameters(false);
            byte[] name = Seq(Set(Seq(Oid(CommonName), Tlv(0x0C, Encoding.UTF8.GetBytes(subject)))));
            byte[] algorithm = Seq(Oid(Sha256WithRsa), new byte[] { 0x05, 0x00 });
            byte[] publicKey = Seq(Seq(Oid(RsaEncryption), new byte[] { 0x05, 0x00 }),
                BitString(Seq(Integer(p.Modulus), Integer(p.Exponent))));
            byte[] serial = new byte[8];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(serial);
            }
            byte[] tbs = Seq(
                Tlv(0xA0, Integer(new byte[] { 2 })),
                Integer(serial),
                algorithm,
                name,
                Seq(Time(notBefore), Time(notAfter)),
                name,
                publicKey);
            byte[] signature = key.SignData(tbs, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return new X509Certificate2(Seq(tbs, algorithm, BitString(signature)));
        }

        private static byte[] Tlv(byte tag, byte[] content)
        {
            List<byte> result = new List<byte> { tag };
            if (content.Length < 0x80)
            {
                result.Add((byte)content.Length);
            }
            else
            {
                byte[] length = BitConverter.GetBytes(content.Length).Reverse().SkipWhile(b => b == 0).ToArray();
                result.Add((byte)(0x80 | length.Length));
                result.AddRange(length);
            }
            result.AddRange(content);
            return result.ToArray();
        }

        private static byte[] Seq(params byte[][] items)
        {
            return Tlv(0x30, items.SelectMany(i => i).ToArray());
        }

        private static byte[] Set(params byte[][] items)
        {
            return Tlv(0x31, items.SelectMany(i => i).ToArray());
        }

        /// <summary>An unsigned big-endian number as a DER INTEGER.</summary>
        private static byte[] Integer(byte[] value)
        {
            byte[] trimmed = value.SkipWhile(b => b == 0).DefaultIfEmpty((byte)0).ToArray();
            return Tlv(0x02, trimmed[0] >= 0x80 ? new byte[] { 0 }.Concat(trimmed).ToArray() : trimmed);
        }

        private static byte[] BitString(byte[] value)
        {
            return Tlv(0x03, new byte[] { 0 }.Concat(value).ToArray());
        }

        private static byte[] Time(DateTime time)
        {
            return Tlv(0x17, Encoding.ASCII.GetBytes(time.ToUniversalTime().ToString("yyMMddHHmmss") + "Z"));
        }

        private static byte[] Oid(string oid)
        {
            int[] arcs = oid.Split('.').Select(int.Parse).ToArray();
            MemoryStream ms = new MemoryStream();
            ms.WriteByte((byte)(arcs[0] * 40 + arcs[1]));
            foreach (int arc in arcs.Skip(2))
            {
                List<byte> base128 = new List<byte> { (byte)(arc & 0x7F) };
                for (int rest = arc >> 7; rest > 0; rest >>= 7)
                {
                    base128.Insert(0, (byte)(0x80 | (rest & 0x7F)));
                }
                ms.Write(base128.ToArray(), 0, base128.Count);
            }
            return Tlv(0x06, ms.ToArray());
        }
    }
}
