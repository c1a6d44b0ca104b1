/*
 * Offers a fixed set of invoice kinds, each pairing the value written to XML with a Czech label
 * for display. The private constructor keeps other code from creating more, so these four static
 * instances are the only ones.
 */
namespace  FO.POHODA.XML
{
    
    public class InvoiceType
    {
        /// <summary>
        /// Typ hodnoty, kterou vyžaduje POHODA
        /// </summary>
        public string XmlValue { get; private set; }
        public string Description { get; private set; }

	    private InvoiceType()
	    {

	    }

        public static InvoiceType issuedInvoice = new InvoiceType() { XmlValue = "issuedInvoice", Description = "Faktura"};
        public static InvoiceType issuedCreditNotice = new InvoiceType() { XmlValue = "issuedCreditNotice", Description = "Dobropis"};
        public static InvoiceType issuedDebitNote = new InvoiceType() { XmlValue = "issuedDebitNote", Description = "Vrubopis"};
        public static InvoiceType issuedAdvanceInvoice = new InvoiceType() { XmlValue = "issuedAdvanceInvoice", Description = "Zálohová faktura"};
        
    }
}
