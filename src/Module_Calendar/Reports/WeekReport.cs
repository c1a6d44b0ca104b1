/*
 * Printable A4 week report whose full-week time cells pass each appointment's display-text event
 * to CalendarHelper.SetReservationDisplayText.
 */
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Reporting;
using FO.Data;
using System.Windows.Forms;

namespace FO.Module_Calendar.Reports
{
    public partial class WeekReport : FOCalendarReportBase
    {
        public WeekReport()
        {
            InitializeComponent();
        }

        #region Private methods
        /// <summary>
        /// Hooked to the full-week cells in InitializeComponent.
        /// </summary>
        private void fullWeek1_InitAppointmentDisplayText(object sender, AppointmentDisplayTextEventArgs e)
        {
            CalendarHelper.SetReservationDisplayText(e);
        }
        #endregion // Private methods
    }
}
