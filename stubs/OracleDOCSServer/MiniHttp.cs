// A small HTTP/1.1 server on 127.0.0.1 for the connector stand-in servers (also built into
// stubs/VeevaVaultServer and stubs/Saml2IdpServer). Mono's HttpListener answers 411 to a POST without Content-Length, which
// is how Mono's HttpWebRequest sends the connectors' body-less POSTs (reserve, lock), so requests
// are read here from the socket: Content-Length or chunked bodies, Expect: 100-continue, one
// request per connection. Multipart reads one part of a multipart/form-data body.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

namespace StubHttp
{
    public class MiniRequest
    {
        public string Method;
        public string Path;
        public NameValueCollection Query;
        public NameValueCollection Headers = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];

        public string ContentType { get { return Headers["Content-Type"]; } }

        /// <summary>The body read as an application/x-www-form-urlencoded form.</summary>
        public NameValueCollection Form()
        {
            return HttpUtility.ParseQueryString(Encoding.UTF8.GetString(Body));
        }
    }

    public class MiniResponse
    {
        public int Status = 200;
        public string ContentType = "application/json";
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        public byte[] Body = new byte[0];

        public static MiniResponse Text(int status, string contentType, string text)
        {
            return new MiniResponse { Status = status, ContentType = contentType, Body = Encoding.UTF8.GetBytes(text) };
        }
    }

    public static class MiniHttp
    {
        /// <summary>
        /// Serves requests one at a time (the handler needs no locking) until the process ends.
        /// </summary>
        public static void Serve(int port, Func<MiniRequest, MiniResponse> handler)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    try
                    {
                        NetworkStream stream = client.GetStream();
                        MiniRequest request = Read(stream);
                        if (request == null)
                        {
                            continue;
                        }
                        Console.WriteLine(request.Method + " " + request.Path + (request.Query.Count > 0 ? "?" + request.Query : ""));
                        MiniResponse response;
                        try
                        {
                            response = handler(request);
                        }
                        catch (Exception ex)
                        {
                            Console.Error.WriteLine(ex);
                            response = MiniResponse.Text(500, "text/plain", ex.Message);
                        }
                        Write(stream, response);
                    }
                    catch (IOException ex)
                    {
                        Console.Error.WriteLine("Connection dropped: " + ex.Message);
                    }
                }
            }
        }

        private static MiniRequest Read(Stream stream)
        {
            string requestLine = ReadLine(stream);
            if (string.IsNullOrEmpty(requestLine))
            {
                return null;
            }
            string[] parts = requestLine.Split(' ');
            MiniRequest request = new MiniRequest { Method = parts[0].ToUpperInvariant() };
            string target = parts.Length > 1 ? parts[1] : "/";
            int q = target.IndexOf('?');
            request.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
            request.Query = HttpUtility.ParseQueryString(q < 0 ? "" : target.Substring(q + 1));

            string line;
            while (!string.IsNullOrEmpty(line = ReadLine(stream)))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    request.Headers.Add(line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim());
                }
            }

            if (string.Equals(request.Headers["Expect"], "100-continue", StringComparison.OrdinalIgnoreCase))
            {
                byte[] go = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                stream.Write(go, 0, go.Length);
            }

            MemoryStream body = new MemoryStream();
            if (string.Equals(request.Headers["Transfer-Encoding"], "chunked", StringComparison.OrdinalIgnoreCase))
            {
                int size;
                while ((size = Convert.ToInt32(ReadLine(stream).Split(';')[0].Trim(), 16)) > 0)
                {
                    Copy(stream, body, size);
                    ReadLine(stream);
                }
                while (!string.IsNullOrEmpty(ReadLine(stream)))
                {
                }
            }
            else
            {
                long length;
                if (long.TryParse(request.Headers["Content-Length"], out length))
                {
                    Copy(stream, body, length);
                }
            }
            request.Body = body.ToArray();
            return request;
        }

        private static void Copy(Stream from, Stream to, long count)
        {
            byte[] buffer = new byte[8192];
            while (count > 0)
            {
                int read = from.Read(buffer, 0, (int)Math.Min(buffer.Length, count));
                if (read <= 0)
                {
                    throw new IOException("The request body ended early");
                }
                to.Write(buffer, 0, read);
                count -= read;
            }
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                {
                    sb.Append((char)b);
                }
            }
            return b < 0 && sb.Length == 0 ? null : sb.ToString();
        }

        private static void Write(Stream stream, MiniResponse response)
        {
            StringBuilder head = new StringBuilder();
            head.Append("HTTP/1.1 ").Append(response.Status).Append(' ')
                .Append(((HttpStatusCode)response.Status).ToString()).Append("\r\n");
            head.Append("Content-Type: ").Append(response.ContentType).Append("\r\n");
            head.Append("Content-Length: ").Append(response.Body.Length).Append("\r\n");
            foreach (KeyValuePair<string, string> header in response.Headers)
            {
                head.Append(header.Key).Append(": ").Append(header.Value).Append("\r\n");
            }
            head.Append("Connection: close\r\n\r\n");
            byte[] headBytes = Encoding.UTF8.GetBytes(head.ToString());
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(response.Body, 0, response.Body.Length);
            stream.Flush();
        }
    }

    /// <summary>
    /// Reads one named part of a multipart/form-data request body.
    /// </summary>
    public static class Multipart
    {
        public static byte[] ReadPart(string contentType, byte[] body, string name)
        {
            string fileName;
            return ReadPart(contentType, body, name, out fileName);
        }

        /// <summary>
        /// The content of the part with the given form name, and the part's filename; null when
        /// the body has no such part.
        /// </summary>
        public static byte[] ReadPart(string contentType, byte[] body, string name, out string fileName)
        {
            fileName = null;
            contentType = contentType ?? "";
            int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (b < 0)
            {
                return null;
            }
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + contentType.Substring(b + 9).Trim('"', ' '));
            int start = IndexOf(body, delimiter, 0);
            while (start >= 0)
            {
                int headerStart = start + delimiter.Length + 2;
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headerStart);
                if (headerEnd < 0)
                {
                    return null;
                }
                int next = IndexOf(body, delimiter, headerEnd);
                if (next < 0)
                {
                    return null;
                }
                string headers = Encoding.UTF8.GetString(body, headerStart, headerEnd - headerStart);
                if (headers.IndexOf("name=\"" + name + "\"", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    int f = headers.IndexOf("filename=\"", StringComparison.OrdinalIgnoreCase);
                    fileName = f < 0 ? null : headers.Substring(f + 10, Math.Max(0, headers.IndexOf('"', f + 10) - f - 10));
                    int dataStart = headerEnd + 4;
                    int dataEnd = next - 2; // the CRLF before the delimiter
                    byte[] data = new byte[Math.Max(0, dataEnd - dataStart)];
                    Array.Copy(body, dataStart, data, 0, data.Length);
                    return data;
                }
                start = next;
            }
            return null;
        }

        private static int IndexOf(byte[] haystack, byte[] needle, int from)
        {
            for (int i = Math.Max(0, from); i <= haystack.Length - needle.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && haystack[i + j] == needle[j])
                {
                    j++;
                }
                if (j == needle.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
