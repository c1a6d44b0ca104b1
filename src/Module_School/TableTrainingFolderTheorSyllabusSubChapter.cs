/*
 * Holds the section rows under syllabus chapters. Each row is linked to its chapter by ChapterID
 * and to a source section by its original section ID. Sections are listed per chapter, and
 * completion is written by original section ID, mirroring the chapter table one level up.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_School
{
    /// <summary>
    /// カリキュラムの節テーブルです。
    /// </summary>
    public class TableTrainingFolderTheorSyllabusSubChapter : EntityDataTable
    {
        /// <summary>
        /// テーブル名です。
        /// </summary>
        public const string TABLE_NAME = "tblTrainingFolderTheorSyllabusSubChapter";

        /// <summary>
        /// カリキュラムの節IDカラムです。
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colTrainingFolderTheorSyllabusSubChapterID = new EntityDataColumnAutoIncrement("TrainingFolderTheorSyllabusSubChapterID");

        /// <summary>
        /// 章テーブルIDカラムです。
        /// </summary>
        public readonly EntityDataColumn colChapterID = new EntityDataColumn("ChapterID", typeof (int)) {Copy = false};

        /// <summary>
        /// 名前カラムです。
        /// </summary>
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof (string));

        /// <summary>
        /// 説明カラムです。
        /// </summary>
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof (string));

        /// <summary>
        /// オリジナルのカリキュラムの節IDカラムです。
        /// </summary>
        public readonly EntityDataColumn colOrigTheorSyllabusSubChapterID = new EntityDataColumn("OrigTheorSyllabusSubChapterID", typeof (int));

        /// <summary>
        /// 順序番号カラムです。
        /// </summary>
        public readonly EntityDataColumn colOrderNumber = new EntityDataColumn("OrderNumber", typeof (int)) {DefaultValue = 0};

        /// <summary>
        /// 完了したかフラグカラムです。
        /// </summary>
        public readonly EntityDataColumn colIsCompleted = new EntityDataColumn("IsCompleted", typeof (bool)) {DefaultValue = false, Copy = false};

        /// <summary>
        /// コントラクタです。
        /// </summary>
        public TableTrainingFolderTheorSyllabusSubChapter()
        {
            TableName = TABLE_NAME;

            // Registers the column fields. Any column used by the queries below must be in this
            // list, since row access with a column from outside the table throws.
            Columns.AddRange(new[]
            {
                colTrainingFolderTheorSyllabusSubChapterID,
                colChapterID,
                colName,
                colDescription,
                colOrigTheorSyllabusSubChapterID,
                colOrderNumber,
                colIsCompleted
            });
        }

        /// <summary>
        /// 指定された章IDに対応する節を取得します。
        /// </summary>
        /// <param name="chapterId">章ID</param>
        /// <returns>節</returns>
        public IEnumerable<DataRow> GetSubchapters(int chapterId)
        {
            // Deferred query on ChapterID. Where keeps the order of UndeletedRows rather than
            // OrderNumber, so callers that need syllabus order must sort by that column.
            return UndeletedRows().Where(r => r.Field<int>(colChapterID) == chapterId);
        }

        /// <summary>
        /// 指定されたオリジナルの節の完了を設定します。
        /// </summary>
        /// <param name="origSubChapterId">オリジナルの節ID</param>
        /// <param name="isCompleted">完了</param>
        public void SetSubChapterCompleted(int origSubChapterId, bool isCompleted)
        {
            // Only the first undeleted row with that original section ID is updated, even if
            // several chapters carry the same section. With no match, nothing changes.
            var dr = UndeletedRows().Where(r => r.Field<int>(colOrigTheorSyllabusSubChapterID) == origSubChapterId).FirstOrDefault();
            if (dr != null)
            {
                dr[colIsCompleted] = isCompleted;
            }
        }
    }
}
