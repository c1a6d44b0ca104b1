/*
 * Represents a day and month whose year is either fixed or worked out at read time from today or
 * the selected economic period, and moves such values to and from DataRow columns. FloatYear picks
 * the year according to FloatYearKind, and FloatDateTime joins it with the stored day and month.
 * The extension methods pair a date column with a kind column, named by default by appending
 * "YearKind" to the date column name, and every overload ends in the pair that takes both names as
 * strings.
 */
using System;
using System.Data;
using FO.Data;

namespace FO.Gen
{
    public class FloatYearDate
    {
        /// <summary>
        /// Only the day, the month and, for FixedYear, the year of this value are read; MinValue
        /// stands when no date is given.
        /// </summary>
        private DateTime _fixedDate = DateTime.MinValue;               

        public FloatYearDate()
        {
            FloatYearKind = FloatYearKind.FixedYear;
        }

        public FloatYearDate(DateTime fixedDate, FloatYearKind kind = FloatYearKind.FixedYear)
        {
            _fixedDate = fixedDate;
            FloatYearKind = kind;
        }

        public FloatYearKind FloatYearKind { get; set; }

        public int Day { get { return _fixedDate.Day; } }
        public int Month { get { return _fixedDate.Month; } }
        public int FixedYear { get { return _fixedDate.Year; } }

        /// <summary>
        /// Example: stored day 5, month 3 and kind LastYear give the year before today's year.
        /// FixedYear, and any kind not listed, falls back to the stored year.
        /// </summary>
        public int FloatYear
        {
            get
            {
                switch (FloatYearKind)
                {
                    case FloatYearKind.ThisYear:
                        return DateTime.Today.Year;
                    case FloatYearKind.LastYear:
                        return DateTime.Today.AddYears(-1).Year;
                    case FloatYearKind.NextYear:
                        return DateTime.Today.AddYears(1).Year;
                    case FloatYearKind.SelectedEcoPeriod:
                        return EconomicalPeriodManager.Current.Year;
                    default:   // FloatYearKind.FixedYear                    
                        return FixedYear;
                }
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when the stored date is 29 February and FloatYear is
        /// not a leap year, because DateTime rejects that day.
        /// </summary>
        public DateTime FloatDateTime
        {
            get { return new DateTime(this.FloatYear, this.Month, this.Day); }
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2} ({3})", Day, Month, FloatYear, FloatDateTime.ToShortDateString());
        }
    }

    public static class FloatYearDateExtensions
    {
        /// <summary>
        /// For a date column named "ValidFrom" this yields "ValidFromYearKind".
        /// </summary>
        public static string GetYearKindColumnName(string dateColumnName)
        {
            return string.Format("{0}YearKind", dateColumnName);
        }        

        public static FloatYearDate GetFloatYearDate(this DataRow row, DataColumn dateColumn)
        {
            return GetFloatYearDate(row, dateColumn.ColumnName);
        }

        public static FloatYearDate GetFloatYearDate(this DataRow row, DataColumn dateColumn, DataColumn yearKindColumn)
        {
            return GetFloatYearDate(row, dateColumn.ColumnName, yearKindColumn.ColumnName);
        }

        public static FloatYearDate GetFloatYearDate(this DataRow row, string dateColumnName)
        {
            string yearKindColumnName = GetYearKindColumnName(dateColumnName);
            return GetFloatYearDate(row, dateColumnName, yearKindColumnName);
        }

        public static FloatYearDate GetFloatYearDate(this DataRow row, string dateColumnName, string yearKindColumnName)
        {
            var date = row.ConvertField<DateTime>(dateColumnName);
            var kind = row.ConvertField<FloatYearKind>(yearKindColumnName);
            return new FloatYearDate(date, kind);
        }

        public static void SetFloatYearDate(this DataRow row, FloatYearDate floatDate, DataColumn dateColumn)
        {
            SetFloatYearDate(row, floatDate, dateColumn.ColumnName);
        }

        public static void SetFloatYearDate(this DataRow row, FloatYearDate floatDate, DataColumn dateColumn, DataColumn yearKindColumn)
        {
            SetFloatYearDate(row, floatDate, dateColumn.ColumnName, yearKindColumn.ColumnName);
        }

        public static void SetFloatYearDate(this DataRow row, FloatYearDate floatDate, string dateColumnName)
        {
            string yearKindColumnName = GetYearKindColumnName(dateColumnName);
            SetFloatYearDate(row, floatDate, dateColumnName, yearKindColumnName);
        }
        
        public static void SetFloatYearDate(this DataRow row, FloatYearDate floatDate, string dateColumnName, string yearKindColumnName)
        {
            // Writes the resolved date, so a ThisYear value is stored with the current year while
            // the kind column records how to resolve it again; the kind is stored as its integer
            // value.
            row[dateColumnName] = floatDate.FloatDateTime;
            row[yearKindColumnName] = (int)floatDate.FloatYearKind;
        }
    }
}
