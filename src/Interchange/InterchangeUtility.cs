/*
 * Holds the conventions of the interchange format: booleans as "T" or "F", a day.month.year date
 * pattern without leading zeros, invariant-culture numbers, and one settings instance fixed at
 * version "2.0" by a private constructor.
 */
using System;
using System.Globalization;

namespace FO.Interchange
{
    public static class InterchangeUtility
    {
        public static string BoolToLegacy(bool b)
        {
            return b ? "T": "F";
        }

        public static bool LegacyToBool(string str)
        {
            // Case-sensitive after trimming, so anything but "T", including "t", reads as false; a
            // null string throws on Trim.
            return str.Trim() == "T";
        }        
    }

    public class InterchangeSettings
    {
        public const string DateFormat = "d.M.yyyy";

        public static readonly IFormatProvider NumberFormat = CultureInfo.InvariantCulture.NumberFormat;

        public readonly string Version;

        private InterchangeSettings(string version)
        {
            Version = version;
        }

        private static InterchangeSettings _current = new InterchangeSettings("2.0");

        public static InterchangeSettings Current { get { return _current; } }
    }
}
