/*
 * Defines a fixed catalogue of 28 tariff components, each with a key, a value type, a display
 * format and a visibility flag, and collects them all in List. The key drives three things: the
 * resource entry for the display name, the per-airplane column name from GetFieldName, and the
 * tariff-row column that AirplanePriceList reads. Display names come from a resource manager
 * created once in the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Resources;

namespace FO.Module_Accounts
{
    public class AirplaneTariffComponent
    {
        /// <summary>
        /// Only PerHour, PerInstructorHour and FuelChargePerHour set Visible; the rest keep the
        /// default false.
        /// </summary>
        public static readonly AirplaneTariffComponent PerHour = new AirplaneTariffComponent() { Key = "PerHour", Visible = true };
        public static readonly AirplaneTariffComponent PerStart = new AirplaneTariffComponent() { Key = "PerStart" };
        public static readonly AirplaneTariffComponent PerWinch = new AirplaneTariffComponent() { Key = "PerWinch" };
        public static readonly AirplaneTariffComponent PerEngineHour = new AirplaneTariffComponent() { Key = "PerEngineHour" };
        public static readonly AirplaneTariffComponent PerParaDrop = new AirplaneTariffComponent() { Key = "PerParaDrop" };
        public static readonly AirplaneTariffComponent PerInstructorHour = new AirplaneTariffComponent() { Key = "PerInstructorHour", Visible = true };
        public static readonly AirplaneTariffComponent PerInstructorStart = new AirplaneTariffComponent() { Key = "PerInstructorStart" };
        public static readonly AirplaneTariffComponent ParadropCoefficient = new AirplaneTariffComponent() { Key = "ParadropCoefficient" };
        public static readonly AirplaneTariffComponent TowCoefficient = new AirplaneTariffComponent() { Key = "TowCoefficient" };
        /// <summary>
        /// The one boolean component; every other component keeps the decimal type set by the
        /// constructor.
        /// </summary>
        public static readonly AirplaneTariffComponent PayInstructorForSolo = new AirplaneTariffComponent() { Key = "PayInstructorForSolo", FieldType = typeof(bool) };
        public static readonly AirplaneTariffComponent PerExaminatorHour = new AirplaneTariffComponent() { Key = "PerExaminatorHour" };
        public static readonly AirplaneTariffComponent PerExaminatorStart = new AirplaneTariffComponent() { Key = "PerExaminatorStart" };
        public static readonly AirplaneTariffComponent PerExaminatorFlight = new AirplaneTariffComponent() { Key = "PerExaminatorFlight" };
        public static readonly AirplaneTariffComponent ParaDropRewardPerStart = new AirplaneTariffComponent() { Key = "ParaDropRewardPerStart" };
        public static readonly AirplaneTariffComponent TowRewardPerStart = new AirplaneTariffComponent() { Key = "TowRewardPerStart" };
        public static readonly AirplaneTariffComponent PerPilotHour = new AirplaneTariffComponent() { Key = "PerPilotHour" };
        public static readonly AirplaneTariffComponent PerPilotStart = new AirplaneTariffComponent() { Key = "PerPilotStart" };
        public static readonly AirplaneTariffComponent PerPilot2Hour = new AirplaneTariffComponent() { Key = "PerPilot2Hour" };
        public static readonly AirplaneTariffComponent PerPilot2Start = new AirplaneTariffComponent() { Key = "PerPilot2Start" };
        public static readonly AirplaneTariffComponent PerHOBBS = new AirplaneTariffComponent() { Key = "PerHOBBS" };
        /// <summary>
        /// P0 formats a fraction as a whole percent, so 0.25 shows as 25 with the culture's percent
        /// sign.
        /// </summary>
        public static readonly AirplaneTariffComponent TariffPercentInstructor = new AirplaneTariffComponent() { Key = "TariffPercentInstructor", FieldFormat = "P0" };
        public static readonly AirplaneTariffComponent TariffPercentExaminator = new AirplaneTariffComponent() { Key = "TariffPercentExaminator", FieldFormat = "P0" };
        public static readonly AirplaneTariffComponent TariffPercentPilot = new AirplaneTariffComponent() { Key = "TariffPercentPilot", FieldFormat = "P0" };
        public static readonly AirplaneTariffComponent TariffPercentPilot2 = new AirplaneTariffComponent() { Key = "TariffPercentPilot2", FieldFormat = "P0" };
        public static readonly AirplaneTariffComponent TariffPercentTow = new AirplaneTariffComponent() { Key = "TariffPercentTow", FieldFormat = "P0" };
        public static readonly AirplaneTariffComponent TariffPercentDrop = new AirplaneTariffComponent() { Key = "TariffPercentDrop", FieldFormat = "P0" };
        public static readonly AirplaneTariffComponent FuelChargePerUnit = new AirplaneTariffComponent() { Key = "FuelChargePerUnit" };
		public static readonly AirplaneTariffComponent FuelChargePerHour = new AirplaneTariffComponent() { Key = "FuelChargePerHour", Visible = true };
		
        /// <summary>
        /// Static fields initialize in textual order, so List must stay below the components it
        /// names; placed above them, it would hold nulls. Its order also sets the order of each
        /// airplane's columns in the price list.
        /// </summary>
        public static readonly AirplaneTariffComponent[] List = new AirplaneTariffComponent[] 
        {
			PerHour, PerStart, PerWinch, PerEngineHour, PerParaDrop, PerInstructorHour, PerInstructorStart,
			ParadropCoefficient, TowCoefficient, PayInstructorForSolo,
			PerExaminatorHour, PerExaminatorStart, PerExaminatorFlight,
			ParaDropRewardPerStart, TowRewardPerStart, PerPilotHour,
			PerPilotStart, PerPilot2Hour, PerPilot2Start, PerHOBBS,
			TariffPercentInstructor, TariffPercentExaminator, TariffPercentPilot,
			TariffPercentPilot2, TariffPercentTow, TariffPercentDrop,
			FuelChargePerUnit, FuelChargePerHour
		};


        /// <summary>
        /// Gives every component the decimal type and format C0, currency with no decimals; the
        /// object initializers on the fields then override these defaults.
        /// </summary>
        public AirplaneTariffComponent()
        {
            FieldType = typeof(decimal);
            FieldFormat = "C0";
        }

        public string Key { get; set; }
        public Type FieldType { get; set; }
        public string FieldFormat { get; set; }
        public bool Visible { get; set; }

        /// <summary>
        /// Looks up "tariffComponent_" plus Key, for example "tariffComponent_PerHour". A missing
        /// entry makes ResourceManager.GetString return null.
        /// </summary>
        public string Name
        {
            get { return _resMng.GetString(ResourceKey); }
        }

        public string ResourceKey
        {
            get { return String.Format("tariffComponent_{0}", Key); }
        }

        /// <summary>
        /// Example: airplane 7 and key PerStart give "A:7_CP:PerStart". The airplane id keeps the
        /// columns of different airplanes apart in one table.
        /// </summary>
        public string GetFieldName(int airplaneId)
        {
            return String.Format("A:{0}_CP:{1}", airplaneId, Key);
        }


        /// <summary>
        /// Shared by all instances and assigned in the static constructor, which runs after the
        /// field initializers above.
        /// </summary>
        private static ResourceManager _resMng = null;

        static AirplaneTariffComponent()
        {
            _resMng = new ResourceManager("FO.Module_Accounts.Resources", typeof(Resources).Assembly);
        }
    }
}
