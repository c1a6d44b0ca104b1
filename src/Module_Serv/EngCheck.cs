/*
 * Holds a set of named string values in one dictionary, with string properties for a fixed subset
 * of names and a static list of expected names. Every property reads and writes the dictionary
 * entry whose key equals the property's own name, so a property and SetFieldValue with that name
 * share one entry. Names without a property, such as the P1 and P2 entries in FIELD_NAMES, are
 * reached only through SetFieldValue and GetFieldValue. Nothing is validated: any key may be
 * stored, and a missing key reads as null.
 */
using System.Collections.Generic;

// ReSharper disable once CheckNamespace

namespace FO.Module_Serv
{
    /// <summary>
    /// A new instance starts with an empty dictionary; FIELD_NAMES does not pre-fill it, so every
    /// name reads as null until set.
    /// </summary>
    public class EngCheck
    {
        public EngCheck()
        {
            Fields = new Dictionary<string, string>();
        }

        /// <summary>
        /// The private setter fixes which dictionary is used, but callers can still add, change or
        /// remove entries through the returned reference, bypassing the properties.
        /// </summary>
        public Dictionary<string, string> Fields { get; private set; }

        /// <summary>
        /// Overwrites any existing value. Storing null keeps the key present, and GetFieldValue
        /// then returns null just as for an unset key. A null field name throws from the dictionary
        /// indexer.
        /// </summary>
        public void SetFieldValue(string field, string value)
        {
            Fields[field] = value;
        }

        /// <summary>
        /// Returns null both for a key never set and for one set to null. Keys use the dictionary's
        /// default case-sensitive comparison, so names differing only in case are separate entries.
        /// </summary>
        public string GetFieldValue(string field)
        {
            if (!Fields.ContainsKey(field)) return null;

            return Fields[field];
        }

        /// <summary>
        /// The two person entries stand outside the measurement groups that follow and are the
        /// first two names in FIELD_NAMES.
        /// </summary>
        public string EngCheckInPerson
        {
            get { return GetFieldValue("EngCheckInPerson"); }
            set { SetFieldValue("EngCheckInPerson", value); }
        }

        public string EngCheckOutPerson
        {
            get { return GetFieldValue("EngCheckOutPerson"); }
            set { SetFieldValue("EngCheckOutPerson", value); }
        }

        /// <summary>
        /// From here the properties come in groups of five sharing the suffixes Rpm, OilPress,
        /// FuelPress, Temp and MagDrop; this group uses the EngCheckInIdle prefix.
        /// </summary>
        public string EngCheckInIdleRpm
        {
            get { return GetFieldValue("EngCheckInIdleRpm"); }
            set { SetFieldValue("EngCheckInIdleRpm", value); }
        }

        public string EngCheckInIdleOilPress
        {
            get { return GetFieldValue("EngCheckInIdleOilPress"); }
            set { SetFieldValue("EngCheckInIdleOilPress", value); }
        }

        public string EngCheckInIdleFuelPress
        {
            get { return GetFieldValue("EngCheckInIdleFuelPress"); }
            set { SetFieldValue("EngCheckInIdleFuelPress", value); }
        }

        public string EngCheckInIdleTemp
        {
            get { return GetFieldValue("EngCheckInIdleTemp"); }
            set { SetFieldValue("EngCheckInIdleTemp", value); }
        }

        public string EngCheckInIdleMagDrop
        {
            get { return GetFieldValue("EngCheckInIdleMagDrop"); }
            set { SetFieldValue("EngCheckInIdleMagDrop", value); }
        }

        /// <summary>
        /// R-prefixed keys are separate entries from the unprefixed ones, so setting
        /// REngCheckInIdleRpm leaves EngCheckInIdleRpm unchanged.
        /// </summary>
        public string REngCheckInIdleRpm
        {
            get { return GetFieldValue("REngCheckInIdleRpm"); }
            set { SetFieldValue("REngCheckInIdleRpm", value); }
        }

        public string REngCheckInIdleOilPress
        {
            get { return GetFieldValue("REngCheckInIdleOilPress"); }
            set { SetFieldValue("REngCheckInIdleOilPress", value); }
        }

        public string REngCheckInIdleFuelPress
        {
            get { return GetFieldValue("REngCheckInIdleFuelPress"); }
            set { SetFieldValue("REngCheckInIdleFuelPress", value); }
        }

        public string REngCheckInIdleTemp
        {
            get { return GetFieldValue("REngCheckInIdleTemp"); }
            set { SetFieldValue("REngCheckInIdleTemp", value); }
        }

        public string REngCheckInIdleMagDrop
        {
            get { return GetFieldValue("REngCheckInIdleMagDrop"); }
            set { SetFieldValue("REngCheckInIdleMagDrop", value); }
        }

