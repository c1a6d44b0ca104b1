/*
 * Works out the date interval used to filter by economical period. A period's default interval
 * runs from 1 January to 31 December of its year. The current user's profile can hold an override,
 * which GetDateInterval prefers over the current period's default. SaveDateInterval writes that
 * override, or clears it to null when the dates match the default. GetFilterDateInterval returns
 * the effective interval only when the profile turns period filtering on.
 */
using System;
using FO.Data;
using FO.Gen;
using FO.Users;

namespace FO.Module_Tools
{
    /// <summary>
    /// EconomicalPeriodHelper je pomocnik pro praci s obdobimi a casovymi intervaly
    /// </summary>
    public static class EconomicalPeriodHelper
    {
        // vraci standardni interval podle periody
        public static DateInterval GetDefaultDateInterval(this EconomicalPeriod period)
        {
            return GetDateInterval(period.Year); 
        }

        // vraci standardni interval podle roku
        public static DateInterval GetDateInterval(int year)
        {
            var dateInterval = new DateInterval();
            dateInterval.DateFrom = new DateTime(year, 1, 1);
            // DateTo has no time part, so it is the start of 31 December rather than its end.
            dateInterval.DateTo = new DateTime(year, 12, 31);
            return dateInterval;
        }

        //vraci interval s datem od, do. Pokud uzivatel zadal modifikaci v zalozce Setup,
        // pak vraci modifikovany interval
        public static DateInterval GetDateInterval()
        {
            var dateInterval = new DateInterval();
            if (FO.Users.User.Current.Profile.PeriodDateInterval != null)
            {
                // Copies the values into a new object, so callers who change the result leave the
                // stored override as it was.
                dateInterval.DateFrom = FO.Users.User.Current.Profile.PeriodDateInterval.DateFrom;
                dateInterval.DateTo = FO.Users.User.Current.Profile.PeriodDateInterval.DateTo;
            }
            else
            {
                dateInterval = GetDefaultDateInterval(
                    EconomicalPeriodManager.Current
                    );
            }
            return dateInterval;
        }

        public static DateInterval GetFilterDateInterval()
        {
            // When filtering is off, this returns an empty DateInterval, not null.
            var dateInterval = new DateInterval();
            if (User.Current.Profile.UsePeriodDateFilter)
            {
                dateInterval = EconomicalPeriodHelper.GetDateInterval();
            }
            return dateInterval;
        }
        //===================================================================
        public static void SaveDateInterval(DateTime dateFrom, DateTime dateTo)
        {
            var period = EconomicalPeriodManager.Current;

            var dateInterval = period.GetDefaultDateInterval();
            // The comparison is exact and includes the time of day, so any time component keeps
            // the override.
            if (dateFrom == dateInterval.DateFrom && dateTo == dateInterval.DateTo)
            {
                // With null stored, GetDateInterval falls back to the current period's year.
                User.Current.Profile.PeriodDateInterval = null;
            }
            else
            {
                if (User.Current.Profile.PeriodDateInterval == null)
                {
                    User.Current.Profile.PeriodDateInterval = new DateInterval();
                }
                User.Current.Profile.PeriodDateInterval.DateFrom = dateFrom;
                User.Current.Profile.PeriodDateInterval.DateTo = dateTo;
            }
        }
    }
}
