/*
 * Holds activity records in a DataTable named tblAggregateActivity, with an auto-increment ID
 * column and a Name column, and maps an ID to its name.
 */
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Lists
{
    /// <summary>
    /// Вид работы.
    /// </summary>
    public class AggregateActivityTable : DataTable
    {
        #region Names

        public const string TABLE_NAME = "tblAggregateActivity";

        #endregion Names

        #region Публичные свойства

        public readonly EntityDataColumnAutoIncrement colAggregateActivityID = new EntityDataColumnAutoIncrement("AggregateActivityID");
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        
        #endregion Публичные свойства

        public AggregateActivityTable()
	{
		DataColumn[] columns = new DataColumn[]{
		                               colAggregateActivityID,
		                               colName
			                    };

		this.Columns.AddRange(columns);
        this.TableName = TABLE_NAME;  
	}

        /// <summary>
        /// Получить наименование работы по ID.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetActivityName(int id)
        {
            // Takes the first row from UndeletedRows whose ID matches and converts its Name. When
            // no row matches, FirstOrDefault gives null, so callers must handle a null name.
            return this.UndeletedRows().Where(r =>
                r.Field<int>(colAggregateActivityID) == id).Select(r =>
                DataUtility.ConvertField<string>(r, colName)).FirstOrDefault();
        }

    }
}
