/*
 * Builds flight-time summaries by airplane kind and by airplane type for one account, to be shown
 * for a window from `from` to `to`. Stored PeriodPrevious totals are loaded first, limited to the
 * kinds, and their types, whose main book is one of the given book tables. Then every raw log book
 * row in those books up to `to` is folded in. Each row is bucketed by its kind or type and by
 * period: PeriodPrevious for flights before `from` and PeriodCommon otherwise. Because both
 * loaders find or create their row, stored and raw values for the same kind or type and period add
 * up into one row.
 */
using System;
using System.Data;
using System.Linq;
using FO;
using FO.Data;
using FO.Gen;
using FO.Module_Tools;
using FO.Module_Lists;
using FO.Module_MainBooks;

namespace FO.Module_Accounts
{
    public partial class PilotFlightTimeManager : FO.Data.DataManager
    {

        //------------------------------------------------------------------------------
        public void LoadSummaries(AccountFlightTimeByKindTable tblByKinds, FlightTimeByTypeSummaryTable tblByTypes,
            int accountId, DateTime from, DateTime to, bool useBlockTime, DataContext ctx, params string[] bookTables)
        {
            // get airplane kind IDs of given log book name ...
            var kindIds = GlobalLists.AirplaneKindList.TableList.AsEnumerable().Cast<AirplaneKindRow>()
                .Where(r => bookTables.Contains(r.GetMainBook().MainBookParam.DbTable))
                .Select(r => r.AirplaneKindID);

            // kindIds is a deferred query, so it is evaluated again for each type row tested here
            // and again inside the loaders. Type IDs are limited to the selected kinds.
            var typeIds = GlobalLists.AirplaneTypeList.TableList.AsEnumerable().Cast<AirplaneTypeRow>()
                .Where(r => kindIds.Contains(r.AirplaneKindID))
                .Select(r => r.AirplaneTypeID);

            // load summaries from pilot account ..
            GetFlightTimeByKind(tblByKinds, accountId, ctx, TimePeriod.PeriodPrevious.Code, kindIds);
            GetFlightTimeByType(tblByTypes, accountId, ctx, TimePeriod.PeriodPrevious.Code, typeIds);

            // load values from main books raw data ...
            DataTable tblRaw;
            // Each book gets a fresh raw table. Using DateTime.MinValue as the start fetches the
            // pilot's whole history up to `to`, so earlier flights feed PeriodPrevious.
            foreach (var bookName in bookTables)
            {
                tblRaw = new DataTable();
                GetLogBookRawData(tblRaw, accountId, bookName, DateTime.MinValue, to, ctx);

                // Both loaders read the same raw rows, so each flight is counted once per kind and
                // once per type.
                LoadFlightTimeByKindFromMainBook(tblByKinds, tblRaw, accountId, from, to, useBlockTime, ctx);
                LoadFlightTimeByTypeFromMainBook(tblByTypes, tblRaw, accountId, from, to, useBlockTime, ctx);
            }
        }


        //------------------------------------------------------------------------------
        public void LoadFlightTimeByKindFromMainBook(AccountFlightTimeByKindTable tbl, DataTable tblRaw,
            int accountId, DateTime from, DateTime to, bool useBlockTime, DataContext ctx)
        {
            int airplaneId, kindId;
            DateTime flightDate;
            string period;
            FlightTimeByKindRow currentRow;

            foreach (DataRow row in tblRaw.Rows)
            {
                // The useBlockTime flag passes straight into the record.
                var rec = new PilotFlightTimeRecordEx(row, accountId, useBlockTime);

                airplaneId = row.Field<int>("AirplaneID");
                kindId = GlobalLists.AirplaneLookupList.TableAirplanes.GetKindId(airplaneId);
                flightDate = row.Field<DateTime>("FlightDate");
                // The comparison is strict: a flight one day before `from` goes to PeriodPrevious,
                // while a flight dated exactly `from` goes to PeriodCommon.
                period = (flightDate < from) ? TimePeriod.PeriodPrevious.Code : TimePeriod.PeriodCommon.Code;

                // Find-or-create means all flights of one kind and period build up in a single
                // row, including rows loaded earlier from stored totals.
                currentRow = tbl.SelectRecord(accountId, kindId, period);
                if (currentRow == null)
                {
                    currentRow = tbl.NewFlightTimeRow(accountId, kindId, period);
                    tbl.Rows.Add(currentRow);
                }

                currentRow.AddFlightRecordEx(rec);
            }
        }


        //------------------------------------------------------------------------------
        public void LoadFlightTimeByTypeFromMainBook(FlightTimeByTypeSummaryTable tbl, DataTable tblRaw,
            int accountId, DateTime from, DateTime to, bool useBlockTime, DataContext ctx)
        {
            int airplaneId, typeId;
            DateTime flightDate;
            string period;
            FlightTimeByTypeSummaryRow currentRow;

            foreach (DataRow row in tblRaw.Rows)
            {
                // This follows the kind loader, but the key is airplane type and the row keeps one
                // TotalTime fed from the record's FlightTime.
                var rec = new PilotFlightTimeRecord(row, accountId, useBlockTime);

                airplaneId = row.Field<int>("AirplaneID");
                typeId = GlobalLists.AirplaneLookupList.TableAirplanes.GetTypeId(airplaneId);
                flightDate = row.Field<DateTime>("FlightDate");
                period = (flightDate < from) ? TimePeriod.PeriodPrevious.Code : TimePeriod.PeriodCommon.Code;

                currentRow = tbl.SelectRecord(accountId, typeId, period);
                if (currentRow == null)
                {
                    currentRow = tbl.NewFlightTimeRow(accountId, typeId, period);
                    tbl.Rows.Add(currentRow);
                }

                currentRow.AddFlightRecord(rec);
            }
        }
    }
}
