/*
 * Writes an invoice entity to a file as an ISDOC XML document. ExportInvoice opens an indented
 * UTF-8 writer, writes the Invoice root and header elements, then calls the section writers in a
 * fixed order (supplier, customer, lines, tax total, monetary total), because the element order in
 * the file follows the call order. Supplier data comes from the shared CommonSettings instance,
 * customer data from the invoice's address columns. Lines and tax total both iterate the undeleted
 * VAT recap rows, so each recap row appears once as an invoice line and once as a tax subtotal.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Globalization;
using FO.Data;

namespace FO.Module_FinancialEvidence
{
    public static class ISDOC
    {
        #region Constants

        /// <summary>
        /// Written as the version attribute of the root element.
        /// </summary>
        public const string VERSION = "5.1";
        /// <summary>
        /// "-" is a literal separator here, so dates always come out as four-digit year, two-digit
        /// month and two-digit day.
        /// </summary>
        private const string DATE_FORMAT = "yyyy-MM-dd";

        #endregion // Constants

        #region Export

        public static void ExportInvoice(EntityInvoice invoice, string file)
        {
            using (var wr = OpenWriterForExport(file))
            {
                wr.WriteStartElement("Invoice", "http://isdoc.cz/namespace/invoice");
                
                // XmlWriter accepts attributes only before any child content, so this must stay
                // directly after WriteStartElement; after the first child element it would throw.
                wr.WriteAttributeString("version", VERSION);
                wr.WriteElementString("DocumentType", "1");
                wr.WriteElementString("ID", invoice.TableInvoice.GetGeneralInvoiceNumber());
                // A new GUID on every call, so exporting the same invoice twice gives two
                // different UUIDs.
                wr.WriteElementString("UUID", Guid.NewGuid().ToString());
                wr.WriteElementString("IssueDate", invoice.TableInvoice.colDateIssue.GetValue<DateTime>().ToString(DATE_FORMAT));
                wr.WriteElementString("TaxPointDate", invoice.TableInvoice.colDateTax.GetValue<DateTime>().ToString(DATE_FORMAT));
                wr.WriteElementString("Note", invoice.TableInvoice.colSubject.GetValue<string>());
                // The currency comes from the machine's current region, not from the invoice, and
                // both rates are fixed at 1.
                wr.WriteElementString("LocalCurrencyCode", RegionInfo.CurrentRegion.ISOCurrencySymbol);
                wr.WriteElementString("CurrRate", "1");
                wr.WriteElementString("RefCurrRate", "1");
                // Section order matters: each writer appends its elements after the previous
                // one's.
                WriteSupplier(wr);
                WriteCustomer(wr, invoice);
                WriteLines(wr, invoice);
                WriteTaxTotal(wr, invoice);
                WriteTotal(wr, invoice);
                
                wr.WriteEndElement();
            }
        }

        private static XmlWriter OpenWriterForExport(string file)
        {
            var writerSettings = new XmlWriterSettings();
            writerSettings.Encoding = Encoding.GetEncoding("utf-8");
            // Disposing the writer at the end of the using block then also closes the output file.
            writerSettings.CloseOutput = true;
            writerSettings.Indent = true;
            writerSettings.OmitXmlDeclaration = false;
            var wr = XmlWriter.Create(file, writerSettings);
            return wr;
        }

        private static void WriteSupplier(XmlWriter wr)
        {
            wr.WriteStartElement("AccountingSupplierParty");
            wr.WriteStartElement("Party");
            wr.WriteStartElement("PartyIdentification");
            // UserID and CatalogFirmIdentification are written as empty elements; only ID carries
            // the organization identifier from settings.
            wr.WriteElementString("UserID", "");
            wr.WriteElementString("CatalogFirmIdentification", "");
            wr.WriteElementString("ID", Settings.CommonSettings.Instance.OrganizationID);
            wr.WriteEndElement();
            wr.WriteStartElement("PartyName");
            wr.WriteElementString("Name", Settings.CommonSettings.Instance.OrganizationName);
            wr.WriteEndElement();
            WritePostalAddress(wr, Settings.CommonSettings.Instance.AddressStreet, 
                                   Settings.CommonSettings.Instance.AddressCity, 
                                   Settings.CommonSettings.Instance.AddressZIP);
            wr.WriteEndElement();
            wr.WriteEndElement();
        }

        private static void WriteCustomer(XmlWriter wr, EntityInvoice inv)
        {
            wr.WriteStartElement("AccountingCustomerParty");
            wr.WriteStartElement("Party");
            wr.WriteStartElement("PartyIdentification");
            wr.WriteElementString("UserID", "");
            wr.WriteElementString("CatalogFirmIdentification", "");
            // The customer identifier is read from the invoice's ICO column.
            wr.WriteElementString("ID", inv.TableInvoice.colAddressICO.GetValue<string>());
            wr.WriteEndElement();
            wr.WriteStartElement("PartyName");
            wr.WriteElementString("Name", inv.TableInvoice.colAddressName.GetValue<string>());
            wr.WriteEndElement();
            WritePostalAddress(wr,
                                   inv.TableInvoice.colAddressStreet.GetValue<string>(),
                                   inv.TableInvoice.colAddressCity.GetValue<string>(),
                                   inv.TableInvoice.colAddressZIP.GetValue<string>());
            wr.WriteEndElement();
            wr.WriteEndElement();
        }

        private static void WritePostalAddress(XmlWriter wr, string street, string city, string zip)
        {
            wr.WriteStartElement("PostalAddress");
            wr.WriteElementString("StreetName", street);
            wr.WriteElementString("BuildingNumber", "");
            wr.WriteElementString("CityName", city);
            // Spaces are stripped before parsing, so "110 00" becomes 11000 and "012 34" becomes
            // 1234; an empty, null or non-numeric zip, or one too large for an int, writes "0".
            int intZip = 0;
            if (!String.IsNullOrEmpty(zip))
            {
                Int32.TryParse(zip.Replace(" ", ""), out intZip);
            }
            wr.WriteElementString("PostalZone", intZip.ToString());
            wr.WriteStartElement("Country");
            // Country code and name are always written empty.
            wr.WriteElementString("IdentificationCode", "");
            wr.WriteElementString("Name", "");
            wr.WriteEndElement();
            wr.WriteEndElement();
        }

        private static void WriteLines(XmlWriter wr, EntityInvoice inv)
        {
            wr.WriteStartElement("InvoiceLines");
            // Line IDs count from 1 in recap-row order.
            int rowIndex = 1;
            foreach (InvoiceVATRecapRow row in inv.TableVATrecap.UndeletedRows())
            {
                wr.WriteStartElement("InvoiceLine");
                wr.WriteElementString("ID", rowIndex.ToString());
                // Each VAT recap row becomes one line of quantity 1, so unit price and line amount
                // are the same value.
                wr.WriteElementString("InvoicedQuantity", "1");
                // XmlConvert formats numbers culture-invariantly with a period separator, so the
                // XML reads the same on any locale.
                wr.WriteElementString("LineExtensionAmount", XmlConvert.ToString(row.PriceWithoutVAT));
                wr.WriteElementString("LineExtensionAmountTaxInclusive", XmlConvert.ToString(row.TotalPrice));
                wr.WriteElementString("LineExtensionTaxAmount", XmlConvert.ToString(row.VATamount));
                wr.WriteElementString("UnitPrice", XmlConvert.ToString(row.PriceWithoutVAT));
                wr.WriteElementString("UnitPriceTaxInclusive", XmlConvert.ToString(row.TotalPrice));
                wr.WriteStartElement("ClassifiedTaxCategory");
                wr.WriteElementString("Percent", XmlConvert.ToString(row.VATrate));
                wr.WriteElementString("VATCalculationMethod", "1");
                wr.WriteEndElement();
                wr.WriteElementString("Item", "");
                wr.WriteEndElement();

                rowIndex++;
            }
            wr.WriteEndElement();
        }

        private static void WriteTaxTotal(XmlWriter wr, EntityInvoice inv)
        {
            wr.WriteStartElement("TaxTotal");
            foreach (InvoiceVATRecapRow row in inv.TableVATrecap.UndeletedRows())
            {
                wr.WriteStartElement("TaxSubTotal");
                wr.WriteElementString("TaxableAmount", XmlConvert.ToString(row.PriceWithoutVAT));
                wr.WriteElementString("TaxInclusiveAmount", XmlConvert.ToString(row.TotalPrice));
                wr.WriteElementString("TaxAmount", XmlConvert.ToString(row.VATamount));
                // Already-claimed and difference amounts are fixed at zero, as are the matching
                // totals in WriteTotal.
                wr.WriteElementString("AlreadyClaimedTaxableAmount", "0");
                wr.WriteElementString("AlreadyClaimedTaxAmount", "0");
                wr.WriteElementString("AlreadyClaimedTaxInclusiveAmount", "0");
                wr.WriteElementString("DifferenceTaxableAmount", "0");
                wr.WriteElementString("DifferenceTaxAmount", "0");
                wr.WriteElementString("DifferenceTaxInclusiveAmount", "0");
                wr.WriteStartElement("TaxCategory");
                wr.WriteElementString("Percent", XmlConvert.ToString(row.VATrate));
                wr.WriteEndElement();
                wr.WriteEndElement();
            }
            // Sums VATamount over the same undeleted rows as the subtotals above; rows with VAT 21
            // and 10 give a TaxAmount of 31. It is written after the subtotals and before the
            // closing tag.
            wr.WriteElementString("TaxAmount",
                   XmlConvert.ToString(inv.TableVATrecap.UndeletedRows().Cast<InvoiceVATRecapRow>().Sum(r => r.VATamount)));
            
            wr.WriteEndElement();
        }

        private static void WriteTotal(XmlWriter wr, EntityInvoice inv)
        {
            // These totals come from the invoice's sum columns, not from the recap rows used for
            // the lines and tax total.
            var priceWithoutVat = XmlConvert.ToString(inv.TableInvoice.colSumWithoutVAT.GetValue<decimal>());
            var priceTotal = XmlConvert.ToString(inv.TableInvoice.colSumTotalPrice.GetValue<decimal>());

            wr.WriteStartElement("LegalMonetaryTotal");
            wr.WriteElementString("TaxExclusiveAmount", priceWithoutVat);
            wr.WriteElementString("TaxInclusiveAmount", priceTotal);
            wr.WriteElementString("AlreadyClaimedTaxExclusiveAmount", "0");
            wr.WriteElementString("AlreadyClaimedTaxInclusiveAmount", "0");
            wr.WriteElementString("DifferenceTaxExclusiveAmount", "0");
            wr.WriteElementString("DifferenceTaxInclusiveAmount", "0");
            wr.WriteElementString("PayableRoundingAmount", "0");
            wr.WriteElementString("PaidDepositsAmount", "0");
            // With deposits and rounding fixed at zero, the payable amount is simply the
            // tax-inclusive total.
            wr.WriteElementString("PayableAmount", priceTotal);
            wr.WriteEndElement();
        }
        #endregion // Export
    }
}
