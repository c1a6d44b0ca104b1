/*
 * Holds syllabus sub-chapter rows keyed by an auto-increment id and lets callers fetch the rows
 * belonging to one chapter while skipping deleted rows.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_School
{
    public class TableSyllabusSubChapter : EntityDataTable
    {
        public const string TABLE_NAME = "tblTrainingTheorSyllabusSubChapter";

        public readonly EntityDataColumnAutoIncrement colTrainingTheorSyllabusSubChapterID = new EntityDataColumnAutoIncrement("TrainingTheorSyllabusSubChapterID");
        public readonly EntityDataColumn colChapterID = new EntityDataColumn("ChapterID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
        /// <summary>
        /// New rows get OrderNumber 0 until a caller sets it.
        /// </summary>
        public readonly EntityDataColumn colOrderNumber = new EntityDataColumn("OrderNumber", typeof(int)) { DefaultValue = 0 };
        public TableSyllabusSubChapter()
        {
            TableName = TABLE_NAME;

            Columns.AddRange(new DataColumn[] { colTrainingTheorSyllabusSubChapterID, colChapterID, colName, colDescription, colOrderNumber });

            // Making the auto-increment id the primary key keeps ids unique within the table and
            // allows Rows.Find lookups by id.
            this.PrimaryKey = new DataColumn[] { colTrainingTheorSyllabusSubChapterID };
        }

        /// <summary>
        /// The Where filter is deferred and runs each time the result is enumerated. Rows come back
        /// in table order, not sorted by OrderNumber. Field&lt;int&gt; needs ChapterID set on every
        /// undeleted row, or enumeration throws.
        /// </summary>
        public IEnumerable<DataRow> GetSubchapters(int chapterId)
        {
            var result = this.UndeletedRows().Where(r => r.Field<int>(this.colChapterID) == chapterId);
            return result;
        }
    }
}
