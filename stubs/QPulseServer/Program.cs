// Stand-in for a Q-Pulse server's web services as the Q-Pulse connector calls them: Core.svc
// (AvailableConnections, Authenticate, GetPeople) and Document.svc (GetDocumentByRevisionID,
// DocumentCheckOut, DocumentCheckIn) over SOAP 1.1 with data-contract shapes (members in
// alphabetical order, faults with a ServiceFault detail), and Attachment.ashx (POST with the
// Operation, ObjectType, Token, ObjectID headers: Download by AttachmentFileName, Update by
// AttItemID with a multipart "file" part).
// Usage: mono QPulseServer.exe <port> <data folder> [seed file]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace QPulseServer
{
    public class ServiceFault : Exception
    {
        public readonly string FaultCode;

        public ServiceFault(string faultCode, string message) : base(message)
        {
            FaultCode = faultCode;
        }
    }

    /// <summary>An Attachment.ashx answer other than 200.</summary>
    public class HttpError : Exception
    {
        public readonly int Status;

        public HttpError(int status, string message) : base(message)
        {
            Status = status;
        }
    }

    public static class Program
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Qp = "http://www.qpulse.com/QPulseWebServices/v1.2/";
        private static readonly XNamespace Arrays = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        private static Store _store;
        private static readonly Dictionary<string, int> Tokens = new Dictionary<string, int>();

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: QPulseServer.exe <port> <data folder> [seed file]");
                return 2;
            }

            _store = new Store(args[1], args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.xml"));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("Q-Pulse stand-in on http://127.0.0.1:" + args[0] + "/ (data " + Path.GetFullPath(args[1]) + ")");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(_ =>
                {
                    string path = context.Request.Url.AbsolutePath;
                    lock (_store.Lock)
                    {
                        if (path.EndsWith("/Attachment.ashx", StringComparison.OrdinalIgnoreCase))
                            HandleAttachment(context);
                        else
                            HandleSoap(context);
                    }
                });
            }
        }

        private static void Answer(HttpListenerContext context, int status, string contentType, byte[] body, string log)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + log + " -> " + status);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        #region SOAP

        private static void HandleSoap(HttpListenerContext context)
        {
            XElement body;
            int status = 200;
            string op = "?";
            try
            {
                XElement operation = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                op = operation.Name.LocalName;
                body = new XElement(Qp + (op + "Response"), new XAttribute(XNamespace.Xmlns + "i", Xsi), Dispatch(op, operation));
            }
            catch (ServiceFault fault)
            {
                status = 500;
                body = new XElement(Soap + "Fault",
                    new XElement("faultcode", "s:Client"),
                    new XElement("faultstring", fault.Message),
                    new XElement("detail",
                        new XElement(Qp + "ServiceFault", new XAttribute(XNamespace.Xmlns + "i", Xsi),
                            new XElement(Qp + "FaultCode", fault.FaultCode),
                            new XElement(Qp + "Message", fault.Message))));
            }
            catch (Exception ex)
            {
                status = 500;
                body = new XElement(Soap + "Fault", new XElement("faultcode", "s:Server"), new XElement("faultstring", ex.Message));
            }

            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap), new XElement(Soap + "Body", body));
            Answer(context, status, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting)), op);
        }

        private static string Arg(XElement op, string name) => op.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value;

        private static XElement Result(string op, params object[] content) => new XElement(Qp + (op + "Result"), content);

        private static object Dispatch(string op, XElement request)
        {
            switch (op)
            {
                case "AvailableConnections":
                    return Result(op, new XAttribute(XNamespace.Xmlns + "a", Arrays), _store.State.Databases.Select(d => new XElement(Arrays + "string", d)));
                case "Authenticate":
                    return Result(op, Authenticate(Arg(request, "userName"), Arg(request, "password"), Arg(request, "database")));
                case "GetPeople":
                    return Result(op, GetPeople(Arg(request, "token"), bool.Parse(Arg(request, "showUsersOnly")), bool.Parse(Arg(request, "showArchived"))));
                case "GetDocumentByRevisionID":
                    return Result(op, DocumentXml(FindRevision(Arg(request, "token"), Arg(request, "documentRevisionID"))));
                case "DocumentCheckOut":
                    return Result(op, CheckOut(FindRevision(Arg(request, "token"), Arg(request, "revisionId")), Arg(request, "externalId")) ? "true" : "false");
                case "DocumentCheckIn":
                    return Result(op, CheckIn(FindRevision(Arg(request, "token"), Arg(request, "revisionId")), Arg(request, "externalId")) ? "true" : "false");
                default:
                    throw new ServiceFault("OperationNotSupported", "Operation " + op + " is not served");
            }
        }

        private static string Authenticate(string userName, string password, string database)
        {
            if (!_store.State.Databases.Contains(database))
                throw new ServiceFault("InvalidDatabase", "Database " + database + " is not available");
            Person person = _store.State.People.FirstOrDefault(p => p.IsUser && !string.IsNullOrEmpty(p.UserName) &&
                                                                   string.Equals(p.UserName, userName, StringComparison.OrdinalIgnoreCase));
            if (person != null && person.LockedOut)
                throw new ServiceFault("UserLockedOut", "User " + userName + " is locked out");
            if (person == null || person.IsArchived || person.Password != password)
                throw new ServiceFault("AuthenticationFailed", "Invalid user name or password");
            string token = Guid.NewGuid().ToString();
            Tokens[token] = person.Id;
            return token;
        }

        private static Person CheckToken(string token)
        {
            if (token == null || !Tokens.TryGetValue(token, out int id))
                throw new ServiceFault("SessionInvalid", "The session token is not valid");
            return _store.State.People.First(p => p.Id == id);
        }

        private static IEnumerable<XElement> GetPeople(string token, bool usersOnly, bool showArchived)
        {
            CheckToken(token);
            return _store.State.People
                .Where(p => (!usersOnly || p.IsUser) && (showArchived || !p.IsArchived))
                .Select(p => new XElement(Qp + "User",
                    new XElement(Qp + "Email", p.Email),
                    new XElement(Qp + "FullName", p.FullName),
                    new XElement(Qp + "ID", p.Id),
                    new XElement(Qp + "IsArchived", p.IsArchived ? "true" : "false"),
                    new XElement(Qp + "UserName", p.UserName))).ToList();
        }

        private static Revision FindRevision(string token, string revisionId)
        {
            CheckToken(token);
            Revision r = _store.Revision(int.Parse(revisionId));
            if (r == null)
                throw new ServiceFault("ItemNotFoundInDatabase", "Document revision " + revisionId + " not found");
            return r;
        }

        private static IEnumerable<XElement> DocumentXml(Revision r)
        {
            yield return new XElement(Qp + "DocumentAttachment",
                new XElement(Qp + "Items", r.Attachments.Select(a => new XElement(Qp + "DocumentAttachmentItem",
                    new XElement(Qp + "DisplayFileName", a.DisplayFileName),
                    new XElement(Qp + "ID", a.Id),
                    new XElement(Qp + "IsIndex", a.IsIndex ? "true" : "false")))));
            yield return new XElement(Qp + "IsCheckedOut", r.CheckedOutAs != null ? "true" : "false");
        }

        /// <summary>
        /// Checks the revision out under the external id; checking it out again under the same id
        /// is allowed, under another id it is refused.
        /// </summary>
        private static bool CheckOut(Revision r, string externalId)
        {
            if (string.IsNullOrEmpty(externalId))
                throw new ServiceFault("NullParameterReceived", "externalId is required");
            if (r.CheckedOutAs != null && r.CheckedOutAs != externalId)
                throw new ServiceFault("InvalidOperation", "Document revision " + r.Id + " is checked out by " + r.CheckedOutAs);
            r.CheckedOutAs = externalId;
            _store.Save();
            return true;
        }

        /// <summary>Only the check-out made under the same external id can be checked in.</summary>
        private static bool CheckIn(Revision r, string externalId)
        {
            if (r.CheckedOutAs == null || r.CheckedOutAs != externalId)
                return false;
            r.CheckedOutAs = null;
            _store.Save();
            return true;
        }

        #endregion

        #region Attachment.ashx

        private static void HandleAttachment(HttpListenerContext context)
        {
            var h = context.Request.Headers;
            string op = h["Operation"];
            try
            {
                if (context.Request.HttpMethod != "POST" || h["ObjectType"] != "Document")
                    throw new HttpError(400, "POST with ObjectType Document expected");
                if (h["Token"] == null || !Tokens.ContainsKey(h["Token"]))
                    throw new HttpError(401, "Invalid token");
                Revision r = _store.Revision(int.TryParse(h["ObjectID"], out int id) ? id : -1);
                if (r == null)
                    throw new HttpError(404, "Document revision " + h["ObjectID"] + " not found");

                if (op == "Download")
                {
                    AttachmentItem a = r.Attachments.FirstOrDefault(x => x.DisplayFileName == h["AttachmentFileName"]);
                    if (a == null)
                        throw new HttpError(404, "Attachment " + h["AttachmentFileName"] + " not found");
                    Answer(context, 200, "application/octet-stream", _store.ReadAttachment(r, a), "Attachment.ashx Download " + r.Id + "/" + a.DisplayFileName);
                    return;
                }
                if (op == "Update")
                {
                    AttachmentItem a = r.Attachments.FirstOrDefault(x => x.Id.ToString() == h["AttItemID"]);
                    if (a == null)
                        throw new HttpError(404, "Attachment item " + h["AttItemID"] + " not found");
                    if (r.CheckedOutAs == null)
                        throw new HttpError(409, "Document revision " + r.Id + " is not checked out");
                    _store.WriteAttachment(r, a, FilePart(context.Request));
                    Answer(context, 200, "text/plain", Encoding.UTF8.GetBytes("OK"), "Attachment.ashx Update " + r.Id + "/" + a.Id);
                    return;
                }
                throw new HttpError(400, "Unknown operation " + op);
            }
            catch (HttpError ex)
            {
                Answer(context, ex.Status, "text/plain", Encoding.UTF8.GetBytes(ex.Message), "Attachment.ashx " + op);
            }
        }

        /// <summary>The content of the multipart/form-data part named "file".</summary>
        private static byte[] FilePart(HttpListenerRequest request)
        {
            string contentType = request.ContentType ?? "";
            int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (b < 0)
                throw new HttpError(400, "multipart/form-data expected");
            byte[] boundary = Encoding.ASCII.GetBytes("--" + contentType.Substring(b + 9).Trim('"'));
            byte[] data;
            using (var ms = new MemoryStream())
            {
                request.InputStream.CopyTo(ms);
                data = ms.ToArray();
            }

            byte[] separator = Encoding.ASCII.GetBytes("\r\n\r\n");
            for (int start = IndexOf(data, boundary, 0); start >= 0;)
            {
                int headersEnd = IndexOf(data, separator, start);
                int next = IndexOf(data, boundary, start + boundary.Length);
                if (headersEnd < 0 || next < 0)
                    break;
                string headers = Encoding.UTF8.GetString(data, start, headersEnd - start);
                if (headers.Contains("name=file") || headers.Contains("name=\"file\""))
                {
                    int contentStart = headersEnd + separator.Length;
                    return data.Skip(contentStart).Take(next - 2 - contentStart).ToArray();
                }
                start = next;
            }
            throw new HttpError(400, "No file part in the upload");
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }

        #endregion
    }
}
