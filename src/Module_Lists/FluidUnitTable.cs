/*
 * Builds the in-memory schema for per-fluid unit lists. One base table derives its table name and
 * id column name from a fluid name, and two subclasses fix that name to "Oil" and "Fuel".
 */
using System.Data;
using FO.Data;

namespace FO.Module_Lists
{
    public class FluidUnitTable : DataTable
    {
        public readonly EntityDataColumn colUnitID = new EntityDataColumn("XXID", typeof(int));
        public readonly EntityDataColumn colCode = new EntityDataColumn("Code", typeof(string));
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
        /// <summary>
        /// For fluidName "Oil" this gives table tblUnitOil with id column UnitOilID. The id column
        /// is renamed before AddRange, so the table only ever holds it under the derived name.
        /// </summary>
        public FluidUnitTable(string fluidName)
        {
            this.TableName = string.Format("tblUnit{0}", fluidName);
            this.colUnitID.ColumnName = string.Format("Unit{0}ID", fluidName);
            this.Columns.AddRange(new DataColumn[] { this.colUnitID, this.colCode, this.colName, this.colDescription });
        }
    }


    public class OilUnitTable : FluidUnitTable
    {
        public OilUnitTable()
            : base("Oil")
        {
        }
    }

    public class FuelUnitTable : FluidUnitTable
    {
        public FuelUnitTable()
            : base("Fuel")
        {
        }
    }
}
