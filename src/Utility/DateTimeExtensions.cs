/*
 * Extension and helper methods for combining, formatting, comparing and shifting DateTime values.
 */
using System;

namespace FO.Utility
{
    public static class DateTimeExtensions
    {
        public static DateTime AddTimePart(this DateTime dtPart, DateTime tmPart)
        {
            // The date comes from the first value and the hour, minute and second from the second.
            // Milliseconds are dropped and Kind becomes Unspecified.
            return new DateTime(dtPart.Year, dtPart.Month, dtPart.Day, tmPart.Hour, tmPart.Minute, tmPart.Second);         
        }

        public static string ToDxString(this DateTime dt)
        {
            // Year is unpadded while month and day are zero-padded, so 5 March 2024 becomes
            // #2024-03-05#.
            return String.Format("#{0}-{1:00}-{2:00}#", dt.Year, dt.Month, dt.Day);
        }

        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek firstDayOfWeek)
        {           
            // Counts the days back to the week start. Tuesday with Monday first gives 2-1=1, and
            // Sunday gives 0-1=-1, then +7=6.
            int offset = dt.DayOfWeek - firstDayOfWeek;
            if (offset < 0)
                offset += 7;
            return dt.AddDays(-1 * offset).Date;
        }

        public static DateTime StartOfWeek(this DateTime dt)
        {
            return StartOfWeek(dt, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);            
        }

        public static DateTime MaxDateTime(DateTime dt1, DateTime dt2)
        {
            return (dt1 > dt2) ? dt1 : dt2;
        }

        public static DateTime MinDateTime(DateTime dt1, DateTime dt2)
        {
            // MinValue is treated as unset, so the other value wins. Two MinValues return
            // MinValue.
            if (dt1 == DateTime.MinValue)
                return dt2;
            if (dt2 == DateTime.MinValue)
                return dt1;

            return (dt1 < dt2) ? dt1 : dt2;
        }

        public static DateTime NextWorkingDate(this DateTime dt)
        {            
            int offset = 0;
            var dayOfWeek = (int)dt.DayOfWeek;
            // Sunday to Thursday advance one day. Friday gets 8-5=3 and Saturday gets 8-6=2, both
            // landing on Monday.
            if (dayOfWeek < (int)DayOfWeek.Friday)
                offset = 1;            
            else
                offset = 8 - dayOfWeek;

            return dt.AddDays(offset);
        }

        public static long ToUnix(this System.DateTime dt) 
        {
            // Local and Unspecified values are converted to UTC first. The cast truncates
            // fractional seconds.
            var utc = dt.ToUniversalTime();            
            DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            TimeSpan diff = utc - origin;
            return (long)diff.TotalSeconds;
        }
    }
}
