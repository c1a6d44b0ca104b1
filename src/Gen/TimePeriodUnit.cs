/*
 * Describes day, month and year as period units and turns a count of them into an end date or a
 * localized text. The static helpers take a raw int id, resolve it through GetUnit against List
 * and hand off to the instance methods, so any unlisted id behaves as Day. GetEndDate adds the
 * units, then either snaps to month end through SetEndOfMonth or steps back one day to give an
 * inclusive last day. GetDaysAsUnits_short works on its own, splitting a signed day count into
 * years, months and days measured from today.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FO.Utility;

namespace FO.Gen
{
    /// <summary>
    /// Jednotka doby trvání
    /// </summary>
    public class TimePeriodUnit
    {
        /// <summary>
        /// Linear search of List, which holds only Day, Month and Year; Unkonwn is not in it, so
        /// TimePeriodUnitId.Unknown and any other unlisted value fall back to Day and the result is
        /// never null. List is declared after the three units, and static initializers run in
        /// textual order, so moving it above them would fill it with nulls.
        /// </summary>
        public static TimePeriodUnit GetUnit(TimePeriodUnitId id)
        {
            var unit =
                (from l in List
                 where l.Id == id
                 select l)
                 .FirstOrDefault();

            if (unit == null)
                unit = Day;

            return unit;
        }

        public static DateTime GetEndDate(int unitId, DateTime startDate, int number, bool endOfMonth)
        {
            var u = GetUnit((TimePeriodUnitId)unitId);
            if (u == null)
                return startDate;
            else
                return u.GetEndDate(startDate, number, endOfMonth);
        }

        public static string GetPeriodText(int unitId, int number)
        {
            var u = GetUnit((TimePeriodUnitId)unitId);
            if (u == null)
                return number.ToString();
            else
                return u.GetPeriodText(number);
        }
        
        /// <summary>
        /// The split uses real calendar dates starting today, so it depends on month and leap-year
        /// lengths; a negative count is measured back to today and only marked by a leading minus,
        /// and zero gives an empty string.
        /// </summary>
        public static string GetDaysAsUnits_short(int daysDiff)
        {
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MinValue;
            if (daysDiff >= 0)
            {
                start = DateTime.Today;
                end = start.AddDays(daysDiff);
            }
            else
            {
                end = DateTime.Today;
                start = end.AddDays(daysDiff);
            }

            int rCount = 0;
            int mCount = 0;
            int dCount = 0;
            // Whole years are counted with a strict <, so a span of exactly one year leaves rCount
            // at 0, and the month loop below, which uses <=, reports that span as 12 m.
            DateTime test =  start.AddYears(1);
            while (test < end)
            {
                rCount++;
                test = test.AddYears(1);
            }

            DateTime startR = start.AddYears(rCount);
            test = startR.AddMonths(1);
            while (test <= end)
            {
                mCount++;
                // Each candidate is built from startR rather than from the previous test, so a
                // start on the 31st is clamped separately for each month and does not drift down
                // to the 28th after February.
                test = startR.AddMonths(mCount + 1);
            }

            DateTime startM = start.AddYears(rCount).AddMonths(mCount);
            TimeSpan diff = end - startM;
            // Both ends are midnight values from Today, so Days is exact; for example 400 days
            // leaves 34 or 35 days after one year, which gives 1 m. and the rest as days.
            dCount = diff.Days;

            var txt = new StringBuilder();
            if(daysDiff < 0)
                txt.Append("-");

            if(rCount > 0)
                txt.AppendWithSeparator(string.Format("{0} r.", rCount), " ");

            if(mCount > 0)
                txt.AppendWithSeparator(string.Format("{0} m.", mCount), " ");

            if(dCount > 0)
                txt.AppendWithSeparator(string.Format("{0} d.", dCount), " ");

            return txt.ToString();
        }

        #region UnitList

        /// <summary>
        /// Nespecifikováno
        /// </summary>
        public static readonly TimePeriodUnit Unkonwn = new TimePeriodUnit()
        {
            Id = TimePeriodUnitId.Unknown,
            Name = "X",
        };

        /// <summary>
        /// Den
        /// </summary>
        public static readonly TimePeriodUnit Day = new TimePeriodUnit()
        {
            Id = TimePeriodUnitId.Day,
            Name = FO.Properties.Resources.timePeriodUnit_day,
            TextKeyPrefix = "timePeriod_day",
        };

        /// <summary>
        /// Měsíc
        /// </summary>
        public static readonly TimePeriodUnit Month = new TimePeriodUnit()
        {
            Id = TimePeriodUnitId.Month,
            Name = FO.Properties.Resources.timePeriodUnit_month,
            TextKeyPrefix = "timePeriod_month",
        };

        /// <summary>
        /// Rok
        /// </summary>
        public static readonly TimePeriodUnit Year = new TimePeriodUnit()
        {
            Id = TimePeriodUnitId.Year,
            Name = FO.Properties.Resources.timePeriodUnit_year,
            TextKeyPrefix = "timePeriod_year",
        };

        #endregion

        /// <summary>
        /// Seznam jednotek
        /// </summary>
        public static readonly TimePeriodUnit[] List = { Day, Month, Year };

        /// <summary>
        /// ID
        /// </summary>
        public TimePeriodUnitId Id { get; set; }

        /// <summary>
        /// Number verze ID
        /// </summary>
        public int IdInt
        {
            // The setter casts any int without checking that it names a defined unit.
            get { return (int)this.Id; }
            set { this.Id = (TimePeriodUnitId)value; }
        }

        /// <summary>
        /// Popisek
        /// </summary>
        public String Name { get; set; }

        public string TextKeyPrefix { get; set; }

        public Object Value
        {
            get { return Id; }
        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Spočítá datum konce
        /// </summary>
        public DateTime GetEndDate(DateTime start, int number, bool setEndOfMonth)
        {
            DateTime ret = DateTime.MinValue;
            switch (this.Id)
            {
                case TimePeriodUnitId.Day:
                    ret = start.AddDays(number);
                    break;
                case TimePeriodUnitId.Month:
                    ret = start.AddMonths(number);
                    break;
                case TimePeriodUnitId.Year:
                    ret = start.AddYears(number);
                    break;
            }

            // Without month-end snapping the result moves back one day so the period counts its
            // start day: the 15th plus one month gives the 14th of the next month, while with
            // snapping it becomes the last day of that next month.
            if (setEndOfMonth == true)
                ret = SetEndOfMonth(ret);
            else
                ret = ret.AddDays(-1);

            return ret;
        }

        public string GetPeriodText(int number)
        {
            string txt = String.Empty;

            string key=String.Empty;
            // Chooses the resource form for 1, for 2, or _more for everything else including 0 and
            // negatives; Month with 5 uses timePeriod_month_more.
            if (number == 1)
                key = this.TextKeyPrefix + "_1";
            else if (number == 2)
                key = this.TextKeyPrefix + "_2";
            else
                key = this.TextKeyPrefix + "_more";

            txt = String.Format("{0:N0} {1}", number, FO.Properties.Resources.ResourceManager.GetString(key));

            return txt;
        }

        public static DateTime SetEndOfMonth(DateTime date)
        {
            DateTime ret = date;

            int maxDaysInMonth = DateTime.DaysInMonth(date.Year, date.Month);
            // A date already on the last day is returned unchanged; otherwise the new value keeps
            // hour, minute and second but drops milliseconds and Kind.
            if (ret.Day < maxDaysInMonth)
                ret = new DateTime(date.Year, date.Month, maxDaysInMonth, date.Hour, date.Minute, date.Second);

            return ret;
        }
    }
}
