/*
 * Records which job card items were reported in each service order work record, as child rows of a
 * work record row. Rows are added per item list, or deleted all at once for a work record. The two
 * queries join these rows with the work record table of the owning EntityServOrder dataset. That
 * links a job card item to a work item, and they return a count or the matching work record IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using FO.Data;

namespace FO.Module_Serv
{
    public class TableServOrderWorkRecordJobCard : EntityDataTable
    {
        public readonly EntityDataColumnAutoIncrement colServOrderWorkRecordJobCardID = new EntityDataColumnAutoIncrement("ServOrderWorkRecordJobCardID");
        public readonly EntityDataColumn colServOrderWorkRecordID = new EntityDataColumn("ServOrderWorkRecordID", typeof(int));
        public readonly EntityDataColumn colJobCardID = new EntityDataColumn("JobCardID", typeof(int));
        public readonly EntityDataColumn colJobCardItemID = new EntityDataColumn("JobCardItemID", typeof(int));
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));
        
        public TableServOrderWorkRecordJobCard()
        {
            TableName = "tblServOrderWorkRecordJobCard";
            Columns.AddRange(new DataColumn[] { 
            colServOrderWorkRecordJobCardID,
            colServOrderWorkRecordID,
            colJobCardID,
            colJobCardItemID,
            colNote
        });
        }

        /// <summary>
        /// Zdroj dat tabulky
        /// </summary>
        public EntityServOrder ServOrderDS
        {
            // The join methods read the work record table through this property, so the table must
            // sit in an EntityServOrder dataset.
            get { return this.DataSet as EntityServOrder; }
        }

        public DataRow NewRecord(DataRow parentRow)
        {
            DataRow workRow;

            workRow = NewChildRow(parentRow, (string)null);
            Rows.Add(workRow);
            return workRow;
        }

        /// <summary>
        /// Adds one row per item, each under the same parentRow and with the same jobCardID,
        /// copying the item ID and note. IsCritical is not stored, and an empty list adds nothing.
        /// </summary>
        public void AddWorkRecordJobCardItems(DataRow parentRow, int jobCardID, IEnumerable<JobCardWorkRecordItem> items)
        {
            DataRow jobCardRecordRow;
            foreach (var it in items)
            {
                jobCardRecordRow = NewRecord(parentRow);
                jobCardRecordRow[colJobCardID] = jobCardID;
                jobCardRecordRow[colJobCardItemID] = it.JobCardItemID;
                jobCardRecordRow[colNote] = it.Note;
            }
        }

        public void DeleteWorkRecordJobCardItems(int workRecordId)
        {
            // The matching rows are collected into a list first, so deleting them does not change
            // the sequence being enumerated.
            this.UndeletedRows().Where(r => r.Field<int>(colServOrderWorkRecordID) == workRecordId).ToList().ForEach(r => r.Delete());
        }

        /// <summary>
        /// Vrací počet položek z daného kontrolního listu, ke kterým se vykazovaly práce pro danou jednotku práce.
        /// </summary>
        public int GetWorkRecordCountWorkJobCardItem(int jobCardItemId, int workItemId)
        {
            // Job card rows are matched to undeleted work records by work record ID, then kept
            // when the record's work item and the row's job card item both match. For example, say
            // work item 7 has records 10 and 11, and the job card rows are (10, item 3), (11, item
            // 3) and (11, item 4). Item 3 then gives 2.
            var rr = this.UndeletedRows().Join(ServOrderDS.TableWorkRecords.UndeletedRows(),
                rJC => rJC.Field<int>(colServOrderWorkRecordID),
                rWR => rWR.Field<int>(ServOrderDS.TableWorkRecords.colServOrderWorkRecordID),
                (rJC, rWR) => new { rJC, rWR })
                .Where(a => a.rWR.Field<int>(ServOrderDS.TableWorkRecords.colServOrderWorkItemID) == workItemId && a.rJC.Field<int>(colJobCardItemID) == jobCardItemId)
                .Select(a => a.rJC);

            return rr.Count();
        }

        /// <summary>
        /// Vrací ID pracovních záznamů, ve kterých se vykazovala daná položka kontrolního listu pro danou jednotku práce.
        /// </summary>
        public int[] GetWorkRecords(int jobCardItemId, int workItemId)
        {
            var rr = this.UndeletedRows().Join(ServOrderDS.TableWorkRecords.UndeletedRows(),
                rJC => rJC.Field<int>(colServOrderWorkRecordID),
                rWR => rWR.Field<int>(ServOrderDS.TableWorkRecords.colServOrderWorkRecordID),
                (rJC, rWR) => new { rJC, rWR })
                .Where(a => a.rWR.Field<int>(ServOrderDS.TableWorkRecords.colServOrderWorkItemID) == workItemId && a.rJC.Field<int>(colJobCardItemID) == jobCardItemId)
                .Select(a => a.rJC);

            // Gives one ID per matching job card row. An ID repeats if a record holds the same
            // item more than once, and the array is empty when nothing matches.
            return rr.Select(r => r.Field<int>(colServOrderWorkRecordID)).ToArray();
        }
    }

}
