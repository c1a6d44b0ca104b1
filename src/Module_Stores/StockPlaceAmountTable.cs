/*
 * Holds amount rows, with and without consumption tax, keyed by supply, serial number, place,
 * period code and a record-only flag, and keeps period-total rows derived from them. The place
 * type passed to the constructor fixes the amount column names, and every filter string reads
 * ColumnName, so queries follow either naming. RecomputeAllTotalAmounts drives the totals: it
 * removes existing total rows, then calls RecomputeTotalAmount for each supply and serial pair.
 * That method sums the non-total rows and hands the sums to SetTotalAmount, which creates, updates
 * or deletes the total row. The other methods query or summarize rows, and StockPlaceAmountRow
 * gives typed access to each column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;
using System.Data;
using FO.Gen;

namespace FO.Module_Stores
{
    /// <summary>
    /// Represents table of StockPlaceAmountTable.
    /// </summary>
    public class StockPlaceAmountTable : TypedEntityDataTable<StockPlaceAmountRow>
    {
		#region Constants
        
        /// <summary>
        /// The name of corresponding table in DB.
        /// </summary>
        public const string TABLE_NAME = "tblStockSupplyAmount";

		#endregion

        #region Fields

        /// <summary>
        /// Kept so that GetTableGruppedByStockSupply can build a copy with the same column names.
        /// </summary>
        private StockPlaceType _placeType;

        #endregion

        #region Public static methods

        /// <summary>
        /// Creates the new table and the new row. 
        /// </summary>
        public static StockPlaceAmountRow CreateNewTableAndRow(StockPlaceType placeType)
        {
            // NewRow applies the column defaults (amounts 0, IsRecordOnly false, IsPrimary true),
            // and the row is added to Rows before it is returned.
            StockPlaceAmountTable table = new StockPlaceAmountTable(placeType);
            StockPlaceAmountRow row = table.NewRow() as StockPlaceAmountRow;
            table.Rows.Add(row);
            return row;
        }

        #endregion

        #region Columns
        
        public readonly EntityDataColumnAutoIncrement colStockSupplyAmountID = new EntityDataColumnAutoIncrement("StockSupplyAmountID");
        public readonly EntityDataColumn colStockSupplyID = new EntityDataColumn("StockSupplyID", typeof(int));
        public readonly EntityDataColumn colStockSupplySerialNumberID = new EntityDataColumn("StockSupplySerialNumberID", typeof(int));
        public readonly EntityDataColumn colStockPlaceID = new EntityDataColumn("StockPlaceID", typeof(int));
		public readonly EntityDataColumn colPeriodCode = new EntityDataColumn("PeriodCode", typeof(string));
		public readonly EntityDataColumn colAmountWithConsumTax = new EntityDataColumn("AmountWithConsumTax", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colAmountWithoutConsumTax = new EntityDataColumn("AmountWithoutConsumTax", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colIsRecordOnly = new EntityDataColumn("IsRecordOnly", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colIsPrimary = new EntityDataColumn("IsPrimary", typeof(bool)) { DefaultValue = true };

        #endregion

        public StockPlaceAmountTable(StockPlaceType placeType)
        {
            _placeType = placeType;
            // Outside StoreRecordPlace, both amount columns get a Sum suffix; for example,
            // AmountWithConsumTax becomes AmountWithConsumTaxSum. The field initializers have
            // already created the columns, and the rename happens before AddRange. Typed row
            // properties go through the column objects, so they are unaffected by the rename.
            if (_placeType != StockPlaceType.StoreRecordPlace)
            {
                colAmountWithConsumTax.ColumnName += "Sum";
                colAmountWithoutConsumTax.ColumnName += "Sum";
            }
            DataColumn[] cols = new DataColumn[] { colStockSupplyAmountID, colStockSupplyID, colStockSupplySerialNumberID, colStockPlaceID, colPeriodCode,
                colAmountWithConsumTax, colAmountWithoutConsumTax, colIsRecordOnly, colIsPrimary };
            this.Columns.AddRange(cols);
            TableName = TABLE_NAME;
        }


        public StockPlaceType PlaceType
        {
            get { return _placeType; }
        }

        /// <summary>
        /// Returns the <see cref="DataView"/> with rows corresponding to the specified parent row.
        /// </summary>
        public DataView GetViewByRow(StockPlaceAmountRow row)
        {
            // Matches on the amount ID alone, and CurrentRows leaves out deleted rows.
            string filter = string.Format("{0}={1}", colStockSupplyAmountID.ColumnName, row.StockSupplyAmountID);
            DataView view = new DataView(this, filter, string.Empty, DataViewRowState.CurrentRows);
            return view;
        }

        /// <summary>
        /// Gets the quantity of serial numbers containt in specified position of stock or recordplace amount.
        /// </summary>
        public int GetSerialNumbersCount(StockPlaceAmountRow parentRow)
        {
            // Rows with serial ID 0 are left out, and place is not compared, so serial rows at
            // every place count. Example: rows for supply 4 with the same flag and period and
            // serial IDs 0, 11 and 12 give 2.
            int count = (from r in this.UndeletedRows().Cast<StockPlaceAmountRow>()
                         where r.StockSupplyID == parentRow.StockSupplyID &&
                               r.StockSupplySerialNumberID != 0 &&
                               r.IsRecordOnly == parentRow.IsRecordOnly &&
                               r.PeriodCode == parentRow.PeriodCode
                         select r).Count();

            return count;
        }
        
        /// <summary>
        /// Gets the total amount of corresponding supply without consumption tax.
        /// </summary>        
        public decimal GetSupplyAmountWithoutConsumTax(int supplyId, string periodCode)
        {
            // Sums across all places, serial numbers and both record-only flags. With no match,
            // the decimal Sum yields 0.
            decimal amount = (from r in this.UndeletedRows().Cast<StockPlaceAmountRow>()
                              where r.StockSupplyID == supplyId &&
                              r.PeriodCode == periodCode
                              select r.AmountWithoutConsumTax).Sum();
            return amount;
        }

        /// <summary>
        /// Gets the total amount of corresponding supply with consumption tax.
        /// </summary>
        public decimal GetSupplyAmountWithConsumTax(int supplyId, string periodCode)
        {
            // Same selection as GetSupplyAmountWithoutConsumTax, summing the taxed column instead.
            decimal amount = (from r in this.UndeletedRows().Cast<StockPlaceAmountRow>()
                              where r.StockSupplyID == supplyId &&
                              r.PeriodCode == periodCode
                              select r.AmountWithConsumTax).Sum();
            return amount;
        }

        /// <summary>
        /// Gets the supply identifier of the first primary amount.
        /// </summary>  
        public int GetDefaultSupplyId()
        {
            var sids = from r in this.UndeletedRows().Cast<StockPlaceAmountRow>()
                       where r.IsPrimary == true
                       select r.StockSupplyID;
            // Takes the first primary row in UndeletedRows order; when there is none,
            // FirstOrDefault gives 0.
            return sids.FirstOrDefault();
        }

        /// <summary>
        /// Indicates whether there is amount that refers to the specified supply, serial number and places
        /// and has the specified recordOnly and periodCode.
        /// </summary>
        /// <remarks>It is assumed that amountID means that this amount is exluded from check.</remarks>
        public bool AmountExists(int stockSupplyId, int serialNumberId, bool isRecordOnly, string periodCode, int exceptAmountId)
        {
            // The period code is escaped because it sits inside quotes. ISNULL maps a missing
            // serial number to 0, so serialNumberId 0 matches rows without one. Passing the ID of
            // the row being edited keeps it from matching itself; for example, checking amount 7
            // with exceptAmountId 7 finds only other rows with the same key.
            string filter = string.Format("{0}={1} AND {2}={3} AND {4}='{5}' AND {6}<>{7} AND ISNULL({8}, 0)={9}",
                colStockSupplyID.ColumnName, stockSupplyId, colIsRecordOnly.ColumnName, isRecordOnly,
                colPeriodCode.ColumnName, EscapeFilterValue(periodCode), colStockSupplyAmountID.ColumnName, exceptAmountId,
                colStockSupplySerialNumberID.ColumnName, serialNumberId);
            DataRow[] rows = this.Select(filter, string.Empty, DataViewRowState.CurrentRows);
            return rows.Length > 0;
        }

        public void RecomputeAllTotalAmounts()
        {
            // Total rows are removed first so that a supply and serial pair whose rows are all
            // gone loses its totals. SetTotalAmount then finds no existing total and creates each
            // one afresh.
            RemoveAllTotalAmounts();
            // The grouping is built in full on the first iteration, so total rows added by
            // SetTotalAmount inside the loop do not join the groups. Deleted rows are skipped,
            // including the totals just removed.
            var supplyIds = from row in this.Rows.Cast<StockPlaceAmountRow>()
                            where row.RowState != DataRowState.Deleted
                            group row by new { row.StockSupplyID, row.StockSupplySerialNumberID } into g
                            select g.Key;
            
            // Each supply and serial number gets two totals, one over record-only rows and one over
            // the rest; they are never mixed.
            foreach (var id in supplyIds)
            {
                RecomputeTotalAmount(id.StockSupplyID, id.StockSupplySerialNumberID, true);
                RecomputeTotalAmount(id.StockSupplyID, id.StockSupplySerialNumberID, false);
            }
        }

        /// <summary>
        /// Deletes the amount with the specified identifier.
        /// </summary>
        public void DeleteAmount(int amountId)
        {
            var rows = from r in this.UndeletedRows()
                       where r.Field<int>(colStockSupplyAmountID) == amountId
                       select r;
            
            // Only the first row with the ID is deleted, and an unknown ID does nothing.
            var row = rows.FirstOrDefault();
            if (row != null)
                row.Delete();
        }

        public void RecomputeTotalAmount(int supplyId, int serialNumberId, bool isRecordOnly)
        {
            // Only current rows outside the total period are summed, so an earlier total row for
            // the same supply is never counted into its own new total. A missing serial number
            // counts as 0, as in the data manager's totals.
            string filter = string.Format("{0}={1} AND {2}<>'{3}' AND {4}={5} AND ISNULL({6}, 0)={7}",
                colStockSupplyID.ColumnName, supplyId, colPeriodCode.ColumnName, TimePeriod.PeriodTotal.Code,
                colIsRecordOnly.ColumnName, isRecordOnly, colStockSupplySerialNumberID.ColumnName, serialNumberId);
            // Example: non-total rows of 100 and 50 with tax give a total of 150. If both sums are
            // 0, SetTotalAmount deletes the total row instead.
            var rows = (StockPlaceAmountRow[])this.Select(filter, string.Empty, DataViewRowState.CurrentRows);
            decimal amountWithConsumTax = rows.Sum(r => r.AmountWithConsumTax);
            decimal amountWithoutConsumTax = rows.Sum(r => r.AmountWithoutConsumTax);
            SetTotalAmount(supplyId, serialNumberId, isRecordOnly, amountWithConsumTax, amountWithoutConsumTax);
        }
        
        private void RemoveAllTotalAmounts()
        {
            // Delete marks loaded rows as Deleted and drops rows still in Added state from the
            // table, so later CurrentRows selects skip both.
            string filter = string.Format("{0}='{1}'", colPeriodCode.ColumnName, TimePeriod.PeriodTotal.Code);
            StockPlaceAmountRow[] rows = (StockPlaceAmountRow[])this.Select(filter, string.Empty, DataViewRowState.CurrentRows);
            foreach (var row in rows)
                row.Delete();
        }

        /// <summary>
        /// Sets the total amount row (new if does not exist) for the specified supply, serial number
        /// and recordOnly; deletes it when both amounts are zero.
        /// </summary>
        private void SetTotalAmount(int supplyId, int serialNumberId, bool isRecordOnly, decimal amountWithConsumTax, decimal amountWithoutConsumTax)
        {
            // Uses the same key as RecomputeTotalAmount but selects only the total period, so it
            // finds the total row to update.
            string filter = string.Format("{0}={1} AND {2}='{3}' AND {4}={5} AND ISNULL({6}, 0)={7}",
                colStockSupplyID.ColumnName, supplyId, colPeriodCode.ColumnName, TimePeriod.PeriodTotal.Code,
                colIsRecordOnly.ColumnName, isRecordOnly, colStockSupplySerialNumberID.ColumnName, serialNumberId);

            StockPlaceAmountRow totalAmountRow = null;
            StockPlaceAmountRow[] totalAmountRows = (StockPlaceAmountRow[])this.Select(filter, string.Empty, DataViewRowState.CurrentRows);
            // A zero total keeps no row: an existing one is deleted, and none is created.
            if (amountWithConsumTax == 0 && amountWithoutConsumTax == 0)
            {
                if (totalAmountRows.Length > 0)
                    totalAmountRows[0].Delete();
                return;
            }
            else if (totalAmountRows.Length == 0)
            {
                // The new row comes from the owning data set, so the table must belong to an
                // EntityStockPlace. Its key fields are filled here and its amounts below.
                totalAmountRow = ((EntityStockPlace)this.DataSet).AddNewRecordPlaceAmount();
                totalAmountRow.PeriodCode = TimePeriod.PeriodTotal.Code;
                totalAmountRow.StockSupplyID = supplyId;
                totalAmountRow.IsRecordOnly = isRecordOnly;
                totalAmountRow.StockSupplySerialNumberID = serialNumberId;
            }
            else
            {
                // If several total rows share the key, only the first is reused.
                totalAmountRow = totalAmountRows[0];
            }
            totalAmountRow.AmountWithConsumTax = amountWithConsumTax;
            totalAmountRow.AmountWithoutConsumTax = amountWithoutConsumTax;
        }

        /// <summary>
        /// Creates and fills new table with StockPlaceAmount records where StockPlaceID == 0, StockSupplySerialNumberID == 0
        /// and the amounts are summed per StockSupplyID, IsRecordOnly and PeriodCode.
        /// </summary>
        public StockPlaceAmountTable GetTableGruppedByStockSupply()
        {
            // Built with the same place type, so its amount columns carry the same names as this
            // table's.
            StockPlaceAmountTable table = new StockPlaceAmountTable(_placeType);

            var grouped = from r in this.UndeletedRows().Cast<StockPlaceAmountRow>()
                          group r by new { r.StockSupplyID, r.IsRecordOnly, r.PeriodCode }
                              into g
                              select new
                              {
                                  // Each grouped row keeps the smallest amount ID of its group.
                                  // Example: rows 5 and 9 for supply 3 with the same flag and
                                  // period, with taxed amounts 10 and 20, become one row with ID 5
                                  // and amount 30.
                                  StockSupplyAmountID = g.Min(r => r.StockSupplyAmountID), //referential consistancy (hack)
                                  StockSupplyID = g.Key.StockSupplyID,
                                  IsRecordOnly = g.Key.IsRecordOnly,
                                  PeriodCode = g.Key.PeriodCode,
                                  AmountWithConsumTax = g.Sum(r => r.AmountWithConsumTax),
                                  AmountWithoutConsumTax = g.Sum(r => r.AmountWithoutConsumTax)
                              };

            foreach (var v in grouped)
            {
                var row = table.NewRow() as StockPlaceAmountRow;
                // The row is added before its fields are set. The assignments below replace the
                // auto-increment ID and the defaults, while IsPrimary keeps its default of true.
                table.Rows.Add(row);
                row.StockSupplyAmountID = v.StockSupplyAmountID;
                row.StockPlaceID = 0;
                row.StockSupplyID = v.StockSupplyID;
                row.StockSupplySerialNumberID = 0;
                row.IsRecordOnly = v.IsRecordOnly;
                row.PeriodCode = v.PeriodCode;
                row.AmountWithConsumTax = v.AmountWithConsumTax;
                row.AmountWithoutConsumTax = v.AmountWithoutConsumTax;
            }
            return table;
        }

        public DataView GetStockSupplyView(StockPlaceAmountRow parentRow)
        {
            var view = new DataView(this);
            // Covers every place and serial number of the parent's supply for its period and
            // record-only flag. A new DataView shows only current rows, so deleted ones are left
            // out.
            view.RowFilter = string.Format("{0}={1} AND {2}='{3}' AND {4}={5}",
                colStockSupplyID.ColumnName, parentRow.StockSupplyID,
                colPeriodCode.ColumnName, EscapeFilterValue(parentRow.PeriodCode),
                colIsRecordOnly.ColumnName, parentRow.IsRecordOnly);
            return view;
        }

        /// <summary>
        /// Escapes a string value for use inside a quoted filter expression literal.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            // Filter expressions escape a quote by doubling it; for example, O'K becomes O''K. A
            // null value stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }


    /// <summary>
    /// Typed access to one table row. Each property reads and writes through the owning table's
    /// column objects, so it follows the renamed amount columns.
    /// </summary>
    public class StockPlaceAmountRow : TypedDataRow<StockPlaceAmountTable>
    {
        #region Constructors

        public StockPlaceAmountRow(System.Data.DataRowBuilder bld)
            : base(bld)
        {
        }
        
        #endregion

        #region Properties
        
        public int StockSupplyAmountID
        {
            get { return GetValue<int>(TypedTable.colStockSupplyAmountID); }
            set { this[TypedTable.colStockSupplyAmountID] = value; }
        }

        public int StockSupplyID
        {
            get { return GetValue<int>(TypedTable.colStockSupplyID); }
            set { this[TypedTable.colStockSupplyID] = value; }
        }

        public int StockSupplySerialNumberID
        {
            get { return GetValue<int>(TypedTable.colStockSupplySerialNumberID); }
            set { this[TypedTable.colStockSupplySerialNumberID] = value; }
        }

        public int StockPlaceID
        {
            get { return GetValue<int>(TypedTable.colStockPlaceID); }
            set { this[TypedTable.colStockPlaceID] = value; }
        }

        public string PeriodCode
        {
            get { return GetValue<string>(TypedTable.colPeriodCode); }
            set { this[TypedTable.colPeriodCode] = value; }
        }

        public decimal AmountWithConsumTax
        {
            get { return GetValue<decimal>(TypedTable.colAmountWithConsumTax); }
            set { this[TypedTable.colAmountWithConsumTax] = value; }
        }

        public decimal AmountWithoutConsumTax
        {
            get { return GetValue<decimal>(TypedTable.colAmountWithoutConsumTax); }
            set { this[TypedTable.colAmountWithoutConsumTax] = value; }
        }

        public bool IsRecordOnly
        {
            get { return GetValue<bool>(TypedTable.colIsRecordOnly); }
            set { this[TypedTable.colIsRecordOnly] = value; }
        }

        public bool IsPrimary
        {
            get { return GetValue<bool>(TypedTable.colIsPrimary); }
            set { this[TypedTable.colIsPrimary] = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the amount with consumption tax or not.
        /// </summary>
        public void SetAmount(decimal amount, bool isConsumTax)
        {
            // Chooses the taxed or untaxed column and leaves the other amount unchanged.
            if (isConsumTax)
                AmountWithConsumTax = amount;
            else
                AmountWithoutConsumTax = amount;
        }

        #endregion
    }
}
