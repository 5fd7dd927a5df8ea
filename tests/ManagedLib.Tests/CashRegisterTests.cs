/*
 * Runs CashRegister's FinanzOnline calls against a local server that FinanzOnlineFixture starts
 * once for the whole test class. The lifecycle tests register a signature unit or a register, then
 * report an outage, the recovery and the decommissioning, and check the status query's integer
 * code after each step. Other tests cover receipt checks, a refused login, grounds rejected before
 * sending, and server rejections. The server lives as long as the class, so state left by one test
 * stays visible to the next. That is why the tests that change server state use different register
 * numbers.
 */
using System;
using System.Configuration;
using System.ServiceModel.Configuration;
using ManagedLib.CashReg;
using Xunit;

namespace ManagedLib.Tests
{
    // Der FinanzOnline-Stand-in läuft auf dem Port, den die Endpunkte in app.config nennen.
    public sealed class FinanzOnlineFixture : IDisposable
    {
        private readonly FinanzOnlineServer.Server server;

        public FinanzOnlineFixture()
        {
            // The server listens on the port of the first client endpoint in app.config, so that
            // entry has to be the address CashRegister's calls go to.
            ClientSection client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            server = new FinanzOnlineServer.Server(client.Endpoints[0].Address.Port);
            server.Start();
        }

        public void Dispose()
        {
            server.Stop();
        }
    }

    public class CashRegisterTests : IClassFixture<FinanzOnlineFixture>
    {
        /// <summary>
        /// These are the status codes the status queries return. A failed query returns 0, as
        /// RefusedLoginFailsTheCall shows.
        /// </summary>
        private const int NICHT_REGISTRIERT = 1, IN_BETRIEB = 2, AUSFALL = 3, REGISTRIERT = 4;
        /// <summary>
        /// xUnit creates a new instance of this class for each test, so every test gets a fresh
        /// CashRegister while the fixture's server is shared.
        /// </summary>
        private readonly CashRegister register = new CashRegister();

        /// <summary>
        /// Builds a receipt of underscore-separated fields in which only the register number and
        /// the certificate serial vary.
        /// </summary>
        private static string Beleg(int kasse, string zertifikat)
        {
            return $"_R1-AT1_{kasse}_17_2026-12-01T10:00:00_12,50_0,00_0,00_0,00_0,00_aGFsbG8=_{zertifikat}_cHJldg==_c2ln";
        }

        [Fact]
        public void SignatureUnitLifecycle()
        {
            Assert.True(register.SEE_Registrieren("tid1", "ben", "pin", "5EE1"), register.LastError());
            Assert.Equal(REGISTRIERT, register.SEE_StatusAbfrag("tid1", "ben", "pin", "5EE1"));
            Assert.True(register.SEE_Ausfall("tid1", "ben", "pin", "5EE1", "2026-12-01T08:00:00", 1), register.LastError());
            Assert.Equal(AUSFALL, register.SEE_StatusAbfrag("tid1", "ben", "pin", "5EE1"));
            Assert.True(register.SEE_Wiederinbetriebnahme("tid1", "ben", "pin", "5EE1", "2026-12-02T08:00:00"), register.LastError());
            Assert.Equal(IN_BETRIEB, register.SEE_StatusAbfrag("tid1", "ben", "pin", "5EE1"));
            Assert.True(register.SEE_Ausserbetriebnahme("tid1", "ben", "pin", "5EE1", 6), register.LastError());
            Assert.Equal(NICHT_REGISTRIERT, register.SEE_StatusAbfrag("tid1", "ben", "pin", "5EE1"));
            // After a run of successful calls LastError is empty.
            Assert.Equal("", register.LastError());
        }

        [Fact]
        public void CashRegisterLifecycle()
        {
            Assert.True(register.Kasse_Registrieren("tid2", "ben", "pin", 1, "AAECAwQFBgcICQoLDA0ODxAREhMUFRYXGBkaGxwdHh8="), register.LastError());
            Assert.Equal(REGISTRIERT, register.Kasse_StatusAbfrage("tid2", "ben", "pin", 1));
            Assert.True(register.Kasse_Ausfall("tid2", "ben", "pin", 1, "2026-12-01T08:00:00", 5), register.LastError());
            Assert.Equal(AUSFALL, register.Kasse_StatusAbfrage("tid2", "ben", "pin", 1));
            Assert.True(register.Kasse_Wiederinbetriebnahme("tid2", "ben", "pin", 1, "2026-12-02T08:00:00"), register.LastError());
            Assert.Equal(IN_BETRIEB, register.Kasse_StatusAbfrage("tid2", "ben", "pin", 1));
            Assert.True(register.Kasse_Ausserbetriebnahme("tid2", "ben", "pin", 1, 7), register.LastError());
            Assert.Equal(NICHT_REGISTRIERT, register.Kasse_StatusAbfrage("tid2", "ben", "pin", 1));
            Assert.Equal("", register.LastError());
        }

