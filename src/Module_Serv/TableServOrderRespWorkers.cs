/*
 * Lists the workers responsible for a service order, one row per worker id under the order row.
 * GetAllNames turns the ids into account names from GlobalLists.ServWorkerList. RemoveEmptyRows
 * deletes the rows whose worker id converts to 0.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Lists;

namespace FO.Module_Serv
{
    public class TableServOrderRespWorkers : EntityDataTable
    {
        public const string TABLE_NAME = "tblServOrderToRespWorker";

        public TableServOrderRespWorkers()
        {
            TableName = TABLE_NAME;

            Columns.AddRange(new[] {
				colServOrderToRespWorkerID,
				colServOrderID, 
				colWorkerID
			});
        }

        public readonly EntityDataColumnAutoIncrement colServOrderToRespWorkerID = new EntityDataColumnAutoIncrement("ServOrderToRespWorkerID");

        public readonly EntityDataColumn colServOrderID = new EntityDataColumn("ServOrderID", typeof(int)) { Copy = false };

        public readonly EntityDataColumn colWorkerID = new EntityDataColumn("WorkerID", typeof(int));

        public DataRow NewRecord(DataRow parentRow)
        {
            DataRow row = NewChildRow(parentRow);
            Rows.Add(row);
            return row;
        }

        public string GetAllNames(string separator = ", ")
        {
            // Names follow row order; with no rows, the result is an empty string.
            IEnumerable<string> names = UndeletedRows().Select(r => GlobalLists.ServWorkerList.TableList.GetAccountName(r.Field<int>(colWorkerID)));
            return string.Join(separator, names);
        }

        public void RemoveEmptyRows()
        {
            // ToArray collects the rows first, so Delete does not change the table while the query
            // is still running.
            DataRow[] rows = UndeletedRows().Where(r => DataUtility.ConvertField<int>(r, colWorkerID) == 0).ToArray();
            foreach (DataRow row in rows)
            {
                row.Delete();
            }
        }
    }
}
