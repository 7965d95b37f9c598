using System;
using System.IO;
using Selnomex.Tara.ServerJsRunner;
using Selnomex.Tara.ServerJsRunner.SelfHost;
using Xunit;

namespace Tara.Tests.ServerJsRunner
{
    public class TinyMceRoundtripRunnerTests : IDisposable
    {
        // init fetches a file from the self host (or reports the given error); roundtrip appends it.
        private const string ServerJs = @"let probe = null;
module.exports = {
  init: function (callback, hostUrl) {
    if (process.env.TARA_TEST_INIT_ERROR) { callback(null, process.env.TARA_TEST_INIT_ERROR); return; }
    fetch(hostUrl + '/probe.txt').then(r => r.text()).then(t => { probe = t; callback(null, ''); }, e => callback(null, String(e)));
  },
  roundtrip: function (callback, html) { callback(null, html + probe); }
};";

        private readonly string _configDir = Path.Combine(Path.GetTempPath(), "roundtrip-" + Guid.NewGuid().ToString("N"));

        public TinyMceRoundtripRunnerTests()
        {
            Directory.CreateDirectory(Path.Combine(_configDir, "JavaScript", "RoundTrip"));
            Directory.CreateDirectory(Path.Combine(_configDir, "JavaScript", "Copied"));
            File.WriteAllText(Path.Combine(_configDir, "JavaScript", "RoundTrip", "Server.js"), ServerJs);
            File.WriteAllText(Path.Combine(_configDir, "JavaScript", "Copied", "probe.txt"), "<!--served-->");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("TARA_TEST_INIT_ERROR", null);
            Directory.Delete(_configDir, true);
        }

        [Fact]
        public void RoundtripRunsTheScriptThatInitLoadedFromTheSelfHost()
        {
            using (var host = new SelfHostInstance(Path.Combine(_configDir, "JavaScript", "Copied")))
            {
                host.Start();
                using (var runner = new TinyMceRoundtripRunner(_configDir, host))
                {
                    Assert.Equal("<p>x</p><!--served-->", runner.Roundtrip("<p>x</p>"));
                }
            }
        }

        [Fact]
        public void InitErrorTextFailsConstruction()
        {
            Environment.SetEnvironmentVariable("TARA_TEST_INIT_ERROR", "editor did not load");
            using (var host = new SelfHostInstance(_configDir))
            {
                var ex = Assert.Throws<Exception>(() => new TinyMceRoundtripRunner(_configDir, host));
                Assert.Equal("editor did not load", ex.Message);
            }
        }
    }
}
