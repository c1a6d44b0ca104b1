/*
 * Reads and writes stock supplies and their tariffs and serial numbers, and queries summed amounts
 * and movement counts for them. Loading fetches the related tables only when the supply row itself
 * was found. Saving writes all three tables inside one transaction and then, if the saved supply
 * is marked primary, clears the flag on another supply. The amount queries build their SQL by
 * choosing the amount column from a flag and appending a record-only filter when asked.
 */
using System;
using System.Data;
using System.Data.Common;
using FO.Data;
using FO.Gen;

namespace FO.Module_Stores {

    public class DataManagerStockSupply : DataManager {

        public void LoadStockSupply(int supplyId, EntityStockSupply ds) {
            // Loads the supply row by ID, then, inside the same callback, its tariffs and serial
            // numbers keyed by the same supplyId.
            this.RunLoadEntityTables(ds.TableSupply, ds.TableSupply.colStockSupplyID, supplyId, (db, conn, adp) => {
                // An unknown supplyId leaves the supply table empty, and then the related tables
                // are not queried at all.
                if (ds.TableSupply.Rows.Count == 0) { return; }
                this.LoadRelatedTable(db, conn, adp, supplyId, ds, ds.TableTariffs, ds.TableTariffs.colStockSupplyID, null);
                this.LoadRelatedTable(db, conn, adp, supplyId, ds, ds.TableSerialNumber, ds.TableSerialNumber.colStockSupplyID, null);
            });
        }

        public void SaveStockSupply(EntityStockSupply ds) {
            this.RunInDataContextTransaction(ctx => {
                // The serial number table is normalized before any table is written in this
                // transaction.
                DataUtility.NormalizeDataColumns(ds.TableSerialNumber);
                // The supply table is written first, then tariffs, then serial numbers, all on the
                // same connection and transaction.
                this.UpdateEntityTable(ds.TableSupply, ds.TableSupply.colStockSupplyID, ctx.Conn, ctx.Trans, false);
                this.UpdateEntityTable(ds.TableTariffs, ds.TableTariffs.colStockSupplyToTariffID, ctx.Conn, ctx.Trans, false);
                this.UpdateEntityTable(ds.TableSerialNumber, ds.TableSerialNumber.colStockSupplySerialNumberID, ctx.Conn, ctx.Trans, false);
                // The primary check runs only when the supply table is loaded and the saved row
                // has IsPrimary set; otherwise PreviouslyPrimaryStockId is left as it was.
                if (ds.TableSupply.IsLoaded && ds.TableSupply.colIsPrimary.GetValue<bool>()) {
                    ds.PreviouslyPrimaryStockId = SetOnlyOneAsPrimary(ds.TableSupply.colStockSupplyID.GetValue<int>(), ctx);
                }
            });
        }

        /// <summary>
        /// Finds one other supply still marked primary, clears its flag, and returns its ID; 0 is
        /// taken to mean none was found and nothing is updated. TOP 1 means each call demotes at
        /// most one other row.
        /// </summary>
        private int SetOnlyOneAsPrimary(int primaryStockId, DataContext ctx) {
            int anotherId = ctx.RunSqlGetScalar<int>(
                "SELECT TOP 1 StockSupplyID FROM tblStockSupply WHERE IsPrimary=@TRUE AND StockSupplyID <> @ID",
                CommandParam.Bool("@TRUE", true),
                CommandParam.Int("@ID", primaryStockId));
            if (anotherId != 0) {
                ctx.RunSql(
                    "UPDATE tblStockSupply SET IsPrimary=@FALSE WHERE StockSupplyID=@ID",
                    CommandParam.Bool("@FALSE", false),
                    CommandParam.Int("@ID", anotherId));
            }
            return anotherId;
        }

