// Stand-in for FinanzOnline's session and cash-register (rkdb) web services, a government server
// that can't be had here. An HttpListener on 127.0.0.1 answers SOAP 1.1 in the form that ManagedLib's
// service references (SessionServiceRef, FonRegKasseService) send and read, and keeps in memory what
// it was told: sessions, signature-creation units (SEE) and cash registers with their status.
// Start: mono FinanzOnlineServer.exe PORT
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace FinanzOnlineServer
{
    public class Server
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace SessionNs = "https://finanzonline.bmf.gv.at/fon/ws/session";
        private static readonly XNamespace RkdbNs = "https://finanzonline.bmf.gv.at/rkdb";

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
        private readonly Dictionary<string, string> status = new Dictionary<string, string>();
        private readonly Dictionary<string, string> aesKeys = new Dictionary<string, string>();

        public Server(int port)
        {
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public static void Main(string[] args)
        {
            new Server(int.Parse(args[0])).Start();
            Console.WriteLine($"FinanzOnline-Stand-in auf http://127.0.0.1:{args[0]}/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Run()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch { return; }

                XElement request = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                XElement answer;
                lock (sessions)
                    answer = Answer(request);
                byte[] body = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XElement(Soap + "Body", answer)).ToString(SaveOptions.DisableFormatting));
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static string Value(XElement element, string name)
        {
            return element.Descendants().Where(e => e.Name.LocalName == name).Select(e => e.Value).FirstOrDefault() ?? "";
        }

        private static XElement Rkdb(string name, params object[] content)
        {
            return new XElement(RkdbNs + name, content);
        }

        private static XElement Message(string rc, string msg)
        {
            return Rkdb("rkdbMessage", Rkdb("rc", rc), Rkdb("msg", msg));
        }

        private XElement Answer(XElement request)
        {
            string tid = Value(request, "tid");
            string id = Value(request, "id");
            switch (request.Name.LocalName)
            {
                case "loginRequest":
                    // Any non-empty tid, benid and pin logs in here, whereas the real FinanzOnline
                    // session service checks them against its registered users.
                    if (tid == "" || Value(request, "benid") == "" || Value(request, "pin") == "")
                        return new XElement(SessionNs + "loginResponse", new XElement(SessionNs + "id", ""), new XElement(SessionNs + "rc", -4), new XElement(SessionNs + "msg", "Die Zugangsdaten sind ungültig."));
                    id = Guid.NewGuid().ToString("N");
                    sessions[id] = tid;
                    return new XElement(SessionNs + "loginResponse", new XElement(SessionNs + "id", id), new XElement(SessionNs + "rc", 0), new XElement(SessionNs + "msg", ""));

                case "logoutRequest":
                    bool ended = sessions.Remove(id);
                    return new XElement(SessionNs + "logoutResponse", new XElement(SessionNs + "rc", ended ? 0 : -1), new XElement(SessionNs + "msg", ended ? "" : "Die Session ist ungültig."));

                default:
                    XElement item = request.Elements().Last();
                    IEnumerable<XElement> results;
                    if (!sessions.TryGetValue(id, out string sessionTid) || sessionTid != tid)
                        results = new[] { Message("-1", "Die Session ist ungültig.") };
                    else if (item.Name.LocalName == "rkdb")
                        results = item.Elements().Where(e => e.Name.LocalName != "ts_erstellung" && e.Name.LocalName != "paket_nr").Select(e => Record(tid, e)).ToList();
                    else
                        results = new[] { Status(Unit(tid, item)) };
                    return Rkdb("rkdbResponse", results.Select(r => Rkdb("result", r)));
            }
        }

        // "tid/SEE/SERIENNUMMER" oder "tid/Kasse/ID"
        private static string Unit(string tid, XElement record)
        {
            if (record.Descendants().Any(e => e.Name.LocalName == "zertifikatsseriennummer"))
                return $"{tid}/SEE/{Value(record, "zertifikatsseriennummer").ToUpperInvariant()}";
            return $"{tid}/Kasse/{Value(record, "kassenidentifikationsnummer")}";
        }

        private static string Name(string unit)
        {
            string[] parts = unit.Split('/');
            return (parts[1] == "SEE" ? "Signaturerstellungseinheit " : "Registrierkasse ") + parts[2];
        }

        private XElement Status(string unit)
        {
            if (status.TryGetValue(unit, out string current))
                return Rkdb("abfrage_ergebnis", Rkdb("status", current));
            return Message("2", $"{Name(unit)} ist nicht registriert.");
        }

        private XElement Record(string tid, XElement record)
        {
            string kind = record.Name.LocalName;
            if (kind == "belegpruefung")
                return Verify(tid, Value(record, "beleg"));

            string unit = Unit(tid, record);
            if (kind.StartsWith("registrierung"))
            {
                if (status.ContainsKey(unit))
                    return Message("1", $"{Name(unit)} ist bereits registriert.");
                status[unit] = "REGISTRIERT";
                if (kind == "registrierung_kasse")
                    aesKeys[unit] = Value(record, "benutzerschluessel");
                return Message("0", "");
            }

            if (!status.ContainsKey(unit))
                return Message("2", $"{Name(unit)} ist nicht registriert.");
            if (kind.StartsWith("wiederinbetriebnahme"))
                status[unit] = "IN_BETRIEB";
            else if (record.Elements().Any(e => e.Name.LocalName == "ausserbetriebnahme"))
            {
                status.Remove(unit);
                aesKeys.Remove(unit);
            }
            else
                status[unit] = "AUSFALL";
            return Message("0", "");
        }

        // Maschinenlesbarer Code: _R1-AT1_Kassen-ID_Belegnummer_Datum_Betrag x5_Umsatzzähler_Zertifikat-Seriennummer_Sig-Voriger-Beleg_Signatur
        private XElement Verify(string tid, string beleg)
        {
            // A receipt counts as verified here once it has thirteen fields, starts with R1- and
            // names a registered register and certificate. The real service also checks the
            // receipt's signature, which this stub never looks at.
            string[] fields = beleg.TrimStart('_').Split('_');
            List<string> errors = new List<string>();
            if (fields.Length != 13 || !fields[0].StartsWith("R1-"))
                errors.Add("Der Beleg ist nicht lesbar.");
            else
            {
                foreach (string unit in new[] { $"{tid}/Kasse/{fields[1]}", $"{tid}/SEE/{fields[10].ToUpperInvariant()}" })
                {
                    if (!status.ContainsKey(unit))
                        errors.Add($"{Name(unit)} ist nicht registriert.");
                }
            }
            return Rkdb("verificationResultList",
                Rkdb("verificationState", errors.Count == 0 ? "VERIFIED" : "NOT_VERIFIED"),
                Rkdb("verificationResultDetailedMessage", errors.Count == 0 ? "Der Beleg ist gültig." : string.Join(" ", errors)));
        }
    }
}
