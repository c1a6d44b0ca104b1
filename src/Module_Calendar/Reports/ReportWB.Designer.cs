using System;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FO.Print;
using System.Data;
using System.Drawing;
using FO.Data;
using FlightBalance.Utility;
using System.Drawing.Printing;

namespace FO.Module_Calendar.Reports
{
    public class ReportWB : FOReportBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;



        public ReportWB()
        {
            InitializeComponent();
        }

        /// <summary>
        /// TableCalendar
        /// </summary>
        private TableCalendar TableCalendar
        {
            get { return this.DataSource as TableCalendar; }
        }

        private void SetChartWB()
        { //Nastavení grafu na straně 1
            if (this.TableCalendar.Rows.Count <= base.CurrentRowIndex) return;//za posledni stranou negenerovat

            string balance = DataUtility.ConvertField<string>(this.TableCalendar.Rows[base.CurrentRowIndex], this.TableCalendar.colBalanceDef);
            if (string.IsNullOrEmpty(balance)) return;//Prazdne parametry

            Aircraft acft = Aircraft.LoadFomXml(balance);
            if (acft == null) return;//Chyba

            this.SetEnvelopeChart(acft);
            this.ShowLoadingChart(acft);

        }

        //Nastavení obálky
        private void SetEnvelopeChart(Aircraft acft)
        {
            Series serie = this.chartWB.Series["serieEnvelope"];
            serie.DataSource = acft.Envelope.ChartPoints;
            serie.ArgumentDataMember = "Arm";
            serie.ValueDataMembers.AddRange(new string[] { "Weight" });
        }

        //Nastavení letadla
        private void ShowLoadingChart(Aircraft acft)
        {
            Series seLoading = this.chartWB.Series["serieLoading"];
            Series seZerroFuel = this.chartWB.Series["serieZerroFuel"];

            seLoading.Points.Clear();
            seZerroFuel.Points.Clear();
            ChartPoint pLoading = acft.GetLoadingPoint(false);
            ChartPoint pZerroFuel = acft.GetLoadingPoint(true);
            seLoading.Points.AddPoint(pLoading.Arm, pLoading.Weight);
            seZerroFuel.Points.AddPoint(pZerroFuel.Arm, pZerroFuel.Weight);
            seLoading.Points[0].Annotations.AddTextAnnotation("A", "Nastavená vzletová hmotnost");
            seZerroFuel.Points[0].Annotations.AddTextAnnotation("A", "Hmotnost bez paliva (Zerro fuel weight)");
        }

        private void chartWB_BeforePrint(object sender, PrintEventArgs e)
        {
            this.SetChartWB();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            { components.Dispose(); }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.Series series1 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.ScatterLineSeriesView scatterLineSeriesView4 = new DevExpress.XtraCharts.ScatterLineSeriesView();
            DevExpress.XtraCharts.Series series2 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.PointSeriesView pointSeriesView4 = new DevExpress.XtraCharts.PointSeriesView();
            DevExpress.XtraCharts.Series series3 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.PointSeriesView pointSeriesView5 = new DevExpress.XtraCharts.PointSeriesView();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportWB));
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.chartWB = new DevExpress.XtraReports.UI.XRChart();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this.chartWB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(scatterLineSeriesView4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesView4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesView5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.chartWB});
            this.Detail.HeightF = 648.0001F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // chartWB
            // 
            this.chartWB.BorderColor = System.Drawing.Color.Black;
            this.chartWB.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.WholeRange.AlwaysShowZeroLevel = false;
            xyDiagram1.DefaultPane.EnableAxisXScrolling = DevExpress.Utils.DefaultBoolean.False;
            xyDiagram1.DefaultPane.EnableAxisXZooming = DevExpress.Utils.DefaultBoolean.False;
            xyDiagram1.DefaultPane.EnableAxisYScrolling = DevExpress.Utils.DefaultBoolean.False;
            xyDiagram1.DefaultPane.EnableAxisYZooming = DevExpress.Utils.DefaultBoolean.False;
            this.chartWB.Diagram = xyDiagram1;
            this.chartWB.Legend.Name = "Default Legend";
            this.chartWB.Legend.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartWB.LocationFloat = new DevExpress.Utils.PointFloat(7.999992F, 168F);
            this.chartWB.Name = "chartWB";
            series1.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
            series1.Name = "serieEnvelope";
            series1.ShowInLegend = false;
            scatterLineSeriesView4.MarkerVisibility = DevExpress.Utils.DefaultBoolean.False;
            series1.View = scatterLineSeriesView4;
            series2.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
            series2.LegendName = "Default Legend";
            series2.LegendText = "Aktuální zatížení";
            series2.Name = "serieLoading";
            pointSeriesView4.Color = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            pointSeriesView4.PointMarkerOptions.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            pointSeriesView4.PointMarkerOptions.Kind = DevExpress.XtraCharts.MarkerKind.Square;
            pointSeriesView4.PointMarkerOptions.Size = 6;
            series2.View = pointSeriesView4;
            series3.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
            series3.Name = "serieZerroFuel";
            pointSeriesView5.Color = System.Drawing.Color.White;
            pointSeriesView5.PointMarkerOptions.BorderColor = System.Drawing.Color.DimGray;
            pointSeriesView5.PointMarkerOptions.Kind = DevExpress.XtraCharts.MarkerKind.Square;
            pointSeriesView5.PointMarkerOptions.Size = 6;
            series3.View = pointSeriesView5;
            this.chartWB.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
        series1,
        series2,
        series3};
            this.chartWB.SizeF = new System.Drawing.SizeF(552F, 448F);
            this.chartWB.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.chartWB_BeforePrint);
            // 
            // TopMargin
            // 
            this.TopMargin.HeightF = 32F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            this.BottomMargin.HeightF = 32F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // ReportWB
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.btmMargin,
            this.Detail,
            this.TopMargin});
            this.DataSourceSchema = resources.GetString("$this.DataSourceSchema");
            this.DisplayName = "Hmotnost a vyvážení";
            this.Font = new System.Drawing.Font("Tahoma", 8F);
            this.Margins = new System.Drawing.Printing.Margins(29, 33, 32, 40);
            this.PageHeight = 1169;
            this.PageWidth = 827;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.SnapGridSize = 8F;
            this.SnappingMode = DevExpress.XtraReports.UI.SnappingMode.SnapToGrid;
            this.Version = "17.2";
            this.Controls.SetChildIndex(this.TopMargin, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.btmMargin, 0);
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(scatterLineSeriesView4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesView4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesView5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartWB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private DetailBand Detail;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;
        private XRChart chartWB;
    }
}
