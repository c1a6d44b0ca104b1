/*
 * Loads, saves and deletes para book records, and runs SQL queries for the invoice picker, the
 * transfer to invoices, list views and per-parachutist log books. A para book record is held in an
 * EntityParaBookRecord as one header row, its jump rows and the settlement rows of each jump.
 * Loading goes in that order: the header by RecordID, then jumps by ParaBookRecordID, then
 * settlements whose MasterID is a jump ID. Saving and deleting run in one transaction context. For
 * a stored record, its existing accounting is first discarded using a fresh copy read from the
 * database. The in-memory tables are then written, and on save accounting is applied again from
 * the new data.
 */
#region

using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using FO.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

#endregion

namespace FO.Module_MainBooks
{
    public class DataManagerParaBook : DataManager
    {
        #region Para book record

        /// <summary>
        /// Fills the caller's dataset in the same data context, in three steps, where each step
        /// depends on the keys found by the one before.
        /// </summary>
        public void LoadParaBookRecord(int recordId, EntityParaBookRecord ds)
        {
            RunLoadEntityTablesSimple(ds.TableParaBook, ds.TableParaBook.colRecordID, recordId, ctx =>
                {
                    // No header row means no record has this ID, so jumps and settlements are not
                    // queried and stay empty.
                    if (ds.TableParaBook.Rows.Count == 0) return;
                    LoadRelatedTable(ctx, ds.TableParaBookJump, ds.TableParaBookJump.colParaBookRecordID, recordId);
                    // The jump IDs form a lazy query over the loaded jump rows. It is evaluated
                    // again by Count and by the settlement load, so it must run after the jumps
                    // are filled.
                    var jumpIds = ds.TableParaBookJump.AsEnumerable().Cast<ParaBookJumpTableRow>().Select(r => r.ParaBookJumpID);
                    // Settlements are looked up only when at least one jump was loaded.
                    if (jumpIds.Count() > 0)
                    {
                        LoadRelatedTable(ctx, ds.TableSettlement, ds.TableSettlement.colMasterID, jumpIds);
                    }
                });
        }

        /// <summary>
        /// Builds a new dataset bound to the given context, so the read joins that context's
        /// connection. DiscardAccounting uses it to see the record as stored. Unlike
        /// LoadParaBookRecord, it loads jumps without first checking that a header row was found.
        /// </summary>
        public EntityParaBookRecord GetParaRecord(DataContext ctx, int recordId)
        {
            var ds = new EntityParaBookRecord();
            ds.DataContext = ctx;
            RunLoadEntityTables(ds.TableParaBook, ds.TableParaBook.colRecordID, recordId, ctx,
                                (x, adp) =>
                                    {
                                        LoadRelatedTable(x, adp, recordId, ds, ds.TableParaBookJump,
                                                         ds.TableParaBookJump.colParaBookRecordID);
                                        var jumpIds = ds.TableParaBookJump.AsEnumerable().Cast<ParaBookJumpTableRow>().Select(r => r.ParaBookJumpID);
                                        if (jumpIds.Count() > 0)
                                        {
                                            LoadRelatedTable(ctx, ds.TableSettlement, ds.TableSettlement.colMasterID, jumpIds);
                                        }
                                    });

            return ds;
        }

        public void SaveParaBookRecord(EntityParaBookRecord ds)
        {
            RunInDataContextTransaction(ctx =>
                                            {
                                                // A RecordID of 0 or less is treated as not yet
                                                // stored, so there is no earlier accounting to
                                                // discard.
                                                if (ds.TableParaBook.colRecordID.GetValue<int>() > 0)
                                                {
                                                    // This must precede UpdateEntity, because the
                                                    // discard rereads the record from the database and
                                                    // would otherwise see the values just written.
                                                    DiscardAccounting(ds, ctx);
                                                }
                                                UpdateEntity(ds, ctx);
                                                // Accounting is applied after the tables are
                                                // written, inside the same context, so it works from
                                                // the saved rows and their keys.
                                                var manager = new Module_Accounts.AccountingManager();
                                                manager.Apply(ds, ctx);
                                            });
        }


