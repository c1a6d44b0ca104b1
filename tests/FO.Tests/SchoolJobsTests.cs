/*
 * Runs the school, calendar, CAMO and TAT jobs of FO.exe end to end. Each test seeds data through
 * Basics or School, runs commands with Ok or Fails, and checks their printed output or the stored
 * rows read back with Sql under the name in Period. Entities are saved from XML in which new rows
 * carry negative keys that child rows repeat to name their parent, and the save prints the new ID.
 * School builds on Basics, so the IDs both summaries give hold in every test that calls them.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using DevExpress.XtraScheduler;
using FO.Module_Calendar;
using FO.Module_School;
using Xunit;

namespace FO.Tests
{
    /// <summary>The jobs of school, calendar, CAMO, through FO.exe.</summary>
    public class SchoolJobsTests
    {
        /// <summary>
        /// The name depends on today's year, so each Sql call addresses the period of the year the
        /// tests run in.
        /// </summary>
        static readonly string Period = "FO_" + DateTime.Today.Year;

        /// <summary>
        /// Writes the XML to a file named after the entity and returns what the save command
        /// prints, which the tests compare with the new ID.
        /// </summary>
        static string Save(FoRunner fo, string entity, string xml)
        {
            return fo.Ok("save", entity, fo.WriteFile(entity + ".xml", xml));
        }

        /// <summary>Airplanes 1 OK-ABC (account 1), 2 OK-XYZ (account 2); people accounts 3 Novák, 4 Dvořák; calendar activity 1.</summary>
        static void Basics(FoRunner fo)
        {
            fo.Ok("start");
            fo.Sql(Period, "INSERT INTO tblAirplaneKind(AirplaneKindName,Book) VALUES('Motorové','M')");
            fo.Sql(Period, "INSERT INTO tblAirplaneType(AirplaneTypeName,AirplaneKindID,EngineCount) VALUES('Z-142',1,1)");
            fo.Sql(Period, "INSERT INTO tblCalendarActivity(Name,IsDesc) VALUES('Vyhlídkový let',0)");
            // Within one file the account row and the airplane row share key -1, so each save
            // links them. The four saves share the account table, which is why the airplanes get
            // accounts 1 and 2 and the people get 3 and 4.
            foreach (string r in new[] { "ABC", "XYZ" })
                Save(fo, "EntityAirplane", "<EntityAirplane><tblAccount><AccountID>-1</AccountID><AccountName>OK-" + r + "</AccountName></tblAccount><tblAirplane><AirplaneID>-1</AirplaneID><AccountID>-1</AccountID>"
                    + "<RegistrationSufix>" + r + "</RegistrationSufix><Registration>OK-" + r + "</Registration><AirplaneTypeID>1</AirplaneTypeID></tblAirplane></EntityAirplane>");
            foreach (string n in new[] { "Novák", "Dvořák" })
                Save(fo, "PeopleEntity", "<PeopleEntity><tblAccount><AccountID>-1</AccountID><AccountName>" + n + " Jan</AccountName></tblAccount><tblPeople><PeopleID>-1</PeopleID><AccountID>-1</AccountID>"
                    + "<FirstName>Jan</FirstName><LastName>" + n + "</LastName></tblPeople></PeopleEntity>");
        }

        /// <summary>
        /// Both kinds, keyed -1 and -2, point at organisation -1, so one save creates the
        /// organisation together with its kinds.
        /// </summary>
        const string OrgXml = "<EntityTrainingOrg><tblTrainingOrg><Name>ATO Aeroklub</Name><RegNumber>CZ/ATO-01</RegNumber></tblTrainingOrg>"
            + "<tblTrainingOrgTrainingKind><TrainingKindID>-1</TrainingKindID><TrainingOrgID>-1</TrainingOrgID><Name>PPL(A)</Name></tblTrainingOrgTrainingKind>"
            + "<tblTrainingOrgTrainingKind><TrainingKindID>-2</TrainingKindID><TrainingOrgID>-1</TrainingOrgID><Name>LAPL</Name></tblTrainingOrgTrainingKind></EntityTrainingOrg>";

        /// <summary>
        /// Builds one task row of a syllabus table. For example, Task("TrainingFlightSyllabus", 1,
        /// f) yields a tblTrainingFlightSyllabusTask row with TrainingFlightSyllabusTaskID -1,
        /// TrainingFlightSyllabusID -1 and the fields f.
        /// </summary>
        static string Task(string tbl, int id, string fields)
        {
            return string.Format("<tbl{0}Task><{0}TaskID>-{1}</{0}TaskID><{0}ID>-1</{0}ID>{2}</tbl{0}Task>", tbl, id, fields);
        }

        /// <summary>Basics, organisation 1, flight syllabus 1 (tasks 1 dual 60 min / 5 landings, 2 solo 30 min), theory syllabus 1
        /// (Meteorologie with chapter Atmosféra and sub-chapter Tlak, Navigace), instructor 1 (Dvořák), folder 1 for Novák filled from both.</summary>
        static void School(FoRunner fo)
        {
            // Order matters: the folder saved last refers to organisation 1, kind 1, both syllabi,
            // staff 1 and student account 3, so all of them must exist first.
            Basics(fo);
            Save(fo, "EntityTrainingOrg", OrgXml);
            // The flight tests measure progress against these targets: 60 dual minutes with 5
            // landings for task 1, and 30 solo minutes with 3 landings for task 2.
            Save(fo, "EntityFlightSyllabus", "<EntityFlightSyllabus><tblTrainingFlightSyllabus><Name>PPL let</Name></tblTrainingFlightSyllabus>"
                + Task("TrainingFlightSyllabus", 1, "<Name>Okruhy</Name><TaskNumber>1</TaskNumber><OrderNumber>1</OrderNumber><FlightTimeDual>60</FlightTimeDual><LandingCountDual>5</LandingCountDual>")
                + Task("TrainingFlightSyllabus", 2, "<Name>Samostatný</Name><TaskNumber>2</TaskNumber><OrderNumber>2</OrderNumber><FlightTimeSolo>30</FlightTimeSolo><LandingCountSolo>3</LandingCountSolo>")
                + "</EntityFlightSyllabus>");
            Save(fo, "EntityTheorSyllabus", "<EntityTheorSyllabus><tblTrainingTheorSyllabus><Name>PPL teorie</Name></tblTrainingTheorSyllabus>"
                + Task("TrainingTheorSyllabus", 1, "<Name>Meteorologie</Name><OrderNumber>1</OrderNumber><Hours>4</Hours><HoursPractice>0</HoursPractice><HoursExam>1</HoursExam>")
                + Task("TrainingTheorSyllabus", 2, "<Name>Navigace</Name><OrderNumber>2</OrderNumber><Hours>6</Hours><HoursPractice>2</HoursPractice><HoursExam>1</HoursExam>")
                + "<tblTrainingTheorSyllabusChapter><TrainingTheorSyllabusChapterID>-1</TrainingTheorSyllabusChapterID><TrainingTheorSyllabusTaskID>-1</TrainingTheorSyllabusTaskID><Name>Atmosféra</Name><Hours>2</Hours></tblTrainingTheorSyllabusChapter>"
                + "<tblTrainingTheorSyllabusSubChapter><TrainingTheorSyllabusSubChapterID>-1</TrainingTheorSyllabusSubChapterID><ChapterID>-1</ChapterID><Name>Tlak</Name></tblTrainingTheorSyllabusSubChapter></EntityTheorSyllabus>");
            // Instructor account 4 gets courses valid for 20 and 200 more days and a check that
            // expired 10 days ago, which is what the expiry test filters on.
            Save(fo, "EntityTrainingStaff", "<EntityTrainingStaff><tblTrainingStaff><InstructorAccountID>4</InstructorAccountID><TrainingOrgID>1</TrainingOrgID><FunctionName>FI</FunctionName></tblTrainingStaff>"
                + Course("Course", 1, "Refresher", 20) + Course("Course", 2, "CRM", 200) + Course("Check", 1, "Prof check", -10) + "</EntityTrainingStaff>");
            Save(fo, "EntityTrainingFolder", "<EntityTrainingFolder><tblTrainingFolder><TrainingOrgID>1</TrainingOrgID><StudentAccountID>3</StudentAccountID><TrainingKindID>1</TrainingKindID>"
                + "<FlightSyllabusID>1</FlightSyllabusID><TheorSyllabusID>1</TheorSyllabusID><StaffID_1>1</StaffID_1><DateStart>2026-12-01</DateStart></tblTrainingFolder></EntityTrainingFolder>");
            fo.Ok("folder-fill", "1");
        }

        /// <summary>
        /// ValidTo is computed from today. For example, kind Check, id 1 and -10 days give a
        /// tblTrainingStaffCheck row whose ValidTo lies ten days in the past.
        /// </summary>
        static string Course(string kind, int id, string name, int validInDays)
        {
            return string.Format("<tblTrainingStaff{0}><TrainingStaff{0}ID>-{1}</TrainingStaff{0}ID><TrainingStaffID>-1</TrainingStaffID><Name>{2}</Name><ValidTo>{3:yyyy-MM-dd}</ValidTo></tblTrainingStaff{0}>",
                kind, id, name, DateTime.Today.AddDays(validInDays));
        }

        /// <summary>
        /// The single lesson has 2 hours, 1 practice hour and 0 exam hours. Its subject points at
        /// syllabus task 1, chapter 1 and sub-chapters 1 and 7, and the syllabus has no sub-chapter
        /// 7. The folders argument appends the rows that link the lesson subject to folders.
        /// </summary>
        static string TheorCourseXml(string folders)
        {
            return "<EntityTheorCourse><tblTrainingTheorCourse><Name>Teorie zima</Name><DateStart>2026-12-01</DateStart></tblTrainingTheorCourse>"
                + "<tblTrainingTheorLesson><TrainingTheorLessonID>-1</TrainingTheorLessonID><CourseID>-1</CourseID><StaffID>1</StaffID><LessonDate>2026-12-05</LessonDate><Hours>2</Hours><HoursPractice>1</HoursPractice><HoursExam>0</HoursExam><Name>Meteo 1</Name><IsHours>true</IsHours><IsPractice>true</IsPractice><IsExam>false</IsExam></tblTrainingTheorLesson>"
                + "<tblTrainingTheorLessonSubject><TrainingTheorLessonSubjectID>-1</TrainingTheorLessonSubjectID><LessonID>-1</LessonID><SyllabusID>1</SyllabusID><TaskID>1</TaskID><TaskName>Meteorologie</TaskName></tblTrainingTheorLessonSubject>"
                + "<tblTrainingTheorLessonChapter><TrainingTheorLessonChapterID>-1</TrainingTheorLessonChapterID><LessonSubjectID>-1</LessonSubjectID><ChapterID>1</ChapterID><ChapterName>Atmosféra</ChapterName></tblTrainingTheorLessonChapter>"
                + "<tblTrainingTheorLessonSubChapter><TrainingTheorLessonSubChapterID>-1</TrainingTheorLessonSubChapterID><LessonChapterID>-1</LessonChapterID><SubChapterID>1</SubChapterID><SubChapterName>Tlak</SubChapterName></tblTrainingTheorLessonSubChapter>"
                + "<tblTrainingTheorLessonSubChapter><TrainingTheorLessonSubChapterID>-2</TrainingTheorLessonSubChapterID><LessonChapterID>-1</LessonChapterID><SubChapterID>7</SubChapterID><SubChapterName>Vlhkost</SubChapterName></tblTrainingTheorLessonSubChapter>"
                + folders + "</EntityTheorCourse>";
        }

        /// <summary>
        /// Ties lesson subject -1 to folder 1, so a course saved with it adds its lesson hours to
        /// that folder.
        /// </summary>
        const string FolderLink = "<tblTrainingTheorLessonFolder><TrainingTheorLessonFolderID>-1</TrainingTheorLessonFolderID><LessonSubjectID>-1</LessonSubjectID><FolderID>1</FolderID></tblTrainingTheorLessonFolder>";

        [Fact]
        public void TrainingOrgWithKindsIsSavedCopiedDeletedAndNeedsAName()
        {
            using (var fo = new FoRunner())
            {
                // No start or Basics runs here, so saving the organisation on its own must work,
                // and it yields ID 1.
                Assert.Equal("1", Save(fo, "EntityTrainingOrg", OrgXml));
                Assert.Contains("<Name>LAPL</Name>", fo.Ok("show", "EntityTrainingOrg", "1"));
                Assert.Equal("2", fo.Ok("copy", "EntityTrainingOrg", "1"));
                // The copy duplicates both kinds, 2 + 2 = 4 rows, but the registration number is
                // not carried over.
                Assert.Equal(4L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingOrgTrainingKind"));
                Assert.Equal(DBNull.Value, fo.Sql(Period, "SELECT RegNumber FROM tblTrainingOrg WHERE TrainingOrgID=2"));
                Assert.Equal("deleted", fo.Ok("delete", "EntityTrainingOrg", "2"));
                // Deleting the copy also removes its two kinds, leaving the original's 2.
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingOrgTrainingKind"));
                Assert.Contains("tblTrainingOrg.Name", fo.Fails("save", "EntityTrainingOrg", fo.WriteFile("o.xml", "<EntityTrainingOrg><tblTrainingOrg><Name></Name></tblTrainingOrg></EntityTrainingOrg>")));
            }
        }

        [Fact]
        public void TrainingKindNameSkipsADeletedKind()
        {
            var ds = new EntityTrainingOrg();
            ds.NewEntity();
            foreach (string name in new[] { "PPL(A)", "LAPL" })
            {
                DataRow r = ds.NewTrainingKind();
                r[ds.TableTrainingKinds.colName] = name;
                ds.TableTrainingKinds.Rows.Add(r);
            }
            // Accepting changes first makes the later Delete only mark row 0 as deleted, so it
            // stays in Rows ahead of LAPL.
            ds.AcceptChanges();
            int lapl = (int)ds.TableTrainingKinds.Rows[1][ds.TableTrainingKinds.colTrainingKindID];
            ds.TableTrainingKinds.Rows[0].Delete();
            // Reading a field of a deleted DataRow throws, so the lookup has to pass over row 0 to
            // reach LAPL. An ID with no row gives null.
            Assert.Equal("LAPL", ds.TableTrainingKinds.GetTrainingKindName(lapl));
            Assert.Null(ds.TableTrainingKinds.GetTrainingKindName(lapl + 1));
        }

        [Fact]
        public void SyllabiAreSavedCopiedWithSubChaptersAndATaskGetsAChapterThroughItsEditCopy()
        {
            using (var fo = new FoRunner())
            {
                School(fo);
                // The single sub-chapter is copied with the syllabus, so the count goes from 1 to
                // 2; the flight syllabus copy likewise doubles two tasks to four.
                Assert.Equal("2", fo.Ok("copy", "EntityTheorSyllabus", "1"));
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingTheorSyllabusSubChapter"));
                Assert.Equal("2", fo.Ok("copy", "EntityFlightSyllabus", "1"));
                Assert.Equal(4L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingFlightSyllabusTask"));
                // Adds a chapter to task 2 of syllabus 1 and prints that task's chapters, numbered
                // from 1. The second call appends Kompas after Mapy.
                Assert.Equal("1 Mapy", fo.Ok("syllabus-chapter", "1", "2", "Mapy", "3"));
                Assert.Equal("1 Mapy" + Environment.NewLine + "2 Kompas", fo.Ok("syllabus-chapter", "1", "2", "Kompas"));
                // Task 1 keeps only its seeded chapter, so both new chapters went to task 2.
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingTheorSyllabusChapter WHERE TrainingTheorSyllabusTaskID=1"));
                Assert.Contains("No task 9", fo.Fails("syllabus-chapter", "1", "9", "X"));
            }
        }

        [Fact]
        public void InstructorCoursesAndChecksExpiringWithinDays()
        {
            using (var fo = new FoRunner())
            {
                School(fo);
                // A 30-day window lists the Refresher, due in 20 days, and the check, 10 days
                // overdue, but not CRM, due in 200 days.
                string expiring = fo.Ok("staff-expiring", "1", "30");
                Assert.Contains("course Refresher", expiring);
                Assert.Contains("check Prof check", expiring);
                Assert.DoesNotContain("CRM", expiring);
                // With 0 days only the already expired check remains, printed with its ValidTo.
                Assert.Equal("check Prof check " + DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd"), fo.Ok("staff-expiring", "1", "0"));
                Assert.Equal("2", fo.Ok("copy", "EntityTrainingStaff", "1"));
                // Copying a staff record does not copy its courses.
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingStaffCourse WHERE TrainingStaffID=2"));
            }
        }

        [Fact]
        public void FolderIsFilledFromSyllabiAndFlightEntriesFillItsLessons()
        {
            using (var fo = new FoRunner())
            {
                School(fo);
                // Folder 1, lesson 1, 40 minutes flown, so task 1 stands at 40 of its 60 dual
                // minutes.
                Assert.Contains("flight 1 Okruhy: 40/60 min", fo.Ok("folder-flight", "1", "1", "2026-12-02", "40"));
                // Without a minute count the entry takes what the task still lacks, 60 − 40 = 20
                // minutes. That brings task 1 to 60/60 and 1.00 done, and record 2 stores the 20
                // minutes.
                string second = fo.Ok("folder-flight", "1", "1", "2026-12-03");
                Assert.Contains("flight 1 Okruhy: 60/60 min, 1.00 done", second);
                Assert.Contains("flight 2 Samostatný: 0/30 min, 0.00", second);
                Assert.Contains("chapter Atmosféra", second);
                Assert.Equal(20L, fo.Sql(Period, "SELECT FlightTimeDual FROM tblTrainingFlightRecord WHERE TrainingFlightRecordID=2"));
                // folder-fill copied the syllabus's one sub-chapter into the folder; the copy at
                // the end doubles it to 2.
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingFolderTheorSyllabusSubChapter"));
                Assert.Contains("No lesson 7", fo.Fails("folder-flight", "1", "7", "2026-12-04"));
                Assert.Contains("tblTrainingFolder.StudentAccountID", fo.Fails("save", "EntityTrainingFolder", fo.WriteFile("f.xml", "<EntityTrainingFolder><tblTrainingFolder><TrainingOrgID>1</TrainingOrgID><TrainingKindID>1</TrainingKindID></tblTrainingFolder></EntityTrainingFolder>")));

                Assert.Contains("theory Navigace", fo.Ok("folder-sync", "1"));
                Assert.Equal("2", fo.Ok("copy", "EntityTrainingFolder", "1"));
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingFolderTheorSyllabusSubChapter"));
            }
        }

        [Fact]
        public void RefillingAFolderDropsItsFlightEntriesAndQueuesTheSynchronisedOnesForOnlineDelete()
        {
            using (var fo = new FoRunner())
            {
                School(fo);
                fo.Ok("folder-flight", "1", "1", "2026-12-02", "40");
                fo.Ok("folder-flight", "1", "2", "2026-12-03");
                // Record 1 gets online FooID 101 and a MainBookDocNumber, making it a synchronised
                // entry; record 2 stays unsent.
                fo.Sql(Period, "UPDATE tblTrainingFlightRecord SET FooID=101, MainBookDocNumber='X1' WHERE TrainingFlightRecordID=1");
                Assert.Contains("flight 1 Okruhy: 0/60 min", fo.Ok("folder-fill", "1"));
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingFlightRecord"));
                // Only the synchronised record is queued, and it is queued under FooID 101, not
                // local ID 1. Unsent record 2 leaves no trace, so the queue holds 1 row.
                Assert.Equal(101L, fo.Sql(Period, "SELECT TrainingFlightRecordID FROM tblTrainingFlightRecordDeleted"));
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingFlightRecordDeleted"));
            }
        }

        [Fact]
        public void FlightRecordListShowsSavesDeletesAndRefusesACopy()
        {
            using (var fo = new FoRunner())
            {
                School(fo);
                fo.Ok("folder-flight", "1", "1", "2026-12-02", "40");
                Assert.Contains("<FlightTimeDual>40</FlightTimeDual>", fo.Ok("show", "EntityTrainingFlightRecordList", "1"));
                // Key 1 makes this save an update of the existing record, setting Eval and
                // changing the dual time from 40 to 45.
                Save(fo, "EntityTrainingFlightRecordList", "<EntityTrainingFlightRecordList><tblTrainingFlightRecord><TrainingFlightRecordID>1</TrainingFlightRecordID><Eval>OK</Eval><FlightTimeDual>45</FlightTimeDual></tblTrainingFlightRecord></EntityTrainingFlightRecordList>");
                Assert.Equal("OK", fo.Sql(Period, "SELECT Eval FROM tblTrainingFlightRecord WHERE TrainingFlightRecordID=1"));
                Assert.Equal(45L, fo.Sql(Period, "SELECT FlightTimeDual FROM tblTrainingFlightRecord"));
                // The list entity cannot be copied, so this command must fail.
                fo.Fails("copy", "EntityTrainingFlightRecordList", "1");
                fo.Ok("delete", "EntityTrainingFlightRecordList", "1");
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingFlightRecord"));
            }
        }

        [Fact]
        public void SchoolSyncListsUnsentRecordsAndBooksTheOnlineIds()
        {
            using (var fo = new FoRunner())
            {
                School(fo);
                fo.Ok("folder-flight", "1", "1", "2026-12-02", "40");
                fo.Ok("folder-flight", "1", "2", "2026-12-03");
                // Record 77 is queued for deletion so the test can show that a run with answers
                // empties the queue.
                fo.Sql(Period, "INSERT INTO tblTrainingFlightRecordDeleted(TrainingFlightRecordID) VALUES(77)");
                // Without arguments the command only reports: one open folder, records 1 and 2
                // without a FooID, and each record with its task and folder.
                string before = fo.Ok("school-sync");
                Assert.Contains("open folders: 1", before);
                Assert.Contains("records without FooID: 1,2", before);
                Assert.Contains("record 2 task 2 folder 1", before);
                // Each argument maps a local record ID to an online ID. 1=101 books 101 on record
                // 1, while 2=0 leaves record 2 without a FooID. Both records are still marked
                // synchronised, and the delete queue is cleared.
                Assert.Contains("records without FooID: 2", fo.Ok("school-sync", "1=101", "2=0"));
                Assert.Equal(101L, fo.Sql(Period, "SELECT FooID FROM tblTrainingFlightRecord WHERE TrainingFlightRecordID=1"));
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingFlightRecord WHERE IsSynchronized=1"));
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingFlightRecordDeleted"));
            }
        }

        [Fact]
        public void TheoryCourseKeepsItsSubChaptersStampsItsAuditAndFillsTheFolderUntilDeleted()
        {
            using (var fo = new FoRunner())
            {
                School(fo);
                Assert.Equal("1", Save(fo, "EntityTheorCourse", TheorCourseXml(FolderLink)));
                string shown = fo.Ok("show", "EntityTheorCourse", "1");
                // Sub-chapter 7, which the syllabus lacks, is kept by name, and both sub-chapters
                // sit under lesson chapter 1.
                Assert.Contains("<SubChapterName>Vlhkost</SubChapterName>", shown);
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingTheorLessonSubChapter WHERE LessonChapterID=1"));
                // The audit stamp records the creating user as Admin.
                Assert.Equal("Admin", fo.Sql(Period, "SELECT RecordCreateBy FROM tblTrainingTheorCourse"));
                // The folder takes the lesson's theory/practice/exam hours, 2/1/0, and a second
                // sync shows the covered chapter as done.
                Assert.Contains("theory Meteorologie: 2/1/0 h", fo.Ok("folder-sync", "1"));
                Assert.Contains("chapter Atmosféra done", fo.Ok("folder-sync", "1"));

                // theor-sum lists the lessons by date, subject and instructor and ends with the
                // same 2/1/0 hour sum.
                string sum = fo.Ok("theor-sum", "1");
                Assert.Contains("2026-12-05 Výuka Meteorologie", sum);
                Assert.Contains("Dvořák Jan", sum);
                Assert.EndsWith("sum 2/1/0 h", sum);
                Assert.StartsWith("1 05.12.2026 - Meteo 1, Dvořák Jan (Novák Jan", fo.Ok("theor-lessons", "1"));

                // The copy is deleted first, then the original; once both are gone the folder's
                // theory hours fall back to 0/0/0.
                Assert.Equal("2", fo.Ok("copy", "EntityTheorCourse", "1"));
                fo.Ok("delete", "EntityTheorCourse", "2");
                fo.Ok("delete", "EntityTheorCourse", "1");
                Assert.Contains("theory Meteorologie: 0/0/0 h", fo.Ok("folder-sync", "1"));
            }
        }

        [Fact]
        public void LaaTrainingRecordHasTasksWithRunningTotalsAndTheorySubjects()
        {
            using (var fo = new FoRunner())
            {
                School(fo);
                // Two entries for lesson 1, 40 minutes and then the remaining 20, give the running
                // total of 60 minutes checked below.
                fo.Ok("folder-flight", "1", "1", "2026-12-02", "40");
                fo.Ok("folder-flight", "1", "1", "2026-12-03");
                Save(fo, "EntityTheorCourse", TheorCourseXml(FolderLink));
                // The output starts with the student, the instructors and the theory check. It
                // then gives each flight task with per-entry lines and running totals, then the
                // theory subjects, and ends with the main instructor.
                string laa = fo.Ok("laa-training", "1");
                Assert.StartsWith("student Jan Novák, instructors Dvořák Jan, , theory check", laa);
                Assert.Contains("1. Okruhy 60 min 5 landings", laa);
                // The second entry adds 20 minutes and no landings, so the total keeps the 5
                // landings of the first entry.
                Assert.Contains("2026-12-03  20 min 0 landings, total 60 min 5 landings", laa);
                Assert.Contains("2. Samostatný 30 min 3 landings solo", laa);
                Assert.Contains("theory Meteorologie (Dvořák Jan): 05.12.2026", laa);
                Assert.EndsWith("main instructor Dvořák Jan", laa);
            }
        }

        [Fact]
        public void CalendarStorageListsReservationsAndADragIsSavedUnlessItClashes()
        {
            using (var fo = new FoRunner())
            {
                Basics(fo);
                // Arguments are airplane, person account, activity, start and end; the two
                // reservations fall on different days.
                fo.Ok("reserve", "1", "3", "1", "2026-12-20T09:00", "2026-12-20T10:00");
                fo.Ok("reserve", "1", "4", "1", "2026-12-21T09:00", "2026-12-21T10:00");
                Assert.Equal("1 2026-12-20 09:00-10:00 label 2 Rezervace [1,3]" + Environment.NewLine + "2 2026-12-21 09:00-10:00 label 2 Rezervace [1,4]",
                    fo.Ok("calendar", "2026-12-19", "2026-12-22"));
                // Moving entry 2 to 09:30–10:30 on the first day would overlap entry 1. The move
                // is refused and the old times are printed back.
                Assert.Equal("2026-12-21 09:00-10:00", fo.Ok("calendar-move", "2", "2026-12-20T09:30", "2026-12-20T10:30"));
                Assert.Equal("2026-12-21 14:00-15:00", fo.Ok("calendar-move", "2", "2026-12-21T14:00", "2026-12-21T15:00"));
                Assert.Equal(new DateTime(2026, 12, 21, 15, 0, 0), fo.Sql(Period, "SELECT EndDate FROM tblCalendar WHERE CalendarID=2"));
                Assert.Contains("No calendar entry 9", fo.Fails("calendar-move", "9", "2026-12-21T14:00", "2026-12-21T15:00"));

                // A flight order and a restriction flagged ShowInCalendar appear in the calendar
                // next to the reservations.
                fo.Sql(Period, "INSERT INTO tblFlightOrder(FlightOrderID,OrderState,RequiredDate,RequiredATD,ETE,DocNumber) VALUES(5,11,'2026-12-22 00:00:00','2026-12-22 10:00:00',30,'OBJ-1')");
                fo.Sql(Period, "INSERT INTO tblAirplaneToAggregate(AirplaneToAggregateID,AirplaneID,RestrictionName,DatePlan,ShowInCalendar,IsDone) VALUES(7,1,'Roční prohlídka','2026-12-22',1,0)");
                // The order is shown from its RequiredATD for ETE minutes, 10:00 + 30 = 10:30.
                Assert.Contains("order 5 2026-12-22 10:00-10:30 label 5 OBJ-1", fo.Ok("calendar", "2026-12-22", "2026-12-23"));
                // Moving it to 11:00–12:30 stores the new span's length, 90 minutes, as ETE.
                Assert.Equal("2026-12-23 11:00-12:30", fo.Ok("calendar-move", "order", "5", "2026-12-23T11:00", "2026-12-23T12:30"));
                Assert.Equal(90L, fo.Sql(Period, "SELECT ETE FROM tblFlightOrder"));
                // A restriction entry moves as a whole day, so its times print as 00:00-00:00.
                Assert.Equal("2026-12-24 00:00-00:00", fo.Ok("calendar-move", "aggregate", "7", "2026-12-24", "2026-12-24"));
            }
        }

        [Fact]
        public void StorageRefusesANullChangeAndKeepsTheDefaultGroupingWhenFilteringUsedResources()
        {
            using (var fo = new FoRunner())
            {
                fo.Ok("start");
                fo.OpenInProcess();
                var stg = CalendarDataStorage.Instance;
                var e = new PersistentObjectCancelEventArgs(null);
                // The handler is private, so it is called by reflection with a null sender and
                // args without an object; a change with no object must be cancelled.
                typeof(CalendarDataStorage).GetMethod("SchedulerStorage_AppointmentChanging", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stg, new object[] { null, e });
                Assert.True(e.Cancel);

                // Setting the filter on the storage must not change the shared default grouping.
                stg.FilterOnlyUsedResources = true;
                Assert.True(stg.FilterOnlyUsedResources);
                Assert.False(CalendarGrouping.DefaultGrouping.OnlyUsedResources);
                // With its grouping cleared, the storage reads the filter as off again.
                stg.Grouping = null;
                Assert.False(stg.FilterOnlyUsedResources);
            }
        }

        [Fact]
        public void ReservationIsCheckedForConflictsOfAirplaneAndBothPilotsAndNeedsAnActivity()
        {
            using (var fo = new FoRunner())
            {
                Basics(fo);
                // The optional sixth argument adds account 4 as second pilot, so ResourceIDs lists
                // airplane 1 and accounts 3 and 4.
                Assert.Equal("1", fo.Ok("reserve", "1", "3", "1", "2026-12-20T09:00", "2026-12-20T10:00", "4"));
                // Line breaks and double spaces are stripped, so the comparison does not depend on
                // how the XML is indented.
                Assert.Equal("<ResourceIds><ResourceId Type=\"System.Int32\" Value=\"1\" /><ResourceId Type=\"System.Int32\" Value=\"3\" /><ResourceId Type=\"System.Int32\" Value=\"4\" /></ResourceIds>",
                    ((string)fo.Sql(Period, "SELECT ResourceIDs FROM tblCalendar WHERE CalendarID=1")).Replace("\r", "").Replace("\n", "").Replace("  ", ""));
                // The overlapping reservation is still saved, as 2, and followed by its conflicts:
                // airplane 1 is busy and account 4 flies in reservation 1.
                Assert.Equal("2 airplane conflict, pilot conflict", fo.Ok("reserve", "1", "4", "1", "2026-12-20T09:30", "2026-12-20T11:00"));
                // A different airplane avoids the airplane conflict, but account 4 is still busy
                // at 09:45.
                Assert.Equal("3 pilot conflict", fo.Ok("reserve", "2", "4", "1", "2026-12-20T09:45", "2026-12-20T10:30"));
                // The same crew a day later has no conflict, so only the ID is printed.
                Assert.Equal("4", fo.Ok("reserve", "2", "4", "1", "2026-12-21T09:45", "2026-12-21T10:30"));
                Assert.Contains("tblCalendar.ActivityID", fo.Fails("reserve", "2", "3", "0", "2026-12-22T09:00", "2026-12-22T10:00"));
                Assert.Contains("<Subject>Rezervace</Subject>", fo.Ok("show", "EntityCalendarEvent", "4"));
                fo.Ok("delete", "EntityCalendarEvent", "4");
                // Only reservation 4 is deleted; the two conflicting reservations, 2 and 3,
                // remain.
                Assert.Equal(3L, fo.Sql(Period, "SELECT COUNT(*) FROM tblCalendar"));
            }
        }

        [Fact]
        public void CalendarSyncBooksOnlineIdsAndQueuesDeletedSynchronisedEvents()
        {
            using (var fo = new FoRunner())
            {
                Basics(fo);
                fo.Ok("reserve", "1", "3", "1", "2026-12-20T09:00", "2026-12-20T10:00");
                fo.Ok("reserve", "2", "4", "1", "2026-12-21T09:00", "2026-12-21T10:00");
                // Neither new event has an online ID yet, and nothing is queued for deletion.
                Assert.Equal("to send: 1,2" + Environment.NewLine + "to delete:", fo.Ok("calendar-sync"));
                Assert.StartsWith("to send: 2", fo.Ok("calendar-sync", "1=501"));
                Assert.Equal(501L, fo.Sql(Period, "SELECT FooID FROM tblCalendar WHERE CalendarID=1"));
                fo.Ok("delete", "EntityCalendarEvent", "1");
                // Deleting synchronised event 1 queues its FooID 501, not its local ID.
                Assert.EndsWith("to delete: 501", fo.Ok("calendar-sync"));
                // After a run that books an ID, the delete queue is empty again.
                Assert.EndsWith("to delete:", fo.Ok("calendar-sync", "2=502"));
            }
        }

        [Fact]
        public void CalendarReportsPrintTheDayFromSixTheWeekAndTheWeightAndBalance()
        {
            using (var fo = new FoRunner())
            {
                Basics(fo);
                fo.Ok("reserve", "1", "3", "1", "2026-12-20T05:00", "2026-12-20T05:45");
                fo.Ok("reserve", "1", "3", "1", "2026-12-20T06:30", "2026-12-20T07:30");
                fo.Ok("reserve", "2", "4", "1", "2026-12-22T10:00", "2026-12-22T11:00");
                string day = fo.Ok("calendar-report", "day", "2026-12-20");
                // The day report prints a header, the 06:00-23:00 range and only the 06:30
                // reservation. The 05:00 one lies before the range, and the airplane 2 one is on
                // another day.
                Assert.Equal(new[] { "day 2026-12-20 Kalednář - denní", "06:00-23:00", "2026-12-20 06:30-07:30 <b>OK-ABC</b> <u>Vyhlídkový let</u> [Rezervace]" },
                    day.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
                string week = fo.Ok("calendar-report", "week", "2026-12-20");
                // The week report includes the 05:00 reservation as well as the one two days
                // later.
                Assert.Contains("2026-12-20 05:00-05:45 <b>OK-ABC</b>", week);
                Assert.Contains("2026-12-22 10:00-11:00 <b>OK-XYZ</b>", week);

                // Reservation 3 gets the balance definition of the library's default aircraft;
                // single quotes are doubled for the SQL literal.
                fo.Sql(Period, "UPDATE tblCalendar SET BalanceDef='" + FlightBalance.Utility.AircraftLibrary.DefaultAircaft.GetXml().Replace("'", "''") + "' WHERE CalendarID=3");
                string wb = fo.Ok("calendar-report", "wb", "3");
                Assert.Contains("serieEnvelope: ", wb);
                // The envelope series line must carry values after its label.
                Assert.NotEqual("serieEnvelope: ", wb.Split(new[] { Environment.NewLine }, StringSplitOptions.None).First(l => l.StartsWith("serieEnvelope")));
                Assert.Contains("Report day, week or wb", fo.Fails("calendar-report", "month", "2026-12-20"));
            }
        }

        [Fact]
        public void MaintenanceRequirementIsFilledFromItsAirplaneAndExpiredAggregatesAndNeedsAnAirplane()
        {
            using (var fo = new FoRunner())
            {
                Basics(fo);
                // Airplane 1 gets one expired and one unexpired restriction and airplane 2 an
                // expired one, so the fill has to pick by airplane and expiry.
                fo.Sql(Period, "INSERT INTO tblAirplaneToAggregate(AirplaneID,RestrictionName,RestrictionDate,IsExpired,IsDone) VALUES(1,'Roční prohlídka','2026-11-01',1,0)");
                fo.Sql(Period, "INSERT INTO tblAirplaneToAggregate(AirplaneID,RestrictionName,RestrictionDate,IsExpired,IsDone) VALUES(1,'Vrtule 500 h','2027-06-01',0,0)");
                fo.Sql(Period, "INSERT INTO tblAirplaneToAggregate(AirplaneID,RestrictionName,RestrictionDate,IsExpired,IsDone) VALUES(2,'Jiné letadlo','2026-10-01',1,0)");
                Assert.Equal("1", Save(fo, "EntityMaintenanceRequirement", "<EntityMaintenanceRequirement><tblMaintenanceRequirement><AirplaneID>1</AirplaneID><DateIssue>2026-12-10</DateIssue></tblMaintenanceRequirement></EntityMaintenanceRequirement>"));
                // The requirement is numbered CAMO- followed by the year modulo 100 and 00001.
                // Only the expired restriction of airplane 1 becomes an item.
                Assert.Equal("CAMO-" + (DateTime.Today.Year % 100) + "00001 OK-ABC , airframe 0 min 0 TOs, last " + Environment.NewLine + "item 1 Roční prohlídka" + Environment.NewLine + "future 1 Roční prohlídka",
                    fo.Ok("camo-fill", "1", "1"));
                Assert.Equal("2", fo.Ok("copy", "EntityMaintenanceRequirement", "1"));
                // The copy duplicates the single item, giving 2 rows.
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblMaintenanceRequirementItem"));
                Assert.Contains("tblMaintenanceRequirement.AirplaneID", fo.Fails("save", "EntityMaintenanceRequirement", fo.WriteFile("m.xml", "<EntityMaintenanceRequirement><tblMaintenanceRequirement><DateIssue>2026-12-10</DateIssue></tblMaintenanceRequirement></EntityMaintenanceRequirement>")));
            }
        }

        [Fact]
        public void TatRemindersGoToIdleAirplanesUntilOneIsSent()
        {
            using (var fo = new FoRunner())
            {
                Basics(fo);
                // The first argument is the day limit and the rest are airplane IDs. Both idle
                // airplanes get a reminder, numbered CAM-REM- followed by the year modulo 100 and
                // a five-digit counter.
                string first = fo.Ok("tat-reminders", "30", "1", "2");
                Assert.StartsWith("1 CAM-REM-" + (DateTime.Today.Year % 100) + "00001 airplane 1", first);
                Assert.Contains("TAT reminder OK-XYZ", first);
                // Marking reminder 1 as sent sets IsSent and keeps airplane 1 out of the next run.
                Assert.Equal("1", fo.Ok("tat-sent", "1"));
                Assert.Equal(true, fo.Sql(Period, "SELECT IsSent FROM tblTatReminder WHERE TatReminderID=1"));
                // Only airplane 2 gets a new reminder. Its ID and counter are 3 because reminder 2
                // already went to airplane 2 in the first run.
                Assert.StartsWith("3 CAM-REM-" + (DateTime.Today.Year % 100) + "00003 airplane 2", fo.Ok("tat-reminders", "30", "1", "2"));
                // With the last reminder 31 days back, airplane 1 is past the 30-day limit and is
                // reminded again.
                fo.Sql(Period, "UPDATE tblAirplane SET TatRemindSentTime='" + DateTime.Today.AddDays(-31).ToString("yyyy-MM-dd") + "' WHERE AirplaneID=1");
                Assert.Contains("airplane 1", fo.Ok("tat-reminders", "30", "1"));
                // At exactly 30 days it is not yet due, so the output is none.
                fo.Sql(Period, "UPDATE tblAirplane SET TatRemindSentTime='" + DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd") + "' WHERE AirplaneID=1");
                Assert.Equal("none", fo.Ok("tat-reminders", "30", "1"));
            }
        }
    }
}
