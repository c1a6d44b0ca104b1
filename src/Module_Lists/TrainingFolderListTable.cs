/*
 * Holds training folder rows and answers lookups over them, ignoring deleted rows. FolderName and
 * IsFolderLocked are filled by TrainingFolderListManager.Load, so the lookups that read them rely
 * on that load having run. Lookups by id fall back to the type default, which is 0, false or null,
 * when no row matches.
 */
using System;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Lists
{
    public class TrainingFolderListTable : DataTable
    {
        public const string TABLE_NAME = "tblTrainingFolder";

        public readonly EntityDataColumn colTrainingFolderID = new EntityDataColumn("TrainingFolderID", typeof(int));
        public readonly EntityDataColumn colTrainingOrgID = new EntityDataColumn("TrainingOrgID", typeof(int));
        public readonly EntityDataColumn colStudentAccountID = new EntityDataColumn("StudentAccountID", typeof(int));
        public readonly EntityDataColumn colTrainingKindID = new EntityDataColumn("TrainingKindID", typeof(int));
        public readonly EntityDataColumn colDateStart = new EntityDataColumn("DateStart", typeof(DateTime));
        public readonly EntityDataColumn colDateEnd = new EntityDataColumn("DateEnd", typeof(DateTime));
        /// <summary>
        /// New rows are preselectable unless a caller sets this to false.
        /// </summary>
        public readonly EntityDataColumn colPreselectFolder = new EntityDataColumn("PreselectFolder", typeof(bool)) { DefaultValue = true };
        public readonly EntityDataColumn colLockLevel = new EntityDataColumn("LockLevel", typeof(int));
        /// <summary>
        /// Filled from the account and training kind lists by TrainingFolderListManager.Load, not
        /// read from the stored row.
        /// </summary>
        public readonly EntityDataColumn colFolderName = new EntityDataColumn("FolderName", typeof(string)) { IsComputed = true };
        /// <summary>
        /// Derived from LockLevel during the manager's load; the default false covers rows added
        /// before that runs.
        /// </summary>
        public readonly EntityDataColumn colIsFolderLocked = new EntityDataColumn("IsFolderLocked", typeof(bool)) { DefaultValue = false, IsComputed = true };

        public TrainingFolderListTable()
        {
            TableName = TABLE_NAME;
            this.Columns.AddRange(new DataColumn[] { colTrainingFolderID, colTrainingOrgID,
                colTrainingKindID, colDateStart, colDateEnd, colStudentAccountID, colPreselectFolder, colIsFolderLocked,
                colFolderName, colLockLevel});
        }

        /// <summary>
        /// Picks the earliest-starting folder that has no end date, belongs to the account, is
        /// preselectable and is not locked. Returns null if no folder qualifies. Deleted rows are
        /// skipped.
        /// </summary>
        public DataRow FindFirstUnclosedFolderForAccount(int accountId)
        {
            // A DBNull DateEnd marks a folder as still open. Field<bool> throws on DBNull, so
            // PreselectFolder and IsFolderLocked need values on every row that reaches those
            // checks. Ordering by DateStart lets FirstOrDefault pick the earliest.
            var query =
                from r in this.UndeletedRows()
                where
                    r[this.colDateEnd] == System.DBNull.Value
                    && r.ConvertField<int>(this.colStudentAccountID) == accountId
                    && r.Field<bool>(this.colPreselectFolder)
                    && r.Field<bool>(this.colIsFolderLocked) == false
                orderby r.ConvertField<DateTime>(this.colDateStart)
                select r;
            var row = query.FirstOrDefault();
            return row;
        }

        public int FindFirstUnclosedFolderIDForAccount(int accountId)
        {
            // A result of 0 means no folder qualified, so callers cannot tell that case apart from
            // a folder whose id is 0.
            int result = 0;
            var row = FindFirstUnclosedFolderForAccount(accountId);
            if (row != null)
            {
                result = row.Field<int>(this.colTrainingFolderID);
            }
            return result;
        }

        public bool IsLocked(int id)
        {
            // Matches on TrainingFolderID and reads the computed lock flag, so the result is only
            // meaningful after the manager's load has filled that column.
            var resultQuery = from r in this.UndeletedRows()
                         where r.Field<int>(this.colTrainingFolderID) == id
                         select r.Field<bool>(this.colIsFolderLocked);
            // An unknown id yields false from FirstOrDefault, so a missing folder reads as
            // unlocked.
            var result = resultQuery.FirstOrDefault();
            return result;
        }

        public string GetFolderName(int id)
        {
            var row = from r in this.UndeletedRows()
                    where r.Field<int>(this.colTrainingFolderID) == id
                    select r.ConvertField<string>(this.colFolderName);
            // Null when no undeleted row has this id.
            var result = row.FirstOrDefault() as string;
            return result;
        }
    }
}
