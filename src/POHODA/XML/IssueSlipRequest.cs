/*
 * Builds issue slip XML in the vydejka schema. A request holds the header fields, a partner
 * address and a list of items; GetXml writes the header, then asks each item for its own element
 * inside the detail element. Three item kinds exist: a stock item referenced by ID with an
 * optional serial number, a text work item with quantity 1 and a single price, and a text part
 * item with an amount, a unit price and a total price.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace FO.POHODA.XML
{
    public class IssueSlipRequest : DataObject
    {
        public DateTime? Date { get; set; }
        public string Contract { get; set; }
        public Address Address { get; set; }
        public string Text { get; set; }
        public string Note { get; set; }
        public List<IssueSlipRequestItem> Items { get; set; }

        public IssueSlipRequest()
        {
            // Address and Items start non-null, so GetXml can call Address.GetXml and loop over
            // Items without checks unless a caller sets them to null.
            Address = new Address();
            Items = new List<IssueSlipRequestItem>();
        }

        public override string Version
        {
            get
            {
                // Written as the version attribute on the root element.
                return "2.0";
            }
        }


        public override XNode GetXml()
        {
            XNamespace nsTyp = "http://www.stormware.cz/schema/version_2/type.xsd";
            XNamespace nsVyd = "http://www.stormware.cz/schema/version_2/vydejka.xsd";

            XElement root = new XElement(nsVyd + "vydejka",
                new XAttribute(XNamespace.Xmlns + "vyd", nsVyd),
                new XAttribute(XNamespace.Xmlns + "typ", nsTyp),
                new XAttribute("version", Version));
            XElement eHeader = new XElement(nsVyd + "vydejkaHeader");
            root.Add(eHeader);
            eHeader.Add(new XElement(nsVyd + "contract", new XElement(nsTyp + "ids", Contract)));
            eHeader.AddDateElement(Date, nsVyd + "date");
            // A null Text or Note still produces an element, just an empty one.
            eHeader.Add(new XElement(nsVyd + "text", Text));
            eHeader.Add(new XElement(nsVyd + "note", Note));
            eHeader.Add(new XElement(nsVyd + "partnerIdentity", 
                Address.GetXml(nsTyp + "address", nsTyp)));

            XElement eDetail = new XElement(nsVyd + "vydejkaDetail");
            root.Add(eDetail);

            // Items are written in list order, and each item's own GetXml override decides its
            // layout.
            foreach(IssueSlipRequestItem item in Items)
            {
                eDetail.Add(item.GetXml());
            }

            return root;
        }
    }

    public class IssueSlipRequestItem : DataObject
    {
        /// <summary>
        /// Upper length for the text written by TrimText.
        /// </summary>
        public const int MaxLenText = 90;

        public decimal Amount { get; set; }
        public string Unit { get; set; }
        public int StoreID { get; set; }
        public int StockID { get; set; }
        public string StockSN { get; set; }


        public override System.Xml.Linq.XNode GetXml()
        {
            XNamespace nsTyp = "http://www.stormware.cz/schema/version_2/type.xsd";
            XNamespace nsVyd = "http://www.stormware.cz/schema/version_2/vydejka.xsd";
            XElement root = new XElement(nsVyd + "vydejkaItem");
            // XElement formats the decimal with invariant rules, so the decimal separator is
            // always a dot.
            XElement eQuan = new XElement(nsVyd + "quantity", Amount);
            XElement eUnit = new XElement(nsVyd + "unit", Unit);
            // Only StockID goes into the stock reference; StoreID is not written.
            XElement eStock = new XElement(nsVyd + "stockItem", 
                    new XElement(nsTyp + "stockItem", new XElement(nsTyp + "id", StockID)));
            root.Add(eQuan);
            root.Add(eUnit);
            root.Add(eStock);
            // The serial number is added inside the outer stock item element, after the nested
            // stock item, and only when it is non-empty.
            if (!string.IsNullOrEmpty(StockSN))
            {
                XElement eSN = new XElement(nsTyp + "serialNumber", StockSN);
                eStock.Add(eSN);
            }
            return root;
        }
    }

    public class IssueSlipRequestContractWorkItem : IssueSlipRequestItem
    {
        public string Text { get; set; }

        /// <summary>
        /// Example: a 120-character text is cut to its first 90 characters; null or shorter text
        /// comes back unchanged.
        /// </summary>
        protected string TrimText()
        {
            if (!string.IsNullOrEmpty(Text) && (Text.Length > MaxLenText))
            {
                return Text.Substring(0, MaxLenText);
            }
            return Text;
        }

        public decimal Price { get; set; }

        /// <summary>
        /// Writes a text line with no stock reference: the VAT rate is fixed to high, the quantity
        /// is always 1, and both unit price and price are Price.
        /// </summary>
        public override System.Xml.Linq.XNode GetXml()
        {
            XNamespace nsTyp = "http://www.stormware.cz/schema/version_2/type.xsd";
            XNamespace nsFaV = "http://www.stormware.cz/schema/version_2/vydejka.xsd";
            XElement root = new XElement(nsFaV + "vydejkaItem");
            XElement eText = new XElement(nsFaV + "text", TrimText());
            XElement eRateVAT = new XElement(nsFaV + "rateVAT", "high");
            XElement eQuan = new XElement(nsFaV + "quantity", 1);
            root.Add(eText);
            root.Add(eRateVAT);
            root.Add(eQuan);

            XElement ePriceRow = new XElement(nsFaV + "homeCurrency",
                new XElement(nsTyp + "unitPrice", Price),
                new XElement(nsTyp + "price", Price));
            root.Add(ePriceRow);

            return root;
        }
    }

    /// <summary>
    /// Like the work item but with a real quantity. Price is supplied by the caller and is not
    /// derived here, so Amount 3 and UnitPrice 10 appear with whatever Price was set, such as 30.
    /// </summary>
    public class IssueSlipRequestContractPartItem : IssueSlipRequestContractWorkItem
    {
        public decimal UnitPrice { get; set; }

        public override System.Xml.Linq.XNode GetXml()
        {
            XNamespace nsTyp = "http://www.stormware.cz/schema/version_2/type.xsd";
            XNamespace nsFaV = "http://www.stormware.cz/schema/version_2/vydejka.xsd";
            XElement root = new XElement(nsFaV + "vydejkaItem");
            XElement eText = new XElement(nsFaV + "text", TrimText());
            XElement eRateVAT = new XElement(nsFaV + "rateVAT", "high");
            XElement eQuan = new XElement(nsFaV + "quantity", Amount);
            root.Add(eText);
            root.Add(eRateVAT);
            root.Add(eQuan);

            XElement ePriceRow = new XElement(nsFaV + "homeCurrency",
                new XElement(nsTyp + "unitPrice", UnitPrice),
                new XElement(nsTyp + "price", Price));
            root.Add(ePriceRow);

            return root;
        }
    }
}