        [Fact]
        public void ReceiptCheck()
        {
            Assert.True(register.Kasse_Registrieren("tid3", "ben", "pin", 3, "AAECAwQFBgcICQoLDA0ODxAREhMUFRYXGBkaGxwdHh8="), register.LastError());
            Assert.True(register.SEE_Registrieren("tid3", "ben", "pin", "A0B1C2"), register.LastError());

            // The receipt holds the serial in lower case while it was registered in upper case,
            // and the check still passes, so the serial comparison ignores case. The second
            // receipt fails on register 4, which was never registered.
            Assert.True(register.BelegPruefen("tid3", "ben", "pin", Beleg(3, "a0b1c2")), register.LastError());
            Assert.False(register.BelegPruefen("tid3", "ben", "pin", Beleg(4, "A0B1C2")));
            Assert.Equal("Belegprüfung fehlgeschlagen. Registrierkasse 4 ist nicht registriert.", register.LastError());
        }

        [Fact]
        public void RefusedLoginFailsTheCall()
        {
            Assert.False(register.SEE_Registrieren("tid4", "ben", "", "5EE1"));
            Assert.StartsWith("Fehler beim Login bei Finanzonline.", register.LastError());
            // A failed status query returns 0 instead of throwing, and its login error is reported
            // in the same way as for the registration.
            Assert.Equal(0, register.Kasse_StatusAbfrage("tid4", "", "pin", 1));
            Assert.StartsWith("Fehler beim Login bei Finanzonline.", register.LastError());
        }

        [Fact]
        public void InvalidGroundsAreRefusedBeforeSending()
        {
            // Ground 5 is refused for a signature unit outage but accepted for a register outage
            // in CashRegisterLifecycle, and ground 1 is refused for decommissioning a unit. These
            // messages have no return-code prefix, so they come from the local check.
            Assert.False(register.SEE_Ausfall("tid5", "ben", "pin", "5EE1", "2026-12-01T08:00:00", 5));
            Assert.Equal("Ausfallgrund ungültig.", register.LastError());
            Assert.False(register.Kasse_Ausfall("tid5", "ben", "pin", 1, "2026-12-01T08:00:00", 2));
            Assert.Equal("Ausfallgrund ungültig.", register.LastError());
            Assert.False(register.SEE_Ausserbetriebnahme("tid5", "ben", "pin", "5EE1", 1));
            Assert.Equal("Außerbetriebnahmegrund ungültig.", register.LastError());
            Assert.False(register.Kasse_Ausserbetriebnahme("tid5", "ben", "pin", 1, 5));
            Assert.Equal("Außerbetriebnahmegrund ungültig.", register.LastError());
        }

        [Fact]
        public void UnknownOrDuplicateUnitGivesServerMessage()
        {
            // A rejection from the server reads as its return code, " : ", then its message. An
            // unknown unit or register gives code 2.
            Assert.False(register.SEE_Ausfall("tid6", "ben", "pin", "FFFF", "2026-12-01T08:00:00", 2));
            Assert.Equal("2 : Signaturerstellungseinheit FFFF ist nicht registriert.", register.LastError());
            Assert.False(register.Kasse_Wiederinbetriebnahme("tid6", "ben", "pin", 9, "2026-12-02T08:00:00"));
            Assert.Equal("2 : Registrierkasse 9 ist nicht registriert.", register.LastError());
            Assert.True(register.Kasse_Registrieren("tid6", "ben", "pin", 9, "AAECAwQFBgcICQoLDA0ODxAREhMUFRYXGBkaGxwdHh8="), register.LastError());
            // Registering the same register a second time gives code 1.
            Assert.False(register.Kasse_Registrieren("tid6", "ben", "pin", 9, "AAECAwQFBgcICQoLDA0ODxAREhMUFRYXGBkaGxwdHh8="));
            Assert.Equal("1 : Registrierkasse 9 ist bereits registriert.", register.LastError());
        }
    }
}