        /// <summary>
        /// Max counterpart of the In Idle group, with the same five suffixes stored under their own
        /// keys.
        /// </summary>
        public string EngCheckInMaxRpm
        {
            get { return GetFieldValue("EngCheckInMaxRpm"); }
            set { SetFieldValue("EngCheckInMaxRpm", value); }
        }

        public string EngCheckInMaxOilPress
        {
            get { return GetFieldValue("EngCheckInMaxOilPress"); }
            set { SetFieldValue("EngCheckInMaxOilPress", value); }
        }

        public string EngCheckInMaxFuelPress
        {
            get { return GetFieldValue("EngCheckInMaxFuelPress"); }
            set { SetFieldValue("EngCheckInMaxFuelPress", value); }
        }

        public string EngCheckInMaxTemp
        {
            get { return GetFieldValue("EngCheckInMaxTemp"); }
            set { SetFieldValue("EngCheckInMaxTemp", value); }
        }

        public string EngCheckInMaxMagDrop
        {
            get { return GetFieldValue("EngCheckInMaxMagDrop"); }
            set { SetFieldValue("EngCheckInMaxMagDrop", value); }
        }

        /// <summary>
        /// R-prefixed counterpart of the In Max group.
        /// </summary>
        public string REngCheckInMaxRpm
        {
            get { return GetFieldValue("REngCheckInMaxRpm"); }
            set { SetFieldValue("REngCheckInMaxRpm", value); }
        }

        public string REngCheckInMaxOilPress
        {
            get { return GetFieldValue("REngCheckInMaxOilPress"); }
            set { SetFieldValue("REngCheckInMaxOilPress", value); }
        }

        public string REngCheckInMaxFuelPress
        {
            get { return GetFieldValue("REngCheckInMaxFuelPress"); }
            set { SetFieldValue("REngCheckInMaxFuelPress", value); }
        }

        public string REngCheckInMaxTemp
        {
            get { return GetFieldValue("REngCheckInMaxTemp"); }
            set { SetFieldValue("REngCheckInMaxTemp", value); }
        }

        public string REngCheckInMaxMagDrop
        {
            get { return GetFieldValue("REngCheckInMaxMagDrop"); }
            set { SetFieldValue("REngCheckInMaxMagDrop", value); }
        }

        /// <summary>
        /// The Out groups mirror the In groups name for name, with Out in place of In; for example,
        /// EngCheckOutIdleTemp sits beside EngCheckInIdleTemp as an unrelated entry.
        /// </summary>
        public string EngCheckOutIdleRpm
        {
            get { return GetFieldValue("EngCheckOutIdleRpm"); }
            set { SetFieldValue("EngCheckOutIdleRpm", value); }
        }

        public string EngCheckOutIdleOilPress
        {
            get { return GetFieldValue("EngCheckOutIdleOilPress"); }
            set { SetFieldValue("EngCheckOutIdleOilPress", value); }
        }

        public string EngCheckOutIdleFuelPress
        {
            get { return GetFieldValue("EngCheckOutIdleFuelPress"); }
            set { SetFieldValue("EngCheckOutIdleFuelPress", value); }
        }

        public string EngCheckOutIdleTemp
        {
            get { return GetFieldValue("EngCheckOutIdleTemp"); }
            set { SetFieldValue("EngCheckOutIdleTemp", value); }
        }

        public string EngCheckOutIdleMagDrop
        {
            get { return GetFieldValue("EngCheckOutIdleMagDrop"); }
            set { SetFieldValue("EngCheckOutIdleMagDrop", value); }
        }

        /// <summary>
        /// R-prefixed counterpart of the Out Idle group.
        /// </summary>
        public string REngCheckOutIdleRpm
        {
            get { return GetFieldValue("REngCheckOutIdleRpm"); }
            set { SetFieldValue("REngCheckOutIdleRpm", value); }
        }

        public string REngCheckOutIdleOilPress
        {
            get { return GetFieldValue("REngCheckOutIdleOilPress"); }
            set { SetFieldValue("REngCheckOutIdleOilPress", value); }
        }

        public string REngCheckOutIdleFuelPress
        {
            get { return GetFieldValue("REngCheckOutIdleFuelPress"); }
            set { SetFieldValue("REngCheckOutIdleFuelPress", value); }
        }

        public string REngCheckOutIdleTemp
        {
            get { return GetFieldValue("REngCheckOutIdleTemp"); }
            set { SetFieldValue("REngCheckOutIdleTemp", value); }
        }

        public string REngCheckOutIdleMagDrop
        {
            get { return GetFieldValue("REngCheckOutIdleMagDrop"); }
            set { SetFieldValue("REngCheckOutIdleMagDrop", value); }
        }

        /// <summary>
        /// Max counterpart of the Out Idle group.
        /// </summary>
        public string EngCheckOutMaxRpm
        {
            get { return GetFieldValue("EngCheckOutMaxRpm"); }
            set { SetFieldValue("EngCheckOutMaxRpm", value); }
        }

