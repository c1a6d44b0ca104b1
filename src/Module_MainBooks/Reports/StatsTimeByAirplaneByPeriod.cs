/*
 * Prints a landscape A4 chart of flight time per airplane per month. It draws one line series per
 * tblEngineBook.AirplaneID, with FlightDate as the argument grouped by month and the sum of ATE as
 * the value. Custom-draw handlers replace airplane IDs in the legend and point labels with
 * registrations, and format Y-axis labels as total time. The state methods save, clear and restore
 * the chart's own data source together with the base report state.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.XtraCharts;
using FO.Module_Lists;
using FO.Print;

#endregion

namespace FO.Module_MainBooks.Reports
{
    public class StatsTimeByAirplaneByPeriod : FOReportBase
    {
        private IContainer components;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.XRChart xrChart1;

        public StatsTimeByAirplaneByPeriod()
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
        /// The chart is placed in the TopMargin band, not in Detail.
        /// </summary>
        private void InitializeComponent()
        {
            var xyDiagram1 = new XYDiagram();
            var pointSeriesLabel1 = new PointSeriesLabel();
            var lineSeriesView1 = new LineSeriesView();
            var resources = new ComponentResourceManager(typeof (StatsTimeByAirplaneByPeriod));
            Detail = new DevExpress.XtraReports.UI.DetailBand();
            xrChart1 = new DevExpress.XtraReports.UI.XRChart();
            TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((ISupportInitialize) xrChart1).BeginInit();
            ((ISupportInitialize) xyDiagram1).BeginInit();
            ((ISupportInitialize) pointSeriesLabel1).BeginInit();
            ((ISupportInitialize) lineSeriesView1).BeginInit();
            ((ISupportInitialize) this).BeginInit();
            // 
            // Detail
            // 
            Detail.HeightF = 8.333461F;
            Detail.Name = "Detail";
            Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrChart1
            // 
            xrChart1.BorderColor = Color.Black;
            xrChart1.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xyDiagram1.AxisX.DateTimeScaleOptions.AutoGrid = false;
            xyDiagram1.AxisX.DateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Month;
            xyDiagram1.AxisX.DateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Month;
            xyDiagram1.AxisX.Label.TextPattern = "{A:y}";
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.DateTimeScaleOptions.AutoGrid = false;
            xyDiagram1.AxisY.DateTimeScaleOptions.GridSpacing = 300D;
            xyDiagram1.AxisY.MinorCount = 4;
            xyDiagram1.AxisY.NumericScaleOptions.AutoGrid = false;
            xyDiagram1.AxisY.NumericScaleOptions.GridSpacing = 300D;
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            xrChart1.Diagram = xyDiagram1;
            xrChart1.Legend.Name = "Default Legend";
            xrChart1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 50F);
            xrChart1.Name = "xrChart1";
            xrChart1.SeriesDataMember = "tblEngineBook.AirplaneID";
            xrChart1.SeriesSerializable = new Series[0];
            xrChart1.SeriesTemplate.ArgumentDataMember = "tblEngineBook.FlightDate";
            xrChart1.SeriesTemplate.ArgumentScaleType = ScaleType.DateTime;
            pointSeriesLabel1.LineVisibility = DevExpress.Utils.DefaultBoolean.True;
            pointSeriesLabel1.TextPattern = "{S}";
            xrChart1.SeriesTemplate.Label = pointSeriesLabel1;
            xrChart1.SeriesTemplate.LegendTextPattern = "{S}";
            xrChart1.SeriesTemplate.SeriesPointsSorting = SortingMode.Ascending;
            xrChart1.SeriesTemplate.SummaryFunction = "SUM([tblEngineBook.ATE])";
            xrChart1.SeriesTemplate.View = lineSeriesView1;
            xrChart1.SizeF = new SizeF(1075F, 662.5F);
            xrChart1.CustomDrawSeries += xrChart1_CustomDrawSeries;
            xrChart1.CustomDrawSeriesPoint += xrChart1_CustomDrawSeriesPoint;
            xrChart1.CustomDrawAxisLabel += xrChart1_CustomDrawAxisLabel;
            // 
            // TopMargin
            // 
            TopMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {xrChart1});
            TopMargin.HeightF = 712.9168F;
            TopMargin.Name = "TopMargin";
            TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            BottomMargin.HeightF = 47.91667F;
            BottomMargin.Name = "BottomMargin";
            BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // StatsTimeByAirplaneByPeriod
            // 
            Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {Detail, TopMargin, BottomMargin});
            DataSourceSchema = resources.GetString("$this.DataSourceSchema");
            DisplayName = "Nálety po letadlech a po měsících";
            Landscape = true;
            Margins = new System.Drawing.Printing.Margins(51, 41, 713, 48);
            PageHeight = 827;
            PageWidth = 1169;
            PaperKind = System.Drawing.Printing.PaperKind.A4;
            SnappingMode = DevExpress.XtraReports.UI.SnappingMode.SnapToGrid;
            Version = "17.2";
            ((ISupportInitialize) xyDiagram1).EndInit();
            ((ISupportInitialize) pointSeriesLabel1).EndInit();
            ((ISupportInitialize) lineSeriesView1).EndInit();
            ((ISupportInitialize) xrChart1).EndInit();
            ((ISupportInitialize) this).EndInit();
        }

        /// <summary>
        /// Exposes the chart's data source, which is separate from the report's DataSource.
        /// </summary>
        public object ChartDataSource
        {
            get { return xrChart1.DataSource; }
            set { xrChart1.DataSource = value; }
        }

        public override FOReportState GetState(FOReportStateContentType contentType = FOReportStateContentType.All)
        {
            FOReportState state = base.GetState(contentType);
            // ContentType is a bit set, so the data source is captured only when its flag is
            // included.
            if ((contentType & FOReportStateContentType.DataSource) == FOReportStateContentType.DataSource)
            {
                state.DataSource = ChartDataSource;
            }
            return state;
        }

        public override FOReportState GetAndResetState(
            FOReportStateContentType contentType = FOReportStateContentType.All)
        {
            // The state is read before ResetState, which sets the chart data source to null.
            FOReportState state = GetState(contentType);
            ResetState();
            return state;
        }

        public override void ResetState()
        {
            IFOReportHelper.ResetState(this);
            ChartDataSource = null;
        }

        public override void RestoreState(FOReportState state)
        {
            IFOReportHelper.RestoreState(this, state);

            // On restore the data goes to the chart only, and the report's own DataSource is set
            // to null.
            if ((state.ContentType & FOReportStateContentType.DataSource) == FOReportStateContentType.DataSource)
            {
                ChartDataSource = state.DataSource;
                DataSource = null;
            }
        }

        /// <summary>
        /// Numeric text is treated as an airplane ID and looked up. Text that is not a number, or
        /// an ID with no registration, is returned unchanged; for example, "12" becomes airplane
        /// 12's registration if the lookup list has one.
        /// </summary>
        private string AirplaneIdToRegistration(string strText)
        {
            int airplaneId = 0;
            string s = strText;
            if (int.TryParse(strText, out airplaneId))
            {
                s = GlobalLists.AirplaneLookupList.TableAirplanes.GetRegistration(airplaneId);
                if (string.IsNullOrEmpty(s)) s = strText;
            }
            return s;
        }

        private void xrChart1_CustomDrawSeries(object sender, CustomDrawSeriesEventArgs e)
        {
            e.LegendText = AirplaneIdToRegistration(e.LegendText);
        }

        private void xrChart1_CustomDrawAxisLabel(object sender, CustomDrawAxisLabelEventArgs e)
        {
            // Only Y-axis labels, which show summed ATE, are reformatted; X-axis labels keep the
            // month pattern.
            if (e.Item.Axis.GetType() == typeof (AxisY))
            {
                PrintUtility.SetTotalTime(e, false);
            }
        }

        private void xrChart1_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            e.LabelText = AirplaneIdToRegistration(e.LabelText);
        }
    }
}
