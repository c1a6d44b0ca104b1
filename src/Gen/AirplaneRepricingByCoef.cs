/*
 * Multiplies the flagged price fields of a tariff row by Coef and rounds each result with the
 * flight rounding from the common settings. RepriceTariff calls RepriceItem once for each flag and
 * field pair. RepriceItem reads the field through a getter, computes the new value in
 * ComputeNewVal, and writes it back through a setter. A field whose flag is false is left exactly
 * as it was.
 */
using System;
using FO.Module_Accounts;
using FO.Module_Lists;
using FO.Data;
using FO.Settings;

namespace FO.Gen
    {
    /// <summary>
    /// Summary description for AirplaneRepricingByCoef.
    /// </summary>
    public class AirplaneRepricingByCoef : AirplaneRepricing
    {

        /// <summary>
        /// Multiplier applied to the stored value: 1.1 raises a field by ten percent, 0.9 lowers it
        /// by ten percent, and 0 sets it to zero.
        /// </summary>
        public decimal Coef { get; set; }
           
        //--------------------------------------------------------------------
        protected override void RepriceTariff( AirplaneTariffRow tariff ) 
            {
            // Each call pairs a base-class flag with the getter and setter of one column. A new
            // price field needs its own flag and its own line here. Note that SetPerParadrop pairs
            // with the column PerParaDrop.
            RepriceItem( tariff, SetPerHour, t => t.PerHour, ( t, v ) => t.PerHour = v );
            RepriceItem( tariff, SetPerStart, t => t.PerStart, ( t, v ) => t.PerStart = v );
            RepriceItem( tariff, SetPerWinch, t => t.PerWinch, ( t, v ) => t.PerWinch = v );
            RepriceItem( tariff, SetPerEngineHour, t => t.PerEngineHour, ( t, v ) => t.PerEngineHour = v );
            RepriceItem( tariff, SetPerHOBBS, t => t.PerHOBBS, ( t, v ) => t.PerHOBBS = v );
            RepriceItem( tariff, SetPerParadrop, t => t.PerParaDrop, ( t, v ) => t.PerParaDrop = v );
            RepriceItem( tariff, SetPerInstructorHour, t => t.PerInstructorHour, ( t, v ) => t.PerInstructorHour = v );
            RepriceItem( tariff, SetPerInstructorStart, t => t.PerInstructorStart, ( t, v ) => t.PerInstructorStart = v );

            RepriceItem( tariff, SetPerExaminatorHour, t => t.PerExaminatorHour, ( t, v ) => t.PerExaminatorHour = v );
            RepriceItem( tariff, SetPerExaminatorStart, t => t.PerExaminatorStart, ( t, v ) => t.PerExaminatorStart = v );
            RepriceItem( tariff, SetPerExaminatorFlight, t => t.PerExaminatorFlight, ( t, v ) => t.PerExaminatorFlight = v );

            RepriceItem( tariff, SetParaDropRewardPerStart, t => t.ParaDropRewardPerStart, ( t, v ) => t.ParaDropRewardPerStart = v );
            RepriceItem( tariff, SetTowRewardPerStart, t => t.TowRewardPerStart, ( t, v ) => t.TowRewardPerStart = v );

            RepriceItem( tariff, SetPerPilotHour, t => t.PerPilotHour, ( t, v ) => t.PerPilotHour = v );
            RepriceItem( tariff, SetPerPilotStart, t => t.PerPilotStart, ( t, v ) => t.PerPilotStart = v );
            RepriceItem( tariff, SetPerPilot2Hour, t => t.PerPilot2Hour, ( t, v ) => t.PerPilot2Hour = v );
            RepriceItem( tariff, SetPerPilot2Start, t => t.PerPilot2Start, ( t, v ) => t.PerPilot2Start = v );
            }


        //--------------------------------------------------------------------
        private void RepriceItem( 
                        AirplaneTariffRow tariff, 
                        bool flag, 
                        Func<AirplaneTariffRow, decimal> getVal, 
                        Action<AirplaneTariffRow, decimal> setVal )
            {
            // An unflagged field is not read or rewritten, so it is not rounded either.
            if( ! flag )
                return;
            
            var valOrig = getVal( tariff );
            var valNew = ComputeNewVal( valOrig );
            setVal( tariff, valNew );
            }


        //--------------------------------------------------------------------
        private decimal ComputeNewVal( decimal valOrig )
            {
            // Decimal multiplication, for example 123.45 × 1.1 = 135.795. The final value then
            // depends on the configured rounding. An overflowing product throws OverflowException.
            var valNewOrig = valOrig * Coef;
            // The setting is read anew on every call, not cached, for each field of each tariff.
            return CommonSettings.Instance.FlightRoundingKind.Rounding.Round( valNewOrig );
            }
        } //class AirplaneRepricingByCoef
    } //namespace
