/*
 * Defines a fixed catalogue of flight flags, each pairing a localized display name with a Key.
 * FlightFlagEditItem uses that Key as a column and parameter name. Some flags also name a
 * companion time column in TimeField. IsFor2Pilot is true unless a flag sets it to false, as
 * IsDual and IsExam do. FindFlag and FindFlagSafe look flags up by key in List.
 */
#region

using System.Collections.Generic;
using System.Linq;

#endregion

namespace FO.Module_MainBooks
{
    public class FlightFlag
    {
        public static readonly FlightFlag NoFlag = new FlightFlag
        {
            Name = Resources.NoFlightFlag,
            Key = string.Empty
        };

        public static readonly FlightFlag TowS = new FlightFlag
        {
            Name = Resources.IsTowS,
            Key = "IsTowS"
        };

        public static readonly FlightFlag TowB = new FlightFlag
        {
            Name = Resources.IsTowB,
            Key = "IsTowB"
        };

        public static readonly FlightFlag Para = new FlightFlag
        {
            Name = Resources.IsPara,
            Key = "IsPara"
        };

        /// <summary>
        /// Flags with a TimeField name a matching time column; flags without it leave TimeField
        /// null.
        /// </summary>
        public static readonly FlightFlag Cloud = new FlightFlag
        {
            Name = Resources.IsCloud,
            Key = "IsCloud",
            TimeField = "CloudTime"
        };

        public static readonly FlightFlag Acro = new FlightFlag
        {
            Name = Resources.IsAcro,
            Key = "IsAcro",
            TimeField = "AcroTime"
        };

        public static readonly FlightFlag Night = new FlightFlag
        {
            Name = Resources.IsNight,
            Key = "IsNight",
            TimeField = "NightTime"
        };

        public static readonly FlightFlag Instruments = new FlightFlag
        {
            Name = Resources.IsInstrument,
            Key = "IsInstrument",
            TimeField = "InstrumentTime"
        };

        public static readonly FlightFlag IFR = new FlightFlag
        {
            Name = Resources.IsIFR,
            Key = "IsIFR",
            TimeField = "IFRTime"
        };

        public static readonly FlightFlag IsPic = new FlightFlag
        {
            Name = Resources.IsPic,
            Key = "IsPic"
        };

        public static readonly FlightFlag IsDual = new FlightFlag
        {
            Name = Resources.IsDual,
            Key = "IsDual",
            IsFor2Pilot = false
        };

        public static readonly FlightFlag IsExam = new FlightFlag
        {
            Name = Resources.IsExam,
            Key = "IsExam",
            IsFor2Pilot = false
        };

        /// <summary>
        /// This must stay below the flag fields, because static initializers run in text order;
        /// placed earlier, it would hold nulls. The keys are all distinct, so a key matches at most
        /// one entry.
        /// </summary>
        public static readonly FlightFlag[] List = new[]
        {
            NoFlag, Acro, Cloud, IFR, Night, Para, Instruments, TowB, TowS, IsPic, IsDual, IsExam
        };

        public FlightFlag()
        {
            // The constructor runs before the object initializers, so their IsFor2Pilot = false
            // overrides this default.
            IsFor2Pilot = true;
        }

        public string Name { get; set; }
        public string Key { get; set; }
        public string TimeField { get; set; }
        public bool IsFor2Pilot { get; set; }

        public override string ToString()
        {
            // Controls that show the object through ToString display the localized name.
            return Name;
        }

        public static FlightFlag FindFlag(string key)
        {
            // Returns null when no flag has the key.
            return List.Where(f => f.Key == key).FirstOrDefault();
        }

        public static FlightFlag FindFlagSafe(string key)
        {
            // Never returns null: an unknown or null key falls back to NoFlag.
            FlightFlag flag = List.Where(f => f.Key == key).FirstOrDefault();
            if (flag == null)
            {
                flag = NoFlag;
            }
            return flag;
        }
    }
}