        public void DeleteParaBookRecord(EntityParaBookRecord ds)
        {
            RunInDataContextTransaction(ctx =>
            {
                if (ds.TableParaBook.colRecordID.GetValue<int>() > 0)
                {
                    DiscardAccounting(ds, ctx);
                }
                // Only the header row is marked deleted here. UpdateEntity then writes the change
                // along with the other two tables.
                ds.TableParaBook.EntityRow.Delete();
                UpdateEntity(ds, ctx);
            });
        }

        /// <summary>
        /// Writes header, jumps and settlements in that order. The first two use the context's
        /// connection and transaction explicitly, and the settlement table is given the context
        /// itself.
        /// </summary>
        private void UpdateEntity(EntityParaBookRecord ds, DataContext ctx)
        {
            UpdateEntityTable(ds.TableParaBook, ds.TableParaBook.colRecordID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableParaBookJump, ds.TableParaBookJump.colParaBookJumpID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableSettlement, ds.TableSettlement.colSettlementID, ctx);
        }

        /// <summary>
        /// Discards accounting for the stored copy of the record rather than the edited dataset, so
        /// the entries reversed match what was applied last time.
        /// </summary>
        private void DiscardAccounting(EntityParaBookRecord ds, DataContext ctx)
        {
            var manager = new Module_Accounts.AccountingManager();
            int recordId = ds.TableParaBook.colRecordID.GetValue<int>();
            // Repeats the callers' check for any other caller: an unsaved record has nothing to
            // discard.
            if (recordId < 1) return;
            var record = GetParaRecord(ctx, recordId);
            manager.Discard(record, ctx);
        }

        /// <summary>
        /// Takes the para book table and column names from a fresh ParaBookEntityTable and lets
        /// DataManagerMainBook run the lookup against DB.
        /// </summary>
        public int GetDocIdByDocNumber(string docNumber)
        {
            var tbl = new ParaBookEntityTable();
            return DataManagerMainBook.GetDocIdByDocNumber(DB, tbl.TableName, tbl.colRecordID.ColumnName, tbl.colDocNumber.ColumnName,
                                       docNumber);
        }

        public void UpdateFlightDocNumber(int recordId, string flightDocNumber)
        {
            var tbl = new ParaBookEntityTable();
            string sql = string.Format("UPDATE {0} SET {1}=@NUM WHERE {2}={3}",
                                       tbl.TableName, tbl.colFlightDocument.ColumnName, tbl.colRecordID.ColumnName,
                                       recordId);
            var db = DB;
            var cmd = (DbCommand) db.GetSqlStringCommand(sql);
            // A null or empty number leaves val null, so an empty string is never written; the
            // parameter gets a null value instead.
            object val = null;
            if (!string.IsNullOrEmpty(flightDocNumber))
            {
                val = flightDocNumber;
            }
            db.AddInParameter(cmd, "@NUM", System.Data.DbType.String, val);
            db.ExecuteNonQuery(cmd);
        }

        #endregion


        #region Para Jump to Invoice

