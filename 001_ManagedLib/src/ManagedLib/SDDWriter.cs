/*
 * Builds a SEPA direct debit initiation file (ISO 20022 pain.008.001.02) from a header and a list
 * of transactions, and saves it as XML in a folder. Generate sets the shared fields, builds the
 * Document root and a group header over all items, then groups the transactions by B2B flag and
 * sequence type. Each non-empty group becomes one PmtInf block, whose header comes from
 * BuildPmtHeader and whose DrctDbtTxInf entries come from BuildItem. In a direct debit the header
 * account is the creditor and each item is a debtor, which is the reverse of the credit transfer
 * writer. All helpers depend on xDoc, Header and strRefNum being set by Generate first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;

namespace ManagedLib
{
    /// <summary>
    /// State sits in fields that Generate replaces on every call, so an instance can produce files
    /// one after another but not concurrently.
    /// </summary>
    class SDDWriter
    {
        private XmlDocument xDoc;
        /// <summary>
        /// painElement is CstmrDrctDbtInitn, the parent of GrpHdr and of every PmtInf block.
        /// </summary>
        private XmlElement rootElement, painElement;
        private XmlElement grpElement;
        private SepaHeader Header;
        /// <summary>
        /// "DD-" plus Header.RefNum, used for MsgId, the file name, PmtInfId and EndToEndId.
        /// </summary>
        private string strRefNum;
        public SDDWriter()
        {
        }

        /// <summary>
        /// A transaction enters the group only when both its IsB2B flag and its SeqType match.
        /// Returns null for no match so Generate can skip the group, and BuildPmtHeader can read
        /// items[0].
        /// </summary>
        private SepaTransaction[] GetItems(SepaTransaction[] items, bool isB2B, SequenceType seqType)
        {
            List<SepaTransaction> list = new List<SepaTransaction>();
            foreach(SepaTransaction item in items)
            {
                if (item.IsB2B == isB2B && item.SeqType == seqType)
                    list.Add(item);
            }
            if (list.Count <= 0 ) return null;
            return list.ToArray();
        }

        private XmlElement CreateRoot()
        {
            XmlElement root = xDoc.CreateElement("Document");

            XmlAttribute ns = xDoc.CreateAttribute("xmlns");
            // StuzzaNS selects an alternative namespace string in place of the ISO 20022 one for
            // pain.008.001.02.
            if (Header.StuzzaNS)
                ns.Value = "ISO:pain.008.001.02:APC:STUZZA:payments:003";
            else
                ns.Value = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02";
            root.Attributes.Append(ns);

            XmlAttribute xsi = xDoc.CreateAttribute("xmlns:xsi");
            xsi.Value = "http://www.w3.org/2001/XMLSchema-instance";
            root.Attributes.Append(xsi);

            return root;
        }

        /// <summary>
        /// Creates an element with optional text, then one optional child, then one optional
        /// attribute, in that order; calls nest to build whole branches.
        /// </summary>
        private XmlElement CreateNode( string name, string data = null, XmlNode node = null, string attrName = null, string attrValue = null)
        {
            XmlElement element = xDoc.CreateElement(name);
            if (data != null)
            {
                XmlText text = xDoc.CreateTextNode(data);
                element.AppendChild(text);
            }
            if (node != null)
                element.AppendChild(node);
            if (attrName != null)
            {
                XmlAttribute attr = xDoc.CreateAttribute(attrName);
                attr.Value = attrValue;
                element.Attributes.Append(attr);
            }
            return element;
        }

        /// <summary>
        /// Counts and sums over every item passed in, across all groups. Two items of 20 and 0.5
        /// give NbOfTxs "2" and CtrlSum "20.50".
        /// </summary>
        private void BuildHeader(SepaTransaction[] items)
        {
            grpElement.AppendChild(CreateNode("MsgId", strRefNum));
            grpElement.AppendChild(CreateNode("CreDtTm", String.Format("{0:yyyy-MM-ddTHH:mm:ss}", DateTime.Now)));
            grpElement.AppendChild(CreateNode("NbOfTxs", SepaTools.Numeric(items.Count())));
            grpElement.AppendChild(CreateNode("CtrlSum", SepaTools.Amount(items.Sum(e => e.Amount))));
            grpElement.AppendChild(
                CreateNode("InitgPty", null,
                CreateNode("Nm", Header.Name)
                )
                );
        }

        /// <summary>
        /// The B2B flag and sequence type are taken from the first item, so the group must be
        /// non-empty and uniform, which GetItems guarantees. iCount yields PmtInfId such as
        /// "DD-R1-P3".
        /// </summary>
        private void BuildPmtHeader(XmlElement payElement, SepaTransaction[] items, int iCount)
        {
            bool bIsB2B = items[0].IsB2B;
            SequenceType seqType = items[0].SeqType;
            string strSeqType = "";
            // Maps the four sequence types to their codes. Any other value leaves strSeqType
            // empty, and SeqTp is still written.
            switch (seqType)
            {
                case SequenceType.First: strSeqType = "FRST";break;
                case SequenceType.Recurrence: strSeqType = "RCUR"; break;
                case SequenceType.Final: strSeqType = "FNAL"; break;
                case SequenceType.OneOff: strSeqType = "OOFF"; break;
            }

            payElement.AppendChild(CreateNode("PmtInfId", String.Format("{0}-P{1}", strRefNum, iCount)));
            payElement.AppendChild(CreateNode("PmtMtd", "DD"));
            payElement.AppendChild(CreateNode("NbOfTxs", SepaTools.Numeric(items.Count())));
            payElement.AppendChild(CreateNode("CtrlSum", SepaTools.Amount(items.Sum(e => e.Amount))));
            XmlElement PmtTpInf = CreateNode("PmtTpInf");
            payElement.AppendChild(PmtTpInf);
            PmtTpInf.AppendChild(
                CreateNode("SvcLvl", null,
                    CreateNode("Cd", "SEPA")
                )
                );
            // The local instrument is B2B for business-to-business groups and COR1 for all others.
            PmtTpInf.AppendChild(
                CreateNode("LclInstrm", null,
                    CreateNode("Cd", (bIsB2B ? "B2B" : "COR1"))
                )
                );
            PmtTpInf.AppendChild(CreateNode("SeqTp", strSeqType));

            // The header's ExecutionDate becomes the requested collection date, date part only.
            payElement.AppendChild(CreateNode("ReqdColltnDt", String.Format("{0:yyyy-MM-dd}", Header.ExecutionDate)));
            // Creditor name, account and agent come from the header, so they are identical in
            // every block.
            payElement.AppendChild(
                CreateNode("Cdtr", null,
                    CreateNode("Nm", Header.Name)
                )
                );
            payElement.AppendChild(
                CreateNode("CdtrAcct", null,
                    CreateNode("Id", null,
                        CreateNode("IBAN", Header.IBAN)
                    )
                )
                );
            payElement.AppendChild(
                CreateNode("CdtrAgt", null,
                    CreateNode("FinInstnId", null,
                        CreateNode("BIC", Header.BIC)
                    )
                )
                );
            payElement.AppendChild(CreateNode("ChrgBr", "SLEV"));
            // Othr is put into the CdtrSchmeId branch before it gets its children. This works
            // because the branch holds the same element object, which is then filled below.
            XmlElement Othr = CreateNode("Othr");
            payElement.AppendChild(
                CreateNode("CdtrSchmeId", null,
                    CreateNode("Id", null,
                        CreateNode("PrvtId", null,
                            Othr
                        )
                    )
                )
                );
            // The creditor identifier goes under a private Id with proprietary scheme name SEPA.
            Othr.AppendChild(CreateNode("Id", Header.CreditorId));
            Othr.AppendChild(
                CreateNode("SchmeNm", null,
                    CreateNode("Prtry", "SEPA")
                )
                );

        }

        /// <summary>
        /// Builds one debit entry. iCount is the running index over all groups, giving unique
        /// EndToEndIds like "DD-R1-E5".
        /// </summary>
        private XmlElement BuildItem(SepaTransaction item, int iCount)
        {
            XmlElement xeDrctDbtTxInf = CreateNode("DrctDbtTxInf");
            xeDrctDbtTxInf.AppendChild(
                CreateNode("PmtId", null,
                    CreateNode("EndToEndId", String.Format("{0}-E{1}", strRefNum, iCount))
                )
                );
            // InstdAmt sits directly under DrctDbtTxInf with a Ccy attribute; there is no Amt
            // wrapper as in the credit transfer.
            xeDrctDbtTxInf.AppendChild(
                CreateNode("InstdAmt", SepaTools.Amount(item.Amount), null, "Ccy", item.Currency)
                );
            // MndtRltdInf is attached under DrctDbtTx first and filled afterwards, so the mandate
            // Id and signature date end up inside it.
            XmlElement MndtRltdInf = CreateNode("MndtRltdInf");
            xeDrctDbtTxInf.AppendChild(
                CreateNode("DrctDbtTx", null,
                    MndtRltdInf
                )
                );
            MndtRltdInf.AppendChild(CreateNode("MndtId", item.MandateId));
            // Only the date part of MandateSign is written.
            MndtRltdInf.AppendChild(CreateNode("DtOfSgntr", String.Format("{0:yyyy-MM-dd}", item.MandateSign)));
            // Without a BIC, the debtor agent is given as Othr/Id "NOTPROVIDED" instead of a BIC
            // element.
            xeDrctDbtTxInf.AppendChild(
                CreateNode("DbtrAgt", null,
                    CreateNode("FinInstnId", null,
                        string.IsNullOrEmpty(item.BIC) ? CreateNode("Othr", null, CreateNode("Id", "NOTPROVIDED")) : CreateNode("BIC", item.BIC)
                    )
                )
                );
            xeDrctDbtTxInf.AppendChild(
                CreateNode("Dbtr", null,
                    CreateNode("Nm", item.Name)
                )
                );
            // The debtor account is always written as an IBAN, even when the item's IBAN is empty.
            xeDrctDbtTxInf.AppendChild(
                CreateNode("DbtrAcct", null,
                    CreateNode("Id", null,
                        CreateNode("IBAN", item.IBAN)
                    )
                )
                );
            // Unstructured text wins over structured text, and with neither present the item gets
            // no RmtInf.
            if (!string.IsNullOrEmpty(item.UnstructuredText))
            {
                xeDrctDbtTxInf.AppendChild(
                    CreateNode("RmtInf", null,
                        CreateNode("Ustrd", item.UnstructuredText)
                    )
                    );
            }
            else if (!string.IsNullOrEmpty(item.StructuredText))
            {
                xeDrctDbtTxInf.AppendChild(
                    CreateNode("RmtInf", null,
                        CreateNode("Strd", null,
                            CreateNode("CdtrRefInf", null,
                                CreateNode("Ref", item.StructuredText)
                            )
                        )
                    )
                    );
            }
            return xeDrctDbtTxInf;
        }

        /// <summary>
        /// Writes folderName\DD-&lt;RefNum&gt;.xml. items must be non-null, since it is counted,
        /// summed and filtered.
        /// </summary>
        public void Generate(string folderName, SepaHeader header, SepaTransaction[] items, bool bWithBOM)
        {
            Header = header;
            strRefNum = String.Format("DD-{0}", Header.RefNum);
            String filename = Path.Combine(folderName, strRefNum + ".xml");

            // A fresh document per call keeps earlier output out of this file.
            xDoc = new XmlDocument();

            xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
            rootElement = CreateRoot();
            painElement = CreateNode("CstmrDrctDbtInitn");
            grpElement = CreateNode("GrpHdr");
            // GrpHdr is attached before any PmtInf so that it stays first under CstmrDrctDbtInitn.
            xDoc.AppendChild(rootElement);
            rootElement.AppendChild(painElement);
            painElement.AppendChild(grpElement);

            BuildHeader(items);
            // Both counters run across all groups. pmtCounter numbers only the groups actually
            // written, and itemCounter numbers every item in write order.
            int pmtCounter = 0;
            int itemCounter = 0;

            // The outer pass takes B2B items first (j == 0) and then the rest. The inner pass
            // walks the SequenceType values 0 to 3, giving at most eight PmtInf blocks in that
            // fixed order.
            for (int j = 0; j < 2; j++)
                for (int i = 0; i < 4; i++)
                {
                    SepaTransaction[] group = GetItems(items, j == 0, (SequenceType)i);
                    if (group == null) continue;
                    XmlElement xePayment = CreateNode("PmtInf");
                    painElement.AppendChild(xePayment);
                    BuildPmtHeader(xePayment, group, ++pmtCounter);
                    foreach (SepaTransaction item in group)
                    {
                        xePayment.AppendChild(BuildItem(item, ++itemCounter));
                    }
                }

            // The UTF8Encoding flag controls the byte order mark, the output is indented, and the
            // declaration declares UTF-8 in both cases.
            using (XmlTextWriter tw = new XmlTextWriter(filename,  new UTF8Encoding(bWithBOM)))
            {
                tw.Formatting = Formatting.Indented;
                xDoc.Save(tw);
            }
        }
    }
}
