/*
 * Holds the task rows of a training folder's theory syllabus, each carrying planned and completed
 * time for theory, practice and exams. Theory and practice are whole numbers and exams are
 * decimals. Rows are located by original task ID: SetCompletedHours writes the completed values,
 * and the GetRest methods subtract completed from planned through two shared helpers. The Has
 * properties and AreLessons instead sum a column across every undeleted row in the table, not per
 * folder. Their answer therefore depends on which rows the table currently holds.
 */
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_School
{
    /// <summary>
    /// カリキュラムのタスクテーブルです。
    /// </summary>
    public class TableTrainingFolderTheorSyllabusTask : EntityDataTable
    {
        /// <summary>
        /// テーブル名です。
        /// </summary>
        public const string TABLE_NAME = "tblTrainingFolderTheorSyllabusTask";

        /// <summary>
        /// カリキュラムのタスクIDカラムです。
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colTrainingFolderTheorSyllabusTaskID = new EntityDataColumnAutoIncrement("TrainingFolderTheorSyllabusTaskID");

        /// <summary>
        /// 訓練記録IDカラムです。
        /// </summary>
        public readonly EntityDataColumn colTrainingFolderID = new EntityDataColumn("TrainingFolderID", typeof (int)) {Copy = false};

        /// <summary>
        /// 名前カラムカラムです。
        /// </summary>
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof (string));

        /// <summary>
        /// 説明カラムです。
        /// </summary>
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof (string));

        /// <summary>
        /// 時間カラムです。
        /// </summary>
        public readonly EntityDataColumn colHours = new EntityDataColumn("Hours", typeof (int));

        /// <summary>
        /// 完了時間カラムです。
        /// </summary>
        public readonly EntityDataColumn colCompletedHours = new EntityDataColumn("CompletedHours", typeof (int)) {Copy = false};

        /// <summary>
        /// 訓練時間カラムです。
        /// </summary>
        public readonly EntityDataColumn colHoursPractice = new EntityDataColumn("HoursPractice", typeof (int));

        /// <summary>
        /// 完了訓練時間カラムです。
        /// </summary>
        public readonly EntityDataColumn colCompletedHoursPractice = new EntityDataColumn("CompletedHoursPractice", typeof (int)) {Copy = false};

        /// <summary>
        /// 試験時間カラムです。
        /// </summary>
        public readonly EntityDataColumn colHoursExam = new EntityDataColumn("HoursExam", typeof (decimal));

        /// <summary>
        /// 完了試験時間カラムです。
        /// </summary>
        public readonly EntityDataColumn colCompletedHoursExam = new EntityDataColumn("CompletedHoursExam", typeof (decimal)) {Copy = false};

        /// <summary>
        /// オリジナルのカルキュラムタスクIDカラムです。
        /// </summary>
        public readonly EntityDataColumn colOrigTheorSyllabusTaskID = new EntityDataColumn("OrigTheorSyllabusTaskID", typeof (int));

        /// <summary>
        /// 順序番号カラムです。
        /// </summary>
        public readonly EntityDataColumn colOrderNumber = new EntityDataColumn("OrderNumber", typeof (int)) {DefaultValue = 0};

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public TableTrainingFolderTheorSyllabusTask()
        {
            TableName = TABLE_NAME;

            // Adds the twelve column fields. Every column read by the members below must be
            // registered here, because DataRow access with a column from another table throws.
            Columns.AddRange(new[]
            {
                colTrainingFolderTheorSyllabusTaskID,
                colTrainingFolderID,
                colName,
                colDescription,
                colHours,
                colCompletedHours,
                colHoursPractice,
                colCompletedHoursPractice,
                colHoursExam,
                colCompletedHoursExam,
                colOrigTheorSyllabusTaskID,
                colOrderNumber
            });
        }

        /// <summary>
        /// 時間数があるかどうかを取得します。
        /// </summary>
        public bool HasHours
        {
            get
            {
                // True when the planned theory hours of all undeleted rows add up to more than
                // zero; rows of 0 and 3 hours sum to 3, so true. Enumerable.Sum over int is
                // checked and throws OverflowException on overflow.
                return UndeletedRows().Sum(r => r.ConvertField<int>(colHours)) > 0;
            }
        }

        /// <summary>
        /// 訓練時間数があるかどうかを取得します。
        /// </summary>
        public bool HasHoursPractice
        {
            get
            {
                return UndeletedRows().Sum(r => r.ConvertField<int>(colHoursPractice)) > 0;
            }
        }

        /// <summary>
        /// 試験時間数があるかどうかを取得します。
        /// </summary>
        public bool HasHoursExam
        {
            get
            {
                // Summed as decimal, so a fractional exam time such as 0.5 on its own makes this
                // true.
                return UndeletedRows().Sum(r => r.ConvertField<decimal>(colHoursExam)) > 0;
            }
        }

        /// <summary>
        /// 完了した時間を登録します。
        /// </summary>
        /// <param name="origTaskId">オリジナルのカリキュラムのタスクID</param>
        /// <param name="hours">座学時間</param>
        /// <param name="hoursPractice">訓練時間</param>
        /// <param name="hoursExam">試験時間</param>
        public void SetCompletedHours(int origTaskId, int hours, int hoursPractice, decimal hoursExam)
        {
            // Takes the first undeleted row with that original task ID. Other rows with the same
            // ID keep their values, and no match leaves the table unchanged.
            var dr = UndeletedRows().Where(r => r.Field<int>(colOrigTheorSyllabusTaskID) == origTaskId)
                .FirstOrDefault();
            if (dr != null)
            {
                // The three completed columns are overwritten, not added to: a call with 4 after
                // an earlier call with 3 leaves 4.
                dr[colCompletedHours] = hours;
                dr[colCompletedHoursPractice] = hoursPractice;
                dr[colCompletedHoursExam] = hoursExam;
            }
        }

        /// <summary>
        /// 残りの座学時間を取得します。
        /// </summary>
        /// <param name="origTaskId">オリジナルカリキュラムのタスクID</param>
        /// <returns>座学時間</returns>
        public int GetRestHours(int origTaskId)
        {
            return GetRestInt(origTaskId, colHours, colCompletedHours);
        }

        /// <summary>
        /// 残りの訓練時間を取得します。
        /// </summary>
        /// <param name="origTaskId">オリジナルカリキュラムのタスクID</param>
        /// <returns>訓練時間</returns>
        public int GetRestHoursPractice(int origTaskId)
        {
            return GetRestInt(origTaskId, colHoursPractice, colCompletedHoursPractice);
        }

        /// <summary>
        /// 残りの試験時間を取得します。
        /// </summary>
        /// <param name="origTaskId">オリジナルカリキュラムのタスクID</param>
        /// <returns>試験時間</returns>
        public decimal GetRestHoursExam(int origTaskId)
        {
            return GetRestDecimal(origTaskId, colHoursExam, colCompletedHoursExam);
        }

        /// <summary>
        /// 残りの整数時間を取得します。
        /// </summary>
        /// <param name="origTaskId">オリジナルのカリキュラムのタスクID</param>
        /// <param name="col">時間カラム</param>
        /// <param name="colCompleted">終了時間カラム</param>
        /// <returns>残りの時間</returns>
        int GetRestInt(int origTaskId, DataColumn col, DataColumn colCompleted)
        {
            // Computes planned minus completed for the first matching row, with no lower bound: 10
            // planned and 12 completed give -2. With no matching row, FirstOrDefault yields 0, the
            // same result as a task with nothing left.
            var result = UndeletedRows().Where(r => r.Field<int>(colOrigTheorSyllabusTaskID) == origTaskId)
                .Select(r => r.ConvertField<int>(col) - r.ConvertField<int>(colCompleted)).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// 残りの実数時間を取得します。
        /// </summary>
        /// <param name="origTaskId">オリジナルのカリキュラムのタスクID</param>
        /// <param name="col">時間カラム</param>
        /// <param name="colCompleted">終了時間カラム</param>
        /// <returns>残りの時間</returns>
        decimal GetRestDecimal(int origTaskId, DataColumn col, DataColumn colCompleted)
        {
            // Same as GetRestInt but in decimal, so 2.5 planned and 1 completed give 1.5. No match
            // also gives 0.
            var result = UndeletedRows().Where(r => r.Field<int>(colOrigTheorSyllabusTaskID) == origTaskId)
                .Select(r => r.ConvertField<decimal>(col) - r.ConvertField<decimal>(colCompleted)).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// 終了した時間があるかを判定します。
        /// </summary>
        /// <returns>True:ある False:ない</returns>
        public bool AreLessons()
        {
            // Each of the three checks makes its own pass over the undeleted rows. The result is
            // true if any kind of completed time totals more than zero.
            bool res1 = UndeletedRows().Sum(r => r.ConvertField<int>(colCompletedHours))>0;
            bool res2 = UndeletedRows().Sum(r => r.ConvertField<int>(colCompletedHoursPractice))>0;
            bool res3 = UndeletedRows().Sum(r => r.ConvertField<decimal>(colCompletedHoursExam))>0;
            return res1 || res2 || res3;
        }
    }
}
