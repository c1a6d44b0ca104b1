/*
 * Keeps the workers who approve a service order as child rows of an order row, one row per worker,
 * and can join their account names into one display string.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using FO.Data;
using FO.Module_Lists;

namespace FO.Module_Serv
{
    public class TableServOrderApprovingWorkers : EntityDataTable
    {
        public readonly EntityDataColumnAutoIncrement colServOrderApprovingWorkerID = new EntityDataColumnAutoIncrement("ServOrderApprovingWorkerID");
        public readonly EntityDataColumn colServOrderID = new EntityDataColumn("ServOrderID",typeof(int));
        public readonly EntityDataColumn colWorkerID = new EntityDataColumn("WorkerID",typeof(int));
        
        public TableServOrderApprovingWorkers()
        {
            TableName = "tblServOrderApprovingWorker";
        Columns.AddRange(new DataColumn[] {
            colServOrderApprovingWorkerID,
            colServOrderID,
            colWorkerID
        });
        }
        
        public DataRow NewRecord(DataRow parentRow)
        {
            DataRow workRow;

            // The new row is added to Rows at once, so it belongs to the table before the caller
            // fills in WorkerID.
            workRow = NewChildRow(parentRow, (string)null);
            Rows.Add(workRow);
            return workRow;
        }

        /// <summary>
        /// Vrací všechny jména v tabulce jako připojené jedním řetězcem.
        /// </summary>
        public string GetAllNames(string separator = ", ")
        {
            // Only undeleted rows are used, and each WorkerID is turned into an account name
            // through the global worker list, in row order.
            var all =
                from r in this.UndeletedRows()
                let accName = GlobalLists.ServWorkerList.TableList.GetAccountName(r.Field<int>(colWorkerID))
                select accName;

            // With no undeleted rows, string.Join returns an empty string.
            return string.Join(separator, all);
        }
    }
}
