/*
 * Folder rows of a lesson subject. Each row links to its subject through LessonSubjectID and names
 * a training folder by FolderID. GetFolders returns the undeleted folder rows of one subject.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO.Data;
using FO.Module_Lists;

namespace FO.Module_School
{
    public class TableTheorLessonFolder : EntityDataTable
    {
        public const string TABLE_NAME = "tblTrainingTheorLessonFolder";

        #region Columns

        public readonly EntityDataColumnAutoIncrement colTrainingTheorLessonFolderID = new EntityDataColumnAutoIncrement("TrainingTheorLessonFolderID");

        /// <summary>
        /// Copy is turned off for the subject link, and in EntityTheorCourse copied folders get
        /// their subject through the relation to the new subject row.
        /// </summary>
        public readonly EntityDataColumn colLessonSubjectID = new EntityDataColumn("LessonSubjectID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colFolderID = new EntityDataColumn("FolderID", typeof(int));

        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));

        #endregion

        public TableTheorLessonFolder()
        {
            TableName = TABLE_NAME;

            Columns.AddRange(colTrainingTheorLessonFolderID, colLessonSubjectID, colFolderID, colNote);
        }

        public IEnumerable<DataRow> GetFolders(int subjectId)
        {
            // A deferred query over undeleted rows, so it reflects the table when it is
            // enumerated.
            var rows = UndeletedRows().Where(r => r.Field<int>(colLessonSubjectID) == subjectId);

            return rows;
        }

    }
}
