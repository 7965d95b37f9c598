/*
 * Checks that pretty-printing an XML document into a stream the caller owns writes the markup and
 * does not close that stream.
 */
using System.IO;
using System.Text;
using System.Xml;
using Selnomex.Tara.Common;
using Xunit;

namespace Tara.Tests.Common
{
    public class XmlUtilsTests
    {
        [Fact]
        public void PrettyPrintToStreamLeavesTheCallersStreamOpen()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<a><b>x</b></a>");
            using (var ms = new MemoryStream())
            {
                XmlUtils.PrettyPrint(doc, ms, Encoding.UTF8);
                // A disposed MemoryStream reports CanRead as false, so this shows that PrettyPrint
                // left the stream open.
                Assert.True(ms.CanRead);
                Assert.Contains("<b>x</b>", Encoding.UTF8.GetString(ms.ToArray()));
            }
        }
    }
}
