/*
 * Defines the tblRiskCategory DataTable with an auto-increment ID plus Name and Description
 * columns. It has no lookup methods, so callers read the rows or the public column fields
 * directly.
 */
using System.Data;
using FO.Data;


namespace FO.Module_Lists
{
    public class RiskCategoryListTable : DataTable
    {
        public const string TABLE_NAME = "tblRiskCategory";

        #region Публичные свойства

        public readonly EntityDataColumnAutoIncrement colRiskCategoryID =
            new EntityDataColumnAutoIncrement("RiskCategoryID");

        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
        
        #endregion
        
        public RiskCategoryListTable()
        {
            TableName = TABLE_NAME;
            Columns.AddRange(new DataColumn[] { colRiskCategoryID, colName, colDescription});
        }
    }		

}