        public string EngCheckOutMaxOilPress
        {
            get { return GetFieldValue("EngCheckOutMaxOilPress"); }
            set { SetFieldValue("EngCheckOutMaxOilPress", value); }
        }

        public string EngCheckOutMaxFuelPress
        {
            get { return GetFieldValue("EngCheckOutMaxFuelPress"); }
            set { SetFieldValue("EngCheckOutMaxFuelPress", value); }
        }

        public string EngCheckOutMaxTemp
        {
            get { return GetFieldValue("EngCheckOutMaxTemp"); }
            set { SetFieldValue("EngCheckOutMaxTemp", value); }
        }

        public string EngCheckOutMaxMagDrop
        {
            get { return GetFieldValue("EngCheckOutMaxMagDrop"); }
            set { SetFieldValue("EngCheckOutMaxMagDrop", value); }
        }

        /// <summary>
        /// R-prefixed counterpart of the Out Max group, the last group that has properties.
        /// </summary>
        public string REngCheckOutMaxRpm
        {
            get { return GetFieldValue("REngCheckOutMaxRpm"); }
            set { SetFieldValue("REngCheckOutMaxRpm", value); }
        }

        public string REngCheckOutMaxOilPress
        {
            get { return GetFieldValue("REngCheckOutMaxOilPress"); }
            set { SetFieldValue("REngCheckOutMaxOilPress", value); }
        }

        public string REngCheckOutMaxFuelPress
        {
            get { return GetFieldValue("REngCheckOutMaxFuelPress"); }
            set { SetFieldValue("REngCheckOutMaxFuelPress", value); }
        }

        public string REngCheckOutMaxTemp
        {
            get { return GetFieldValue("REngCheckOutMaxTemp"); }
            set { SetFieldValue("REngCheckOutMaxTemp", value); }
        }

        public string REngCheckOutMaxMagDrop
        {
            get { return GetFieldValue("REngCheckOutMaxMagDrop"); }
            set { SetFieldValue("REngCheckOutMaxMagDrop", value); }
        }

        /// <summary>
        /// Lists the property names first, in the order the properties are declared, then further
        /// names such as EngCheckP1Name and the P1 and P2 entries, which have no property. Looping
        /// over this array with GetFieldValue or SetFieldValue reaches all listed values. A new
        /// property's name is not part of this list unless it is added here too.
        /// </summary>
        public static readonly string[] FIELD_NAMES =
        {
            "EngCheckInPerson", "EngCheckOutPerson",
            "EngCheckInIdleRpm", "EngCheckInIdleOilPress", "EngCheckInIdleFuelPress", "EngCheckInIdleTemp",
            "EngCheckInIdleMagDrop",
            "REngCheckInIdleRpm", "REngCheckInIdleOilPress", "REngCheckInIdleFuelPress", "REngCheckInIdleTemp",
            "REngCheckInIdleMagDrop",
            "EngCheckInMaxRpm", "EngCheckInMaxOilPress", "EngCheckInMaxFuelPress", "EngCheckInMaxTemp",
            "EngCheckInMaxMagDrop",
            "REngCheckInMaxRpm", "REngCheckInMaxOilPress", "REngCheckInMaxFuelPress", "REngCheckInMaxTemp",
            "REngCheckInMaxMagDrop",
            "EngCheckOutIdleRpm", "EngCheckOutIdleOilPress", "EngCheckOutIdleFuelPress", "EngCheckOutIdleTemp",
            "EngCheckOutIdleMagDrop",
            "REngCheckOutIdleRpm", "REngCheckOutIdleOilPress", "REngCheckOutIdleFuelPress", "REngCheckOutIdleTemp",
            "REngCheckOutIdleMagDrop",
            "EngCheckOutMaxRpm", "EngCheckOutMaxOilPress", "EngCheckOutMaxFuelPress", "EngCheckOutMaxTemp",
            "EngCheckOutMaxMagDrop",
            "REngCheckOutMaxRpm", "REngCheckOutMaxOilPress", "REngCheckOutMaxFuelPress", "REngCheckOutMaxTemp",
            "REngCheckOutMaxMagDrop",
            "EngCheckP1Name", "EngCheckP2Name",
            "EngCheckInIdleP1", "EngCheckInIdleP2", "EngCheckInMaxP1", "EngCheckInMaxP2",
            "REngCheckInIdleP1", "REngCheckInIdleP2", "REngCheckInMaxP1", "REngCheckInMaxP2",
            "EngCheckOutIdleP1", "EngCheckOutIdleP2", "EngCheckOutMaxP1", "EngCheckOutMaxP2",
            "REngCheckOutIdleP1", "REngCheckOutIdleP2", "REngCheckOutMaxP1", "REngCheckOutMaxP2"
        };
    }
}
