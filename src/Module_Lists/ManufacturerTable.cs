/*
 * In-memory manufacturer table with ID, name and note columns, plus a lookup of a manufacturer's
 * name by ID.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using FO.Data;

namespace FO.Module_Lists
{
    public class ManufacturerTable : DataTable
    {
		public const string TABLE_NAME = "tblManufacturer";
		public readonly EntityDataColumnAutoIncrement colManufacturerID = new EntityDataColumnAutoIncrement("ManufacturerID");
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));
        
        public ManufacturerTable()
        {
            this.TableName = "tblManufacturer";
            this.Columns.AddRange(new DataColumn[] { colManufacturerID, colName, colNote });
        }

        public string GetManufacturerName(int id)
        {
            // Looks only at undeleted rows and returns the first name whose ID matches, or null
            // when no row has that ID.
            return this.UndeletedRows()
                .Where(r => r.Field<int>(this.colManufacturerID)==id)
                .Select(r => DataUtility.ConvertField<string>(r, this.colName))
                .FirstOrDefault();
        }
    }
}
