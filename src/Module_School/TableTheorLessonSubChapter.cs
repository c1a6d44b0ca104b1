/*
 * Subchapter rows of a lesson chapter. Each row links to its chapter through LessonChapterID and
 * stores a subchapter id and name. GetSubChapters returns the undeleted subchapters of one
 * chapter.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO.Data;
using FO.Module_Lists;

namespace FO.Module_School
{
    public class TableTheorLessonSubChapter : EntityDataTable
    {
        public const string TABLE_NAME = "tblTrainingTheorLessonSubChapter";

        #region Columns

        public readonly EntityDataColumnAutoIncrement colTrainingTheorLessonSubChapterID = new EntityDataColumnAutoIncrement("TrainingTheorLessonSubChapterID");

        /// <summary>
        /// Copy is turned off for the chapter link, and in EntityTheorCourse copied subchapters get
        /// their chapter through the relation to the new chapter row.
        /// </summary>
        public readonly EntityDataColumn colLessonChapterID = new EntityDataColumn("LessonChapterID", typeof(int)) { Copy = false };

        public readonly EntityDataColumn colSubChapterID = new EntityDataColumn("SubChapterID", typeof(int)) ;
        public readonly EntityDataColumn colSubChapterName = new EntityDataColumn("SubChapterName", typeof(string));

        #endregion

        public TableTheorLessonSubChapter()
        {
            TableName = TABLE_NAME;

            Columns.AddRange(colTrainingTheorLessonSubChapterID, colLessonChapterID, colSubChapterID, colSubChapterName);
        } 

        public IEnumerable<DataRow> GetSubChapters(int chapterId)
        {
            // A deferred query over undeleted rows, so rows deleted before enumeration are left
            // out.
            var rows = UndeletedRows().Where(r => r.Field<int>(colLessonChapterID) == chapterId);

            return rows;
        }
    }
}
