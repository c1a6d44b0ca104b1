/*
 * Represents a period by a one-letter code and a display name, with four shared instances and a
 * lookup from code to instance. A period built without a name, or with an empty one, shows "???"
 * as its name.
 */
using System;
using FO.Properties;

namespace FO.Gen
{
    public class TimePeriod
    {
        private const string commonPeriodCode = "B";
        private const string totalPeriodCode = "C";
        private const string previousPeriodCode = "P";
        private const string unknownPeriodCode = "X";

        /// <summary>
        /// Total and Unknown are given no name, so their Name is "???".
        /// </summary>
        public static readonly TimePeriod PeriodCommon = new TimePeriod(commonPeriodCode, Resources.periodNameCommon);
        public static readonly TimePeriod PeriodTotal = new TimePeriod(totalPeriodCode);
        public static readonly TimePeriod PeriodPrevious = new TimePeriod(previousPeriodCode, Resources.periodNamePrevious);
        public static readonly TimePeriod PeriodUnknown = new TimePeriod(unknownPeriodCode);


        public string Code { get; private set; }
        public string Name { get; private set; }

        private TimePeriod(string code, string name = null)
        {
            this.Code = code;
            if (!string.IsNullOrEmpty(name))
            {
                this.Name = name;
            }
            else
            {
                this.Name = "???";
            }
        }

        /// <summary>
        /// Upper-cases the input first, so "p" maps to PeriodPrevious, and any unmatched code such
        /// as "Z" returns PeriodUnknown rather than null. A null code throws on ToUpper.
        /// </summary>
        public static TimePeriod PeriodByCode(string periodCode)
        {
            periodCode = periodCode.ToUpper();
            switch (periodCode)
            {
                case commonPeriodCode:
                    return PeriodCommon;
                case totalPeriodCode:
                    return PeriodTotal;
                case previousPeriodCode:
                    return PeriodPrevious;
                default:
                    return PeriodUnknown;
            }
        }
    }
}
