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

        /// <summary>A table row of cells, each bound to an expression or holding a fixed text ("=text").</summary>
        private static XRTableRow CreateRow(params string[] cells)
        {
            XRTableRow row = new XRTableRow();
            foreach (string cell in cells)
            {
                XRTableCell xrCell = new XRTableCell();
                if (cell.StartsWith("="))
                    xrCell.Text = cell.Substring(1);
                else
                    xrCell.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", cell));
                row.Cells.Add(xrCell);
            }
            return row;
        }

        private static XRTable CreateTable(params XRTableRow[] rows)
        {
            XRTable table = new XRTable();
            table.Rows.AddRange(rows);
            table.SizeF = new System.Drawing.SizeF(731F, 25F * rows.Length);
            return table;
        }

        /// <summary>The lines of one kind of items: a caption, then document number, texts and prices per line.</summary>
        private static DetailReportBand CreateItems(int level, string relation, string caption, params string[] texts)
        {
            DetailReportBand report = new DetailReportBand();
            report.DataMember = "tblInvoice." + relation;
            report.Level = level;
            ReportHeaderBand header = new ReportHeaderBand();
            header.Controls.Add(CreateTable(CreateRow("=" + caption)));
            DetailBand detail = new DetailBand();
            List<string> cells = new List<string> { "[DocNumber]" };
            cells.AddRange(texts);
            cells.AddRange(new[] { "[PriceWithoutVAT]", "[VATrate]", "[VATamount]", "[TotalPrice]" });
            detail.Controls.Add(CreateTable(CreateRow(cells.ToArray())));
            report.Bands.AddRange(new Band[] { header, detail });
            return report;
        }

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
            this.tblHeader = CreateTable(
                CreateRow("=Faktura", "Iif(IsNullOrEmpty([ExternalDocNumber]), [DocNumber], [ExternalDocNumber])"),
                CreateRow("=Datum vystavení", "[DateIssue]", "=Datum zdanitelného plnění", "[DateTax]"),
                CreateRow("=Datum splatnosti", "[DateMaturity]", "=Variabilní symbol", "[SymbolVar]"),
                CreateRow("=Odběratel", "[AddressName]", "[AddressStreet]", "[AddressZIP]", "[AddressCity]"),
                CreateRow("=IČO", "[AddressICO]", "=DIČ", "[AddressDIC]"),
                CreateRow("[Subject]"));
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
            this.tblSums = CreateTable(
                CreateRow("=Celkem bez DPH", "[SumWithoutVAT]", "=DPH", "[SumVATamount]", "=Celkem", "[SumTotalPrice]"),
                CreateRow("=Zálohy", "[SumAdvanceWithoutVAT]", "=DPH", "[SumAdvanceVATamount]", "=Celkem", "[SumAdvancePrice]"),
                CreateRow("=K úhradě", "[SumResultWithoutVAT]", "=DPH", "[SumResultVATamount]", "=Celkem", "[SumResultPrice]"),
                CreateRow("[Note]"),
                CreateRow("=Vystavil", "[IssuePerson]"));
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
            DetailReportBand report = new DetailReportBand();
            report.DataMember = "tblInvoice.InvoiceToVATrecapResult";
            report.Level = level;
            ReportHeaderBand header = new ReportHeaderBand();
            header.Controls.Add(CreateTable(CreateRow("=Sazba DPH (%)", "=Základ", "=DPH", "=Celkem")));
            DetailBand detail = new DetailBand();
            detail.Controls.Add(CreateTable(CreateRow("[VATrate]", "[PriceWithoutVAT]", "[VATamount]", "[TotalPrice]")));
            report.Bands.AddRange(new Band[] { header, detail });
            return report;
        }
    }
}
