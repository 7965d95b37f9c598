/*
 * Runs an SMTP receiver on a loopback port chosen by the OS, for tests to read sent mail from. One
 * background thread accepts one connection at a time and answers the client line by line. It
 * replies 250 to every command except DATA and QUIT. Each message finished by DATA goes into a
 * blocking collection, where Next takes it from the test thread. Dispose stops the listener, which
 * ends the thread.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tara.Tests.BusinessServices.EmailQueue
{
    /// <summary>
    /// A minimal SMTP server on a free loopback port that takes every mail and keeps its envelope
    /// and raw message text.
    /// </summary>
    internal sealed class SmtpSink : IDisposable
    {
        /// <summary>
        /// From holds the MAIL FROM address and To joins every RCPT TO address with no separator,
        /// e.g. "&lt;a@x&gt;&lt;b@y&gt;". Data holds the message lines, each ended with CRLF.
        /// </summary>
        public sealed class Mail
        {
            public string From;
            public string To = "";
            public string Data;

            /// <summary>The text after the headers, decoded when it was sent as base64.</summary>
            public string Body
            {
                get
                {
                    // The headers end at the first empty line, and the body starts 4 characters
                    // after it.
                    int split = Data.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    string body = Data.Substring(split + 4);
                    // Only the header part is searched for the base64 header, so body text that
                    // contains the same words does not trigger decoding.
                    return Data.Substring(0, split).Contains("Content-Transfer-Encoding: base64")
                        ? Encoding.UTF8.GetString(Convert.FromBase64String(body)) : body;
                }
            }
        }

        /// <summary>
        /// Port 0 lets the OS choose a free port, which Port reads back after Start.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Hands messages safely from the server thread to the test thread.
        /// </summary>
        private readonly BlockingCollection<Mail> _mails = new BlockingCollection<Mail>();

        public SmtpSink()
        {
            _listener.Start();
            // A background thread does not keep the test process alive after the tests end.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        /// <summary>The next mail to arrive, or null after the timeout.</summary>
        public Mail Next(int timeoutMs = 10000) => _mails.TryTake(out Mail mail, timeoutMs) ? mail : null;

        private void Serve()
        {
            try
            {
                // Loops until AcceptTcpClient throws once the listener is stopped; the catch then
                // ends the thread.
                for (;;)
                {
                    // Each connection is served to its end before the next one is accepted. The
                    // using blocks close the client and its streams.
                    using (TcpClient client = _listener.AcceptTcpClient())
                    using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                    using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                    {
                        Converse(reader, writer);
                    }
                }
            }
            catch (Exception)
            {
                // the listener was stopped
            }
        }

        private void Converse(StreamReader reader, StreamWriter writer)
        {
            var mail = new Mail();
            // The greeting must come first, because the client waits for it before sending
            // commands.
            writer.WriteLine("220 127.0.0.1 sink");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Only the first four characters are compared, in upper case, so "mail from:" and
                // "MAIL FROM:" both match. Shorter lines are compared whole.
                string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                // For "MAIL FROM:<a@x>" the text after the colon, "<a@x>", is kept.
                if (verb == "MAIL")
                    mail.From = line.Substring(line.IndexOf(':') + 1).Trim();
                else if (verb == "RCPT")
                    mail.To += line.Substring(line.IndexOf(':') + 1).Trim();
                // Lines up to a lone "." form the message. A leading ".." loses one dot, which
                // undoes SMTP dot-stuffing.
                if (verb == "DATA")
                {
                    writer.WriteLine("354 end with <CRLF>.<CRLF>");
                    var data = new StringBuilder();
                    while ((line = reader.ReadLine()) != null && line != ".")
                        data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                    mail.Data = data.ToString();
                    // The message is stored when DATA ends. A fresh Mail then starts, so a second
                    // message on the same connection begins empty.
                    _mails.Add(mail);
                    mail = new Mail();
                    writer.WriteLine("250 queued");
                }
                else if (verb == "QUIT")
                {
                    writer.WriteLine("221 bye");
                    // Returning ends the using blocks in Serve, which closes the connection.
                    return;
                }
                else
                    writer.WriteLine("250 ok");
            }
        }

        /// <summary>
        /// A pending AcceptTcpClient throws once the listener stops, which ends Serve.
        /// </summary>
        public void Dispose() => _listener.Stop();
    }
}
