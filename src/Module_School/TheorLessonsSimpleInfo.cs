/*
 * Builds one summary object per theoretical lesson from a table fetched for the given course IDs,
 * where each row carries a lesson ID and a folder ID. GetLessonInfo groups the rows by lesson and
 * reads the lesson fields from each group's first row. It then resolves the staff name through a
 * shared list, and LoadStudents fills the lesson's sorted name list. ToString and StudentsNames
 * format that list for display.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using static FO.Module_Lists.GlobalLists;

namespace FO.Module_School
{
    public class TheorLessonsSimpleInfo
    {
        public int LessonID { get; set; }
        public DateTime Date { get; set; }
        public int StaffID { get; set; }
        public string StaffName { get; set; }
        
        public int Hours { get; set; }
        public int HoursPractice { get; set; }
        public decimal HoursExam { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }

        /// <summary>
        /// Filled only by LoadStudents; the setter is private, so callers can add to the list but
        /// cannot replace it.
        /// </summary>
        public List<string> Students { get; private set; }
        public string StudentsNames
        {
            // Joins the names with comma and space; an empty list gives an empty string.
            get { return String.Join(", ", Students); }
        }

        public TheorLessonsSimpleInfo()
        {
            Students = new List<string>();
        }

        public override string ToString()
        {
            return String.Format("{0:d} - {1}, {2} ({3})", Date, Name, StaffName, StudentsNames);
        }

        public static List<TheorLessonsSimpleInfo> GetLessonInfo(params int[] courseIds)
        {
            var ret = new List<TheorLessonsSimpleInfo>();

            // Null or empty input returns an empty list without creating a data manager or
            // querying.
            if (courseIds == null || courseIds.Length == 0)
                return ret;

            var dm = new DataManagerTheorCourse();
            var tbl = dm.GetLessonsSimpleInfo(courseIds);

            var ret1 = tbl.AsEnumerable().GroupBy(r => r.Field<int>("TrainingTheorLessonID"));
            foreach (var grp in ret1)
            {
                // Lesson-level fields come from the group's first row only; differing values in
                // later rows of the same lesson are ignored.
                var l = new TheorLessonsSimpleInfo
                {
                    LessonID = grp.Key,
                    Date = grp.First().ConvertField<DateTime>("LessonDate"),
                    StaffID = grp.First().ConvertField<int>("StaffID"),
                    Hours = grp.First().ConvertField<int>("Hours"),
                    HoursPractice = grp.First().ConvertField<int>("HoursPractice"),
                    HoursExam = grp.First().ConvertField<decimal>("HoursExam"),
                    Name = grp.First().ConvertField<string>("LessonName"),
                    Note = grp.First().ConvertField<string>("LessonNote")
                };
                l.StaffName = TrainingStaffList.TableList.GetAccountNameByStaffID(l.StaffID);
                // LoadStudents rescans the whole table for each lesson, so the work grows with
                // lessons times rows.
                LoadStudents(tbl, l);

                ret.Add(l);
            }

            return ret;
        }

        private static void LoadStudents(DataTable tbl, TheorLessonsSimpleInfo less)
        {
            // Each matching row contributes one folder name, so repeated folder IDs give repeated
            // names; the names are then sorted with the default string comparison.
            var vals = tbl.AsEnumerable().Where(r => r.Field<int>("TrainingTheorLessonID") == less.LessonID)
                .Select(r => TrainingFolderList.TableList.GetFolderName(r.ConvertField<int>("FolderID")));
            less.Students.AddRange(vals.OrderBy(s => s.ToString()));
        }
    }
}
