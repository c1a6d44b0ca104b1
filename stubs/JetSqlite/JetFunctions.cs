// Stand-in for the MS Access (Jet) database engine: the Jet functions FO's SQL calls that SQLite lacks
// (ISNULL, DateAdd, Year, Len), registered with SQLite through Mono.Data.Sqlite.
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace Stubs.JetSqlite
{
    internal static class JetFunctions
    {
        public static void Register()
        {
            SqliteFunction.RegisterFunction(typeof(JetIsNull));
            SqliteFunction.RegisterFunction(typeof(JetDateAdd));
            SqliteFunction.RegisterFunction(typeof(JetYear));
            SqliteFunction.RegisterFunction(typeof(JetLen));
        }

        internal static DateTime ToDate(object value)
        {
            if (value is string)
                return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
            return DateTime.FromOADate(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Jet's ISNULL(x) (1 when x is null, else 0); the SQL Server form ISNULL(x, y) gives y when x is null.
    /// </summary>
    [SqliteFunction(Name = "JET_ISNULL", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal class JetIsNull : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            bool isNull = args[0] == null || args[0] is DBNull;
            if (args.Length > 1)
                return isNull ? args[1] : args[0];
            return isNull ? 1 : 0;
        }
    }

    /// <summary>
    /// DateAdd(interval, number, date) with Jet's intervals yyyy, q, m, y, d, w, ww, h, n, s.
    /// </summary>
    [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class JetDateAdd : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[1] is DBNull || args[2] is DBNull)
                return DBNull.Value;
            DateTime date = JetFunctions.ToDate(args[2]);
            int n = Convert.ToInt32(args[1], CultureInfo.InvariantCulture);
            switch (Convert.ToString(args[0], CultureInfo.InvariantCulture).ToLowerInvariant())
            {
                case "yyyy": date = date.AddYears(n); break;
                case "q": date = date.AddMonths(3 * n); break;
                case "m": date = date.AddMonths(n); break;
                case "y":
                case "d":
                case "w": date = date.AddDays(n); break;
                case "ww": date = date.AddDays(7 * n); break;
                case "h": date = date.AddHours(n); break;
                case "n": date = date.AddMinutes(n); break;
                case "s": date = date.AddSeconds(n); break;
                default: throw new ArgumentException("DateAdd: unknown interval " + args[0]);
            }
            return JetSql.FormatDate(date);
        }
    }

    [SqliteFunction(Name = "YEAR", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class JetYear : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return args[0] is DBNull ? (object)DBNull.Value : JetFunctions.ToDate(args[0]).Year;
        }
    }

    [SqliteFunction(Name = "LEN", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class JetLen : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return args[0] is DBNull ? (object)DBNull.Value : Convert.ToString(args[0], CultureInfo.InvariantCulture).Length;
        }
    }
}
