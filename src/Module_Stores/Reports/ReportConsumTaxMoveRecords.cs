/*
 * A landscape A4 report over TableConsumTaxMoveRecords. The header shows the public parameters,
 * which the caller sets before printing, followed by a row of column numbers 1 to 17. Each detail
 * line binds col_01 to col_17, and the footer shows prmFinalAmount.
 */
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using FO.Print;

namespace FO.Module_Stores.Reports
{
    /// <summary>
    /// Yearly excise ledger of one supply (DataSource = EntityConsumTaxMoveRecords): the header
    /// with supply, year and opening amount from the parameters, one line per record with the
    /// ledger columns 1 to 17 (col_01 .. col_17), and the closing amount.
    /// </summary>
    public class ReportConsumTaxMoveRecords : FOReportBase
    {
        private IContainer components = null;
        private DetailBand Detail;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;
        private ReportHeaderBand ReportHeader;
        private ReportFooterBand ReportFooter;
        private XRTable tblHeader;
        private XRTable tblColumns;
        private XRTable tblRecords;
        private XRTable tblFooter;
        /// <summary>
        /// None of these public parameters gets a value here.
        /// </summary>
        public Parameter prmYear;
        public Parameter prmInitialAmount;
        public Parameter prmFinalAmount;
        public Parameter prmInitialAmountText;
        public Parameter prmSupplyName;
        public Parameter prmNomenclature;

        public ReportConsumTaxMoveRecords()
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

        /// <summary>
        /// The number row and the record row both have 17 cells over the same 1075 width, so the
        /// headings line up with the values. Columns 2 and 3 get the short-date format {0:d}, and
        /// tblColumns sits at height 75 below the three header rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.Detail = new DetailBand();
            this.TopMargin = new TopMarginBand();
            this.BottomMargin = new BottomMarginBand();
            this.ReportHeader = new ReportHeaderBand();
            this.ReportFooter = new ReportFooterBand();
            this.prmYear = new Parameter { Name = "prmYear" };
            this.prmInitialAmount = new Parameter { Name = "prmInitialAmount" };
            this.prmFinalAmount = new Parameter { Name = "prmFinalAmount" };
            this.prmInitialAmountText = new Parameter { Name = "prmInitialAmountText" };
            this.prmSupplyName = new Parameter { Name = "prmSupplyName" };
            this.prmNomenclature = new Parameter { Name = "prmNomenclature" };
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // ReportHeader
            // 
            this.tblHeader = ReportTableBuilder.CreateTable(1075F,
                ReportTableBuilder.CreateRow("=Evidence pohybu vybraných výrobků", "?prmYear"),
                ReportTableBuilder.CreateRow("=Výrobek", "?prmSupplyName", "=Kód nomenklatury", "?prmNomenclature"),
                ReportTableBuilder.CreateRow("?prmInitialAmountText", "?prmInitialAmount"));
            this.tblColumns = ReportTableBuilder.CreateTable(1075F, ReportTableBuilder.CreateRow(Enumerable.Range(1, 17).Select(i => "=" + i).ToArray()));
            this.tblColumns.LocationFloat = new DevExpress.Utils.PointFloat(0F, 75F);
            this.ReportHeader.Controls.AddRange(new XRControl[] { this.tblHeader, this.tblColumns });
            this.ReportHeader.HeightF = 100F;
            this.ReportHeader.Name = "ReportHeader";
            // 
            // Detail
            // 
            this.tblRecords = ReportTableBuilder.CreateTable(1075F, ReportTableBuilder.CreateRow(Enumerable.Range(1, 17).Select(i => string.Format(i == 2 || i == 3 ? "[col_{0:00}]|{{0:d}}" : "[col_{0:00}]", i)).ToArray()));
            this.Detail.Controls.Add(this.tblRecords);
            this.Detail.HeightF = 25F;
            this.Detail.Name = "Detail";
            // 
            // ReportFooter
            // 
            this.tblFooter = ReportTableBuilder.CreateTable(1075F, ReportTableBuilder.CreateRow("=Konečný stav množství vybraných výrobků", "?prmFinalAmount"));
            this.ReportFooter.Controls.Add(this.tblFooter);
            this.ReportFooter.HeightF = 25F;
            this.ReportFooter.Name = "ReportFooter";
            // 
            // TopMargin, BottomMargin
            // 
            this.TopMargin.HeightF = 40F;
            this.TopMargin.Name = "TopMargin";
            this.BottomMargin.HeightF = 45F;
            this.BottomMargin.Name = "BottomMargin";
            // 
            // ReportConsumTaxMoveRecords
            // 
            this.Bands.AddRange(new Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.ReportHeader,
            this.ReportFooter});
            this.Parameters.AddRange(new Parameter[] {
            this.prmYear,
            this.prmInitialAmount,
            this.prmFinalAmount,
            this.prmInitialAmountText,
            this.prmSupplyName,
            this.prmNomenclature});
            this.DataMember = TableConsumTaxMoveRecords.TABLE_NAME;
            this.DisplayName = "Evidence pohybu vybraných výrobků";
            this.Landscape = true;
            this.Margins = new System.Drawing.Printing.Margins(48, 48, 40, 45);
            this.PageHeight = 827;
            this.PageWidth = 1169;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.Version = "11.2";
            ((ISupportInitialize)(this)).EndInit();
        }
    }
}
