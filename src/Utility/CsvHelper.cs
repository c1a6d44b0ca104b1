/*
 * Reads delimited text: GetColumnMap finds where named columns sit in a header line, and each
 * CsvColumn then pulls and converts its field from a split data line by that index. ParseLine
 * splits a line with support for quoted fields, while the FromIx helpers turn a missing, blank or
 * unparsable field into an empty string, zero or DateTime.MinValue instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace FO.Utility
{
    public static class CsvHelper
    {
        public static void GetColumnMap(string line, char colSeparator, IEnumerable<CsvColumn> columns)
        {
            // The header is split plainly, without the quote handling of ParseLine, and names are
            // not trimmed, so " Name" does not match Name.
            string[] arr = line.Split(colSeparator);
            foreach (CsvColumn col in columns)
            {
                col.Index = IndexOf(arr, col.Name.ToUpper());
            }
        }

        public static int IndexOf(string[] arr, string val)
        {
            // Compares case-insensitively by upper-casing both sides; the first of duplicate
            // headers wins and a missing one yields -1.
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i].ToUpper() == val)
                {
                    return i;
                }
            }
            return -1;
        }

        public static string GetStringFromIx(string[] fields, int ix)
        {
            // Covers the -1 of an unmapped column and a line too short for the index alike.
            if (ix < 0 || fields.Length < ix + 1)
            {
                return string.Empty;
            }

            return fields[ix];
        }

        public static decimal GetDecimalFromIx(string[] fields, int ix)
        {
            decimal ret = 0;
            string s = GetStringFromIx(fields, ix);
            if (!string.IsNullOrWhiteSpace(s))
            {
                // TryParse uses the current culture and on failure leaves 0, so an unparsable
                // field reads like a real zero.
                decimal.TryParse(s, out ret);
            }
            return ret;
        }

        public static int GetIntFromIx(string[] fields, int ix)
        {
            int ret = 0;
            string s = GetStringFromIx(fields, ix);
            if (!string.IsNullOrWhiteSpace(s))
            {
                int.TryParse(s, out ret);
            }
            return ret;
        }

        public static long GetLongFromIx(string[] fields, int ix)
        {
            long ret = 0;
            string s = GetStringFromIx(fields, ix);
            if (!string.IsNullOrWhiteSpace(s))
            {
                long.TryParse(s, out ret);
            }
            return ret;
        }

        public static DateTime GetDateTimeFromIx(string[] fields, int ix)
        {
            DateTime ret = DateTime.MinValue;
            string s = GetStringFromIx(fields, ix);
            if (!string.IsNullOrWhiteSpace(s))
            {
                // On failure TryParse sets DateTime.MinValue, the same value a blank field
                // returns.
                DateTime.TryParse(s, out ret);
            }
            return ret;
        }

        public static List<string> ParseLine(string line, char separator = ',')
        {
            var fields = new List<string>();

            var currentField = new System.Text.StringBuilder();
            var inQuotes = false;

            for (var i = 0; i < line.Length; i++)
            {
                var c = line[i];

                // A doubled quote inside quotes is a literal quote; any other quote flips the
                // quoted state and is dropped. Example: a,"b,c","d""e" gives a | b,c | d"e.
                if (c == '"')
                {
                    if (inQuotes && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        currentField.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = !inQuotes;
                    }
                }
                else if (c == separator && !inQuotes)
                {
                    fields.Add(currentField.ToString());
                    currentField.Clear();
                }
                else
                {
                    currentField.Append(c);
                }
            }

            // The last field is always added, so an empty line gives one empty field and "a,"
            // gives a and an empty field.
            fields.Add(currentField.ToString());
            return fields;
        }
    }

    public class CsvColumn
    {
        public string Name { get; set; }
        public int Index { get; set; }

        public CsvColumn()
        {
            // -1 marks the column as unmapped, so reads return empty or zero until GetColumnMap
            // finds it.
            Index = -1;
        }
        public CsvColumn(string name)
        {
            Name = name;
            Index = -1;
        }
        public CsvColumn(string name, int index)
        {
            Name = name;
            Index = index;
        }

        public string GetString(string[] fields)
        {
            return CsvHelper.GetStringFromIx(fields, Index);
        }

        public string GetString(string[] fields, int maxLen)
        {
            string s = CsvHelper.GetStringFromIx(fields, Index);
            // Only longer strings go through TextUtility.Left; shorter ones come back unchanged.
            if (s.Length > maxLen)
            {
                return TextUtility.Left(s, maxLen);
            }
            return s;
        }

        public int GetInt(string[] fields)
        {
            return CsvHelper.GetIntFromIx(fields, Index);
        }

        public long GetLong(string[] fields)
        {
            return CsvHelper.GetLongFromIx(fields, Index);
        }

        public decimal GetDecimal(string[] fields)
        {
            return CsvHelper.GetDecimalFromIx(fields, Index);
        }

        public DateTime GetDateTime(string[] fields)
        {
            return CsvHelper.GetDateTimeFromIx(fields, Index);
        }
    }
}
