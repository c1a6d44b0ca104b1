// Stand-in for the MS Access (Jet) database engine: turns the Jet SQL that FO sends into SQLite SQL.
// Only what this code's SQL needs: "..." strings, ISNULL(x), TOP n, SELECT @@IDENTITY, OLE DB style
// parameters (distinct @NAMEs in order of first use and each ?, bound in the order they were added),
// and Jet DDL (COUNTER/AUTOINCREMENT columns; MEMO and the decimal types get SQLite affinities that keep their values).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Stubs.JetSqlite
{
    internal static class JetSql
    {
        // The text form Mono.Data.Sqlite binds DateTime values in; the date functions answer in it too,
        // so that stored dates, parameters and function results compare as text.
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.FFFFFFF";

        public static string FormatDate(DateTime value)
        {
            return value.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        public static string ParamName(int index)
        {
            return "@p" + index;
        }

        /// <summary>
        /// SQLite SQL for a Jet statement; its parameters are @p1..@pN, N given in paramCount.
        /// </summary>
        public static string Translate(string sql, out int paramCount)
        {
            var sb = new StringBuilder(sql.Length + 16);
            var names = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            var limits = new List<string> { null };
            int count = 0, depth = 0, i = 0;
            string lastWord = null;

            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'' || c == '[')
                {
                    int end = sql.IndexOf(c == '[' ? ']' : '\'', i + 1);
                    while (c == '\'' && end > 0 && end + 1 < sql.Length && sql[end + 1] == '\'')
                        end = sql.IndexOf('\'', end + 2);
                    end = end < 0 ? sql.Length - 1 : end;
                    sb.Append(sql, i, end - i + 1);
                    i = end + 1;
                }
                else if (c == '"')
                {
                    // Jet's "text" is a string literal
                    var lit = new StringBuilder();
                    i++;
                    while (i < sql.Length && !(sql[i] == '"' && (i + 1 >= sql.Length || sql[i + 1] != '"')))
                    {
                        if (sql[i] == '"') i++;
                        lit.Append(sql[i] == '\'' ? "''" : sql[i].ToString());
                        i++;
                    }
                    sb.Append('\'').Append(lit).Append('\'');
                    i++;
                }
                else if (c == '@' && i + 1 < sql.Length && sql[i + 1] == '@')
                {
                    int start = i += 2;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_'))
                        i++;
                    string name = sql.Substring(start, i - start);
                    sb.Append(name.Equals("IDENTITY", StringComparison.OrdinalIgnoreCase) ? "last_insert_rowid()" : "@@" + name);
                }
                else if (c == '@' || c == '?')
                {
                    int start = ++i;
                    while (c == '@' && i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_'))
                        i++;
                    string name = sql.Substring(start, i - start);
                    int index;
                    if (c == '?' || !names.TryGetValue(name, out index))
                    {
                        index = ++count;
                        if (c == '@') names[name] = index;
                    }
                    sb.Append(ParamName(index));
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    int start = i;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_'))
                        i++;
                    string word = sql.Substring(start, i - start).ToUpperInvariant();
                    Match top = word == "TOP" && (lastWord == "SELECT" || lastWord == "DISTINCT")
                        ? Regex.Match(sql.Substring(i), @"^\s+(\d+)\s") : Match.Empty;
                    if (top.Success)
                    {
                        limits[depth] = top.Groups[1].Value;
                        i += top.Length;
                        continue;
                    }
                    if (word == "ISNULL" && Regex.IsMatch(sql.Substring(i), @"^\s*\("))
                        sb.Append("JET_ISNULL");
                    else
                        sb.Append(sql, start, i - start);
                    lastWord = word;
                }
                else
                {
                    if (c == '(')
                    {
                        depth++;
                        if (limits.Count <= depth) limits.Add(null);
                    }
                    else if (c == ')' && depth > 0)
                    {
                        if (limits[depth] != null) sb.Append(" LIMIT ").Append(limits[depth]);
                        limits[depth--] = null;
                    }
                    sb.Append(c);
                    i++;
                }
            }

            string result = sb.ToString();
            if (limits[0] != null)
                result = result.TrimEnd().TrimEnd(';') + " LIMIT " + limits[0];
            paramCount = count;
            return TranslateDdl(result);
        }

        static readonly Regex CreateTable = new Regex(@"^\s*CREATE\s+TABLE\s", RegexOptions.IgnoreCase);
        const string AffinityTypes = @"(MEMO|CURRENCY|MONEY|DECIMAL|NUMERIC|SINGLE)\b(?:\s*\([^)]*\))?";
        static readonly Regex AlterTableAdd = new Regex(@"^(\s*ALTER\s+TABLE\s+\S+\s+ADD\s+(?:COLUMN\s+)?\S+\s+)" + AffinityTypes, RegexOptions.IgnoreCase);
        static readonly Regex CounterColumn = new Regex(@"^\s*(\S+)\s+(?:COUNTER|AUTOINCREMENT)\b(?:\s*\(\s*\d+\s*,\s*\d+\s*\))?(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex AffinityColumn = new Regex(@"^(\s*\S+\s+)" + AffinityTypes, RegexOptions.IgnoreCase);
        static readonly Regex YesNoColumn = new Regex(@"^((?:\s*ALTER\s+TABLE\s+\S+\s+ADD\s+(?:COLUMN\s+)?)?\s*\S+\s+(?:YESNO|BIT)\b)(?!.*\b(?:NULL|DEFAULT)\b)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex PrimaryKey = new Regex(@"(CONSTRAINT\s+\S+\s+)?PRIMARY\s+KEY", RegexOptions.IgnoreCase);
        static readonly Regex TablePrimaryKey = new Regex(@"^\s*(?:CONSTRAINT\s+\S+\s+)?PRIMARY\s+KEY\s*\(\s*\[?(\w+)\]?\s*\)\s*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// COUNTER/AUTOINCREMENT column -> INTEGER PRIMARY KEY AUTOINCREMENT (its own PRIMARY KEY
        /// clauses dropped). MEMO gets SQLite's TEXT affinity ("MEMO TEXT"), so that its text stays text;
        /// CURRENCY, MONEY, DECIMAL, NUMERIC and SINGLE get REAL ("CURRENCY REAL", size dropped), so that
        /// whole amounts are not stored as integers and sums stay real. The reader goes by the first word.
        /// A YESNO/BIT column holds no Null in Jet (a Null is stored as No): "NOT NULL ON CONFLICT REPLACE DEFAULT 0".
        /// </summary>
        static string TranslateDdl(string sql)
        {
            if (!CreateTable.IsMatch(sql))
                return YesNoColumn.Replace(AlterTableAdd.Replace(sql, Affinity), YesNo);

            int open = sql.IndexOf('('), close = sql.LastIndexOf(')');
            var items = new List<string>();
            int depth = 0, start = open + 1;
            for (int i = start; i < close; i++)
            {
                if (sql[i] == '(') depth++;
                else if (sql[i] == ')') depth--;
                else if (sql[i] == ',' && depth == 0)
                {
                    items.Add(sql.Substring(start, i - start));
                    start = i + 1;
                }
            }
            items.Add(sql.Substring(start, close - start));

            string counter = null;
            for (int k = 0; k < items.Count; k++)
            {
                Match m = CounterColumn.Match(items[k]);
                if (m.Success)
                {
                    counter = m.Groups[1].Value.Trim('[', ']');
                    items[k] = " " + m.Groups[1].Value + " INTEGER PRIMARY KEY AUTOINCREMENT" + PrimaryKey.Replace(m.Groups[2].Value, "");
                }
                else
                    items[k] = YesNoColumn.Replace(AffinityColumn.Replace(items[k], Affinity), YesNo);
            }
            items.RemoveAll(it => counter != null && TablePrimaryKey.Match(it).Groups[1].Value.Equals(counter, StringComparison.OrdinalIgnoreCase));
            return sql.Substring(0, open + 1) + string.Join(",", items) + sql.Substring(close);
        }

        static string YesNo(Match m)
        {
            return m.Groups[1].Value + " NOT NULL ON CONFLICT REPLACE DEFAULT 0";
        }

        static string Affinity(Match m)
        {
            string type = m.Groups[2].Value;
            return m.Groups[1].Value + type + (type.Equals("MEMO", StringComparison.OrdinalIgnoreCase) ? " TEXT" : " REAL");
        }
    }
}
