/*
 * Carries one airplane's CAMO settings plus current and previous values of seven usage counters
 * read from a DataRow, and reports whether any counter moved. LoadFromRow maps each property from
 * a fixed column name through DataUtility.ConvertField; the DataRow constructor calls it at once,
 * while the empty constructor leaves every nullable counter null for the caller to fill.
 */
using System;
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
    public class AirplaneFooChange
    {
        public int AirplaneId { get; set; }
        public string Registration { get; set; }
        public int CamoOrgId { get; set; }
        public bool ProvideCamoData { get; set; }
        public string CamoEmail { get; set; }

        public int? CurrentFlightTime { get; set; }
        public int? CurrentTakeoffCount { get; set; }
        public int? CurrentCycles { get; set; }
        public decimal? CurrentEngineHours { get; set; }
        public decimal? CurrentHobbs { get; set; }
        public decimal? CurrentRin { get; set; }
        public decimal? CurrentPtc { get; set; }

        public int? PrevFlightTime { get; set; }
        public int? PrevTakeoffCount { get; set; }
        public int? PrevCycles { get; set; }
        public decimal? PrevEngineHours { get; set; }
        public decimal? PrevHobbs { get; set; }
        public decimal? PrevRin { get; set; }
        public decimal? PrevPtc { get; set; }
        

        public AirplaneFooChange()
        {
                        
        }

        public AirplaneFooChange(DataRow row)
        {
            LoadFromRow(row);
        }

        public void LoadFromRow(DataRow row)
        {
            AirplaneId = DataUtility.ConvertField<int>(row, "AirplaneID");
            Registration = DataUtility.ConvertField<string>(row, "Registration");
            CamoOrgId = DataUtility.ConvertField<int>(row, "CamoOrgID");
            ProvideCamoData = DataUtility.ConvertField<bool>(row, "ProvideCamoData");
            // The column is EmailCamo, not CamoEmail.
            CamoEmail = DataUtility.ConvertField<string>(row, "EmailCamo");

            // Current values come from the FooCurrent columns and previous ones from FooPrev;
            // nullable types let a counter hold no value at all.
            CurrentFlightTime = DataUtility.ConvertField<int?>(row, "FooCurrentFlightTime");
            CurrentTakeoffCount = DataUtility.ConvertField<int?>(row, "FooCurrentTakeoffCount");
            CurrentCycles = DataUtility.ConvertField<int?>(row, "FooCurrentCycles");
            CurrentEngineHours = DataUtility.ConvertField<decimal?>(row, "FooCurrentEngineHours");
            CurrentHobbs = DataUtility.ConvertField<decimal?>(row, "FooCurrentHobbs");
            CurrentRin = DataUtility.ConvertField<decimal?>(row, "FooCurrentRin");
            CurrentPtc = DataUtility.ConvertField<decimal?>(row, "FooCurrentPtc");

            PrevFlightTime = DataUtility.ConvertField<int?>(row, "FooPrevFlightTime");
            PrevTakeoffCount = DataUtility.ConvertField<int?>(row, "FooPrevTakeoffCount");
            PrevCycles = DataUtility.ConvertField<int?>(row, "FooPrevCycles");
            PrevEngineHours = DataUtility.ConvertField<decimal?>(row, "FooPrevEngineHours");
            PrevHobbs = DataUtility.ConvertField<decimal?>(row, "FooPrevHobbs");
            PrevRin = DataUtility.ConvertField<decimal?>(row, "FooPrevRin");
            PrevPtc = DataUtility.ConvertField<decimal?>(row, "FooPrevPtc");
        }


        /// <summary>
        /// True when at least one counter pair differs, and the chain stops at the first changed
        /// pair. Example: Hobbs 120.5 against 120.0 gives true even if every other pair is equal or
        /// null.
        /// </summary>
        public bool IsChange 
        {
            get
            {
                return IsChanged(CurrentFlightTime, PrevFlightTime)
                    || IsChanged(CurrentTakeoffCount, PrevTakeoffCount)
                    || IsChanged(CurrentCycles, PrevCycles)
                    || IsChanged(CurrentEngineHours, PrevEngineHours)
                    || IsChanged(CurrentHobbs, PrevHobbs)
                    || IsChanged(CurrentRin, PrevRin)
                    || IsChanged(CurrentPtc, PrevPtc);
            }
        }


        /// <summary>
        /// A pair counts as changed only when both sides have a value and they differ, so Cycles 10
        /// against null is ignored. Decimals compare by value, so 1.0 and 1.00 count as equal.
        /// </summary>
        private bool IsChanged<T>(T? valA, T? valB) where T : struct
        {
            if (!valA.HasValue || !valB.HasValue)
            {
                return false;
            }

            return !valA.Equals(valB);
        }
    }
}
