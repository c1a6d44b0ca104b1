/*
 * Plain holder for period totals: two decimal hour sums and two integer counts, with no logic.
 */
using System.Data.Common;
using FO.Data;

namespace FO.Module_WorkActivity
{
    public class PeriodTotal
    {
        public decimal HoursFromDutyRequest { get; set; }
		public decimal HoursToPayRequest { get; set; }
		public int PointsCountRequest { get; set; }
		public int RecordCount { get; set; }
    }
}
