// Stand-in for Microsoft.SharePoint.Client.ClientContext, ClientObject, ClientObjectCollection<T>,
// ClientResult<T> and SharePointOnlineCredentials (SharePoint client object model). As in the real
// model, calls are queued and sent by ExecuteQuery, in order; each is one request to the site's REST
// API (JSON, odata=nometadata) with the context's credentials.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Security;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Microsoft.SharePoint.Client
{
    public class ClientContext
    {
        private readonly List<Action> _queue = new List<Action>();

        public ClientContext(string webFullUrl)
        {
            Url = webFullUrl.TrimEnd('/');
            Web = new Web(this);
        }

        public string Url { get; }
        public ICredentials Credentials { get; set; }
        public Web Web { get; }

        /// <summary>
        /// Queues reading the object's properties (for a collection, its items). A retrieval that
        /// filters a collection (t => t.Where(...)) keeps only the matching items.
        /// </summary>
        public void Load<T>(T clientObject, params Expression<Func<T, object>>[] retrievals) where T : ClientObject
        {
            Enqueue(() =>
            {
                clientObject.Refresh();
                foreach (var retrieval in retrievals)
                {
                    clientObject.Retrieved(retrieval.Compile()(clientObject));
                }
            });
        }

        /// <summary>Sends the queued calls in the order they were made.</summary>
        public void ExecuteQuery()
        {
            var calls = _queue.ToList();
            _queue.Clear();
            foreach (var call in calls)
            {
                call();
            }
        }

        internal void Enqueue(Action call)
        {
            _queue.Add(call);
        }

        /// <summary>
        /// One REST call; <paramref name="path"/> is relative to the site ("_api/web/..."). A DELETE
        /// goes as a POST with X-HTTP-Method, as the REST API asks. Returns the parsed JSON answer,
        /// or null when there is none.
        /// </summary>
        internal JToken Send(string method, string path, JObject body = null)
        {
            var request = Create(method == "DELETE" ? "POST" : method, Url + "/" + path);
            if (method == "DELETE")
            {
                request.Headers["X-HTTP-Method"] = "DELETE";
                request.Headers["IF-MATCH"] = "*";
            }
            var bytes = body == null ? new byte[0] : Encoding.UTF8.GetBytes(body.ToString());
            if (request.Method != "GET")
            {
                request.ContentType = "application/json;odata=nometadata";
                request.ContentLength = bytes.Length;
                using (var requestStream = request.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }
            }
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                var text = reader.ReadToEnd();
                return string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text);
            }
        }

        /// <summary>Reads a file's bytes (<paramref name="path"/> relative to the site).</summary>
        internal byte[] Download(string path)
        {
            using (var response = Create("GET", Url + "/" + path).GetResponse())
            using (var content = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(content);
                return content.ToArray();
            }
        }

        /// <summary>Writes a file straight to its server-relative URL with an HTTP PUT.</summary>
        internal void Upload(string serverRelativeUrl, Stream content, bool overwrite)
        {
            var request = Create("PUT", new Uri(new Uri(Url), serverRelativeUrl).AbsoluteUri);
            if (!overwrite)
            {
                request.Headers["If-None-Match"] = "*";
            }
            using (var requestStream = request.GetRequestStream())
            {
                content.CopyTo(requestStream);
            }
            request.GetResponse().Dispose();
        }

        private HttpWebRequest Create(string method, string url)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.Credentials = Credentials;
            request.Accept = "application/json;odata=nometadata";
            return request;
        }

        internal static string Quote(string value)
        {
            return "'" + Uri.EscapeDataString(value.Replace("'", "''")) + "'";
        }
    }

    public abstract class ClientObject
    {
        protected ClientObject(ClientContext context)
        {
            Context = context;
        }

        internal ClientContext Context { get; }

        /// <summary>REST path of the object, relative to the site.</summary>
        internal abstract string Path { get; }

        internal virtual void Refresh()
        {
            Fill(Context.Send("GET", Path));
        }

        internal abstract void Fill(JToken json);

        internal virtual void Retrieved(object result)
        {
        }

        internal void EnqueueDelete()
        {
            Context.Enqueue(() => Context.Send("DELETE", Path));
        }
    }

    public abstract class ClientObjectCollection<T> : ClientObject, IEnumerable<T>
    {
        private List<T> _items = new List<T>();

        protected ClientObjectCollection(ClientContext context) : base(context)
        {
        }

        public int Count => _items.Count;
        public T this[int index] => _items[index];

        /// <summary>True once the items have been loaded.</summary>
        public bool AreItemsAvailable { get; private set; }

        internal abstract T CreateItem(JToken json);

        internal override void Fill(JToken json)
        {
            _items = json["value"].Select(CreateItem).ToList();
            AreItemsAvailable = true;
        }

        internal override void Retrieved(object result)
        {
            if (result is IEnumerable<T> items && !ReferenceEquals(items, this))
            {
                _items = items.ToList();
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A value that a call fills in when ExecuteQuery sends it.</summary>
    public class ClientResult<T>
    {
        public T Value { get; internal set; }
    }

    /// <summary>
    /// Plain stand-in: the SharePoint Online sign-in is not available here, so the user name and
    /// password are offered to the site as network credentials.
    /// </summary>
    public class SharePointOnlineCredentials : ICredentials
    {
        private readonly NetworkCredential _credential;

        public SharePointOnlineCredentials(string username, SecureString password)
        {
            _credential = new NetworkCredential(username, password);
        }

        public NetworkCredential GetCredential(Uri uri, string authType)
        {
            return _credential;
        }
    }
}
