// Stand-in for DevExpress.Data.Filtering (DevExpress criteria language), which no package registry
// here serves. A small parser and evaluator for the expressions the FO reports hold: filter strings
// ("[IsDeferred] = True"), expression bindings and calculated fields ("[tblServOrder].[Subject]",
// "Iif(IsNullOrEmpty([A]), [B], [C])", "[CompanyName] + ' text'", "(TotalPrice <> 0) AND ..."). Field
// references are resolved by the caller (the report stand-in); "?name" refers to a report parameter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DevExpress.Data.Filtering
{
    public class CriteriaOperator
    {
        /// <summary>
        /// A parsed criterion here is one compiled delegate over a field-lookup function, not the
        /// library's tree of operand and operator nodes. So it can only be evaluated; it cannot be
        /// walked, and ToString does not give back the criteria text.
        /// </summary>
        readonly Func<Func<string, object>, object> _eval;

        CriteriaOperator(Func<Func<string, object>, object> eval)
        {
            _eval = eval;
        }

        public static CriteriaOperator Parse(string criteria)
        {
            if (string.IsNullOrWhiteSpace(criteria)) return null;
            var p = new Parser(criteria);
            var e = p.ParseOr();
            p.SkipSpaces();
            if (!p.AtEnd) throw new FormatException("Unexpected text in criteria: " + criteria);
            return new CriteriaOperator(e);
        }

        /// <summary>
        /// getValue receives a field path ("Table.Column", "Column") or a parameter ("?name").
        /// </summary>
        public object Evaluate(Func<string, object> getValue)
        {
            return _eval(getValue);
        }

        public static bool IsTrue(object value)
        {
            if (value == null || value == DBNull.Value) return false;
            if (value is bool) return (bool)value;
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        static bool IsNull(object v)
        {
            return v == null || v == DBNull.Value;
        }

        static bool IsNumber(object v)
        {
            return v is int || v is long || v is short || v is byte || v is decimal || v is double || v is float;
        }

        internal static int Compare(object a, object b)
        {
            if (IsNull(a) && IsNull(b)) return 0;
            if (IsNull(a)) return -1;
            if (IsNull(b)) return 1;
            if (a is bool || b is bool) return IsTrue(a).CompareTo(IsTrue(b));
            if (IsNumber(a) || IsNumber(b) || a is Enum || b is Enum)
                return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
            if (a is DateTime || b is DateTime)
                return Convert.ToDateTime(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDateTime(b, CultureInfo.InvariantCulture));
            return string.CompareOrdinal(a.ToString(), b.ToString());
        }

        static object Add(object a, object b)
        {
            if (a is string || b is string) return Convert.ToString(a) + Convert.ToString(b);
            if (IsNull(a) || IsNull(b)) return null;
            return Convert.ToDecimal(a) + Convert.ToDecimal(b);
        }

        static object Subtract(object a, object b)
        {
            if (IsNull(a) || IsNull(b)) return null;
            return Convert.ToDecimal(a) - Convert.ToDecimal(b);
        }

        /// <summary>
        /// Only Iif and IsNullOrEmpty exist here. Every other function of the library's criteria
        /// language, such as Len or Substring, throws NotSupportedException. All Iif arguments are
        /// evaluated before this call.
        /// </summary>
        static object Call(string name, List<object> args)
        {
            switch (name.ToLowerInvariant())
            {
                case "iif":
                    for (int i = 0; i + 1 < args.Count; i += 2)
                        if (IsTrue(args[i])) return args[i + 1];
                    return args.Count % 2 == 1 ? args[args.Count - 1] : null;
                case "isnullorempty":
                    return IsNull(args[0]) || args[0].ToString().Length == 0;
                default:
                    throw new NotSupportedException("Criteria function " + name);
            }
        }

        class Parser
        {
            readonly string _s;
            int _i;

            public Parser(string s)
            {
                _s = s;
            }

            public bool AtEnd { get { return _i >= _s.Length; } }

            public void SkipSpaces()
            {
                while (_i < _s.Length && char.IsWhiteSpace(_s[_i])) _i++;
            }

            bool Take(string token, bool word = false)
            {
                SkipSpaces();
                if (string.Compare(_s, _i, token, 0, token.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
                int end = _i + token.Length;
                if (word && end < _s.Length && (char.IsLetterOrDigit(_s[end]) || _s[end] == '_')) return false;
                _i = end;
                return true;
            }

            public Func<Func<string, object>, object> ParseOr()
            {
                var left = ParseAnd();
                while (Take("||") || Take("or", true))
                {
                    var l = left; var r = ParseAnd();
                    left = g => IsTrue(l(g)) || IsTrue(r(g));
                }
                return left;
            }

            Func<Func<string, object>, object> ParseAnd()
            {
                var left = ParseNot();
                while (Take("&&") || Take("and", true))
                {
                    var l = left; var r = ParseNot();
                    left = g => IsTrue(l(g)) && IsTrue(r(g));
                }
                return left;
            }

            Func<Func<string, object>, object> ParseNot()
            {
                if (Take("!") || Take("not", true))
                {
                    var e = ParseNot();
                    return g => !IsTrue(e(g));
                }
                return ParseCompare();
            }

            Func<Func<string, object>, object> ParseCompare()
            {
                var l = ParseAdd();
                string[] ops = { "==", "<>", "!=", "<=", ">=", "=", "<", ">" };
                foreach (var op in ops)
                {
                    if (!Take(op)) continue;
                    var r = ParseAdd();
                    switch (op)
                    {
                        case "==":
                        case "=": return g => Compare(l(g), r(g)) == 0;
                        case "<>":
                        case "!=": return g => Compare(l(g), r(g)) != 0;
                        case "<=": return g => Compare(l(g), r(g)) <= 0;
                        case ">=": return g => Compare(l(g), r(g)) >= 0;
                        case "<": return g => Compare(l(g), r(g)) < 0;
                        default: return g => Compare(l(g), r(g)) > 0;
                    }
                }
                return l;
            }

            /// <summary>
            /// Only + and - are parsed. The library's *, / and % operators, and its In, Between and
            /// Like forms, end here in a FormatException, either for unexpected text or for a
            /// missing ).
            /// </summary>
            Func<Func<string, object>, object> ParseAdd()
            {
                var left = ParsePrimary();
                while (true)
                {
                    var l = left;
                    if (Take("+")) { var r = ParsePrimary(); left = g => Add(l(g), r(g)); }
                    else if (Take("-")) { var r = ParsePrimary(); left = g => Subtract(l(g), r(g)); }
                    else return left;
                }
            }

            Func<Func<string, object>, object> ParsePrimary()
            {
                SkipSpaces();
                if (AtEnd) throw new FormatException("Unexpected end of criteria: " + _s);
                char c = _s[_i];
                if (c == '(')
                {
                    _i++;
                    var e = ParseOr();
                    if (!Take(")")) throw new FormatException("Missing ) in criteria: " + _s);
                    return e;
                }
                if (c == '\'')
                {
                    var sb = new StringBuilder();
                    _i++;
                    while (_i < _s.Length)
                    {
                        if (_s[_i] == '\'')
                        {
                            if (_i + 1 < _s.Length && _s[_i + 1] == '\'') { sb.Append('\''); _i += 2; continue; }
                            break;
                        }
                        sb.Append(_s[_i++]);
                    }
                    _i++;
                    string text = sb.ToString();
                    return g => text;
                }
                if (c == '#')
                {
                    int end = _s.IndexOf('#', _i + 1);
                    var date = DateTime.Parse(_s.Substring(_i + 1, end - _i - 1), CultureInfo.InvariantCulture);
                    _i = end + 1;
                    return g => date;
                }
                if (c == '[')
                {
                    var parts = new List<string>();
                    do
                    {
                        int end = _s.IndexOf(']', _i);
                        parts.Add(_s.Substring(_i + 1, end - _i - 1));
                        _i = end + 1;
                    } while (_i + 1 < _s.Length && _s[_i] == '.' && _s[_i + 1] == '[' && ++_i > 0);
                    string path = string.Join(".", parts);
                    return g => g(path);
                }
                if (c == '?')
                {
                    _i++;
                    string name = ReadName();
                    return g => g("?" + name);
                }
                if (char.IsDigit(c) || c == '-')
                {
                    int start = _i++;
                    while (_i < _s.Length && (char.IsDigit(_s[_i]) || _s[_i] == '.')) _i++;
                    var number = decimal.Parse(_s.Substring(start, _i - start), CultureInfo.InvariantCulture);
                    // A type suffix is skipped, and the type comes from the digits alone: 2.5 and
                    // 2.5f both give decimal 2.5, and 3m gives int 3. The library gives double,
                    // float and decimal for these.
                    if (_i < _s.Length && "mMfFdDlL".IndexOf(_s[_i]) >= 0) _i++;
                    object value = number == decimal.Truncate(number) && number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : number;
                    return g => value;
                }
                string word = ReadName();
                switch (word.ToLowerInvariant())
                {
                    case "true": return g => true;
                    case "false": return g => false;
                    case "null": return g => null;
                }
                if (Take("("))
                {
                    var args = new List<Func<Func<string, object>, object>>();
                    if (!Take(")"))
                    {
                        do args.Add(ParseOr()); while (Take(","));
                        if (!Take(")")) throw new FormatException("Missing ) in criteria: " + _s);
                    }
                    return g => Call(word, args.Select(a => a(g)).ToList());
                }
                return g => g(word);
            }

            string ReadName()
            {
                int start = _i;
                while (_i < _s.Length && (char.IsLetterOrDigit(_s[_i]) || _s[_i] == '_' || _s[_i] == '.')) _i++;
                if (_i == start) throw new FormatException("Unexpected character in criteria: " + _s);
                return _s.Substring(start, _i - start);
            }
        }
    }
}
