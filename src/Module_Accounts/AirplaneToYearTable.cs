/*
 * Holds per-year counters for airplanes: each row pairs an AirplaneID with a Year and carries
 * time, take-off, cycle and aerobatic-time totals that start at 0. GetOnlyPartialsYears gives a
 * filtered view that leaves out the rows whose Year is -1.
 */
using System.Collections.Generic;
using System.Data;

namespace FO.Module_Accounts
{
    public class AirplaneToYearTable : FO.Data.EntityDataTable
    {
        public readonly FO.Data.EntityDataColumnAutoIncrement colAirplaneToYearID = new FO.Data.EntityDataColumnAutoIncrement("AirplaneToYearID");
        public readonly FO.Data.EntityDataColumn colAirplaneID = new FO.Data.EntityDataColumn("AirplaneID", typeof(int)) { Copy = false };
        /// <summary>
        /// The value -1 is singled out by GetOnlyPartialsYears, which leaves those rows out.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colYear = new FO.Data.EntityDataColumn("Year", typeof(int)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colThisYearTime = new FO.Data.EntityDataColumn("ThisYearTime", typeof(int)) { Copy = false, DefaultValue = 0 };
        public readonly FO.Data.EntityDataColumn colThisYearTOs = new FO.Data.EntityDataColumn("ThisYearTOs", typeof(int)) { Copy = false, DefaultValue = 0 };
        public readonly FO.Data.EntityDataColumn colThisYearCycles = new FO.Data.EntityDataColumn("ThisYearCycles", typeof(int)) { Copy = false, DefaultValue = 0 };
        public readonly FO.Data.EntityDataColumn colThisYearAcroTime = new FO.Data.EntityDataColumn("ThisYearAcroTime", typeof(int)) { Copy = false, DefaultValue = 0 };

        public const string TABLE_NAME = "tblAirplaneToYear";
        /// <summary>
        /// Registers the seven columns in the listed order and names the table TABLE_NAME.
        /// </summary>
        public AirplaneToYearTable()
        {
            System.Data.DataColumn[] columns = new System.Data.DataColumn[] { colAirplaneToYearID, colAirplaneID, colYear, colThisYearTime, colThisYearTOs, colThisYearCycles, colThisYearAcroTime };
            this.Columns.AddRange(columns);
            this.TableName = TABLE_NAME;
        }

        /// <summary>
        /// vraci dataview obsahujici pouze parcialni roky, tj. ROKY BEZ OPERATINGU A RESETU
        /// </summary>
        public System.Data.DataView GetOnlyPartialsYears()
        {
            // Produces the filter text "Year <> (-1)".
            string s = string.Format("{0} <> (-1)", colYear.ColumnName);
            // The view stays bound to this table, so later row changes show up in it. The
            // CurrentRows state leaves out deleted rows, and the empty sort string leaves the rows
            // unsorted.
            System.Data.DataView view = new System.Data.DataView(this, s, string.Empty, System.Data.DataViewRowState.CurrentRows);
            return view;
        }
    }
}
