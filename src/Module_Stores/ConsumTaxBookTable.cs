/*
 * Defines a typed data table for the rows of tblStockConsumTaxBook and a matching row type that
 * exposes each column as a typed property. The table holds one column object per field, adds them
 * to Columns in a fixed order in its constructor, and sets the table name. Each row property reads
 * through GetValue<T> on the table's column field and writes through the row indexer, so both
 * types must keep the same set of column fields. SetComputedCols switches the IsComputed flag for
 * the same seven columns that start with it set. FixNullValues puts zero into missing average
 * consumption, which ComputeFuelConsumption later multiplies to fill FuelConsumption.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using FO.Data;

namespace FO.Module_Stores {
    public class ConsumTaxBookTable : TypedEntityDataTable<ConsumTaxBookRow> {

        public const string TABLE_NAME = "tblStockConsumTaxBook";

        /// <summary>
        /// Auto-incrementing record key, flagged IsComputed from the start like the other six
        /// columns toggled by SetComputedCols.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colCTRecordID = new EntityDataColumnAutoIncrement("CTRecordID") { IsComputed = true };
        public readonly EntityDataColumn colRecordID = new EntityDataColumn("RecordID", typeof(int));
        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string));
        public readonly EntityDataColumn colFlightDate = new EntityDataColumn("FlightDate", typeof(DateTime));
        public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(int));
        public readonly EntityDataColumn colAirplaneAccountID = new EntityDataColumn("AirplaneAccountID", typeof(int)) { IsComputed = true };
        public readonly EntityDataColumn colRegistration = new EntityDataColumn("Registration", typeof(string));
        public readonly EntityDataColumn colPilot1Name = new EntityDataColumn("Pilot1Name", typeof(string));
        public readonly EntityDataColumn colPilot2Name = new EntityDataColumn("Pilot2Name", typeof(string));
        public readonly EntityDataColumn colFlightType = new EntityDataColumn("FlightType", typeof(string));
        public readonly EntityDataColumn colATE = new EntityDataColumn("ATE", typeof(int));
        public readonly EntityDataColumn colFuelStockSupplyID = new EntityDataColumn("FuelStockSupplyID", typeof(int));
        /// <summary>
        /// DefaultValue 0 only covers rows created in this table; rows filled with a null value
        /// keep it until FixNullValues replaces it.
        /// </summary>
        public readonly EntityDataColumn colAvgFuelConsumption = new EntityDataColumn("AvgFuelConsumption", typeof(decimal)) { IsComputed = true, DefaultValue = 0 };
        public readonly EntityDataColumn colFuelConsumption = new EntityDataColumn("FuelConsumption", typeof(decimal)) { IsComputed = true };
        public readonly EntityDataColumn colAirplaneStockSupplyID = new EntityDataColumn("AirplaneStockSupplyID", typeof(int)) { IsComputed = true };
        public readonly EntityDataColumn colStockSupplyID = new EntityDataColumn("StockSupplyID", typeof(int)) { IsComputed = true };
        public readonly EntityDataColumn colWA = new EntityDataColumn("WA", typeof(string)) { IsComputed = true };
        public readonly EntityDataColumn colATD = new EntityDataColumn("ATD", typeof(DateTime));
        public readonly EntityDataColumn colATA = new EntityDataColumn("ATA", typeof(DateTime));
        public readonly EntityDataColumn colTakeoffPlace = new EntityDataColumn("TakeoffPlace", typeof(string));
        public readonly EntityDataColumn colLandingPlace = new EntityDataColumn("LandingPlace", typeof(string));

        public ConsumTaxBookTable() {
            DataColumn[] cols = new DataColumn[] { 
                this.colCTRecordID,
                this.colRecordID,
                this.colDocNumber,
                this.colFlightDate,
                this.colAirplaneID,
                this.colAirplaneAccountID,
                this.colRegistration,
                this.colPilot1Name,
                this.colPilot2Name,
                this.colFlightType,
                this.colATE,
                this.colFuelStockSupplyID,
                this.colAvgFuelConsumption,
                this.colFuelConsumption,
                this.colAirplaneStockSupplyID,
                this.colStockSupplyID,
                this.colWA,
                this.colATD,
                this.colATA,
                this.colTakeoffPlace,
                this.colLandingPlace
            };
            // AddRange gives the columns their ordinals in the order of this array, so a new
            // column must be added both here and as a field.
            this.Columns.AddRange(cols);
            this.TableName = ConsumTaxBookTable.TABLE_NAME;
        }

        /// <summary>
        /// Sets or clears IsComputed for exactly the seven columns created with IsComputed = true;
        /// colFuelStockSupplyID and the other plain columns are not touched, so a new computed
        /// column must be added here too to be switched with the rest.
        /// </summary>
        public void SetComputedCols(bool isComputed) {
            this.colCTRecordID.IsComputed = isComputed;
            this.colAirplaneAccountID.IsComputed = isComputed;
            this.colAvgFuelConsumption.IsComputed = isComputed;
            this.colFuelConsumption.IsComputed = isComputed;
            this.colStockSupplyID.IsComputed = isComputed;
            this.colWA.IsComputed = isComputed;
            this.colAirplaneStockSupplyID.IsComputed = isComputed;
        }

        /// <summary>
        /// Walks every row and sets AvgFuelConsumption to 0 wherever it holds null or DBNull,
        /// leaving other columns and non-empty values unchanged.
        /// </summary>
        public void FixNullValues() {
            foreach (DataRow row in this.Rows) {
                // Deleted rows are skipped because reading the current value of a deleted DataRow
                // throws.
                if (row.RowState != DataRowState.Deleted) {
                    // Both null and DBNull.Value are treated as missing, so either kind of empty
                    // cell becomes 0.
                    if (row[this.colAvgFuelConsumption] == null || row[this.colAvgFuelConsumption] == DBNull.Value) {
                        row[this.colAvgFuelConsumption] = 0;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Typed row over ConsumTaxBookTable; every property goes through TypedTable to reach the
    /// column objects declared on the table.
    /// </summary>
    public class ConsumTaxBookRow : TypedDataRow<ConsumTaxBookTable> {

        /// <summary>
        /// Takes the DataRowBuilder that DataTable passes when it creates a row and hands it
        /// straight to the base row.
        /// </summary>
        public ConsumTaxBookRow(DataRowBuilder bld) : base(bld) {
        }

        public int CTRecordID {
            get { return this.GetValue<int>(this.TypedTable.colCTRecordID); }
            set { this[this.TypedTable.colCTRecordID] = value; }
        }

        public int RecordID {
            get { return this.GetValue<int>(this.TypedTable.colRecordID); }
            set { this[this.TypedTable.colRecordID] = value; }
        }

        public string DocNumber {
            get { return this.GetValue<string>(this.TypedTable.colDocNumber); }
            set { this[this.TypedTable.colDocNumber] = value; }
        }

        public DateTime FlightDate {
            get { return this.GetValue<DateTime>(this.TypedTable.colFlightDate); }
            set { this[this.TypedTable.colFlightDate] = value; }
        }

        public int AirplaneID {
            get { return this.GetValue<int>(this.TypedTable.colAirplaneID); }
            set { this[this.TypedTable.colAirplaneID] = value; }
        }

        public int AirplaneAccountID {
            get { return this.GetValue<int>(this.TypedTable.colAirplaneAccountID); }
            set { this[this.TypedTable.colAirplaneAccountID] = value; }
        }

        public string Registration {
            get { return this.GetValue<string>(this.TypedTable.colRegistration); }
            set { this[this.TypedTable.colRegistration] = value; }
        }

        public string Pilot1Name {
            get { return this.GetValue<string>(this.TypedTable.colPilot1Name); }
            set { this[this.TypedTable.colPilot1Name] = value; }
        }

        public string Pilot2Name {
            get { return this.GetValue<string>(this.TypedTable.colPilot2Name); }
            set { this[this.TypedTable.colPilot2Name] = value; }
        }

        public string FlightType {
            get { return this.GetValue<string>(this.TypedTable.colFlightType); }
            set { this[this.TypedTable.colFlightType] = value; }
        }

        /// <summary>
        /// ComputeFuelConsumption treats this value as minutes and divides it by 60 to get hours.
        /// </summary>
        public int ATE {
            get { return this.GetValue<int>(this.TypedTable.colATE); }
            set { this[this.TypedTable.colATE] = value; }
        }

        /// <summary>
        /// Used as a per-hour rate in ComputeFuelConsumption; FixNullValues or the column default
        /// keeps it at 0 rather than empty.
        /// </summary>
        public decimal AvgFuelConsumption {
            get { return this.GetValue<decimal>(this.TypedTable.colAvgFuelConsumption); }
            set { this[this.TypedTable.colAvgFuelConsumption] = value; }
        }

        /// <summary>
        /// Filled by ComputeFuelConsumption from ATE, AvgFuelConsumption and a coefficient.
        /// </summary>
        public decimal FuelConsumption {
            get { return this.GetValue<decimal>(this.TypedTable.colFuelConsumption); }
            set { this[this.TypedTable.colFuelConsumption] = value; }
        }

        public int FuelStockSupplyID {
            get { return this.GetValue<int>(this.TypedTable.colFuelStockSupplyID); }
            set { this[this.TypedTable.colFuelStockSupplyID] = value; }
        }

        public int AirplaneStockSupplyID {
            get { return this.GetValue<int>(this.TypedTable.colAirplaneStockSupplyID); }
            set { this[this.TypedTable.colAirplaneStockSupplyID] = value; }
        }

        public int StockSupplyID {
            get { return this.GetValue<int>(this.TypedTable.colStockSupplyID); }
            set { this[this.TypedTable.colStockSupplyID] = value; }
        }

        public string WA {
            get { return this.GetValue<string>(this.TypedTable.colWA); }
            set { this[this.TypedTable.colWA] = value; }
        }

        public DateTime ATD {
            get { return this.GetValue<DateTime>(this.TypedTable.colATD); }
            set { this[this.TypedTable.colATD] = value; }
        }

        public DateTime ATA {
            get { return this.GetValue<DateTime>(this.TypedTable.colATA); }
            set { this[this.TypedTable.colATA] = value; }
        }

        public string TakeoffPlace {
            get { return this.GetValue<string>(this.TypedTable.colTakeoffPlace); }
            set { this[this.TypedTable.colTakeoffPlace] = value; }
        }

        public string LandingPlace {
            get { return this.GetValue<string>(this.TypedTable.colLandingPlace); }
            set { this[this.TypedTable.colLandingPlace] = value; }
        }

        /// <summary>
        /// Computes fuel used as flight hours times average consumption times coef and stores it in
        /// FuelConsumption. For ATE = 90, AvgFuelConsumption = 200 and coef = 1.1, hours are 90 /
        /// 60 = 1.5 and the result is 1.5 × 200 × 1.1 = 330.
        /// </summary>
        public void ComputeFuelConsumption(decimal coef) {
            // ATE is cast to decimal before dividing so minutes keep their fraction; integer
            // division would turn 90 / 60 into 1 instead of 1.5.
            decimal ate_h = (decimal)this.ATE / 60.0m;
            this.FuelConsumption = ate_h * this.AvgFuelConsumption * coef;
        }

    }

}
