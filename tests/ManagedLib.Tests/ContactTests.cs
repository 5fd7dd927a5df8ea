/*
 * Tests Contact. Init starts a contact, the setters fill it, Add stores it, and Write saves every
 * stored contact to one vCard 3.0 file in UTF-8 with CRLF line ends. The expected text shows
 * commas, semicolons, newlines and backslashes escaped with a backslash. It also shows the name
 * filling N, FN and ORG, and that fields left unset produce no line. The second test checks the
 * messages for Add before Init, Write with nothing stored, and Write into a folder that does not
 * exist.
 */
using System.IO;
using System.Text;
using Xunit;

namespace ManagedLib.Tests
{
    public class ContactTests
    {
        [Fact]
        public void TwoContactsAreWrittenIntoOneVCardFile()
        {
            using (TempFolder folder = new TempFolder())
            {
                Contact contact = new Contact();
                contact.Init();
                contact.SetName("Müller, Bau; GmbH");
                contact.SetStreet("Hauptstraße 1");
                contact.SetPostal("1010");
                contact.SetCity("Wien");
                contact.SetState("Wien");
                contact.SetPhone1("+43 1 234");
                contact.SetPhone2("+43 664 567");
                contact.SetEmail("office@example.com");
                contact.SetHomepage("https://example.com");
                contact.SetNote("Zeile 1\nZeile 2\\");
                Assert.True(contact.Add());
                // Calling Init again starts the second contact. Huber's card has no address, phone
                // or note lines, so the earlier contact's fields are not carried over.
                contact.Init();
                contact.SetName("Huber");
                contact.SetEmail("huber@example.com");
                Assert.True(contact.Add());

                Assert.True(contact.Write(folder.File("kontakte.vcf")), contact.GetLastError());

                Assert.Equal(
                    "BEGIN:VCARD\r\nVERSION:3.0\r\n" +
                    "N:Müller\\, Bau\\; GmbH;;;;\r\nFN:Müller\\, Bau\\; GmbH\r\nORG:Müller\\, Bau\\; GmbH\r\n" +
                    "ADR;TYPE=WORK:;;Hauptstraße 1;Wien;Wien;1010;\r\n" +
                    "TEL;TYPE=WORK,VOICE:+43 1 234\r\nTEL;TYPE=WORK,VOICE:+43 664 567\r\n" +
                    "EMAIL;TYPE=INTERNET:office@example.com\r\nURL:https://example.com\r\n" +
                    "NOTE:Zeile 1\\nZeile 2\\\\\r\nEND:VCARD\r\n" +
                    "BEGIN:VCARD\r\nVERSION:3.0\r\n" +
                    "N:Huber;;;;\r\nFN:Huber\r\nORG:Huber\r\nEMAIL;TYPE=INTERNET:huber@example.com\r\nEND:VCARD\r\n",
                    File.ReadAllText(folder.File("kontakte.vcf"), Encoding.UTF8));
            }
        }

        [Fact]
        public void AddAndWriteFailWithTheirMessages()
        {
            // A fresh GUID gives a folder name that does not exist, so writing there has to fail.
            string missing = Path.Combine(Path.GetTempPath(), "fehlt-" + System.Guid.NewGuid().ToString("N"), "k.vcf");
            Contact contact = new Contact();
            // Without Init, Add fails and stores nothing, which is why the following Write reports
            // that no contacts exist.
            Assert.False(contact.Add());
            Assert.Equal("Kontakt ist nicht initialisiert.", contact.GetLastError());
            Assert.False(contact.Write(missing));
            Assert.Equal("Keine Kontakte vorhanden.", contact.GetLastError());

            contact.Init();
            contact.SetName("Huber");
            Assert.True(contact.Add());
            Assert.False(contact.Write(missing));
            // The message for a failed write includes the target path.
            Assert.Contains(missing, contact.GetLastError());
        }
    }
}
