/*
 * Defines one table layout shared by engine types and propeller types: an integer key plus name,
 * manufacturer and note text columns. Its rows expose those columns as typed properties. Each
 * subclass supplies only its own table name and key column name, so both lists use the same
 * columns and row code.
 */
using System.Collections.Generic;
using System.Data;
using FO.Data;

namespace FO.Module_Lists {
    public class EngAndPropTypeBaseTable : TypedDataTable<EngAndPropTypeRow> {
        /// <summary>
        /// The constructor replaces this column's starting name with the subclass's key name, so
        /// code should reach the key through this field rather than by its name.
        /// </summary>
        public readonly DataColumn colTypeID = new EntityDataColumn("xxxID", typeof(int));
        public readonly DataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly DataColumn colManufacturer = new EntityDataColumn("Manufacturer", typeof(string));
        public readonly DataColumn colNote = new EntityDataColumn("Note", typeof(string));
        
        public EngAndPropTypeBaseTable(string tableName, string primaryKeyName) {
            this.TableName = tableName;
            // The rename happens before AddRange, so the key joins the table under its final name.
            colTypeID.ColumnName = primaryKeyName;
            DataColumn[] cols = new DataColumn[] { colTypeID, colName, colManufacturer, colNote };
            this.Columns.AddRange(cols);
        }
    }


    public class EngAndPropTypeRow : TypedDataRow<EngAndPropTypeBaseTable> {


        public EngAndPropTypeRow(DataRowBuilder bld)
            : base(bld) {

        }


        /// <summary>
        /// Row properties go through the TypedTable columns rather than names, so they work for
        /// both engine and propeller tables.
        /// </summary>
        public int TypeID {
            get { return GetValue<int>(TypedTable.colTypeID); }
            set { this[TypedTable.colTypeID] = value; }
        }


        public string Name {
            get { return GetValue<string>(TypedTable.colName); }
            set { this[TypedTable.colName] = value; }
        }


        public string Manufacturer {
            get { return GetValue<string>(TypedTable.colManufacturer); }
            set { this[TypedTable.colManufacturer] = value; }
        }


        public string Note {
            get { return GetValue<string>(TypedTable.colNote); }
            set { this[TypedTable.colNote] = value; }
        }

    }

    public class EngineTypeTable : EngAndPropTypeBaseTable {
        /// <summary>
        /// Maps to tblEngineType keyed by EngineTypeID. The propeller table below differs only in
        /// these two names.
        /// </summary>
        public EngineTypeTable() : base("tblEngineType", "EngineTypeID") { }
    }

    public class PropellerTypeTable : EngAndPropTypeBaseTable {
        public PropellerTypeTable() : base("tblPropellerType", "PropellerTypeID") { }
    }

}
