/*
 * Lesson table of a theory course. Each row links to its course through CourseID and holds a staff
 * id, a date, hours of three kinds, a name and a note. Three flags go with the three hour counts.
 * EntityTheorCourse links SubjectToLessons rows back to this table through
 * colTrainingTheorLessonID.
 */
using System;
using System.Collections.Generic;

using FO.Data;
using FO.Module_Lists;

namespace FO.Module_School
{
    public class TableTheorLesson : EntityDataTable
    {
        public const string TABLE_NAME = "tblTrainingTheorLesson";

        #region Columns

        public readonly EntityDataColumnAutoIncrement colTrainingTheorLessonID = new EntityDataColumnAutoIncrement("TrainingTheorLessonID");
        /// <summary>
        /// Copy is turned off for the course link, and in EntityTheorCourse copied lessons get
        /// their course through the relation to the new course row.
        /// </summary>
        public readonly EntityDataColumn colCourseID = new EntityDataColumn("CourseID", typeof(int)) { Copy = false };

        public readonly EntityDataColumn colStaffID = new EntityDataColumn("StaffID", typeof(int));
        public readonly EntityDataColumn colLessonDate = new EntityDataColumn("LessonDate", typeof(DateTime));

        /// <summary>
        /// The hour counts start at zero. Hours and HoursPractice hold whole numbers, while
        /// HoursExam is decimal, so exam time can hold a fraction.
        /// </summary>
        public readonly EntityDataColumn colHours = new EntityDataColumn("Hours", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colHoursPractice = new EntityDataColumn("HoursPractice", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colHoursExam = new EntityDataColumn("HoursExam", typeof(decimal)) { DefaultValue = 0 };

        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));

        /// <summary>
        /// New lessons start with only IsHours set; the practice and exam flags start off.
        /// </summary>
        public readonly EntityDataColumn colIsHours = new EntityDataColumn("IsHours", typeof(bool)) { DefaultValue = true };
        public readonly EntityDataColumn colIsPractice = new EntityDataColumn("IsPractice", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colIsExam = new EntityDataColumn("IsExam", typeof(bool)) { DefaultValue = false };

        #endregion

        public TableTheorLesson()
        {
            TableName = TABLE_NAME;

            Columns.AddRange(colTrainingTheorLessonID, colCourseID, colStaffID, colLessonDate, colHours, colHoursPractice, colHoursExam, colName, colNote, colIsHours, colIsPractice, colIsExam);
        }
    }
}