        /// <summary>
        /// Sums one amount column over every record place for the given supply and period.
        /// </summary>
        public decimal GetStockSupplyAmount(int supplyId, string periodCode, bool withConsumTax, bool includeRecordOnly) {
            int[] recordPlaces = StockStructure.List.GetAllRecordPlaces();
            // An empty place list would turn the IN clause into "IN ()", which is not valid SQL,
            // so 0 is returned without querying.
            if (recordPlaces.Length == 0) { return 0; }
            string column = withConsumTax ? "AmountWithConsumTax" : "AmountWithoutConsumTax";
            // Place IDs are written into the SQL text itself; for record places 3 and 7 the clause
            // becomes "StockPlaceID IN (3, 7)".
            string placeList = string.Join(", ", recordPlaces);
            string sql = string.Format(
                "SELECT SUM({0}) FROM tblStockSupplyAmount WHERE StockSupplyID=@SID AND PeriodCode=@PER AND StockPlaceID IN ({1})",
                column, placeList);
            // Without this filter rows of both kinds are summed; @FALSE is passed either way and
            // is only used when this clause is present.
            if (!includeRecordOnly) { sql += " AND IsRecordOnly=@FALSE"; }
            decimal sum = 0;
            this.RunInDataContext(ctx => {
                sum = ctx.RunSqlGetScalar<decimal>(
                    sql,
                    CommandParam.Int("@SID", supplyId),
                    CommandParam.String("@PER", periodCode),
                    CommandParam.Bool("@FALSE", false));
            });
            return sum;
        }

        /// <summary>
        /// Sums the amounts for a place, supply and serial number (with record-only, the ordinary and
        /// the record-only row), always in the total period rather than a chosen one.
        /// </summary>
        public decimal GetStockSupplyAmountInPlace(int placeId, int supplyId, int serialNumberId, bool withConsumTax, bool includeRecordOnly) {
            decimal amount = 0;
            string column = withConsumTax ? "AmountWithConsumTax" : "AmountWithoutConsumTax";
            // All four keys must match: supply, serial number, place and the period code passed
            // below.
            string sql = string.Format(
                "SELECT SUM({0}) FROM tblStockSupplyAmount WHERE StockSupplyID=@SID AND StockSupplySerialNumberID=@SNID AND PeriodCode=@PER AND StockPlaceID=@PID", column);
            if (!includeRecordOnly) { sql += " AND IsRecordOnly=@FALSE"; }
            this.RunInDataContext(ctx => {
                amount = ctx.RunSqlGetScalar<decimal>(
                    sql,
                    CommandParam.Int("@SID", supplyId),
                    CommandParam.Int("@SNID", serialNumberId),
                    CommandParam.String("@PER", TimePeriod.PeriodTotal.Code),
                    CommandParam.Int("@PID", placeId),
                    CommandParam.Bool("@FALSE", false));
            });
            return amount;
        }

        /// <summary>
        /// Fills tbl with the ID and name of each supply flagged IsConsumptionTax, ordered by name.
        /// </summary>
        public void LoadStockSuppliesWithConsumTax(StockSupplyListTable tbl) {
            string sql = "SELECT StockSupplyID, [Name] FROM tblStockSupply WHERE IsConsumptionTax=@TRUE ORDER BY [Name]";
            this.RunInDataContext(ctx => {
                ctx.FillTable(sql, tbl, CommandParam.Bool("@TRUE", true));
            });
        }

        /// <summary>
        /// Opens its own data context and delegates to the static overload using the row's supply
        /// and serial number IDs.
        /// </summary>
        public int GetSerialNumberMovementsCount(StockSupplySerialNumberRow snRow) {
            int count = 0;
            this.RunInDataContext(ctx => {
                count = GetSerialNumberMovementsCount(ctx, snRow.StockSupplyID, snRow.StockSupplySerialNumberID);
            });
            return count;
        }

        /// <summary>
        /// Counts stock movements that reference both this supply and this serial number; being
        /// static, it can run inside a context that a caller already holds.
        /// </summary>
        public static int GetSerialNumberMovementsCount(DataContext ctx, int stockSupplyId, int serialNumberId) {
            string sql = 
                "SELECT COUNT(*) FROM tblStockMovement " +
                "WHERE StockSupplyID=@SSID AND StockSupplySerialNumberID=@SNID";
            int count = 0;
            count = ctx.RunSqlGetScalar<int>(sql,
                CommandParam.Int("@SSID", stockSupplyId),
                CommandParam.Int("@SNID", serialNumberId));
            return count;
        }

    }

}