        /// <summary>
        /// Returns one row per jump joined to its flight record, optionally limited by FlightDate
        /// through the from/to filter.
        /// </summary>
        public void LoadParaJumpsForInvoicePicker(System.Data.DataTable tbl, DateTime dateFrom, DateTime dateTo)
        {
            var dateFlt = new FromToDataFilter("FlightDate") {From = dateFrom, To = dateTo};
            string sql =
                "SELECT P.RecordID, P.DocNumber, P.FlightDate, P.AirplaneID, "
                + " P.ATE, P.TakeoffCount, P.EngineHours, "
                +
                " J.ParaBookJumpID, J.DropHeight, J.Coef, J.TimeShare, J.TimeShareEngineHours, J.ParaPriceListTariffCode, "
                +
                " J.UseParaPriceList, J.TariffCode, J.IsInvoice, J.IsInvoiceSubject, J.InvoiceNumber, "
                +
                " J.TariffPerHour, J.TariffPerStart, J.TariffPerEngineHour, J.TariffPerParaDrop, "
                +
                " J.VATRate, J.Price, "
                + " J.ParachutistAccountID, J.SettParaAccountID, J.SettPilotAccountID "
                + " FROM tblParaBook P "
                + " INNER JOIN tblParaBookJump J ON J.ParaBookRecordID = P.RecordID";

            if (dateFlt.IsFilter)
            {
                // The filter's SQL text is appended right after WHERE 1=1, so it carries its own
                // leading connective. The filter's parameters go to FillTable with it.
                sql += string.Format(" WHERE 1=1 {0}", dateFlt.Sql);
            }

            RunInDataContext(
                ctx => ctx.FillTable(sql, tbl, dateFlt.GetParams())
                );
        }

        /// <summary>
        /// The inner join with tblParaBookJumpToSettlement yields one row per settlement rather
        /// than per jump, and jumps without settlement rows are left out. S.AccountID is aliased
        /// SettAccountID to keep it apart from the jump's account columns.
        /// </summary>
        public void LoadParaJumpsForTransferToInvoice(System.Data.DataTable tbl, DateTime dateFrom, DateTime dateTo,
                                                      params int[] paraBookJumpIDs)
        {
            var dateFlt = new FromToDataFilter("FlightDate") {From = dateFrom, To = dateTo};
            string sql =
                "SELECT P.RecordID, P.DocNumber, P.FlightDate, P.AirplaneID, "
                + " P.ATE, P.TakeoffCount, P.EngineHours, "
                +
                " J.ParaBookJumpID, J.DropHeight, J.Coef, J.TimeShare, J.TimeShareEngineHours, J.ParaPriceListTariffCode, "
                + " J.UseParaPriceList, J.TariffCode, J.IsInvoice, "
                + " J.TariffPerHour, J.TariffPerStart, J.TariffPerEngineHour, J.TariffPerParaDrop, "
                + " J.VATRate, "
                + " J.ParachutistAccountID, J.SettParaAccountID, J.SettPilotAccountID, "
                + " S.IsInvoiceSubject, S.InvoiceID, S.InvoiceItemID, S.InvoiceNumber, S.SettlementID, S.AccountID AS SettAccountID, S.Amount, S.Percent "
                + " FROM tblParaBook P "
                + " INNER JOIN (tblParaBookJump J "
                + "   INNER JOIN tblParaBookJumpToSettlement S ON S.MasterID = J.ParaBookJumpID) ON J.ParaBookRecordID = P.RecordID";

            // A null or empty ID array means no ID filter. For example, passing 5 and 7 appends
            // "AND J.ParaBookJumpID IN (5, 7)".
            var hasIdFilter = paraBookJumpIDs != null && paraBookJumpIDs.Length > 0;
            if (dateFlt.IsFilter || hasIdFilter)
            {
                // A single WHERE 1=1 lets the ID filter and the date filter each append with AND,
                // in any combination.
                sql += string.Format(" WHERE 1=1 ");
            }

            if (hasIdFilter)
            {
                sql += string.Format(" AND J.ParaBookJumpID IN ({0})",
                                     string.Join(", ", paraBookJumpIDs));
            }
            if (dateFlt.IsFilter)
            {
                sql += dateFlt.Sql;
            }

            RunInDataContext(ctx => ctx.FillTable(sql, tbl, dateFlt.GetParams()));
        }

        #endregion

        /// <summary>
        /// Returns the RecordID of every para book row, reading the column as a non-nullable int.
        /// </summary>
        public static int[] GetAllParaRecords(DataContext ctx)
        {
            var tbl = new System.Data.DataTable();
            ctx.FillTable("SELECT RecordID FROM tblParaBook", tbl);
            return tbl.AsEnumerable().Select(r => r.Field<int>("RecordID")).ToArray();
        }

