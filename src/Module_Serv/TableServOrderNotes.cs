/*
 * Stores free-text notes on a service order, one row per note under the order row, with audit
 * columns added by EntityDataTableStdColumns.
 */
using System.Collections.Generic;
using System.Data;
using FO.Data;

namespace FO.Module_Serv
{
    public class TableServOrderNotes : EntityDataTable
    {
        public const string TABLE_NAME = "tblServOrderNote";

        public TableServOrderNotes()
        {
            TableName = TABLE_NAME;

            Columns.AddRange(new[] { 
				colServOrderNoteID,
				colServOrderID, 
				colNote
			});

            EntityDataTableStdColumns.AddAuditColumns(this);
        }

        public readonly EntityDataColumnAutoIncrement colServOrderNoteID = new EntityDataColumnAutoIncrement("ServOrderNoteID");

        public readonly EntityDataColumn colServOrderID = new EntityDataColumn("ServOrderID", typeof(int)) { Copy = false };

        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));

        public DataRow AddNewNote(DataRow rowParent)
        {
            // The row is added to the table before SetAuditColumns stamps it with the current
            // user's or worker's name.
            DataRow row = NewChildRow(rowParent);
            Rows.Add(row);

            EntityDataTableStdColumns.SetAuditColumns(this, row, ServLogin.GetUserOrWorkerName());
            return row;
        }
    }
}
