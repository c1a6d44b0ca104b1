/*
 * FromToDataFilter turns an optional pair of From and To dates into three matching conditions: SQL
 * text with parameters from GetParams, an ADO.NET row filter, and a DevExpress filter string. All
 * three compare with "< the day after To", so the whole To day is included. The SQL text and
 * GetParams use the same HasFrom and HasTo checks, so they always agree on which parameters exist.
 * DataListLoaderPeriodFilter gives a fixed, closed-interval SQL condition together with its two
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace FO.Data
{
    /// <summary>
    /// A date range on one field (From and To inclusive, whole days); unset ends are open. Gives
    /// the SQL condition (" AND ..." with parameters), an ADO.NET row filter and a DevExpress
    /// filter.
    /// </summary>
    public class FromToDataFilter
    {
        public FromToDataFilter(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; private set; }

        public DateTime? From { get; set; }

        public DateTime? To { get; set; }

        /// <summary>
        /// Besides null, DateTime.MinValue also counts as an unset From.
        /// </summary>
        bool HasFrom { get { return From.HasValue && From.Value != DateTime.MinValue; } }

        /// <summary>
        /// For To, MaxValue also counts as unset, so the AddDays(1) calls below never run on
        /// MaxValue and cannot overflow.
        /// </summary>
        bool HasTo { get { return To.HasValue && To.Value != DateTime.MinValue && To.Value != DateTime.MaxValue; } }

        public bool IsFilter { get { return HasFrom || HasTo; } }

        public string Sql
        {
            get
            {
                // Each condition begins with " AND ", so the text is appended after an existing
                // WHERE clause. The text is empty when neither end is set.
                string sql = string.Empty;
                if (HasFrom)
                    sql += string.Format(" AND [{0}]>=@FILTER_FROM", FieldName);
                if (HasTo)
                    sql += string.Format(" AND [{0}]<@FILTER_TO", FieldName);
                return sql;
            }
        }

        public CommandParam[] GetParams()
        {
            var prms = new List<CommandParam>();
            if (HasFrom)
                prms.Add(CommandParam.DateTime("@FILTER_FROM", From.Value.Date));
            if (HasTo)
                prms.Add(CommandParam.DateTime("@FILTER_TO", To.Value.Date.AddDays(1)));
            return prms.ToArray();
        }

        /// <summary>
        /// The ADO.NET expression writes dates between # signs in invariant month/day/year form;
        /// the DevExpress filter uses year-month-day.
        /// </summary>
        public string AdoFilter { get { return Filter("[{0}] >= #{1}#", "[{0}] < #{1}#", "MM/dd/yyyy"); } }

        public string DXFilter { get { return Filter("[{0}] >= #{1}#", "[{0}] < #{1}#", "yyyy-MM-dd"); } }

        string Filter(string fromFormat, string toFormat, string dateFormat)
        {
            var parts = new List<string>();
            if (HasFrom)
                parts.Add(string.Format(fromFormat, FieldName, From.Value.Date.ToString(dateFormat, CultureInfo.InvariantCulture)));
            if (HasTo)
                parts.Add(string.Format(toFormat, FieldName, To.Value.Date.AddDays(1).ToString(dateFormat, CultureInfo.InvariantCulture)));
            // With neither end set, Join returns an empty string.
            return string.Join(" AND ", parts);
        }
    }

    /// <summary>A period condition for list loading: the field lies between DateFrom and DateTo.</summary>
    public class DataListLoaderPeriodFilter
    {
        public DataListLoaderPeriodFilter(string fieldName, DateTime dateFrom, DateTime dateTo)
        {
            FieldName = fieldName;
            DateFrom = dateFrom;
            DateTo = dateTo;
        }

        public string FieldName { get; private set; }

        public DateTime DateFrom { get; private set; }

        public DateTime DateTo { get; private set; }

        /// <summary>The condition, with the parameters @PERIOD_DATE_FROM and @PERIOD_DATE_TO.</summary>
        public virtual string SQL
        {
            // Both ends are inclusive and are compared exactly as given, with no rounding to whole
            // days. The field name is inserted without brackets.
            get { return string.Format("({0} >= @PERIOD_DATE_FROM AND {0} <= @PERIOD_DATE_TO)", FieldName); }
        }

        public CommandParam CommandParamFrom { get { return CommandParam.DateTime("@PERIOD_DATE_FROM", DateFrom); } }

        public CommandParam CommandParamTo { get { return CommandParam.DateTime("@PERIOD_DATE_TO", DateTo); } }
    }
}
