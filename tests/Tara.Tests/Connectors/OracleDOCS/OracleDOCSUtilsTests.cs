/*
 * Checks how the connector packs an app link id, a token and a document URL into one value without
 * semicolons and unpacks it again, and how a configured service address becomes the REST base.
 */
using Selnomex.Tara.OracleDOCSSystemConnector;
using Xunit;

namespace Tara.Tests.Connectors.OracleDOCS
{
    public class OracleDOCSUtilsTests
    {
        [Fact]
        public void AppLinkTravelsAsOneArgumentAndComesBackAsIdTokenUrl()
        {
            // The token itself contains a semicolon, so packing must hide every separator.
            // Decoding joins the three parts back together with semicolons.
            string packed = OracleDOCSUtils.CreateAppLink("AL1", "tok;en", "https://docs.example.com/documents/fileview/D1/_a.docx");

            Assert.DoesNotContain(";", packed);
            Assert.Equal("AL1;tok;en;https://docs.example.com/documents/fileview/D1/_a.docx", OracleDOCSUtils.DecodeAppLink(packed));
            // Empty and null input both decode to null.
            Assert.Null(OracleDOCSUtils.DecodeAppLink(""));
            Assert.Null(OracleDOCSUtils.DecodeAppLink(null));
        }

        /// <summary>
        /// A missing scheme gets https, surrounding spaces are trimmed, a trailing slash is
        /// dropped, and /documents/api is appended only when it is not already there.
        /// </summary>
        [Theory]
        [InlineData("docs.example.com/", "https://docs.example.com/documents/api")]
        [InlineData("http://127.0.0.1:8712", "http://127.0.0.1:8712/documents/api")]
        [InlineData(" https://docs.example.com/documents/api/ ", "https://docs.example.com/documents/api")]
        public void ServiceInstanceAddressBecomesRestBase(string configured, string expected)
        {
            Assert.Equal(expected, OracleDOCSUtils.FormatDNS(configured));
        }
    }
}
