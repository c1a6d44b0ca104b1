/*
 * Keeps each pilot's stored flight-time totals per airplane kind and per airplane type in step
 * with single main book records, and reads those totals and raw log book rows back for summaries.
 * For a record, each non-zero pilot account has the record's contribution subtracted from or added
 * to its row for that year under PeriodCommon. LastStart is then queried again from the main book
 * as MAX(FlightDate) within the year's economical interval, and the row goes back to the database
 * through UpdateEntityTable on the context's connection and transaction. That query reads the main
 * book table itself, so its result depends on whether the record is stored there at the moment of
 * the call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO.Data;
using FO.Gen;
using FO.Module_Accounts;
using FO.Module_Lists;
using FO.Module_MainBooks;
using FO.Module_Tools;

namespace FO.Module_Accounts
{
    public partial class PilotFlightTimeManager : FO.Data.DataManager
    {

        //------------------------------------------------------------------------------
        public void DiscardFlightTime(EntityMainBookRecord ds, DataContext ctx)
        {
            // An account ID of 0 means the seat has no pilot, and that seat's totals are skipped.
            int pilot1AccountId = ds.TableMainBook.colPilot1AccountID.GetValue<int>();
            int pilot2AccountId = ds.TableMainBook.colPilot2AccountID.GetValue<int>();

            if (pilot1AccountId != 0)
            {
                DiscardFlightTimeByKind(ds, pilot1AccountId, ctx);
                DiscardFlightTimeByType(ds, pilot1AccountId, ctx);
            }
            if (pilot2AccountId != 0)
            {
                DiscardFlightTimeByKind(ds, pilot2AccountId, ctx);
                DiscardFlightTimeByType(ds, pilot2AccountId, ctx);
            }
        }


        //------------------------------------------------------------------------------
        public void IncrementFlightTime(EntityMainBookRecord ds, DataContext ctx)
        {
            int pilot1AccountId = ds.TableMainBook.colPilot1AccountID.GetValue<int>();
            int pilot2AccountId = ds.TableMainBook.colPilot2AccountID.GetValue<int>();

            if (pilot1AccountId != 0)
            {
                IncrementFlightTimeByKind(ds, pilot1AccountId, ctx);
                IncrementFlightTimeByType(ds, pilot1AccountId, ctx);
            }
            if (pilot2AccountId != 0)
            {
                IncrementFlightTimeByKind(ds, pilot2AccountId, ctx);
                IncrementFlightTimeByType(ds, pilot2AccountId, ctx);
            }
        }

        //------------------------------------------------------------------------------
        public void DiscardFlightTimeByKind(EntityMainBookRecord ds, int accountId, DataContext ctx)
        {
            // The kind comes from the airplane lookup and the year from the flight date. Only the
            // stored PeriodCommon row for that account, kind and year is adjusted.
            int kindId = GlobalLists.AirplaneLookupList.TableAirplanes.GetKindId(ds.TableMainBook.colAirplaneID.GetValue<int>());
            int year = ds.TableMainBook.colFlightDate.GetValue<DateTime>().Year;

            var tbl = GetFlightTimeByKind(accountId, kindId, year, ctx, TimePeriod.PeriodCommon.Code);
            // With no stored row, or a row of an unexpected type, there is nothing to subtract,
            // and the method returns without writing.
            if (tbl.Rows.Count == 0) { return; }
            if (!(tbl.Rows[0] is FlightTimeByKindRow)) { return; }

            // The third argument is the flag that LoadSummaries fills from useBlockTime; here it
            // is fixed to true.
            var rec = new PilotFlightTimeRecordEx(ds.TableMainBook.EntityRow, accountId, true);
            var tblRow = (FlightTimeByKindRow)tbl.Rows[0];
            tblRow.SubtrackFlightRecordEx(rec);

            // Only the hours total decides removal, so a row whose hours reach 0 is deleted even
            // if takeoff counts remain. For example, a 1.5-hour row minus a 1.5-hour record gives
            // 0 and the row is deleted. Otherwise LastStart is queried again because subtracting
            // does not move it.
            if (tblRow.SumHours == 0)
            {
                tblRow.Delete();
            }
            else {
                tblRow.LastStart = GetLastStartOnKind(kindId, accountId, year, ctx);
            }

            // The row is marked deleted rather than removed from the table, so this update sends
            // the deletion to the database as well as any change.
            UpdateEntityTable(tbl, tbl.colRecordID, ctx.Conn, ctx.Trans);
        }


        //------------------------------------------------------------------------------
        public void DiscardFlightTimeByType(EntityMainBookRecord ds, int accountId, DataContext ctx)
        {
            int kindId = GlobalLists.AirplaneLookupList.TableAirplanes.GetKindId(ds.TableMainBook.colAirplaneID.GetValue<int>());
            int typeId = GlobalLists.AirplaneLookupList.TableAirplanes.GetTypeId(ds.TableMainBook.colAirplaneID.GetValue<int>());
            int year = ds.TableMainBook.colFlightDate.GetValue<DateTime>().Year;

            // The lookup is by type, account, year and PeriodCommon. Unlike the kind variant,
            // LastStart is queried from the record's own book table name.
            var tbl = GetFlightTimeByType(accountId, typeId, year, ctx, TimePeriod.PeriodCommon.Code);
            if (tbl.Rows.Count == 0) { return; }
            if (!(tbl.Rows[0] is FlightTimeByTypeRow)) { return; }

            var rec = new PilotFlightTimeRecord(ds.TableMainBook.EntityRow, accountId, true);
            var tblRow = (FlightTimeByTypeRow)tbl.Rows[0];
            tblRow.SubtrackFlightRecord(rec);

            // The same rule applies as for kinds: zero hours deletes the row, and otherwise
            // LastStart is queried again.
            if (tblRow.SumHours == 0)
            {
                tblRow.Delete();
            }
            else {
                tblRow.LastStart = GetLastStartOnType(typeId, accountId, year, ((DataTable)ds.TableMainBook).TableName, ctx);
            }

            UpdateEntityTable(tbl, tbl.colRecordID, ctx.Conn, ctx.Trans);
        }


        //------------------------------------------------------------------------------
        public void IncrementFlightTimeByKind(EntityMainBookRecord ds, int accountId, DataContext ctx)
        {
            int kindId = GlobalLists.AirplaneLookupList.TableAirplanes.GetKindId(ds.TableMainBook.colAirplaneID.GetValue<int>());
            int year = ds.TableMainBook.colFlightDate.GetValue<DateTime>().Year;

            // When no row exists for this account, kind and year, a new PeriodCommon row is
            // created with its Year set and added as a new row, so the update inserts it.
            var tbl = GetFlightTimeByKind(accountId, kindId, year, ctx, TimePeriod.PeriodCommon.Code);
            FlightTimeByKindRow tblRow = null;
            if (tbl.Rows.Count == 0)
            {
                tblRow = tbl.NewFlightTimeRow(accountId, kindId, TimePeriod.PeriodCommon.Code);
                tblRow.Year = year;
                tbl.Rows.Add(tblRow);
            }
            else
            {
                // An existing row of an unexpected type stops the method before anything is added
                // or written.
                if (!(tbl.Rows[0] is FlightTimeByKindRow)) { return; }
                tblRow = (FlightTimeByKindRow)tbl.Rows[0];
            }

            var rec = new PilotFlightTimeRecordEx(ds.TableMainBook.EntityRow, accountId, true);
            tblRow.AddFlightRecordEx(rec);
            // LastStart is replaced with the database maximum rather than kept from
            // AddFlightRecordEx. The query result therefore wins, including when the record is not
            // yet stored in the book.
            tblRow.LastStart = GetLastStartOnKind(kindId, accountId, year, ctx);
            UpdateEntityTable(tbl, tbl.colRecordID, ctx.Conn, ctx.Trans);
        }


        //------------------------------------------------------------------------------
        public void IncrementFlightTimeByType(EntityMainBookRecord ds, int accountId, DataContext ctx)
        {
            int kindId = GlobalLists.AirplaneLookupList.TableAirplanes.GetKindId(ds.TableMainBook.colAirplaneID.GetValue<int>());
            int typeId = GlobalLists.AirplaneLookupList.TableAirplanes.GetTypeId(ds.TableMainBook.colAirplaneID.GetValue<int>());
            int year = ds.TableMainBook.colFlightDate.GetValue<DateTime>().Year;

            var tbl = GetFlightTimeByType(accountId, typeId, year, ctx, TimePeriod.PeriodCommon.Code);
            FlightTimeByTypeRow tblRow = null;
            if (tbl.Rows.Count == 0)
            {
                // This mirrors the kind path: a missing row for account, type and year is created
                // as PeriodCommon with its Year set.
                tblRow = tbl.NewFlightTimeRow(accountId, typeId, TimePeriod.PeriodCommon.Code);
                tblRow.Year = year;
                tbl.Rows.Add(tblRow);
            }
            else
            {
                if (!(tbl.Rows[0] is FlightTimeByTypeRow)) { return; }
                tblRow = (FlightTimeByTypeRow)tbl.Rows[0];
            }

            var rec = new PilotFlightTimeRecord(ds.TableMainBook.EntityRow, accountId, true);
            tblRow.AddFlightRecord(rec);

            tblRow.LastStart = GetLastStartOnType(typeId, accountId, year, ((DataTable)ds.TableMainBook).TableName, ctx);
            UpdateEntityTable(tbl, tbl.colRecordID, ctx.Conn, ctx.Trans);
        }


        //------------------------------------------------------------------------------
        public void GetFlightTimeByKind(AccountFlightTimeByKindTable tbl, int accountId,
            DataContext ctx, string period = null, IEnumerable<int> airplaneKindIds = null)
        {
            // Fills the caller's table for one account. Period is added only when non-empty. Kind
            // IDs are written into the SQL as integers, so IDs 2 and 5 give "<kind column> IN (2,
            // 5)", and a null or empty list applies no kind filter. Rows already in tbl are not
            // cleared here.
            string sqlWhere = string.Format("{0}=@AID", tbl.colAccountID.ColumnName);
            var sqlParams = new List<CommandParam> { new CommandParam("@AID", DbType.Int32, accountId) };
            if (!string.IsNullOrEmpty(period))
            {
                sqlWhere += " AND Period=@PER";
                sqlParams.Add(new CommandParam("@PER", DbType.String, period));
            }
            if (airplaneKindIds != null && (airplaneKindIds.Count() > 0))
            {
                sqlWhere += string.Format(" AND {0} IN ({1})", tbl.colAirplaneKindID.ColumnName, string.Join(", ", airplaneKindIds));
            }

            string sql = string.Format("SELECT {0} FROM {1} WHERE {2}",
                DataUtility.CreateFieldString(tbl), tbl.TableName, sqlWhere);

            ctx.FillTable(sql, tbl, sqlParams.ToArray());
        }

        //------------------------------------------------------------------------------
        public AccountFlightTimeByKindTable GetFlightTimeByKind(int accountId, int airplaneKindId, int year, DataContext ctx, string period = "")
        {
            var tbl = new AccountFlightTimeByKindTable();

            // The table name is fixed in the SQL, not taken from tbl. The default period "" and a
            // year of 0 or less each drop their filter. The year is an int written straight into
            // the text, so with year 0 all years of that kind are returned.
            string sqlWhere = string.Format("{0}=@AID AND {1}=@KID", tbl.colAccountID.ColumnName, tbl.colAirplaneKindID.ColumnName);
            var sqlParams = new List<CommandParam>
            {
                new CommandParam("@AID", DbType.Int32, accountId),
                new CommandParam("@KID", DbType.Int32, airplaneKindId)
            };
            if (!string.IsNullOrEmpty(period))
            {
                sqlWhere += " AND Period=@PER";
                sqlParams.Add(new CommandParam("@PER", DbType.String, period));
            }
            if (year > 0)
            {
                sqlWhere += string.Format(" AND [Year]={0}", year);
            }

            string sql = string.Format("SELECT {0} FROM {1} WHERE {2}",
                DataUtility.CreateFieldString(tbl), "tblAccountToFlightTimeByKind", sqlWhere);

            ctx.FillTable(sql, tbl, sqlParams.ToArray());

            return tbl;
        }


        //------------------------------------------------------------------------------
        public AccountFlightTimeByTypeTable GetFlightTimeByType(int accountId, int airplaneTypeId, int year, DataContext ctx, string period = "")
        {
            var tbl = new AccountFlightTimeByTypeTable();

            // This is the same query shape as the kind lookup, against the by-type table and keyed
            // by airplane type ID.
            string sqlWhere = string.Format("{0}=@AID AND {1}=@TID", tbl.colAccountID.ColumnName, tbl.colAirplaneTypeID.ColumnName);
            var sqlParams = new List<CommandParam>
            {
                new CommandParam("@AID", DbType.Int32, accountId),
                new CommandParam("@TID", DbType.Int32, airplaneTypeId)
            };
            if (!string.IsNullOrEmpty(period))
            {
                sqlWhere += " AND Period=@PER";
                sqlParams.Add(new CommandParam("@PER", DbType.String, period));
            }
            if (year > 0)
            {
                sqlWhere += string.Format(" AND [Year]={0}", year);
            }

            string sql = string.Format("SELECT {0} FROM {1} WHERE {2}",
                DataUtility.CreateFieldString(tbl), "tblAccountToFlightTimeByType", sqlWhere);

            ctx.FillTable(sql, tbl, sqlParams.ToArray());

            return tbl;
        }


        //------------------------------------------------------------------------------
        public void GetFlightTimeByType(FlightTimeByTypeSummaryTable tbl, int accountId,
            DataContext ctx, string period = null, IEnumerable<int> airplaneTypeIds = null)
        {
            // Unlike the other loaders, the column list is written out by hand. TotalTime is
            // computed in SQL as SoloHours + DualHours + FoHours, so the summary table receives
            // one combined figure per row.
            string sqlWhere = string.Format("{0}=@AID", tbl.colAccountID.ColumnName);
            var sqlParams = new List<CommandParam> { CommandParam.Int("@AID", accountId) };
            if (!string.IsNullOrEmpty(period))
            {
                sqlWhere += " AND Period=@PER";
                sqlParams.Add(new CommandParam("@PER", DbType.String, period));
            }
            if (airplaneTypeIds != null && (airplaneTypeIds.Count() > 0))
            {
                sqlWhere += string.Format(" AND {0} IN ({1})", tbl.colAirplaneTypeID.ColumnName, string.Join(", ", airplaneTypeIds));
            }

            string sql = string.Format("SELECT AccountID, AirplaneTypeID, Period, (SoloHours + DualHours + FoHours) AS TotalTime, LastStart FROM tblAccountToFlightTimeByType WHERE {0}", sqlWhere);
            ctx.FillTable(sql, tbl, sqlParams.ToArray());
        }


        //------------------------------------------------------------------------------
        public void GetLogBookRawData(DataTable tbl, int accountId, string bookName, DateTime dateFrom, DateTime dateTo, DataContext ctx, int[] airplanes = null)
        {
            // The date filter supplies both an SQL fragment and its parameters, which must go into
            // the same command.
            var dateFilter = new FromToDataFilter("FlightDate") { From = dateFrom, To = dateTo };
            string aircraftDetail = string.Empty;
            // Airplane IDs are integers joined into an IN list, and a null or empty array adds no
            // airplane filter.
            if (airplanes != null && (airplanes.Length > 0))
            {
                aircraftDetail = string.Format(" AND AirplaneID IN ({0})", string.Join(", ", airplanes));
            }

            // OwnerAccountID repeats the @AID value on every row. The WHERE clause takes flights
            // where the account is first pilot, or second pilot when the mode is not solo. Rows
            // are ordered by date and, within a date, by ATD descending.
            var sql = "SELECT "
                + "@AID as OwnerAccountID, "
                + "RecordID, "
                + "DocNumber, "
                + "FlightDate, "
                + "Pilot1AccountID, "
                + "Pilot2AccountID, "
                + "AirplaneID, "
                + "Registration, "
                + "TakeoffPlace, "
                + "LandingPlace, "
                + "ATD, "
                + "ATA, "
                + "ATE, "
                + "ATDBlock, "
                + "ATABLock, "
                + "ATEBlock, "
                + "IsBlockTime, "
                + "TakeoffCount, "
                + "TakeoffCountNight, "
                + "TakeoffMethod, "
                + "PilotMode, "
                + "IsMultipilot, "
                + "IsNight, "
                + "NightTime, "
                + "IsInstrument, "
                + "InstrumentTime, "
                + "CloudTime, "
                + "IsIFR, "
                + "IFRTime, "
                + "IsAcro, "
                + "AcroTime, "
                + "IsSimulator, "
                + "KM, "
                + "Route, "
                + "TaskName, "
                + "Note "
            + "FROM {0} "
                + "WHERE (Pilot1AccountID=@AID OR (Pilot2AccountID=@AID AND PilotMode<>{1})) "
                + "{2}"
                + "{3} "  // additional aircraft filter
                + "ORDER BY FlightDate, ATD DESC";

            // Despite the name, the result is the final SQL text. {0} becomes the book table, {1}
            // the solo mode ID, {2} the date filter SQL and {3} the airplane filter.
            var sqlParams = string.Format(sql, bookName, PilotModes.Solo.PilotModeId, dateFilter.Sql, aircraftDetail);

            var commandParams = new List<CommandParam>();
            commandParams.Add(new CommandParam("@AID", DbType.Int32, accountId));
            commandParams.AddRange(dateFilter.GetParams());

            ctx.FillTable(sqlParams, tbl, commandParams.ToArray());
        }


        //------------------------------------------------------------------------------
        public void GetLogBookRawData(DataTable tbl, int accountId, string bookName, DateTime dateFrom, DateTime dateTo)
        {
            // Runs the query in a new data context from RunInDataContext, with no airplane filter.
            RunInDataContext(ctx => GetLogBookRawData(tbl, accountId, bookName, dateFrom, dateTo, ctx));
        }


        //------------------------------------------------------------------------------
        private DateTime GetLastStartOnType(int airplaneTypeId, int pilotAccountId, int year, string bookName, DataContext ctx)
        {
            DateTime retVal = DateTime.MinValue;

            // The year is turned into its economical-period date interval, and only flights inside
            // it count.
            var interval = EconomicalPeriodHelper.GetDateInterval(year);

            // Joining tblAirplane maps each flight's airplane to its type. The pilot condition
            // matches the one in GetLogBookRawData, so the same flights count toward totals and
            // toward LastStart.
            string sql = string.Format(
                "SELECT MAX(FlightDate) AS FlightDate FROM {0} INNER JOIN tblAirplane ON {0}.AirplaneID=tblAirplane.AirplaneID " +
                "WHERE AirplaneTypeID=@TID AND (Pilot1AccountID=@PID OR (Pilot2AccountID=@PID AND PilotMode<>{1})) AND (FlightDate >= @FROM AND FlightDate <= @TO)",
                bookName, PilotModes.Solo.PilotModeId);

            retVal = ctx.RunSqlGetScalar<DateTime>(sql,
                new CommandParam("@TID", DbType.Int32, airplaneTypeId),
                new CommandParam("@PID", DbType.Int32, pilotAccountId),
                CommandParam.DateTime("@FROM", interval.DateFrom),
                CommandParam.DateTime("@TO", interval.DateTo));

            return retVal;
        }


        //------------------------------------------------------------------------------
        private DateTime GetLastStartOnKind(int airplaneKindId, int pilotAccountId, int year, DataContext ctx)
        {
            // The kind's main book table chooses which book is searched. An unknown kind returns
            // DateTime.MinValue without querying.
            var kindRow = GlobalLists.AirplaneKindList.TableList.FindKind(airplaneKindId);
            if (kindRow == null) { return DateTime.MinValue; }

            DateTime retVal = DateTime.MinValue;
            var interval = EconomicalPeriodHelper.GetDateInterval(year);

            // Two joins are needed because the kind is reached through airplane, then airplane
            // type.
            var sql = string.Format(
                "SELECT MAX(FlightDate) AS FlightDate "
                + "FROM ({0} INNER JOIN tblAirplane ON {0}.AirplaneID=tblAirplane.AirplaneID) INNER JOIN tblAirplaneType ON tblAirplaneType.AirplaneTypeID=tblAirplane.AirplaneTypeID "
                + "WHERE AirplaneKindID=@KID AND (Pilot1AccountID=@PID OR (Pilot2AccountID=@PID AND PilotMode<>{1})) "
                + "AND (FlightDate >= @FROM AND FlightDate <= @TO)",
                kindRow.GetMainBook().MainBookParam.DbTable, PilotModes.Solo.PilotModeId);

            retVal = ctx.RunSqlGetScalar<DateTime>(sql,
                new CommandParam("@KID", DbType.Int32, airplaneKindId),
                new CommandParam("@PID", DbType.Int32, pilotAccountId),
                CommandParam.DateTime("@FROM", interval.DateFrom),
                CommandParam.DateTime("@TO", interval.DateTo));

            return retVal;
        }


    }

}
