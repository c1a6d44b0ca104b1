/*
 * Holds the rows of a leasing payment report, one row per flight. Each row carries the aircraft,
 * lessor, tariff, flight time, takeoff count and leasing price. Fill reloads the table for a set
 * of record ids in one book. FillForOrganization adds rows from both the engine book and the
 * glider book for a date range. After loading, ConsolidateVATsport copies flight time, takeoff
 * count and price into either the sport-VAT columns or the ordinary-VAT columns, depending on each
 * row's SportVAT flag. GetDateInterval returns the span of flight dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using FO.Data;
using FO.Gen;

namespace FO.Module_MainBooks.Reports
{
    public class TableLeasingPayment : EntityDataTable
    {
        public readonly EntityDataColumn colAirplaneTypeName = new EntityDataColumn("AirplaneTypeName", typeof(string)) { IsComputed = true };
        public readonly EntityDataColumn colFlightDate = new EntityDataColumn("FlightDate", typeof(DateTime));
        public readonly EntityDataColumn colRegistration = new EntityDataColumn("Registration", typeof(string));

        public readonly EntityDataColumn colLessorName = new EntityDataColumn("LessorName", typeof(string));
        public readonly EntityDataColumn colLeasingKindName = new EntityDataColumn("LeasingKindName", typeof(string));
        public readonly EntityDataColumn colLeasingTariffName = new EntityDataColumn("LeasingTariffName", typeof(string));
        public readonly EntityDataColumn colLeasingPerHour = new EntityDataColumn("LeasingPerHour", typeof(decimal));
        public readonly EntityDataColumn colLeasingPerStart = new EntityDataColumn("LeasingPerStart", typeof(decimal));
        public readonly EntityDataColumn colLeasingPrice = new EntityDataColumn("LeasingPrice", typeof(decimal));
        public readonly EntityDataColumn colSportVAT = new EntityDataColumn("SportVAT", typeof(bool));

        public readonly EntityDataColumn colATE = new EntityDataColumn("ATE", typeof(int));
        public readonly EntityDataColumn colTakeoffCount = new EntityDataColumn("TakeoffCount", typeof(int));

        public readonly EntityDataColumn colCarriedOutOrganizationID = new EntityDataColumn("CarriedOutOrganizationID", typeof(int));
        public readonly EntityDataColumn colCreatedOrganizationID = new EntityDataColumn("CreatedOrganizationID", typeof(int));


        /// <summary>
        /// These six columns default to 0. For any row, the triple that ConsolidateVATsport does
        /// not fill therefore reads 0 rather than DBNull.
        /// </summary>
        public readonly EntityDataColumn colATEVAT = new EntityDataColumn("ATEVAT", typeof(int)) { IsComputed = true, DefaultValue = 0 };
        public readonly EntityDataColumn colATEVATsport = new EntityDataColumn("ATEVATsport", typeof(int)) { IsComputed = true, DefaultValue = 0 };
        public readonly EntityDataColumn colTakeoffCountVAT = new EntityDataColumn("TakeoffCountVAT", typeof(int)) { IsComputed = true, DefaultValue = 0 };
        public readonly EntityDataColumn colTakeoffCountVATSport = new EntityDataColumn("TakeoffCountVATSport", typeof(int)) { IsComputed = true, DefaultValue = 0 };
        public readonly EntityDataColumn colPriceVAT = new EntityDataColumn("PriceVAT", typeof(decimal)) { IsComputed = true, DefaultValue = 0 };
        public readonly EntityDataColumn colPriceVATsport = new EntityDataColumn("PriceVATsport", typeof(decimal)) { IsComputed = true, DefaultValue = 0 };

        public TableLeasingPayment()
        {
            // This order sets the column order of the table. The loaders fill the columns through
            // these field references.
            DataColumn[] cols =
            {
                colAirplaneTypeName,
                colFlightDate, 
                colRegistration,
                colLessorName,
                colLeasingKindName,
                colLeasingTariffName,
                colLeasingPerHour,
                colLeasingPerStart,
                colLeasingPrice,
                colCarriedOutOrganizationID,
                colCreatedOrganizationID,

                colATEVAT,
                colATEVATsport,
                colTakeoffCountVAT,
                colTakeoffCountVATSport,
                colSportVAT,
                colATE,
                colTakeoffCount,
                colPriceVAT,
                colPriceVATsport
            };
            this.Columns.AddRange(cols);

            // A fixed table name, set after the columns are added.
            this.TableName = "TableLeasingPayment";
        }

        /// <summary>
        /// Clears the table first, so an empty id array leaves it empty rather than holding older
        /// rows.
        /// </summary>
        public void Fill(int[] recordIDs, MainBookParam book)
        {
            this.Clear();
            if (recordIDs.Length == 0)
            {
                return;
            }

            // A new data manager is created for each call. No connection state is kept on the
            // table.
            DataManagerMainBook dm = new DataManagerMainBook();

            dm.LoadLeasingPaymentData(recordIDs, this, book);

            ConsolidateVATsport();
        }

        /// <summary>
        /// Does not clear the table, so rows add to whatever is already there. An empty orgIds
        /// array leaves the table unchanged.
        /// </summary>
        public void FillForOrganization(int[] orgIds, DateTime dateFrom, DateTime dateTo)
        {
            if (orgIds.Length == 0)
            {
                return;
            }

            DataManagerMainBook dm = new DataManagerMainBook();

            // The engine book loads first and the glider book second, both into this table, so the
            // result mixes both kinds of flight.
            dm.LoadLeasingPaymentDataForOrganization(orgIds, this, EntityMainBookRecord.EngineBookParam, dateFrom, dateTo);
            dm.LoadLeasingPaymentDataForOrganization(orgIds, this, EntityMainBookRecord.GliderBookParam, dateFrom, dateTo);

            // Runs over all rows, including rows loaded before this call. Those rows are
            // reassigned with the same values.
            ConsolidateVATsport();
        }

        /// <summary>
        /// With no rows, the interval is returned exactly as newly constructed.
        /// </summary>
        public DateInterval GetDateInterval()
        {
            DateInterval result = new DateInterval();

            if (this.Rows.Count > 0)
            {
                // Field<DateTime> throws on a DBNull FlightDate, so every row needs a date. Two
                // passes give the earliest and latest dates.
                result.DateFrom = this.AsEnumerable().Select(r => r.Field<DateTime>(colFlightDate)).Min();
                result.DateTo = this.AsEnumerable().Select(r => r.Field<DateTime>(colFlightDate)).Max();
            }
            return result;
        }

        /// <summary>
        /// Every row lands in exactly one triple. For example, SportVAT true with ATE 90, 1 takeoff
        /// and price 500 sets ATEVATsport=90, TakeoffCountVATSport=1 and PriceVATsport=500, and
        /// ATEVAT stays 0.
        /// </summary>
        private void ConsolidateVATsport()
        {
            // Field<bool> throws if SportVAT is DBNull, so the loaders must set the flag on every
            // row.
            var rows = this.AsEnumerable().Where(r => r.Field<bool>(colSportVAT));

            foreach (var r in rows)
            {
                r[colATEVATsport] = r[colATE];
                r[colTakeoffCountVATSport] = r[colTakeoffCount];
                r[colPriceVATsport] = r[colLeasingPrice];
            }

            // Each query is re-evaluated when enumerated. Writing the VAT columns does not change
            // the SportVAT filter, so the two passes never overlap.
            rows = this.AsEnumerable().Where(r => !r.Field<bool>(colSportVAT));

            foreach (var r in rows)
            {
                r[colATEVAT] = r[colATE];
                r[colTakeoffCountVAT] = r[colTakeoffCount];
                r[colPriceVAT] = r[colLeasingPrice];
            }
        }
    }
}
