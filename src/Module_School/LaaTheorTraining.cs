using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;

namespace FO.Module_School {

    /// <summary>
    /// Izpilda teorētiskās apmācības apkopošanu priekš LAA
    /// </summary>
    public class LaaTheorTraining {

        /// <summary>
        /// Ierakstu skaits
        /// </summary>
        public const int RECORD_COUNT = 7;

        /// <summary>
        /// LAA teorētiskās apmācības ieraksti
        /// </summary>
        public LaaTheorRecord[] Records {
            get;
            private set;
        }

        /// <summary>
        /// Konstruktors
        /// </summary>
        public LaaTheorTraining() {
            // Every slot is filled up front, so Records never holds null and TotalHours and
            // printing can read all seven even when fewer subjects exist.
            Records = new LaaTheorRecord[RECORD_COUNT];
            for (int i = 0; i < RECORD_COUNT; i++) {
                Records[i] = new LaaTheorRecord();
            }
        }

        /// <summary>
        /// Stundu kopa (no visiem ierakstiem)
        /// </summary>
        public decimal TotalHours {
            get {
                // Empty records add zero, because unset lessons keep Hours at 0.
                return Records.Sum(i => i.HoursTotal);
            }
        }

        /// <summary>
        /// Galvenā instruktora vārds, kas noskaidrots pēc stundu skaita
        /// </summary>
        public string MainInstructorName {
            get;
            private set;
        }

        /// <summary>
        /// Any index at or past RECORD_COUNT yields a fresh empty record instead of throwing; a
        /// negative index still throws.
        /// </summary>
        public LaaTheorRecord GetRecord(int index) {
            if (index < Records.Length) {
                return Records[index];
            }

            return new LaaTheorRecord();
        }

        public LaaTheorRecord this[int index] {
            get {
                return GetRecord(index);
            }
        }

        /// <summary>
        /// Aizpilda klasi ar datiem no tedorētisko datu mapes
        /// </summary>
        /// <param name="dsFolder"></param>
        public void Load(EntityTrainingFolder dsFolder) {

            // nolasām tēmas, jo to teorētiski varētu nebūt pietiekami daudz
            var syllabusSubjects =
                from r in dsFolder.TableTheorTasks.UndeletedRows()
                orderby DataUtility.ConvertField<int>(r, dsFolder.TableTheorTasks.colOrderNumber)
                select new {
                    // The subject is keyed by the original syllabus task ID, which is what
                    // GetInfoForSubject looks lessons up by.
                    SubjectId = DataUtility.ConvertField<int>(r, dsFolder.TableTheorTasks.colOrigTheorSyllabusTaskID),
                    SubjectName = DataUtility.ConvertField<string>(r, dsFolder.TableTheorTasks.colName)
                };

            // One lesson info instance serves both the per-subject lookups and the main instructor
            // search below.
            TrainingFolderLessonInfo info = new TrainingFolderLessonInfo();
            info.Load(dsFolder.TableTrainingFolder.colTrainingFolderID.GetValue<int>());
            int i = 0;

            foreach (var syllSubj in syllabusSubjects) {
                // nolasam stundas
                List<CourseInfo> comboInfos = info.GetInfoForSubject(syllSubj.SubjectId);
                List<LessonInfo> lessons = GetLessons(comboInfos);

                // teorētsikai varētu noskaidroties, ka ir vairāk mācību vienību nekā 7, tādēļ jāatstaj
                if (i >= RECORD_COUNT) {
                    // Subjects past the seventh are dropped, since Records has only RECORD_COUNT
                    // slots.
                    break;
                }

                // saglabājam tēmu nosaukumu un stundas  
                LaaTheorRecord record = Records[i];
                record.SubjectName = syllSubj.SubjectName;
                // Null when the subject has no lessons, since FindInstructorName then returns
                // FirstOrDefault of an empty sequence.
                record.InstructorName = FindInstructorName(lessons);

                // Only the first four lessons by date are printed; later ones are ignored and do
                // not count in HoursTotal.
                FillLesson(record.Lesson1, lessons, 0);
                FillLesson(record.Lesson2, lessons, 1);
                FillLesson(record.Lesson3, lessons, 2);
                FillLesson(record.Lesson4, lessons, 3);

                i++; // pāriet uz nākamo tēmu
            }

            // noskaidro galveno instruktoru (pēc lielākā stundu daudzuma)
            MainInstructorName = FindMainInstructorName(info);
        }

