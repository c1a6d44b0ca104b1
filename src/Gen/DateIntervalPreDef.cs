using System;
using System.Linq;


namespace FO.Gen
{
    /// <summary>
    /// Předdefinované intervaly
    /// </summary>
    public abstract class DateIntervalPreDef : DateInterval
    {

        // Instances of intervals

        /// <summary>
        /// Interval aktuální roky
        /// </summary>
        public static readonly DateIntervalYearThis YearThis = new DateIntervalYearThis();
        /// <summary>
        /// Interval minulý rok
        /// </summary>
        public static readonly DateIntervalYearLast YearLast = new DateIntervalYearLast();
        /// <summary>
        /// Interval předchozí rok (nezarovnaný)
        /// </summary>
        public static readonly DateIntervalYearPrev YearPrev = new DateIntervalYearPrev();
        /// <summary>
        /// Interval aktuální měsíc
        /// </summary>
        public static readonly DateIntervalMonthThis MonthThis = new DateIntervalMonthThis();
        /// <summary>
        /// Interval minulý měsíc
        /// </summary>
        public static readonly DateIntervalMonthLast MonthLast = new DateIntervalMonthLast();
        /// <summary>
        /// Interval předchozí měsíc (nezarovnaný)
        /// </summary>
        public static readonly DateIntervalMonthPrev30 MonthPrev = new DateIntervalMonthPrev30();
        /// <summary>
        /// Interval aktuální týden
        /// </summary>
        public static readonly DateIntervalWeekThis WeekThis = new DateIntervalWeekThis();
        /// <summary>
        /// Interval minulý týden
        /// </summary>
        public static readonly DateIntervalWeekLast WeekLast = new DateIntervalWeekLast();
        /// <summary>
        /// Interval předchozí týden (nezarovnaný)
        /// </summary>
        public static readonly DateIntervalWeekPrev7 WeekPrev = new DateIntervalWeekPrev7();
        /// <summary>
        /// Interval dnešní
        /// </summary>
        public static readonly DateIntervalToday DayToday = new DateIntervalToday();
        /// <summary>
        /// Interval včerejší
        /// </summary>
        public static readonly DateIntervalYesterday Yesterday = new DateIntervalYesterday();
        /// <summary>
        /// Interval dnešní a včerejší
        /// </summary>
        public static readonly DateIntervalTodayAndYesterday TodayAndYesterday = new DateIntervalTodayAndYesterday();
        /// <summary>
        /// Interval vlastní
        /// </summary>
        public static readonly DateIntervalCustom Custom = new DateIntervalCustom();
        
        /// <summary>
        /// Pole předdefinovaných intervalů
        /// </summary>
        public static readonly DateIntervalPreDef[] PredefIntervals = new DateIntervalPreDef[]{ 
            YearThis, YearLast, YearPrev, MonthThis, MonthLast, MonthPrev, WeekThis, WeekLast, WeekPrev,
            DayToday, Yesterday, TodayAndYesterday, Custom };

        /// <summary>
        /// Vyhledá interval podle jména
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns>Interval nebo <c>null</c></returns>
        public static DateIntervalPreDef FindInterval(string typeName)
        {
            // Null or empty name never matches, so the lookup is skipped.
            if (string.IsNullOrEmpty(typeName))
                return null;

            // Matches on the short runtime type name (for example "DateIntervalWeekThis"), so
            // renaming an interval class breaks any stored name; returns the shared instance from
            // PredefIntervals, not a new one.
            return (from i in PredefIntervals
                    where i.GetType().Name == typeName
                    select i).FirstOrDefault();
        }


        /// <summary>
        /// The virtual call runs the subclass override before the subclass constructor body;
        /// overrides must not rely on their own instance fields.
        /// </summary>
        protected DateIntervalPreDef()
        {
            SetPredefInterval();
        }

        /// <summary>
        /// Date part only, so every computed bound is at midnight.
        /// </summary>
        protected DateTime Today { get { return DateTime.Today; } }

        /// <summary>
        /// Sets DateFrom and DateTo relative to today; called once at construction, so the static
        /// instances keep the dates of the day the type was first used unless this is called again.
        /// </summary>
        public abstract void SetPredefInterval();


    }

    /// <summary>
    /// Interval aktuální roky
    /// </summary>
    public class DateIntervalYearThis : DateIntervalPreDef
    {

        public override void SetPredefInterval()
        {
            // Whole calendar year, 1 January to 31 December inclusive.
            int year = Today.Year;
            this.DateFrom = new DateTime(year, 1, 1);
            this.DateTo = new DateTime(year, 12, 31);
        }
    }

    /// <summary>
    /// Interval minulý rok
    /// </summary>
    public class DateIntervalYearLast : DateIntervalPreDef
    {

