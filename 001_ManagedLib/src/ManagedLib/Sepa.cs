using System;
using System.Collections.Generic;
using System.Linq;

namespace ManagedLib
{
    /// <summary>
    /// Call-per-field facade. Init must run before any other call, or Header and Items are null.
    /// Item setters need InitItem first.
    /// </summary>
    public class Sepa
    {
        private SepaHeader Header;
        private List<SepaTransaction> Items;
        private SepaTransaction Item;
        private string ErrorString;

        public void Init()
        {
            Header = new SepaHeader();
            Items = new List<SepaTransaction>();
        }
        public void HeaderCreditorId(string value)
        {
            Header.CreditorId = value;
        }
        public void HeaderName(string value)
        {
            Header.Name = value;
        }
        public void HeaderIBAN(string value)
        {
            Header.IBAN = value;
        }
        public void HeaderBIC(string value)
        {
            Header.BIC = value;
        }
        /// <summary>
        /// An impossible date, such as day 31 in month 2, throws ArgumentOutOfRangeException here.
        /// </summary>
        public void HeaderExecutionDate(int day, int month, int year)
        {
            Header.ExecutionDate = new DateTime(year, month, day);
        }
        public void HeaderRefNum(string value)
        {
            Header.RefNum = value;
        }
        public void HeaderStuzzaNS(bool value)
        {
            Header.StuzzaNS = value;
        }
        public void InitItem()
        {
            Item = new SepaTransaction();
        }
        public void ItemIsNoneSepaPayment(bool value)
        {
            Item.IsNoneSepaPayment = value;
        }
        public void ItemCurrency(string value)
        {
            Item.Currency = value;
        }
        public void ItemAmount(double value)
        {
            // The double is converted to decimal, so 12.5 is stored as 12.5m.
            Item.Amount = Convert.ToDecimal(value);
        }
        public void ItemName(string value)
        {
            Item.Name = value;
        }
        public void ItemIBAN(string value)
        {
            Item.IBAN = value;
        }
        public void ItemBBAN(string value)
        {
            Item.BBAN = value;
        }
        public void ItemBIC(string value)
        {
            Item.BIC = value;
        }
        public void ItemUnstructuredText(string value)
        {
            Item.UnstructuredText = value;
        }
        public void ItemStructuredText(string value)
        {
            Item.StructuredText = value;
        }
        public void ItemMandateId(string value)
        {
            Item.MandateId = value;
        }
        public void ItemMandateSign(int day, int month, int year)
        {
            Item.MandateSign = new DateTime(year, month, day);
        }
        /// <summary>
        /// The cast does not check the range. SDDWriter only writes items whose value is 0 to 3.
        /// </summary>
        public void ItemSeqType(int value)
        {
            Item.SeqType = (SequenceType)value;
        }
        public void ItemIsB2B(bool value)
        {
            Item.IsB2B = value;
        }
        /// <summary>
        /// Adds the current object, not a copy. Without a new InitItem, later setters also change
        /// the item already added.
        /// </summary>
        public void AddItem()
        {
            Items.Add(Item);
        }

        /// <summary>
        /// Any exception is kept as its message and turned into false. ErrorString is not cleared
        /// on success.
        /// </summary>
        public bool SaveCT(string folder, bool withbom)
        {
            try
            {
                SCTWriter writer = new SCTWriter();
                writer.Generate(folder, Header, Items.ToArray(), withbom);
                return true;
            }
            catch (Exception e)
            {
                ErrorString = e.Message;
                return false;
            }
        }
        public bool SaveDD(string folder, bool withbom)
        {
            try
            {
                SDDWriter writer = new SDDWriter();
                writer.Generate(folder, Header, Items.ToArray(), withbom);
                return true;
            }
            catch (Exception e)
            {
                ErrorString = e.Message;
                return false;
            }
        }
        public string GetLastError()
        {
            return ErrorString;
        }

    }
    /// <summary>
    /// The numeric values matter: SDDWriter loops i from 0 to 3 and casts i to this type.
    /// </summary>
    enum SequenceType
    {
        First = 0,
        Recurrence = 1,
        Final = 2,
        OneOff = 3
    }

    class SepaHeader
    {
        public string CreditorId;
        public string Name;
        public string IBAN;
        public string BIC;
        public DateTime ExecutionDate = DateTime.Today;
        public string RefNum;
        public bool StuzzaNS;
    }

    class SepaTransaction
    {
        public bool IsNoneSepaPayment;
        public string Currency;
        public decimal Amount;
        public string Name;
        public string IBAN;
        public string BBAN;
        public string BIC;
        public string UnstructuredText;
        public string StructuredText;
        public string MandateId;
        public DateTime MandateSign = DateTime.Today;
        public SequenceType SeqType;
        public bool IsB2B;
    }
}
