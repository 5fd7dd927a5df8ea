/*
 * Converts UTF-8 text to and from Base64URL, wraps strings and streams in UTF-8, and lists
 * certificate serial numbers from the current user's personal store. ToBase64URL drops the padding
 * and swaps '+' and '/' for '-' and '_'. Base64URLToBase64 swaps them back and restores the
 * padding, so FromBase64URL reverses ToBase64URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace ManagedLib.CashReg
{
    internal static class Tools
    {
        public static string Base64URLToBase64(string base64URL)
        {
            string base64 = base64URL.Replace('-', '+').Replace('_', '/');
            // Pads to a multiple of four. A 6-character input gets (4 - 6 % 4) % 4 = 2 '=' signs,
            // while an 8-character one gets (4 - 0) % 4 = 0.
            return base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
        }

        public static string FromBase64URL(string base64URL)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(Base64URLToBase64(base64URL)));
        }

        public static string ToBase64URL(string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public static string StreamToString(Stream stream)
        {
            // The reader is not disposed, so the stream stays open for the caller.
            return new StreamReader(stream, Encoding.UTF8).ReadToEnd();
        }

        public static Stream StringToStream(string value)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(value));
        }

        // Seriennummern (hex) der Zertifikate im persönlichen Speicher des Benutzers, in dem die Signaturkarte erscheint
        public static List<string> GetSEEZertifikatSeriennummern(bool mitAbgelaufenen)
        {
            List<string> result = new List<string>();
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                foreach (X509Certificate2 cert in store.Certificates)
                {
                    if (mitAbgelaufenen || (cert.NotBefore <= DateTime.Now && DateTime.Now <= cert.NotAfter))
                        result.Add(cert.SerialNumber);
                }
            }
            finally
            {
                store.Close();
            }
            return result;
        }
    }
}
