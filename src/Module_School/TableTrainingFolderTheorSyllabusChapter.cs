/*
 * Holds the chapter rows of a training folder's theory syllabus. Each row is tied to a parent task
 * row by its task ID and to a source chapter by its original chapter ID. Reads filter the rows
 * from UndeletedRows by task ID. Completion is queried per task but written per original chapter
 * ID. The column fields are created per instance, so every query and write depends on the
 * constructor having placed them in Columns.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_School
{
    /// <summary>
    /// カリキュラムの章テーブルです。
    /// </summary>
    public class TableTrainingFolderTheorSyllabusChapter : EntityDataTable
    {
        /// <summary>
        /// テーブル名です。
        /// </summary>
        public const string TABLE_NAME = "tblTrainingFolderTheorSyllabusChapter";

        /// <summary>
        /// カリキュラムの章IDカラムです。
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colTrainingFolderTheorSyllabusChapterID = new EntityDataColumnAutoIncrement("TrainingFolderTheorSyllabusChapterID");
        
        /// <summary>
        /// 親タスクテーブルIDカラムです。
        /// </summary>
        public readonly EntityDataColumn colTrainingFolderTheorSyllabusTaskID = new EntityDataColumn("TrainingFolderTheorSyllabusTaskID", typeof (int)) {Copy = false};

        /// <summary>
        /// 名前カラムです。
        /// </summary>
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof (string));

        /// <summary>
        /// 説明カラムです。
        /// </summary>
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof (string));

        /// <summary>
        /// 座学時間カラムです。
        /// </summary>
        public readonly EntityDataColumn colHours = new EntityDataColumn("Hours", typeof (int));

        /// <summary>
        /// 完了した座学時間カラムです。
        /// </summary>
        public readonly EntityDataColumn colCompletedHours = new EntityDataColumn("CompletedHours", typeof (int)) {Copy = false};

        /// <summary>
        /// オリジナルのカリキュラムの章IDカラムです。
        /// </summary>
        public readonly EntityDataColumn colOrigTheorSyllabusChapterID = new EntityDataColumn("OrigTheorSyllabusChapterID", typeof (int));

        /// <summary>
        /// 順序番号カラムです。
        /// </summary>
        public readonly EntityDataColumn colOrderNumber = new EntityDataColumn("OrderNumber", typeof (int)) {DefaultValue = 0};

        /// <summary>
        /// 完了フラグカラムです。
        /// </summary>
        public readonly EntityDataColumn colIsCompleted = new EntityDataColumn("IsCompleted", typeof (bool)) {DefaultValue = false, Copy = false};

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public TableTrainingFolderTheorSyllabusChapter()
        {
            TableName = TABLE_NAME;

            // Registers every column field with the table. DataRow indexing or Field with a column
            // that is not in Columns throws, so a new column field must also be added here. Only
            // the ID column uses the auto-increment type.
            Columns.AddRange(new[]
            {
                colTrainingFolderTheorSyllabusChapterID,
                colTrainingFolderTheorSyllabusTaskID,
                colName,
                colDescription,
                colHours,
                colCompletedHours,
                colOrigTheorSyllabusChapterID,
                colOrderNumber,
                colIsCompleted
            });
        }

        /// <summary>
        /// タスクに対応するカリキュラムの章を取得します。
        /// </summary>
        /// <param name="taskId">タスクID</param>
        /// <returns>カリキュラムの章</returns>
        public IEnumerable<DataRow> GetChaptersForTask(int taskId)
        {
            // Returns a deferred LINQ query, so rows are read only when the caller enumerates, and
            // rows added or changed before then are included. Field<int> throws if a row's task ID
            // is DBNull.
            return UndeletedRows().Where(r => r.Field<int>(colTrainingFolderTheorSyllabusTaskID) == taskId);
        }

        /// <summary>
        /// タスクに対応する完了していないオリジナルのカリキュラムの章を取得します。
        /// </summary>
        /// <param name="taskId">タスクID</param>
        /// <returns>オリジナルのカリキュラムの章</returns>
        public IEnumerable<int> GetUncompletedOrigChaptersForTask(int taskId)
        {
            // Keeps the task's rows whose completion flag is false and projects their original
            // chapter IDs. For example, chapters with originals 5 (done) and 7 (not done) yield
            // only 7. Like GetChaptersForTask, the query is deferred.
            return UndeletedRows().Where(r => r.Field<int>(colTrainingFolderTheorSyllabusTaskID) == taskId).Where(r => !r.Field<bool>(colIsCompleted)).Select(r => r.ConvertField<int>(colOrigTheorSyllabusChapterID));
        }

        /// <summary>
        /// タスクの章がすべて完了しているかどうかを判定します。
        /// </summary>
        /// <param name="taskId">タスクID</param>
        /// <returns>True:全て完了 False:未完了あり</returns>
        public bool AreAllChaptersCompleted(int taskId)
        {
            // Searches for the first uncompleted row of the task, and finding none means true. A
            // task with no chapters at all therefore also counts as fully completed.
            return UndeletedRows().Where(r => r.Field<int>(colTrainingFolderTheorSyllabusTaskID) == taskId).Where(r => !r.Field<bool>(colIsCompleted)).FirstOrDefault() == null;
        }

        /// <summary>
        /// 指定されたオリジナルの章の完了を設定します。
        /// </summary>
        /// <param name="origChapterId">オリジナルの章ID</param>
        /// <param name="isCompleted">完了したか</param>
        public void SetChapterCompleted(int origChapterId, bool isCompleted)
        {
            // Matches on the original chapter ID across all tasks and takes only the first
            // undeleted row. If two tasks both hold original chapter 7, only the first row found
            // is changed.
            var dr = UndeletedRows().Where(r => r.Field<int>(colOrigTheorSyllabusChapterID) == origChapterId).FirstOrDefault();
            // An unknown original ID changes nothing and raises no error.
            if (dr != null)
            {
                dr[colIsCompleted] = isCompleted;
            }
        }
    }
}
