/*
 * Links workers to the planned time slots of a service order, one row per worker id under a plan
 * item row. AddItemWorker creates a linked row and sets its worker, and GetPlanItemWorkers reads
 * the ids back. AddRecordCopy uses these two to copy a slot's workers to a new slot. GetAllNames
 * and RemoveEmptyRows work the same way as on the responsible-workers table.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Lists;

namespace FO.Module_Serv
{
    public class TableServOrderWorkers : EntityDataTable
    {
        public const string TABLE_NAME = "tblServOrderToWorker";

        public TableServOrderWorkers()
        {
            TableName = TABLE_NAME;

            Columns.AddRange(new[] { 
				colServOrderToWorkerID,
				colServOrderToPlanItemID, 
				colWorkerID
			});
        }

        public readonly EntityDataColumnAutoIncrement colServOrderToWorkerID = new EntityDataColumnAutoIncrement("ServOrderToWorkerID");

        public readonly EntityDataColumn colServOrderToPlanItemID = new EntityDataColumn("ServOrderToPlanItemID", typeof(int));

        public readonly EntityDataColumn colWorkerID = new EntityDataColumn("WorkerID", typeof(int));

        public DataRow NewRecord(DataRow parentRow)
        {
            DataRow row = NewChildRow(parentRow);
            Rows.Add(row);
            return row;
        }

        public string GetAllNames(string separator = ", ")
        {
            IEnumerable<string> names = UndeletedRows().Select(r => GlobalLists.ServWorkerList.TableList.GetAccountName(r.Field<int>(colWorkerID)));
            return string.Join(separator, names);
        }

        /// <summary>
        /// Same steps as NewRecord: the row is created through NewChildRow and added to the table
        /// at once.
        /// </summary>
        public DataRow AddRow(DataRow parentRow)
        {
            DataRow row = NewChildRow(parentRow);
            Rows.Add(row);
            return row;
        }

        public DataRow AddItemWorker(DataRow parentRow, int workerId)
        {
            DataRow row = AddRow(parentRow);
            row[colWorkerID] = workerId;
            return row;
        }

        /// <summary>
        /// Deferred query that runs only when enumerated, so a caller that adds rows to this table
        /// while iterating must materialise the ids first. Field&lt;int&gt; throws on a row whose
        /// plan item or worker id is empty.
        /// </summary>
        public IEnumerable<int> GetPlanItemWorkers(int planItemId)
        {
            return UndeletedRows().Where(r => r.Field<int>(colServOrderToPlanItemID) == planItemId).Select(r => r.Field<int>(colWorkerID));
        }

        public void RemoveEmptyRows()
        {
            // Rows whose worker id converts to 0 are collected first and then deleted. Delete
            // removes a newly added row and marks a loaded row as Deleted.
            DataRow[] rows = UndeletedRows().Where(r => DataUtility.ConvertField<int>(r, colWorkerID) == 0).ToArray();
            foreach (DataRow row in rows)
            {
                row.Delete();
            }
        }
    }
}
