/*
 * Checks web-application rules that run without a server: AppManager's login-context store,
 * UserLoginSession's post-login redirect, AntiCSRFValidator's origin and referer check, WebUtils
 * query appending, bundle registration, and how the extension control saves and loads settings
 * entries. Requests come from small HttpRequestBase and HttpContextBase subclasses that supply
 * only a URL, headers and parameters. Business services are a RealProxy over the service
 * interface: it answers ListSettings with no rows, records every SaveSettings argument and throws
 * for any other method. A test therefore fails as soon as the code calls another service.
 * Extension forms are built straight from an XML control definition, with reference object 7 and
 * no page lifecycle.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Web;
using System.Web.Optimization;
using System.Web.UI.WebControls;
using System.Xml;
using BundleTransformer.Core.Transformers;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.CommonControls;
using Xunit;

namespace Tara.Tests.TaraWeb
{
    /// <summary>
    /// Holds no shared state; every test builds its own objects, though the bundle test also
    /// changes the static BundleTable.EnableOptimizations.
    /// </summary>
    public class TaraWebRulesTests
    {
        private const string Root = "http://tara.example/site";

        /// <summary>An application manager without business services: the login-context store and URL rules need none.</summary>
        private class StoreOnlyAppManager : AppManager
        {
            /// <summary>
            /// The root passed here is what the redirect test measures return URLs and the fallback
            /// against.
            /// </summary>
            public StoreOnlyAppManager() : base(null, Root) { }
        }

        private class FakeLoginContext : LoginContext
        {
            /// <summary>
            /// Only ContextId, ContextValid and SubjectId carry values; every other member returns
            /// null or zero or is a plain settable property.
            /// </summary>
            public FakeLoginContext(string id, int subjectId) { ContextId = id; SubjectId = subjectId; ContextValid = true; }
            public string ContextId { get; }
            public bool ContextValid { get; set; }
            public int SubjectId { get; }
            public int WorkgroupId => 0;
            public WorkgroupDTO WorkgroupDTO => null;
            public string WorkgroupRole => null;
            public string ComposeRole => null;
            public int HomeWorkgroupId => 0;
            public WorkgroupDTO HomeWorkgroupDTO => null;
            public string HomeWorkgroupRole => null;
            public int MasterLicenseWorkgroupId => 0;
            public WorkgroupDTO MasterLicenseWorkgroupDTO => null;
            public string MasterLicenseWorkgroupRole => null;
            public SubjectDTO SubjectDTO => null;
            public SubjectExtSourceDTO SubjectExtSourceDTO => null;
            public LicenseFileDTO LicenseFileDTO => null;
            public LicenseFileDTO MasterLicenseFileDTO => null;
            public string AuthenticatingSystemConnector => null;
            public AbstractExternalSessionData ExternalSession { get; set; }
            public string UserArg1 => null;
            public string UserArg2 => null;
            public string AuthenticationType => null;
            public HashSet<string> PermissionFlags { get; set; }
            public UserTypeRuntimePermissionDTO UserTypeRuntimePermission => null;
            public object OfflineWebReviewDTOs { get; set; }
            public object OfflineWebReviewIds { get; set; }
            public object OfflineWebCacheTime { get; set; }
        }

        private class FakeRequest : HttpRequestBase
        {
            private readonly Uri _url;
            private readonly NameValueCollection _headers = new NameValueCollection();
            private readonly NameValueCollection _params = new NameValueCollection();
            public FakeRequest(string url) { _url = new Uri(url); }
            /// <summary>
            /// With and Param return the request itself for chaining; setting a name again replaces
            /// its value.
            /// </summary>
            public FakeRequest With(string header, string value) { _headers[header] = value; return this; }
            public FakeRequest Param(string name, string value) { _params[name] = value; return this; }
            public override Uri Url => _url;
            public override NameValueCollection Headers => _headers;
            /// <summary>
            /// The indexer reads only the values added with Param, which is how ReturnUrl reaches
            /// the redirect code.
            /// </summary>
            public override string this[string key] => _params[key];
        }

        private class FakeContext : HttpContextBase
        {
            private readonly HttpRequestBase _request;
            public FakeContext(HttpRequestBase request) { _request = request; }
            /// <summary>
            /// Supplies only Request; other members keep HttpContextBase's base behaviour, which
            /// throws NotImplementedException.
            /// </summary>
            public override HttpRequestBase Request => _request;
        }

        [Fact]
        public void LoginContextStoreFindsStoredContextsAndRefusesUnknownOrExpiredOnes()
        {
            var appMgr = new StoreOnlyAppManager();
            var lc = new FakeLoginContext("ctx-1", 7);
            appMgr.StoreLoginContext(null, lc);

            // The third argument decides a miss: true throws, false returns null.
            Assert.Same(lc, appMgr.FindLoginContext(null, "ctx-1", true));
            Assert.Null(appMgr.FindLoginContext(null, "ctx-2", false));
            var ex = Assert.Throws<TaraUserException>(() => appMgr.FindLoginContext(null, "ctx-2", true));
            Assert.Equal(TaraUserExceptionCode.INVALID_LOGIN_CONTEXT, ex.ExceptionCode);

            // An expired context is dropped from the store on the next lookup.
            lc.ContextValid = false;
            Assert.Null(appMgr.FindLoginContext(null, "ctx-1", false));
            // WebLoginContexts is the store itself, keyed by context id.
            Assert.False(appMgr.WebLoginContexts.ContainsKey("ctx-1"));

            var other = new FakeLoginContext("ctx-3", 8);
            appMgr.StoreLoginContext(null, other);
            // RemoveLoginContext deletes by id alone, after which lookups miss.
            appMgr.RemoveLoginContext(null, "ctx-3");
            Assert.Null(appMgr.FindLoginContext(null, "ctx-3", false));
        }

        [Fact]
        public void PostLoginRedirectKeepsOnlyReturnUrlsOfThisSite()
        {
            var appMgr = new StoreOnlyAppManager();
            appMgr.StoreLoginContext(null, new FakeLoginContext("ctx-1", 7));
            // The store wraps each stored context in a UserLoginSession, which is what builds the
            // redirect.
            UserLoginSession uls = appMgr.WebLoginContexts["ctx-1"];
            // Fallback target: the site root plus the first routable page.
            string fallback = Root + "/" + appMgr.RoutablePages[0];
            Func<string, string> redirectFor = returnUrl =>
                uls.GetPostLoginRedirectUrl(new FakeContext(new FakeRequest(Root + "/Public/LoginPage.aspx").Param("ReturnUrl", returnUrl)));

            // A root-relative path under /site and an absolute URL under the site root come back
            // unchanged, query included.
            Assert.Equal("/site/Main/Inbox.aspx?x=1", redirectFor("/site/Main/Inbox.aspx?x=1"));
            Assert.Equal(Root + "/reviews/12", redirectFor(Root + "/reviews/12"));
            // A missing value, another host, a scheme-relative //host and a path outside /site all
            // get the fallback.
            Assert.Equal(fallback, redirectFor(null));
            Assert.Equal(fallback, redirectFor("http://evil.example/site/Main/Inbox.aspx"));
            Assert.Equal(fallback, redirectFor("//evil.example/x"));
            Assert.Equal(fallback, redirectFor("/other/Main/Inbox.aspx"));
        }

        [Fact]
        public void CsrfOriginCheckAcceptsOnlyTheSiteOriginAndFallsBackToReferer()
        {
            // The expected origin is the request URL's own scheme and host, so an Origin with the
            // http form of the same host is refused.
            var validator = new AntiCSRFValidator(true, false);
            const string url = "https://tara.example/site/api/reviews/save";

            validator.ValidateRequest(new FakeRequest(url).With("Origin", "https://tara.example"));
            // An Origin of null falls back to the Referer, which passes when it lies on the site's
            // origin.
            validator.ValidateRequest(new FakeRequest(url).With("Origin", "null").With("Referer", "https://tara.example/site/Main/Inbox.aspx"));
            Assert.Throws<TaraException>(() => validator.ValidateRequest(new FakeRequest(url).With("Origin", "https://evil.example")));
            Assert.Throws<TaraException>(() => validator.ValidateRequest(new FakeRequest(url).With("Origin", "http://tara.example")));
            // A wrong origin is not saved by a matching referer.
            Assert.Throws<TaraException>(() => validator.ValidateRequest(new FakeRequest(url).With("Origin", "https://evil.example").With("Referer", url)));
            // With neither header present, the request is refused.
            Assert.Throws<TaraException>(() => validator.ValidateRequest(new FakeRequest(url)));
        }

        [Fact]
        public void AppendedQueryValuesStartTheQueryWhenTheUrlHasNone()
        {
            var values = new Dictionary<string, string> { { "vid", "12" }, { "reviewid", "5" } };

            // With no ? in the URL and an empty query, the first value opens the query with ?; a
            // given query a=1 comes first; a URL that already has a query gets the values after &.
            Assert.Equal("../Review/LoadDocumentClassic.aspx?vid=12&reviewid=5", WebUtils.AppendQueryString("../Review/LoadDocumentClassic.aspx", "", values));
            Assert.Equal("../Review/LoadDocumentClassic.aspx?a=1&vid=12&reviewid=5", WebUtils.AppendQueryString("../Review/LoadDocumentClassic.aspx", "a=1", values));
            Assert.Equal("../Main/Default.aspx?action=endreview&vid=12&reviewid=5", WebUtils.AppendQueryString("../Main/Default.aspx?action=endreview", string.Empty, values));
        }

        [Fact]
        public void BundleListsKeepOverrideOrderAndPassStylesThroughTheStyleTransformer()
        {
            var bundles = new BundleCollection();
            // The second argument sets BundleTable.EnableOptimizations, a static setting that the
            // end of this test turns off again.
            BundleConfig.RegisterBundles(bundles, true, false);

            List<string> content = bundles.GetBundleFor("~/Dynamic/ContentCSS").IncludedPaths.ToList();
            // The site's own sheets come after the libraries they override.
            Assert.True(content.IndexOf("~/ReviewMVC/Content/css/bootstrap.css") < content.IndexOf("~/ReviewMVC/Content/css/pr.bootstrap.css"));
            Assert.True(content.IndexOf("~/ReviewMVC/Content/css/pr.bootstrap.css") < content.IndexOf("~/ReviewMVC/Content/css/site.css"));

            // Every registered bundle is checked: a StyleBundle must carry a StyleTransformer and
            // no other bundle may.
            foreach (Bundle bundle in bundles)
            {
                bool styled = bundle.Transforms.OfType<StyleTransformer>().Any();
                Assert.Equal(bundle is StyleBundle, styled);
            }
            Assert.True(BundleTable.EnableOptimizations);
            BundleConfig.RegisterBundles(bundles, false, false);
            Assert.False(BundleTable.EnableOptimizations);
        }

        /// <summary>The business services as far as a control set's save calls them: no stored entry, every save kept.</summary>
        private class SettingsServices : RealProxy
        {
            public readonly List<SettingsDTO> Saved = new List<SettingsDTO>();

            /// <summary>
            /// RealProxy takes the proxied type; GetTransparentProxy then yields an object that
            /// casts to BSInterface and routes every call to Invoke.
            /// </summary>
            public SettingsServices() : base(typeof(Selnomex.Tara.BSInterface.BSInterface)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // SaveSettings keeps its second argument, the DTO; ListSettings returns an empty
                // array, so every entry looks unstored; any other method throws
                // NotSupportedException carrying its name.
                if (call.MethodName == "SaveSettings")
                {
                    Saved.Add((SettingsDTO)call.Args[1]);
                }
                else if (call.MethodName != "ListSettings")
                {
                    throw new NotSupportedException(call.MethodName);
                }
                object ret = call.MethodName == "ListSettings" ? new SettingsDTO[0] : null;
                // ReturnMessage with no out arguments carries the return value, null for
                // SaveSettings, back through the proxy.
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
        }

        private class ServicesPage : TaraPage
        {
            /// <summary>
            /// Sets the protected service and login-context fields directly, so no page request or
            /// lifecycle is needed.
            /// </summary>
            public ServicesPage(Selnomex.Tara.BSInterface.BSInterface services) { _bsMgr = services; _loginContext = new FakeLoginContext("ctx-1", 7); }
            protected override void PageLoadEvent(object sender, EventArgs e) { }
        }

        private class ExtensionForm : TaraWebExtensionControl
        {
            /// <summary>
            /// Fills the protected fields directly: the definition's root element, reference object
            /// 7, the page and the mode, which defaults to EDIT.
            /// </summary>
            public ExtensionForm(string definition, TaraPage page, string mode = "EDIT")
            {
                var doc = new XmlDocument();
                doc.LoadXml(definition);
                _controlElement = doc.DocumentElement;
                _RefObjectID = 7;
                _taraPage = page;
                _mode = mode;
            }
        }

        [Fact]
        public void ExtensionFormSavesOnlyTheEntriesOfItsTextBoxesAndLists()
        {
            var services = new SettingsServices();
            var form = new ExtensionForm("<controlSetGroup><controlSet><customProperties>"
                + "<control name=\"project\"><persistence entryName=\"Project\" attribute=\"StringParam1\"/></control>"
                + "<control name=\"budget\"><persistence entryName=\"Budget\" attribute=\"StringParam2\"/></control>"
                + "</customProperties></controlSet></controlSetGroup>",
                new ServicesPage((Selnomex.Tara.BSInterface.BSInterface)services.GetTransparentProxy()));
            // The budget control is defined but not on the form.
            form.Controls.Add(new TextBox { ID = "project", Text = "Apollo" });

            // Controls are matched to definitions by ID. The missing budget control yields no
            // save, and the one save carries the entry name, the form's reference object 7 and the
            // value in the attribute its persistence names.
            form.SaveValues(null);

            SettingsDTO saved = Assert.Single(services.Saved);
            Assert.Equal("Project", saved.EntryName);
            Assert.Equal(7, saved.RefObjectId);
            Assert.Equal("Apollo", saved.StringParam1);
        }

        [Fact]
        public void ExtensionFormSavesTheOtherEntriesAndReportsTextThatIsNotANumberOrDate()
        {
            var services = new SettingsServices();
            var form = new ExtensionForm("<controlSetGroup><controlSet><customProperties>"
                + "<control name=\"budget\"><persistence entryName=\"Budget\" attribute=\"IntParam1\"/></control>"
                + "<control name=\"start\"><persistence entryName=\"Start\" attribute=\"DateParam1\"/></control>"
                + "<control name=\"project\"><persistence entryName=\"Project\" attribute=\"StringParam1\"/></control>"
                + "</customProperties></controlSet></controlSetGroup>",
                new ServicesPage((Selnomex.Tara.BSInterface.BSInterface)services.GetTransparentProxy()));
            form.Controls.Add(new TextBox { ID = "budget", Text = "lots" });
            form.Controls.Add(new TextBox { ID = "start", Text = "someday" });
            form.Controls.Add(new TextBox { ID = "project", Text = "Apollo" });

            // budget must parse as a number for IntParam1 and start as a date for DateParam1. Both
            // fail, but the exception comes only after the remaining entry is handled, and its
            // message names both entries.
            var ex = Assert.Throws<TaraUserException>(() => form.SaveValues(null));

            Assert.Equal(TaraUserExceptionCode.INVALID_VALUE, ex.ExceptionCode);
            Assert.Contains("Budget", ex.UserMessage);
            Assert.Contains("Start", ex.UserMessage);
            // The entry after the bad ones is still saved; the bad ones keep their stored values.
            SettingsDTO saved = Assert.Single(services.Saved);
            Assert.Equal("Project", saved.EntryName);
            Assert.Equal("Apollo", saved.StringParam1);
        }

        [Fact]
        public void ExtensionFormInitializedWithoutDefinitionSavesNothing()
        {
            var services = new SettingsServices();
            var page = new ServicesPage((Selnomex.Tara.BSInterface.BSInterface)services.GetTransparentProxy());
            var form = new ExtensionForm("<controlSetGroup/>", page);
            // An empty controlSetGroup defines no controls, so the initialized form has nothing to
            // save.
            form.Initialize(null, null, page, null, "EDIT", 7);

            form.SaveValues(null);

            Assert.Empty(services.Saved);
        }

        [Fact]
        public void ExtensionFormOutsideEditModeDisablesFieldsWithNoStoredRow()
        {
            var services = new SettingsServices();
            var form = new ExtensionForm("<controlSetGroup><controlSet><customProperties>"
                + "<control name=\"project\"><persistence entryName=\"Project\" attribute=\"StringParam1\"/></control>"
                + "</customProperties></controlSet></controlSetGroup>",
                new ServicesPage((Selnomex.Tara.BSInterface.BSInterface)services.GetTransparentProxy()), "VIEW");
            var project = new TextBox { ID = "project", Text = "Apollo" };
            // After the control is added, the non-public, parameterless LoadValues is reached
            // through reflection with no arguments; it asks ListSettings, which returns no rows.
            form.Controls.Add(project);

            // No row is stored for the entry, so the field keeps its markup value.
            typeof(TaraWebExtensionControl).GetMethod("LoadValues", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, null);

            // In VIEW mode, a control with no stored row is disabled.
            Assert.False(project.Enabled);
            Assert.Equal("Apollo", project.Text);
        }
    }
}
