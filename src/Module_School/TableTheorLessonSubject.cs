/*
 * Subject rows of a theory lesson. Each row links to its lesson through LessonID and refers to a
 * syllabus and a task by id, alongside a task name and a note. GetSubjects returns the undeleted
 * subjects of one lesson, and EntityTheorCourse uses it when copying a course.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO.Data;
using FO.Module_Lists;
namespace FO.Module_School
{
    public class TableTheorLessonSubject : EntityDataTable
    {
        public const string TABLE_NAME = "tblTrainingTheorLessonSubject";

        #region Columns

        public readonly EntityDataColumnAutoIncrement colTrainingTheorLessonSubjectID = new EntityDataColumnAutoIncrement("TrainingTheorLessonSubjectID");

        /// <summary>
        /// Copy is turned off for the lesson link, and in EntityTheorCourse copied subjects get
        /// their lesson through the relation to the new lesson row.
        /// </summary>
        public readonly EntityDataColumn colLessonID = new EntityDataColumn("LessonID", typeof(int)) { Copy = false };

        public readonly EntityDataColumn colSyllabusID = new EntityDataColumn("SyllabusID", typeof(int));
        public readonly EntityDataColumn colTaskID = new EntityDataColumn("TaskID", typeof(int));
        /// <summary>
        /// Тема или название задания (выводится "в чистом виде").
        /// </summary>
        public readonly EntityDataColumn colTaskName = new EntityDataColumn("TaskName", typeof(string)); 

        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));

        #endregion

        public TableTheorLessonSubject()
        {
            TableName = TABLE_NAME;

            Columns.AddRange(colTrainingTheorLessonSubjectID, colLessonID, colSyllabusID, colTaskID, colTaskName, colNote);
        }

        public IEnumerable<DataRow> GetSubjects(int lessonId)
        {
            // A deferred query over undeleted rows, so it reflects the table when the caller
            // enumerates it.
            var rows = UndeletedRows().Where(r => r.Field<int>(colLessonID) == lessonId);
         
            return rows;
        }
    }
}
