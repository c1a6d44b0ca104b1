/*
 * A lookup table of service accessory items, each with a name and a default flag.
 */
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Lists
{
    public class ServAccessoriesItemsTable:DataTable
    {
        public readonly EntityDataColumnAutoIncrement colTechAccessoriesItemsID = new EntityDataColumnAutoIncrement("ServAccessoriesItemsID");
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        /// <summary>
        /// New rows count as default items unless the flag is set otherwise.
        /// </summary>
        public readonly EntityDataColumn colIsDefault =
            new EntityDataColumn("IsDefault", typeof(bool)) {DefaultValue = true};

        public ServAccessoriesItemsTable()
        {
            TableName = "tblServAccessoriesItems";
            Columns.AddRange(new[]{colTechAccessoriesItemsID,colName,colIsDefault});
        }

        /// <summary>
        /// Reads the name through ConvertField, and returns null when no row has the ID.
        /// </summary>
        public string GetName(int id)
        {
            return
                this.UndeletedRows()
                    .Where(r => r.Field<int>(colTechAccessoriesItemsID) == id)
                    .Select(r => r.ConvertField<string>(colName))
                    .FirstOrDefault();

        }
    }
}
