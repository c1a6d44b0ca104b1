/*
 * Holds one theory course as a DataSet of six tables linked by five relations: course to lessons,
 * lesson to subjects, subject to chapters, chapter to subchapters, and subject to folders.
 * Loading, saving and deleting go through DataManagerTheorCourse, and every save is followed by a
 * reload. CopyEntity rebuilds the tree from undeleted rows through the private Copy helpers.
 * CopyForEdit copies child rows along the relations and accepts the changes, so MergeAfterEdit can
 * later bring the edits back table by table, matching rows by id. The Add methods create each
 * child row under a given parent row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Lists;
using static FO.Module_Lists.GlobalLists;
using FO.Users;

namespace FO.Module_School
{
    public class EntityTheorCourse : EntityDataSet
    {
        #region Relations

        /// <summary>
        /// The relations are kept as fields because the Add methods and CopyForEdit need them to
        /// create and walk child rows under a parent row.
        /// </summary>
        DataRelation _relCourseToLessons;
        DataRelation _relLessonToSubjects;
        DataRelation _relSubjectToChapters;
        DataRelation _relChapterToSubChapters;
        DataRelation _relSubjectToFolders;

        #endregion

        #region Tables

        public TableTheorCourse TableCourse { get; private set; }
        public TableTheorLesson TableLessons { get; private set; }
        public TableTheorLessonSubject TableSubjects { get; private set; }
        public TableTheorLessonChapter TableChapters { get; private set; }
        public TableTheorLessonSubChapter TableSubChapters { get; private set; }
        public TableTheorLessonFolder TableFolders { get; private set; }

        #endregion

        DataManagerTheorCourse _dm = new DataManagerTheorCourse();

        /// <summary>
        /// The tables must be in the DataSet before Relations.Add runs, because each relation joins
        /// columns of two of its tables. With this overload of Relations.Add, ADO.NET also creates
        /// a unique constraint on the parent column and a foreign key on the child column.
        /// </summary>
        public EntityTheorCourse()
        {
            TableCourse = new TableTheorCourse();
            TableLessons = new TableTheorLesson();
            TableSubjects = new TableTheorLessonSubject();
            TableChapters = new TableTheorLessonChapter();
            TableSubChapters = new TableTheorLessonSubChapter();
            TableFolders = new TableTheorLessonFolder();

            Tables.AddRange(TableCourse, TableLessons, TableSubjects, TableChapters, TableSubChapters, TableFolders);

            _relCourseToLessons = Relations.Add("CourseToLessons",
                                                TableCourse.colTrainingTheorCourseID, TableLessons.colCourseID);
            _relLessonToSubjects = Relations.Add("LessonToSubjects",
                                                TableLessons.colTrainingTheorLessonID, TableSubjects.colLessonID);
            _relSubjectToChapters = Relations.Add("SubjectToChapters",
                                                TableSubjects.colTrainingTheorLessonSubjectID, TableChapters.colLessonSubjectID);
            _relChapterToSubChapters = Relations.Add("ChapterToSubChapters",
                                                    TableChapters.colTrainingTheorLessonChapterID, TableSubChapters.colLessonChapterID);
            _relSubjectToFolders = Relations.Add("SubjectToFolders",
                                                TableSubjects.colTrainingTheorLessonSubjectID, TableFolders.colLessonSubjectID);
        }

        /// <summary>
        /// Clear empties every table, so after this call there is exactly one new course row and no
        /// child rows.
        /// </summary>
        public override void NewEntity()
        {
            Clear();
            TableCourse.NewRecord();
        }

        /// <summary>
        /// The copy gets its own new course row first, so that CopyLessons can hang every copied
        /// lesson, and through it every lower level, under that row rather than under the source
        /// course.
        /// </summary>
        public override EntityDataSet CopyEntity()
        {
            EntityTheorCourse copy = new EntityTheorCourse();

            copy.NewEntity();
            copy.TableCourse.CopyFromEntityTable(TableCourse);
            copy.CopyLessons(this);

            return copy;
        }

        /// <summary>
        /// Создает копию сущности для редактирования.
        /// </summary>
        public EntityTheorCourse CopyForEdit()
        {
            var copy = new EntityTheorCourse();

            copy.NewEntity();
            // Unlike CopyEntity, this path copies the course row and then the child rows through
            // the relations, keeping the copy's rows linked to their new parents at each level.
            copy.TableCourse.EntityRow.CopyFrom(TableCourse.EntityRow);

            // Each callback receives the old and the new row, so the next level is read from the
            // old row and attached to the new one.
            TableCourse.EntityRow.CopyChildRows(_relCourseToLessons, copy.TableCourse.EntityRow, copy.TableLessons, (oldLess, newLess) =>
            {
                // смотрим все предметы данного занятия
                oldLess.CopyChildRows(_relLessonToSubjects, newLess, copy.TableSubjects,
                    (oldSub, newSub) =>
                    {
                        oldSub.CopyChildRows(_relSubjectToChapters, newSub, copy.TableChapters);
                        oldSub.CopyChildRows(_relSubjectToFolders, newSub, copy.TableFolders);
                    });
            });

            // Accepting the changes marks every copied row as unchanged, so the only row states
            // left for MergeAfterEdit are the ones made while editing.
            copy.AcceptChanges();

            return copy;
        }

        /// <summary>
        /// Merges lessons, subjects, chapters and folders from the edited copy into this entity,
        /// each table matched by the name of its own id column.
        /// </summary>
        public void MergeAfterEdit(EntityTheorCourse ds)
        {
            DataSetMergeHelper.MergeChanges(TableLessons, ds.TableLessons, ds.TableLessons.colTrainingTheorLessonID.ColumnName);
            DataSetMergeHelper.MergeChanges(TableSubjects, ds.TableSubjects, ds.TableSubjects.colTrainingTheorLessonSubjectID.ColumnName);
            DataSetMergeHelper.MergeChanges(TableChapters, ds.TableChapters, ds.TableChapters.colTrainingTheorLessonChapterID.ColumnName);
            DataSetMergeHelper.MergeChanges(TableFolders, ds.TableFolders, ds.TableFolders.colTrainingTheorLessonFolderID.ColumnName);
        }

        public override void LoadEntity(int id)
        {
            // Clearing first keeps rows from an earlier load out of the newly loaded course.
            Clear();
            _dm.LoadCourse(this, id);
        }

        public override void SaveEntity()
        {
            // The audit columns are stamped with the current user's name before the save, so the
            // stored course row carries them.
            TableCourse.SetAuditColumns(User.Current.UserName);
            _dm.SaveCourse(this);
            // The id is read after the save, so the reload uses whatever id the save left in the
            // course row.
            LoadEntity(TableCourse.colTrainingTheorCourseID.GetValue<int>());
        }

        public override void DeleteEntity()
        {
            _dm.DeleteCourse(this);
        }

        public DataRow AddLesson()
        {
            // The child row is tied to the course row through the relation, but it only becomes
            // part of the table once it is added to Rows.
            var row = TableLessons.NewChildRow(TableCourse.EntityRow, _relCourseToLessons);
            TableLessons.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Создает новый предмет с указанным урока.
        /// </summary>
        public DataRow AddSubject(DataRow lesson)
        {
            var row = TableSubjects.NewChildRow(lesson, _relLessonToSubjects);
            TableSubjects.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Создает новую строку раздела с указанного предмета.
        /// </summary>
        public DataRow AddChapter(DataRow subject)
        {
            var row = TableChapters.NewChildRow(subject, _relSubjectToChapters);
            TableChapters.Rows.Add(row);
            return row;
        }

        public void SetChapters(DataRow subject, IEnumerable<int> chapterIds, EntityTheorSyllabus dsSyllabus)
        {
            // Brings a subject's chapters in line with chapterIds: chapter rows whose id is not in
            // the list are deleted, and ids that have no undeleted row yet are added. Example: the
            // subject has chapters 1 and 2 and the list is {2, 3}; chapter 1 is deleted, 2 is
            // kept, and 3 is added with its name taken from dsSyllabus.
            var subjectId = subject.Field<int>(TableSubjects.colTrainingTheorLessonSubjectID);

            var removeChapters = TableChapters.UndeletedRows()
                .Where(r => (r.Field<int>(TableChapters.colLessonSubjectID) == subjectId)
                                    && (!chapterIds.Contains(r.Field<int>(TableChapters.colChapterID))));

            // The rows are gathered with ToList before deleting, so the query is not enumerated
            // while Delete changes the row states it filters on.
            removeChapters.ToList().ForEach(r => r.Delete());

            // Only undeleted rows count here, so a chapter that was just deleted and is listed
            // again gets a new row instead of the deleted one being restored.
            var addChapterIds = chapterIds.Where(i =>
                    !TableChapters.UndeletedRows()
                    .Where(r => (r.ConvertField<int>(TableChapters.colLessonSubjectID) == subjectId))
                    .Select(r => r.Field<int>(TableChapters.colChapterID)).Contains(i));

            // ToList fixes the list of ids to add before AddChapter puts new rows into the table
            // that the filter reads.
            addChapterIds.ToList().ForEach(i =>
            {
                var row = AddChapter(subject);
                row[TableChapters.colChapterID] = i;
                row[TableChapters.colChapterName] = dsSyllabus.TableChapters.GetChapterName(i);
            });
        }

        /// <summary>
        /// Создает новую строку подраздела с указанного раздела.
        /// </summary>
        public DataRow AddSubChapter(DataRow chapter)
        {
            var row = TableSubChapters.NewChildRow(chapter, _relChapterToSubChapters);
            TableSubChapters.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Возвращает идентификаторы папок курса, включая удаленные.
        /// </summary>
        public IEnumerable<int> GetTrainingFolders()
        {
            // The result holds the distinct folder ids of undeleted rows plus those of deleted
            // rows, so a caller also sees folders whose links were removed in this edit.
            var resultList = new List<int>();

            resultList.AddRange(TableFolders.UndeletedRows().GroupBy(r => r.Field<int>(TableFolders.colFolderID)).Select(r => r.Key));

            // A deleted row has no current values, so its folder id is read from the original
            // version.
            var delFolderIds = TableFolders.AsEnumerable().Where(r => r.RowState == DataRowState.Deleted)
                .Select(r => r.Field<int>(TableFolders.colFolderID, DataRowVersion.Original));

            resultList.AddRange(delFolderIds.Distinct());

            return resultList.Distinct();
        }

        public bool ContainsFolderInSameLesson(int folderId, int lessonId, int lessonFolderId)
        {
            // Returns true when another folder row under any subject of the given lesson points to
            // the same folder. The row with lessonFolderId is left out, so a row being edited is
            // not found as its own duplicate. Example: lesson 5 has subjects 10 and 11, and folder
            // 7 is linked under subject 11 by row 40; called with folder 7, lesson 5 and row 41,
            // the result is true, and with row 40 it is false.
            var resSubjects = TableSubjects.UndeletedRows()
                .Where(r => r.Field<int>(TableSubjects.colLessonID) == lessonId)
                .Select(r => r.Field<int>(TableSubjects.colTrainingTheorLessonSubjectID));

            var findFolder = TableFolders.UndeletedRows()
                .Where(r => resSubjects.Contains(r.ConvertField<int>(TableFolders.colLessonSubjectID))
                    && r.ConvertField<int>(TableFolders.colFolderID) == folderId
                    && r.Field<int>(TableFolders.colTrainingTheorLessonFolderID) != lessonFolderId)
                .FirstOrDefault();

            return findFolder != null;
        }

        /// <summary>
        /// Создает новую строку папки с указанного предмета.
        /// </summary>
        public DataRow AddFolder(DataRow subject)
        {
            var row = TableFolders.NewChildRow(subject, _relSubjectToFolders);
            TableFolders.Rows.Add(row);
            return row;
        }

        private void CopyLessons(EntityTheorCourse srcDS)
        {
            // Only undeleted source lessons are copied. The source lesson id is used to find its
            // subjects in the source, and the new lesson row is passed down as their parent.
            foreach (var row in srcDS.TableLessons.UndeletedRows())
            {
                var newLesson = AddLesson();
                TableLessons.CopyEntityRow(row, newLesson);

                CopySubjects(srcDS, row.Field<int>(srcDS.TableLessons.colTrainingTheorLessonID), newLesson);
            }
        }

        private void CopySubjects(EntityTheorCourse srcDS, int lessonId, DataRow parentLesson)
        {
            var rows = srcDS.TableSubjects.GetSubjects(lessonId);
            foreach (var row in rows)
            {
                var subjId = row.Field<int>(srcDS.TableSubjects.colTrainingTheorLessonSubjectID);

                var parentSubject = AddSubject(parentLesson);
                TableSubjects.CopyEntityRow(row, parentSubject);

                // Chapters, together with their subchapters, and folders are both copied under the
                // same new subject row.
                CopyChapters(srcDS, subjId, parentSubject);
                CopyFolders(srcDS, subjId, parentSubject);
            }
        }

        private void CopyFolders(EntityTheorCourse srcDS, int subjectId, DataRow parentSubject)
        {
            var rows = srcDS.TableFolders.GetFolders(subjectId);
            foreach (var row in rows)
            {
                var parentFolder = AddFolder(parentSubject);
                TableFolders.CopyEntityRow(row, parentFolder);
            }
        }

        private void CopyChapters(EntityTheorCourse srcDS, int subjectId, DataRow parentSubject)
        {
            var rows = srcDS.TableChapters.GetChapters(subjectId);
            foreach (var row in rows)
            {
                var newChapter = AddChapter(parentSubject);
                TableChapters.CopyEntityRow(row, newChapter);

                CopySubChapters(srcDS, row.Field<int>(srcDS.TableChapters.colTrainingTheorLessonChapterID), newChapter);
            }
        }

        private void CopySubChapters(EntityTheorCourse srcDS, int chapterId, DataRow parentChapter)
        {
            var rows = srcDS.TableSubChapters.GetSubChapters(chapterId);
            foreach (var row in rows)
            {
                var newSubChapter = AddSubChapter(parentChapter);
                TableSubChapters.CopyEntityRow(row, newSubChapter);
            }
        }

        public override void Validate()
        {
            // After the base checks, only the course table adds its own rule.
            base.Validate();

            TableCourse.Validate();
        }

        /// <summary>
        /// Определяет, содержит ли данное занятие заблокированную учебную папку.
        /// </summary>
        public bool ContainsLessonLockedFolder(int lessonId)
        {
            // Same lesson-to-subjects lookup as ContainsFolderInSameLesson. The result is true as
            // soon as one folder row under those subjects points to a folder that
            // TrainingFolderList reports as locked.
            var resSubjects = TableSubjects.UndeletedRows()
                .Where(r => r.ConvertField<int>(TableSubjects.colLessonID) == lessonId)
                .Select(r => r.Field<int>(TableSubjects.colTrainingTheorLessonSubjectID));

            var findFolder = TableFolders.UndeletedRows()
                .Where(r => resSubjects.Contains(r.ConvertField<int>(TableFolders.colLessonSubjectID))
                    && TrainingFolderList.TableList.IsLocked(r.ConvertField<int>(TableFolders.colFolderID))
                    )
                .FirstOrDefault();

            return findFolder != null;
        }
    }
}
