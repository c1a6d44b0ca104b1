/*
 * Keeps the planned time slots of a service order, each with a place, a start and end date, and a
 * calendar flag. Workers are linked to each slot through TableServOrderWorkers. A row can be
 * marked IsDefault: GetDefaultItem finds the first such row, and UpdateDefaultItem fills its empty
 * dates. AddRecordCopy clones a slot together with its workers. That copy only works when the
 * table sits inside an EntityServOrder, whose AddPlanItem creates the new row and whose
 * TableWorkers holds the worker links.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Serv
{
    public class TableServOrderPlanItems : EntityDataTable
    {
        public const string TABLE_NAME = "tblServOrderToPlanItem";

        public TableServOrderPlanItems()
        {
            TableName = TABLE_NAME;

            Columns.AddRange(new[] {
				colServOrderToPlanItemID,
				colServOrderID,
				colServPlaceID, 
				colStartDate, 
				colEndDate,
				colIsDefault,
				colShowInCalendar
			});
        }

        public readonly EntityDataColumnAutoIncrement colServOrderToPlanItemID = new EntityDataColumnAutoIncrement("ServOrderToPlanItemID");

        public readonly EntityDataColumn colServOrderID = new EntityDataColumn("ServOrderID", typeof(int));

        public readonly EntityDataColumn colServPlaceID = new EntityDataColumn("ServPlaceID", typeof(int));

        public readonly EntityDataColumn colStartDate = new EntityDataColumn("StartDate", typeof(DateTime));

        public readonly EntityDataColumn colEndDate = new EntityDataColumn("EndDate", typeof(DateTime));

        public readonly EntityDataColumn colIsDefault = new EntityDataColumn("IsDefault", typeof(bool)) { DefaultValue = false };

        public readonly EntityDataColumn colShowInCalendar = new EntityDataColumn("ShowInCalendar", typeof(bool)) { DefaultValue = true };

        /// <summary>
        /// The isDefault argument overwrites the column's default of false once the row is in the
        /// table.
        /// </summary>
        public DataRow NewRecord(DataRow parentRow, bool isDefault = false)
        {
            DataRow row = NewChildRow(parentRow);
            Rows.Add(row);
            row[colIsDefault] = isDefault;
            return row;
        }

        /// <summary>
        /// Get max End date in the table.
        /// </summary>
        public DateTime GetMaxDate()
        {
            // DateTime.MinValue when there are no undeleted rows; an empty EndDate counts as the
            // converted default value.
            return UndeletedRows().Select(r => DataUtility.ConvertField<DateTime>(r, colEndDate)).DefaultIfEmpty().Max();
        }

        /// <summary>
        /// Returns default row (for create service order in create mode) or null
        /// </summary>
        public DataRow GetDefaultItem()
        {
            return UndeletedRows().Where(r => r.Field<bool>(colIsDefault)).FirstOrDefault();
        }

        /// <summary>
        /// Fills only dates that are still empty, and DateTime.MinValue in from or to counts as no
        /// value. A default row with StartDate set and EndDate empty, called with to = t, keeps its
        /// start and gets t as its end. With no default row, nothing changes.
        /// </summary>
        public void UpdateDefaultItem(DateTime from, DateTime to)
        {
            var row = GetDefaultItem();
            if (row == null)
            {
                return;
            }

            if (row[colStartDate] == DBNull.Value && from != DateTime.MinValue)
            {
                row[colStartDate] = from;
            }

            if (row[colEndDate] == DBNull.Value && to != DateTime.MinValue)
            {
                row[colEndDate] = to;
            }
        }

        /// <summary>
        /// Returns null when the table is outside an EntityServOrder or when AddPlanItem yields no
        /// row. Only ServPlaceID and ShowInCalendar are copied from srcRow; the dates and IsDefault
        /// are whatever AddPlanItem sets.
        /// </summary>
        public DataRow AddRecordCopy(DataRow srcRow)
        {
            EntityServOrder ds = this.DataSet as EntityServOrder;
            if (ds == null)
            {
                return null;
            }

            DataRow dstRow = ds.AddPlanItem();
            if (dstRow == null)
            {
                return null;
            }

            dstRow[colServPlaceID] = srcRow[colServPlaceID];
            dstRow[colShowInCalendar] = srcRow[colShowInCalendar];

            int planSrcId = srcRow.Field<int>(colServOrderToPlanItemID);
            // ToArray collects the source slot's worker ids before AddItemWorker adds rows to the
            // same worker table. This is needed because GetPlanItemWorkers is a deferred query
            // over that table.
            var workerIds = ds.TableWorkers.GetPlanItemWorkers(planSrcId).ToArray();
            if (workerIds != null)
            {
                foreach (var workerID in workerIds)
                {
                    ds.TableWorkers.AddItemWorker(dstRow, workerID);
                }
            }

            return dstRow;
        }
    }
}
