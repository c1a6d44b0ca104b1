/*
 * Report variant of the log book cumulator. It uses FlightDate instead of Date. Rows merge only
 * when the aircraft registration and both pilot account IDs also match. NightTime, InstrumentTime,
 * IFRTime and KM are combined in addition to the base columns.
 */
using System;
using System.Data;
using FO.Module_Accounts;
using FO.Data;
using FO.Users;

namespace FO.Module_MainBooks.Reports
{
    public class MainBookReportCumulator : AirplaneLogBookCumulator
    {
        protected override void AddCumulatedValues(DataRow row)
        {
            // The base call runs first and handles the name lists, the overwritten ATA columns and
            // the base numeric columns.
            base.AddCumulatedValues(row);

            CumulRow.AddInt("NightTime", row);
            CumulRow.AddInt("InstrumentTime", row);
            CumulRow.AddInt("IFRTime", row);
            CumulRow.AddInt("KM", row);
        }

        protected override bool CanCumulate(DataRow row)
        {
            if (CumulRow == null)
            {
                return false;
            }

            // Because both pilot account IDs must match, the rows of one group share their pilots.
            // The base CanCumulate is not called, so every condition is restated here.
            Boolean result
                = row.ConvertField<DateTime>("FlightDate") == CumulRow.ConvertField<DateTime>("FlightDate")
                && row.ConvertField<String>("TakeoffPlace") == row.ConvertField<String>("LandingPlace")
                && row.ConvertField<String>("TakeoffPlace") == CumulRow.ConvertField<String>("LandingPlace")
                && row.ConvertField<Boolean>("IsAcro") == CumulRow.ConvertField<Boolean>("IsAcro")
                && row.Field<String>("Registration") == CumulRow.Field<String>("Registration")
                && row.ConvertField<Int32>("Pilot1AccountID") == CumulRow.ConvertField<Int32>("Pilot1AccountID")
                && row.ConvertField<Int32>("Pilot2AccountID") == CumulRow.ConvertField<Int32>("Pilot2AccountID");
            return result;
        }

    }


}
