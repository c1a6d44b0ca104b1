/*
 * Printable A4 day view of the calendar. InitializeComponent lays it out with a time ruler, date
 * headers and time cells, all bound to one day view. Appointment captions are filled in by
 * CalendarHelper.SetReservationDisplayText.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Reporting;

namespace FO.Module_Calendar.Reports {
    public class DayReport : FOCalendarReportBase {
        private System.ComponentModel.IContainer components;
        private DetailBand Detail;
        
        private HorizontalDateHeaders horizontalDateHeaders1;
        private ReportDayView reportDayView1;
        private DayViewTimeCells dayViewTimeCells1;
        private CalendarControl calendarControl1;
        private TimeIntervalInfo timeIntervalInfo1;
        private DayViewTimeRuler dayViewTimeRuler1;
        
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// The cells show only work time within the 06:00–23:00 window, and the view is ungrouped.
        /// </summary>
        void InitializeComponent() {
            var tId = new TimeOfDayInterval();
            this.Detail = new DetailBand();
            this.calendarControl1 = new CalendarControl();
            this.dayViewTimeCells1 = new DayViewTimeCells();
            this.horizontalDateHeaders1 = new HorizontalDateHeaders();
            this.reportDayView1 = new ReportDayView();
            this.timeIntervalInfo1 = new TimeIntervalInfo();
            this.dayViewTimeRuler1 = new DayViewTimeRuler();
            ((System.ComponentModel.ISupportInitialize)(this.reportDayView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new XRControl[] {
            this.calendarControl1,
            this.timeIntervalInfo1,
            this.dayViewTimeRuler1,
            this.horizontalDateHeaders1,
            this.dayViewTimeCells1
            });
            this.Detail.HeightF = 976.587F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // calendarControl1
            // 
            this.calendarControl1.LocationFloat = new DevExpress.Utils.PointFloat(321.875F, 10.00001F);
            this.calendarControl1.Name = "calendarControl1";
            this.calendarControl1.SizeF = new System.Drawing.SizeF(391.125F, 150F);
            this.calendarControl1.TimeCells = this.dayViewTimeCells1;
            this.calendarControl1.View = this.reportDayView1;
            // 
            // dayViewTimeCells1
            // 
            this.dayViewTimeCells1.HorizontalHeaders = this.horizontalDateHeaders1;
            this.dayViewTimeCells1.LocationFloat = new DevExpress.Utils.PointFloat(54.16686F, 202.125F);
            this.dayViewTimeCells1.Name = "dayViewTimeCells1";
            this.dayViewTimeCells1.ShowWorkTimeOnly = true;
            this.dayViewTimeCells1.SizeF = new System.Drawing.SizeF(668.8331F, 764.4619F);
            this.dayViewTimeCells1.View = this.reportDayView1;
            tId.End = System.TimeSpan.Parse("23:00:00");
            tId.Start = System.TimeSpan.Parse("06:00:00");
            this.dayViewTimeCells1.VisibleTime = tId;
            this.dayViewTimeCells1.InitAppointmentDisplayText += new AppointmentDisplayTextEventHandler(this.dayViewTimeCells1_InitAppointmentDisplayText);
            // 
            // horizontalDateHeaders1
            // 
            this.horizontalDateHeaders1.LocationFloat = new DevExpress.Utils.PointFloat(54.16667F, 176.125F);
            this.horizontalDateHeaders1.Name = "horizontalDateHeaders1";
            this.horizontalDateHeaders1.SizeF = new System.Drawing.SizeF(668.8333F, 26F);
            this.horizontalDateHeaders1.View = this.reportDayView1;
            // 
            // reportDayView1
            // 
            this.reportDayView1.GroupType = DevExpress.XtraScheduler.SchedulerGroupType.None;
            // 
            // timeIntervalInfo1
            // 
            this.timeIntervalInfo1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.timeIntervalInfo1.Name = "timeIntervalInfo1";
            this.timeIntervalInfo1.SizeF = new System.Drawing.SizeF(300F, 160F);
            this.timeIntervalInfo1.TimeCells = this.dayViewTimeCells1;
            // 
            // dayViewTimeRuler1
            // 
            this.dayViewTimeRuler1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 176.125F);
            this.dayViewTimeRuler1.Name = "dayViewTimeRuler1";
            this.dayViewTimeRuler1.SizeF = new System.Drawing.SizeF(54.16667F, 790.462F);
            this.dayViewTimeRuler1.TimeCells = this.dayViewTimeCells1;
            this.dayViewTimeRuler1.View = this.reportDayView1;
            // 
            // DayReport
            // 
            this.Bands.AddRange(new Band[] { this.Detail });
            this.DisplayName = "Kalednář - denní";
            this.Margins = new System.Drawing.Printing.Margins(51, 53, 100, 100);
            this.PageHeight = 1169;
            this.PageWidth = 827;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.Version = "11.2";
            this.Views.AddRange(new ReportViewBase[] { this.reportDayView1 });
            ((System.ComponentModel.ISupportInitialize)(this.reportDayView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion

        public DayReport() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs for each appointment drawn in the time cells and lets the shared helper set its
        /// text.
        /// </summary>
        void dayViewTimeCells1_InitAppointmentDisplayText(object sender, AppointmentDisplayTextEventArgs e) {
            CalendarHelper.SetReservationDisplayText(e);
        }
    }
}
