/*
 * Wraps the FinanzOnline cash-register web services and a small XML-over-TCP protocol to a remote
 * server. Each public CashRegister method validates its arguments, enables TLS protocols, builds
 * one request item and sends it, most of them through callWSRegistrierkasse, which logs in, wraps
 * the item in a packet, calls the service and logs out. The two status queries repeat that
 * sequence inline. Results come back as a bool or int, plus the m_LastError text that every public
 * method resets first and LastError returns. RegUtils derives key checksums and receipt codes, and
 * talks to the server by writing an XML-serialised SCRksvSocketData and reading one back through
 * SocketDataSerialisation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;
using FonSessionService = ManagedLib.SessionServiceRef;

namespace ManagedLib.CashReg
{
    /// <summary>
    /// Keeps one error text shared by all its methods, so a caller must read LastError after a call
    /// and before the next call on the same instance, since each public method clears it on entry.
    /// </summary>
    public class CashRegister
    {
        /// <summary>
        /// Empty means the last call succeeded. Failure paths fill it either with joined service
        /// messages or with an exception message.
        /// </summary>
        private string m_LastError = "";

        #region " internal only "
        /// <summary>
        /// Integer codes the status methods return: ERROR is 0 and the later members follow in
        /// order, so NICHT_REGISTRIERT is 1, IN_BETRIEB 2, AUSFALL 3, REGISTRIERT 4 and AKTIVIERT
        /// 5.
        /// </summary>
        private enum Status_SEE_KASSE
        {
            ERROR = 0,
            NICHT_REGISTRIERT,
            IN_BETRIEB,
            AUSFALL,
            REGISTRIERT,
            AKTIVIERT,
        }

        /// <summary>
        /// Wraps a serial number string in the service's certificate serial type, marked as hex.
        /// hexSpecified is set as well, following the XmlSerializer convention that a false
        /// Specified flag leaves the hex value out of the message.
        /// </summary>
        private FonRegKasseService.zertifikatsseriennummer Zertifikat(string ZertifikatSeriennummer)
        {
            return new FonRegKasseService.zertifikatsseriennummer() { hex = true, hexSpecified = true, Value = ZertifikatSeriennummer };
        }

        /// <summary>
        /// Runs one complete session for a single request item: login, send, logout. A login error
        /// or a null response is thrown as an Exception, which the public callers catch and copy
        /// into m_LastError, so they need no session handling of their own.
        /// </summary>
        private FonRegKasseService.rkdbResponse callWSRegistrierkasse(string TeilnehmerID, string BenutzerID, string PIN, object objCall)
        {
            int errorcode = 0;
            string errormsg = "";

            // A new session client is created on every call; nothing is kept between calls.
            FonSessionService.sessionServicePortClient client = new FonSessionService.sessionServicePortClient();
            // The session id from login is needed in the request below, so login must come first.
            // A non-zero errorcode means there is no usable session.
            string sessionid = client.login(TeilnehmerID, BenutzerID, PIN, "HERSTELLER_UID_PLACEHOLDER", out errorcode, out errormsg);
            if (errorcode != 0)
            {
                throw (new Exception($"Fehler beim Login bei Finanzonline. ({errorcode}, {errormsg})"));
            }

            FonRegKasseService.rkdbServicePortClient rkservice = new FonRegKasseService.rkdbServicePortClient();

            // The packet carries exactly one item, numbered packet 1 and stamped with the local
            // creation time.
            FonRegKasseService.rkdb rkdbp = new FonRegKasseService.rkdb();
            rkdbp.ts_erstellung = DateTime.Now;
            rkdbp.paket_nr = "1";
            rkdbp.Items = new object[] { objCall };

            FonRegKasseService.rkdbRequest rkdbSend = new FonRegKasseService.rkdbRequest();
            rkdbSend.tid = TeilnehmerID;
            rkdbSend.benid = BenutzerID;
            rkdbSend.id = sessionid;
            // The two status queries below use the same fixed transmission settings.
            rkdbSend.art_uebermittlung = FonRegKasseService.art_uebermittlung.P;
            rkdbSend.erzwinge_asynchron = false;
            rkdbSend.Item = rkdbp;

            FonRegKasseService.rkdbResponse response = rkservice.rkdb(rkdbSend);
            // Logout runs before the null check, so the session is closed even when the service
            // returned nothing. The errormsg output of logout is not examined.
            client.logout(TeilnehmerID, BenutzerID, sessionid, out errormsg);
            if (response == null)
            {
                throw (new Exception("Allgemeiner Fehler beim Aufruf des Finanzonline-Webservice."));
            }
            return response;
        }
        #endregion

        /// <summary>
        /// Returns the text left by the most recent public call on this instance: empty after
        /// success, otherwise service messages separated by line breaks, or an exception message.
        /// </summary>
        public string LastError() { return m_LastError; }

        /// <summary>
        /// Registers a signature unit by its certificate serial number. Returns true only when no
        /// message in the response carries a return code other than "0".
        /// </summary>
        public bool SEE_Registrieren(string TeilnehmerID, string BenutzerID, string PIN, string ZertifikatSeriennummer)
        {
            m_LastError = "";

            try
            {
                // SecurityProtocol is a process-wide setting, so assigning it here also affects
                // every other outgoing connection made afterwards in the same application.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                        | SecurityProtocolType.Tls11
                                                        | SecurityProtocolType.Tls12;

                // The unit is registered as a signature card, with the fixed record number 1 and
                // the provider id AT1 as given.
                var see = new FonRegKasseService.registrierung_se()
                {
                    satznr = "1",
                    art_se = FonRegKasseService.art_se.SIGNATURKARTE,
                    vda_id = "AT1",
                    Item = Zertifikat(ZertifikatSeriennummer)
                };

                FonRegKasseService.rkdbResponse response = callWSRegistrierkasse(TeilnehmerID, BenutzerID, PIN, see);
                // Collects each message whose rc is not "0" into m_LastError, one per line as "rc
                // : msg"; results without a message list are skipped. Example: messages with rc
                // "0" and rc "12" (text X) leave "12 : X", and the method returns false.
                foreach (var res in response.result)
                {
                    if (res.rkdbMessage != null)
                    {
                        foreach (var msg in res.rkdbMessage)
                        {
                            if (msg.rc != "0")
                            {
                                // A line break is added only before the second and later entries,
                                // so a single error has no leading break.
                                if (string.IsNullOrEmpty(m_LastError)==false) { m_LastError += Environment.NewLine; }
                                m_LastError += $"{msg.rc} : {msg.msg}";
                            }
                        }
                    }
                }
                // Success depends only on the error text being empty, so an empty result list
                // counts as success.
                return (string.IsNullOrEmpty(m_LastError));
            }
            catch (Exception ex) { m_LastError = ex.Message; }
            // Reached only after an exception, whose message is now in m_LastError.
            return false;
        }

        /// <summary>
        /// Asks for the status of a signature unit and returns it as a Status_SEE_KASSE code. It
        /// returns 0 on any exception, and 1 when the reply has no first result with a query result
        /// or reports a status not handled below; otherwise it returns the mapped code.
        /// </summary>
        public int SEE_StatusAbfrag(string TeilnehmerID, string BenutzerID, string PIN, string ZertifikatSeriennummer)
        {
            m_LastError = "";
            Status_SEE_KASSE result = Status_SEE_KASSE.NICHT_REGISTRIERT;

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                        | SecurityProtocolType.Tls11
                                                        | SecurityProtocolType.Tls12;

                int errorcode = 0;
                string errormsg = "";

                // Builds its own session and request instead of using callWSRegistrierkasse,
                // because the status item goes directly into the request's Item rather than inside
                // an rkdb packet, and carries its own packet number and timestamp.
                FonSessionService.sessionServicePortClient client = new FonSessionService.sessionServicePortClient();
                string sessionid = client.login(TeilnehmerID, BenutzerID, PIN, "HERSTELLER_UID_PLACEHOLDER", out errorcode, out errormsg);
                if (errorcode != 0)
                {
                    throw (new Exception($"Fehler beim Login bei Finanzonline. ({errorcode}, {errormsg})"));
                }

                FonRegKasseService.rkdbServicePortClient rkservice = new FonRegKasseService.rkdbServicePortClient();

                var StatSee = new FonRegKasseService.status_see();
                StatSee.satznr = "1";
                StatSee.paket_nr = "1";
                StatSee.zertifikatsseriennummer = Zertifikat(ZertifikatSeriennummer);
                StatSee.ts_erstellung = DateTime.Now;

                FonRegKasseService.rkdbRequest rkdbSend = new FonRegKasseService.rkdbRequest();
                rkdbSend.tid = TeilnehmerID;
                rkdbSend.benid = BenutzerID;
                rkdbSend.id = sessionid;
                rkdbSend.art_uebermittlung = FonRegKasseService.art_uebermittlung.P;
                rkdbSend.erzwinge_asynchron = false;
                rkdbSend.Item = StatSee;

                FonRegKasseService.rkdbResponse response = rkservice.rkdb(rkdbSend);
                // Logout comes after the call and before the result is read, so reading the status
                // needs no open session.
                client.logout(TeilnehmerID, BenutzerID, sessionid, out errormsg);

                // Only the first result is read. The guards avoid indexing a missing or empty
                // array and reading a missing query result.
                if (response.result != null && response.result.Count() > 0 && response.result[0].abfrage_ergebnis != null)
                {
                    // Statuses without a case here keep the default NICHT_REGISTRIERT code.
                    switch (response.result[0].abfrage_ergebnis.status)
                    {
                        case FonRegKasseService.abfrage_ergebnisStatus.IN_BETRIEB: result = Status_SEE_KASSE.IN_BETRIEB; break;
                        case FonRegKasseService.abfrage_ergebnisStatus.REGISTRIERT: result = Status_SEE_KASSE.REGISTRIERT; break;
                        case FonRegKasseService.abfrage_ergebnisStatus.AKTIVIERT: result = Status_SEE_KASSE.AKTIVIERT; break;
                        case FonRegKasseService.abfrage_ergebnisStatus.AUSFALL: result = Status_SEE_KASSE.AUSFALL; break;
                    }
                }
                // The cast yields the enum's numeric value, e.g. AUSFALL returns 3.
                return (int)result;
            }
            catch(Exception ex)
            {
                m_LastError = ex.Message;
                // 0 is the ERROR code, so callers can tell a failed query from an unregistered
                // unit, which is 1.
                return 0;
            }
        }

        /// <summary>
        /// Reports a failure of a signature unit starting at BeginnAusfall with reason code
        /// AusfallGrund. Only 1, 2 and 99 are accepted, and this is checked before any network
        /// traffic.
        /// </summary>
        public bool SEE_Ausfall(string TeilnehmerID, string BenutzerID, string PIN, string ZertifikatSeriennummer, string BeginnAusfall, int AusfallGrund)
        {
            m_LastError = "";
            if(AusfallGrund != 1 && AusfallGrund != 2 && AusfallGrund != 99)
            {
                m_LastError = "Ausfallgrund ungültig.";
                return false;
            }

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                        | SecurityProtocolType.Tls11
                                                        | SecurityProtocolType.Tls12;

                var ausfall = new FonRegKasseService.ausfall();
                // DateTime.Parse reads the string in the current culture's format. Text it cannot
                // read throws FormatException, which the catch turns into the error text.
                ausfall.beginn_ausfall = DateTime.Parse(BeginnAusfall);
                ausfall.begruendung = AusfallGrund;

                var see = new FonRegKasseService.ausfall_se()
                {
                    satznr = "1",
                    zertifikatsseriennummer = Zertifikat(ZertifikatSeriennummer),
                    Item = ausfall
                };

                FonRegKasseService.rkdbResponse response = callWSRegistrierkasse(TeilnehmerID, BenutzerID, PIN, see);
                // Same message collection as in SEE_Registrieren.
                foreach (var res in response.result)
                {
                    if (res.rkdbMessage != null)
                    {
                        foreach (var msg in res.rkdbMessage)
                        {
                            if (msg.rc != "0")
                            {
                                if (string.IsNullOrEmpty(m_LastError) == false) { m_LastError += Environment.NewLine; }
                                m_LastError += $"{msg.rc} : {msg.msg}";
                            }
                        }
                    }
                }
                return (string.IsNullOrEmpty(m_LastError));
            }
            catch (Exception ex) { m_LastError = ex.Message; }
            return false;
        }

        /// <summary>
        /// Reports a signature unit taken out of operation; only reason codes 6 and 7 are accepted.
        /// The ausserbetriebnahme record is sent as the Item of the same ausfall_se type used for
        /// failures.
        /// </summary>
        public bool SEE_Ausserbetriebnahme(string TeilnehmerID, string BenutzerID, string PIN, string ZertifikatSeriennummer, int AusserbetriebnahmeGrund) 
        {
            m_LastError = "";
            if (AusserbetriebnahmeGrund != 6 && AusserbetriebnahmeGrund != 7)
            {
                m_LastError = "Außerbetriebnahmegrund ungültig.";
                return false;
            }

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                        | SecurityProtocolType.Tls11
                                                        | SecurityProtocolType.Tls12;

                var ausserbetriebnahme = new FonRegKasseService.ausserbetriebnahme();
                ausserbetriebnahme.begruendung = AusserbetriebnahmeGrund;

                var see = new FonRegKasseService.ausfall_se()
                {
                    satznr = "1",
                    zertifikatsseriennummer = Zertifikat(ZertifikatSeriennummer),
                    Item = ausserbetriebnahme
                };

                FonRegKasseService.rkdbResponse response = callWSRegistrierkasse(TeilnehmerID, BenutzerID, PIN, see);
                foreach (var res in response.result)
                {
                    if (res.rkdbMessage != null)
                    {
                        foreach (var msg in res.rkdbMessage)
                        {
                            if (msg.rc != "0")
                            {
                                if (string.IsNullOrEmpty(m_LastError) == false) { m_LastError += Environment.NewLine; }
                                m_LastError += $"{msg.rc} : {msg.msg}";
                            }
                        }
                    }
                }
                return (string.IsNullOrEmpty(m_LastError));
            }
            catch (Exception ex) { m_LastError = ex.Message; }
            return false;
        }

        /// <summary>
        /// Reports a signature unit back in operation. EndeAusfall is parsed the same way as the
        /// start date in SEE_Ausfall, and no reason code is involved.
        /// </summary>
        public bool SEE_Wiederinbetriebnahme(string TeilnehmerID, string BenutzerID, string PIN, string ZertifikatSeriennummer, string EndeAusfall)
        {
            m_LastError = "";

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                        | SecurityProtocolType.Tls11
                                                        | SecurityProtocolType.Tls12;

                var see = new FonRegKasseService.wiederinbetriebnahme_se()
                {
                    ende_ausfall = DateTime.Parse(EndeAusfall),
                    satznr = "1",
                    zertifikatsseriennummer = Zertifikat(ZertifikatSeriennummer)
                };

                FonRegKasseService.rkdbResponse response = callWSRegistrierkasse(TeilnehmerID, BenutzerID, PIN, see);
                foreach (var res in response.result)
                {
                    if (res.rkdbMessage != null)
                    {
                        foreach (var msg in res.rkdbMessage)
                        {
                            if (msg.rc != "0")
                            {
                                if (string.IsNullOrEmpty(m_LastError) == false) { m_LastError += Environment.NewLine; }
                                m_LastError += $"{msg.rc} : {msg.msg}";
                            }
                        }
                    }
                }
                return (string.IsNullOrEmpty(m_LastError));
            }
            catch (Exception ex) { m_LastError = ex.Message; }
            return false;
        }

        /// <summary>
        /// Sends a machine-readable receipt code for verification. Returns true only if every
        /// result carries a verification list and every entry in those lists is VERIFIED.
        /// </summary>
        public bool BelegPruefen(string TeilnehmerID, string BenutzerID, string PIN, string MaschinenLesbarerCode)
        {
            m_LastError = "";

            // Exceptions thrown here are reported with the inner exception appended after a "|";
            // the other methods keep only the message.
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                        | SecurityProtocolType.Tls11
                                                        | SecurityProtocolType.Tls12;

                var beleg = new FonRegKasseService.belegpruefung()
                {
                    satznr = "1",
                    beleg = MaschinenLesbarerCode
                };

                // Each result is examined through its verification list, not the rkdbMessage list
                // used by the other methods.
                FonRegKasseService.rkdbResponse response = callWSRegistrierkasse(TeilnehmerID, BenutzerID, PIN, beleg);
                foreach (var res in response.result)
                {
                    if (res.verificationResultList != null)
                    {
                        foreach (var msg in res.verificationResultList)
                        {
                            // Each non-verified entry overwrites the text, so when several fail
                            // only the detail message of the last one remains.
                            if (msg.verificationState != FonRegKasseService.verificationResultVerificationState.VERIFIED)
                            {
                                m_LastError = "Belegprüfung fehlgeschlagen. " + msg.verificationResultDetailedMessage;
                            }
                        }
                    }
                    else
                    {
                        // A result without a verification list counts as a failure, even if other
                        // results verified.
                        m_LastError = "Kein gültiges Ergebnis vom FinanzOnline erhalten.";
                    }
                }
                return string.IsNullOrEmpty(m_LastError);
            }
            catch (Exception ex) { m_LastError = $"Exception: {ex.Message} | {ex.InnerException}"; }
            return false;
        }

        /// <summary>
        /// Registers a cash register by its numeric id, sent as decimal text, together with the
        /// Base64 AES key string, which is forwarded without local checks.
        /// </summary>
        public bool Kasse_Registrieren(string TeilnehmerID, string BenutzerID, string PIN, short KassenID, string base64AESKey)
        {
            m_LastError = "";

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                        | SecurityProtocolType.Tls11
                                                        | SecurityProtocolType.Tls12;

                var kasse = new FonRegKasseService.registrierung_kasse()
                {
                    satznr = "1",
                    kassenidentifikationsnummer = KassenID.ToString(),
                    benutzerschluessel = base64AESKey
                };

                FonRegKasseService.rkdbResponse response = callWSRegistrierkasse(TeilnehmerID, BenutzerID, PIN, kasse);
                foreach (var res in response.result)
                {
                    if (res.rkdbMessage != null)
                    {
                        foreach (var msg in res.rkdbMessage)
                        {
                            if (msg.rc != "0")
                            {
                                if (string.IsNullOrEmpty(m_LastError) == false) { m_LastError += Environment.NewLine; }
                                m_LastError += $"{msg.rc} : {msg.msg}";
                            }
                        }
                    }
                }
                return (string.IsNullOrEmpty(m_LastError));
            }
            catch (Exception ex) { m_LastError = ex.Message; }
            return false;
        }

        /// <summary>
        /// Reports a cash register failure. The switch admits only reason codes 1, 5 and 99; any
        /// other value falls past it to the invalid-reason message without contacting the service.
        /// </summary>
        public bool Kasse_Ausfall(string TeilnehmerID, string BenutzerID, string PIN, short KassenID, string BeginnAusfall, int AusfallGrund)
        {
            m_LastError = "";

            switch (AusfallGrund)
            {
                case 1:
                case 5:
                case 99:
                    try
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                                | SecurityProtocolType.Tls11
                                                                | SecurityProtocolType.Tls12;

                        var ausfall = new FonRegKasseService.ausfall();
                        ausfall.beginn_ausfall = DateTime.Parse(BeginnAusfall);
                        ausfall.begruendung = AusfallGrund;

                        var kasse = new FonRegKasseService.ausfall_kasse()
                        {
                            satznr = "1",
                            kassenidentifikationsnummer = KassenID.ToString(),
                            Item = ausfall
                        };

                        FonRegKasseService.rkdbResponse response = callWSRegistrierkasse(TeilnehmerID, BenutzerID, PIN, kasse);
                        foreach (var res in response.result)
                        {
                            if (res.rkdbMessage != null)
                            {
                                foreach (var msg in res.rkdbMessage)
                                {
                                    if (msg.rc != "0")
                                    {
                                        if (string.IsNullOrEmpty(m_LastError) == false) { m_LastError += Environment.NewLine; }
                                        m_LastError += $"{msg.rc} : {msg.msg}";
                                    }
                                }
                            }
                        }
                        return (string.IsNullOrEmpty(m_LastError));
                    }
                    catch (Exception ex) { m_LastError = ex.Message; }
                    // Reached in the case block only after an exception. The return keeps control
                    // from leaving the switch and overwriting the exception text with the
                    // invalid-reason message.
                    return false;
            }
            m_LastError = "Ausfallgrund ungültig.";
            return false;
        }

        /// <summary>
        /// Reports a cash register taken out of operation with reason code 6 or 7. The record is
        /// sent inside an ausfall_kasse, just as the signature-unit variant uses ausfall_se.
        /// </summary>
        public bool Kasse_Ausserbetriebnahme(string TeilnehmerID, string BenutzerID, string PIN, short KassenID, int AusserbetriebnahmeGrund)
        {
            m_LastError = "";
            if (AusserbetriebnahmeGrund != 6 && AusserbetriebnahmeGrund != 7)
            {
                m_LastError = "Außerbetriebnahmegrund ungültig.";
                return false;
            }
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                        | SecurityProtocolType.Tls11
                                                        | SecurityProtocolType.Tls12;

                var ausserbetriebnahme = new FonRegKasseService.ausserbetriebnahme();
                ausserbetriebnahme.begruendung = AusserbetriebnahmeGrund;

                var kasse = new FonRegKasseService.ausfall_kasse()
                {
                    satznr = "1",
                    kassenidentifikationsnummer = KassenID.ToString(),
                    Item = ausserbetriebnahme
                };

                FonRegKasseService.rkdbResponse response = callWSRegistrierkasse(TeilnehmerID, BenutzerID, PIN, kasse);
                foreach (var res in response.result)
                {
                    if (res.rkdbMessage != null)
                    {
                        foreach (var msg in res.rkdbMessage)
                        {
                            if (msg.rc != "0")
                            {
                                if (string.IsNullOrEmpty(m_LastError) == false) { m_LastError += Environment.NewLine; }
                                m_LastError += $"{msg.rc} : {msg.msg}";
                            }
                        }
                    }
                }
                return (string.IsNullOrEmpty(m_LastError));
            }
            catch (Exception ex) { m_LastError = ex.Message; }
            return false;
        }

        /// <summary>
        /// Reports a cash register back in operation from EndeAusfall onwards, parsed in the
        /// current culture.
        /// </summary>
        public bool Kasse_Wiederinbetriebnahme(string TeilnehmerID, string BenutzerID, string PIN, short KassenID, string EndeAusfall)
        {
            m_LastError = "";

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                        | SecurityProtocolType.Tls11
                                                        | SecurityProtocolType.Tls12;

                var kasse = new FonRegKasseService.wiederinbetriebnahme_kasse()
                {
                    ende_ausfall = DateTime.Parse(EndeAusfall),
                    satznr = "1",
                    kassenidentifikationsnummer = KassenID.ToString()
                };

                FonRegKasseService.rkdbResponse response = callWSRegistrierkasse(TeilnehmerID, BenutzerID, PIN, kasse);
                foreach (var res in response.result)
                {
                    if (res.rkdbMessage != null)
                    {
                        foreach (var msg in res.rkdbMessage)
                        {
                            if (msg.rc != "0")
                            {
                                if (string.IsNullOrEmpty(m_LastError) == false) { m_LastError += Environment.NewLine; }
                                m_LastError += $"{msg.rc} : {msg.msg}";
                            }
                        }
                    }
                }
                return (string.IsNullOrEmpty(m_LastError));
            }
            catch (Exception ex) { m_LastError = ex.Message; }
            return false;
        }

        /// <summary>
        /// Cash register counterpart of SEE_StatusAbfrag: same session handling and the same
        /// integer codes, with the register id sent as decimal text in place of the certificate
        /// serial.
        /// </summary>
        public int Kasse_StatusAbfrage(string TeilnehmerID, string BenutzerID, string PIN, short KassenID)
        {
            m_LastError = "";
            Status_SEE_KASSE result = Status_SEE_KASSE.NICHT_REGISTRIERT;

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                        | SecurityProtocolType.Tls11
                                                        | SecurityProtocolType.Tls12;

                int errorcode = 0;
                string errormsg = "";

                FonSessionService.sessionServicePortClient client = new FonSessionService.sessionServicePortClient();
                string sessionid = client.login(TeilnehmerID, BenutzerID, PIN, "HERSTELLER_UID_PLACEHOLDER", out errorcode, out errormsg);
                if (errorcode != 0)
                {
                    throw (new Exception($"Fehler beim Login bei Finanzonline. ({errorcode}, {errormsg})"));
                }

                FonRegKasseService.rkdbServicePortClient rkservice = new FonRegKasseService.rkdbServicePortClient();

                var StatKasse = new FonRegKasseService.status_kasse();
                StatKasse.satznr = "1";
                StatKasse.paket_nr = "1";
                StatKasse.kassenidentifikationsnummer = KassenID.ToString();
                StatKasse.ts_erstellung = DateTime.Now;

                FonRegKasseService.rkdbRequest rkdbSend = new FonRegKasseService.rkdbRequest();
                rkdbSend.tid = TeilnehmerID;
                rkdbSend.benid = BenutzerID;
                rkdbSend.id = sessionid;
                rkdbSend.art_uebermittlung = FonRegKasseService.art_uebermittlung.P;
                rkdbSend.erzwinge_asynchron = false;
                rkdbSend.Item = StatKasse;

                FonRegKasseService.rkdbResponse response = rkservice.rkdb(rkdbSend);
                client.logout(TeilnehmerID, BenutzerID, sessionid, out errormsg);

                if (response.result != null && response.result.Count() > 0 && response.result[0].abfrage_ergebnis != null)
                {
                    switch (response.result[0].abfrage_ergebnis.status)
                    {
                        case FonRegKasseService.abfrage_ergebnisStatus.IN_BETRIEB: result = Status_SEE_KASSE.IN_BETRIEB; break;
                        case FonRegKasseService.abfrage_ergebnisStatus.REGISTRIERT: result = Status_SEE_KASSE.REGISTRIERT; break;
                        case FonRegKasseService.abfrage_ergebnisStatus.AKTIVIERT: result = Status_SEE_KASSE.AKTIVIERT; break;
                        case FonRegKasseService.abfrage_ergebnisStatus.AUSFALL: result = Status_SEE_KASSE.AUSFALL; break;
                    }
                }
                return (int)result;
            }
            catch (Exception ex)
            {
                m_LastError = ex.Message;
                return 0;
            }
        }

    }

    /// <summary>
    /// Helpers for the key, its checksum, receipt codes and the TCP server. Every method swallows
    /// exceptions and returns an empty string or false instead.
    /// </summary>
    public class RegUtils
    {
        /// <summary>
        /// Returns the key bytes from RKAesIcm.GenerateKey as Base64, or an empty string if
        /// generation throws.
        /// </summary>
        public string GetAESSchluesselBase64Encoded()
        {
            try
            {
                return Convert.ToBase64String(RKAesIcm.GenerateKey());
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the Base64 key text itself, not the decoded key, with SHA-256
        /// and keeps the first 3 of the 32 hash bytes. 3 bytes are 24 bits, which Base64 encodes as
        /// exactly 4 characters with no padding, so the result is a 4-character checksum.
        /// </summary>
        public string GetAESSchluesselPruefsumme(string base64AESKey)
        {
            try
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(base64AESKey);
                byte[] hashValue = SHA256.Create().ComputeHash(inputBytes);
                string checksum = Convert.ToBase64String(new List<byte>(hashValue).GetRange(0, 3).ToArray());
                return checksum.Replace("=","");
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Returns the serial number only when Tools reports exactly one. With none or several, or
        /// on an exception, the result is empty and the caller must choose another way.
        /// </summary>
        public string GetSEEZertifikatSeriennummer()
        {

            try
            {
                var liste = Tools.GetSEEZertifikatSeriennummern(false);
                if (liste.Count() == 1) 
                {
                    return liste[0];
                }
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Asks the server at HostName:Port for all signature unit serial numbers and joins them
        /// with "|", e.g. two serials A and B give "A|B". A missing host or port, a connection or
        /// read failure, or a reply without a list all yield an empty string.
        /// </summary>
        public string GetAllSEEZertifikatSeriennummern(string HostName, string Port)
        {
            string result = "";

            if (string.IsNullOrEmpty(HostName) || string.IsNullOrEmpty(Port))
            {
                return result;
            }

            try
            {
                TcpClient client = new TcpClient(HostName, Convert.ToInt32(Port));

                using (NetworkStream stream = client.GetStream())
                {
                    // Reads give up after 5000 ms. The resulting IOException ends the call through
                    // the catch with an empty result.
                    stream.ReadTimeout = 5000;

                    var data_send = new SCRksvSocketData 
                    { 
                        FunktionCode = SCRksvSocketFunktionCode.GET_SEE_SNR
                    };

                    // The request is sent as bare UTF-8 XML with no length prefix or terminator.
                    // The receiver finds the end by succeeding to parse it, as StreamToObject does
                    // on this side.
                    byte[] payload_send = Encoding.UTF8.GetBytes(SocketDataSerialisation.ObjectToString(data_send));
                    stream.Write(payload_send, 0, payload_send.Count());
                    stream.Flush();

                    var data_received = SocketDataSerialisation.StreamToObject(stream);
                    if (data_received != null && data_received.Out_SEE_SNR_Liste != null)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (string item in data_received.Out_SEE_SNR_Liste)
                        {
                            if (sb.Length > 0) { sb.Append("|"); }
                            sb.Append(item);
                        }
                        result = sb.ToString();
                    }
                }
                client.Close();
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Turns a compact JWS of three dot-separated parts into the machine-readable code: the
        /// middle part after Tools.FromBase64URL, an underscore, then the third part converted to
        /// standard Base64. Any other part count, or an exception, gives an empty string.
        /// </summary>
        public string GetMaschinenLesbarenCodeFromJWSKompakt(string JWSKompaktData)
        {
            try
            {
                string[] splitted = JWSKompaktData.Split(new char[] { '.' });
                if (splitted.Count() == 3)
                {
                    string thirdPart = splitted[2];

                    // die dritte Zeichenkette in den ML-Code wandeln
                    // https://onlinestatus.finanzonline.bmf.gv.at/fon/html/uhp.XHTML_SIGN,_PRINT,_QR_CODE_AND_CHECK.de.jsp
                    // 1. alle „-“ werden durch „+“-Zeichen ersetzt
                    // 2. alle „_“ werden durch „/“-Zeichen ersetzt
                    // 3. falls die Länge des so gewandelten Werts nicht durch 4 teilbar ist, dann Anhang von 1 bzw. 2 „=“
                    thirdPart = Tools.Base64URLToBase64(thirdPart);

                    return Tools.FromBase64URL(splitted[1]) + "_" + thirdPart;
                }
            }
            catch { }
            return "";
        }

        /// <summary>
        /// True when the third part of a compact JWS equals the Base64URL form of the fixed text
        /// "Sicherheitseinrichtung ausgefallen". Returns false for anything else, including input
        /// without exactly three parts.
        /// </summary>
        public bool GetSignatureinheitAusgefallenFromJWSKompakt(string JWSKompaktData)
        {
            try
            {
                string[] splitted = JWSKompaktData.Split(new char[] { '.' });
                if (splitted.Count() == 3)
                {
                    return (splitted[2] == Tools.ToBase64URL("Sicherheitseinrichtung ausgefallen"));
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Sends CHECK_SERVER_RUNNING and returns the server's Out_ServerRunOK. Returns false when
        /// connecting, sending or parsing fails, or when the reply stream ends before a parsable
        /// message arrives.
        /// </summary>
        public bool CheckRemoteServerRunning(string HostName, string Port)
        {
            bool result = false;
            try
            {
                TcpClient client = new TcpClient(HostName, Convert.ToInt32(Port));

                using (NetworkStream stream = client.GetStream())
                {
                    stream.ReadTimeout = 5000;

                    var data_send = new SCRksvSocketData { FunktionCode = SCRksvSocketFunktionCode.CHECK_SERVER_RUNNING };

                    byte[] payload_send = Encoding.UTF8.GetBytes(SocketDataSerialisation.ObjectToString(data_send));
                    stream.Write(payload_send, 0, payload_send.Count());
                    stream.Flush();

                    var data_received = SocketDataSerialisation.StreamToObject(stream);
                    if (data_received != null)
                    {
                        result = data_received.Out_ServerRunOK;
                    }
                }
                client.Close();
            }
            catch { }
            return result;
        }
    }

    /// <summary>
    /// Selects the action the server performs; sent in the FunktionCode of each request.
    /// </summary>
    public enum SCRksvSocketFunktionCode
    {
        CHECK_SERVER_RUNNING,
        GET_SEE_SNR
    }

    /// <summary>
    /// One message type for both directions: the client fills FunktionCode and any In_ fields, and
    /// the reply fills the Out_ fields. XmlSerializer, not the Serializable attribute, turns it
    /// into text, so its members must stay public fields.
    /// </summary>
    [Serializable]
    public class SCRksvSocketData
    {
        public SCRksvSocketFunktionCode FunktionCode;
        public string LastError;             // every
        public bool Out_ServerRunOK;         // CheckRemoteServerRunning
        public List<string> Out_SEE_SNR_Liste; // GetAllSEEZertifikatSeriennummern
        public string In_AufbereiteteBelegdaten;    // Signatur
        public string In_hexSEEZertSNrUse;          // Signatur
        public string Out_JWSSignaturKompakt;       // Signatur
        public string Out_MaschinenLesbarerCode;    // Signatur
    }

    /// <summary>
    /// Turns SCRksvSocketData into XML text and back. A parse failure comes back as null, which
    /// StreamToObject uses as the signal that more bytes are needed.
    /// </summary>
    public static class SocketDataSerialisation
    {
        public static string ObjectToString(SCRksvSocketData data)
        {
            var formatter = new XmlSerializer(typeof(SCRksvSocketData));
            using (var mem = new MemoryStream())
            {
                using (var writer = new StreamWriter(mem, Encoding.UTF8))
                {
                    formatter.Serialize(writer, data);
                    // The memory stream is rewound so the text is read from the start of what the
                    // serializer wrote.
                    mem.Seek(0, SeekOrigin.Begin);
                    return Tools.StreamToString(mem);
                }
            }
        }

        /// <summary>
        /// Returns null for any input that does not deserialize, including an incomplete message.
        /// </summary>
        public static SCRksvSocketData StringToObject(string utf8Str)
        {
            try
            {
                var formatter = new XmlSerializer(typeof(SCRksvSocketData));
                var mem = Tools.StringToStream(utf8Str);
                return ((SCRksvSocketData)formatter.Deserialize(mem));
            }
            catch { }
            return null;
        }

        // liest, bis die Daten vollständig sind, auch wenn sie in mehreren Teilen ankommen
        public static SCRksvSocketData StreamToObject(Stream stream)
        {
            MemoryStream received = new MemoryStream();
            byte[] buffer = new byte[2048];
            SCRksvSocketData data = null;
            int count;
            // The loop ends when a parse succeeds, or when Read returns 0 because the peer closed
            // the connection; in that case null is returned. Example: a 3000-byte reply arriving
            // as 2048 and 952 bytes fails to parse after the first read and succeeds after the
            // second.
            while (data == null && (count = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                received.Write(buffer, 0, count);
                // The whole accumulated buffer is decoded again each time, so a multi-byte UTF-8
                // character split across two reads decodes correctly once both halves are present.
                data = StringToObject(Encoding.UTF8.GetString(received.ToArray()));
            }
            return data;
        }
    }
}
