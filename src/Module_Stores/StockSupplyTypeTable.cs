/*
 * Defines the lookup table of stock supply types, with an integer ID and a name, and a typed row
 * whose two properties read and write these columns. StockSupplyTable stores the chosen ID in its
 * StockSupplyTypeID column.
 */
using System.Collections.Generic;
using System.Data;
using FO.Data;

namespace FO.Module_Stores
{
    public class StockSupplyTypeTable : TypedDataTable<StockSupplyTypeRow>
    {

        private const string TABLE_NAME = "tblStockSupplyType";

        /// <summary>
        /// The ID is a plain int column rather than an auto-increment one, so its values come from
        /// whatever code fills the table.
        /// </summary>
        public readonly EntityDataColumn colStockSupplyTypeID = new EntityDataColumn("StockSupplyTypeID", typeof(int));
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));

        /// <summary>
        /// Constructor
        /// </summary>
        public StockSupplyTypeTable()
        {
            Columns.AddRange(new DataColumn[] { colStockSupplyTypeID, colName});
            TableName = TABLE_NAME;
        }
    }

    public class StockSupplyTypeRow : TypedDataRow<StockSupplyTypeTable>
    {

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="bld"></param>
        public StockSupplyTypeRow(DataRowBuilder bld)
            : base(bld)
        {
        }

        public int StockSupplyTypeID
        {
            get { return GetValue<int>(TypedTable.colStockSupplyTypeID); }
            set { this[TypedTable.colStockSupplyTypeID] = value; }
        }

        public string Name
        {
            get { return GetValue<string>(TypedTable.colName); }
            set { this[TypedTable.colName] = value; }
        }

    }
}
