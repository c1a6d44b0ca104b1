/*
 * Defines the typed DataTable named by TABLE_NAME and gives it two aggregates over its rows. Its
 * thirteen value columns are instance fields, and the constructor adds them in a fixed order
 * followed by the standard audit columns. The two summing methods each total over every row. Rows
 * are read as ConsumTaxRow, whose properties use these same column objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO;
using FO.Data;

namespace FO.Module_Stores
{
    /// <summary>
    /// Tabulka pro NASTAVENÍ PARAMETRŮ SLEDOVÁNÍ SPOTŘEBNÍ DANĚ U LETECKÉHO BENZÍNU  ([Stock]-lef AddOn)
    /// </summary>
    public class ConsumTaxTable : TypedEntityDataTable<ConsumTaxRow>
    {
        #region Shared members

        public const string TABLE_NAME = "tblStockConsumTax";

        #endregion

        #region Constructing
        /// <summary>
        /// Vytvoření sloupců
        /// </summary>
        public ConsumTaxTable()
        {
            // Field initializers run before this constructor body, so every column object already
            // exists here; the array order sets the column ordinals.
            this.Columns.AddRange(new EntityDataColumn[] {
				colRecordID,
                colStockSupplyID,
                colInitialState,
                colFinalState,
                colBoughtWithoutConsumTax,
                colRefueled,
                colRefueledAeiralWork,
                colRefueledNoAerialWork,
                colSoldWithoutConsumTax,
                colSoldWithConsumTax,
                colNoAerialWorkRecalc,
                colConsumTaxTariff,
                colConsumTaxAmount
				});
            // Audit columns are appended after the thirteen value columns, so they follow them in
            // ordinal order.
            EntityDataTableStdColumns.AddAuditColumns(this);

            this.TableName = ConsumTaxTable.TABLE_NAME;
        }
        #endregion

        #region Column definitions

        /// <summary>
        /// Columns are per-instance readonly fields because a DataColumn can belong to only one
        /// table; each ConsumTaxTable instance gets its own set, and ConsumTaxRow reaches them
        /// through its table.
        /// </summary>
        public readonly EntityDataColumn colRecordID = new EntityDataColumn("RecordID", typeof(System.Int32));
        public readonly EntityDataColumn colStockSupplyID = new EntityDataColumn("StockSupplyID", typeof(System.Int32));
        public readonly EntityDataColumn colInitialState = new EntityDataColumn("InitialState", typeof(System.Decimal));
        public readonly EntityDataColumn colFinalState = new EntityDataColumn("FinalState", typeof(System.Decimal));
        public readonly EntityDataColumn colBoughtWithoutConsumTax = new EntityDataColumn("BoughtWithoutConsumTax", typeof(System.Decimal));
        public readonly EntityDataColumn colRefueled = new EntityDataColumn("Refueled", typeof(System.Decimal));
        public readonly EntityDataColumn colRefueledAeiralWork = new EntityDataColumn("RefueledAeiralWork", typeof(System.Decimal));
        public readonly EntityDataColumn colRefueledNoAerialWork = new EntityDataColumn("RefueledNoAerialWork", typeof(System.Decimal));
        public readonly EntityDataColumn colSoldWithoutConsumTax = new EntityDataColumn("SoldWithoutConsumTax", typeof(System.Decimal));
        public readonly EntityDataColumn colSoldWithConsumTax = new EntityDataColumn("SoldWithConsumTax", typeof(System.Decimal));
        public readonly EntityDataColumn colNoAerialWorkRecalc = new EntityDataColumn("NoAerialWorkRecalc", typeof(System.Decimal));
        public readonly EntityDataColumn colConsumTaxTariff = new EntityDataColumn("ConsumTaxTariff", typeof(System.Decimal));
        public readonly EntityDataColumn colConsumTaxAmount = new EntityDataColumn("ConsumTaxAmount", typeof(System.Decimal));

        #endregion

        #region Public methods

        /// <summary>
        /// Součet řádku 59
        /// </summary>
        /// <returns></returns>
        public decimal GetNoAerialAmountSum()
        {
            // Adds RefueledNoAerialWork and SoldWithConsumTax for each row and totals the results:
            // rows (100, 20) and (30, 0) give 150, and an empty table gives 0. Every row must be a
            // ConsumTaxRow, or Cast throws.
            decimal total = this.AsEnumerable().Cast<ConsumTaxRow>().Select(r => r.RefueledNoAerialWork + r.SoldWithConsumTax).Sum();
            return total;
        }

        /// <summary>
        /// Suma přes [ConsumTaxRow.ConsumTaxAmount]
        /// </summary>
        /// <returns></returns>
        public decimal GetConsumTaxSum()
        {
            // Totals ConsumTaxAmount over all rows: rows holding 330 and 99 give 429, and an empty
            // table gives 0.
            decimal total = this.AsEnumerable().Cast<ConsumTaxRow>().Select(r => r.ConsumTaxAmount).Sum();
            return total;
        }

        #endregion
    }
}
