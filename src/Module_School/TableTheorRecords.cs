/*
 * Builds a data table of theory lesson records, where each row links a course, lesson, syllabus
 * task and chapter to lecture, practice and exam hours, plus flags choosing which kind of hours
 * the row counts. GetTaskHours rolls undeleted rows up into per-task totals returned as TaskHours,
 * GetCompletedChapters lists the chapters those rows touch, and two helpers read one row's hours
 * by kind or in total.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_School
{
    public class TableTheorRecords : EntityDataTable
    {
        /// <summary>
        /// Hours and HoursPractice hold whole numbers while HoursExam is decimal, which is why the
        /// row helpers return decimal.
        /// </summary>
        public readonly EntityDataColumn colCourseID = new EntityDataColumn("CourseID", typeof(int));
        public readonly EntityDataColumn colCourseName = new EntityDataColumn("CourseName", typeof(string));
        public readonly EntityDataColumn colTrainingTheorLessonID = new EntityDataColumn("TrainingTheorLessonID", typeof(int));
        public readonly EntityDataColumn colLessonName = new EntityDataColumn("LessonName", typeof(string));
        public readonly EntityDataColumn colStaffID = new EntityDataColumn("StaffID", typeof(int));
        public readonly EntityDataColumn colLessonDate = new EntityDataColumn("LessonDate", typeof(DateTime));
        public readonly EntityDataColumn colSyllabusID = new EntityDataColumn("SyllabusID", typeof(int));
        public readonly EntityDataColumn colTaskID = new EntityDataColumn("TaskID", typeof(int));
        public readonly EntityDataColumn colHours = new EntityDataColumn("Hours", typeof(int));
        public readonly EntityDataColumn colHoursPractice = new EntityDataColumn("HoursPractice", typeof(int));
        public readonly EntityDataColumn colHoursExam = new EntityDataColumn("HoursExam", typeof(decimal));
        public readonly EntityDataColumn colChapterID = new EntityDataColumn("ChapterID", typeof(int));
        public readonly EntityDataColumn colTrainingTheorLessonSubjectID = new EntityDataColumn("TrainingTheorLessonSubjectID", typeof(int));

        /// <summary>
        /// Because these default to false, a new row counts under no kind until a flag is set, and
        /// GetHoursByKind returns 0 for it.
        /// </summary>
        public readonly EntityDataColumn colIsHours = new EntityDataColumn("IsHours", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colIsPractice = new EntityDataColumn("IsPractice", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colIsExam = new EntityDataColumn("IsExam", typeof(bool)) { DefaultValue = false };
        
        public TableTheorRecords()
        {
            TableName = "TableTheorRecords";
            // The order of this array fixes each column's ordinal position in the table.
            Columns.AddRange(new System.Data.DataColumn[] { 
                colCourseID, 
                colCourseName, 
                colTrainingTheorLessonID,
                colLessonName,
                colStaffID,
                colLessonDate,
                colSyllabusID,
                colTaskID, 
                colHours,
                colHoursPractice,
                colHoursExam,
                colChapterID,
                colTrainingTheorLessonSubjectID,
                colIsHours,
                colIsPractice,
                colIsExam });
        }

        public IEnumerable<TaskHours> GetTaskHours()
        {
            // Grouping per lesson first lets a lesson spread over several rows count once: within
            // a lesson each figure is its maximum, not its sum.
            var lessonsGroup = this.UndeletedRows().GroupBy(r => r.Field<int>(colTrainingTheorLessonID));
            // If one lesson's rows carry different TaskIDs, the largest wins and the whole lesson
            // is credited to that task.
            var lessonHours = lessonsGroup.Select(g => new TaskHours()
            {
                TaskID = g.Max(t => t.Field<int>(colTaskID)),
                Hours =  g.Max(t => DataUtility.ConvertField<int>(t, colHours)),
                HoursPractice = g.Max(t => DataUtility.ConvertField<int>(t, colHoursPractice)),
                HoursExam = g.Max(t => DataUtility.ConvertField<decimal>(t, colHoursExam))
            });
            // Lessons are then summed per task, so lesson A with rows of 2 and 2 hours plus lesson
            // B with 3 hours, both on task 7, give task 7 a total of 2 + 3 = 5. The query is
            // deferred, so rows are read when the result is enumerated, not when this method is
            // called.
            var taskGroup = lessonHours.GroupBy(l => l.TaskID);
            var taskHours = taskGroup.Select(g => new TaskHours()
            {
                TaskID = g.Key,
                Hours = g.Sum(t => t.Hours),
                HoursPractice = g.Sum(t => t.HoursPractice),
                HoursExam = g.Sum(t => t.HoursExam)
            }); 
            return taskHours;
        }

        public IEnumerable<int> GetCompletedChapters()
        {
            // Grouping here only yields the distinct chapter IDs, in the order each first appears.
            var chapterGroup = this.UndeletedRows().GroupBy(r => DataUtility.ConvertField<int>(r, colChapterID));
            return chapterGroup.Select(g => g.Key);
        }

        public decimal GetHoursByKind(DataRow row)
        {
            // Flags are tested in a fixed order and the first set one wins, so a row with both
            // IsPractice and IsExam set returns HoursPractice.
            if (row.Field<bool>(colIsHours))
                return DataUtility.ConvertField<int>(row, colHours);
            else if (row.Field<bool>(colIsPractice))
                return DataUtility.ConvertField<int>(row, colHoursPractice);
            else if (row.Field<bool>(colIsExam))
                return DataUtility.ConvertField<decimal>(row, colHoursExam);
            return 0;              
        }

        /// <summary>
        /// Adds all three figures whatever the kind flags say, widening the integer hours to
        /// decimal for the sum.
        /// </summary>
        public decimal GetTotalHours(DataRow row)
        {
             return DataUtility.ConvertField<int>(row, colHours) + 
                        DataUtility.ConvertField<int>(row, colHoursPractice) + 
                        DataUtility.ConvertField<decimal>(row, colHoursExam);           
        }
    }

    public class TaskHours
    {
        public int TaskID { get; set; }

        public int Hours { get; set; }

        public int HoursPractice { get; set; }

        public decimal HoursExam { get; set; }
    }
}
