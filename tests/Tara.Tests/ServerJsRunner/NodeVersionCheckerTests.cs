using Selnomex.Tara.ServerJsRunner;
using Xunit;

namespace Tara.Tests.ServerJsRunner
{
    public class NodeVersionCheckerTests
    {
        private class MissingNodeChecker : NodeVersionChecker
        {
            protected override string NodeCommand => "no-such-node-executable";
        }

        [Fact]
        public void ReportsTheInstalledVersionOrAbsenceWithoutThrowing()
        {
            var present = new NodeVersionChecker().GetVersion();
            Assert.True(present.isPresent);
            Assert.StartsWith("v", present.version);

            var missing = new MissingNodeChecker().GetVersion();
            Assert.False(missing.isPresent);
            Assert.Equal(string.Empty, missing.version);
        }
    }
}