        #region LoadList

        /// <summary>
        /// Fills the header and jump tables using column lists built from the typed tables. A null
        /// or empty ids sequence loads every row of both tables.
        /// </summary>
        public void LoadList(EntityParaBookRecord ds, System.Collections.Generic.IEnumerable<int> ids)
        {
            string sqlPara = DataUtility.CreateFieldString(ds.TableParaBook);
            string sqlJumps = DataUtility.CreateFieldString(ds.TableParaBookJump);

            sqlPara = string.Format("SELECT {0} FROM {1}", sqlPara, ds.TableParaBook.TableName);
            sqlJumps = string.Format("SELECT {0} FROM {1}", sqlJumps, ds.TableParaBookJump.TableName);
            if (ids != null && ids.Count() > 0)
            {
                // For ids {3, 8}, headers are limited to RecordID IN (3, 8) and jumps to
                // ParaBookRecordID IN (3, 8), so both tables cover the same records.
                sqlPara += string.Format(" WHERE RecordID IN ({0})", string.Join(", ", ids));
                sqlJumps += string.Format(" WHERE ParaBookRecordID IN ({0})", string.Join(", ", ids));
            }

            RunInDataContext(ctx =>
                                 {
                                     ds.RunWithSupenedRecalc(() =>
                                                                 {
                                                                     ctx.FillTable(sqlPara, ds.TableParaBook);
                                                                     ctx.FillTable(sqlJumps, ds.TableParaBookJump);
                                                                 });
                                 });
        }
        #endregion


        #region Para book

        /// <summary>
        /// Opens a data context and hands over to the static overload.
        /// </summary>
        public void LoadLoadBook(Module_Accounts.ParaLogBook ds, DateTime dateFrom, DateTime dateTo, params int[] accountIds)
        {
            RunInDataContext(ctx =>
            {
                LoadLoadBook(ctx, ds, dateFrom, dateTo, accountIds);
            });
        }

        public static void LoadLoadBook(FO.Data.DataContext ctx, Module_Accounts.ParaLogBook ds, DateTime dateFrom, DateTime dateTo, params int[] accountIds)
        {
            // With no account IDs the method returns without querying, and rows already in
            // ds.LogBookTable are kept.
            if (accountIds == null || accountIds.Length == 0)
            {
                return;
            }

            var dateFlt = new FromToDataFilter("FlightDate") { From = dateFrom, To = dateTo };
            // Joins accounts to jumps by ParachutistAccountID, and jumps to flights by
            // ParaBookRecordID. Rows are sorted by account name, flight date and ATD, and the date
            // filter is appended after the account IN list.
            string sql = string.Format("SELECT [AccountID], [Indx], [AccountName], [AccountType], [RecordID], [DocNumber], [FlightDate], [AirplaneID], [ATD], [ATA], [ATE], [TakeoffCount], [EngineHours], [tblParaBookJump].[Note], [FlightDocument], [ParaBookJumpID], [TaskName], [DropHeight], [Coef], [TimeShare], [TimeShareEngineHours], " +
                    " ParaTaskID, ParachuteTypeID, LandingPlace, FreeFallSeconds FROM (tblAccount INNER JOIN tblParaBookJump ON tblAccount.AccountID = tblParaBookJump.ParachutistAccountID) INNER JOIN tblParaBook ON tblParaBookJump.ParaBookRecordID = tblParaBook.RecordID WHERE tblParaBookJump.ParachutistAccountID IN ({0}) {1} ORDER BY AccountName, FlightDate, ATD", string.Join(", ", accountIds), dateFlt.Sql);
            ctx.FillTable(sql, ds.LogBookTable, dateFlt.GetParams());
        }
        #endregion
    }
}
