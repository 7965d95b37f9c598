using System;
using System.IO;
using System.Net;
using System.Net.Http;
using Selnomex.Tara.ServerJsRunner.SelfHost;
using Xunit;

namespace Tara.Tests.ServerJsRunner
{
    public class SelfHostInstanceTests
    {
        [Fact]
        public void ServesFilesUnderTheRootAndAnswersNoContentForMissingOnes()
        {
            var root = Path.Combine(Path.GetTempPath(), "selfhost-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "lib"));
            File.WriteAllText(Path.Combine(root, "lib", "a.js"), "var a = 1;");
            try
            {
                using (var host = new SelfHostInstance(root))
                using (var client = new HttpClient())
                {
                    host.Start();
                    var found = client.GetAsync(host.HostUrl + "/lib/a.js").Result;
                    Assert.Equal(HttpStatusCode.OK, found.StatusCode);
                    Assert.Equal("var a = 1;", found.Content.ReadAsStringAsync().Result);

                    var missing = client.GetAsync(host.HostUrl + "/lib/none.js").Result;
                    Assert.Equal(HttpStatusCode.NoContent, missing.StatusCode);
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
