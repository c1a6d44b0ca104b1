/*
 * Course table for theory courses: an auto-increment id, a name, start and end dates, a note and
 * the audit columns. NewRecord adds one blank row, and Validate requires a name.
 */
using System;
using System.Data;

using FO.Data;
using FO.Module_Lists;
namespace FO.Module_School
{
    public class TableTheorCourse : EntityDataTable
    {
        public const string TABLE_NAME = "tblTrainingTheorCourse";

        #region Columns

        public readonly EntityDataColumnAutoIncrement colTrainingTheorCourseID = new EntityDataColumnAutoIncrement("TrainingTheorCourseID");

        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));

        public readonly EntityDataColumn colDateStart = new EntityDataColumn("DateStart", typeof(DateTime));
        public readonly EntityDataColumn colDateEnd = new EntityDataColumn("DateEnd", typeof(DateTime));

        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));

        #endregion

        public TableTheorCourse()
        {
            TableName = TABLE_NAME;

            Columns.AddRange(colTrainingTheorCourseID, colName, colDateStart, colDateEnd, colNote);
            // The audit columns are added after the course columns; EntityTheorCourse.SaveEntity
            // fills them through SetAuditColumns before saving.
            this.AddAuditColumns();
        }

        /// <summary>
        /// Создает новую строку.
        /// </summary>
        public void NewRecord()
        {
            var row = NewRow();

            Rows.Add(row);

        }

        public override void Validate()
        {
            base.Validate();

            // A null or empty name sets the err_setName error key on the column. The dates and
            // note are not checked here.
            if (string.IsNullOrEmpty(colName.GetValue<string>()))
            {
                colName.Error = "err_setName";
            }
        }
    }
}
