/*
 * Exercises RegUtils in four areas: AES key generation and its checksum, turning a compact JWS
 * into the machine-readable code, reading the signature card serial number from the current user's
 * certificate store, and querying a signing server over TCP. The server tests start either
 * RksvServer.Server on a port from TempFolder.FreePort or a hand-written listener that splits its
 * reply, so a reply arriving over several reads is covered too.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using ManagedLib.CashReg;
using Xunit;

namespace ManagedLib.Tests
{
    public class RegUtilsTests
    {
        // Zertifikate einer Signaturkarte: Seriennummer 5EE1 gültig bis 2099, 5EE2 abgelaufen 2021
        private const string ValidCertificate = "MIIBpzCCARCgAwIBAgICXuEwDQYJKoZIhvcNAQELBQAwGDEWMBQGA1UEAwwNU2lnbmF0dXJrYXJ0ZTAgFw0yMDAxMDEwMDAwMDBaGA8yMDk5MDEwMTAwMDAwMFowGDEWMBQGA1UEAwwNU2lnbmF0dXJrYXJ0ZTCBnzANBgkqhkiG9w0BAQEFAAOBjQAwgYkCgYEAutJ41x0OlUqUp+clgVufuKPr9kkhZL4R+/tc7dP1MzHlZyg2JM6m+DTGbMlAcYJHXu82oORjy5GuRmo5ikxMeZoebOCJUwaRzVmDiKTvnn704Cqosw8ch/8fWqcmWjXah/e6c335a9PtyZhgwyqCTimd7PEqJz2yPtT9T9cBj9UCAwEAATANBgkqhkiG9w0BAQsFAAOBgQAES2ls6ySYAv9jXF9v/9huTDgnLZpN509dnswpi/kCIQcYtqr5tMdMDfCLrqJB055GOSPPwTOeI5qA1rRHO4MLR8aQVmvMCYqNMEigvQCYyi9QrmZowXCCxEJQtnHTTU6h6X2ze48vP3kFCdAheZ3utwBSFg9jByNE48RGJHmb/Q==";
        private const string ExpiredCertificate = "MIIBpTCCAQ6gAwIBAgICXuIwDQYJKoZIhvcNAQELBQAwGDEWMBQGA1UEAwwNU2lnbmF0dXJrYXJ0ZTAeFw0yMDAxMDEwMDAwMDBaFw0yMTAxMDEwMDAwMDBaMBgxFjAUBgNVBAMMDVNpZ25hdHVya2FydGUwgZ8wDQYJKoZIhvcNAQEBBQADgY0AMIGJAoGBALrSeNcdDpVKlKfnJYFbn7ij6/ZJIWS+Efv7XO3T9TMx5WcoNiTOpvg0xmzJQHGCR17vNqDkY8uRrkZqOYpMTHmaHmzgiVMGkc1Zg4ik755+9OAqqLMPHIf/H1qnJlo12of3unN9+WvT7cmYYMMqgk4pnezxKic9sj7U/U/XAY/VAgMBAAEwDQYJKoZIhvcNAQELBQADgYEAQu+G/Yjfjl3z27WWxhc+ZWhMLtVimo4s6haD9RZGGXkrDvAZZAFi5VvMuUx1b8G/q6VbK/vZKyCgfHph9kPvDQbTfw+4XkzhmeEQvGCtuIIwlXN+AQbPDvtsaTdlb4fczIEKYvu5JhpIz3PS79iPkbDF/5RiLUxcvq85UIVYMwg=";

        /// <summary>
        /// xUnit builds a new class instance for each test, so this RegUtils object carries no
        /// state from one test into the next.
        /// </summary>
        private readonly RegUtils utils = new RegUtils();

        [Fact]
        public void AesKeyAndChecksum()
        {
            string key = utils.GetAESSchluesselBase64Encoded();
            // 32 bytes is a 256-bit key, and a second call must give a different key, so keys are
            // not fixed.
            Assert.Equal(32, Convert.FromBase64String(key).Length);
            Assert.NotEqual(key, utils.GetAESSchluesselBase64Encoded());
            // A fixed key input must always give the same checksum, which pins the checksum
            // algorithm's output.
            Assert.Equal("kF8o", utils.GetAESSchluesselPruefsumme("AAECAwQFBgcICQoLDA0ODxAREhMUFRYXGBkaGxwdHh8="));
        }

        [Fact]
        public void JwsCompactToMachineReadableCode()
        {
            string payload = "X1IxLUFUMV8xXzdfMjAyNi0xMi0wMVQxMDowMDowMF8xLDAwXzAsMDBfMCwwMF8wLDAwXzAsMDBfYWJjPV81RUUxX3ByZXY9";

            // The expected code ends in '_' plus the signature segment converted from base64url to
            // base64: '-' becomes '+', '_' becomes '/' and '==' padding is added.
            Assert.Equal("_R1-AT1_1_7_2026-12-01T10:00:00_1,00_0,00_0,00_0,00_0,00_abc=_5EE1_prev=_+/+/AQ==",
                utils.GetMaschinenLesbarenCodeFromJWSKompakt("eyJhbGciOiJFUzI1NiJ9." + payload + ".-_-_AQ"));
            // With the header segment missing, only two dot-separated parts remain, and the result
            // is an empty string rather than an exception.
            Assert.Equal("", utils.GetMaschinenLesbarenCodeFromJWSKompakt(payload + ".-_-_AQ"));
            // Only the signature segment differs between these two calls, so the outage flag
            // depends on that segment alone.
            Assert.True(utils.GetSignatureinheitAusgefallenFromJWSKompakt("eyJhbGciOiJFUzI1NiJ9." + payload + ".U2ljaGVyaGVpdHNlaW5yaWNodHVuZyBhdXNnZWZhbGxlbg"));
            Assert.False(utils.GetSignatureinheitAusgefallenFromJWSKompakt("eyJhbGciOiJFUzI1NiJ9." + payload + ".-_-_AQ"));
        }

        [Fact]
        public void SignatureCardCertificateFromUserStore()
        {
            X509Certificate2 valid = new X509Certificate2(Convert.FromBase64String(ValidCertificate));
            X509Certificate2 expired = new X509Certificate2(Convert.FromBase64String(ExpiredCertificate));
            // This changes the real store of the current user, so the finally block removes both
            // certificates even when an assertion fails.
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            try
            {
                store.Add(expired);
                // With only the expired certificate present the result is empty, so expired
                // certificates are not reported.
                Assert.Equal("", utils.GetSEEZertifikatSeriennummer());
                store.Add(valid);
                // The expired certificate is still in the store here, yet the valid one's serial
                // number is returned.
                Assert.Equal("5EE1", utils.GetSEEZertifikatSeriennummer());
            }
            finally
            {
                store.Remove(valid);
                store.Remove(expired);
                store.Close();
            }
        }

        [Fact]
        public void RemoteSigningServer()
        {
            int port = TempFolder.FreePort();
            // so viele Signaturkarten, dass die Antwort länger als 2048 Bytes ist
            string[] serials = Enumerable.Range(0, 100).Select(i => "5EE1" + i.ToString("X4")).ToArray();
            RksvServer.Server server = new RksvServer.Server(port, serials);
            server.Start();
            try
            {
                // The serials come back joined with '|' in the order the server was given them, in
                // a reply over 2048 bytes.
                Assert.Equal(string.Join("|", serials), utils.GetAllSEEZertifikatSeriennummern("127.0.0.1", port.ToString()));
                Assert.True(utils.CheckRemoteServerRunning("127.0.0.1", port.ToString()));
                // An empty host or an empty port yields an empty string instead of an error.
                Assert.Equal("", utils.GetAllSEEZertifikatSeriennummern("", port.ToString()));
                Assert.Equal("", utils.GetAllSEEZertifikatSeriennummern("127.0.0.1", ""));
            }
            finally
            {
                server.Stop();
            }
            // After Stop the connection fails, and this shows up as an empty list and false rather
            // than an exception.
            Assert.Equal("", utils.GetAllSEEZertifikatSeriennummern("127.0.0.1", port.ToString()));
            Assert.False(utils.CheckRemoteServerRunning("127.0.0.1", port.ToString()));
        }

        [Fact]
        public void RemoteSigningServerReplyInTwoParts()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint
            // further down.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Thread peer = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    // Reads the client's request in full before any reply is written.
                    SocketDataSerialisation.StreamToObject(stream);
                    byte[] reply = Encoding.UTF8.GetBytes(SocketDataSerialisation.ObjectToString(new SCRksvSocketData { Out_ServerRunOK = true }));
                    // The first 100 bytes go out, then after 200 ms the rest, so the client must
                    // keep reading until the whole object has arrived. This assumes the serialized
                    // reply is longer than 100 bytes.
                    stream.Write(reply, 0, 100);
                    Thread.Sleep(200);
                    stream.Write(reply, 100, reply.Length - 100);
                }
            });
            peer.Start();
            Assert.True(utils.CheckRemoteServerRunning("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port.ToString()));
            // Waits until the peer has written everything and closed the connection before the
            // listener is stopped.
            peer.Join();
            listener.Stop();
        }
    }
}
