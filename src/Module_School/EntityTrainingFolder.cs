/*
 * Holds one training folder in memory as related tables: flight syllabus tasks with their flight
 * records, theoretical tasks with chapters and subchapters, licences and file attachments.
 * Loading, saving and deleting go through a data manager. A folder can be filled from a flight or
 * theoretical syllabus and later re-synced with it, matching rows through the origin-ID columns
 * written during the copy. On re-sync, rows missing from the syllabus are deleted only when they
 * carry no progress, missing rows are added, and matching rows get the syllabus data again.
 * Progress on tasks is recomputed from flight records and from theoretical record tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Lists;
using FO.Users;
using FO.Utility;
using FO.FileStore;
using DevExpress.XtraScheduler;

namespace FO.Module_School
{
    public class EntityTrainingFolder : EntityDataSet
    {
        public TableTrainingFolder TableTrainingFolder { get; private set; }
        public TableTrainingFolderFlightSyllabusTask TableFlightTasks { get; private set; }
        public TableTrainingFolderTheorSyllabusTask TableTheorTasks { get; private set; }
        public TableTrainingFolderTheorSyllabusChapter TableTheorChapters { get; private set; }
        public TableTrainingFolderTheorSyllabusSubChapter TableTheorSubChapters { get; private set; }
        public TableTrainingFlightRecord TableFlightRecords { get; private set; }

        public TableTrainingToLicense TableLicense { get; private set; }
        public TableFileAttachment TableAttachment { get; private set; }
        /// <summary>
        /// Each entity instance creates its own data manager, which does every load, save and
        /// delete below.
        /// </summary>
        DataManagerTrainingFolder _dm = new DataManagerTrainingFolder();

        DataRelation _relFlightTasksToFolder;
        DataRelation _relTheorTasksToFolder;
        DataRelation _relTheorChaptersToTask;
        DataRelation _relTheorSubChaptersToChapter;

        /// <summary>
        /// Unlike the theoretical creation helpers, which pass null, AddFlightRecord passes this
        /// relation to NewChildRow.
        /// </summary>
        DataRelation _relFlightRecordToFlightTask;

        DataRelation _relLicensesToFolder;

        DataRelation _relAttachmentsToFolder;

        public EntityTrainingFolder()
        {
            TableTrainingFolder = new TableTrainingFolder();
            TableFlightTasks = new TableTrainingFolderFlightSyllabusTask();
            TableTheorTasks = new TableTrainingFolderTheorSyllabusTask();
            TableTheorChapters = new TableTrainingFolderTheorSyllabusChapter();
            TableTheorSubChapters = new TableTrainingFolderTheorSyllabusSubChapter();
            TableFlightRecords = new TableTrainingFlightRecord();

            // The lambda reads TableTrainingFolder.EntityRow each time it is invoked, so the
            // licence table sees the folder row current at that moment, not the one at
            // construction.
            TableLicense = new TableTrainingToLicense(
                "tblTrainingFolderLicense", "TrainingFolderLicenseID", "TrainingFolderID",
                () => TableTrainingFolder.EntityRow);

            TableAttachment = new TableFileAttachment("trainingFolder");

            // Tables must belong to this DataSet before Relations.Add is called on their columns.
            // This Relations.Add overload also creates a unique constraint on the parent column
            // and a foreign key on the child column, so child rows must point at an existing
            // parent key.
            Tables.AddRange(new DataTable[] { TableTrainingFolder, TableFlightTasks, TableTheorTasks, TableTheorChapters, TableTheorSubChapters, TableFlightRecords, 
                TableLicense, TableAttachment});

            // Relations form two chains under the folder (folder, flight task, flight record;
            // folder, theoretical task, chapter, subchapter) plus direct folder links for
            // attachments and licences.
            _relFlightTasksToFolder = Relations.Add("FlightTasksToFolder",
                TableTrainingFolder.colTrainingFolderID, TableFlightTasks.colTrainingFolderID);

            _relFlightRecordToFlightTask = Relations.Add("FlightRecordsToFlightTask",
                TableFlightTasks.colTrainingFolderFlightSyllabusTaskID, TableFlightRecords.colFolderTaskID);

            _relTheorTasksToFolder = Relations.Add("TheorTasksToFolder",
                TableTrainingFolder.colTrainingFolderID, TableTheorTasks.colTrainingFolderID);

            _relTheorChaptersToTask = Relations.Add("TheorChaptersToTask",
                TableTheorTasks.colTrainingFolderTheorSyllabusTaskID, TableTheorChapters.colTrainingFolderTheorSyllabusTaskID);

            _relTheorSubChaptersToChapter = Relations.Add("TheorSubChaptersToChapter",
                TableTheorChapters.colTrainingFolderTheorSyllabusChapterID, TableTheorSubChapters.colChapterID);

            _relAttachmentsToFolder = Relations.Add("AttachmentsToFolder",
                TableTrainingFolder.colTrainingFolderID, TableAttachment.colMasterRecordID);

            _relLicensesToFolder = Relations.Add("LicensesToFolder",
                TableTrainingFolder.colTrainingFolderID, TableLicense.colParentID);
        }

        /// <summary>
        /// The row count check keeps EntityRow from being read on an empty dataset. An unloaded
        /// folder therefore reports as not locked, and any positive locking level reports as
        /// locked.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return TableTrainingFolder.Rows.Count > 0 && TableTrainingFolder.GetLockingLevel(TableTrainingFolder.EntityRow) > 0;
            }
        }

        /// <summary>
        /// Clear empties every table, so the new folder record is the only row afterwards.
        /// </summary>
        public override void NewEntity()
        {
            Clear();
            TableTrainingFolder.NewRecord();
        }

        /// <summary>
        /// NewEntity must run first because the flight and theoretical copies are parented to the
        /// new dataset's folder row. Folder fields, flight tasks, the theoretical hierarchy and
        /// attachments are copied; flight records and licences are not.
        /// </summary>
        public override EntityDataSet CopyEntity()
        {
            EntityTrainingFolder ds = new EntityTrainingFolder();
            ds.NewEntity();
            ds.TableTrainingFolder.CopyFromEntityTable(TableTrainingFolder);
            ds.TableFlightTasks.CopyAllRows(TableFlightTasks, ds.TableTrainingFolder.EntityRow);
            ds.CopyTheorTasks(this);
            ds.TableAttachment.CopyInTo(TableAttachment);
            return ds;
        }

        public override void LoadEntity(int id)
        {
            // Clearing first makes a load replace the current contents rather than merge with
            // them.
            Clear();
            _dm.LoadTrainingFolder(this, id);
        }

        /// <summary>
        /// Same load, but run inside the caller's data context.
        /// </summary>
        public void LoadEntity(DataContext ctx, int id)
        {
            Clear();
            _dm.LoadTrainingFolder(ctx, this, id);
        }

        public void LoadEntityForFooImport(DataContext ctx, int id)
        {
            Clear();
            _dm.LoadTrainingFolderForFooImport(ctx, this, id);
        }

        /// <summary>
        /// Unused images are removed and audit columns stamped with the current user's name before
        /// the save. Afterwards the folder is reloaded by the ID read from the folder row,
        /// replacing all in-memory rows with what the data manager returns, and the global folder
        /// list is refreshed.
        /// </summary>
        public override void SaveEntity()
        {
            ImageStoreManager.RemoveEnityUnusedImage(TableTrainingFolder.EntityRow, TableTrainingFolder.colPhotoImgName.ColumnName);
            EntityDataTableStdColumns.SetAuditColumns(TableTrainingFolder, User.Current.UserName);
            _dm.SaveTrainingFolder(this);
            LoadEntity(TableTrainingFolder.colTrainingFolderID.GetValue<int>());
            GlobalLists.TrainingFolderList.Refresh();
        }

        /// <summary>
        /// Inside a caller's context the save does neither the reload nor the list refresh, leaving
        /// the dataset as it was before saving.
        /// </summary>
        public void SaveEntity(DataContext ctx)
        {
            ImageStoreManager.RemoveEnityUnusedImage(TableTrainingFolder.EntityRow, TableTrainingFolder.colPhotoImgName.ColumnName);
            EntityDataTableStdColumns.SetAuditColumns(TableTrainingFolder, User.Current.UserName);
            _dm.SaveTrainingFolder(ctx, this);
        }

        public override void DeleteEntity()
        {
            // The stored photo is deleted before the database records, then the global list is
            // refreshed.
            TableTrainingFolder.DeletePhotoFromStore();
            _dm.DeleteTrainingFolder(this);
            GlobalLists.TrainingFolderList.Refresh();
        }

        public override void Validate()
        {
            base.Validate();
            TableTrainingFolder.Validate();
        }

        /// <summary>
        /// Walks the source's undeleted tasks, creates each under this dataset's folder row, and
        /// copies the chapter tree by the source task's own ID. Parent rows are added to the table
        /// before their children are created.
        /// </summary>
        void CopyTheorTasks(EntityTrainingFolder srcDS)
        {
            foreach (DataRow rowTask in srcDS.TableTheorTasks.UndeletedRows())
            {
                DataRow newRowTask = NewTheorTask(TableTrainingFolder.EntityRow);
                TableTheorTasks.Rows.Add(newRowTask);
                TableTheorTasks.CopyEntityRow(rowTask, newRowTask);
                CopyChapters(newRowTask, srcDS, rowTask.Field<int>(srcDS.TableTheorTasks.colTrainingFolderTheorSyllabusTaskID));
            }
        }

        void CopyChapters(DataRow newTask, EntityTrainingFolder srcDS, int taskId)
        {
            // A null result means the task has no chapters, and the copy stops at that level.
            IEnumerable<DataRow> chaps = srcDS.TableTheorChapters.GetChaptersForTask(taskId);
            if (chaps == null)
                return;
            foreach (DataRow chapRow in chaps)
            {
                DataRow newChapRow = NewTheorChapter(newTask);
                TableTheorChapters.Rows.Add(newChapRow);
                TableTheorChapters.CopyEntityRow(chapRow, newChapRow);
                CopySubChapters(newChapRow, srcDS, chapRow.Field<int>(srcDS.TableTheorChapters.colTrainingFolderTheorSyllabusChapterID));
            }
        }

        void CopySubChapters(DataRow newChapter, EntityTrainingFolder srcDS, int chapterId)
        {
            IEnumerable<DataRow> subchaps = srcDS.TableTheorSubChapters.GetSubchapters(chapterId);
            if (subchaps == null)
                return;
            foreach (DataRow subrow in subchaps)
            {
                DataRow newSubRow = NewTheorSubChapter(newChapter);
                TableTheorSubChapters.Rows.Add(newSubRow);
                TableTheorSubChapters.CopyEntityRow(subrow, newSubRow);
            }
        }

        /// <summary>
        /// The order number is one past the table's current maximum; with existing order numbers 1,
        /// 2 and 3 the new task gets 4. GetMaxOrder takes no parent argument. The returned row is
        /// not yet in the table; callers add it.
        /// </summary>
        public DataRow NewTheorTask(DataRow parentFolder)
        {
            DataRow row = TableTheorTasks.NewChildRow(parentFolder, null);
            row[TableTheorTasks.colOrderNumber] = TableTheorTasks.GetMaxOrder() + 1;
            return row;
        }

        public DataRow NewTheorChapter(DataRow parentTask)
        {
            DataRow row = TableTheorChapters.NewChildRow(parentTask, null);
            row[TableTheorChapters.colOrderNumber] = TableTheorChapters.GetMaxOrder() + 1;
            return row;
        }

        public DataRow NewTheorSubChapter(DataRow parentChapter)
        {
            DataRow row = TableTheorSubChapters.NewChildRow(parentChapter, null);
            row[TableTheorSubChapters.colOrderNumber] = TableTheorSubChapters.GetMaxOrder() + 1;
            return row;
        }

        /// <summary>
        /// ToList materializes the rows before Delete runs, so deletion does not change the
        /// sequence being enumerated. All flight records are deleted before the syllabus is loaded,
        /// so they stay deleted even when the load fails and the method returns early.
        /// </summary>
        public void CopyFromFlightSyllabus(int flightSyllabusId)
        {
            TableFlightRecords.UndeletedRows().ToList().ForEach(r => r.Delete());
            EntityFlightSyllabus ds = new EntityFlightSyllabus();
            ds.LoadEntity(flightSyllabusId);
            if (!ds.IsLoaded)
                return;
            TableFlightTasks.CopyFromFlightSyllabus(ds, TableTrainingFolder.EntityRow);
        }

        /// <summary>
        /// Creates the record as a child of the given task through the flight-record relation and
        /// adds it to the table at once.
        /// </summary>
        public DataRow AddFlightRecord(DataRow rowTask)
        {
            DataRow newRow = TableFlightRecords.NewChildRow(rowTask, _relFlightRecordToFlightTask);
            TableFlightRecords.Rows.Add(newRow);
            return newRow;
        }



        /// <summary>
        /// Recomputes a task's completed totals from its flight records. The task is looked up by
        /// the folder task ID, not by the syllabus origin ID. An unknown or deleted task is
        /// silently ignored. Each completed column is the sum of the matching record column for
        /// that task, and the not-close flag comes from GetLastNotClose.
        /// </summary>
        public void UpdateFlightTaskCompletness(int taskId)
        {
            DataRow row = TableFlightTasks.UndeletedRows().Where(r => r.Field<int>(TableFlightTasks.colTrainingFolderFlightSyllabusTaskID) == taskId).FirstOrDefault();
            if (row == null)
                return;
            row[TableFlightTasks.colCompletedFlightTimeDual] = TableFlightRecords.GetSum(TableFlightRecords.colFlightTimeDual, taskId);
            row[TableFlightTasks.colCompletedFlightTimeSolo] = TableFlightRecords.GetSum(TableFlightRecords.colFlightTimeSolo, taskId);
            row[TableFlightTasks.colCompletedFlightTimeIFR] = TableFlightRecords.GetSum(TableFlightRecords.colFlightTimeIFR, taskId);
            row[TableFlightTasks.colCompletedFlightTimeSim] = TableFlightRecords.GetSum(TableFlightRecords.colFlightTimeSim, taskId);
            row[TableFlightTasks.colCompletedLandingCountDual] = TableFlightRecords.GetSum(TableFlightRecords.colLandingCountDual, taskId);
            row[TableFlightTasks.colCompletedLandingCountSolo] = TableFlightRecords.GetSum(TableFlightRecords.colLandingCountSolo, taskId);
            row[TableFlightTasks.colCompletedApproachCount] = TableFlightRecords.GetSum(TableFlightRecords.colApproachCount, taskId);
            row[TableFlightTasks.colCompletedApproachCountSim] = TableFlightRecords.GetSum(TableFlightRecords.colApproachCountSim, taskId);
            row[TableFlightTasks.colNotClose] = TableFlightRecords.GetLastNotClose(taskId);
        }

        public void CopyFromTheorSyllabus(int theorSyllabusId)
        {
            // Existing theoretical rows are deleted from subchapters up to tasks before the
            // syllabus is loaded, so a failed load leaves the folder with no theoretical rows.
            TableTheorSubChapters.UndeletedRows().ToList().ForEach(r => r.Delete());
            TableTheorChapters.UndeletedRows().ToList().ForEach(r => r.Delete());
            TableTheorTasks.UndeletedRows().ToList().ForEach(r => r.Delete());

            EntityTheorSyllabus ds = new EntityTheorSyllabus();
            ds.LoadEntity(theorSyllabusId);
            if (!ds.IsLoaded)
                return;
            CopyTheorTasksFromSyllabus(ds);
        }

        void CopyTheorTasksFromSyllabus(EntityTheorSyllabus ds)
        {
            foreach (DataRow rowTask in ds.TableTasks.UndeletedRows())
            {
                CopyTheorTaskFromSyllabus(ds, rowTask);
            }
        }

        /// <summary>
        /// The syllabus task ID is captured before the copy and stored in
        /// colOrigTheorSyllabusTaskID. UpdateTheorSyllabus and UpdateTheorRecords later match
        /// folder rows to the syllabus through this column.
        /// </summary>
        void CopyTheorTaskFromSyllabus(EntityTheorSyllabus ds, DataRow r)
        {
            int origTaskId = r.Field<int>(ds.TableTasks.colID);
            DataRow newTaskRow = NewTheorTask(TableTrainingFolder.EntityRow);
            TableTheorTasks.Rows.Add(newTaskRow);
            ds.TableTasks.CopyEntityRow(r, newTaskRow);
            newTaskRow[TableTheorTasks.colOrigTheorSyllabusTaskID] = origTaskId;
            CopyTheorChaptersFromSyllabus(ds, origTaskId, newTaskRow);
        }

        /// <summary>
        /// Chapters and their subchapters get their origin IDs the same way, so re-syncs can find
        /// them again.
        /// </summary>
        void CopyTheorChaptersFromSyllabus(EntityTheorSyllabus ds, int taskId, DataRow parentTask)
        {
            IEnumerable<DataRow> chaps = ds.TableChapters.GetChaptersForTask(taskId);
            foreach (DataRow chapRow in chaps)
            {
                int origChapId = chapRow.Field<int>(ds.TableChapters.colTrainingTheorSyllabusChapterID);
                DataRow newChapRow = NewTheorChapter(parentTask);
                TableTheorChapters.Rows.Add(newChapRow);
                ds.TableChapters.CopyEntityRow(chapRow, newChapRow);
                newChapRow[TableTheorChapters.colOrigTheorSyllabusChapterID] = origChapId;
                CopyTheorSubChaptersFromSyllabus(ds, origChapId, newChapRow);
            }
        }

        void CopyTheorSubChaptersFromSyllabus(EntityTheorSyllabus ds, int chapterId, DataRow parentChap)
        {
            IEnumerable<DataRow> subchaps = ds.TableSubChapter.GetSubchapters(chapterId);
            foreach (DataRow subrow in subchaps)
            {                
                DataRow newSubRow = NewTheorSubChapter(parentChap);
                TableTheorSubChapters.Rows.Add(newSubRow);
                ds.TableSubChapter.CopyEntityRow(subrow, newSubRow);
                newSubRow[TableTheorSubChapters.colOrigTheorSyllabusSubChapterID] = subrow.Field<int>(ds.TableSubChapter.colTrainingTheorSyllabusSubChapterID);
            }
        }

        /// <summary>
        /// Steps run in a fixed order: delete outdated chapters and tasks, add missing tasks
        /// together with their chapters, add chapters missing under existing tasks, then copy
        /// syllabus data onto all matching rows. New tasks come before the chapter step, so their
        /// chapters already carry origin IDs and are not added twice. For example, syllabus tasks
        /// {10, 11} and folder origins {10, 12}: 12 is deleted if it has no hours, 11 is added with
        /// its chapters.
        /// </summary>
        public void UpdateTheorSyllabus(EntityTheorSyllabus ds)
        {
            // удаляем неактуальные главы
            var syllChapIds = ds.TableChapters.UndeletedRows().Select(r => r.Field<int>(ds.TableChapters.colTrainingTheorSyllabusChapterID));
            // A chapter marked completed is kept even when the syllabus no longer contains it.
            List<DataRow> chapsToDelete = TableTheorChapters.UndeletedRows().Where(r => !syllChapIds.Contains(r.ConvertField<int>(TableTheorChapters.colOrigTheorSyllabusChapterID)) 
                && !r.Field<bool>(TableTheorChapters.colIsCompleted)).ToList();
            chapsToDelete.ForEach(i => i.Delete());
            // удаляем неактуальные занятия
            var syllTaskIds = ds.TableTasks.UndeletedRows().Select(r => r.Field<int>(ds.TableTasks.colID));
            // A task is deleted only when all three completed-hour columns are zero; any recorded
            // hours keep it.
            List<DataRow> tasksToDelete = TableTheorTasks.UndeletedRows().Where(r => !syllTaskIds.Contains(r.ConvertField<int>(TableTheorTasks.colOrigTheorSyllabusTaskID))
                 && r.ConvertField<int>(TableTheorTasks.colCompletedHours) == 0 && r.ConvertField<int>(TableTheorTasks.colCompletedHoursPractice) == 0 && r.ConvertField<decimal>(TableTheorTasks.colCompletedHoursExam) == 0).ToList();
            tasksToDelete.ForEach(i => i.Delete());

            // добавляем занятия
            var folderTasksIds = TableTheorTasks.UndeletedRows().Select(r => r.ConvertField<int>(TableTheorTasks.colOrigTheorSyllabusTaskID));
            // folderTasksIds is a deferred query, but ToList evaluates it here, before any new
            // task is added.
            List<DataRow> newTasks = ds.TableTasks.UndeletedRows().Where(r => !folderTasksIds.Contains(r.Field<int>(ds.TableTasks.colID))).ToList();
            newTasks.ForEach(r => CopyTheorTaskFromSyllabus(ds, r));
            // добавляем главы
            var folderChapsIds = TableTheorChapters.UndeletedRows().Select(r => r.ConvertField<int>(TableTheorChapters.colOrigTheorSyllabusChapterID));
            List<DataRow> newChaps = ds.TableChapters.UndeletedRows().Where(r => !folderChapsIds.Contains(r.Field<int>(ds.TableChapters.colTrainingTheorSyllabusChapterID))).ToList();
            newChaps.ForEach(r =>
            {
                // The parent is the folder task whose origin ID equals the chapter's syllabus task
                // ID. If no such task exists, for example because it was kept out, the chapter is
                // skipped. Subchapters are not copied in this branch.
                DataRow parTask = TableTheorTasks.UndeletedRows().Where(rr => rr.ConvertField<int>(TableTheorTasks.colOrigTheorSyllabusTaskID) == r.ConvertField<int>(ds.TableChapters.colTrainingTheorSyllabusTaskID)).FirstOrDefault();
                if (parTask != null)
                {
                    DataRow newChapRow = NewTheorChapter(parTask);
                    TableTheorChapters.Rows.Add(newChapRow);
                    ds.TableChapters.CopyEntityRow(r, newChapRow);
                    newChapRow[TableTheorChapters.colOrigTheorSyllabusChapterID] = r.ConvertField<int>(ds.TableChapters.colTrainingTheorSyllabusChapterID);
                }
            });
            // обновляем данные занятий
            foreach (DataRow syllTaskRow in ds.TableTasks.UndeletedRows())
            {
                UpdateTheorTask(ds, syllTaskRow);
            }
            // обновляем данные глав
            foreach (DataRow syllChapRow in ds.TableChapters.UndeletedRows())
            {
                UpdateTheorChapter(ds, syllChapRow);
            }
        }

        /// <summary>
        /// Finds the folder task whose origin ID matches the syllabus task and copies the syllabus
        /// fields onto it. It does nothing when no undeleted folder task matches.
        /// </summary>
        void UpdateTheorTask(EntityTheorSyllabus ds, DataRow rowSyll)
        {
            int taskId = rowSyll.Field<int>(ds.TableTasks.colID);
            TableTheorSyllabusTask syllT = ds.TableTasks as TableTheorSyllabusTask;
            DataRow rowTask = TableTheorTasks.UndeletedRows().Where(r => r.ConvertField<int>(TableTheorTasks.colOrigTheorSyllabusTaskID) == taskId).FirstOrDefault();
            if (rowTask == null)
                return;
            syllT.CopyEntityRow(rowSyll, rowTask);
        }

        /// <summary>
        /// The chapter counterpart of UpdateTheorTask, matched on the chapter origin ID.
        /// </summary>
        void UpdateTheorChapter(EntityTheorSyllabus ds, DataRow rowSyllChap)
        {
            int chapId = rowSyllChap.Field<int>(ds.TableChapters.colTrainingTheorSyllabusChapterID);
            DataRow rowChap = TableTheorChapters.UndeletedRows().Where(r => r.ConvertField<int>(TableTheorChapters.colOrigTheorSyllabusChapterID) == chapId).FirstOrDefault();
            if (rowChap == null)
                return;
            ds.TableChapters.CopyEntityRow(rowSyllChap, rowChap);
        }

        public void UpdateFlightSyllabus(EntityFlightSyllabus ds)
        {
            // удаляем неактуальные занятия
            var syllTaskIds = ds.TableTasks.UndeletedRows().Select(r => r.Field<int>(ds.TableTasks.colID));
            // A folder flight task that is no longer in the syllabus is deleted only when it has
            // no undeleted flight records. Tasks with logged flights stay.
            List<DataRow> tasksToDelete = TableFlightTasks.UndeletedRows().Where(r => !syllTaskIds.Contains(r.ConvertField<int>(TableFlightTasks.colOrigFlightSyllabusTaskID))
                && !HasFlightTaskRecords(r.Field<int>(TableFlightTasks.colTrainingFolderFlightSyllabusTaskID))).ToList();
            tasksToDelete.ForEach(i => i.Delete());

            // добавляем занятия
            var folderTaskIds = TableFlightTasks.UndeletedRows().Select(r => r.ConvertField<int>(TableFlightTasks.colOrigFlightSyllabusTaskID));
            List<DataRow> newTasks = ds.TableTasks.UndeletedRows().Where(r => !folderTaskIds.Contains(r.Field<int>(ds.TableTasks.colID))).ToList();
            // Missing syllabus tasks are created under the current folder row. The update loop
            // below then copies syllabus data onto them again along with the existing ones.
            newTasks.ForEach(i => TableFlightTasks.CopyRowFromFlightSyllabus(ds, i, TableTrainingFolder.EntityRow));

            // обновляем данные занятий
            foreach (DataRow syllRow in ds.TableTasks.UndeletedRows())
            {
                DataRow folderRow = TableFlightTasks.UndeletedRows()
                    .Where(r => r.ConvertField<int>(TableFlightTasks.colOrigFlightSyllabusTaskID) == syllRow.Field<int>(ds.TableTasks.colID)).FirstOrDefault();
                if (folderRow == null)
                    continue;
                ds.TableTasks.CopyEntityRow(syllRow, folderRow);
            }
        }

        /// <summary>
        /// Hours come from the record table keyed by syllabus task ID and are matched on the
        /// folder's origin-ID column. Every task with an entry gets its three hour values set.
        /// </summary>
        public void UpdateTheorRecords(TableTheorRecords tbl)
        {
            IEnumerable<TaskHours> tasks = tbl.GetTaskHours();
            var tasksIds = tasks.Select(t => t.TaskID);
            // Lessons that have no records are reset to zero hours.
            TableTheorTasks.UndeletedRows().Where(r => !tasksIds.Contains(r.Field<int>(TableTheorTasks.colOrigTheorSyllabusTaskID)))
                .ToList().ForEach(r => { r[TableTheorTasks.colCompletedHours] = 0; r[TableTheorTasks.colCompletedHoursPractice] = 0; r[TableTheorTasks.colCompletedHoursExam] = 0m; });
            tasks.ToList().ForEach(t => TableTheorTasks.SetCompletedHours(t.TaskID, t.Hours, t.HoursPractice, t.HoursExam));
            IEnumerable<int> chapters = tbl.GetCompletedChapters();
            // Chapters missing from the completed list are cleared before the listed ones are set,
            // so a chapter dropped from the records loses its completed flag.
            TableTheorChapters.UndeletedRows().Where(r => !chapters.Contains(r.Field<int>(TableTheorChapters.colOrigTheorSyllabusChapterID))).ToList()
                .ForEach(r => r[TableTheorChapters.colIsCompleted] = false);
            chapters.ToList().ForEach(ch => TableTheorChapters.SetChapterCompleted(ch, true));
        }

        /// <summary>
        /// True when any undeleted flight record refers to the given folder task ID.
        /// </summary>
        public bool HasFlightTaskRecords(int taskId)
        {
            return TableFlightRecords.UndeletedRows().Where(r => r.ConvertField<int>(TableFlightRecords.colFolderTaskID) == taskId).Count() > 0;
        }

        /// <summary>
        /// With the IsGI flag set, or when the planned total time is zero, one flight record is
        /// enough to complete the task. Otherwise completeness must reach at least 1.0 and the
        /// not-close flag must be false. For example, 0.95 is incomplete, and 1.0 is complete
        /// unless NotClose returns true.
        /// </summary>
        public bool IsFlightTaskCompleted(DataRow row)
        {
            int taskId = row.Field<int>(TableFlightTasks.colTrainingFolderFlightSyllabusTaskID);
            bool isGI = row.Field<bool>(TableFlightTasks.colIsGI);
            bool res = false;
            if (isGI)
            {
                res = HasFlightTaskRecords(taskId);
            }
            else
            {
                int plannedTime = TableFlightTasks.GetTotalTime(row);
                if (plannedTime == 0)
                {
                    res = HasFlightTaskRecords(taskId);
                }
                else
                {
                    decimal completeness = TableFlightTasks.GetTotalCompleteness(row);
                    bool noClose = TableFlightTasks.NotClose(row);
                    res = completeness >= 1.0M && !noClose;
                }
            }
            return res;
        }
    }
}
