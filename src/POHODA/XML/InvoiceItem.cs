/*
 * Writes one invoice line as an invoiceItem element with its text, quantity and a unit price
 * nested under homeCurrency.
 */
using System.Xml.Linq;

namespace  FO.POHODA.XML
{
    public class InvoiceItem : DataObject
    {
        /// <summary>
        /// Text oznaceni zakazky
        /// </summary>
        public string Text { get; set; }
        
        public decimal Amount { get; set; }
        public decimal UnitPrice { get; set; }

        public InvoiceItem()
        {
            // A new item counts as one unit until Amount is changed.
            Amount = 1;
        }

        public override XNode GetXml()
        {
            XNamespace nsType = "http://www.stormware.cz/schema/version_2/type.xsd";
            XNamespace nsInvoice = "http://www.stormware.cz/schema/version_2/invoice.xsd";

            // XElement writes decimals in invariant form, so the separator is always a dot
            // whatever the current culture.
            XElement itm = new XElement(nsInvoice + "invoiceItem",
                new XElement(nsInvoice + "text", Text),
                new XElement(nsInvoice + "quantity", Amount)
                );

            XElement homeUnitPrice = new XElement(nsInvoice + "homeCurrency",
                new XElement(nsType + "unitPrice", UnitPrice)
                );
            itm.Add(homeUnitPrice);

            return itm;
        }
    }
}
