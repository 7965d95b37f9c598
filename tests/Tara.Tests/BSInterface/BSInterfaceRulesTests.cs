using System.Xml;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Xunit;

namespace Tara.Tests.BSInterface
{
    public class BSInterfaceRulesTests
    {
        // The texts come from BSIResource.resx; a missing or misnamed resource throws here.
        [Fact]
        public void StatusAndListNamesComeFromTheEmbeddedResource()
        {
            Assert.False(string.IsNullOrEmpty(StatusCodes.GetCommentStatusDescription(StatusCodes.STATUS_COMMENT_ACCEPTED)));
            // The description of the closed status is the entry listed under the rejected code
            // when the list is asked for with true; this assertion pins that pairing.
            Assert.Equal(StatusCodes.GetCommentStatusDescription(StatusCodes.STATUS_COMMENT_CLOSED),
                StatusCodes.GetCommentStatusDescriptionList(true)[StatusCodes.STATUS_COMMENT_REJECTED]);
            Assert.False(string.IsNullOrEmpty(DistLists.GetDistListNameEveryone()));
        }

        [Fact]
        public void RedactionsAreBurntUnlessTheSelectionSaysOtherwise()
        {
            var dto = new DocMarkUpParamsDTO();
            Assert.True(dto.GetIsBurnRedaction());

            var el = new XmlDocument().CreateElement("customSelection");
            dto.CustomSelection = el;
            // An element without a burnAllRedaction attribute still burns; only the attribute set
            // to "false" turns burning off.
            Assert.True(dto.GetIsBurnRedaction());

            el.SetAttribute("burnAllRedaction", "false");
            Assert.False(dto.GetIsBurnRedaction());
        }
    }
}
