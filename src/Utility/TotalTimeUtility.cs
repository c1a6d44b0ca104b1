/*
 * Converts between integer minute or second counts and "h:mm" style text. Inputs are objects
 * parsed through ToString, so null, DBNull or unparsable values all count as zero.
 */
using System;

namespace FO.Utility {
    public static class TotalTimeUtility {
        /// <summary>
        /// Worked example: -125 gives h = 2, m = 5 and sign "-", producing "-2:05". Hours use N0,
        /// so large values get group separators, and minutes always have two digits.
        /// </summary>
        public static string TotalMinutesToString(object o,bool emptyStringIfZero = false) {
            int total = 0;
            int m = 0;
            int h = 0;
            string sign = string.Empty;

            if (o != null && o != DBNull.Value) {
                int.TryParse(o.ToString(), out total);
            }
            if (emptyStringIfZero && total == 0) {
                return string.Empty;
            }            
            if (total != 0) {
                h = Math.Abs(total / 60);
                m = Math.Abs(total % 60);
            }
            if (total < 0) {
                sign = "-";
            }            
            return string.Format("{2}{0:N0}:{1:0#}", h, m,sign);
        }

        /// <summary>
        /// Under 60 minutes, only the padded minutes are shown: 45 gives "45" and -5 gives "-05".
        /// Larger values use the same h:mm form as above.
        /// </summary>
        public static string TotalMinutesToStringNoHours(object o) {
            int total = 0;
            int m = 0;
            int h = 0;
            string sign = string.Empty;

            if (o != null && o != DBNull.Value) {
                int.TryParse(o.ToString(), out total);
            }
            if (total != 0) {
                h = Math.Abs(total / 60);
                m = Math.Abs(total % 60);
            }
            if (total < 0) {
                sign = "-";
            }
            return Math.Abs(total) < 60 ? string.Format("{0}{1:0#}", sign, m) : string.Format("{0}{1:N0}:{2:0#}", sign, h, m);              
        }

        /// <summary>
        /// Needs exactly one colon, otherwise the result is 0. "-1:30" parses to h = -1 and m = 30,
        /// the minutes are negated, and the total is -90. The StartsWith check makes "-0:30" give
        /// -30, since h would be 0 there.
        /// </summary>
        public static int StringToTotalMinutes(object o) {
            string s = string.Empty;
            int total = 0;
            int m = 0;
            int h = 0;            

            if (o != null) {
                s = o.ToString();
            }
            string[] pos = s.Split(':');

            if (pos.Length == 2) {
                int.TryParse(pos[0], out h);
                int.TryParse(pos[1], out m);
                if (h < 0 || pos[0].Trim().StartsWith("-")) m *= -1;
                total = (h * 60) + m;
            }

            return total;
        }

        /// <summary>
        /// Seconds are split into hours, minutes and seconds, so 3725 gives "1:02:05".
        /// </summary>
        public static string TotalSecondsToString(object o) {
            int sec = 0;
            if (o != null && o != DBNull.Value) {
                int.TryParse(o.ToString(), out sec);
            }

            var h = sec / 3600;
            var m1 = sec % 3600;
            var m = m1 / 60;
            var s = m1 % 60;

            return string.Format("{0}:{1:00}:{2:00}", h, m, s);
        }
    }
}
