/*
 * Keeps stock movement documents and the stock place amounts they affect in step, inside one
 * transaction per save or delete. Saving a stored movement first reads its stored row and reverses
 * that row's effect on the source place, on the destination place for transfers, and on accounting
 * for issues. It then stores any serial number, writes the movement and applies the new values the
 * same way. For issues booked to an airplane-type account, the airplane's yearly consumption per
 * supply type is then recomputed from the movement table. The remaining methods build SQL that
 * fills tables for activity lists, consumption tax, invoice transfer, consolidation and service
 * orders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using FO.Data;
using FO.Module_Lists;
using System.Data.OleDb;
using FO.Module_MainBooks;

namespace FO.Module_Stores
{
    public class DataManagerStockMovement : DataManager
    {
        public void LoadStockMovement(int movementId, EntityStockMovement ds)
        {
            this.RunLoadEntityTables(ds.TableMovement, ds.TableMovement.colStockMovementID, movementId, null);
        }

        public void SaveStockMovement(EntityStockMovement ds)
        {
            Database db = this.DB;

            this.RunInDataContextTransaction(
                delegate(DataContext ctx)
                {
                    // zjišťuje se původní hodnota u ukládaného dokladu
                    EntityStockMovement origMoveDS = null;
                    // Only a movement with a positive ID has stored amounts to reverse; with a
                    // zero or negative ID, nothing is discarded and origMoveDS stays null.
                    if (ds.TableMovement.colStockMovementID.GetValue<int>() > 0)
                    {
                        // The stored row is read in the same transaction before anything is
                        // written, so it still holds the values this save replaces, even if place,
                        // supply or amount were edited.
                        origMoveDS = GetMovementEntity(ctx, ds.TableMovement.colStockMovementID.GetValue<int>(), ds.MovementKind);

                        // ruší se původní hodnoty na skladovém místě
                        this.DiscardOrigStockAmounts(ctx, ds, origMoveDS); 
                    }

                    // ukládá se sériové číslo
                    this.SaveSerialNumber(ctx, ds);

                    // ukládá se pohyb
                    this.UpdateEntityTable(ds.TableMovement, ds.TableMovement.colStockMovementID, ctx.Conn, ctx.Trans, false);

                    // ukládají se nové hodnoty na skladovém místě
                    this.ChangeStockAmounts(ctx, ds);

                    // aktualizuje se spotřeba u letadla
                    StockMovementKind newMovekind = ds.MovementKind;
                    // This runs after the movement and amounts are written, so the SQL sum in
                    // GetConsumptionAmountSumForAccount already counts this movement's new amount.
                    int newAccountId = ds.TableMovement.colConsumptionAccountID.GetValue<int>();
                    int newStockSupplyId = ds.TableMovement.colStockSupplyID.GetValue<int>();
                    int year = ds.TableMovement.colDocDate.GetValue<DateTime>().Year;
                    RefreshAccountConsumption(ctx, newMovekind, newAccountId, newStockSupplyId, year);
                    if (origMoveDS != null)
                    {
                        int origAccoundId = origMoveDS.TableMovement.colConsumptionAccountID.GetValue<int>();
                        int origStockSupplyId = origMoveDS.TableMovement.colStockSupplyID.GetValue<int>();
                        int origYear = origMoveDS.TableMovement.colDocDate.GetValue<DateTime>().Year;
                        // If the document moved, e.g. from airplane account 5 to account 7,
                        // account 5 lost this amount and its total is recomputed too; when nothing
                        // changed one refresh is enough.
                        if ((origAccoundId != newAccountId) || 
                            (origStockSupplyId != newStockSupplyId) || 
                            (origYear != year))
                        {
                            // origMoveDS was created with ds.MovementKind, so this call uses the
                            // same kind as the new refresh.
                            RefreshAccountConsumption(ctx, origMoveDS.MovementKind, origAccoundId, origStockSupplyId, origYear);
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Must run before the movement is written and before ChangeStockAmounts, because it may
        /// repoint colStockSupplySerialNumberID at the saved serial-number row, and both of those
        /// steps use that ID.
        /// </summary>
        private void SaveSerialNumber(DataContext ctx, EntityStockMovement ds)
        {
            // načítá se zboží
            int stockSupplyId = ds.TableMovement.colStockSupplyID.GetValue<int>();
            int serialNumId = ds.TableMovement.colStockSupplySerialNumberID.GetValue<int>();
            // Zero means the movement carries no serial number, so nothing is stored.
            if (serialNumId == 0) return;

            EntityStockSupply stockSupplyDs = new EntityStockSupply();
            stockSupplyDs.LoadEntity(stockSupplyId);
            if (!stockSupplyDs.IsLoaded) return;
            // Only supplies flagged as serial-numbered keep serial-number rows; for others, the
            // movement's serial fields are not copied anywhere.
            if (!stockSupplyDs.TableSupply.colIsSerialNumber.GetValue<bool>()) return;

            StockSupplySerialNumberRow tmpRow = null;
            // A positive ID is an existing serial number; its row is overwritten from the movement
            // only while the count of its movements is zero, otherwise tmpRow stays null and
            // nothing is written.
            if (serialNumId > 0)
            {
                // pokud je Id > 0 a existují movementy na SN, nemůže se editovat
                int numberOfMovements = DataManagerStockSupply.GetSerialNumberMovementsCount(ctx, stockSupplyId, serialNumId);
                if (numberOfMovements == 0)
                {
                    tmpRow = stockSupplyDs.TableSerialNumber.FindSerialNumber(serialNumId);
                    if (tmpRow == null) return;
                    ds.TableMovement.CopyToSerialNumberRow(tmpRow);
                }
            }
            else if (serialNumId < 0)
            {
                // A negative ID marks a serial number not yet stored, so a new row is added to the
                // supply and filled from the movement.
                tmpRow = stockSupplyDs.NewSerialNumber(false);
                stockSupplyDs.AddSerialNumber(tmpRow);
                ds.TableMovement.CopyToSerialNumberRow(tmpRow);
            }

            // After the serial-number table is written, the movement takes the ID that the edited
            // or added row then holds.
            if (tmpRow != null)
            {
                this.UpdateEntityTable(stockSupplyDs.TableSerialNumber, stockSupplyDs.TableSerialNumber.colStockSupplySerialNumberID, ctx.Conn, ctx.Trans, false);
                ds.TableMovement.colStockSupplySerialNumberID.SetValue<int>(tmpRow.StockSupplySerialNumberID);
            }
        }

        public void DeleteStockMovement(EntityStockMovement ds)
        {
            Database db = this.DB;

            this.RunInDataContextTransaction(
                delegate(DataContext ctx)
                {
                    // zjišťuje se původní hodnota u rušeného dokladu
                    EntityStockMovement origMoveDS = null;
                    if (ds.TableMovement.colStockMovementID.GetValue<int>() > 0)
                    {
                        origMoveDS = GetMovementEntity(ctx, ds.TableMovement.colStockMovementID.GetValue<int>(), ds.MovementKind);

                        // ruší se původní hodnoty na skladovém místě
                        this.DiscardOrigStockAmounts(ctx, ds, origMoveDS);
                    }

                    // aktualizuje se spotřeba u letadla
                    StockMovementKind movekind = ds.MovementKind;
                    // Account, supply and year are captured before Delete marks the row deleted,
                    // since a deleted DataRow's current values can no longer be read through
                    // standard access.
                    int accountId = ds.TableMovement.colConsumptionAccountID.GetValue<int>();
                    int stockSupplyId = ds.TableMovement.colStockSupplyID.GetValue<int>();
                    int year = ds.TableMovement.colDocDate.GetValue<DateTime>().Year;
                    ds.TableMovement.EntityRow.Delete();
                    this.UpdateEntityTable(ds.TableMovement, ds.TableMovement.colStockMovementID, ctx.Conn, ctx.Trans, false);
                    // The refresh runs after the delete is written, so the recomputed sum no
                    // longer includes this movement.
                    RefreshAccountConsumption(ctx, movekind, accountId, stockSupplyId, year);
                }
            );
        }

        /// <summary>
        /// Fills only the movement table of a new dataset of the given kind, through the caller's
        /// connection and transaction, so it sees earlier writes of the same transaction; with no
        /// matching row the table stays empty.
        /// </summary>
        public EntityStockMovement GetMovementEntity(DataContext ctx, int movementId, StockMovementKind kind)
        {
            EntityStockMovement origMoveDS = EntityStockMovement.CreateStockMovement(kind);
            DbDataAdapter da = ctx.DB.GetDataAdapter();
            DataTableCommandBuilder origCmdBuilder = new DataTableCommandBuilder(ctx.DB, origMoveDS.TableMovement, origMoveDS.TableMovement.colStockMovementID);
            origCmdBuilder.SetSelectCommandValue(origMoveDS.TableMovement.colStockMovementID, movementId);
            origCmdBuilder.SetDataAdapterSelect(ref da, ctx.Conn, ctx.Trans);
            da.Fill(origMoveDS.TableMovement);
            return origMoveDS;
        }

        public static void RefreshAccountConsumption(DataContext ctx, StockMovementKind kind, int accountId, int stockSupplyId, int year)
        {
            // Only stock issues count as consumption; every other kind returns without touching
            // the airplane.
            if (kind != StockMovementKind.StockIssue) return;

            // zjušťujje se, zda je typ účtu > Letadlo:
            Module_Accounts.AccountTypeInfo accountType = GlobalLists.AccountLookupList.TableList.GetAccountType(accountId);
            // Consumption is kept only for accounts whose type is Airplane; any other account type
            // stops here.
            if (accountType.ID != Module_Accounts.AccountTypes.Airplane.ID) return;

            // načítá se letadlo
            Module_Accounts.EntityAirplane ordAirplaneDS = new Module_Accounts.EntityAirplane();
            ordAirplaneDS.LoadEntity(accountId, 
                Module_Accounts.AirplaneLoadingComplexity.Account | 
                Module_Accounts.AirplaneLoadingComplexity.Consumption
            );
            // Account and consumption data are loaded; if no airplane is found for the account,
            // nothing is updated.
            if (!ordAirplaneDS.IsLoaded) return;

            // načítá se typ zboží
            int stockSupplyTypeId = GlobalLists.StockSupplyList.TableList.GetStockSupplyTypeID(stockSupplyId);
            int airplaneId = ordAirplaneDS.TableAirplane.colAirplaneID.GetValue<int>();

            // zjišťuji se spotřeby které souvisí s výdejema zboží za zadaný rok
            decimal amount = GetConsumptionAmountSumForAccount(ctx, accountId, stockSupplyTypeId, year);

            // zjišťuji se existuje letový čas 
            int minutes = DataManagerMainBook.GetAirplaneTotalTime(ctx, airplaneId, year);

            // aktualizuji se spotřeby mého letadla
            ordAirplaneDS.TableConsumption.UpdateSupplyTypeConsumption(ordAirplaneDS.TableAirplane.colAirplaneID.GetValue<int>(),
                stockSupplyTypeId,
                amount,
                minutes,
                year
            );
            // The year's issued amount for the supply type and the airplane's total time for that
            // year have been merged into the consumption table, which is written here in the
            // caller's context.
            DataManager.UpdateEntityTable(ordAirplaneDS.TableConsumption, ordAirplaneDS.TableConsumption.colAirplaneConsumptionID, ctx);
        }

        /// <summary>
        /// Sums Amount over movements booked to the account whose supply belongs to the given type,
        /// with DocDate inside the economic period interval for the year, both ends inclusive;
        /// movement kind is not filtered in the query.
        /// </summary>
        public static decimal GetConsumptionAmountSumForAccount(DataContext ctx, int accountId, int stockSupplyTypeID, int year)
        {
            Gen.DateInterval interval = Module_Tools.EconomicalPeriodHelper.GetDateInterval(year);
            string sql = "SELECT SUM(Amount) AS Amount FROM tblStockMovement " +
                "INNER JOIN tblStockSupply ON tblStockMovement.StockSupplyID = tblStockSupply.StockSupplyID " +
                "WHERE StockSupplyTypeID=@TID AND ConsumptionAccountID=@CAID AND (DocDate >= @FROM AND DocDate <= @TO)";
            decimal amount = ctx.RunSqlGetScalar<decimal>(sql,
                CommandParam.Int("@TID", stockSupplyTypeID),
                CommandParam.Int("@CAID", accountId),
                CommandParam.DateTime("@FROM", interval.DateFrom),
                CommandParam.DateTime("@TO", interval.DateTo));
            return amount;
        }

        /// <summary>
        /// Reverses the stored movement using origMoveDS values, not ds, because the edited
        /// document may name another place, supply, serial number or amount.
        /// GetDiscardAmount_SourcePlace converts the stored amount before it is added to the source
        /// place and the place total is recomputed. The transfer and issue branches test
        /// ds.MovementKind, which equals the kind origMoveDS was created with.
        /// </summary>
        private void DiscardOrigStockAmounts(DataContext ctx, EntityStockMovement ds, EntityStockMovement origMoveDS)
        {
            StockPlaceAmountRow amountRow = StockPlaceAmountTable.CreateNewTableAndRow(StockPlaceType.StoreRecordPlace);
            amountRow.StockSupplyID = origMoveDS.TableMovement.colStockSupplyID.GetValue<int>();
            amountRow.StockPlaceID = origMoveDS.TableMovement.colStockPlaceID.GetValue<int>();
            amountRow.StockSupplySerialNumberID = origMoveDS.TableMovement.colStockSupplySerialNumberID.GetValue<int>();
            amountRow.PeriodCode = Gen.TimePeriod.PeriodCommon.Code;
            decimal amount = origMoveDS.TableMovement.colAmount.GetValue<decimal>();
            amount = origMoveDS.GetDiscardAmount_SourcePlace(amount);
            amountRow.SetAmount(amount, origMoveDS.TableMovement.colIsConsumTax.GetValue<bool>());
            amountRow.IsRecordOnly = origMoveDS.TableMovement.colIsRecordOnly.GetValue<bool>();

            DataManagerStockPlace mgr = new DataManagerStockPlace();
            mgr.AddSupplyAmount(amountRow, ctx);
            mgr.RecomputeTotalAmount(amountRow.StockPlaceID, amountRow.StockSupplyID, amountRow.StockSupplySerialNumberID, amountRow.IsRecordOnly, ctx);

            if (ds.MovementKind == StockMovementKind.StockTransfer)
            {
                DischardTransferDestinationAmounts(ctx, origMoveDS);
            }

            // aplikuje se účetní logika
            if (ds.MovementKind == StockMovementKind.StockIssue)
            {
                Module_Accounts.AccountingManager mgrAcc = new Module_Accounts.AccountingManager();
                mgrAcc.Discard(origMoveDS, ctx);
            }
        }

        /// <summary>
        /// Applies the edited movement as the counterpart of DiscardOrigStockAmounts:
        /// GetChangeAmount_SourcePlace converts the amount for the source place, transfers also
        /// update the destination, and issues go through AccountingManager.Apply instead of
        /// Discard.
        /// </summary>
        private void ChangeStockAmounts(DataContext ctx, EntityStockMovement ds)
        {
            StockPlaceAmountRow amountRow = StockPlaceAmountTable.CreateNewTableAndRow(StockPlaceType.StoreRecordPlace);
            amountRow.StockSupplyID = ds.TableMovement.colStockSupplyID.GetValue<int>();
            amountRow.StockSupplySerialNumberID = ds.TableMovement.colStockSupplySerialNumberID.GetValue<int>();
            amountRow.StockPlaceID = ds.TableMovement.colStockPlaceID.GetValue<int>();
            amountRow.PeriodCode = Gen.TimePeriod.PeriodCommon.Code;
            decimal amount = ds.TableMovement.colAmount.GetValue<decimal>();
            amount = ds.GetChangeAmount_SourcePlace(amount);
            amountRow.SetAmount(amount, ds.TableMovement.colIsConsumTax.GetValue<bool>());
            amountRow.IsRecordOnly = ds.TableMovement.colIsRecordOnly.GetValue<bool>();

            DataManagerStockPlace mgr = new DataManagerStockPlace();
            mgr.AddSupplyAmount(amountRow, ctx);
            mgr.RecomputeTotalAmount(amountRow.StockPlaceID, amountRow.StockSupplyID, amountRow.StockSupplySerialNumberID, amountRow.IsRecordOnly, ctx);

            if (ds.MovementKind == StockMovementKind.StockTransfer)
            {
                ChangeTransferDestinationAmounts(ctx, ds);
            }

            // aplikuje se účetní logika
            if (ds.MovementKind == StockMovementKind.StockIssue)
            {
                Module_Accounts.AccountingManager mgrAcc = new Module_Accounts.AccountingManager();
                mgrAcc.Apply(ds, ctx);
            }
        }

        /// <summary>
        /// Reverses the destination side of a stored transfer: the amount row uses
        /// colTransStockPlaceID as its place and GetDiscardAmount_DestinationPlace for the amount.
        /// </summary>
        private void DischardTransferDestinationAmounts(DataContext ctx, EntityStockMovement origDS)
        {
            StockPlaceAmountRow amountRow = StockPlaceAmountTable.CreateNewTableAndRow(StockPlaceType.StoreRecordPlace);
            amountRow.StockSupplyID = origDS.TableMovement.colStockSupplyID.GetValue<int>();
            amountRow.StockSupplySerialNumberID = origDS.TableMovement.colStockSupplySerialNumberID.GetValue<int>();
            amountRow.StockPlaceID = origDS.TableMovement.colTransStockPlaceID.GetValue<int>();
            amountRow.PeriodCode = Gen.TimePeriod.PeriodCommon.Code;
            amountRow.IsRecordOnly = origDS.TableMovement.colIsRecordOnly.GetValue<bool>();

            decimal amount = origDS.TableMovement.colAmount.GetValue<decimal>();
            amount = origDS.GetDiscardAmount_DestinationPlace(amount);
            amountRow.SetAmount(amount, origDS.TableMovement.colIsConsumTax.GetValue<bool>());

            DataManagerStockPlace mgr = new DataManagerStockPlace();
            mgr.AddSupplyAmount(amountRow, ctx);
            mgr.RecomputeTotalAmount(amountRow.StockPlaceID, amountRow.StockSupplyID, amountRow.StockSupplySerialNumberID, amountRow.IsRecordOnly, ctx);
        }

        /// <summary>
        /// Applies the destination side of the edited transfer at colTransStockPlaceID, with the
        /// amount converted by GetChangeAmount_DestinationPlace.
        /// </summary>
        private void ChangeTransferDestinationAmounts(DataContext ctx, EntityStockMovement ds)
        {
            StockPlaceAmountRow amountRow = StockPlaceAmountTable.CreateNewTableAndRow(StockPlaceType.StoreRecordPlace);
            amountRow.StockSupplyID = ds.TableMovement.colStockSupplyID.GetValue<int>();
            amountRow.StockSupplySerialNumberID = ds.TableMovement.colStockSupplySerialNumberID.GetValue<int>();
            amountRow.StockPlaceID = ds.TableMovement.colTransStockPlaceID.GetValue<int>();
            amountRow.PeriodCode = Gen.TimePeriod.PeriodCommon.Code;
            amountRow.IsRecordOnly = ds.TableMovement.colIsRecordOnly.GetValue<bool>();

            decimal amount = ds.TableMovement.colAmount.GetValue<decimal>();
            amount = ds.GetChangeAmount_DestinationPlace(amount);
            amountRow.SetAmount(amount, ds.TableMovement.colIsConsumTax.GetValue<bool>());

            DataManagerStockPlace mgr = new DataManagerStockPlace();
            mgr.AddSupplyAmount(amountRow, ctx);
            mgr.RecomputeTotalAmount(amountRow.StockPlaceID, amountRow.StockSupplyID, amountRow.StockSupplySerialNumberID, amountRow.IsRecordOnly, ctx);
        }

        /// <summary>
        /// Two queries fill the same table: the first selects movements whose source place is
        /// listed, and the second selects those whose transfer destination is listed, with
        /// TransStockPlaceID aliased as StockPlaceID. A transfer between two listed places
        /// therefore yields two rows, one for each place. The Replace only works while the field
        /// string contains the bracketed [StockPlaceID].
        /// </summary>
        public void LoadActivity(StockPlaceActivityTable tblActivity, int[] recordPlacesID, DateTime to)
        {
            string fldNames = DataUtility.CreateFieldString(tblActivity, string.Empty, ", ", true, false, true, true, true);
            string inValue = string.Join(", ", recordPlacesID);
            string sql = string.Format("SELECT {0} FROM tblStockMovement WHERE StockPlaceID IN ({1})", fldNames, inValue);
            string sql2 = string.Format("SELECT {0} FROM tblStockMovement WHERE TransStockPlaceID IN ({1})", fldNames.Replace("[StockPlaceID]", "TransStockPlaceID AS StockPlaceID"), inValue);
            // The date limit is added only for a real date; @TO is still passed to both queries
            // and is simply unused when to is DateTime.MinValue.
            if (to > DateTime.MinValue)
            {
                sql += " AND DocDate <= @TO";
                sql2 += " AND DocDate <= @TO";
            }
            this.RunInDataContext(
                delegate(DataContext ctx)
                {
                    ctx.FillTable(sql, tblActivity, CommandParam.DateTime("@TO", to));
                    ctx.FillTable(sql2, tblActivity, CommandParam.DateTime("@TO", to));
                }
            );
        }

        public void LoadMovesForConsumTax(StockMovementTable tbl, int stockSupplyId, DateTime to, bool includeRecordOnly)
        {
            string fldNames = DataUtility.CreateFieldString(tbl, string.Empty, ", ", true, false, true, true, true);
            // Selects movements of one supply whose IsConsumTax is false and whose kind is not a
            // transfer, since @PREV is bound to StockTransfer.Code. The single @FALSE parameter
            // also serves the IsRecordOnly test added below.
            string where = string.Format(" WHERE {0}=@SID AND {1}=@FALSE AND {2}<>@PREV", tbl.colStockSupplyID.ColumnName, tbl.colIsConsumTax.ColumnName, tbl.colMovementKindCode.ColumnName);
            if (to > DateTime.MinValue)
            {
                where += " AND DocDate <= @TO";
            }
            // Record-only movements are excluded unless the caller asks for them.
            if (!includeRecordOnly)
            {
                where += string.Format(" AND {0}=@FALSE", tbl.colIsRecordOnly.ColumnName);
            }
            string sql = string.Format("SELECT {0} FROM tblStockMovement {1} ORDER BY DocDate", fldNames, where);
            this.RunInDataContext(
                delegate(DataContext ctx)
                {
                    ctx.FillTable(sql, tbl, CommandParam.Int("@SID", stockSupplyId), CommandParam.Bool("@FALSE", false), CommandParam.String("@PREV", StockMovementKind.StockTransfer.Code), CommandParam.DateTime("@TO", to));
                }
            );
        }

        public int GetStockMovementID(string docNumber)
        {
            string sql = "SELECT StockMovementID FROM tblStockMovement WHERE DocNumber=@NUM";
            int id = 0;
            this.RunInDataContext(
                delegate(DataContext ctx)
                {
                    id = ctx.RunSqlGetScalar<int>(sql, CommandParam.String("@NUM", docNumber));
                }
            );
            return id;
        }

        public decimal GetMovementAmount(int moveId)
        {
            decimal amount = 0;
            this.RunInDataContext(
                delegate(DataContext ctx)
                {
                    amount = ctx.RunSqlGetScalar<decimal>("SELECT Amount FROM tblStockMovement WHERE StockMovementID=@MID", CommandParam.Int("@MID", moveId));
                }
            );
            return amount;
        }

        public void LoadMovesForTransferToInvoice(StockMovementTable tbl, IEnumerable<int> moveIDs)
        {
            string fldNames = DataUtility.CreateFieldString(tbl, string.Empty, ", ", true, false, true, true, true);
            string sql = string.Format("SELECT {0} FROM tblStockMovement", fldNames);
            // With null or empty moveIDs no WHERE clause is added, so every movement in the table
            // is loaded.
            if ((moveIDs != null) && (moveIDs.Count() > 0))
            {
                sql += string.Format(" WHERE StockMovementID IN ({0})", string.Join(", ", moveIDs));
            }
            this.RunInDataContext(
                delegate(DataContext ctx)
                {
                    ctx.FillTable(sql, tbl);
                }
            );
        }

        /// <summary>
        /// Every result gets StockPlaceID set to placeID, even rows matched only through
        /// TransStockPlaceID, so for a transfer into placeID both place fields equal placeID.
        /// StockMovementID, IsConsumTax and IsRecordOnly are read with Field&lt;T&gt; and must not
        /// be null, while the other columns go through DataUtility.ConvertField.
        /// </summary>
        public List<StockMovementConsInfo> LoadMovesForConsolidation(int placeID)
        {
            string sql = "SELECT StockMovementID, MovementKindCode, StockPlaceID, TransStockPlaceID, StockSupplyID, StockSupplySerialNumberID, IsConsumTax, IsRecordOnly, Amount " +
                "FROM tblStockMovement WHERE StockPlaceID=@PID OR TransStockPlaceID=@PID";
            DataTable tbl = new DataTable();
            this.RunInDataContext(
                delegate(DataContext ctx)
                {
                    ctx.FillTable(sql, tbl,
                        CommandParam.Int("@PID", placeID)
                        );
                }
            );
            List<StockMovementConsInfo> result = new List<StockMovementConsInfo>();
            result.AddRange(
                from r in tbl.AsEnumerable()
                select new StockMovementConsInfo
                {
                    StockMovementID = r.Field<int>("StockMovementID"),
                    MovementKindCode = DataUtility.ConvertField<string>(r, "MovementKindCode"),
                    StockPlaceID = placeID,
                    TransStockPlaceID = DataUtility.ConvertField<int>(r, "TransStockPlaceID"),
                    StockSupplyID = DataUtility.ConvertField<int>(r, "StockSupplyID"),
                    StockSupplySNID = DataUtility.ConvertField<int>(r, "StockSupplySerialNumberID"),
                    IsConsumTax = r.Field<bool>("IsConsumTax"),
                    IsRecordOnly = r.Field<bool>("IsRecordOnly"),
                    Amount = DataUtility.ConvertField<decimal>(r, "Amount")
                }
                );
            return result;
        }

        /// <summary>
        /// Fills the given table with the movements whose ServOrderID equals servOrderId, in a
        /// context of its own.
        /// </summary>
        public void LoadMovesForServOrder(StockMovementTable tbl, int servOrderId)
        {
            this.RunInDataContext(
                delegate(DataContext ctx)
                {
                    ctx.LoadEntityTable(tbl, tbl.colServOrderID, servOrderId);
                }
            );
        }
    }
}
