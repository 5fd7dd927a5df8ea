/*
 * Sends a mail with two attachments through the Smtp class to SmtpSink, a one-session SMTP
 * receiver on loopback that parses each DATA block into a MimeMessage. The test then checks the
 * sender, recipient, umlaut subject and body, attachment names and decoded attachment content. A
 * second test checks that Send fails before a successful Connect and that Connect fails when
 * Outlook is chosen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MimeKit;
using Xunit;

namespace ManagedLib.Tests
{
    // Ein SMTP-Empfänger auf 127.0.0.1 für eine Sitzung; er hält die empfangenen Nachrichten fest.
    // (netDumbster nimmt unter Mono keine Anhänge an: es liest interne Felder von System.Net.Mail.)
    internal sealed class SmtpSink : IDisposable
    {
        /// <summary>
        /// Latin-1 maps each byte to one char and back, so 8-bit message bytes survive being read
        /// as text lines and re-encoded for MimeKit.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Each message is added before the 250 reply that ends DATA is written, so it is present
        /// once the client's Send has returned.
        /// </summary>
        public readonly List<MimeMessage> Messages = new List<MimeMessage>();

        public SmtpSink()
        {
            listener.Start();
            // Serve runs on a pool thread, accepts one connection only and is not awaited.
            Task.Run(() => Serve());
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        private void Serve()
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Latin1);
                StreamWriter writer = new StreamWriter(stream, Latin1) { AutoFlush = true, NewLine = "\r\n" };
                writer.WriteLine("220 localhost");
                string line;
                // Every command other than DATA and QUIT, such as EHLO, MAIL and RCPT, is answered
                // with 250 OK without any check.
                while ((line = reader.ReadLine()) != null && !line.StartsWith("QUIT"))
                {
                    if (line.StartsWith("DATA"))
                    {
                        writer.WriteLine("354 Ende mit <CRLF>.<CRLF>");
                        StringBuilder data = new StringBuilder();
                        // Reads up to the line holding a single dot. On every other line a leading
                        // dot is dot-stuffing and is removed.
                        while ((line = reader.ReadLine()) != ".")
                            data.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                        Messages.Add(MimeMessage.Load(new MemoryStream(Latin1.GetBytes(data.ToString()))));
                    }
                    // After DATA this is the reply to the closing dot; for any other command it is
                    // the reply to the command itself.
                    writer.WriteLine("250 OK");
                }
                writer.WriteLine("221 Bye");
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }

    public class SmtpTests
    {
        [Fact]
        public void MailWithAttachmentsArrives()
        {
            using (TempFolder folder = new TempFolder())
            using (SmtpSink server = new SmtpSink())
            {
                File.WriteAllText(folder.File("rechnung.txt"), "Rechnung 1");
                File.WriteAllText(folder.File("lieferschein.txt"), "Lieferschein 1");
                Smtp smtp = new Smtp();
                smtp.SetHost("127.0.0.1");
                smtp.SetPortNr(server.Port);
                smtp.SetUseDefaultCredentials(false);
                Assert.True(smtp.Connect(), smtp.GetLastError());

                // Both attachment paths go in one argument, separated by ';'.
                Assert.True(smtp.Send("absender@example.com", "empfaenger@example.com", "Grüße aus Wien", "Schöne Grüße – Ärger gibt's keinen.",
                    folder.File("rechnung.txt") + ";" + folder.File("lieferschein.txt"), "", ""), smtp.GetLastError());
                smtp.Disconnect();

                MimeMessage mail = server.Messages.Single();
                Assert.Equal("absender@example.com", mail.From.Mailboxes.Single().Address);
                Assert.Equal("empfaenger@example.com", mail.To.Mailboxes.Single().Address);
                Assert.Equal("Grüße aus Wien", mail.Subject);
                // Monos SmtpClient stellt dem UTF-8-Text ein BOM voran.
                Assert.Equal("Schöne Grüße – Ärger gibt's keinen.", mail.TextBody.TrimStart('\uFEFF').TrimEnd());
                // Attachments arrive in the order of the semicolon list.
                Assert.Equal(new[] { "rechnung.txt", "lieferschein.txt" }, mail.Attachments.Select(a => a.ContentDisposition.FileName));
                MemoryStream content = new MemoryStream();
                ((MimePart)mail.Attachments.Last()).Content.DecodeTo(content);
                Assert.Equal("Lieferschein 1", Encoding.UTF8.GetString(content.ToArray()));
            }
        }

        [Fact]
        public void SendBeforeConnectAndOutlookWithoutOutlookFail()
        {
            Smtp smtp = new Smtp();
            Assert.False(smtp.Send("absender@example.com", "empfaenger@example.com", "Betreff", "Text", "", "", ""));
            Assert.Equal("Call Connect() for sending e-mails.", smtp.GetLastError());

            // With Outlook chosen, Connect fails here. Send afterwards still reports the missing
            // Connect, so a failed Connect leaves the object unconnected.
            smtp.SetUseOutlook(true);
            Assert.False(smtp.Connect());
            Assert.NotEmpty(smtp.GetLastError());
            Assert.False(smtp.Send("absender@example.com", "empfaenger@example.com", "Betreff", "Text", "", "", ""));
            Assert.Equal("Call Connect() for sending e-mails.", smtp.GetLastError());
        }
    }
}
