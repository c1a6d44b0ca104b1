/*
 * Runs the school, calendar and CAMO commands and returns a plain-text summary with one line per
 * row. Most commands load an entity by id through LoadEntity and change it with the module's own
 * methods. They then pass the result of CheckValid to Saved and print the saved state. Calendar
 * commands share the CalendarDataStorage singleton and call LoadStorage(null) before they read
 * appointments from it. The two sync commands first book any INTERNAL=FOO pairs given to them, so
 * the lists they then print already reflect that booking.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using DevExpress.XtraReports.UI;
using DevExpress.XtraScheduler.Reporting;
using FO.Data;
using FO.Module_Accounts;
using FO.Module_Calendar;
using FO.Module_Calendar.Reports;
using FO.Module_Camo;
using FO.Module_School;
using FO.Online;

namespace FO
{
    /// <summary>SCH: commands of the school, calendar and CAMO jobs.</summary>
    public static partial class Program
    {
        /// <summary>
        /// Turns each "a=b" argument into a SyncMap, for example "12=340" into InternalId 12 and
        /// FooId 340. Parts after a second '=' are ignored. A pair without '=' throws
        /// IndexOutOfRangeException, and a non-numeric part throws FormatException from int.Parse.
        /// </summary>
        static List<SyncMap> SyncMaps(IEnumerable<string> pairs)
        {
            return pairs.Select(p => p.Split('=')).Select(p => new SyncMap { InternalId = int.Parse(p[0]), FooId = int.Parse(p[1]) }).ToList();
        }

        /// <summary>Edits one task of a theory syllabus on a copy, adds a chapter there, merges it back and saves.</summary>
        static string SyllabusChapter(int syllabusId, int taskId, string name, int hours)
        {
            var ds = (EntityTheorSyllabus)LoadEntity("EntityTheorSyllabus", syllabusId);
            // Deleted task rows are skipped, and the first undeleted row whose ID matches taskId
            // is taken.
            DataRow task = ds.TableTasks.UndeletedRows().FirstOrDefault(r => r.Field<int>(ds.TableTasks.colID) == taskId);
            if (task == null)
                throw new ArgumentException("No task " + taskId + ".");
            // The chapter is built on the copy returned by CopyForTaskEdit, not on ds itself, and
            // reaches ds only through the merge below.
            EntityTheorSyllabus edit = ds.CopyForTaskEdit(task);
            // Attaches the new chapter to the first task row of the copy; if that table were
            // empty, Rows[0] would throw.
            DataRow chapter = edit.NewChapter(edit.TableTasks.Rows[0]);
            chapter[edit.TableChapters.colName] = name;
            chapter[edit.TableChapters.colHours] = hours;
            // NewChapter only creates the row; it must be added to the chapter table so the merge
            // carries it back.
            edit.TableChapters.Rows.Add(chapter);
            // Merges before validation and saving, so CheckValid and Saved see the original entity
            // with the new chapter in it.
            ds.MerageAfterTaskEdit(edit);
            Saved(CheckValid(ds));
            // Prints every chapter of the task as "order number name", so the caller can see where
            // the new chapter landed in the order.
            return string.Join(Environment.NewLine, ds.TableChapters.GetChaptersForTask(taskId)
                .Select(r => r.Field<int>(ds.TableChapters.colOrderNumber) + " " + r.Field<string>(ds.TableChapters.colName)));
        }

        /// <summary>The courses and checks of an instructor that expired or expire within DAYS.</summary>
        static string StaffExpiring(int staffId, int days)
        {
            var ds = (EntityTrainingStaff)LoadEntity("EntityTrainingStaff", staffId);
            // Reads courses and checks in one pass, each limited to the rows GetExpiredRows
            // returns for the given days. A row is labelled "course" when its table is
            // tblTrainingStaffCourse and "check" otherwise, and its ValidTo date is printed as
            // yyyy-MM-dd.
            return string.Join(Environment.NewLine, new[] { ds.TableCourses, ds.TableChecks }.SelectMany(t => t.GetExpiredRows(days)
                .Select(r => string.Format("{0} {1} {2:yyyy-MM-dd}", t.TableName == "tblTrainingStaffCourse" ? "course" : "check", r[t.colName], r[t.colValidTo]))));
        }

        /// <summary>Fills a folder's lessons from its syllabi (or brings them in line with the syllabi).</summary>
        static string FolderSyllabi(int folderId, bool sync)
        {
            var ds = (EntityTrainingFolder)LoadEntity("EntityTrainingFolder", folderId);
            // Both syllabus ids come from the folder's own header columns, not from the command
            // line.
            int flightId = ds.TableTrainingFolder.colFlightSyllabusID.GetValue<int>(), theorId = ds.TableTrainingFolder.colTheorSyllabusID.GetValue<int>();
            // With sync set, the full flight and theory syllabus entities are loaded and passed to
            // the Update methods. Otherwise only their ids are passed to the Copy methods.
            if (sync)
            {
                var flight = new EntityFlightSyllabus();
                flight.LoadEntity(flightId);
                ds.UpdateFlightSyllabus(flight);
                var theor = new EntityTheorSyllabus();
                theor.LoadEntity(theorId);
                ds.UpdateTheorSyllabus(theor);
            }
            else
            {
                ds.CopyFromFlightSyllabus(flightId);
                ds.CopyFromTheorSyllabus(theorId);
            }
            Saved(CheckValid(ds));
            return FolderProgress(ds);
        }

        /// <summary>Adds a flight entry to a lesson (prefilled with what remains), recomputes the lesson and saves.</summary>
        static string FolderFlight(int folderId, string taskNumber, DateTime date, int? minutes)
        {
            var ds = (EntityTrainingFolder)LoadEntity("EntityTrainingFolder", folderId);
            var tasks = ds.TableFlightTasks;
            // The lesson is found by its task number string, not by its ID. Deleted rows are
            // skipped, and the first match is used.
            DataRow task = tasks.UndeletedRows().FirstOrDefault(r => r.Field<string>(tasks.colTaskNumber) == taskNumber);
            if (task == null)
                throw new ArgumentException("No lesson " + taskNumber + ".");
            int taskId = task.Field<int>(tasks.colTrainingFolderFlightSyllabusTaskID);
            // Creates the flight record for the lesson found above; the third argument is passed
            // as true.
            DataRow rec = ds.TableFlightRecords.AddNew(taskId, ds, true);
            rec[ds.TableFlightRecords.colFlightDate] = date;
            // Without minutes, the record keeps whatever flight time AddNew gave it.
            if (minutes.HasValue)
                ds.TableFlightRecords.SetFlightTime(rec, minutes.Value);
            // Completeness is recomputed after the time is set, so that validation, saving and the
            // progress printout all see the new totals.
            ds.UpdateFlightTaskCompletness(taskId);
            Saved(CheckValid(ds));
            return FolderProgress(ds);
        }

        static string FolderProgress(EntityTrainingFolder ds)
        {
            var tasks = ds.TableFlightTasks;
            // Flight lessons are ordered by their order number. Invariant culture keeps the
            // decimal point as '.', so a completeness of 0.5 prints as "0.50", and " done" is
            // added when IsFlightTaskCompleted holds.
            var lines = tasks.UndeletedRows().OrderBy(r => r.Field<int>(tasks.colOrderNumber)).Select(r => string.Format(CultureInfo.InvariantCulture, "flight {0} {1}: {2}/{3} min, {4:0.00}{5}",
                r[tasks.colTaskNumber], r[tasks.colName], tasks.GetTotalTimeCompleted(r), tasks.GetTotalTime(r), tasks.GetTotalCompleteness(r), ds.IsFlightTaskCompleted(r) ? " done" : "")).ToList();
            var theor = ds.TableTheorTasks;
            // Prints completed, practice and exam hours. The exam format 0.## drops trailing
            // zeros, so 1.50 prints as "1.5" and 2.00 as "2".
            lines.AddRange(theor.UndeletedRows().Select(r => string.Format(CultureInfo.InvariantCulture, "theory {0}: {1}/{2}/{3:0.##} h", r[theor.colName],
                r.ConvertField<int>(theor.colCompletedHours), r.ConvertField<int>(theor.colCompletedHoursPractice), r.ConvertField<decimal>(theor.colCompletedHoursExam))));
            // Chapters keep their table order, unlike the ordered flight lessons above.
            lines.AddRange(ds.TableTheorChapters.UndeletedRows().Select(r => string.Format("chapter {0}{1}", r[ds.TableTheorChapters.colName], r.Field<bool>(ds.TableTheorChapters.colIsCompleted) ? " done" : "")));
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>What the online sync of training records would send; with INTERNAL=FOO pairs, books the answer.</summary>
        static string SchoolSync(string[] maps)
        {
            var dm = new DataManagerTrainingFolder();
            // The pairs are booked before the lists are read. Records that have just received a
            // FooID therefore no longer appear under "records without FooID".
            if (maps.Length > 0)
            {
                // Stores the FooIDs, then marks records as synchronized, then clears the queue of
                // record ids to delete, in that order.
                dm.FooSetFlightRecordsFooId(SyncMaps(maps));
                dm.FooSetFlightRecordsSynchronized();
                dm.FooRemoveAllFlightRecordIdsToDelete();
            }
            int[] folders = null, records = null;
            // Both id lists are read inside one data context, and the lambda assigns them to the
            // locals declared above.
            dm.RunInDataContext(ctx => { folders = dm.GetFolderIDsForFooImport(ctx); records = dm.GetFlightRecordsWithoutFooId(ctx); });
            var grid = dm.FooGetFlightRecordDependencyGrid(records);
            var lines = new List<string> { "open folders: " + string.Join(",", folders), "records without FooID: " + string.Join(",", records) };
            // The dependency grid may be null, and then only the id lists and images are printed.
            if (grid != null)
                lines.AddRange(grid.AsEnumerable().Select(r => string.Format("record {0} task {1} folder {2}", r["FlightRecordID"], r["TaskID"], r["FolderID"])));
            lines.Add("images: " + string.Join(",", dm.FooGetTrainingFolderImages()));
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>A student's theory summary.</summary>
        static string TheorSum(int folderId)
        {
            var ds = new EntityStudentTheorSum();
            ds.LoadRecords(folderId);
            var t = ds.TableTheorSum;
            // Rows keep the order LoadRecords gave them. Dates print as yyyy-MM-dd and hours with
            // at most two decimals.
            var lines = t.Rows.Cast<DataRow>().Select(r => string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd} {1} {2} {3} {4:0.##} {5}",
                r[t.colDate], r[t.colTimeKind], r[t.colTopic], r[t.colContent], r[t.colHours], r[t.colInstructorName])).ToList();
            // A closing line gives the totals as hours/practice/exam.
            lines.Add(string.Format(CultureInfo.InvariantCulture, "sum {0}/{1}/{2:0.##} h", t.SumHours, t.SumPractice, t.SumExam));
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>The LAA training record data of a folder.</summary>
        static string LaaTraining(int folderId)
        {
            var folder = (EntityTrainingFolder)LoadEntity("EntityTrainingFolder", folderId);
            var people = new PeopleEntity();
            // The student's people record is loaded from the student account id held in the folder
            // header.
            people.LoadEntity(folder.TableTrainingFolder.colStudentAccountID.GetValue<int>());
            var flight = new LaaFlightTraining();
            flight.Load(folder, people);
            var theor = new LaaTheorTraining();
            theor.Load(folder);
            var sb = new StringBuilder();
            // Only the date has an explicit format here, so the other values follow the current
            // culture.
            sb.AppendLine(string.Format("student {0}, instructors {1}, {2}, theory check {3:yyyy-MM-dd}", flight.StudentName, flight.InstructorName_1, flight.InstructorName_2, flight.TheorCheckDate));
            foreach (var t in flight.Tasks)
            {
                sb.AppendLine(string.Format("{0} {1} min {2} landings{3}", t.NumberAndName, t.FlightTime, t.LandingCount, t.IsSolo ? " solo" : ""));
                foreach (var r in t.Records)
                    sb.AppendLine(string.Format("  {0:yyyy-MM-dd} {1} {2} min {3} landings, total {4} min {5} landings", r.Date, r.Registration, r.FlightTime, r.LandingCount, r.FlightTimeTotal, r.LandingCountTotal));
            }
            // Theory records without a subject name are left out of the printout.
            foreach (var r in theor.Records.Where(r => r.SubjectName != null))
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "theory {0} ({1}): {2} {3} {4} {5} = {6:0.##} h", r.SubjectName, r.InstructorName,
                    r.Lesson1.DateString, r.Lesson2.DateString, r.Lesson3.DateString, r.Lesson4.DateString, r.HoursTotal));
            sb.Append(string.Format(CultureInfo.InvariantCulture, "theory total {0:0.##} h, main instructor {1}", theor.TotalHours, theor.MainInstructorName));
            return sb.ToString();
        }

        /// <summary>The appointments of the calendar storage between two dates.</summary>
        static string CalendarList(DateTime from, DateTime to)
        {
            var stg = CalendarDataStorage.Instance;
            stg.LoadStorage(null);
            // Appointments in the range are sorted by start time. Each line shows its
            // AppointmentName, time span, label key, subject and resource ids.
            return string.Join(Environment.NewLine, stg.Storage.GetAppointments(from, to, false).OrderBy(a => a.Start).Select(a => string.Format(CultureInfo.InvariantCulture,
                "{0} {1:yyyy-MM-dd HH:mm}-{2:HH:mm} label {3} {4} [{5}]", AppointmentName(a), a.Start, a.End, a.LabelKey, a.Subject, string.Join(",", a.ResourceIds))));
        }

        /// <summary>A calendar entry by its id; a flight order, an aggregate limit or a defect (CalendarID 0) by the record it shows.</summary>
        static string AppointmentName(DevExpress.XtraScheduler.Appointment apt)
        {
            // Equals compares the boxed Id with a boxed int 0. Any other Id is returned as text,
            // and a null Id is also not equal to 0, so Convert.ToString returns an empty name for
            // it.
            if (!Equals(apt.Id, 0))
                return Convert.ToString(apt.Id, CultureInfo.InvariantCulture);
            int label = apt.GetLabelId();
            // The label decides the prefix: AirplaneLimit gives "aggregate", CrewMemberLimit gives
            // "defect" and any other label gives "order". For example, a CrewMemberLimit entry
            // with related record 17 is named "defect 17".
            return (label == (int)CalendarLabelTypes.AirplaneLimit ? "aggregate " : label == (int)CalendarLabelTypes.CrewMemberLimit ? "defect " : "order ") + apt.RelatedRecordId();
        }

        /// <summary>calendar-move [order|aggregate|defect] ID START END: drags an appointment of the storage to a new time; the storage's handlers check and save it; prints the stored time.</summary>
        static string CalendarMove(string[] a)
        {
            // All arguments except the last two form the name, so "order 42 START END" gives
            // "order 42" and "15 START END" gives "15".
            string name = string.Join(" ", a.Take(a.Length - 2));
            var stg = CalendarDataStorage.Instance;
            stg.LoadStorage(null);
            // The handler refuses conflicts, so the storage rejects a move that overlaps another
            // appointment.
            stg.AllowConflicts += (o, e) => e.AllowConflicts = false;
            var moved = stg.Storage.AppointmentItems.FirstOrDefault(apt => AppointmentName(apt) == name);
            if (moved == null)
                throw new ArgumentException("No calendar entry " + name + ".");
            // BeginUpdate and EndUpdate make the new start and end one change, so the storage
            // handlers see both times together.
            moved.BeginUpdate();
            moved.Start = Date(a[a.Length - 2]);
            moved.End = Date(a[a.Length - 1]);
            moved.EndUpdate();
            // Reloads the storage and finds the entry again, so the printed time is the stored one
            // and not the in-memory edit. First throws if the entry is gone.
            stg.LoadStorage(null);
            moved = stg.Storage.AppointmentItems.First(apt => AppointmentName(apt) == name);
            return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm}-{1:HH:mm}", moved.Start, moved.End);
        }

        /// <summary>A new airplane reservation, checked for limits, account, qualifications and conflicts, then saved.</summary>
        static string Reserve(int airplaneId, int pilotId, int activityId, DateTime start, DateTime end, int pilot2Id)
        {
            var ds = new EntityCalendarEvent();
            ds.NewAirplaneReservation();
            var row = ds.TableCalendar.EntityTypedRow;
            row.AirplaneID = airplaneId;
            row.PilotAccountID = pilotId;
            row.Pilot2AccountID = pilot2Id;
            row.ActivityID = activityId;
            row.StartDate = start;
            row.EndDate = end;
            // ETE is the length of the reservation in whole minutes, so 09:00 to 10:30 gives 90.
            // The cast drops any seconds.
            row.ETE = (int)(end - start).TotalMinutes;
            row.Subject = "Rezervace";
            // The result of CheckValid is ignored here. The Check methods below set the flags that
            // are printed after saving.
            CheckValid(ds);
            ds.CheckAirplaneLimits();
            ds.CheckPilotAccount();
            ds.CheckPilotQualifications();
            // The shared storage is loaded after the limit, account and qualification checks and
            // just before CheckConflicts.
            CalendarDataStorage.Instance.LoadStorage(null);
            ds.CheckConflicts();
            ds.SaveEntity();
            // The typed row is read again after saving to get the CalendarID and the exceed flags.
            row = ds.TableCalendar.EntityTypedRow;
            var flags = new[] { row.ExceedLimitsAirplane ? "airplane limits" : null, row.ExceedLimitsAccount ? "account" : null, row.ExceedLimitsLicence ? "licence" : null,
                ds.AirplaneConflict ? "airplane conflict" : null, ds.PilotConflict ? "pilot conflict" : null, ds.Pilot2Conflict ? "pilot 2 conflict" : null }.Where(f => f != null);
            // Prints the id, followed by any raised flags, for example "512 account, pilot
            // conflict".
            return row.CalendarID + (flags.Any() ? " " + string.Join(", ", flags) : "");
        }

        /// <summary>What the online calendar sync would send; with CALENDARID=FOOID pairs, books the answer and clears the delete queue.</summary>
        static string CalendarSync(string[] maps)
        {
            var dm = new DataManagerCalendar();
            if (maps.Length > 0)
            {
                // Books the pairs and then clears every id waiting for deletion, so the "to
                // delete" line printed below reflects that clearing.
                dm.SetEventsSynchronized(SyncMaps(maps));
                dm.RemoveIdsToDelete(dm.GetIdsToDelete());
            }
            return "to send: " + string.Join(",", dm.GetEventsToSynchronization()) + Environment.NewLine + "to delete: " + string.Join(",", dm.GetIdsToDelete());
        }

        /// <summary>
        /// Prints a calendar report: day or week (of DATE) or the weight and balance of a reservation.
        /// The scheduler reports' stand-in keeps settings only: their visible time and the reservations
        /// in it are printed with the text the reports' display-text handler gives them.
        /// </summary>
        static string CalendarReport(string kind, string arg)
        {
            XtraReport report;
            var lines = new List<string>();
            if (kind == "wb")
                report = new ReportWB { DataSource = ((EntityCalendarEvent)LoadEntity("EntityCalendarEvent", int.Parse(arg))).TableCalendar };
            else
            {
                report = kind == "day" ? (XtraReport)new DayReport() : kind == "week" ? new WeekReport() : null;
                if (report == null)
                    throw new ArgumentException("Report day, week or wb.");
                // The range starts at midnight of the given date and spans one day for "day" and
                // seven days for "week".
                DateTime from = Date(arg).Date, to = from.AddDays(kind == "day" ? 1 : 7);
                lines.Add(kind + " " + from.ToString("yyyy-MM-dd") + " " + report.DisplayName);
                // Each time-cell control with a visible time narrows the range. For a day report
                // with 07:00-19:00, the range becomes D 07:00 to D 19:00, because "to" is moved
                // back one day and then 19:00 is added. For a week it becomes D 07:00 to D+6
                // 19:00. Each further cell shifts both bounds again.
                foreach (var cells in report.Bands.Cast<Band>().SelectMany(b => b.Controls.OfType<DayViewTimeCells>()).Where(c => c.VisibleTime != null))
                {
                    // The hh\:mm format prints the TimeSpan of the visible time, for example
                    // "07:00".
                    lines.Add(string.Format("{0:hh\\:mm}-{1:hh\\:mm}", cells.VisibleTime.Start, cells.VisibleTime.End));
                    from = from.Add(cells.VisibleTime.Start);
                    to = to.AddDays(-1).Add(cells.VisibleTime.End);
                }
                var stg = CalendarDataStorage.Instance;
                stg.LoadStorage(null);
                // Each reservation is printed with the text that
                // CalendarHelper.GetReservationDisplayText returns for it.
                lines.AddRange(stg.Storage.GetAppointments(from, to, false).OrderBy(a => a.Start).Select(a => string.Format(CultureInfo.InvariantCulture,
                    "{0:yyyy-MM-dd HH:mm}-{1:HH:mm} {2}", a.Start, a.End, CalendarHelper.GetReservationDisplayText(a, a.Subject))));
            }
            // CreateDocument builds the report, and the printing system's lines are appended after
            // the listing above.
            report.CreateDocument();
            lines.AddRange(report.PrintingSystem.Lines);
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Fills a maintenance requirement from an airplane and the aggregates report of all
        /// airplanes (its expired rows selected, as the report does).
        /// </summary>
        static string CamoFill(int requirementId, int airplaneId)
        {
            var ds = (EntityMaintenanceRequirement)LoadEntity("EntityMaintenanceRequirement", requirementId);
            // The airplane is loaded into the requirement before the aggregates report is
            // imported.
            ds.LoadAirplane(airplaneId);
            var report = new TableAggregatesReport();
            var airplanes = Module_Lists.GlobalLists.AirplaneLookupList.TableAirplanes;
            // Every airplane in the global lookup list is loaded in full, not only the requested
            // one.
            foreach (int id in airplanes.AsEnumerable().Select(r => r.Field<int>(airplanes.colAirplaneID)))
            {
                var airplane = new EntityAirplane();
                airplane.LoadByAirplaneId(id, AirplaneLoadingComplexity.All);
                foreach (DataRow r in airplane.TableAggregates.UndeletedRows())
                    report.Rows.Add(r.ItemArray.Concat(Enumerable.Repeat<object>(DBNull.Value, report.Columns.Count - r.ItemArray.Length)).ToArray());
            }
            // The report is passed to ImportAggregates with the airplane id and then to
            // ImportFutureItems.
            ds.ImportAggregates(report, airplaneId);
            ds.ImportFutureItems(report);
            Saved(CheckValid(ds));
            var t = ds.TableRequirement;
            // The header line shows the document number, registration, type, airframe minutes and
            // take-offs, and the last start date.
            var lines = new List<string> { string.Format("{0} {1} {2}, airframe {3} min {4} TOs, last {5:yyyy-MM-dd}", t.colDocNumber.Value, t.colRegistration.Value,
                t.colAirplaneTypeSpec.Value, t.colAirframeTotalHours.Value, t.colAirframeTotalTOs.Value, t.colLastStart.Value) };
            lines.AddRange(ds.TableRequirementItems.UndeletedRows().Select(r => "item " + r[ds.TableRequirementItems.colOrderNumber] + " " + r[ds.TableRequirementItems.colName]));
            lines.AddRange(ds.TableRequirementFutureItems.UndeletedRows().Select(r => "future " + r[ds.TableRequirementFutureItems.colOrderNumber] + " " + r[ds.TableRequirementFutureItems.colName]));
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>TAT reminders for the airplanes idle longer than DAYS.</summary>
        static string TatReminders(int days, IEnumerable<int> airplaneIds)
        {
            var ids = TatReminderGenerator.GenerateEntities(airplaneIds, days).ToArray();
            // When GenerateEntities returns no ids, the list is not loaded and the command prints
            // "none".
            if (ids.Length == 0)
                return "none";
            var t = new DataManagerTatReminder().LoadTatReminderList(ids);
            // Each reminder prints its id, document number, airplane and last date, then its
            // subject and body. The owner, operator, CAMO and service emails follow, joined with
            // ';'.
            return string.Join(Environment.NewLine, t.Rows.Cast<DataRow>().Select(r => string.Format("{0} {1} airplane {2} last {3:yyyy-MM-dd}: {4} | {5} | {6}",
                r[t.colTatReminderID], r[t.colDocNumber], r[t.colAirplaneID], r[t.colTatDate], r[t.colSubject], r[t.colBody], string.Join(";", new[] { t.colEmailOwner, t.colEmailOperator, t.colEmailCamo, t.colEmailService }.Select(c => r[c])))));
        }
    }
}
