/*
 * Chapter rows of a lesson subject. Each row links to its subject through LessonSubjectID and
 * stores the syllabus chapter id and name. GetChapters and ContainsChapter only look at undeleted
 * rows.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO.Data;
using FO.Module_Lists;
namespace FO.Module_School
{
    public class TableTheorLessonChapter: EntityDataTable
    {
         public const string TABLE_NAME = "tblTrainingTheorLessonChapter";

         #region Columns

         public readonly EntityDataColumnAutoIncrement colTrainingTheorLessonChapterID = new EntityDataColumnAutoIncrement("TrainingTheorLessonChapterID");

         /// <summary>
         /// Copy is turned off for the subject link, and in EntityTheorCourse copied chapters get
         /// their subject through the relation to the new subject row.
         /// </summary>
         public readonly EntityDataColumn colLessonSubjectID = new EntityDataColumn("LessonSubjectID", typeof(int)) { Copy = false };

         public readonly EntityDataColumn colChapterID = new EntityDataColumn("ChapterID", typeof(int));
         public readonly EntityDataColumn colChapterName = new EntityDataColumn("ChapterName", typeof(string));
 
         #endregion

         public TableTheorLessonChapter()
         {
             TableName = TABLE_NAME;

             Columns.AddRange(colTrainingTheorLessonChapterID, colLessonSubjectID,  colChapterID, colChapterName);
         } 

        public IEnumerable<DataRow> GetChapters(int subjectId)
         {
             // The query is deferred, so it reflects the table as it stands when the caller
             // enumerates it.
             var rows = UndeletedRows().Where(r => r.Field<int>(colLessonSubjectID) == subjectId);

             return rows;
         }

        public bool ContainsChapter(int chapterId, int subjectId)
        {
            // True when an undeleted row links this chapter id to this subject; deleted links do
            // not count.
            var find = UndeletedRows().Where(r => r.Field<int>(colChapterID) == chapterId
                && r.Field<int>(colLessonSubjectID) == subjectId)
                .FirstOrDefault();

            return find != null;
        }
    }
}
