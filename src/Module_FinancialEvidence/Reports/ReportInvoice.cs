/*
 * A DevExpress report bound to the "tblInvoice" data member. Header and footer tables built by
 * ReportTableBuilder show the invoice's fields and sums. Seven DetailReportBands each follow one
 * relation of tblInvoice and print, under each invoice, the item lists in Level order and then the
 * VAT recap. The main Detail band has zero height and prints nothing itself; the nested bands
 * carry the lines.
 */
using FO.Print;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraReports.UI;

namespace FO.Module_FinancialEvidence.Reports
{
    /// <summary>
    /// One invoice (DataSource = EntityInvoice): header with numbers, dates and address, the items
    /// of every kind through the invoice's relations, the VAT recap of the result and the sums.
    /// </summary>
    public class ReportInvoice : FOReportBase
    {
        private IContainer components = null;
        private DetailBand Detail;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;
        private ReportHeaderBand ReportHeader;
        private ReportFooterBand ReportFooter;
        private XRTable tblHeader;
        private XRTable tblSums;

        public ReportInvoice()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>The lines of one kind of items: a caption, then document number, texts and prices per line.</summary>
        private static DetailReportBand CreateItems(int level, string relation, string caption, params string[] texts)
        {
            // The data member "tblInvoice." plus a relation name makes the band iterate the child
            // rows of the current invoice through that relation. Level sets where the band comes
            // among the nested bands.
            DetailReportBand report = new DetailReportBand();
            report.DataMember = "tblInvoice." + relation;
            report.Level = level;
            ReportHeaderBand header = new ReportHeaderBand();
            header.Controls.Add(ReportTableBuilder.CreateTable(731F, ReportTableBuilder.CreateRow("=" + caption)));
            DetailBand detail = new DetailBand();
            // Every line starts with the document number and ends with the four price columns; the
            // given texts go between them. Flights, for example, print DocNumber, Registration,
            // Description and then the prices.
            List<string> cells = new List<string> { "[DocNumber]" };
            cells.AddRange(texts);
            cells.AddRange(new[] { "[PriceWithoutVAT]", "[VATrate]", "[VATamount]", "[TotalPrice]" });
            detail.Controls.Add(ReportTableBuilder.CreateTable(731F, ReportTableBuilder.CreateRow(cells.ToArray())));
            report.Bands.AddRange(new Band[] { header, detail });
            return report;
        }

        /// <summary>
        /// Levels 0 to 5 are the item kinds in a fixed order and level 6 is the VAT recap, so the
        /// recap always prints after all the items of an invoice.
        /// </summary>
        private void InitializeComponent()
        {
            this.Detail = new DetailBand();
            this.TopMargin = new TopMarginBand();
            this.BottomMargin = new BottomMarginBand();
            this.ReportHeader = new ReportHeaderBand();
            this.ReportFooter = new ReportFooterBand();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // ReportHeader
            // 
            this.tblHeader = ReportTableBuilder.CreateTable(731F,
                ReportTableBuilder.CreateRow("=Faktura", "Iif([UseExternalNumber], [ExternalDocNumber], [DocNumber])"),
                ReportTableBuilder.CreateRow("=Datum vystavení", "[DateIssue]|{0:d}", "=Datum zdanitelného plnění", "[DateTax]|{0:d}"),
                ReportTableBuilder.CreateRow("=Datum splatnosti", "[DateMaturity]|{0:d}", "=Variabilní symbol", "[SymbolVar]"),
                ReportTableBuilder.CreateRow("=Odběratel", "[AddressName]", "[AddressStreet]", "[AddressZIP]", "[AddressCity]"),
                ReportTableBuilder.CreateRow("=IČO", "[AddressICO]", "=DIČ", "[AddressDIC]"),
                ReportTableBuilder.CreateRow("[Subject]"));
            this.ReportHeader.Controls.Add(this.tblHeader);
            this.ReportHeader.Name = "ReportHeader";
            this.ReportHeader.HeightF = 150F;
            // 
            // Detail: the items and the VAT recap of each invoice
            // 
            this.Detail.Name = "Detail";
            this.Detail.HeightF = 0F;
            // 
            // ReportFooter
            // 
            this.tblSums = ReportTableBuilder.CreateTable(731F,
                ReportTableBuilder.CreateRow("=Celkem bez DPH", "[SumWithoutVAT]", "=DPH", "[SumVATamount]", "=Celkem", "[SumTotalPrice]"),
                ReportTableBuilder.CreateRow("=Zálohy", "[SumAdvanceWithoutVAT]", "=DPH", "[SumAdvanceVATamount]", "=Celkem", "[SumAdvancePrice]"),
                ReportTableBuilder.CreateRow("=K úhradě", "[SumResultWithoutVAT]", "=DPH", "[SumResultVATamount]", "=Celkem", "[SumResultPrice]"),
                ReportTableBuilder.CreateRow("[Note]"),
                ReportTableBuilder.CreateRow("=Vystavil", "[IssuePerson]"));
            this.ReportFooter.Controls.Add(this.tblSums);
            this.ReportFooter.Name = "ReportFooter";
            this.ReportFooter.HeightF = 125F;
            // 
            // TopMargin, BottomMargin
            // 
            this.TopMargin.HeightF = 40F;
            this.TopMargin.Name = "TopMargin";
            this.BottomMargin.HeightF = 45F;
            this.BottomMargin.Name = "BottomMargin";
            // 
            // ReportInvoice
            // 
            this.Bands.AddRange(new Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.ReportHeader,
            this.ReportFooter,
            CreateItems(0, "InvoiceToCommonItems", "Položky", "[Description]"),
            CreateItems(1, "InvoiceToFlight", "Lety", "[Registration]", "[Description]"),
            CreateItems(2, "InvoiceToPara", "Seskoky", "[Registration]", "[Description]"),
            CreateItems(3, "InvoiceToStock", "Materiál", "[TariffCode]", "[Amount]"),
            CreateItems(4, "InvoiceToExternalMove", "Doklady", "[Description]"),
            CreateItems(5, "InvoiceToAdvanceItems", "Zálohy", "[Description]"),
            CreateVatRecap(6)});
            this.DataMember = "tblInvoice";
            this.DisplayName = "Faktura";
            this.Margins = new System.Drawing.Printing.Margins(48, 48, 40, 45);
            this.PageHeight = 1169;
            this.PageWidth = 827;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.Version = "11.2";
            ((ISupportInitialize)(this)).EndInit();
        }

        /// <summary>The result VAT recap: one line per rate.</summary>
        private static DetailReportBand CreateVatRecap(int level)
        {
            // Follows the InvoiceToVATrecapResult relation, so it prints one detail line for each
            // row of that relation, under a single caption row.
            DetailReportBand report = new DetailReportBand();
            report.DataMember = "tblInvoice.InvoiceToVATrecapResult";
            report.Level = level;
            ReportHeaderBand header = new ReportHeaderBand();
            header.Controls.Add(ReportTableBuilder.CreateTable(731F, ReportTableBuilder.CreateRow("=Sazba DPH (%)", "=Základ", "=DPH", "=Celkem")));
            DetailBand detail = new DetailBand();
            detail.Controls.Add(ReportTableBuilder.CreateTable(731F, ReportTableBuilder.CreateRow("[VATrate]", "[PriceWithoutVAT]", "[VATamount]", "[TotalPrice]")));
            report.Bands.AddRange(new Band[] { header, detail });
            return report;
        }
    }
}
