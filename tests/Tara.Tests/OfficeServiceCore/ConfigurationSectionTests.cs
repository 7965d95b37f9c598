using System.Configuration;
using System.Linq;
using System.Net;
using System.Xml;
using Selnomex.Tara.OfficeServiceCore.Configuration;
using Selnomex.Tara.OfficeServiceCore.Security;
using Xunit;

namespace Tara.Tests.OfficeServiceCore
{
    public class ConfigurationSectionTests
    {
        private static XmlNode Section(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            // The handler is given the section element itself, which is the document's root here.
            return doc.DocumentElement;
        }

        [Fact]
        public void FileConversionSectionReadsEachAdapterWithItsTypesOptionsAndProperties()
        {
            IConfigurationSectionHandler handler = new FileConversionSectionHandler();
            var configs = (FileConversionAdapterConfig[])handler.Create(null, null, Section(
                "<s><adapter class='A.Word, A'>" +
                "<customProperties><oleServer exeName='winword' /></customProperties>" +
                "<conversion type='MSWord.Prepare' /><conversion type='MSWord.PDF' option='saveAsHtml' /><conversion option='saveAsDocx' />" +
                "</adapter><adapter class='A.Excel, A'><conversion type='MSExcel.Prepare' /></adapter></s>"));

            Assert.Equal(new[] { "A.Word, A", "A.Excel, A" }, configs.Select(c => c.AdapterName));
            // A conversion element with both attributes adds to both lists. Each list keeps
            // document order.
            Assert.Equal(new[] { "MSWord.Prepare", "MSWord.PDF" }, configs[0].ConversionTypes);
            Assert.Equal(new[] { "saveAsHtml", "saveAsDocx" }, configs[0].ConversionOptions);
            Assert.Equal("winword", configs[0].CustomProperties.SelectSingleNode("oleServer/@exeName").Value);
            // An adapter with no customProperties gets null, and one with no options gets an empty
            // list.
            Assert.Null(configs[1].CustomProperties);
            Assert.Empty(configs[1].ConversionOptions);
        }

        [Fact]
        public void FileConversionSectionFailsAsAWholeOnAnAdapterWithoutClass()
        {
            IConfigurationSectionHandler handler = new FileConversionSectionHandler();
            // The first adapter is valid, yet the section fails as a whole because of the second.
            Assert.Throws<ConfigurationErrorsException>(() => handler.Create(null, null, Section(
                "<s><adapter class='A.Word, A' /><adapter><conversion type='X' /></adapter></s>")));
        }

        [Fact]
        public void IPFilterSectionGivesFiltersThatAdmitOnlyMatchingClients()
        {
            IConfigurationSectionHandler handler = new IPFilterSectionHandler();
            var filters = (IPFilter[])handler.Create(null, null, Section(
                "<s><IPFilter Address='10.1.0.0' Mask='255.255.0.0' /><IPFilter Address='127.0.0.1' /></s>"));

            Assert.Equal(2, filters.Length);
            Assert.True(filters[0].IsMatch(IPAddress.Parse("10.1.200.7")));
            // An IPv4-mapped IPv6 address is matched as the IPv4 address it carries.
            Assert.True(filters[0].IsMatch(IPAddress.Parse("::ffff:10.1.0.9")));
            Assert.False(filters[0].IsMatch(IPAddress.Parse("10.2.0.1")));
            Assert.True(filters[1].IsMatch(IPAddress.Loopback));
            // Without a Mask only the exact address matches.
            Assert.False(filters[1].IsMatch(IPAddress.Parse("127.0.0.2")));
            // The IPv6 loopback does not match 127.0.0.1.
            Assert.False(filters[1].IsMatch(IPAddress.IPv6Loopback));
        }
    }
}