        public override void SetPredefInterval()
        {
            int year = Today.Year - 1;
            this.DateFrom = new DateTime(year, 1, 1);
            this.DateTo = new DateTime(year, 12, 31);
        }
    }

    /// <summary>
    /// Interval aktuální rok (s posuvem o den)
    /// </summary>
    public class DateIntervalYearPrev : DateIntervalPreDef
    {
        
        public override void SetPredefInterval()
        {
            // Rolling year ending today: on 15 March 2024 it gives 16 March 2023 to 15 March 2024,
            // 366 days across a leap day.
            this.DateTo = Today;
            // Set DateTo first because DateFrom is derived from it.
            this.DateFrom = this.DateTo.AddYears(-1).AddDays(1);
        }
    }

    /// <summary>
    /// Interval aktuální měsíc
    /// </summary>
    public class DateIntervalMonthThis : DateIntervalPreDef
    {

        public override void SetPredefInterval()
        {
            this.DateFrom = new DateTime(Today.Year, Today.Month, 1);
            // Last day of the month: first of next month minus one day handles 28, 29, 30 or 31
            // day months.
            this.DateTo = DateFrom.AddMonths(1).AddDays(-1);
        }
    }

    /// <summary>
    /// Interval minulý měsíc
    /// </summary>
    public class DateIntervalMonthLast : DateIntervalPreDef
    {

        public override void SetPredefInterval()
        {
            // Stepping back a month from today keeps January correct: it yields December of the
            // previous year.
            DateTime d = this.Today.AddMonths(-1);
            this.DateFrom = new DateTime(d.Year, d.Month, 1);
            this.DateTo = DateFrom.AddMonths(1).AddDays(-1);
        }
    }

    /// <summary>
    /// Interval aktuální měsíc (s posuvem o den)
    /// </summary>
    public class DateIntervalMonthPrev30 : DateIntervalPreDef
    {

        public override void SetPredefInterval()
        {
            this.DateTo = Today;
            // 29 days back plus today gives a 30 day inclusive range.
            this.DateFrom = this.DateTo.AddDays(-29);
        }
    }

    /// <summary>
    /// Interval aktuální týden
    /// </summary>
    public class DateIntervalWeekThis : DateIntervalPreDef
    {

        public override void SetPredefInterval()
        {
            // V .NET je týden definovaný jako Monday=1 ... Sunday=0. Pokud Monday = 0 ... Sunday = 6, pak by byl výpočet jednodušší.
            int offset = (7 + ((int)Today.DayOfWeek - 1)) % 7;
            // Week starts on Monday: DayOfWeek is Sunday=0, so (7 + d - 1) % 7 maps Monday to 0
            // and Sunday to 6; on a Sunday it steps back 6 days.
            this.DateFrom = this.Today.AddDays(-offset);
            this.DateTo = this.DateFrom.AddDays(6);
        }
    }

    /// <summary>
    /// Interval minulý týden
    /// </summary>
    public class DateIntervalWeekLast : DateIntervalPreDef
    {

        public override void SetPredefInterval()
        {
            // Builds a fresh instance rather than using WeekThis so the current week is computed
            // from today.
            DateIntervalWeekThis i = new DateIntervalWeekThis();
            this.DateFrom = i.DateFrom.AddDays(-7);
            this.DateTo = i.DateTo.AddDays(-7);
        }
    }

    /// <summary>
    /// Interval aktuální týden (s posuvem o den)
    /// </summary>
    public class DateIntervalWeekPrev7 : DateIntervalPreDef
    {
        
        public override void SetPredefInterval()
        {
            this.DateTo = Today;
            // Six days back plus today gives a 7 day inclusive range.
            this.DateFrom = this.DateTo.AddDays(-6);
        }
    }

    /// <summary>
    /// Interval dnešní
    /// </summary>
    public class DateIntervalToday : DateIntervalPreDef
    {
      
        public override void SetPredefInterval()
        {
            this.DateTo = this.DateFrom = Today;
        }
    }

    /// <summary>
    /// Interval včerejší
    /// </summary>
    public class DateIntervalYesterday : DateIntervalPreDef
    {
        
        public override void SetPredefInterval()
        {
            this.DateTo = this.DateFrom = this.Today.AddDays(-1);
        }
    }

    /// <summary>
    /// Interval dnešní a včerejší
    /// </summary>
    public class DateIntervalTodayAndYesterday : DateIntervalPreDef
    {
        
        public override void SetPredefInterval()
        {
            this.DateTo = this.Today;
            this.DateFrom = this.Today.AddDays(-1);
        }
    }

    /// <summary>
    /// Interval vlastní
    /// </summary>
    public class DateIntervalCustom : DateIntervalPreDef
    {

        /// <summary>
        /// Leaves the dates to the inherited defaults; the user supplies them.
        /// </summary>
        public override void SetPredefInterval()
        {
        }
    }
}
