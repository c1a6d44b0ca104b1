/*
 * Holds the reference manuals of a job card, one row per manual with its name, number, aircraft
 * model, dates, revision and issue, linked to the header by ServJobCardID. EntityServJobCard
 * creates these rows through NewManual and copies them along its JobCardToManuals relation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Data;

namespace FO.Module_Serv {
    public class TableServJobCardManual : EntityDataTable {

        #region Columns
        public readonly EntityDataColumnAutoIncrement colServJobCardManualID = new EntityDataColumnAutoIncrement("ServJobCardManualID");
        public readonly EntityDataColumn colServJobCardID = new EntityDataColumn("ServJobCardID", typeof(int));
        public readonly EntityDataColumn colManualName = new EntityDataColumn("ManualName", typeof(string));
        public readonly EntityDataColumn colManualNumber = new EntityDataColumn("ManualNumber", typeof(string));
        public readonly EntityDataColumn colAircraftModel = new EntityDataColumn("AircraftModel", typeof(string));
        public readonly EntityDataColumn colManualDate = new EntityDataColumn("ManualDate", typeof(DateTime));
        public readonly EntityDataColumn colManualRevision = new EntityDataColumn("ManualRevision", typeof(string));
        public readonly EntityDataColumn colManualRevisionDate = new EntityDataColumn("ManualRevisionDate", typeof(DateTime));
        public readonly EntityDataColumn colManualIssue = new EntityDataColumn("ManualIssue", typeof(string));
        #endregion

        public TableServJobCardManual() {
            TableName = "tblServJobCardManual";
            Columns.AddRange(new DataColumn[] { colServJobCardManualID, colServJobCardID, colManualName, colManualNumber, colAircraftModel, colManualDate, colManualRevision, colManualRevisionDate, colManualIssue });
        }

        /// <summary>
        /// Builds the row from the header row passed in and adds it to Rows before returning it.
        /// </summary>
        public DataRow NewRecord(DataRow parentRow) {
            DataRow newRow = NewChildRow(parentRow);
            Rows.Add(newRow);
            return newRow;
        }
    }
}
