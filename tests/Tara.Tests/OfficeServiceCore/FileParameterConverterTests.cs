using System.Linq;
using Selnomex.Tara.OfficeServiceCore.FileConversion;
using Selnomex.Tara.OfficeServiceCore.Service;
using Xunit;

namespace Tara.Tests.OfficeServiceCore
{
    public class FileParameterConverterTests
    {
        [Fact]
        public void ContractsAndFileParametersMapOneToOneInOrder()
        {
            var contracts = new[]
            {
                new FileDataContract { FileID = "1", FileName = "a.doc", FileContent = new byte[] { 1, 2 } },
                new FileDataContract { FileID = null, FileName = "sub/b.png", FileContent = null }
            };

            var parameters = FileParameterConverter.ConvertToOfficeServiceFileParameter(contracts);
            Assert.Equal(new[] { "1", null }, parameters.Select(p => p.FileId));
            Assert.Equal(new[] { "a.doc", "sub/b.png" }, parameters.Select(p => p.FileName));
            Assert.Equal(new byte[] { 1, 2 }, parameters[0].FileData);
            Assert.Null(parameters[1].FileData);

            var back = FileParameterConverter.ConvertToFileDataContract(parameters);
            Assert.Equal(contracts.Select(c => c.FileID + "|" + c.FileName), back.Select(c => c.FileID + "|" + c.FileName));
            Assert.Same(contracts[0].FileContent, back[0].FileContent);
            Assert.Empty(FileParameterConverter.ConvertToFileDataContract(new OfficeServiceFileParameter[0]));
        }
    }
}
