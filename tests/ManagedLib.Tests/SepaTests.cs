/*
 * Builds SEPA files through the Sepa class's call sequence: Init and the Header setters first,
 * then InitItem, the Item setters and AddItem for each payment, and finally SaveCT or SaveDD into
 * a folder. The saved XML is read back with LINQ to XML and checked for its namespace, its leading
 * bytes, the group header totals, how items are split into PmtInf blocks and the generated ids. A
 * last test checks that saving into a missing folder fails and names the path in the error text.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ManagedLib.Tests
{
    public class SepaTests
    {
        private static Sepa NewSepa()
        {
            Sepa sepa = new Sepa();
            sepa.Init();
            sepa.HeaderName("Muster GmbH");
            sepa.HeaderIBAN("AT611904300234573201");
            sepa.HeaderBIC("BKAUATWW");
            sepa.HeaderCreditorId("AT12ZZZ00000000001");
            sepa.HeaderExecutionDate(15, 1, 2027);
            sepa.HeaderRefNum("4711");
            return sepa;
        }

        /// <summary>
        /// Non-SEPA items get a BBAN and a structured reference in place of IBAN, BIC and free
        /// text. Every item gets the mandate id 'M-' plus its name and the same fixed signing date.
        /// </summary>
        private static void AddItem(Sepa sepa, string name, double amount, bool noneSepa = false, bool b2b = false, int seqType = 0, string bic = "COBADEFFXXX")
        {
            sepa.InitItem();
            sepa.ItemName(name);
            sepa.ItemCurrency("EUR");
            sepa.ItemAmount(amount);
            sepa.ItemIsNoneSepaPayment(noneSepa);
            sepa.ItemIsB2B(b2b);
            sepa.ItemSeqType(seqType);
            if (noneSepa)
            {
                sepa.ItemBBAN("12345678901");
                sepa.ItemStructuredText("RF18539007547034");
            }
            else
            {
                sepa.ItemIBAN("DE89370400440532013000");
                sepa.ItemBIC(bic);
                sepa.ItemUnstructuredText("Rechnung " + name);
            }
            sepa.ItemMandateId("M-" + name);
            sepa.ItemMandateSign(1, 6, 2025);
            sepa.AddItem();
        }

        /// <summary>
        /// Collects the text of every descendant with the given local name in the element's own
        /// namespace, in document order; an element with no such descendants gives an empty array.
        /// </summary>
        private static string[] Values(XElement element, string name)
        {
            return element.Descendants(element.Name.Namespace + name).Select(e => e.Value).ToArray();
        }

        [Fact]
        public void CreditTransferGroupsSepaAndNonSepaPayments()
        {
            using (TempFolder folder = new TempFolder())
            {
                Sepa sepa = NewSepa();
                AddItem(sepa, "A", 100.5);
                AddItem(sepa, "B", 20, noneSepa: true);
                AddItem(sepa, "C", 0.25);

                // The second argument is false here, and the file is expected to start directly
                // with '<'. The debit test passes true and expects a UTF-8 BOM instead.
                Assert.True(sepa.SaveCT(folder.Path, false), sepa.GetLastError());

                // The file name is 'CT-' plus the header reference number set in NewSepa.
                byte[] bytes = File.ReadAllBytes(folder.File("CT-4711.xml"));
                Assert.Equal((byte)'<', bytes[0]);
                XElement root = XDocument.Load(folder.File("CT-4711.xml")).Root;
                Assert.Equal("urn:iso:std:iso:20022:tech:xsd:pain.001.001.03", root.Name.NamespaceName);
                XElement header = root.Descendants(root.Name.Namespace + "GrpHdr").Single();
                Assert.Equal(new[] { "3" }, Values(header, "NbOfTxs"));
                // Totals over all three items: 100.5 + 20 + 0.25 = 120.75.
                Assert.Equal(new[] { "120.75" }, Values(header, "CtrlSum"));

                XElement[] payments = root.Descendants(root.Name.Namespace + "PmtInf").ToArray();
                // The SEPA items A and C share one block, and the non-SEPA item B gets a block of
                // its own.
                Assert.Equal(2, payments.Length);
                // Sum for the first block: 100.5 + 0.25 = 100.75. The execution date is the one
                // given to HeaderExecutionDate, formatted year-month-day.
                Assert.Equal(new[] { "CT-4711-P1", "2", "100.75", "SEPA", "2027-01-15" },
                    new[] { "PmtInfId", "NbOfTxs", "CtrlSum", "Cd", "ReqdExctnDt" }.Select(n => Values(payments[0], n)[0]));
                // End-to-end ids count through the file in output order. A and C in the first
                // block get E1 and E2, and B in the second block gets E3 even though it was added
                // second.
                Assert.Equal(new[] { "CT-4711-E1", "CT-4711-E2" }, Values(payments[0], "EndToEndId"));
                Assert.Equal(new[] { "Rechnung A", "Rechnung C" }, Values(payments[0], "Ustrd"));
                Assert.Equal(new[] { "NURG" }, Values(payments[1], "Cd").Take(1));
                Assert.Equal(new[] { "CT-4711-E3" }, Values(payments[1], "EndToEndId"));
                // Skip(1) passes over the first Id inside CdtrAcct, leaving only the BBAN.
                Assert.Equal(new[] { "12345678901" }, Values(payments[1].Descendants(root.Name.Namespace + "CdtrAcct").Single(), "Id").Skip(1));
                Assert.Equal(new[] { "RF18539007547034" }, Values(payments[1], "Ref"));
                // The non-SEPA block has no creditor agent element; its item set no BIC.
                Assert.Empty(Values(payments[1], "CdtrAgt"));
            }
        }

        [Fact]
        public void DirectDebitGroupsByB2BAndSequenceType()
        {
            using (TempFolder folder = new TempFolder())
            {
                Sepa sepa = NewSepa();
                sepa.HeaderStuzzaNS(true);
                AddItem(sepa, "A", 10, seqType: 1);
                AddItem(sepa, "B", 20, b2b: true, seqType: 3);
                // Item C is given an empty BIC to check the NOTPROVIDED fallback further down.
                AddItem(sepa, "C", 30, seqType: 1, bic: "");
                AddItem(sepa, "D", 40, seqType: 0);

                Assert.True(sepa.SaveDD(folder.Path, true), sepa.GetLastError());

                byte[] bytes = File.ReadAllBytes(folder.File("DD-4711.xml"));
                Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, bytes.Take(3));
                XElement root = XDocument.Load(folder.File("DD-4711.xml")).Root;
                // HeaderStuzzaNS(true) makes the debit file use this STUZZA namespace in place of
                // the ISO one.
                Assert.Equal("ISO:pain.008.001.02:APC:STUZZA:payments:003", root.Name.NamespaceName);
                // Totals over all items: 10 + 20 + 30 + 40 = 100.00, written with two decimals.
                Assert.Equal(new[] { "4", "100.00" }, new[] { "NbOfTxs", "CtrlSum" }.Select(n => Values(root, n)[0]));

                XElement[] payments = root.Descendants(root.Name.Namespace + "PmtInf").ToArray();
                // The expected order maps seqType 3 to OOFF, 0 to FRST and 1 to RCUR. The B2B item
                // B forms its own block, ahead of the core blocks.
                Assert.Equal(new[] { "B2B", "COR1", "COR1" }, payments.Select(p => Values(p, "LclInstrm")[0]));
                Assert.Equal(new[] { "OOFF", "FRST", "RCUR" }, payments.Select(p => Values(p, "SeqTp")[0]));
                Assert.Equal(new[] { "1", "1", "2" }, payments.Select(p => Values(p, "NbOfTxs")[0]));
                // A and C, both core with seqType 1, share the third block: 10 + 30 = 40.00.
                Assert.Equal(new[] { "20.00", "40.00", "40.00" }, payments.Select(p => Values(p, "CtrlSum")[0]));
                Assert.Equal(new[] { "M-A", "M-C" }, Values(payments[2], "MndtId"));
                Assert.Equal(new[] { "2025-06-01", "2025-06-01" }, Values(payments[2], "DtOfSgntr"));
                // In that block the creditor's BIC comes first, then item A's; item C adds no BIC.
                Assert.Equal(new[] { "BKAUATWW", "COBADEFFXXX" }, Values(payments[2], "BIC"));
                // For item C, whose BIC is empty, the debtor agent carries NOTPROVIDED as its Id.
                Assert.Equal(new[] { "NOTPROVIDED" }, Values(payments[2].Descendants(root.Name.Namespace + "DbtrAgt").Last(), "Id"));
                // Skip(1) drops the first Id under CdtrSchmeId, leaving the creditor id set by
                // HeaderCreditorId.
                Assert.Equal(new[] { "AT12ZZZ00000000001" }, Values(payments[0].Element(root.Name.Namespace + "CdtrSchmeId"), "Id").Skip(1));
            }
        }

        [Fact]
        public void SavingIntoMissingFolderFails()
        {
            Sepa sepa = NewSepa();
            AddItem(sepa, "A", 1);
            // A random folder name under the temp path that is never created.
            string missing = Path.Combine(Path.GetTempPath(), "fehlt-" + System.Guid.NewGuid().ToString("N"));

            Assert.False(sepa.SaveCT(missing, false));
            Assert.Contains(missing, sepa.GetLastError());
            Assert.False(sepa.SaveDD(missing, false));
            Assert.Contains(missing, sepa.GetLastError());
        }
    }
}
