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
                    var srv = (System.Web.Http.HttpServer)typeof(SelfHostInstance).GetProperty("HostServer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(host);
                    srv.Configuration.IncludeErrorDetailPolicy = System.Web.Http.IncludeErrorDetailPolicy.Always;
                    host.Start();
                    try {
                    var sel = (System.Web.Http.Dispatcher.IHttpControllerSelector)srv.Configuration.Services.GetService(typeof(System.Web.Http.Dispatcher.IHttpControllerSelector));
                    Console.Error.WriteLine("DIAG map: " + string.Join(",", sel.GetControllerMapping().Keys));
                    foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) if (a.FullName.Contains("Web.Http") || a.FullName.Contains("ServerJs")) Console.Error.WriteLine("DIAG loaded " + a.FullName + " @ " + (a.IsDynamic ? "dyn" : a.Location));
                    var ct = typeof(SelfHostController);
                    Console.Error.WriteLine("DIAG ctl vis=" + ct.IsVisible + " assignable=" + typeof(System.Web.Http.Controllers.IHttpController).IsAssignableFrom(ct) + " baseasm=" + ct.BaseType.Assembly.Location + " ihc=" + typeof(System.Web.Http.Controllers.IHttpController).Assembly.Location);
                    var ar = (System.Web.Http.Dispatcher.IAssembliesResolver)srv.Configuration.Services.GetService(typeof(System.Web.Http.Dispatcher.IAssembliesResolver));
                    Console.Error.WriteLine("DIAG resolver " + ar.GetType() + " has018=" + System.Linq.Enumerable.Any(ar.GetAssemblies(), x => x == ct.Assembly) + " n=" + ar.GetAssemblies().Count);
                    var tr = (System.Web.Http.Dispatcher.IHttpControllerTypeResolver)srv.Configuration.Services.GetService(typeof(System.Web.Http.Dispatcher.IHttpControllerTypeResolver));
                    Console.Error.WriteLine("DIAG types " + string.Join(",", System.Linq.Enumerable.Select(tr.GetControllerTypes(ar), x => x.FullName)));
                    foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) { try { a.GetTypes(); } catch (Exception e) { Console.Error.WriteLine("DIAG asm " + a.FullName + " " + e.GetType().Name); } }
                    } catch (Exception e) { Console.Error.WriteLine("DIAG ex " + e); }
                    var found = client.GetAsync(host.HostUrl + "/lib/a.js").Result;
                    Console.Error.WriteLine("DIAG " + host.HostUrl + " " + found.StatusCode + " " + found.Content.ReadAsStringAsync().Result + " " + string.Join(",", System.Linq.Enumerable.Select(found.Headers, h => h.Key + "=" + string.Join(";", h.Value))));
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
