/*
 * Holds consumption rows identified by supply type and year, and its constructor registers the six
 * columns and the table name. UpdateSupplyTypeConsumption finds or creates the row for a supply
 * type and year, stores the amount and recomputes that row's hourly average.
 * UpdateAllSupplyTypeConsumption reruns the average for every row with one shared minute count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Accounts {
    public class AirplaneConsumptionTable : TypedEntityDataTable<AirplaneConsumptionRow> {

        public const string TABLE_NAME = "tblAirplaneConsumption";

        public readonly EntityDataColumnAutoIncrement colAirplaneConsumptionID = new EntityDataColumnAutoIncrement("AirplaneConsumptionID"); // klic
        public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(Int32));
        public readonly EntityDataColumn colStockSupplyTypeID = new EntityDataColumn("StockSupplyTypeID", typeof(Int32));
        public readonly EntityDataColumn colAmount = new EntityDataColumn("Amount", typeof(Decimal));
        public readonly EntityDataColumn colAvgConsumption = new EntityDataColumn("AvgConsumption", typeof(Decimal));
        public readonly EntityDataColumn colYear = new EntityDataColumn("Year", typeof(Int32)); // rok, ve kterem je dany PHMH. Toto je potreba, aby rrocni prehled byl presny

        public AirplaneConsumptionTable() {
            EntityDataColumn[] cols = new EntityDataColumn[] { 
                colAirplaneConsumptionID, colAirplaneID, colStockSupplyTypeID, colAmount, colAvgConsumption, colYear, 
            };
            this.Columns.AddRange(cols);
            this.TableName = TABLE_NAME;
        }

        public void UpdateSupplyTypeConsumption(int airplaneId, int supplyTypeId, decimal amount, int minutes, int year) {
            // The lookup matches supply type and year only, and the first match wins if several
            // exist. airplaneId is used only when a new row has to be created.
            var row = (from r in this.AsEnumerable().Cast<AirplaneConsumptionRow>()
                       where r.StockSupplyTypeID == supplyTypeId && r.Year == year
                       select r).FirstOrDefault();
            if(row == null) {
                row = this.NewRow() as AirplaneConsumptionRow;
                this.Rows.Add(row);
                row.AirplaneID = airplaneId;
                row.StockSupplyTypeID = supplyTypeId;
                row.Year = year;
            }
            // Amount is overwritten rather than accumulated. It must be set before
            // ComputeAvgConsumption, which divides it by the hours.
            row.Amount = amount;
            row.ComputeAvgConsumption(minutes);
        }

        /// <summary>
        /// Amounts stay unchanged. Every row gets the same minutes, so passing 0 sets every average
        /// to 0.
        /// </summary>
        public void UpdateAllSupplyTypeConsumption(int minutes) {
            var rows = from r in this.AsEnumerable().Cast<AirplaneConsumptionRow>() select r;
            foreach (var r in rows) {
                r.ComputeAvgConsumption(minutes);
            }
        }
        
    }
}
