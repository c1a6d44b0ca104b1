/*
 * Loads the theory-lesson records of one training folder into a table, then answers queries on
 * that cached table: all courses, courses filtered by subject or chapter, or whether any lesson
 * matches. Load must run first, since every query reads only what the last Load put into _tblData,
 * and until then the queries return empty lists or false. TransformToInfo shapes the matching rows
 * into a course list, each course holding its lessons ordered by date, with the instructor name
 * resolved from the training staff list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using FO.Data;
using static FO.Module_Lists.GlobalLists;


namespace FO.Module_School {
public class TrainingFolderLessonInfo {
	/// <summary>
	/// Holds the rows of the most recent Load and is shared by every query method.
	/// </summary>
	TableTheorRecords _tblData = new TableTheorRecords();

	[DebuggerStepThrough]
	public TrainingFolderLessonInfo() {
	}

	public void Load(int folderId) {
		DataManagerTheorCourse dm = new DataManagerTheorCourse();
		// Clearing first makes each Load replace the previous folder's rows rather than add to
		// them.
		_tblData.Clear();
		dm.LoadTheorRecords(_tblData, folderId);
	}

	public List<CourseInfo> GetAllCourses() {
		return TransformToInfo(_tblData.AsEnumerable());
	}

	public List<CourseInfo> GetInfoForSubject(int subjectId) {
		// Subject filtering matches the task ID column, so a subject ID is compared against
		// colTaskID.
		var rows = _tblData.AsEnumerable().Where(r => DataUtility.ConvertField<int>(r, _tblData.colTaskID) == subjectId);
		return TransformToInfo(rows);
	}

	public List<CourseInfo> GetInfoForChapter(int chapterId) {
		var rows = _tblData.AsEnumerable().Where(r => DataUtility.ConvertField<int>(r, _tblData.colChapterID) == chapterId);
		return TransformToInfo(rows);
	}

    public bool IsLessonForSubject(int subjectId) {
        return _tblData.AsEnumerable().Where(r => DataUtility.ConvertField<int>(r, _tblData.colTaskID) == subjectId).Count() > 0;
    }

    public bool IsLessonForChapter(int chapterId) {
        return _tblData.AsEnumerable().Where(r => DataUtility.ConvertField<int>(r, _tblData.colChapterID) == chapterId).Count() > 0;
    }


    /// <summary>
    /// Groups rows by course ID, taking each course name from the first row of its group, then
    /// builds that course's lesson list. Field&lt;int&gt; on the course ID column throws if a row
    /// holds DBNull there, so every row must carry a course ID.
    /// </summary>
    private List<CourseInfo> TransformToInfo(IEnumerable<DataRow> rows) {
		List<CourseInfo> result = new List<CourseInfo>();

		var courses = rows.GroupBy(r => r.Field<int>(_tblData.colCourseID))
			.Select(g =>
			new {
				CourseID = g.Key,
				CourseName = DataUtility.ConvertField<string>(g.First(), _tblData.colCourseName)
			});

		foreach (var course in courses) {
			CourseInfo ciCourse = new CourseInfo { CourseID = course.CourseID, Name = course.CourseName };
			result.Add(ciCourse);
            // Sorting by date before grouping by lesson ID matters: GroupBy keeps groups in the
            // order their first row appears, so lessons come out in date order and each lesson is
            // built from its earliest-dated row. For example, rows for lesson 7 dated the 3rd and
            // 5th and lesson 9 dated the 4th give lesson 7, then 9.
            var lessons = rows.Where(r => r.Field<int>(_tblData.colCourseID) == course.CourseID)
				.OrderBy(r => DataUtility.ConvertField<DateTime>(r, _tblData.colLessonDate))
                .GroupBy(l => DataUtility.ConvertField<int>(l, _tblData.colTrainingTheorLessonID))
                .Select(g => g.First());

			foreach (DataRow row in lessons) {
				LessonInfo lessonInfo = new LessonInfo {
					CourseID = ciCourse.CourseID,
					LessonID = DataUtility.ConvertField<int>(row, _tblData.colTrainingTheorLessonID),
					Name = DataUtility.ConvertField<string>(row, _tblData.colLessonName),
					LessonDate = DataUtility.ConvertField<DateTime>(row, _tblData.colLessonDate),
					Hours = _tblData.GetTotalHours(row),
					InstructorName = TrainingStaffList.TableList.GetAccountNameByStaffID(
						DataUtility.ConvertField<int>(row, _tblData.colStaffID))
				};
				ciCourse.Lessons.Add(lessonInfo);
			}
		}

		return result;
	}

}

public class CourseInfo {
	public int CourseID { get; set; }
	public string Name { get; set; }
	public IList<LessonInfo> Lessons { get; private set; }

	public CourseInfo() {
		Lessons = new List<LessonInfo>();
	}
}

public class LessonInfo {
	public int CourseID { get; set; }
	public int LessonID { get; set; }
	public DateTime LessonDate { get; set; }
	public string Name { get; set; }
	public string InstructorName { get; set; }
	public decimal Hours { get; set; }
}
}
