/*
 * Builds a printable summary of a student's flight training from a training-folder entity and a
 * people entity. Load first fills the flight tasks, each with its own flight records attached,
 * then sets the theoretical check date, and then the instructor and student names. Flight records
 * are read once, in flight-date order, and each carries running totals of landings and minutes.
 * Those totals count every earlier record across all tasks, not only the record's own task. Flight
 * times are whole minutes, split into hours and minutes by integer division and remainder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;

namespace FO.Module_School
{	
    /// <summary>
	/// Represents summary of student flight training
	/// </summary>
	public class LaaFlightTraining
	{
        /// <summary>
        /// Created empty in the constructor and only appended to by Load, so its order is the
        /// syllabus order number of the tasks.
        /// </summary>
        public List<LaaFlightTask> Tasks { get; private set; }

        /// <summary>
        /// Remains null when no lessons are found for the chosen theoretical subject.
        /// </summary>
        public DateTime? TheorCheckDate { get; set; }
        public String InstructorName_1 { get; set; }
        public String InstructorName_2 { get; set; }

        public String StudentName { get; set; }
        public String PersonalID { get; set; }

        public LaaFlightTraining()
        {
            this.Tasks = new List<LaaFlightTask>();
        }

        /// <summary>
        /// Flight records and the theoretical check come from the folder, while instructors are
        /// resolved from staff IDs 1 and 2 through the global training staff list. The student name
        /// is "first last" formatted from the raw column values.
        /// </summary>
        public void Load(EntityTrainingFolder dsFolder, Module_Accounts.PeopleEntity dsPeople)
        {
            this.LoadFlightRecords(dsFolder);
            this.LoadTheorCheck(dsFolder);
            this.InstructorName_1 = FO.Module_Lists.GlobalLists.TrainingStaffList.TableList.GetAccountNameByStaffID(dsFolder.TableTrainingFolder.colStaffID_1.GetValue<int>());
            this.InstructorName_2 = FO.Module_Lists.GlobalLists.TrainingStaffList.TableList.GetAccountNameByStaffID(dsFolder.TableTrainingFolder.colStaffID_2.GetValue<int>());

            this.StudentName = String.Format("{0} {1}", dsPeople.TablePeople.colFirstName.Value, dsPeople.TablePeople.colLastName.Value);
            this.PersonalID = dsPeople.TablePeople.colPersonalID.GetValue<string>();
        }

        /// <summary>
        /// Tasks are the undeleted task rows sorted by order number. Records are built once by
        /// GetRecords and shared out by TaskId, so each task's list keeps flight-date order. A
        /// record whose TaskId matches no task is attached nowhere but still counts in the running
        /// totals.
        /// </summary>
        private void LoadFlightRecords(EntityTrainingFolder dsFolder)
        {
            // take flight tasks
            var tasks = from r in dsFolder.TableFlightTasks.UndeletedRows() orderby DataUtility.ConvertField<int>(r, dsFolder.TableFlightTasks.colOrderNumber) select r;

            List<LaaFlightRecord> records = this.GetRecords(dsFolder);

            foreach (DataRow t in tasks)
            {
                // LandingCount and FlightTime are the task row's totals from the table helpers,
                // not sums of the attached records. IsSolo is true when the solo flight time
                // column is above zero.
                LaaFlightTask task = new LaaFlightTask()
                {
                    TaskId = t.Field<int>(dsFolder.TableFlightTasks.colTrainingFolderFlightSyllabusTaskID),
                    Order = DataUtility.ConvertField<int>(t, dsFolder.TableFlightTasks.colOrderNumber),
                    TaskNumber = DataUtility.ConvertField<String>(t, dsFolder.TableFlightTasks.colTaskNumber),
                    Name = DataUtility.ConvertField<String>(t, dsFolder.TableFlightTasks.colName),
                    LandingCount = dsFolder.TableFlightTasks.GetTotalLandingsAndApproaches(t),
                    FlightTime = dsFolder.TableFlightTasks.GetTotalTime(t),
                    IsSolo = DataUtility.ConvertField<int>(t, dsFolder.TableFlightTasks.colFlightTimeSolo) > 0,
                };

                this.Tasks.Add(task);
                
                // add appropriate records
                task.Records.AddRange(from r in records where r.TaskId==task.TaskId select r);
            }
        }
        /// <summary>
        /// Walks undeleted record rows by flight date and keeps running sums. For example, records
        /// of 30 and 45 minutes get FlightTimeTotal 30 and then 75, which shows as 1 hour 15
        /// minutes.
        /// </summary>
        private List<LaaFlightRecord> GetRecords(EntityTrainingFolder dsFolder)
        {
            List<LaaFlightRecord> records = new List<LaaFlightRecord>();

            // take flight records
            var recs = from r in dsFolder.TableFlightRecords.UndeletedRows() orderby DataUtility.ConvertField<DateTime>(r, dsFolder.TableFlightRecords.colFlightDate) select r;
            int totalLanding = 0;
            int totalTime = 0;
            var tblAirplanes = FO.Module_Lists.GlobalLists.AirplaneLookupList.TableAirplanes;
            foreach (DataRow r in recs)
            {
                LaaFlightRecord rec = new LaaFlightRecord()
                {
                    TaskId = DataUtility.ConvertField<int>(r, dsFolder.TableFlightRecords.colFolderTaskID),
                    Date = DataUtility.ConvertField<DateTime>(r, dsFolder.TableFlightRecords.colFlightDate),
                    Registration = tblAirplanes.GetRegistration(DataUtility.ConvertField<int>(r, dsFolder.TableFlightRecords.colAirplaneID)),
                    Evaluation = DataUtility.ConvertField<String>(r, dsFolder.TableFlightRecords.colEval)
                };

                // The landing and time columns are chosen per row by the table helpers, so
                // different records can read their counts from different columns.
                DataColumn colLanding = dsFolder.TableFlightRecords.GetLandingColumn(r);
                DataColumn colTime = dsFolder.TableFlightRecords.GetTimeColumn(r);
                rec.LandingCount = DataUtility.ConvertField<int>(r, colLanding);
                rec.FlightTime = DataUtility.ConvertField<int>(r, colTime);

                totalLanding += rec.LandingCount;
                totalTime += rec.FlightTime;
                rec.LandingCountTotal = totalLanding;
                rec.FlightTimeTotal = totalTime;

                records.Add(rec);
            }

            return records;
        }
        /// <summary>
        /// Takes the lowest-order undeleted theoretical subject with exam hours above zero. If
        /// there is none, FirstOrDefault yields 0, and that 0 is passed on as the subject ID. The
        /// earliest lesson date of that subject's courses becomes the check date.
        /// </summary>
        private void LoadTheorCheck(EntityTrainingFolder dsFolder)
        {
            // Theoretical check
            // Select first subject which have completed hours to pass the theoretical exam
            int subjectId = (from s in dsFolder.TableTheorTasks.UndeletedRows()
                             where DataUtility.ConvertField<decimal>(s, dsFolder.TableTheorTasks.colCompletedHoursExam) > 0
                             orderby DataUtility.ConvertField<int>(s, dsFolder.TableTheorTasks.colOrderNumber)
                             select DataUtility.ConvertField<int>(s, dsFolder.TableTheorTasks.colOrigTheorSyllabusTaskID)).FirstOrDefault();

            // load all lessons
            TrainingFolderLessonInfo lessonInfo = new TrainingFolderLessonInfo();
            lessonInfo.Load(dsFolder.TableTrainingFolder.colTrainingFolderID.GetValue<int>());

            // take course for subject
            List<CourseInfo> courses = lessonInfo.GetInfoForSubject(subjectId);
            List<LessonInfo> lessons = this.GetLessons(courses);

            if (lessons.Count > 0)
            {
                this.TheorCheckDate = (from l in lessons orderby l.LessonDate select l.LessonDate).FirstOrDefault();
            }
        }
        /// <summary>
        /// Flattens the lessons of every course into one list sorted by lesson date, earliest
        /// first; no courses gives an empty list.
        /// </summary>
        private List<LessonInfo> GetLessons(List<CourseInfo> courses)
        {
            List<LessonInfo> allLessons = new List<LessonInfo>();

            courses.ForEach(c => { allLessons.AddRange(c.Lessons); });

            return (from l in allLessons orderby l.LessonDate select l).ToList<LessonInfo>();
        }
    }	

    /// <summary>
    /// Represents flight task in syllabus
    /// </summary>
    public class LaaFlightTask
    {
        public int TaskId { get; set; }           
        public int Order { get; set; }
        public String TaskNumber { get; set; }
        public String Name { get; set; }

        /// <summary>
        /// For example, TaskNumber "3" and Name "Circuits" give "3. Circuits".
        /// </summary>
        public String NumberAndName { get { return String.Format("{0}. {1}", this.TaskNumber, this.Name); } }
        public int LandingCount { get; set; }
        public int FlightTime { get; set; }
        /// <summary>
        /// FlightTime is in minutes, so 135 gives 2 hours here and 15 minutes below.
        /// </summary>
        public int FlightTimeHours { get { return this.FlightTime / 60; } }
        public int FlightTimeMinutes { get { return this.FlightTime % 60;} }
        public bool IsSolo { get; set; }

        public List<LaaFlightRecord> Records { get; private set; }

        public LaaFlightTask()
        {
            this.Records = new List<LaaFlightRecord>();
        }
    }

    /// <summary>
    /// One flown record for a task, with Day, Month and Year taken from Date for report layout.
    /// </summary>
    public class LaaFlightRecord
    {
        public int TaskId { get; set; }
        public DateTime Date { get; set; }
        public int Day { get { return this.Date.Day; } }
        public int Month { get { return this.Date.Month; } }
        public int Year { get { return this.Date.Year; } }
        public String Registration { get; set; }
        public int LandingCount { get; set; }
        public int FlightTime { get; set; }
        public int FlightTimeHours { get { return this.FlightTime / 60; } }
        public int FlightTimeMinutes { get { return this.FlightTime % 60; } }
        /// <summary>
        /// Running sums set by GetRecords over this record and all earlier ones by flight date,
        /// across every task.
        /// </summary>
        public int LandingCountTotal { get; set; }
        public int FlightTimeTotal { get; set; }
        public int FlightTimeTotalHours { get { return this.FlightTimeTotal / 60; } }
        public int FlightTimeTotalMinutes { get { return this.FlightTimeTotal % 60; } }
        public String Evaluation { get; set; }
    }
}
