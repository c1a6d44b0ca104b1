/*
 * Adds an aerobatic surcharge to a flight time. The input time comes back unchanged when there is
 * no initial state, when no coefficient row matches the date and aggregate type, or when the state
 * is not computed from acro.
 */
using System;
using FO.Module_Accounts;

namespace FO.Gen
{
    public static class AcroTimeComputer
    {
        public static int ComputeAcroTime(int time, int acroTime, DateTime flightDate, AirplaneInitialStateRow initState, EntityAirplane airplaneDS)
        {
            if (initState == null) return time;

            AirplaneAcroRow row = airplaneDS.TableAcro.GetCoeficient(flightDate, initState.AcroAggregateType);
            if (row == null) return time;

            if (!initState.IsComputedFromAcro) return time;

            // Coefficient is a percentage: 25 with a time of 90 adds 22.5, and 112.5 rounds away
            // from zero to 113.
            double coef = (double)row.Coefficient / 100;
            double computed = 0;
            if (row.ComputeFromAcroTime)
            {
                computed = acroTime * coef;
            }
            else
            {
                computed = time * coef;
            }
            double t = time + computed;
            time = (int)Math.Round(t, 0, MidpointRounding.AwayFromZero);
            return time;
        }
    }
}
