/*
 * Reads and writes stock amounts in tblStockSupplyAmount for stock places. Loading picks a query
 * by place type: record places read their own rows, while other places read sums over their
 * level-3 child places. Write methods run on a DataContext's connection and transaction. They find
 * a row by five key parts (supply, serial number, place, period code, record-only flag), insert or
 * update it, add differences to it, or rebuild the total-period row from the other periods.
 * ConsolidateSupplyAmount replaces the 'C' and 'B' rows with one common-period row and then
 * recomputes the total. Two more queries list supplies and serial numbers with amounts in period
 * 'C'.
 */
using FO.Data;
using static FO.Gen.TimePeriod;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace FO.Module_Stores
{
    public class DataManagerStockPlace : DataManager
    {
        /// <summary>
        /// Loads the place row by id, then in the callback fills the amounts table using the same
        /// database, connection and adapter.
        /// </summary>
        public void LoadStockPlace(int stockPlaceId, EntityStockPlace ds)
        {
            this.RunLoadEntityTables(ds.TableStockPlace, ds.TableStockPlace.colStockPlaceID, stockPlaceId, 
                (db, conn, adp) => { LoadStockPlaceAmounts(ds, ds.TableAmounts, db, conn, adp); }
            );
        }

        /// <summary>
        /// Saves the place and, for record places only, its amount rows in one transaction. Other
        /// place types hold summed rows whose StockSupplyAmountID and StockPlaceID are 0, so those
        /// rows are never written back.
        /// </summary>
        public void SaveStockPlace(EntityStockPlace ds)
        {
            this.RunInTransaction(
                (conn, tran) => {
                    UpdateEntityTable(ds.TableStockPlace, ds.TableStockPlace.colStockPlaceID, conn, tran);
                    if (ds.PlaceType == StockPlaceType.StoreRecordPlace)
                        UpdateEntityTable(ds.TableAmounts, ds.TableAmounts.colStockSupplyAmountID, conn, tran);
                }
            );
        }

        public void LoadStockPlaceAmounts(EntityStockPlace place, StockPlaceAmountTable tbl, Database db, DbConnection conn, DbDataAdapter adp)
        {
            DbCommand cmd = null;
            if (place.PlaceType == StockPlaceType.StoreRecordPlace)
                cmd = CmdForRecordPlaceAmounts(place, db);
            else
                cmd = CmdForParentsAmounts(place, db);

            cmd.Connection = conn;
            adp.SelectCommand = cmd;
            // The adapter is shared with the load of the place table, so its SelectCommand is
            // replaced here before filling.
            adp.Fill(tbl);
        }

        public DbCommand CmdForParentsAmounts(EntityStockPlace place, Database db)
        {
            // StoreDepartment filters on the department parent column; every other non-record type
            // filters on the house parent column. Only these two literals go into the format,
            // while the parent id stays a parameter.
            string parentCol = place.PlaceType == StockPlaceType.StoreDepartment ? "StockDepartmentParentID" : "StockHouseParentID";
            string sqlParentPlaces = string.Format("SELECT StockPlaceID FROM tblStockPlace WHERE {0}=@ParentID AND PlaceLevel=3", parentCol);
            // Sums amounts of all level-3 child places per supply, serial number, period and
            // record-only flag, returning 0 as id and place. For example, two child places each
            // holding 5 of one supply in one period give a single row with 5 + 5 = 10.
            string sqlColl = "SELECT  0 AS StockSupplyAmountID, StockSupplyID, StockSupplySerialNumberID, 0 AS StockPlaceID, PeriodCode, " +
                "SUM(AmountWithConsumTax) AS AmountWithConsumTaxSum, SUM(AmountWithoutConsumTax) AS AmountWithoutConsumTaxSum, IsRecordOnly " +
                "FROM tblStockSupplyAmount  WHERE StockPlaceID IN (" + sqlParentPlaces + ") GROUP BY StockSupplyID, StockSupplySerialNumberID, " +
                "PeriodCode, IsRecordOnly";

            DbCommand cmd = db.GetSqlStringCommand(sqlColl);
            // The place's own id is the parent value matched against the child places.
            db.AddInParameter(cmd, "@ParentID", DbType.Int32, place.TableStockPlace.colStockPlaceID.GetValue<int>());
            return cmd;
        }

        public DbCommand CmdForRecordPlaceAmounts(EntityStockPlace place, Database db)
        {
            string sqlSel = "SELECT StockSupplyAmountID, StockSupplyID, StockSupplySerialNumberID, StockPlaceID, PeriodCode, " +
                "AmountWithConsumTax, AmountWithoutConsumTax, IsRecordOnly FROM tblStockSupplyAmount  WHERE StockPlaceID=@PlaceID";

            DbCommand cmd = db.GetSqlStringCommand(sqlSel);
            db.AddInParameter(cmd, "@PlaceID", DbType.Int32, place.TableStockPlace.colStockPlaceID.GetValue<int>());
            return cmd;
        }

        /// <summary>
        /// Upsert by the five key parts: when GetSupplyAmountId returns 0 a new row is inserted,
        /// otherwise the found row's amounts and IsPrimary are overwritten.
        /// </summary>
        public void EditSupplyAmount(StockPlaceAmountRow amount, DataContext ctx)
        {
            int amountId = GetSupplyAmountId(amount.StockSupplyID, amount.StockSupplySerialNumberID, 
                amount.StockPlaceID, amount.PeriodCode, amount.IsRecordOnly,
                ctx);
            if (amountId == 0)
                InsertSupplyAmount(amount, ctx);
            else
                UpdateSupplyAmount(amountId, amount, ctx);
        }

        /// <summary>
        /// Rebuilds the total-period row for one key from the sum of all other periods. MIN just
        /// returns the key values, which are fixed by the filter, and a null serial number matches
        /// snId 0. If only the total row exists, the query returns no rows and the total is left as
        /// it was.
        /// </summary>
        public void RecomputeTotalAmount(int placeId, int supplayId, int snId, bool isRecordOnly, DataContext ctx)
        {
            string sql = "SELECT MIN(StockSupplyID) AS StockSupplyID, MIN(StockSupplySerialNumberID) AS StockSupplySerialNumberID, " +
                "MIN(StockPlaceID) AS StockPlaceID, SUM(AmountWithConsumTax) AS AmountWithConsumTax, " +
                "SUM(AmountWithoutConsumTax) AS AmountWithoutConsumTax, IsRecordOnly FROM tblStockSupplyAmount WHERE StockPlaceID=@PLACEID " +
                "AND StockSupplyID=@SUPPLAYID AND IIF(ISNULL(StockSupplySerialNumberID), 0, StockSupplySerialNumberID)=@SNID AND IsRecordOnly=@RECORDONLY " +
                "AND PeriodCode<>'" + PeriodTotal.Code + "' GROUP BY IsRecordOnly";
            StockPlaceAmountTable tbl = new StockPlaceAmountTable(StockPlaceType.StoreRecordPlace);
            DbCommand cmd = ctx.DB.GetSqlStringCommand(sql);
            ctx.DB.AddInParameter(cmd, "@PLACEID", DbType.Int32, placeId);
            ctx.DB.AddInParameter(cmd, "@SUPPLAYID", DbType.Int32, supplayId);
            ctx.DB.AddInParameter(cmd, "@SNID", DbType.Int32, snId);
            ctx.DB.AddInParameter(cmd, "@RECORDONLY", DbType.Boolean, isRecordOnly);
            DbDataAdapter adp = ctx.DB.GetDataAdapter();
            cmd.Connection = ctx.Conn;
            // Runs on the context's transaction, so the sum includes uncommitted changes made
            // earlier on the same context, such as those from ConsolidateSupplyAmount.
            cmd.Transaction = ctx.Trans;
            adp.SelectCommand = cmd;

            adp.Fill(tbl);
            foreach (StockPlaceAmountRow row in tbl.Rows)
            {
                // The summed row is relabelled with the total code before the upsert, so the
                // lookup finds the existing total row and never a period row.
                row.PeriodCode = PeriodTotal.Code;
                EditSupplyAmount(row, ctx);
            }
        }

        /// <summary>
        /// Adds a difference to an amount row. If no row matches the key, the whole difference row
        /// is inserted as new; otherwise the stored row is loaded and the amounts are added, e.g. a
        /// stored 10 with a difference of -3 becomes 7.
        /// </summary>
        public void AddSupplyAmount(StockPlaceAmountRow amountDiff, DataContext ctx)
        {
            StockPlaceAmountTable tbl = new StockPlaceAmountTable(amountDiff.TypedTable.PlaceType);
            int id = GetSupplyAmountId(amountDiff.StockSupplyID, amountDiff.StockSupplySerialNumberID, amountDiff.StockPlaceID, 
                amountDiff.PeriodCode, amountDiff.IsRecordOnly, ctx);
            DataTableCommandBuilder bld = new DataTableCommandBuilder(ctx.DB, tbl, tbl.colStockSupplyAmountID);
            DbDataAdapter adp = ctx.DB.GetDataAdapter();
            if (id == 0)
            {
                StockPlaceAmountRow nrow = (StockPlaceAmountRow)tbl.NewRow();
                tbl.Rows.Add(nrow);
                DataUtility.CopyDataRow(amountDiff, nrow, amountDiff.TypedTable);
            }
            else
            {
                bld.SetSelectCommandValue(tbl.colStockSupplyAmountID, id);
                bld.SetDataAdapterSelect(ref adp, ctx.Conn, ctx.Trans);
                adp.Fill(tbl);
                // When the row found by id can no longer be read, the method returns without
                // writing.
                if (tbl.Rows.Count == 0)
                    return;
                StockPlaceAmountRow row = (StockPlaceAmountRow)tbl.Rows[0];
                row.AmountWithConsumTax += amountDiff.AmountWithConsumTax;
                row.AmountWithoutConsumTax += amountDiff.AmountWithoutConsumTax;
            }
            // The update adapter writes the single added or modified row; AcceptChanges then
            // clears its row state.
            bld.SetDataAdapter(ref adp, ctx.Conn, ctx.Trans);
            adp.Update(tbl);
            tbl.AcceptChanges();
        }

        /// <summary>
        /// Opens its own connection, so this delete runs outside any DataContext transaction.
        /// </summary>
        public void DeleteSupplyAmount(int amountId)
        {
            Database db = DB;
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                string sql = "DELETE FROM tblStockSupplyAmount WHERE StockSupplyAmountID=@AMOUNTID";
                DbCommand cmd = db.GetSqlStringCommand(sql);
                db.AddInParameter(cmd, "@AMOUNTID", DbType.Int32, amountId);
                cmd.Connection = conn;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the id of the row matching all five key parts, or 0 when none matches. A null
        /// serial number is compared as 0, as in RecomputeTotalAmount.
        /// ExecuteScalar gives null on no rows, and callers test for 0.
        /// </summary>
        private int GetSupplyAmountId(int supplyId, int snId, int placeId, string periodCode, bool isRecordOnly, DataContext ctx)
        {
            string sqlSel = "SELECT StockSupplyAmountID FROM tblStockSupplyAmount WHERE StockSupplyID=@SUPPLYID AND " +
                "IIF(ISNULL(StockSupplySerialNumberID), 0, StockSupplySerialNumberID)=@SNID AND StockPlaceID=@PLACEID AND PeriodCode=@PERIODCODE AND IsRecordOnly=@ISRECORDONLY";
            int id = 0;
            DbCommand cmdSel = ctx.DB.GetSqlStringCommand(sqlSel);
            ctx.DB.AddInParameter(cmdSel, "@SUPPLYID", DbType.Int32, supplyId);
            ctx.DB.AddInParameter(cmdSel, "@SNID", DbType.Int32, snId);
            ctx.DB.AddInParameter(cmdSel, "@PLACEID", DbType.Int32, placeId);
            ctx.DB.AddInParameter(cmdSel, "@PERIODCODE", DbType.String, periodCode);
            ctx.DB.AddInParameter(cmdSel, "@ISRECORDONLY", DbType.Boolean, isRecordOnly);
            cmdSel.Connection = ctx.Conn;
            if (ctx.Trans != null)
                cmdSel.Transaction = ctx.Trans;
            object res = cmdSel.ExecuteScalar();
            if(res != null)
                id = (int)res;
            return id;
        }

        /// <summary>
        /// Writes every key part plus both amounts and IsPrimary from the given row, on the context
        /// connection and, if present, its transaction.
        /// </summary>
        private void InsertSupplyAmount(StockPlaceAmountRow amount, DataContext ctx)
        {
            string sqlIns = "INSERT INTO tblStockSupplyAmount (StockSupplyID, StockSupplySerialNumberID, StockPlaceID, PeriodCode, AmountWithConsumTax, " +
                 "AmountWithoutConsumTax, IsRecordOnly, IsPrimary) VALUES(@STOCKSUPPLYID, @SNID, @STOCKPLACEID, @PERIODCODE, @AMOUNT_WITH_CONSUMTAX, @AMOUNT_WITHOUT_CONSUMTAX, " +
                 "@ISRECORDONLY, @ISPRIMARY)";
            DbCommand cmdIns = ctx.DB.GetSqlStringCommand(sqlIns);
            ctx.DB.AddInParameter(cmdIns, "@STOCKSUPPLYID", DbType.Int32, amount.StockSupplyID);
            ctx.DB.AddInParameter(cmdIns, "@SNID", DbType.Int32, amount.StockSupplySerialNumberID);
            ctx.DB.AddInParameter(cmdIns, "@STOCKPLACEID", DbType.Int32, amount.StockPlaceID);
            ctx.DB.AddInParameter(cmdIns, "@PERIODCODE", DbType.String, amount.PeriodCode);
            ctx.DB.AddInParameter(cmdIns, "@AMOUNT_WITH_CONSUMTAX", DbType.Currency, amount.AmountWithConsumTax);
            ctx.DB.AddInParameter(cmdIns, "@AMOUNT_WITHOUT_CONSUMTAX", DbType.Currency, amount.AmountWithoutConsumTax);
            ctx.DB.AddInParameter(cmdIns, "@ISRECORDONLY", DbType.Boolean, amount.IsRecordOnly);
            ctx.DB.AddInParameter(cmdIns, "@ISPRIMARY", DbType.Boolean, amount.IsPrimary);
            if (ctx.Trans != null)
                cmdIns.Transaction = ctx.Trans;
            cmdIns.Connection = ctx.Conn;
            cmdIns.ExecuteNonQuery();
        }

        /// <summary>
        /// Changes only the two amounts and IsPrimary; key columns of the row stay as stored.
        /// </summary>
        private void UpdateSupplyAmount(int amountId, StockPlaceAmountRow amount, DataContext ctx)
        {
            string sqlUpd = "UPDATE tblStockSupplyAmount SET AmountWithConsumTax=@AMOUNT_WITH_CONSUMTAX, AmountWithoutConsumTax=@AMOUNT_WITHOUT_CONSUMTAX, " +
               "IsPrimary=@ISPRIMARY WHERE StockSupplyAmountID=@AMOUNTID";
            DbCommand cmdUpd = ctx.DB.GetSqlStringCommand(sqlUpd);
            ctx.DB.AddInParameter(cmdUpd, "@AMOUNT_WITH_CONSUMTAX", DbType.Currency, amount.AmountWithConsumTax);
            ctx.DB.AddInParameter(cmdUpd, "@AMOUNT_WITHOUT_CONSUMTAX", DbType.Currency, amount.AmountWithoutConsumTax);
            ctx.DB.AddInParameter(cmdUpd, "@ISPRIMARY", DbType.Boolean, amount.IsPrimary);
            ctx.DB.AddInParameter(cmdUpd, "@AMOUNTID", DbType.Int32, amountId);
            if (ctx.Trans != null)
                cmdUpd.Transaction = ctx.Trans;
            cmdUpd.Connection = ctx.Conn;
            cmdUpd.ExecuteNonQuery();
        }

        /// <summary>
        /// Inside one data context, deletes the 'C' and 'B' rows of one key, inserts one
        /// common-period row flagged primary, then recomputes the total. If both amounts are 0, no
        /// row is inserted, so the key ends with no 'C' or 'B' rows.
        /// </summary>
        public void ConsolidateSupplyAmount(int placeID, int supplyID, int supplySNID, bool isRecordOnly, decimal amountWithConsumTax, decimal amountWithoutConsumTax)
        {
            string sqlDel = "DELETE FROM tblStockSupplyAmount WHERE StockPlaceID=@PLACE_ID AND StockSupplyID=@SUPPLY_ID " +
                "AND IIF(ISNULL(StockSupplySerialNumberID), 0, StockSupplySerialNumberID)=@SN_ID AND IsRecordOnly=@ISRO " +
                "AND (PeriodCode='C' OR PeriodCode='B')";

            string sqlIns = "INSERT INTO tblStockSupplyAmount (StockSupplyID, StockSupplySerialNumberID, StockPlaceID, PeriodCode, AmountWithConsumTax, " +
                 "AmountWithoutConsumTax, IsRecordOnly, IsPrimary) VALUES(@SUPPLY_ID, @SN_ID, @PLACE_ID, @PERIODCODE, @AMOUNT_WITH_CONSUMTAX, @AMOUNT_WITHOUT_CONSUMTAX, " +
                 "@ISRO, @ISPRIMARY)";

            this.RunInDataContext(ctx =>
            {
                ctx.RunSql(sqlDel, CommandParam.Int("@PLACE_ID", placeID), CommandParam.Int("@SUPPLY_ID", supplyID), CommandParam.Int("@SN_ID", supplySNID), CommandParam.Bool("@ISRO", isRecordOnly));
                if (amountWithConsumTax != 0 || amountWithoutConsumTax != 0)
                    ctx.RunSql(sqlIns, CommandParam.Int("@SUPPLY_ID", supplyID), CommandParam.Int("@SN_ID", supplySNID), CommandParam.Int("@PLACE_ID", placeID), CommandParam.String("@PERIODCODE", PeriodCommon.Code), CommandParam.Currency("@AMOUNT_WITH_CONSUMTAX", amountWithConsumTax), CommandParam.Currency("@AMOUNT_WITHOUT_CONSUMTAX", amountWithoutConsumTax), CommandParam.Bool("@ISRO", isRecordOnly), CommandParam.Bool("@ISPRIMARY", true));
                // The total row is derived from the other periods, so it must be rebuilt after the
                // delete and insert, on the same context so it sees them.
                RecomputeTotalAmount(placeID, supplyID, supplySNID, isRecordOnly, ctx);
            });
        }

        /// <summary>
        /// Filters by placeID when it is not 0, otherwise by the list of place ids when it is
        /// non-empty, otherwise over all places. The WHERE test on IsForServ drops amounts whose
        /// supply has no matching tariff, despite the left joins. A supply linked to several
        /// tariffs gives one row per link.
        /// </summary>
        public DataTable GetSuppliesForServ(int placeID, IEnumerable< int> allPlacesIDs)
        {
            string sql = "SELECT tblStockSupply.StockSupplyID, tblStockSupply.Name, tblStockSupplyAmount.StockPlaceID, tblStockSupplyAmount.AmountWithConsumTax, " +
                "tblStockSupply.MeasureUnit, tblStockSupply.PartNumber, tblStockSupply.AirplaneTypeID, tblStockSupplyToTariff.Amount, " +
                "tblStockSupply.IsSerialNumber, tblStockTariff.IsForServ, tblStockSupplySerialNumber.SerialNumber, tblStockSupplyToTariff.Amount As UnitPrice, " +
                "tblStockPlace.Name As PlaceName " +
                "FROM ((((tblStockSupplyAmount INNER JOIN tblStockSupply ON tblStockSupplyAmount.StockSupplyID = tblStockSupply.StockSupplyID) " +
                "LEFT JOIN tblStockPlace ON tblStockPlace.StockPlaceID = tblStockSupplyAmount.StockPlaceID) " +
                "LEFT JOIN tblStockSupplyToTariff ON tblStockSupply.StockSupplyID = tblStockSupplyToTariff.StockSupplyID) " +
                "LEFT JOIN tblStockTariff ON tblStockSupplyToTariff.TariffCode = tblStockTariff.Code) " +
                "LEFT JOIN tblStockSupplySerialNumber ON tblStockSupplyAmount.StockSupplySerialNumberID = tblStockSupplySerialNumber.StockSupplySerialNumberID " +
                "WHERE tblStockSupplyAmount.PeriodCode='C' AND tblStockTariff.IsForServ=@T";
            List<CommandParam> prms = new List<CommandParam>();
            prms.Add(CommandParam.Bool("@T", true));
            if (placeID != 0)
            {
                sql += " AND tblStockSupplyAmount.StockPlaceID=@SID";
                prms.Add(CommandParam.Int("@SID", placeID));
            }
            else if (allPlacesIDs != null && allPlacesIDs.Count() > 0)
            {
                // The integer ids are written straight into the SQL text as a comma-separated IN
                // list, without parameters.
                sql += string.Format(" AND tblStockSupplyAmount.StockPlaceID IN ({0})", string.Join(", ", allPlacesIDs));
            }
            DataTable tbl = new DataTable();
            this.RunInDataContext(ctx => { ctx.FillTable(sql, tbl, prms.ToArray()); });
            return tbl;
        }

        /// <summary>
        /// Lists serial numbers of one supply with positive period 'C' amounts across all places.
        /// The inner join leaves out amount rows without a serial number.
        /// </summary>
        public DataTable GetSnForSupply(int stockSupplyID)
        {
            string sql = "SELECT tblStockSupplySerialNumber.StockSupplySerialNumberID, AmountWithConsumTax, SerialNumber " +
                "FROM tblStockSupplyAmount INNER JOIN tblStockSupplySerialNumber ON tblStockSupplyAmount.StockSupplySerialNumberID=tblStockSupplySerialNumber.StockSupplySerialNumberID " +
                "WHERE AmountWithConsumTax > 0 AND tblStockSupplyAmount.PeriodCode='C' AND tblStockSupplyAmount.StockSupplyID=@SID";
            DataTable tbl = new DataTable();
            this.RunInDataContext(ctx => { ctx.FillTable(sql, tbl, CommandParam.Int("@SID", stockSupplyID)); });
            return tbl;
        }
    }
}
