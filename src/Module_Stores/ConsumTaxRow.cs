/*
 * Gives typed read and write access to one row of the consumption-tax table. Each property getter
 * reads through GetValue<T> with the matching column object held by the owning ConsumTaxTable, and
 * each setter stores the value through the DataRow indexer keyed by that same column. So every
 * column field used here must exist on the table, and the property types (int for the two IDs,
 * decimal for the amounts) match the column types the table declares.
 */
using System.Data;

using FO;
using FO.Data;

namespace FO.Module_Stores
{
    public class ConsumTaxRow : TypedDataRow<ConsumTaxTable>
    {
        /// <summary>
        /// Called by the DataTable row-creation path with the builder that path supplies, so these
        /// rows come from the table's NewRow rather than from direct construction.
        /// </summary>
        public ConsumTaxRow(DataRowBuilder bld) : base(bld) { }

        //Přístupové metody do sloupců
        public int RecordID { get { return this.GetValue<int>(this.TypedTable.colRecordID); } set { this[this.TypedTable.colRecordID] = value; } }
        public int StockSupplyID { get { return this.GetValue<int>(this.TypedTable.colStockSupplyID); } set { this[this.TypedTable.colStockSupplyID] = value; } }
        public decimal InitialState { get { return this.GetValue<decimal>(this.TypedTable.colInitialState); } set { this[this.TypedTable.colInitialState] = value; } }
        public decimal FinalState { get { return this.GetValue<decimal>(this.TypedTable.colFinalState); } set { this[this.TypedTable.colFinalState] = value; } }
        public decimal BoughtWithoutConsumTax { get { return this.GetValue<decimal>(this.TypedTable.colBoughtWithoutConsumTax); } set { this[this.TypedTable.colBoughtWithoutConsumTax] = value; } }
        /// <summary>
        /// Refueled holds the total, and RefueledAeiralWork and RefueledNoAerialWork hold its two
        /// parts: the A calculation computes the no-aerial-work part and derives the aerial-work
        /// part as the difference, and the B calculation does the reverse.
        /// </summary>
        public decimal Refueled { get { return this.GetValue<decimal>(this.TypedTable.colRefueled); } set { this[this.TypedTable.colRefueled] = value; } }
        public decimal RefueledAeiralWork { get { return this.GetValue<decimal>(this.TypedTable.colRefueledAeiralWork); } set { this[this.TypedTable.colRefueledAeiralWork] = value; } }
        public decimal RefueledNoAerialWork { get { return this.GetValue<decimal>(this.TypedTable.colRefueledNoAerialWork); } set { this[this.TypedTable.colRefueledNoAerialWork] = value; } }
        public decimal SoldWithoutConsumTax { get { return this.GetValue<decimal>(this.TypedTable.colSoldWithoutConsumTax); } set { this[this.TypedTable.colSoldWithoutConsumTax] = value; } }
        public decimal SoldWithConsumTax { get { return this.GetValue<decimal>(this.TypedTable.colSoldWithConsumTax); } set { this[this.TypedTable.colSoldWithConsumTax] = value; } }
        public decimal NoAerialWorkRecalc { get { return this.GetValue<decimal>(this.TypedTable.colNoAerialWorkRecalc); } set { this[this.TypedTable.colNoAerialWorkRecalc] = value; } }
        public decimal ConsumTaxTariff { get { return this.GetValue<decimal>(this.TypedTable.colConsumTaxTariff); } set { this[this.TypedTable.colConsumTaxTariff] = value; } }
        public decimal ConsumTaxAmount { get { return this.GetValue<decimal>(this.TypedTable.colConsumTaxAmount); } set { this[this.TypedTable.colConsumTaxAmount] = value; } }

    }
}
