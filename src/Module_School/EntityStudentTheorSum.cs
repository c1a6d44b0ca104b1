/*
 * Builds a per-student summary of theory lessons. It makes one row per lesson and subject, holding
 * the date, kind of time, topic, chapter names, hours and instructor, and it also keeps totals for
 * teaching, practice and exam hours. EntityStudentTheorSum only hosts the table and forwards
 * loading to it. TableStudentTheorSum reads the raw lesson records of a folder into a
 * TableTheorRecords, collapses them into groups and fills its own columns. It looks up topic and
 * chapter names in syllabi that it loads on demand and keeps in a cache for the life of the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Lists;
using FO.Utility;

namespace FO.Module_School
{
    public class EntityStudentTheorSum : EntityDataSet
    {
        public EntityStudentTheorSum()
        {
            TableTheorSum = new TableStudentTheorSum();
            Tables.Add(TableTheorSum);
        }

        public TableStudentTheorSum TableTheorSum { get; set; }

        /// <summary>
        /// Forwards to the table, which replaces its rows and totals; the dataset itself keeps no
        /// other state.
        /// </summary>
        public void LoadRecords(int folderId)
        {
            TableTheorSum.LoadRecords(folderId);
        }

        /// <summary>
        /// Creates nothing; the table gets its content only through LoadRecords.
        /// </summary>
        public override void NewEntity()
        {
        }
    }

    public class TableStudentTheorSum : DataTable
    {
        /// <summary>
        /// Set by LoadRecords from the source records' task hours, not summed from this table's
        /// rows; SumExam is decimal while the other two totals are int.
        /// </summary>
        public int SumHours { get; set; }
        public int SumPractice { get; set; }
        public decimal SumExam { get; set; }

        /// <summary>
        /// Syllabus cache keyed by syllabus ID and shared by GetTaskName and GetChapters. Clear
        /// does not empty it, so a syllabus is loaded once per table instance and later reloads
        /// reuse that copy.
        /// </summary>
        private readonly Dictionary<int, EntityTheorSyllabus> _syllabi = new Dictionary<int, EntityTheorSyllabus>();

        public readonly DataColumn colDate = new DataColumn("Date", typeof(DateTime));
        public readonly DataColumn colTimeKind = new DataColumn("TimeKind", typeof(string));
        public readonly DataColumn colTopic = new DataColumn("Topic", typeof(string));
        public readonly DataColumn colContent = new DataColumn("Content", typeof(string));
        public readonly DataColumn colHours = new DataColumn("Hours", typeof(decimal));

        public readonly DataColumn colInstructorName = new DataColumn("InstructorName", typeof(string));

        public readonly DataColumn colInstructorSignaturePath =
            new DataColumn("InstructorSignaturePath", typeof(string));

        public TableStudentTheorSum()
        {
            Columns.AddRange(new[]
            {
                colDate, colTimeKind, colTopic, colContent, colHours, colInstructorName, colInstructorSignaturePath
            });

            TableName = "TableStudentTheorSum";
        }

        public void LoadRecords(int folderId)
        {
            // Fills a fresh record table for the folder, then hands it to the overload that builds
            // the rows.
            var tmRecords = new DataManagerTheorCourse();
            var tbl = new TableTheorRecords();
            tmRecords.LoadTheorRecords(tbl, folderId);

            LoadRecords(tbl);
        }

        public void LoadRecords(TableTheorRecords tbl)
        {
            // Removes previous rows so a reload does not append to them; the totals are
            // overwritten at the end.
            Clear();

            // Records sharing lesson ID and task ID collapse into one output row, and every value
            // except Content is taken from the group's first record. For example, three records of
            // lesson 5, task 7 give a single row whose date, hours and instructor are those of the
            // first of the three.
            var items = tbl.AsEnumerable().GroupBy(r => new
                {
                    TrainingTheorLessonID = r.ConvertField<int>(tbl.colTrainingTheorLessonID),
                    SubjectID = r.ConvertField<int>(tbl.colTaskID)
                })
                .Select(g => new
                {
                    Date = g.First().ConvertField<DateTime>(tbl.colLessonDate),
                    Topic = GetTaskName(g.First().ConvertField<int>(tbl.colSyllabusID), g.Key.SubjectID),
                    Content =
                        GetChapters(tbl, g.First().ConvertField<int>(tbl.colTrainingTheorLessonSubjectID),
                            g.First().ConvertField<int>(tbl.colSyllabusID)),
                    Hours = tbl.GetHoursByKind(g.First()),
                    InstructorName =
                        GlobalLists.TrainingStaffList.TableList.GetAccountNameByStaffID(
                            g.First().ConvertField<int>(tbl.colStaffID)),
                    InstructorSignaturePath =
                        ImageStoreManager.GetImagePath(
                            GlobalLists.TrainingStaffList.TableList.GetImgSignatureByStaffID(
                                g.First().ConvertField<int>(tbl.colStaffID))),
                    IsHours = g.First().Field<bool>(tbl.colIsHours),
                    IsPractice = g.First().Field<bool>(tbl.colIsPractice),
                    IsExam = g.First().Field<bool>(tbl.colIsExam)
                })
                .OrderBy(i => i.Date);

            // OrderBy is stable, so groups with the same date keep the order in which their first
            // record appears in tbl.
            foreach (var item in items)
            {
                var row = NewRow();
                Rows.Add(row);

                row[colDate] = item.Date;
                row[colTopic] = item.Topic;
                row[colContent] = item.Content;
                row[colHours] = item.Hours;

                row[colInstructorName] = item.InstructorName;
                row[colInstructorSignaturePath] = item.InstructorSignaturePath;

                // The flags come from the group's first record only, the same record Hours was
                // taken from.
                row[colTimeKind] = GetTimeKindName(item.IsHours, item.IsPractice, item.IsExam);
            }

            // Totals come from GetTaskHours over the whole record table, so they do not depend on
            // how records were grouped above.
            var tasks = tbl.GetTaskHours();
            SumHours = tasks.Sum(t => t.Hours);
            SumPractice = tasks.Sum(t => t.HoursPractice);
            SumExam = tasks.Sum(t => t.HoursExam);
        }

        /// <summary>
        /// Returns the cached syllabus or loads and caches it. A syllabus whose load leaves
        /// IsLoaded false is cached as well, so callers check IsLoaded and no reload is tried
        /// later.
        /// </summary>
        private EntityTheorSyllabus GetSyllabus(int syllabusId)
        {
            EntityTheorSyllabus result;
            if (!_syllabi.TryGetValue(syllabusId, out result))
            {
                result = new EntityTheorSyllabus();
                result.LoadEntity(syllabusId);

                _syllabi[syllabusId] = result;
            }

            return result;
        }

        private string GetTaskName(int syllabusId, int taskId)
        {
            var dsSyll = GetSyllabus(syllabusId);

            // An unloaded syllabus yields an empty topic instead of a lookup in its task table.
            if (!dsSyll.IsLoaded) return string.Empty;

            return dsSyll.TableTasks.GetTaskName(taskId);
        }

        /// <summary>
        /// The first set flag wins in the order teaching, practice, exam, as in
        /// TableTheorRecords.GetHoursByKind, so the label names the kind whose hours the row shows.
        /// </summary>
        private string GetTimeKindName(bool isHours, bool isPractice, bool isExam)
        {
            if (isHours) return "Výuka";

            if (isPractice) return "Prakt. cv.";

            if (isExam) return "Přezk.";

            // With no flag set the row gets the same teaching label as when the first flag is set.
            return "Výuka";
        }

        private string GetChapters(TableTheorRecords tbl, int lessonSubjectId, int syllabusId)
        {
            // Chapter IDs are collected from every record with the same lesson subject ID, not
            // only from the grouped records. The query is lazy and runs again for each chapter row
            // tested below.
            var ids = tbl.AsEnumerable().Where(r => r.ConvertField<int>(tbl.colTrainingTheorLessonSubjectID) == lessonSubjectId)
                .Select(r => r.ConvertField<int>(tbl.colChapterID));

            var dsSyll = GetSyllabus(syllabusId);

            if (!dsSyll.IsLoaded) return string.Empty;

            // Names follow the order of the syllabus chapter table, not record order, and a
            // chapter referenced twice appears once. For IDs 4 and 2 where the table holds 2
            // before 4, the result is the name of 2, then the name of 4, joined by ", ".
            return string.Join(", ",
                dsSyll.TableChapters.AsEnumerable()
                    .Where(r => ids.Contains(r.Field<int>(dsSyll.TableChapters.colTrainingTheorSyllabusChapterID)))
                    .Select(r => r.ConvertField<string>(dsSyll.TableChapters.colName)).ToArray());
        }
    }
}
