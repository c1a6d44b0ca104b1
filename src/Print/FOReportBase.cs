/*
 * Base class for reports. It adds a small text label, centered across the printable width, to the
 * bottom margin of every top-level report. The label width is recomputed whenever the layout or
 * print setup may have changed. State, layout and band queries are delegated to IFOReportHelper,
 * and the IFOReport members are forwarded to the matching XtraReport members. Two helpers prepare
 * subreports for the report's current row.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;

using FO.Properties;
using FO.Settings;
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace FO.Print
{
    /// <summary>
    /// Base pro všechny reporty
    /// </summary>
    public class FOReportBase : XtraReport, IFOReport
    {
        /// <summary>
        /// Name given to the margin label.
        /// </summary>
        protected const string NAME_FOLABEL = "lblFixedFoCopyright";

        protected XRLabel lblFO;
        protected Font fontLblFO;
        protected BottomMarginBand btmMargin;


        public FOReportBase()
        {
            // The label is created only for a report that has no master, so subreports do not
            // repeat it.
            AddFOLabel();
        }

        public string Identification
        {
            get
            {
                // Reports are identified by their full type name.
                return GetType().FullName;
            }
        }

        public XtraReport XReport
        {
            get
            {
                return this;
            }
        }

        protected override void BeforeReportPrint()
        {
            base.BeforeReportPrint();
            // Page width or margins may differ at print time, so the label is stretched again just
            // before printing.
            SetFOLabelWidth();
        }

        public virtual DetailBand GetDefaultDetailBand()
        {
            return IFOReportHelper.GetDefaultDetailBand(this);
        }

        public virtual FOReportState GetState(FOReportStateContentType contentType = FOReportStateContentType.All)
        {
            return IFOReportHelper.GetState(this, contentType);
        }

        public virtual FOReportState GetAndResetState(FOReportStateContentType contentType = FOReportStateContentType.All)
        {
            return IFOReportHelper.GetAndResetState(this, contentType);
        }

        public virtual void ResetState()
        {
            IFOReportHelper.ResetState(this);
        }

        public virtual void RestoreState(FOReportState state)
        {
            IFOReportHelper.RestoreState(this, state);
        }

        public bool ContainsBand(DevExpress.XtraReports.UI.Band band)
        {
            return IFOReportHelper.ContainsBand(this, band);
        }

        public void SetDefaultLayout()
        {
            IFOReportHelper.SetDefaultLayout(this);
            // The default layout can change margins, so the label width follows it.
            SetFOLabelWidth();
        }


        /// <summary>
        /// Handler for an XRSubreport: it resets the subreport's layout and hands proc the
        /// subreport together with this report's current DataRow. It does nothing if the sender is
        /// not an XRSubreport. proc is skipped when there is no current row.
        /// </summary>
        protected void SetupSubReport(object sender, Action<FOReportBase, DataRow> proc)
        {
            XRSubreport pnl = sender as XRSubreport;
            if (pnl == null) return;
            FOReportBase month = pnl.ReportSource as FOReportBase;
            if (month != null) month.SetDefaultLayout();

            // Best if you have the current DataRow on print
            DataRowView rowView = GetCurrentRow() as DataRowView;
            if (rowView != null)
            {
                if ((rowView.Row != null) && (proc != null))
                {
                    // month is null when the subreport source is not an FOReportBase, and proc
                    // receives it as is.
                    proc(month, rowView.Row);
                }
            }
        }

        /// <summary>
        /// Like SetupSubReport, but proc gets this report's current row index instead of a DataRow.
        /// proc is called even when there is no row.
        /// </summary>
        protected void SetupSubReportWithObject(object sender, Action<FOReportBase, int> proc)
        {
            XRSubreport pnl = sender as XRSubreport;
            if (pnl == null) return;
            FOReportBase month = pnl.ReportSource as FOReportBase;
            if (month != null) month.SetDefaultLayout();

            if (proc != null) 
            {
                proc(month, base.CurrentRowIndex);
            }
           
        }

        
        private void AddFOLabel()
        {
            // Reports with a master skip the label. In that case lblFO stays null.
            if (MasterReport != null) return;
            btmMargin = (Bands.GetBandByType(typeof(BottomMarginBand)) as BottomMarginBand);
            // An existing bottom margin is reused. Otherwise a 40-unit-high band is added to hold
            // the label.
            if (btmMargin == null)
            {
                btmMargin = new BottomMarginBand();
                btmMargin.HeightF = 40;
                Bands.Add(btmMargin);
            }
            CreateFOLabel();

            btmMargin.Controls.Add(lblFO);
        }

        private void CreateFOLabel()
        {
            lblFO = new XRLabel();
            lblFO.Name = NAME_FOLABEL;
            fontLblFO = new Font("Tahoma", 7);
            lblFO.Font = fontLblFO;
            // The resource format string receives the current year as its only argument.
            lblFO.Text = String.Format(Properties.Resources.reportLblFoTextFormat, DateTime.Today.Year);
            lblFO.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            
            SetFOLabelWidth();
        }

        private void SetFOLabelWidth()
        {
            // Width is the page width minus the left and right margins, so the centered text spans
            // the printable area.
            lblFO.WidthF = PageWidth - (Margins.Left + Margins.Right);
           
        }

        /// <summary>
        /// The explicit IFOReport members below forward to the same-named XtraReport properties and
        /// methods.
        /// </summary>
        string IFOReport.DisplayName
        {
            get
            {
                return this.DisplayName;
            }
        }

        DevExpress.XtraPrinting.PrintingSystemBase IFOReport.PrintingSystem
        {
            get
            {
                return this.PrintingSystem;
            }
        }

        void IFOReport.LoadLayoutFromXml(Stream a)
        {
            LoadLayoutFromXml(a);
        }

        void IFOReport.SaveLayoutToXml(Stream a)
        {
            SaveLayoutToXml(a);
        }

        void IFOReport.LoadLayout(string a)
        {
            LoadLayout(a);
        }

        void IFOReport.SaveLayout(string a)
        {
            SaveLayout(a);
        }

        void IFOReport.SaveLayout(string a, bool b)
        {
            SaveLayout(a, b);
        }
    }
}
