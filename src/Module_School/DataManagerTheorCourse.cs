/*
 * Loads, saves and deletes a theory course as a tree of tables: course, lessons, subjects,
 * chapters, subchapters and folders. Save and delete run in one transaction. The course tables are
 * written first; then each affected training folder is reloaded, its theory records are rebuilt
 * from a joined query and it is saved again. The static query methods take an open DataContext so
 * they can run inside that transaction, and their instance overloads open a context of their own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO.Data;

namespace FO.Module_School
{
    public class DataManagerTheorCourse : DataManager
    {
        public void LoadCourse(EntityTheorCourse ds, int id)
        {
            // Each level is loaded after its parent table, whose ID column is passed as the link
            // key. Folders hang off subjects, not off chapters.
            this.RunLoadEntityTablesSimple(ds.TableCourse, ds.TableCourse.colTrainingTheorCourseID, id, ctx => {
                ctx.LoadEntityTable(ds.TableLessons, ds.TableLessons.colCourseID, id);
                ctx.LoadChildTable(ds.TableLessons, ds.TableLessons.colTrainingTheorLessonID, ds.TableSubjects, ds.TableSubjects.colLessonID);
                ctx.LoadChildTable(ds.TableSubjects, ds.TableSubjects.colTrainingTheorLessonSubjectID, ds.TableChapters, ds.TableChapters.colLessonSubjectID);
                ctx.LoadChildTable(ds.TableChapters, ds.TableChapters.colTrainingTheorLessonChapterID, ds.TableSubChapters, ds.TableSubChapters.colLessonChapterID);

                ctx.LoadChildTable(ds.TableSubjects, ds.TableSubjects.colTrainingTheorLessonSubjectID, ds.TableFolders, ds.TableFolders.colLessonSubjectID);
            });
        }

        public void SaveCourse(EntityTheorCourse ds)
        {
            this.RunInDataContextTransaction(ctx => {
                // The folder IDs are taken before anything is written, so the folders as they
                // stood before the save are rebuilt.
                var folderIds = ds.GetTrainingFolders();
                UpdateTheorCourse(ctx, ds);
                // Runs after the course tables are written, so the records read for each folder
                // already reflect this save.
                UpdateFoldersTheorRecords(ctx, folderIds);
            });
        }

        public void DeleteCourse(EntityTheorCourse ds)
        {
            this.RunInDataContextTransaction(ctx => {
                // The folders are read before the course row is deleted, so they can still be
                // rebuilt after the delete.
                var folderIds = ds.GetTrainingFolders();
                // Only the course row is marked deleted here, and UpdateTheorCourse then writes
                // that deletion.
                ds.TableCourse.EntityRow.Delete();
                UpdateTheorCourse(ctx, ds);
                UpdateFoldersTheorRecords(ctx, folderIds);
            });
        }
        
        /// <summary>
        /// Parent tables are written before their children so new child rows can reference saved
        /// parent keys.
        /// </summary>
        private void UpdateTheorCourse(DataContext ctx, EntityTheorCourse ds)
		{
            this.UpdateEntityTable(ds.TableCourse, ds.TableCourse.colTrainingTheorCourseID, ctx.Conn, ctx.Trans);
            this.UpdateEntityTable(ds.TableLessons, ds.TableLessons.colTrainingTheorLessonID, ctx.Conn, ctx.Trans);
            this.UpdateEntityTable(ds.TableSubjects, ds.TableSubjects.colTrainingTheorLessonSubjectID, ctx.Conn, ctx.Trans);
            this.UpdateEntityTable(ds.TableChapters, ds.TableChapters.colTrainingTheorLessonChapterID, ctx.Conn, ctx.Trans);
            this.UpdateEntityTable(ds.TableSubChapters, ds.TableSubChapters.colTrainingTheorLessonSubChapterID, ctx.Conn, ctx.Trans);
            this.UpdateEntityTable(ds.TableFolders, ds.TableFolders.colTrainingTheorLessonFolderID, ctx.Conn, ctx.Trans);
		}

        void UpdateFoldersTheorRecords(DataContext ctx, IEnumerable<int> folderIds)
        {
            foreach (var f in folderIds)
            {
                UpdateFolderTheorRecords(ctx, f);
            }
        }

        /// <summary>
        /// Uses the caller's context for loading, querying and saving, so all three steps run in
        /// the same transaction as the course update.
        /// </summary>
        void UpdateFolderTheorRecords(DataContext ctx, int folderId)
        {
            var folderDS = new EntityTrainingFolder();
            folderDS.LoadEntity(ctx, folderId);

            var tblRecords = new TableTheorRecords();
            LoadTheorRecords(ctx, tblRecords, folderId);
            
            folderDS.UpdateTheorRecords(tblRecords);

            folderDS.SaveEntity(ctx);
        }

        #region LoadTheorRecords

        public static void LoadTheorRecords(DataContext ctx, TableTheorRecords tbl, int folderId)
        {
            // Inner joins keep only subjects linked to a folder. The left join keeps subjects
            // without chapters, and a subject with several chapters gives one row per chapter.
            var sql = @"SELECT CourseID, tblTrainingTheorCourse.Name AS CourseName, TrainingTheorLessonID, tblTrainingTheorLesson.Name AS LessonName, StaffID, LessonDate, Hours, HoursPractice, HoursExam, TaskID, ChapterID, SyllabusID, TrainingTheorLessonSubjectID, IsHours, IsPractice, IsExam 
					FROM (((tblTrainingTheorCourse INNER JOIN tblTrainingTheorLesson ON tblTrainingTheorCourse.TrainingTheorCourseID = tblTrainingTheorLesson.CourseID) INNER JOIN tblTrainingTheorLessonSubject ON tblTrainingTheorLesson.TrainingTheorLessonID = tblTrainingTheorLessonSubject.LessonID) INNER JOIN tblTrainingTheorLessonFolder ON tblTrainingTheorLessonSubject.TrainingTheorLessonSubjectID = tblTrainingTheorLessonFolder.LessonSubjectID) LEFT JOIN tblTrainingTheorLessonChapter ON tblTrainingTheorLessonSubject.TrainingTheorLessonSubjectID = tblTrainingTheorLessonChapter.LessonSubjectID WHERE FolderID=@FLD";

            ctx.FillTable(sql, tbl, CommandParam.Int("@FLD", folderId));
        }

        public void LoadTheorRecords(TableTheorRecords tbl, int folderId)
        {
            RunInDataContext(ctx => LoadTheorRecords(ctx, tbl, folderId));
        }

        #endregion

        #region Methods - CalendarLessons

        public static DataTable GetLessonsSimpleInfo(DataContext ctx, params int[] courseIds)
        {
            var tbl = new DataTable();
               // The IDs are ints joined into the IN list as text. A lesson linked through several
               // subject folders appears once per link, ordered by date, then lesson ID.
               var sql = string.Format(@"SELECT TrainingTheorLessonID, tblTrainingTheorLesson.Name as LessonName, StaffID, LessonDate, tblTrainingTheorLesson.Note as LessonNote, Hours, HoursPractice, HoursExam, FolderID 
                                        FROM (tblTrainingTheorLesson 
                                        INNER JOIN tblTrainingTheorLessonSubject ON tblTrainingTheorLesson.TrainingTheorLessonID = tblTrainingTheorLessonSubject.LessonID) 
                                        INNER JOIN tblTrainingTheorLessonFolder ON tblTrainingTheorLessonSubject.TrainingTheorLessonSubjectID = tblTrainingTheorLessonFolder.LessonSubjectID 
                                        WHERE tblTrainingTheorLesson.CourseID IN ({0}) ORDER BY LessonDate, TrainingTheorLessonID", String.Join(",", courseIds));
                ctx.FillTable(sql, tbl);
                return tbl;          
        }

        public DataTable GetLessonsSimpleInfo(params int[] courseIds)
        {
            return RunInDataContextReturnValue(ctx => GetLessonsSimpleInfo(ctx, courseIds));
        }

        #endregion
    }
}
