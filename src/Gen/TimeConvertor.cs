using System;

namespace FO.Gen
{
    /// <summary>
    /// Minutes and decimal hours conversions; per-record values keep 8 decimals, aggregates 2.
    /// </summary>
    public static class TimeConvertor
    {
        public const int HOURS_DECIMAL_DIGITS = 8;
        public const int HOURS_DECIMAL_DIGITS_AGG = 2;             

        /// <summary>
        /// 20 minutes gives 0.33333333 hours, rounded to 8 decimals.
        /// </summary>
        public static decimal TotalMinutesToHours(int totalMinutes)
        {
            decimal hours = ((decimal)totalMinutes) / 60;
            hours = Decimal.Round(hours, HOURS_DECIMAL_DIGITS, MidpointRounding.AwayFromZero);
            return hours;
        }

        public static decimal TotalMinutesToHours(decimal totalMinutes)
        {
            decimal hours = totalMinutes / 60;
            hours = Decimal.Round(hours, HOURS_DECIMAL_DIGITS, MidpointRounding.AwayFromZero);
            return hours;
        }

        /// <summary>
        /// Uses only hours and minutes; seconds and the date are ignored.
        /// </summary>
        public static int TimeToTotalMinutes(DateTime tm)
        {
            int tmTotMin = tm.Hour * 60 + tm.Minute;
            return tmTotMin;
        }

        /// <summary>
        /// Převod celkového počtu minut na hodiny używaný v agregačních dotazech,
        /// tj. zaokrouhlující na necelé hodiny na 2 desetinná místa
        /// </summary>
        /// <param name="totalMinutes"></param>
        /// <returns></returns>
        public static decimal AggregateTotalMinutesToHours(int totalMinutes)
        {
            decimal hours = ((decimal)totalMinutes) / 60;
            hours = Decimal.Round(hours, HOURS_DECIMAL_DIGITS_AGG, MidpointRounding.AwayFromZero);
            return hours;
        }

        /// <summary>
        /// Opačný převod z hodin ve formátu float na celkový počet minut - zaokrouhlující
        /// na celé minuty. Musí odpovídat přesně opačné operaci, jako TotalMinutesToHours
        /// </summary>
        /// <param name="hours"></param>
        /// <returns></returns>
        public static int AggregateHoursToTotalMinutes(decimal hours)
        {
            decimal tot = hours * 60.0m;
            return (int)Decimal.Round(tot, 0, MidpointRounding.AwayFromZero);
        }
    }
}
