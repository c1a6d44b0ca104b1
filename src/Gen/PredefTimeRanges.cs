/*
 * Provides a fixed catalogue of named date intervals, each relative to today or to the current
 * economic period, plus lookups that map a kind value to its entry. Each entry holds a kind, a
 * localised description and a delegate. GetTimeRange calls that delegate at the moment of the
 * call, so results move with the system date. Lookups fall back to a shared Unknown entry, whose
 * missing delegate yields the widest possible interval. The static builders create a new
 * DateInterval on each call, and the Previous variants either shift or mirror the Current ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;
using FO.Utility;

namespace FO.Gen
{
    #region Predefined time ranges

    public class PredefTimeRange
    {        
        /// <summary>
        /// Entries are searched in this order; FindRange returns the first entry with a matching
        /// kind.
        /// </summary>
        public static readonly PredefTimeRange[] List = new[]                                                        
        {
            new PredefTimeRange(PredefTimeRangeKind.CurrentPeriod, Properties.Resources.timeRangeCurrentPeriod, GetCurrentPeriodRange),
            new PredefTimeRange(PredefTimeRangeKind.PreviousPeriod, Properties.Resources.timeRangePreviousPeriod, GetPreviousPeriodRange),
            new PredefTimeRange(PredefTimeRangeKind.CurrentYear, Properties.Resources.timeRangeCurrentYear, GetCurrentYearRange),
            new PredefTimeRange(PredefTimeRangeKind.PreviousYear, Properties.Resources.timeRangePreviousYear, GetPreviousYearRange),
            new PredefTimeRange(PredefTimeRangeKind.CurrentHalfYear, Properties.Resources.timeRangeCurrentHalfYear, GetCurrentHalfYearRange),
            new PredefTimeRange(PredefTimeRangeKind.PreviousHalfYear, Properties.Resources.timeRangePreviousHalfYear, GetPreviousHalfYearRange),
            new PredefTimeRange(PredefTimeRangeKind.CurrentQuarter, Properties.Resources.timeRangeCurrentQuarter, GetCurrentQuarterRange),
            new PredefTimeRange(PredefTimeRangeKind.PreviousQuarter, Properties.Resources.timeRangePreviousQuarter, GetPreviousQuarterRange),
            new PredefTimeRange(PredefTimeRangeKind.CurrentMonth, Properties.Resources.timeRangeCurrentMonth, GetCurrentMonthRange),
            new PredefTimeRange(PredefTimeRangeKind.PreviousMonth, Properties.Resources.timeRangePreviousMonth, GetPreviousMonthRange),
            new PredefTimeRange(PredefTimeRangeKind.CurrentWeek, Properties.Resources.timeRangeCurrentWeek, GetCurrentWeekRange),
            new PredefTimeRange(PredefTimeRangeKind.PreviousWeek, Properties.Resources.timeRangePreviousWeek, GetPreviousWeekRange)
        };

        /// <summary>
        /// Kept out of List, so a lookup of the Unknown kind finds nothing in List and gets this
        /// same instance through the fallback.
        /// </summary>
        public static readonly PredefTimeRange Unknown = new PredefTimeRange(PredefTimeRangeKind.Unknown, "Unknown", null);

        public static PredefTimeRange FindRange(int kind)
        {            
            // Enum.IsDefined guards the cast, because casting any int to the enum succeeds even
            // for values with no named member.
            if (! Enum.IsDefined(typeof(PredefTimeRangeKind), kind))            
                return Unknown;            

            var kindEnum = (PredefTimeRangeKind)kind;
            return FindRange(kindEnum);
        }

        public static PredefTimeRange FindRange(PredefTimeRangeKind kindEnum)
        {
            // A defined kind with no catalogue entry, Unknown included, yields the Unknown entry
            // rather than null.
            var result = List.Where(r => r.TimeRangeKind == kindEnum).FirstOrDefault();
            if (result == null)            
                result = Unknown;
            return result;
        }

        #region Definition of the range

        /// <summary>
        /// Private, so the only instances are those in List and Unknown.
        /// </summary>
        private PredefTimeRange(PredefTimeRangeKind rangeKind, string description, Func<DateInterval> proc)
        {
            TimeRangeKind = rangeKind;
            Description = description;
            GetTimeRangeProc = proc;
        }

        /// <summary>
        /// Identifikátor rozsahu.
        /// </summary>
        public PredefTimeRangeKind TimeRangeKind { get; private set; }

        /// <summary>
        /// Textový popis rozsahu.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Procedura na získání rozsahu k aktuálnímu datu.
        /// </summary>
        public Func<DateInterval> GetTimeRangeProc { get; private set; }

        /// <summary>
        /// Určení rozsahu pro dnešní den.
        /// </summary>
        /// <returns></returns>
        public virtual DateInterval GetTimeRange()
        {
            // A null delegate, as in Unknown, means no restriction: the interval runs from
            // DateTime.MinValue to DateTime.MaxValue.
            if (GetTimeRangeProc != null)
                return GetTimeRangeProc();
            else
                return new DateInterval() { DateFrom = DateTime.MinValue, DateTo = DateTime.MaxValue };
        }

        #endregion

        #region Definition of ranges

        /// <summary>
        /// Reads the current economic period at call time, so selecting another period changes the
        /// result.
        /// </summary>
        public static DateInterval GetCurrentPeriodRange()
        {
            var range = new DateInterval
            {
                DateFrom = EconomicalPeriodManager.Current.DateFrom,
                DateTo   = EconomicalPeriodManager.Current.DateTo
            };
            return range;
        }

        /// <summary>
        /// Moves both ends of the current economic period back one calendar year; AddYears turns 29
        /// February into 28 February.
        /// </summary>
        public static DateInterval GetPreviousPeriodRange()
        {
            var range = GetCurrentPeriodRange();
            range.DateFrom = range.DateFrom.AddYears(-1);
            range.DateTo = range.DateTo.AddYears(-1);
            return range;
        }

        /// <summary>
        /// Both ends are midnight values, so DateTo names the last day itself, not the end of that
        /// day.
        /// </summary>
        public static DateInterval GetCurrentYearRange()
        {
            var range = new DateInterval
            {
                DateFrom = new DateTime(DateTime.Today.Year, 1, 1),
                DateTo   = new DateTime(DateTime.Today.Year, 12, 31)
            };
            return range;
        }

        public static DateInterval GetPreviousYearRange()
        {
            var range = GetCurrentYearRange();
            range.DateFrom = range.DateFrom.AddYears(-1);
            range.DateTo = range.DateTo.AddYears(-1);
            return range;
        }

        /// <summary>
        /// Months 7 to 12 give July to December of this year, and months 1 to 6 give January to
        /// June.
        /// </summary>
        public static DateInterval GetCurrentHalfYearRange()
        {
            var range = new DateInterval();
            if (DateTime.Today.Month > 6)
            {
                range.DateFrom = new DateTime(DateTime.Today.Year, 7, 1);
                range.DateTo = new DateTime(DateTime.Today.Year, 12, 31);
            }
            else
            {
                range.DateFrom = new DateTime(DateTime.Today.Year, 1, 1);
                range.DateTo = new DateTime(DateTime.Today.Year, 6, 30);
            }
            return range;
        }

        /// <summary>
        /// Mirrors the current half. In the second half it returns January to June of this year,
        /// and in the first half it returns July to December of last year.
        /// </summary>
        public static DateInterval GetPreviousHalfYearRange()
        {
            var range = new DateInterval();
            if (DateTime.Today.Month > 6)
            {
                range.DateFrom = new DateTime(DateTime.Today.Year, 1, 1);
                range.DateTo = new DateTime(DateTime.Today.Year, 6, 30);
            }
            else
            {
                range.DateFrom = new DateTime(DateTime.Today.Year -1, 7, 1);
                range.DateTo = new DateTime(DateTime.Today.Year -1, 12, 31);
            }
            return range;
        }

        /// <summary>
        /// The quarter number is the month divided by three, rounded up. Example: May gives 5 / 3 =
        /// 1 with remainder 2, so quarter 2; the start month is 2 * 3 - 2 = 4, and DateTo is 1
        /// April plus three months minus one day, which is 30 June. June gives 6 / 3 = 2 with no
        /// remainder, so it is also quarter 2.
        /// </summary>
        public static DateInterval GetCurrentQuarterRange()
        {
            int tmp = DateTime.Today.Month / 3;
            if (DateTime.Today.Month % 3 > 0)
                tmp++;

            int beginMonth = (tmp * 3) - 2;
            var range = new DateInterval
            {
                DateFrom = new DateTime(DateTime.Today.Year, beginMonth, 1)                
            };
            range.DateTo = range.DateFrom.AddMonths(3).AddDays(-1);

            return range;
        }

        /// <summary>
        /// Months 1 to 3 wrap to October to December of the previous year; each other branch takes
        /// the quarter before the current one in this year.
        /// </summary>
        public static DateInterval GetPreviousQuarterRange()
        {
            DateInterval range = null;

            if (DateTime.Today.Month <= 3)            
                range = new DateInterval 
                        {
                            DateFrom = new DateTime(DateTime.Today.Year - 1, 10, 1),
                            DateTo = new DateTime(DateTime.Today.Year - 1, 12, 31)
                        };
            else if (DateTime.Today.Month <= 6)            
                range = new DateInterval
                        { 
                            DateFrom = new DateTime(DateTime.Today.Year, 1, 1),
                            DateTo = new DateTime(DateTime.Today.Year, 3, 31)
                        };
            else if (DateTime.Today.Month <= 9)
                range = new DateInterval
                        {
                            DateFrom = new DateTime(DateTime.Today.Year, 4, 1),
                            DateTo = new DateTime(DateTime.Today.Year, 6, 30)
                        };
            else if (DateTime.Today.Month <= 12)
                range = new DateInterval
                        {
                            DateFrom = new DateTime(DateTime.Today.Year, 7, 1),
                            DateTo = new DateTime(DateTime.Today.Year, 9, 30)
                        };
            else
                range = new DateInterval();

            return range;
        }

        public static DateInterval GetCurrentMonthRange()
        {
            var range = new DateInterval
            {
                DateFrom = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1)
            };
            
            // One month after the first day, minus one day, is the last day of the month whatever
            // its length.
            range.DateTo = range.DateFrom.AddMonths(1).AddDays(-1);

            return range;
        }

        public static DateInterval GetPreviousMonthRange()
        {
            // Stepping back a month from today handles the change from January to December of the
            // year before. AddMonths may clamp the day, but only the year and month are used, and
            // DaysInMonth supplies the last day.
            var fictDate = DateTime.Today.AddMonths(-1);
            int test = DateTime.DaysInMonth(fictDate.Year, fictDate.Month);

            var range = new DateInterval
            {
                DateFrom = new DateTime(fictDate.Year, fictDate.Month, 1),
                DateTo = new DateTime(fictDate.Year, fictDate.Month, test)
            };

            return range;
        }

        /// <summary>
        /// Starts on whatever day StartOfWeek returns for today and spans seven days, both ends
        /// included.
        /// </summary>
        public static DateInterval GetCurrentWeekRange()
        {
            var range = new DateInterval();
            range.DateFrom = DateTime.Today.StartOfWeek();
            range.DateTo = range.DateFrom.AddDays(6);
            return range;
        }

        public static DateInterval GetPreviousWeekRange()
        {
            // Moves both ends of the current week back seven days.
            var range = GetCurrentWeekRange();
            range.DateFrom = range.DateFrom.AddDays(-7);
            range.DateTo = range.DateTo.AddDays(-7);
            return range;
        }

        #endregion
    }

    #endregion
}
