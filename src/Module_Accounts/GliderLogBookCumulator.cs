/*
 * Extends the airplane log book cumulator to merge glider log rows into a cumulated row. A row
 * joins the current CumulRow only when it has the same Date and Route, takes off where it lands,
 * and that place is also where CumulRow lands. Merging adds the six Tos counters on top of what
 * the base class adds.
 */
using System;
using FO.Module_MainBooks;
using FO.Data;
using System.Data;

namespace FO.Module_Accounts
{
    public class GliderLogBookCumulator : AirplaneLogBookCumulator
    {
        #region Overrides

        protected override bool CanCumulate(DataRow row)
        {
            // Without a cumulated row there is nothing to merge into, so the row cannot be
            // cumulated.
            if (CumulRow == null) return false;
            bool res = DataUtility.ConvertField<DateTime>(row, "Date") == DataUtility.ConvertField<DateTime>(CumulRow, "Date") &&
                DataUtility.ConvertField<string>(row, "TakeoffPlace") == DataUtility.ConvertField<string>(row, "LandingPlace") &&
                DataUtility.ConvertField<string>(row, "TakeoffPlace") == DataUtility.ConvertField<string>(CumulRow, "LandingPlace") &&
                DataUtility.ConvertField<string>(row, "Route") == DataUtility.ConvertField<string>(CumulRow, "Route");
            return res;
        }

        protected override void AddCumulatedValues(DataRow row)
        {
            base.AddCumulatedValues(row);

            DataUtility.AddInt(CumulRow, "TosTow", row, false);
            DataUtility.AddInt(CumulRow, "TosWinch", row, false);
            DataUtility.AddInt(CumulRow, "TosTmg", row, false);
            DataUtility.AddInt(CumulRow, "TosCar", row, false);
            DataUtility.AddInt(CumulRow, "TosBungee", row, false);
            DataUtility.AddInt(CumulRow, "TosSelf", row, false);
        }

        #endregion
    }
}
