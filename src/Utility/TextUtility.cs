/*
 * String and StringBuilder extension helpers for stripping accents, joining values with a
 * separator, and truncating text.
 */
using System;
using System.Linq;
using System.Text;


namespace FO.Utility
{
    public static class TextUtility
    {

        public static string RemoveDiacritics(this string s)
        {
            // FormD splits accented letters into a base letter plus combining marks, and the loop
            // then drops those marks, so "č" becomes "c"; the result is left in decomposed form.
            s = s.Normalize(NormalizationForm.FormD);
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();  
            for (int index = 0; index < s.Length; ++index)
            {  
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(s[index]) != System.Globalization.UnicodeCategory.NonSpacingMark)  
                    stringBuilder.Append(s[index]);  
            }  
            return (stringBuilder.ToString());  
        }

        public static StringBuilder AppendWithSeparatorWithCheck(this StringBuilder sb, string text, string separator = ", ")
        {
            // Null or empty text is skipped entirely, and no separator is added.
            if (string.IsNullOrEmpty(text))
                return sb;

            return sb.AppendWithSeparator(text, separator);
        }

        public static StringBuilder AppendWithSeparator(this StringBuilder sb, string text, string separator = ", ")
        {
            // The separator is added only when the builder already has content, so appending "a"
            // and then "b" gives "a, b".
            if (sb.Length > 0)
                sb.Append(separator);

            return sb.Append(text);
        }

        public static string AppendWithSeparator(this string str, string text, string separator)
        {
            // Unlike the StringBuilder version, this adds the separator even when str is empty: ""
            // with text "x" and separator "; " gives "; x".
            if (!(string.IsNullOrEmpty(text)))
                return string.Format("{0}{1}{2}", str, separator, text);
            else
                return str;
        }

        /// <summary>
        /// Vrátí omezený počet znaků
        /// </summary>
        /// <param name="str"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static string Left(this string str, int count)
        {
            // Strings no longer than count are returned unchanged.
            if (str.Length > count)
                return str.Substring(0, count);

            return str;
            
        }
    }

}
