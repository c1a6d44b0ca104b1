using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FO.Data.DbStruct;

namespace FO.Data
{
    /// <summary>An economic period: one calendar year with its own database.</summary>
    public class EconomicalPeriod
    {
        public EconomicalPeriod(int year)
        {
            Year = year;
        }

        public int Year { get; private set; }

        public DateTime StartDate { get { return new DateTime(Year, 1, 1); } }

        public DateTime EndDate { get { return new DateTime(Year, 12, 31); } }

        public DateTime DateFrom { get { return StartDate; } }

        public DateTime DateTo { get { return EndDate; } }
    }

    /// <summary>
    /// The economic periods: a period exists when its database exists. Current is the period
    /// the program works in.
    /// </summary>
    public static class EconomicalPeriodManager
    {
        static EconomicalPeriod _current;

        public static EconomicalPeriod Current
        {
            get { return _current ?? (_current = new EconomicalPeriod(DateTime.Today.Year)); }
        }

        internal static void SetCurrent(int year)
        {
            _current = new EconomicalPeriod(year);
        }

        /// <summary>Years whose period database exists, ascending.</summary>
        public static IEnumerable<int> Years
        {
            get
            {
                string folder = DataConfiguration.Instance.DBFolder;
                if (!Directory.Exists(folder))
                    return new int[0];
                int y;
                return Directory.GetFiles(folder, "FO_*.mdb")
                    .Select(f => Path.GetFileNameWithoutExtension(f).Substring(3))
                    .Where(s => int.TryParse(s, out y)).Select(int.Parse).OrderBy(x => x).ToList();
            }
        }

        public static bool YearExists(int year)
        {
            return DataStore.Instance.DatabaseExists(year.ToString());
        }

        /// <summary>Creates the database of a new period from the schema; makes it current if asked.</summary>
        public static EconomicalPeriod CreateNewEconomicalPeriod(int year, bool setAsCurrent)
        {
            DataStore.Instance.GetDatabase(year.ToString());
            var period = new EconomicalPeriod(year);
            if (setAsCurrent)
                _current = period;
            return period;
        }
    }
}