        /// <summary>
        /// Flattens lessons of all courses and sorts them by date, so index 0 is the earliest
        /// lesson.
        /// </summary>
        private List<LessonInfo> GetLessons(List<CourseInfo> courses) {
            List<LessonInfo> allLessons = new List<LessonInfo>();
            courses.ForEach(c => allLessons.AddRange(c.Lessons));
            return allLessons.OrderBy(l => l.LessonDate).ToList();
        }

        /// <summary>
        /// Counts lessons across all courses of the folder, not only those of the first seven
        /// subjects.
        /// </summary>
        private string FindMainInstructorName(TrainingFolderLessonInfo theorInfo) {
            List<CourseInfo> courses = theorInfo.GetAllCourses();
            List<LessonInfo> allLessons = GetLessons(courses);

            return FindInstructorName(allLessons);
        }

        /// <summary>
        /// Picks the name with most lessons, e.g. A:3, B:2 gives A; on a tie OrderByDescending is
        /// stable, so the name seen first in date order wins.
        /// </summary>
        private string FindInstructorName(IEnumerable<LessonInfo> lessons) {
            var groupedLessons = lessons.GroupBy(l => l.InstructorName).Select(g => new {InstructorName = g.Key, Count = g.Count() });

            return groupedLessons.OrderByDescending(lg => lg.Count).Select(lg => lg.InstructorName).FirstOrDefault();
        }

        /// <summary>
        /// Pareizi uzstāda mācību vienību laukus record klasē (ievērojot datuma un instruktora sakarību)
        /// </summary>
        private void FillLesson(LaaTheorLesson laaLess, List<LessonInfo> lessons, int ix) {
            // Missing lessons leave Date at MinValue and Hours at 0, which DateString shows as
            // empty.
            if (lessons.Count > ix) {
                laaLess.Date = lessons[ix].LessonDate;
                laaLess.Hours = lessons[ix].Hours;
            }
        }
    }

    /// <summary>
    /// LAA pieprasīto datu izprintēšānai: viens ieraksts priekš <see cref="LaaTheorTraining" />
    /// </summary>
    public class LaaTheorRecord {

        /// <summary>
        /// Tēmas nosaukums
        /// </summary>
        public string SubjectName {
            get; 
            set;
        }

        /// <summary>
        /// Instruktora vārds
        /// </summary>
        public string InstructorName {
            get; 
            set; 
        }

        /// <summary>
        /// 1. nodarbība
        /// </summary>
        public LaaTheorLesson Lesson1 {
            get;
            private set;
        }

        /// <summary>
        /// 2. nodarbība
        /// </summary>
        public LaaTheorLesson Lesson2 {
            get;
            private set;
        }

        /// <summary>
        /// 3. nodarbība
        /// </summary>
        public LaaTheorLesson Lesson3 {
            get;
            private set;
        }

        /// <summary>
        /// 4. nodarbība
        /// </summary>
        public LaaTheorLesson Lesson4 {
            get;
            private set;
        }

        /// <summary>
        /// Stundu kopa no visām nodarbībām
        /// </summary>
        public decimal HoursTotal {
            get {
                // Relies on the constructor having set all four lessons, since their setters are
                // private.
                return Lesson1.Hours + Lesson2.Hours + Lesson3.Hours + Lesson4.Hours;
            }
        }

        public LaaTheorRecord() {
            Lesson1 = new LaaTheorLesson();
            Lesson2 = new LaaTheorLesson();
            Lesson3 = new LaaTheorLesson();
            Lesson4 = new LaaTheorLesson();
        }
    }

    /// <summary>
    /// LAA norādītais lauks
    /// </summary>
    public class LaaTheorLesson {
        
        /// <summary>
        /// Datums
        /// </summary>
        public DateTime Date {
            get;
            set;
        }

        /// <summary>
        /// Stundu skaits
        /// </summary>
        public decimal Hours {
            get;
            set;
        }

        /// <summary>
        /// Datums teksta formātā (parastais datuma formāts)
        /// </summary>
        public string DateString {
            get {

                // MinValue marks a lesson slot that was never filled, so it prints blank rather
                // than 01.01.0001.
                if (Date == DateTime.MinValue) {
                    return String.Empty;
                }

                return Date.ToShortDateString();
            }
        }
    }
}
