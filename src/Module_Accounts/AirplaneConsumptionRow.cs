/*
 * Typed row for one consumption record. Each property reads its column with GetValue and writes
 * through the row indexer, using the column objects held by the owning AirplaneConsumptionTable.
 * ComputeAvgConsumption derives the stored average from Amount and a minute count.
 */
using System;
using System.Data;
using FO.Data;
using System.Linq.Expressions;

namespace FO.Module_Accounts {
    public class AirplaneConsumptionRow : TypedDataRow<AirplaneConsumptionTable> {

        /// <summary>
        /// Number of decimal places kept in AvgConsumption after rounding.
        /// </summary>
        public const int AVG_CONSUMPTION_DECIMALS = 3;

        public AirplaneConsumptionRow(DataRowBuilder bld) : base(bld) { }

        public int AirplaneConsumptionID {
            get { return this.GetValue<int>(this.TypedTable.colAirplaneConsumptionID); }
            set { this[this.TypedTable.colAirplaneConsumptionID] = value; }
        }

        public int AirplaneID {
            get { return this.GetValue<int>(this.TypedTable.colAirplaneID); }
            set { this[this.TypedTable.colAirplaneID] = value; }
        }

        public int StockSupplyTypeID {
            get { return this.GetValue<int>(this.TypedTable.colStockSupplyTypeID); }
            set { this[this.TypedTable.colStockSupplyTypeID] = value; }
        }


        public decimal Amount {
            get { return this.GetValue<decimal>(this.TypedTable.colAmount); }
            set { this[this.TypedTable.colAmount] = value; }
        }

        public decimal AvgConsumption {
            get { return this.GetValue<decimal>(this.TypedTable.colAvgConsumption); }
            set { this[this.TypedTable.colAvgConsumption] = value; }
        }

        public int Year {
            get { return this.GetValue<int>(this.TypedTable.colYear); }
            set { this[this.TypedTable.colYear] = value; }
        }

        public void ComputeAvgConsumption(int minutes) {
            // The 60M literal makes this a decimal division, so fractions of an hour survive,
            // whereas int division would truncate 90 minutes to 1.
            decimal div = minutes / 60M; // 210 min = 3,5 hodiny;

            decimal res = 0;
            // Zero or negative minutes leave the average at 0 instead of dividing by zero.
            if (div > 0) {
                res = this.Amount / div;
            }
            // Example: Amount 10 over 180 minutes gives 10/3 = 3.3333…, stored as 3.333, while a
            // midpoint such as 1.2345 rounds to 1.235.
            this.AvgConsumption = decimal.Round(res, AVG_CONSUMPTION_DECIMALS, MidpointRounding.AwayFromZero);
        }

    }
}
