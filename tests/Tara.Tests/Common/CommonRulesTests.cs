/*
 * Pins the behaviour of shared helpers: XML character filtering, quoted-printable encoding,
 * version comparison, thread culture switching, AES-256 password encryption, file name sanitizing
 * and truncation, reading a stream that cannot seek, and ISO 8601 date round trips. The tests are
 * independent of each other. The culture test changes the current thread's cultures only inside
 * using blocks, and disposing each block restores them. The Gzip helper builds compressed bytes so
 * that a GZipStream can serve as the non-seekable input.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Xunit;

namespace Tara.Tests.Common
{
    public class CommonRulesTests
    {
        [Fact]
        public void FilterInvalidCharsBlanksCharsXmlCannotHoldInTextAndAttributes()
        {
            // Worked: U+0001 and the lone surrogate U+D800 each become a space, while tab, CR and
            // LF stay, giving "a b\tc\r\n d".
            Assert.Equal("a b\tc\r\n d", XmlUtils.FilterInvalidChars("a\u0001b\tc\r\n\uD800d"));
            var clean = "plain text";
            // Input with nothing to filter comes back as the same string instance, not a copy.
            Assert.Same(clean, XmlUtils.FilterInvalidChars(clean));

            var doc = new XmlDocument();
            doc.LoadXml("<p title=\"x\">y</p>");
            doc.DocumentElement.SetAttribute("title", "x\u0008");
            doc.DocumentElement.FirstChild.Value = "y\uFFFF";
            // The document overload edits attributes and text nodes in place; U+0008 and U+FFFF
            // both become spaces.
            XmlUtils.FilterInvalidChars(doc);
            Assert.Equal("x ", doc.DocumentElement.GetAttribute("title"));
            Assert.Equal("y ", doc.DocumentElement.InnerText);
        }

        [Fact]
        public void QuotedPrintableEncodesReservedBytesAndKeepsLinesWithinLimit()
        {
            // Worked: "=" becomes =3D, the space =20 and a lone CR =0D, while the CRLF pair stays
            // a line break.
            Assert.Equal("a=3Db=20c\r\nd=0De", QuotedPrintable.Encode(Encoding.ASCII.GetBytes("a=b c\r\nd\re"), Encoding.ASCII));

            var encoded = QuotedPrintable.Encode(Encoding.ASCII.GetBytes(new string('x', 200)), Encoding.ASCII);
            // 200 bytes cannot fit in one 76-character line, so soft breaks are inserted; removing
            // each "=\r\n" gives back the input.
            Assert.All(encoded.Split(new[] { "\r\n" }, StringSplitOptions.None), line => Assert.True(line.Length <= 76));
            Assert.Equal(new string('x', 200), encoded.Replace("=\r\n", ""));
        }

        [Fact]
        public void CompareVersionStringsComparesPartsAsNumbers()
        {
            Assert.Equal(0, Utils.CompareVersionStrings("4.2.0", "4.2.0"));
            Assert.Equal(1, Utils.CompareVersionStrings("4.2.1", "4.2.0"));
            // Parts compare as numbers: 10 beats 9, though "10" sorts before "9" as text.
            Assert.Equal(1, Utils.CompareVersionStrings("10.0.0", "9.9.9"));
            Assert.Equal(-1, Utils.CompareVersionStrings("4.1.9", "4.2.0"));
        }

        [Fact]
        public void CultureSwitchFallsBackToTheDefaultCultureAndRestoresOnDispose()
        {
            var config = new CultureConfigDTO
            {
                DefaultCultureName = "de-DE",
                Cultures = new[] { new CultureDTO { CultureName = "de-DE" }, new CultureDTO { CultureName = "fr" } }
            };
            var before = Thread.CurrentThread.CurrentUICulture;

            using (CultureSwitch.SetThreadCulture("fr", config))
            {
                // The neutral "fr" becomes the UI culture, while the formatting culture is the
                // specific fr-FR.
                Assert.Equal("fr", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentCulture.Name);
            }
            Assert.Equal(before, Thread.CurrentThread.CurrentUICulture);

            // A culture outside the configured list, "Auto" and null all fall back to
            // DefaultCultureName.
            foreach (var name in new[] { "it-IT", "Auto", null })
            {
                using (CultureSwitch.SetThreadCulture(name, config))
                {
                    Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
                }
            }

            // With EnforceDefaultCulture set, even a listed culture gives way to the default.
            config.EnforceDefaultCulture = true;
            using (CultureSwitch.SetThreadCulture("fr", config))
            {
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
            }
        }

        [Fact]
        public void CryptoAes256DecryptsOnlyWithTheSamePassword()
        {
            var salt = new byte[8];
            var encrypted = CryptoAes256.Encrypt("secret-password", "key-1", salt);

            // Two encryptions with the same password, key and salt must differ, so each call's
            // output varies.
            Assert.NotEqual(encrypted, CryptoAes256.Encrypt("secret-password", "key-1", salt));
            Assert.Equal("secret-password", CryptoAes256.Decrypt(encrypted, "key-1", salt));
            string wrong = null;
            // Decrypting with the wrong key may throw CryptographicException or return other text;
            // either way the password must not come back.
            try
            {
                wrong = CryptoAes256.Decrypt(encrypted, "key-2", salt);
            }
            catch (CryptographicException)
            {
            }
            Assert.NotEqual("secret-password", wrong);
        }

        [Fact]
        public void FileUtilsMakesSafeFileNamesAndReadsStreamsThatCannotSeek()
        {
            // Each of ':', '/' and '?' becomes '_', and the space stays.
            Assert.Equal("Q1_ plan_draft_.docx", FileUtils.SanitizeFileName("Q1: plan/draft?.docx"));
            // Worked: at most 10 characters with the extension kept, so "long-" (5) plus ".docx"
            // (5); a name already 10 long is left unchanged.
            Assert.Equal("long-.docx", FileUtils.TruncateFileName("long-report.docx", 10));
            Assert.Equal("short.docx", FileUtils.TruncateFileName("short.docx", 10));

            using (var zip = new System.IO.Compression.GZipStream(new MemoryStream(Gzip(new byte[] { 1, 2, 3 })), System.IO.Compression.CompressionMode.Decompress))
            {
                // GZipStream can neither seek nor report a length, so StreamToByteArray has to
                // read until the stream ends.
                Assert.Equal(new byte[] { 1, 2, 3 }, FileUtils.StreamToByteArray(zip));
            }
        }

        [Fact]
        public void FormatDateISO8601WritesAnXmlDateTimeThatParsesBack()
        {
            var date = new DateTime(2024, 3, 5, 14, 30, 0);
            var text = Utils.FormatDateISO8601(date);
            // The text must parse as an XML dateTime whose clock time equals the input, and
            // ParseDateISO8601 must read the same value back.
            Assert.Equal(date, XmlConvert.ToDateTimeOffset(text).DateTime);
            Assert.Equal(date, Utils.ParseDateISO8601(text, DateTime.MinValue));
        }

        private static byte[] Gzip(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                // The GZipStream is disposed before ToArray so that the compressed data and its
                // trailer are in the buffer.
                using (var gzip = new System.IO.Compression.GZipStream(output, System.IO.Compression.CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }
    }
}
