/*
 * Queues contacts in memory and writes them as vCard 3.0 records to one UTF-8 file, with no byte
 * order mark and with CRLF line ends. Each WriteFile call replaces the file with all contacts
 * queued so far, so contacts added later need another call.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ManagedLib
{
    internal class VCardAddress
    {
        public string Street;
        public string City;
        public string Zip;
        public string State;
    }

    internal class VCardContact
    {
        public string Surname;
        public string Company;
        public VCardAddress WorkAddress = new VCardAddress();
        public string WorkPhone1;
        public string WorkPhone2;
        public string EMail1;
        public string Homepage;
        public string Note;
    }

    internal class VCardWriter
    {
        private List<VCardContact> contacts = new List<VCardContact>();

        public void Add(VCardContact contact)
        {
            contacts.Add(contact);
        }

        private static string Escape(string value)
        {
            // Backslashes are escaped first so the ones added for ';', ',' and line breaks stay
            // single. CRLF is replaced before a lone LF, so it becomes one \n escape, not two.
            return (value ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        private static void AppendProperty(StringBuilder sb, string name, params string[] parts)
        {
            // A property whose parts are all null or empty is skipped, so a contact without a
            // surname gets neither an N nor an FN line.
            if (!string.IsNullOrEmpty(string.Concat(parts)))
                sb.Append(name).Append(':').Append(string.Join(";", parts.Select(Escape))).Append("\r\n");
        }

        public void WriteFile(string fileName)
        {
            StringBuilder sb = new StringBuilder();
            foreach (VCardContact c in contacts)
            {
                VCardAddress a = c.WorkAddress;
                sb.Append("BEGIN:VCARD\r\nVERSION:3.0\r\n");
                AppendProperty(sb, "N", c.Surname, "", "", "", "");
                AppendProperty(sb, "FN", c.Surname);
                AppendProperty(sb, "ORG", c.Company);
                // ADR's seven parts are post office box, extended address, street, city, region,
                // postal code and country, which is why State goes before Zip.
                AppendProperty(sb, "ADR;TYPE=WORK", "", "", a.Street, a.City, a.State, a.Zip, "");
                AppendProperty(sb, "TEL;TYPE=WORK,VOICE", c.WorkPhone1);
                AppendProperty(sb, "TEL;TYPE=WORK,VOICE", c.WorkPhone2);
                AppendProperty(sb, "EMAIL;TYPE=INTERNET", c.EMail1);
                AppendProperty(sb, "URL", c.Homepage);
                AppendProperty(sb, "NOTE", c.Note);
                sb.Append("END:VCARD\r\n");
            }
            File.WriteAllText(fileName, sb.ToString(), new UTF8Encoding(false));
        }
    }
}
