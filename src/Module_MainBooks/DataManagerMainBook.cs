using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Accounts;
using FO.Module_MainBooks.Reports;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FO.Module_MainBooks
{
    /// <summary>
    /// Loads, saves and deletes flight records of the engine and glider books (book row and its
    /// settlements), and answers the look-ups and sums other modules need from the books.
    /// </summary>
    public class DataManagerMainBook : DataManager
    {
        #region Main book record

        public void LoadMainBookRecord(int recordId, EntityMainBookRecord ds)
        {
            RunInDataContext(ctx => LoadMainBookRecord(ctx, recordId, ds));
        }

        /// <summary>
        /// Loads the book row, then its settlements (MasterID = RecordID). Settlements are queried
        /// only when the row was found.
        /// </summary>
        public void LoadMainBookRecord(DataContext ctx, int recordId, EntityMainBookRecord ds)
        {
            LoadRelatedTable(ctx, ds.TableMainBook, ds.TableMainBook.colRecordID, recordId);
            if (ds.TableMainBook.Rows.Count == 0) return;
            LoadRelatedTable(ctx, ds.TableSettlements, ds.TableSettlements.colMasterID, recordId);
        }

        public void SaveMainBookRecord(EntityMainBookRecord ds)
        {
            RunInDataContextTransaction(ctx => SaveMainBookRecord(ctx, ds));
        }

        /// <summary>
        /// The accounting and the pilots' stored flight times of the stored version are discarded
        /// first (a new record, ID ≤ 0, has none), then the edits are written and the accounting
        /// and flight times of the new data applied, and the next due dates of the airplane (and of
        /// the stored one, when the flight moved) computed. A record linked to a flight order writes its
        /// flight facts into the order.
        /// </summary>
        public void SaveMainBookRecord(DataContext ctx, EntityMainBookRecord ds)
        {
            var manager = new AccountingManager();
            var flightTimes = new PilotFlightTimeManager();
            int recordId = ds.TableMainBook.colRecordID.GetValue<int>();
            int airplaneId = ds.TableMainBook.colAirplaneID.GetValue<int>();
            int storedAirplaneId = airplaneId;
            if (recordId > 0)
            {
                EntityMainBookRecord stored = GetMainBookRecord(ctx, recordId, ds.BookType);
                manager.Discard(stored, ctx);
                flightTimes.DiscardFlightTime(stored, ctx);
                storedAirplaneId = stored.TableMainBook.colAirplaneID.GetValue<int>();
            }
            UpdateEntity(ds, ctx);
            manager.Apply(ds, ctx);
            flightTimes.IncrementFlightTime(ds, ctx);
            AirplaneAggregateTable.ComputeAllNextDatesAndSave(airplaneId, ctx);
            // A flight moved to another airplane changes the next dates of the one it left too.
            if (storedAirplaneId != airplaneId)
            {
                AirplaneAggregateTable.ComputeAllNextDatesAndSave(storedAirplaneId, ctx);
            }

            if (ds.TableMainBook.colFlightOrderID.GetValue<int>() != 0)
            {
                DataManagerFlightOrder.SetMainBookFields(ctx, ds);
            }
        }

        public void DeleteMainBookRecord(EntityMainBookRecord ds)
        {
            RunInDataContextTransaction(ctx => DeleteMainBookRecord(ds, ctx));
        }

        /// <summary>
        /// Accounting and flight times are discarded while the stored record still exists. The linked flight order,
        /// training record and external flight lose their link to the record, then the row and its settlements
        /// are deleted.
        /// </summary>
        public void DeleteMainBookRecord(EntityMainBookRecord ds, DataContext ctx)
        {
            int recordId = ds.TableMainBook.colRecordID.GetValue<int>();
            if (recordId > 0)
            {
                EntityMainBookRecord stored = GetMainBookRecord(ctx, recordId, ds.BookType);
                new AccountingManager().Discard(stored, ctx);
                new PilotFlightTimeManager().DiscardFlightTime(stored, ctx);
            }

            int orderId = ds.TableMainBook.colFlightOrderID.GetValue<int>();
            if (orderId != 0)
            {
                DataManagerFlightOrder.DeleteMainBookFields(ctx, orderId);
            }
            int trainingRecordId = ds.TableMainBook.colTrainingFlightRecordID.GetValue<int>();
            if (trainingRecordId != 0)
            {
                Module_School.DataManagerTrainingFolder.DisconnectFlightRecord(ctx, trainingRecordId);
            }
            DataManagerExternalFlightData.DeleteMainBookConnection(ds.TableMainBook.colExternalSystemKey.GetValue<string>(),
                                                                   ds.TableMainBook.colExternalID.GetValue<int>(), ctx);

            ds.TableSettlements.UndeletedRows().ToList().ForEach(r => r.Delete());
            int airplaneId = ds.TableMainBook.colAirplaneID.GetValue<int>();
            ds.TableMainBook.EntityRow.Delete();
            UpdateEntity(ds, ctx);
            AirplaneAggregateTable.ComputeAllNextDatesAndSave(airplaneId, ctx);
        }

        /// <summary>
        /// The stored record, read in the given context, so the discard uses the stored values and
        /// not the unsaved ones.
        /// </summary>
        private EntityMainBookRecord GetMainBookRecord(DataContext ctx, int recordId, MainBookType type)
        {
            EntityMainBookRecord ds = EntityMainBookRecord.CreateMainBookEntity(type);
            LoadMainBookRecord(ctx, recordId, ds);
            return ds;
        }

        /// <summary>
        /// Writes the book row before its settlements, so new settlements get the new RecordID.
        /// </summary>
        private void UpdateEntity(EntityMainBookRecord ds, DataContext ctx)
        {
            UpdateEntityTable(ds.TableMainBook, ds.TableMainBook.colRecordID, ctx);
            UpdateEntityTable(ds.TableSettlements, ds.TableSettlements.colSettlementID, ctx);
        }

        #endregion

        #region Tow and para documents

        public void UpdateTowDocNumber(int recordId, MainBookType type, string towDocNumber)
        {
            UpdateDocNumberField(recordId, type, "TowDocument", towDocNumber);
        }

        public void UpdateParaDocNumer(int recordId, MainBookType type, string paraDocNumber)
        {
            UpdateDocNumberField(recordId, type, "ParaDocument", paraDocNumber);
        }

        /// <summary>
        /// An empty number is stored as NULL.
        /// </summary>
        private void UpdateDocNumberField(int recordId, MainBookType type, string field, string docNumber)
        {
            string sql = string.Format("UPDATE {0} SET {1}=@NUM WHERE RecordID=@ID", EntityMainBookRecord.BookParams[type].DbTable, field);
            RunInDataContext(ctx => ctx.RunSql(sql,
                CommandParam.String("@NUM", string.IsNullOrEmpty(docNumber) ? null : docNumber),
                CommandParam.Int("@ID", recordId)));
        }

        #endregion

        #region Ids by document number

        public int GetDocIdByDocNumber(string docNumber, MainBookType type)
        {
            return GetDocIdByDocNumber(DB, EntityMainBookRecord.BookParams[type].DbTable, "RecordID", "DocNumber", docNumber);
        }

        /// <summary>
        /// The id of the row with the document number, 0 when there is none. Joins a context of
        /// the same database already open on this thread.
        /// </summary>
        public static int GetDocIdByDocNumber(Database db, string table, string idColumn, string docNumberColumn, string docNumber)
        {
            int id = 0;
            string sql = string.Format("SELECT {0} FROM {1} WHERE {2}=@NUM", idColumn, table, docNumberColumn);
            RunInDataContext(db, false, ctx => id = ctx.RunSqlGetScalar<int>(sql, CommandParam.String("@NUM", docNumber)));
            return id;
        }

        public int GetDocIdByExternalNumber(string externalNumber, int createdOrgId, MainBookType type)
        {
            return RunInDataContextReturnValue(ctx => GetDocIdByExternalNumber(ctx, externalNumber, createdOrgId, type));
        }

        /// <summary>
        /// The id of the record imported from the organization under its own document number, 0
        /// when there is none.
        /// </summary>
        public static int GetDocIdByExternalNumber(DataContext ctx, string externalNumber, int createdOrgId, MainBookType type)
        {
            string sql = string.Format("SELECT RecordID FROM {0} WHERE ExternalDocNumber=@EXT AND CreatedOrganizationID=@ORG",
                                       EntityMainBookRecord.BookParams[type].DbTable);
            return ctx.RunSqlGetScalar<int>(sql, CommandParam.String("@EXT", externalNumber), CommandParam.Int("@ORG", createdOrgId));
        }

        #endregion

        #region Flight order fields

        /// <summary>
        /// Links the book record the order names (MainBookDocNumber) to the order. When the order
        /// asks for it, its bill number is written into the record's settlements.
        /// </summary>
        public static void SetOrderFields(DataContext ctx, EntityFlightOrder dsOrder)
        {
            int recordId;
            MainBookParam param = EntityMainBookRecord.GetBookByDocNumber(dsOrder.TableOrder.colMainBookDocNumber.GetValue<string>(), out recordId);
            if (param == null) return;

            ctx.RunSql(string.Format("UPDATE {0} SET FlightOrderID=@OID, FlightOrderDocNum=@ODN WHERE RecordID=@RID", param.DbTable),
                       CommandParam.Int("@OID", dsOrder.TableOrder.colFlightOrderID.GetValue<int>()),
                       CommandParam.String("@ODN", dsOrder.TableOrder.colDocNumber.GetValue<string>()),
                       CommandParam.Int("@RID", recordId));

            if (dsOrder.RewriteMainBookBillDocNumber)
            {
                var dm = new DataManagerMainBook();
                EntityMainBookRecord ds = EntityMainBookRecord.CreateMainBookEntity(param.BookType);
                dm.LoadMainBookRecord(ctx, recordId, ds);
                ds.SetBillNumberFromOrder(dsOrder.TableOrder.colBillDocNumber.GetValue<string>());
                dm.UpdateEntity(ds, ctx);
            }
        }

        public static void DeleteOrderFields(DataContext ctx, int recordId, MainBookParam param)
        {
            ctx.RunSql(string.Format("UPDATE {0} SET FlightOrderID=NULL, FlightOrderDocNum=NULL WHERE RecordID=@RID", param.DbTable),
                       CommandParam.Int("@RID", recordId));
        }

        #endregion

        #region Reports

        /// <summary>
        /// The records of the ids in date and takeoff order, as the report and its cumulation of
        /// consecutive flights need them.
        /// </summary>
        public void LoadMainBookReportData(TableMainBookReport tbl, MainBookParam param, IEnumerable<int> ids)
        {
            string list;
            CommandParam[] prms = CommandParam.IntList("@RID", ids, out list);
            if (prms.Length == 0) return;
            string sql = string.Format("SELECT {0} FROM {1} WHERE RecordID IN ({2}) ORDER BY FlightDate, ATD, DocNumber",
                                       DataUtility.CreateFieldString(tbl), param.DbTable, list);
            RunInDataContext(ctx => ctx.FillTable(sql, tbl, prms));
        }

        public void LoadLeasingPaymentData(int[] recordIds, TableLeasingPayment tbl, MainBookParam param)
        {
            string list;
            CommandParam[] ids = CommandParam.IntList("@RID", recordIds, out list);
            RunInDataContext(ctx => ctx.FillTable(GetLeasingPaymentSql(param, " AND B.RecordID IN (" + list + ")"), tbl,
                                                  new[] { CommandParam.Bool("@LEAS", true) }.Concat(ids).ToArray()));
        }

        /// <summary>
        /// Leased flights the organizations carried out within the dates (both included).
        /// </summary>
        public void LoadLeasingPaymentDataForOrganization(int[] orgIds, TableLeasingPayment tbl, MainBookParam param, DateTime dateFrom, DateTime dateTo)
        {
            string list;
            CommandParam[] ids = CommandParam.IntList("@OID", orgIds, out list);
            string filter = string.Format(" AND B.CarriedOutOrganizationID IN ({0}) AND B.FlightDate >= @FROM AND B.FlightDate <= @TO", list);
            RunInDataContext(ctx => ctx.FillTable(GetLeasingPaymentSql(param, filter), tbl,
                                                  new[] { CommandParam.Bool("@LEAS", true) }.Concat(ids).Concat(new[] { CommandParam.DateTime("@FROM", dateFrom.Date), CommandParam.DateTime("@TO", dateTo.Date) }).ToArray()));
        }

        private static string GetLeasingPaymentSql(MainBookParam param, string filter)
        {
            return string.Format("SELECT T.AirplaneTypeName, B.FlightDate, B.Registration, B.LessorName, B.LeasingKindName, B.LeasingTariffName, " +
                                 "B.LeasingPerHour, B.LeasingPerStart, B.LeasingPrice, B.SportVAT, B.ATE, B.TakeoffCount, " +
                                 "B.CarriedOutOrganizationID, B.CreatedOrganizationID " +
                                 "FROM ({0} B LEFT JOIN tblAirplane A ON A.AirplaneID = B.AirplaneID) LEFT JOIN tblAirplaneType T ON T.AirplaneTypeID = A.AirplaneTypeID " +
                                 "WHERE B.IsLeasing=@LEAS{1} ORDER BY B.FlightDate, B.ATD", param.DbTable, filter);
        }

        #endregion

        #region Flight times and landings

        /// <summary>
        /// Minutes (ATE) flown by the airplane in both books in the year's date interval.
        /// </summary>
        public static int GetAirplaneTotalTime(DataContext ctx, int airplaneId, int year)
        {
            Gen.DateInterval interval = Module_Tools.EconomicalPeriodHelper.GetDateInterval(year);
            int minutes = 0;
            foreach (MainBookParam param in EntityMainBookRecord.BookParams.Values)
            {
                minutes += ctx.RunSqlGetScalar<int>(string.Format("SELECT SUM(ATE) FROM {0} WHERE AirplaneID=@AID AND FlightDate >= @FROM AND FlightDate <= @TO", param.DbTable),
                                                    CommandParam.Int("@AID", airplaneId),
                                                    CommandParam.DateTime("@FROM", interval.DateFrom),
                                                    CommandParam.DateTime("@TO", interval.DateTo));
            }
            return minutes;
        }

        /// <summary>
        /// Minutes (ATE) the account flew in the book, as first pilot or as second pilot of a
        /// flight that is not solo; null when there is no such flight.
        /// </summary>
        public static int? GetTotalFlightTimeForAccount(DataContext ctx, int accountId, MainBookParam param)
        {
            string sql = string.Format("SELECT SUM(ATE) FROM {0} WHERE (Pilot1AccountID=@AID OR (Pilot2AccountID=@AID AND PilotMode<>@SOLO))", param.DbTable);
            return ctx.RunSqlGetScalar<int?>(sql, CommandParam.Int("@AID", accountId), CommandParam.Int("@SOLO", PilotModes.Solo.PilotModeId));
        }

        /// <summary>
        /// Adds the landings (TakeoffCount) of the flights since startDate that pass the filter.
        /// The filter ("AND ...", with its parameters, the account's among them) may name the
        /// airplane's kind, class and type.
        /// </summary>
        public static void GetLandingsCountWithFlag(DataContext ctx, int accountId, DateTime startDate, string bookTable, string filter,
                                                    List<CommandParam> prms, LandingsCountResult result)
        {
            var tbl = new DataTable();
            ctx.FillTable(GetQualificationSql(bookTable, "TakeoffCount", filter), tbl, GetQualificationParams(startDate, prms));
            result.AddRange(tbl);
        }

        /// <summary>
        /// Adds the flight time (timeField) of the flights since startDate that pass the filter,
        /// as GetLandingsCountWithFlag does for landings.
        /// </summary>
        public static void GetFlightTimeForQualification(DataContext ctx, int accountId, DateTime startDate, string bookTable, string timeField,
                                                         string filter, List<CommandParam> prms, FlightTimeResult result)
        {
            var tbl = new DataTable();
            ctx.FillTable(GetQualificationSql(bookTable, timeField, filter), tbl, GetQualificationParams(startDate, prms));
            result.AddRange(tbl, timeField);
        }

        private static string GetQualificationSql(string bookTable, string valueField, string filter)
        {
            return string.Format("SELECT FlightDate, {1} FROM ({0} INNER JOIN tblAirplane ON {0}.AirplaneID = tblAirplane.AirplaneID) " +
                                 "INNER JOIN tblAirplaneType ON tblAirplane.AirplaneTypeID = tblAirplaneType.AirplaneTypeID " +
                                 "WHERE FlightDate >= @START_DATE {2}", bookTable, valueField, filter);
        }

        private static CommandParam[] GetQualificationParams(DateTime startDate, List<CommandParam> prms)
        {
            return new[] { CommandParam.DateTime("@START_DATE", startDate.Date) }.Concat(prms).ToArray();
        }

        #endregion

        #region GDPR

        /// <summary>
        /// Replaces the account's pilot names in both books with the anonymous text.
        /// </summary>
        public void AnnonymizeFlights(int accountId)
        {
            RunInDataContextTransaction(ctx =>
            {
                foreach (MainBookParam param in EntityMainBookRecord.BookParams.Values)
                {
                    ctx.RunSql(string.Format("UPDATE {0} SET Pilot1Name=@NAME WHERE Pilot1AccountID=@AID", param.DbTable),
                               CommandParam.String("@NAME", GdprHelper.ANNONYM_STR), CommandParam.Int("@AID", accountId));
                    ctx.RunSql(string.Format("UPDATE {0} SET Pilot2Name=@NAME WHERE Pilot2AccountID=@AID", param.DbTable),
                               CommandParam.String("@NAME", GdprHelper.ANNONYM_STR), CommandParam.Int("@AID", accountId));
                }
            });
        }

        #endregion
    }
}
