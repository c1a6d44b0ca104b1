/*
 * Gives typed access to one row of StockSupplySerialNumberTable. Each property getter reads
 * through GetValue<T> with the column object exposed by the owning table. Each setter writes
 * through the DataRow indexer keyed by that column, so the DataTable's column change events and
 * row-state tracking apply to every assignment.
 */
using System;
using System.Data;

using FO;
using FO.Data;

namespace FO.Module_Stores
{
    public class StockSupplySerialNumberRow : FO.Data.TypedDataRow<StockSupplySerialNumberTable>
    {
        /// <summary>
        /// Invoked by the table's row-creation path with a framework-supplied DataRowBuilder; rows
        /// are obtained from the table and not constructed directly.
        /// </summary>
        public StockSupplySerialNumberRow(DataRowBuilder bld) : base(bld) { }

        //Přístupové metody do sloupců
        public int StockSupplySerialNumberID { get { return this.GetValue<int>(this.TypedTable.colStockSupplySerialNumberID); } set { this[this.TypedTable.colStockSupplySerialNumberID] = value; } }
        public int StockSupplyID { get { return this.GetValue<int>(this.TypedTable.colStockSupplyID); } set { this[this.TypedTable.colStockSupplyID] = value; } }
        /// <summary>
        /// String properties pass values through unchanged in both directions; this row class does
        /// no trimming or length checking.
        /// </summary>
        public string RegistrationNumber { get { return this.GetValue<string>(this.TypedTable.colRegistrationNumber); } set { this[this.TypedTable.colRegistrationNumber] = value; } }
        public string PartNumber { get { return this.GetValue<string>(this.TypedTable.colPartNumber); } set { this[this.TypedTable.colPartNumber] = value; } }
        public string SerialNumber { get { return this.GetValue<string>(this.TypedTable.colSerialNumber); } set { this[this.TypedTable.colSerialNumber] = value; } }
        public string Norm { get { return this.GetValue<string>(this.TypedTable.colNorm); } set { this[this.TypedTable.colNorm] = value; } }
        public string Manufacturer { get { return this.GetValue<string>(this.TypedTable.colManufacturer); } set { this[this.TypedTable.colManufacturer] = value; } }
        public string ManufacturerNumber { get { return this.GetValue<string>(this.TypedTable.colManufacturerNumber); } set { this[this.TypedTable.colManufacturerNumber] = value; } }
        /// <summary>
        /// Setters box the value and hand it to the DataRow indexer, which converts it to the
        /// column's declared type or throws if it cannot.
        /// </summary>
        public DateTime ExpirationDate { get { return this.GetValue<DateTime>(this.TypedTable.colExpirationDate); } set { this[this.TypedTable.colExpirationDate] = value; } }
        public string Type { get { return this.GetValue<string>(this.TypedTable.colType); } set { this[this.TypedTable.colType] = value; } }
        public decimal PurchasePrice { get { return this.GetValue<decimal>(this.TypedTable.colPurchasePrice); } set { this[this.TypedTable.colPurchasePrice] = value; } }
        public decimal SellingPrice { get { return this.GetValue<decimal>(this.TypedTable.colSellingPrice); } set { this[this.TypedTable.colSellingPrice] = value; } }
        /// <summary>
        /// These five int ID properties store plain integers, and nothing in this class checks that
        /// they refer to existing records.
        /// </summary>
        public int AirplaneID { get { return this.GetValue<int>(this.TypedTable.colAirplaneID); } set { this[this.TypedTable.colAirplaneID] = value; } }
        public int AggregateKindID { get { return this.GetValue<int>(this.TypedTable.colAggregateKindID); } set { this[this.TypedTable.colAggregateKindID] = value; } }
        public int AirplaneTypeID { get { return this.GetValue<int>(this.TypedTable.colAirplaneTypeID); } set { this[this.TypedTable.colAirplaneTypeID] = value; } }
        public int EngineTypeID { get { return this.GetValue<int>(this.TypedTable.colEngineTypeID); } set { this[this.TypedTable.colEngineTypeID] = value; } }
        public int PropellerTypeID { get { return this.GetValue<int>(this.TypedTable.colPropellerTypeID); } set { this[this.TypedTable.colPropellerTypeID] = value; } }
        /// <summary>
        /// DateFrom and DateTo are stored independently, and this class does not require DateFrom
        /// to precede DateTo.
        /// </summary>
        public DateTime DateFrom { get { return this.GetValue<DateTime>(this.TypedTable.colDateFrom); } set { this[this.TypedTable.colDateFrom] = value; } }
        public DateTime DateTo { get { return this.GetValue<DateTime>(this.TypedTable.colDateTo); } set { this[this.TypedTable.colDateTo] = value; } }

    }
}
