using System.Data;

namespace FO.Data
{
    /// <summary>A data set holding one list table.</summary>
    public class ListDataSet<TTable> : DataSet where TTable : DataTable, new()
    {
        public ListDataSet()
        {
            TableList = new TTable();
            Tables.Add(TableList);
        }

        public TTable TableList { get; private set; }
    }

    /// <summary>Loads and saves whole list tables (code lists) of the period database.</summary>
    public class ListDataManager : DataManager
    {
        /// <summary>New rows are inserted with their own key values rather than getting them from the database.</summary>
        public bool InsertToIdentity { get; set; }

        public void LoadList<TTable>(ListDataSet<TTable> ds, DataColumn keyCol) where TTable : DataTable, new()
        {
            RunInDataContext(ctx => ctx.FillTable(string.Format("SELECT {0} FROM [{1}] ORDER BY [{2}]",
                DataUtility.CreateFieldString(ds.TableList), ds.TableList.TableName, keyCol.ColumnName), ds.TableList));
        }

        /// <summary>Writes the list's changes, keyed by its first column.</summary>
        public void UpdateList<TTable>(ListDataSet<TTable> ds) where TTable : DataTable, new()
        {
            RunInDataContextTransaction(ctx => UpdateTable(ctx, ds.TableList, ds.TableList.Columns[0], false, InsertToIdentity));
        }
    }

    /// <summary>A table for list display (filled by its data set's loader).</summary>
    public class DataListTable : DataTable
    {
    }

    /// <summary>A data set with one list table, made by the subclass.</summary>
    public abstract class DataListDataSet : DataSet
    {
        protected DataListDataSet()
        {
            DataList = CreateDataListTable();
            Tables.Add(DataList);
        }

        public DataListTable DataList { get; private set; }

        protected abstract DataListTable CreateDataListTable();
    }
}
