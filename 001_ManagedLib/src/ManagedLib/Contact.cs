/*
 * Collects contacts field by field and writes them to a vCard file. Init must run before any
 * setter, since the setters write into the object it creates. Add hands the current contact to a
 * writer that is created on first use, and Write saves everything added so far. Failures return
 * false and leave a message for GetLastError.
 */
using System;

namespace ManagedLib
{
    public class Contact
    {
        string ErrorString;
        VCardContact contact;
        VCardWriter writer;

        public void SetName(string value)
        {
            // The one value fills both surname and company.
            contact.Surname = value;
            contact.Company = value;
        }

        public void SetState(string value)
        {
            contact.WorkAddress.State = value;
        }

        public void SetPostal(string value)
        {
            contact.WorkAddress.Zip = value;
        }

        public void SetCity(string value)
        {
            contact.WorkAddress.City = value;
        }

        public void SetStreet(string value)
        {
            contact.WorkAddress.Street = value;
        }

        public void SetPhone1(string value)
        {
            contact.WorkPhone1 = value;
        }

        public void SetPhone2(string value)
        {
            contact.WorkPhone2 = value;
        }

        public void SetEmail(string value)
        {
            contact.EMail1 = value;
        }

        public void SetHomepage(string value)
        {
            contact.Homepage = value;
        }

        public void SetNote(string value)
        {
            contact.Note = value;
        }

        public bool Init()
        {
            // Replaces the current contact; an object already passed to Add stays with the writer.
            contact = new VCardContact();
            return true;
        }

        public bool Add()
        {
            // Only Add checks for a missing Init; the setters do not.
            if (contact == null)
            {
                ErrorString = "Kontakt ist nicht initialisiert.";
                return false;
            }

            if (writer == null)
                writer = new VCardWriter();

            writer.Add(contact);
            return true;
        }

        public bool Write(string fileName)
        {
            // Write fails until Add has succeeded at least once, because the writer is created
            // there.
            if (writer == null)
            {
                ErrorString = "Keine Kontakte vorhanden.";
                return false;
            }

            try
            {
                writer.WriteFile(fileName);
                return true;
            }
            catch (Exception ex)
            {
                // Write errors are reported through the return value and GetLastError rather than
                // thrown.
                ErrorString = ex.Message;
                return false;
            }
        }

        public string GetLastError()
        {
            return ErrorString;
        }
    }
}
