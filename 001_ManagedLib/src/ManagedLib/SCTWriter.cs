/*
 * Builds a SEPA credit transfer initiation file (ISO 20022 pain.001.001.03) from a header and a
 * list of transactions, and saves it as XML in a folder. Generate is the entry point. It stores
 * the header and reference number in fields, creates the Document root, and writes one group
 * header covering all items. It then splits the items into a SEPA group and a non-SEPA group; each
 * non-empty group becomes one PmtInf block, filled by BuildPmtHeader and one BuildItem call per
 * transaction. Every helper reads xDoc, Header and strRefNum, so they only work after Generate has
 * set them.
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
    /// All per-run state lives in fields, and each Generate call overwrites it, so one instance
    /// must not run two Generate calls at the same time.
    /// </summary>
    class SCTWriter
    {
        /// <summary>
        /// Every element has to be created by this document, which is why CreateRoot and CreateNode
        /// build through the field instead of a local.
        /// </summary>
        private XmlDocument xDoc;
        /// <summary>
        /// painElement is the CstmrCdtTrfInitn element that holds GrpHdr followed by every PmtInf
        /// block; rootElement is the Document element above it.
        /// </summary>
        private XmlElement rootElement, painElement;
        private XmlElement grpElement;
        private SepaHeader Header;
        /// <summary>
        /// "CT-" plus Header.RefNum. It is the MsgId, the file name stem and the base of every
        /// PmtInfId and EndToEndId.
        /// </summary>
        private string strRefNum;

        public SCTWriter()
        {
        }

        /// <summary>
        /// Keeps the input order and returns null instead of an empty array. Generate skips a null
        /// group, and BuildPmtHeader relies on that because it reads items[0].
        /// </summary>
        private SepaTransaction[] GetItems(SepaTransaction[] items, bool isNoneSepaPayment)
        {
            List<SepaTransaction> list = new List<SepaTransaction>();
            foreach (SepaTransaction item in items)
            {
                if (item.IsNoneSepaPayment == isNoneSepaPayment)
                    list.Add(item);
            }
            if (list.Count <= 0) return null;
            return list.ToArray();
        }

        private XmlElement CreateRoot()
        {
            XmlElement root = xDoc.CreateElement("Document");

            XmlAttribute ns = xDoc.CreateAttribute("xmlns");
            // StuzzaNS swaps the ISO 20022 namespace for an alternative string. Both name
            // pain.001.001.03, and only the xmlns value differs.
            if (Header.StuzzaNS)
                ns.Value = "ISO:pain.001.001.03:APC:STUZZA:payments:003";
            else
                ns.Value = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03";
            root.Attributes.Append(ns);

            XmlAttribute xsi = xDoc.CreateAttribute("xmlns:xsi");
            xsi.Value = "http://www.w3.org/2001/XMLSchema-instance";
            root.Attributes.Append(xsi);

            return root;
        }

        /// <summary>
        /// Builds the element in a fixed order: text first, then the single child node, then the
        /// attribute. Any of these may be left null, and nesting CreateNode calls builds a whole
        /// branch in one expression.
        /// </summary>
        private XmlElement CreateNode(string name, string data = null, XmlNode node = null, string attrName = null, string attrValue = null)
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
        /// Counts and sums over all items, not per group. For amounts 10 and 5.5 this writes
        /// NbOfTxs "2" and CtrlSum "15.50"; an empty array gives "0" and "0.00".
        /// </summary>
        private void BuildHeader(SepaTransaction[] items)
        {
            grpElement.AppendChild(CreateNode("MsgId", strRefNum));
            // Local time with a literal T separator and no fraction or UTC offset.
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
        /// The items must be non-empty and share one IsNoneSepaPayment value, since the service
        /// level comes from the first item. iCount numbers the block, so a RefNum of R1 with iCount
        /// 2 gives PmtInfId "CT-R1-P2".
        /// </summary>
        private void BuildPmtHeader(XmlElement payElement, SepaTransaction[] items, int iCount)
        {
            bool bIsProprietary = items[0].IsNoneSepaPayment;
            payElement.AppendChild(CreateNode("PmtInfId", String.Format("{0}-P{1}", strRefNum, iCount)));
            payElement.AppendChild(CreateNode("PmtMtd", "TRF"));
            payElement.AppendChild(CreateNode("NbOfTxs", SepaTools.Numeric(items.Count())));
            payElement.AppendChild(CreateNode("CtrlSum", SepaTools.Amount(items.Sum(e => e.Amount))));
            // The service level code is NURG for the non-SEPA group and SEPA otherwise.
            payElement.AppendChild(
                CreateNode("PmtTpInf", null,
                    CreateNode("SvcLvl", null,
                        CreateNode("Cd", (bIsProprietary ? "NURG" : "SEPA"))
                    )
                )
                );
            // Only the date part of ExecutionDate is written, and every block gets the same date.
            payElement.AppendChild(CreateNode("ReqdExctnDt", String.Format("{0:yyyy-MM-dd}", Header.ExecutionDate)));
            // Debtor name, account and agent all come from the header, so every PmtInf block names
            // the same debtor.
            payElement.AppendChild(
                CreateNode("Dbtr", null,
                    CreateNode("Nm", Header.Name)
                )
                );
            payElement.AppendChild(
                CreateNode("DbtrAcct", null,
                    CreateNode("Id", null,
                        CreateNode("IBAN", Header.IBAN)
                    )
                )
                );
            payElement.AppendChild(
                CreateNode("DbtrAgt", null,
                    CreateNode("FinInstnId", null,
                        CreateNode("BIC", Header.BIC)
                    )
                )
                );
            payElement.AppendChild(CreateNode("ChrgBr", "SLEV"));
        }

        /// <summary>
        /// iCount is the running index across both groups, so EndToEndId stays unique within the
        /// file, for example "CT-R1-E4" for the fourth transaction written.
        /// </summary>
        private XmlElement BuildItem(SepaTransaction item, int iCount)
        {
            XmlElement xeCdtTrfTxInf = CreateNode("CdtTrfTxInf");
            xeCdtTrfTxInf.AppendChild(
                CreateNode("PmtId", null,
                    CreateNode("EndToEndId", String.Format("{0}-E{1}", strRefNum, iCount))
                )
                );
            // The amount is formatted to two decimals with a dot, and the currency becomes the Ccy
            // attribute.
            xeCdtTrfTxInf.AppendChild(
                CreateNode("Amt", null,
                    CreateNode("InstdAmt", SepaTools.Amount(item.Amount), null, "Ccy", item.Currency)
                )
                );
            // The creditor agent block is left out entirely when the item has no BIC.
            if (!string.IsNullOrEmpty(item.BIC))
            {
                xeCdtTrfTxInf.AppendChild(
                    CreateNode("CdtrAgt", null,
                        CreateNode("FinInstnId", null,
                            CreateNode("BIC", item.BIC)
                        )
                    )
                    );
            }
            xeCdtTrfTxInf.AppendChild(
                CreateNode("Cdtr", null,
                    CreateNode("Nm", item.Name)
                )
                );
            // The IBAN is used when present. Otherwise the BBAN goes under Othr with scheme code
            // BBAN, and an empty BBAN still produces an Id element.
            if (!string.IsNullOrEmpty(item.IBAN))
            {
                xeCdtTrfTxInf.AppendChild(
                    CreateNode("CdtrAcct", null,
                        CreateNode("Id", null,
                        CreateNode("IBAN", item.IBAN)
                    )
                )
                );
            }
            else
            {
                XmlElement Othr = CreateNode("Othr");
                Othr.AppendChild(CreateNode("Id", item.BBAN));
                Othr.AppendChild(
                    CreateNode("SchmeNm", null,
                        CreateNode("Cd", "BBAN")
                    )
                    );
                xeCdtTrfTxInf.AppendChild(
                    CreateNode("CdtrAcct", null,
                        CreateNode("Id", null,
                        Othr
                    )
                )
                );
            }
            // Unstructured remittance text takes priority. Structured text is used only when there
            // is no unstructured text, and with neither the item gets no RmtInf.
            if (!string.IsNullOrEmpty(item.UnstructuredText))
            {
                xeCdtTrfTxInf.AppendChild(
                    CreateNode("RmtInf", null,
                        CreateNode("Ustrd", item.UnstructuredText)
                    )
                    );
            }
            else if (!string.IsNullOrEmpty(item.StructuredText))
            {
                xeCdtTrfTxInf.AppendChild(
                    CreateNode("RmtInf", null,
                        CreateNode("Strd", null,
                            CreateNode("CdtrRefInf", null,
                                CreateNode("Ref", item.StructuredText)
                            )
                        )
                    )
                    );
            }
            return xeCdtTrfTxInf;
        }

        /// <summary>
        /// Writes the file folderName\CT-&lt;RefNum&gt;.xml. items must not be null, because it is
        /// counted and filtered.
        /// </summary>
        public void Generate(string folderName, SepaHeader header, SepaTransaction[] items, bool bWithBOM)
        {
            Header = header;
            strRefNum = String.Format("CT-{0}", Header.RefNum);
            String filename = Path.Combine(folderName, strRefNum + ".xml");

            // A new document on each call keeps elements from an earlier run out of this file.
            xDoc = new XmlDocument();

            xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
            rootElement = CreateRoot();
            painElement = CreateNode("CstmrCdtTrfInitn");
            grpElement = CreateNode("GrpHdr");
            // GrpHdr is appended before the loop adds any PmtInf, which keeps the group header
            // first inside CstmrCdtTrfInitn.
            xDoc.AppendChild(rootElement);
            rootElement.AppendChild(painElement);
            painElement.AppendChild(grpElement);

            // This needs grpElement, Header and strRefNum, all of which are set above.
            BuildHeader(items);
            // pmtCounter is incremented once per written group and itemCounter once per item, so
            // with 3 SEPA and 2 non-SEPA items the blocks are P1 with E1–E3 and P2 with E4–E5.
            int pmtCounter = 0;
            int itemCounter = 0;

            // Pass 0 takes the SEPA items and pass 1 the non-SEPA items, so SEPA payments always
            // come first.
            for (int i = 0; i < 2; i++)
            {
                SepaTransaction[] group = GetItems(items, i == 1);
                if (group == null) continue;
                XmlElement xePayment = CreateNode("PmtInf");
                painElement.AppendChild(xePayment);

                BuildPmtHeader(xePayment, group, ++pmtCounter);
                foreach (SepaTransaction item in group)
                {
                    xePayment.AppendChild(BuildItem(item, ++itemCounter));
                }
            }

            // bWithBOM decides whether a UTF-8 byte order mark is written; the XML declaration
            // says UTF-8 either way.
            using (XmlTextWriter tw = new XmlTextWriter(filename, new UTF8Encoding(bWithBOM)))
            {
                tw.Formatting = Formatting.Indented;
                xDoc.Save(tw);
            }
        }
    }
}
