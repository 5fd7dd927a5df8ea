/*
 * Builds one SEPA credit transfer with a single item and one vCard contact through the calls a
 * host would make: Init, then the setters, then AddItem or Add, then the save. It returns 2 when
 * the argument count is not one. It returns 1 after printing the library's GetLastError text when
 * either save fails, and 0 when both succeed.
 */
using System;
using System.IO;
using ManagedLib;

namespace Example
{
    // Ruft ManagedLib wie ein Host-Programm auf: eine SEPA-Überweisung und eine vCard-Datei in den angegebenen Ordner.
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The single argument is the folder that receives both files.
            if (args.Length != 1)
            {
                Console.WriteLine("Aufruf: mono Example.exe ORDNER");
                return 2;
            }

            Sepa sepa = new Sepa();
            sepa.Init();
            sepa.HeaderName("Muster GmbH");
            sepa.HeaderIBAN("AT611904300234573201");
            sepa.HeaderBIC("BKAUATWW");
            sepa.HeaderExecutionDate(15, 1, 2027);
            sepa.HeaderRefNum("2027-001");
            sepa.InitItem();
            sepa.ItemName("Lieferant AG");
            sepa.ItemIBAN("DE89370400440532013000");
            sepa.ItemBIC("COBADEFFXXX");
            sepa.ItemCurrency("EUR");
            sepa.ItemAmount(1250.80);
            sepa.ItemUnstructuredText("Rechnung 4711");
            sepa.AddItem();
            if (!sepa.SaveCT(args[0], false))
            {
                Console.WriteLine("SEPA: " + sepa.GetLastError());
                return 1;
            }
            // This path is built here from "CT-" and the reference number given to HeaderRefNum;
            // SaveCT does not report it.
            Console.WriteLine("SEPA-Überweisung: " + Path.Combine(args[0], "CT-2027-001.xml"));

            Contact contact = new Contact();
            contact.Init();
            contact.SetName("Lieferant AG");
            contact.SetStreet("Hauptstraße 1");
            contact.SetPostal("1010");
            contact.SetCity("Wien");
            contact.SetPhone1("+43 1 234567");
            contact.SetEmail("office@example.com");
            contact.Add();
            if (!contact.Write(Path.Combine(args[0], "kontakte.vcf")))
            {
                Console.WriteLine("vCard: " + contact.GetLastError());
                return 1;
            }
            Console.WriteLine("vCard: " + Path.Combine(args[0], "kontakte.vcf"));
            return 0;
        }
    }
}
