// Stand-in for DevExpress.XtraScheduler.Reporting (DevExpress scheduler reports), which no package
// registry here serves. Nothing is drawn: the calendar report and its view and controls keep what the
// FO report designer code sets; the report prints as any XtraReport (see XtraReport.cs).
using System.ComponentModel;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraScheduler.Reporting
{
    public class XtraSchedulerReport : XtraReport
    {
        readonly ReportViewBaseCollection _views = new ReportViewBaseCollection();

        public ReportViewBaseCollection Views { get { return _views; } }
    }

    public class ReportViewBase : Component, ISupportInitialize
    {
        public SchedulerGroupType GroupType { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class ReportViewBaseCollection : XRCollection<ReportViewBase>
    {
    }

    public class ReportDayView : ReportViewBase
    {
    }

    public class ReportWeekView : ReportViewBase
    {
    }

    /// <summary>A control that shows the appointments of a view's time cells.</summary>
    public class TimeCellsControlBase : XRControl
    {
        public ReportViewBase View { get; set; }

        public event AppointmentDisplayTextEventHandler InitAppointmentDisplayText;
    }

    public class DayViewTimeCells : TimeCellsControlBase
    {
        public HorizontalDateHeaders HorizontalHeaders { get; set; }
        public bool ShowWorkTimeOnly { get; set; }
        public TimeOfDayInterval VisibleTime { get; set; }
    }

    public class FullWeek : TimeCellsControlBase
    {
    }

    public class HorizontalDateHeaders : XRControl
    {
        public ReportViewBase View { get; set; }
    }

    public class CalendarControl : XRControl
    {
        public TimeCellsControlBase TimeCells { get; set; }
        public ReportViewBase View { get; set; }
    }

    public class TimeIntervalInfo : XRControl
    {
        public TimeCellsControlBase TimeCells { get; set; }
    }

    public class DayViewTimeRuler : XRControl
    {
        public TimeCellsControlBase TimeCells { get; set; }
        public ReportViewBase View { get; set; }
    }
}
