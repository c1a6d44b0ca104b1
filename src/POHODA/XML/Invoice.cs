/*
 * Builds the invoice XML element: a header with the invoice type value, the note text and the
 * partner address, then a detail element holding each item's own XML in list order. The
 * constructor makes a plain issued invoice with an empty address and no items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace  FO.POHODA.XML
{
    public class Invoice : DataObject
    {
        public InvoiceType InvoiceType { get; set; }
        /// <summary>
        /// Adresa firmy
        /// </summary>
        public Address Address { get; set; }

        /// <summary>
        /// Poznamka
        /// </summary>
        public string Text { get; set; }

        public List<InvoiceItem> Items { get; set; }

        public Invoice()
        {
            this.InvoiceType = InvoiceType.issuedInvoice;
            this.Address = new Address();
            Items = new List<InvoiceItem>();
        }

        public override XNode GetXml()
        {
            XNamespace nsType = "http://www.stormware.cz/schema/version_2/type.xsd";
            XNamespace nsInvoice = "http://www.stormware.cz/schema/version_2/invoice.xsd";
            
            // pro soubor s fakturami se pouzivá odlišný namespace, aby nedoslo ke konfliktu
            XElement root = new XElement(nsInvoice + "invoice", new XAttribute(XNamespace.Xmlns + "inv", nsInvoice), new XAttribute(XNamespace.Xmlns + "typ", nsType), new XAttribute("version", Version));
            XElement hdr = new XElement(nsInvoice + "invoiceHeader");
            root.Add(hdr);
            hdr.Add(new XElement(nsInvoice + "invoiceType", InvoiceType.XmlValue));
            // A null Text still yields an empty text element.
            hdr.Add(new XElement(nsInvoice + "text", Text));
            hdr.Add(new XElement(nsInvoice + "partnerIdentity", Address.GetXml(nsType + "address", nsType)));

            XElement dtl = new XElement(nsInvoice + "invoiceDetail");
            root.Add(dtl);
            // With no items the detail element stays empty.
            foreach (var item in Items)
            {
                dtl.Add(item.GetXml());
            }

            return root;
        }
    }
}
