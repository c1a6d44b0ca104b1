/*
 * Converts between departure and arrival times and flight minutes.
 */
using System;

namespace FO.Gen
{
    public static class FlightTimeManager
    {
        public static int ComputeFlightTime(DateTime atd, DateTime ata)
        {
            TimeSpan ts = ata - atd;
            
            // A negative span means arrival passed midnight: 23:30 to 00:45 on one date gives
            // -22:45, plus 24 h, 75 minutes.
            if (ts < TimeSpan.Zero)
            {
                ts = ts + TimeSpan.FromHours(24);
            }
            
            return (int)Math.Round(ts.TotalMinutes, 0);
        }

        public static DateTime ComputeATA(DateTime atd, int totalMinutes)
        {
            DateTime ata = atd;
            ata = ata.AddMinutes((double)totalMinutes);

            return ata;
        }

    }

}
