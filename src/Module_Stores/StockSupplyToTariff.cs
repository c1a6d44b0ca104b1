/*
 * Defines the tariff child table of a stock supply and its typed row. Each row links a tariff code
 * and an amount to the parent supply through StockSupplyID, and new rows default to primary with
 * an amount of 0. Validate reports one business error when a row that is not deleted lacks a
 * tariff code. The lookup methods filter rows with DataTable.Select, which by default skips
 * deleted rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq;

using System.Data;
using FO.Data;

namespace FO.Module_Stores
{
    /// <summary>
    /// tblStockSupplyToTariff.
    /// </summary>
    public class StockSupplyToTariff : TypedEntityDataTable<StockSupplyTariffRow>
    {
        private const string TABLE_NAME = "tblStockSupplyToTariff";

        public readonly EntityDataColumnAutoIncrement colStockSupplyToTariffID = new EntityDataColumnAutoIncrement("StockSupplyToTariffID");
        public readonly EntityDataColumn colTariffCode = new EntityDataColumn("TariffCode", typeof(string));
        /// <summary>
        /// StockSupplyID is the child key of the SupplyToTariff relation, and unlike the other
        /// columns it is flagged with Copy = false.
        /// </summary>
        public readonly EntityDataColumn colStockSupplyID = new EntityDataColumn("StockSupplyID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colAmount = new EntityDataColumn("Amount", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colIsPrimary = new EntityDataColumn("IsPrimary", typeof(bool)) { DefaultValue = true };


        /// <summary>
        /// Contructor
        /// </summary>
        public StockSupplyToTariff()
        {
            this.Columns.AddRange(new EntityDataColumn[] { 
                colStockSupplyToTariffID, 
                colTariffCode, 
                colStockSupplyID, 
                colAmount,
                colIsPrimary                
            });

            this.TableName = TABLE_NAME;
        }

        /// <summary>
        /// Validate
        /// </summary>
        public override void Validate()
        {
            // Deleted rows are skipped because their values can no longer be read. The loop stops
            // at the first row without a code, so each call adds at most one err_setTariff.
            foreach (StockSupplyTariffRow row in this.Rows)
                if (row.RowState != DataRowState.Deleted && string.IsNullOrEmpty(row.TariffCode))
                {
                    // The error is recorded only when the table belongs to an EntityDataSet;
                    // otherwise nothing is reported.
                    EntityDataSet ds = this.DataSet as EntityDataSet;
                    if (ds != null)
                        ds.BusinessErrors.Add("err_setTariff");
                    break;
                }
        }

        public StockSupplyTariffRow SelectFirstIsPrimaryRow()
        {
            // The filter becomes IsPrimary=true; the first current row that matches is returned,
            // or null when there is none.
            string filter = string.Format("{0}=true", colIsPrimary.ColumnName);
            StockSupplyTariffRow[] rows = (StockSupplyTariffRow[])this.Select(filter);
            if (rows.Length > 0)
                return rows[0];
            return null;
        }

        public bool ContainsTariff(string tariffCode)
        {
            // A null code is treated as an empty string, and single quotes are doubled for the
            // filter expression, so code A'B becomes TariffCode='A''B'.
            string filter = string.Format("{0}='{1}'", colTariffCode.ColumnName, (tariffCode ?? string.Empty).Replace("'", "''"));
            DataRow[] filteredRows = this.Select(filter);
            return filteredRows.Length > 0;
        }

        public StockSupplyTariffRow GetTariff(string tariffCode)
        {
            // Uses the same escaped filter as ContainsTariff and returns the first matching
            // current row, or null.
            string filter = string.Format("{0}='{1}'", colTariffCode.ColumnName, (tariffCode ?? string.Empty).Replace("'", "''"));
            DataRow[] filteredRows = this.Select(filter);
            if (filteredRows.Length > 0)
                return (StockSupplyTariffRow)filteredRows[0];
            return null;
        }
    }

    /// <summary>
    /// Typed row of the tariff table; each property reads and writes its column through TypedTable.
    /// </summary>
    public class StockSupplyTariffRow : TypedDataRow<StockSupplyToTariff>
    {


        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="bld"></param>
        public StockSupplyTariffRow(DataRowBuilder bld)
            : base(bld)
        {
        }

        public int StockSupplyToTariffID
        {
            get { return GetValue<int>(TypedTable.colStockSupplyToTariffID); }
            set { this[TypedTable.colStockSupplyToTariffID] = value; }
        }

        public string TariffCode
        {
            get { return GetValue<string>(TypedTable.colTariffCode); }
            set { this[TypedTable.colTariffCode] = value; }
        }

        public int StockSupplyID
        {
            get { return GetValue<int>(TypedTable.colStockSupplyID); }
            set { this[TypedTable.colStockSupplyID] = value; }
        }

        public decimal Amount
        {
            get { return GetValue<decimal>(TypedTable.colAmount); }
            set { this[TypedTable.colAmount] = value; }
        }

        public bool IsPrimary
        {
            get { return GetValue<bool>(TypedTable.colIsPrimary); }
            set { this[TypedTable.colIsPrimary] = value; }
        }

    }
}
