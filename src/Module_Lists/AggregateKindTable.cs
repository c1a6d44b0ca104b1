using System.Data;
using System.Linq;
using FO.Data;


namespace FO.Module_Lists
{
    /// <summary>
    /// Вид агрегата.
    /// </summary>
    public class AggregateKindTable : DataTable
    {
        #region Names

        public const string TABLE_NAME = "tblAggregateKind";

        #endregion Names

        #region Публичные свойства

        public readonly DataColumn colAggregateKindID = new DataColumn("AggregateKindID", typeof(int));
        public readonly DataColumn colName = new DataColumn("Name", typeof(string));
        
        #endregion Публичные свойства

        public AggregateKindTable()
        {
            DataColumn[] columns = new DataColumn[] { colAggregateKindID, colName };
            this.Columns.AddRange(columns);
            this.TableName = TABLE_NAME;
        }

        /// <summary>
        /// Получить наименование вида агрегата по ID.
        /// </summary>
        /// <param name="kindId"></param>
        /// <returns></returns>
        public string GetAggregateKindName(int kindId)
        {
            // This walks every row except deleted ones; an ID that is
            // not found gives null.
            return this.AsEnumerable().Where(r => r.RowState != DataRowState.Deleted &&
                r.Field<int>(colAggregateKindID) == kindId).Select(r => DataUtility.ConvertField<string>(r, colName))
                .FirstOrDefault();
        }
    }		
}
