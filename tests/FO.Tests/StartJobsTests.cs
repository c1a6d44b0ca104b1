/*
 * Drives the FO.exe command line end to end through FoRunner and checks the printed text, the exit
 * codes and the database rows for each job. Each test opens its own FoRunner, seeds data with
 * "save", "list" and direct SQL, runs commands with Ok (expected to succeed) or Fails (expected to
 * fail), and compares their output. Run gives the exit code, and Sql reads or writes a named
 * database, either the current year's period or FO_Support. Some tests then call OpenInProcess and
 * use the library types directly to check rules the command output cannot show. Later steps in a
 * test depend on the ids and rows that earlier steps created.
 */
using System;
using System.IO;
using System.Linq;
using FO.Data;
using FO.Settings;
using FO.Users;
using Xunit;

namespace FO.Tests
{
    /// <summary>The jobs through FO.exe, then the rules under them.</summary>
    public class StartJobsTests
    {
        /// <summary>
        /// Name of the current year's period database, such as FO_2026 when the tests run in 2026.
        /// Sql calls use it as the database name, and the backup listing shows it as a .mdb file.
        /// </summary>
        static readonly string Period = "FO_" + DateTime.Today.Year;
        /// <summary>
        /// The current year as text, used to build dates inside the period such as Y + "-05-01".
        /// </summary>
        static readonly string Y = DateTime.Today.Year.ToString();

        /// <summary>A one-colour PNG of w x h pixels.</summary>
        static string Png(FoRunner fo, string name, int w, int h, System.Drawing.Color colour)
        {
            // The file goes into the runner's data folder, so the "image save" command can reach
            // it by path. The folder is created first because Bitmap.Save does not create missing
            // directories.
            string path = Path.Combine(fo.DataFolder, name);
            Directory.CreateDirectory(fo.DataFolder);
            using (var bmp = new System.Drawing.Bitmap(w, h))
            {
                // Every pixel is set to the same colour, so "image load" must later report that
                // one ARGB value, for example ffff0000 for red.
                for (int x = 0; x < w; x++)
                    for (int y = 0; y < h; y++)
                        bmp.SetPixel(x, y, colour);
                bmp.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        /// <summary>
        /// Saves a foo message dated 1 May of the current year and returns what the save command
        /// prints, which the tests treat as its id. bool.ToString gives "True" or "False", so it is
        /// lowercased to give the XML boolean form.
        /// </summary>
        static string Message(FoRunner fo, string subject, bool isPublic = true)
        {
            return fo.Ok("save", "EntityFooMessage", fo.WriteFile("msg.xml", "<EntityFooMessage><tblFooMessage><MessageDate>" + Y + "-05-01</MessageDate><Subject>" + subject
                + "</Subject><IsPublic>" + isPublic.ToString().ToLower() + "</IsPublic></tblFooMessage></EntityFooMessage>"));
        }

        /// <summary>An airplane kind and type (engine book) and the airplane OK-MZA; returns its id.</summary>
        static string Airplane(FoRunner fo)
        {
            // Each row uses id -1, which the later rows then refer to as id 1. The kind is created
            // first with Book M, then the type Z-43 that points to kind 1, and last the airplane
            // with type 1 and its own account of type A.
            fo.Ok("list", "AirplaneKindList", fo.WriteFile("kind.xml", "<L><r><AirplaneKindID>-1</AirplaneKindID><AirplaneKindName>Motorové</AirplaneKindName><Book>M</Book><CategoryID>1</CategoryID></r></L>"));
            fo.Ok("list", "AirplaneTypeList", fo.WriteFile("type.xml", "<L><r><AirplaneTypeID>-1</AirplaneTypeID><AirplaneTypeName>Z-43</AirplaneTypeName><AirplaneKindID>1</AirplaneKindID></r></L>"));
            // Returns the output of the entity save, which lookup "airplane" "OK-MZA" is later
            // expected to print again.
            return fo.Ok("save", "EntityAirplane", fo.WriteFile("plane.xml", "<EntityAirplane><tblAirplane><AirplaneID>-1</AirplaneID><AirplaneTypeID>1</AirplaneTypeID><RegistrationPrefix>OK</RegistrationPrefix>"
                + "<RegistrationSufix>MZA</RegistrationSufix><Registration>OK-MZA</Registration></tblAirplane><tblAccount><AccountID>-1</AccountID><AccountName>OK-MZA</AccountName><AccountType>A</AccountType></tblAccount></EntityAirplane>"));
        }

        /// <summary>
        /// Checks that settings can be written, read back and refused when the name is unknown, and
        /// that reloading raises no Saved event while an explicit Save raises it exactly once.
        /// </summary>
        [Fact]
        public void SettingsAreSavedReloadedAndAnUnknownNameIsRefused()
        {
            using (var fo = new FoRunner())
            {
                // Two name/value pairs in one call. The printed settings must include both new
                // values.
                string shown = fo.Ok("settings", "OrganizationName", "Aeroklub Brno", "VATrounding", "3");
                Assert.Contains("OrganizationName=Aeroklub Brno", shown);
                Assert.Contains("VATrounding=3", fo.Ok("settings"));
                Assert.Contains("No setting Nope", fo.Fails("settings", "Nope", "1"));

                // From here the settings are read in process. Refresh and Reload have to pick up
                // what the command line stored, because the final assert reads OrganizationName
                // from CommonSettings.Instance.
                fo.OpenInProcess();
                CommonSettings.Refresh();
                int saved = 0;
                CommonSettings.Instance.Saved += (s, e) => saved++;
                // Reload comes before Save, so the count of 1 proves that Reload itself did not
                // raise Saved.
                CommonSettings.Reload();
                CommonSettings.Instance.Save();
                Assert.Equal(1, saved);
                Assert.Equal("Aeroklub Brno", CommonSettings.Instance.OrganizationName);
            }
        }

        /// <summary>
        /// Covers saving, copying and deleting users, PIN login, PINs on accounts, and the list of
        /// accounts a user's account covers.
        /// </summary>
        [Fact]
        public void UsersAreSavedCopiedDeletedAndLogInByTheirPin()
        {
            using (var fo = new FoRunner())
            {
                // Admin is user 1, so the first saved user gets id 2. Each "number=Permission"
                // argument grants that permission on the numbered item.
                Assert.Equal("2", fo.Ok("user", "save", "Pilot", "5555", "1=Edit", "2=ReadAllRecords"));
                // The copy takes the new name and PIN and must keep Pilot's permissions, which the
                // next asserts read from "user show".
                Assert.Equal("3", fo.Ok("user", "copy", "2", "Kopie", "8888"));
                string copy = fo.Ok("user", "show", "3");
                Assert.StartsWith("Kopie profile Kopie root False", copy);
                Assert.Contains("1 ", copy);
                Assert.Contains(": Edit", copy);
                Assert.Contains(": ReadAllRecords", copy);
                // A PIN that already belongs to another user is refused when a new user is saved.
                Assert.Contains("PIN is used", fo.Fails("user", "save", "Jiný", "5555"));
                // --pin logs in as the user who owns that PIN, so "start" must report the copy,
                // Kopie.
                Assert.StartsWith("user Kopie", fo.Ok("--pin", "8888", "start"));

                Assert.Equal("deleted", fo.Ok("user", "delete", "3"));
                // Once user 3 is deleted, its PIN no longer logs in and the run ends with exit
                // code 1.
                Assert.Equal(1, fo.Run("--pin", "8888", "start").ExitCode);
                Assert.Equal(0L, fo.Sql("FO_Support", "SELECT COUNT(*) FROM tblUser WHERE UserID=3"));
                // User 1 (Admin) is not deleted; the reply starts with "kept", and plain "start"
                // still logs in as Admin.
                Assert.StartsWith("kept", fo.Ok("user", "delete", "1"));
                Assert.StartsWith("user Admin", fo.Ok("start"));

                // Creates account 1, a person, so that a PIN can be set on an account.
                fo.Ok("save", "PeopleEntity", fo.WriteFile("p.xml", "<P><tblAccount><AccountName>Novák</AccountName></tblAccount><tblPeople><PeopleID>-1</PeopleID><LastName>Novák</LastName></tblPeople></P>"));
                // Account PINs share one space with user PINs: 5555 belongs to Pilot and is
                // refused here.
                Assert.Contains("PIN is used", fo.Fails("user", "pin", "1", "5555"));
                Assert.Equal("account 1: has a PIN", fo.Ok("user", "pin", "1", "7777"));
                // With --pin 7777 the session belongs to account 1, and "user accounts 1" lists
                // only 1.
                Assert.Equal("1", fo.Ok("--pin", "7777", "user", "accounts", "1"));
                Assert.Equal("account 1: no PIN", fo.Ok("user", "pin", "1", "delete"));
                // After "pin delete" the account has no PIN, so 7777 no longer starts a session.
                Assert.Equal(1, fo.Run("--pin", "7777", "start").ExitCode);

                // Two related rows make accounts 5 and 7 belong to master account 1. The expected
                // "5 7 1" lists the related ids first and the master id last.
                fo.Sql(Period, "INSERT INTO tblAccountsRelated (MasterAccountID, AccountID) VALUES (1, 5)");
                fo.Sql(Period, "INSERT INTO tblAccountsRelated (MasterAccountID, AccountID) VALUES (1, 7)");
                Assert.Equal("5 7 1", fo.Ok("user", "accounts", "1"));
                // Account 0 has no related rows and lists only itself.
                Assert.Equal("0", fo.Ok("user", "accounts", "0"));
            }
        }

        /// <summary>
        /// Saving a user without a profile name gives that user a profile named after itself, apart
        /// from the current user's Admin profile.
        /// </summary>
        [Fact]
        public void EachUserWithoutAProfileGetsItsOwn()
        {
            using (var fo = new FoRunner())
            {
                fo.Ok("user", "save", "Pilot", "5555");
                fo.Ok("user", "save", "Mechanik", "6666");
                // The second argument sets the language of Pilot's profile. The reply also shows
                // that the current user's profile is still Admin.
                Assert.Equal("profile Pilot: language 2057; current user's profile Admin", fo.Ok("user", "profile", "2", "2057"));
                // With no language argument, Mechanik's profile reports language 1029.
                Assert.Equal("profile Mechanik: language 1029; current user's profile Admin", fo.Ok("user", "profile", "3"));

                fo.OpenInProcess();
                // User.Login with the default password makes Admin the current user, as the
                // in-process checks need.
                Assert.True(User.Login(User.DEFAULT_PASSWORD));
                var pilot = new User { UserId = 2 };
                pilot.Load();
                var mechanic = new User { UserId = 3 };
                mechanic.Load();
                Assert.Equal("Admin", User.Current.ProfileName);
                Assert.Equal("Pilot", pilot.ProfileName);
                // Mechanik's profile object must be separate from Admin's, so changing one cannot
                // change the other.
                Assert.NotSame(User.Current.Profile, mechanic.Profile);
            }
        }

        /// <summary>
        /// A service worker's PWD works as a PIN: "worker 4321" logs the worker in, prints its
        /// account and function, and logs it out again.
        /// </summary>
        [Fact]
        public void ServiceWorkerLogsInByPinAndOut()
        {
            using (var fo = new FoRunner())
            {
                // Account 1, which the worker row points to through WorkerAccountID.
                fo.Ok("save", "EntityOther", fo.WriteFile("acc.xml", "<EntityOther><tblAccount><AccountName>Novák Jan</AccountName></tblAccount></EntityOther>"));
                fo.Ok("save", "EntityServWorker", fo.WriteFile("w.xml", "<EntityServWorker><tblServWorker><WorkerAccountID>1</WorkerAccountID>"
                    + "<FunctionName>Mechanik</FunctionName><PWD>4321</PWD><CanCheck>true</CanCheck></tblServWorker></EntityServWorker>"));
                // Login details and the logout result come out as two lines joined by
                // Environment.NewLine.
                Assert.Equal("worker 1, account 1 Novák Jan, function Mechanik, can check True" + Environment.NewLine + "logged out: True", fo.Ok("worker", "4321"));
                // A PIN that no worker has is refused.
                Assert.Contains("No service worker", fo.Fails("worker", "1111"));
            }
        }

        /// <summary>
        /// Periods are one database per year. Opening another year adds it to the list, "current"
        /// switches to it, and --year picks which period a session uses.
        /// </summary>
        [Fact]
        public void NewYearGetsItsDatabaseAndCanBeOpened()
        {
            using (var fo = new FoRunner())
            {
                int year = DateTime.Today.Year;
                // Opening last year keeps this year current and lists the years in ascending
                // order, for example in 2026: "current 2026, years 2025 2026".
                Assert.Equal(string.Format("current {0}, years {1} {0}", year, year - 1), fo.Ok("period", (year - 1).ToString()));
                // Next year is created and made current, so all three years are listed and next
                // year's .mdb file must exist in DB.
                Assert.Equal(string.Format("current {0}, years {1} {2} {0}", year + 1, year - 1, year), fo.Ok("period", (year + 1).ToString(), "current"));
                Assert.True(File.Exists(Path.Combine(fo.DataFolder, "DB", "FO_" + (year + 1) + ".mdb")));
                // --year opens last year's period even though next year is current.
                Assert.StartsWith("user Admin, period " + (year - 1), fo.Ok("--year", (year - 1).ToString(), "start"));
            }
        }

        /// <summary>
        /// Covers lists updated from XML rows, deleted rows marked delete="1", the lookup command,
        /// the unique aerodrome code, the single primary flight kind, and airplane and account
        /// lookups.
        /// </summary>
        [Fact]
        public void ListsAreUpdatedRefreshedAndLookedUp()
        {
            using (var fo = new FoRunner())
            {
                // Rows are read by element content, so here they are named tblTariff while later
                // calls name them r. The output must include a computed FullName of the form "Code
                // - Name".
                string shown = fo.Ok("list", "TariffList", fo.WriteFile("t.xml", "<L><tblTariff><Code>A1</Code><Name>Vlek</Name><VAT>21</VAT></tblTariff>"
                    + "<tblTariff><Code>B2</Code><Name>Let</Name><UseFuelCharge>false</UseFuelCharge></tblTariff></L>"));
                Assert.Contains("<FullName>A1 - Vlek</FullName>", shown);
                // VAT, which B2 leaves out, comes back as 0. UseFuelCharge=false prints as False,
                // and the dates print as empty.
                Assert.Equal("Code=B2 | Name=Let | FullName=B2 - Let | VAT=0 | ValidFrom= | ValidTo= | UseFuelCharge=False", fo.Ok("lookup", "tariff", "B2"));
                // The delete="1" row removes tariff A1. The second row, with the existing code B2,
                // updates its name instead of adding a row.
                fo.Ok("list", "TariffList", fo.WriteFile("t2.xml", "<L><r delete=\"1\"><Code>A1</Code></r><r><Code>B2</Code><Name>Let 2</Name></r></L>"));
                Assert.Contains("No tariff A1", fo.Fails("lookup", "tariff", "A1"));
                Assert.Contains("Name=Let 2", fo.Ok("lookup", "tariff", "B2"));
                Assert.Contains("No list Nope", fo.Fails("list", "Nope"));
                Assert.Equal("Let 2", fo.Ok("lookup", "list", "TariffList", "B2"));
                fo.Ok("list", "FlightTrackerList", fo.WriteFile("ft.xml", "<L><r><FlightTrackerListID>-1</FlightTrackerListID><SerialNumber>SN-7</SerialNumber><TrackerCode>T1</TrackerCode></r></L>"));
                // The extra argument picks the column to print, and the row added with id -1 is
                // found as id 1.
                Assert.Equal("T1", fo.Ok("lookup", "list", "FlightTrackerList", "1", "TrackerCode"));
                fo.Ok("list", "AerodromeList", fo.WriteFile("ad.xml", "<L><r><AerodromeID>-1</AerodromeID><AerodromCode>LKTB</AerodromCode></r></L>"));
                // The code check ignores case, so "lktb" is refused as a duplicate of LKTB with
                // the Czech message shown.
                Assert.Contains("Aerodrom se stejným kódem již existuje.", fo.Fails("list", "AerodromeList", fo.WriteFile("ad.xml", "<L><r><AerodromeID>-1</AerodromeID><AerodromCode>lktb</AerodromCode></r></L>")));
                fo.Ok("list", "FlightKindList", fo.WriteFile("fk.xml", "<L><r><FlightKindID>-1</FlightKindID><Name>VFR</Name><IsPrimary>true</IsPrimary></r></L>"));
                fo.Ok("list", "FlightKindList", fo.WriteFile("fk.xml", "<L><r><FlightKindID>-1</FlightKindID><Name>IFR</Name><IsPrimary>true</IsPrimary></r></L>"));
                // A second primary flight kind leaves only one primary row, so saving IFR as
                // primary clears VFR's flag.
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblFlightKind WHERE IsPrimary=1"));

                string plane = Airplane(fo);
                // Airplane created account 1 for OK-MZA, so this account becomes 2, as the lookup
                // "account" "2" below expects.
                fo.Ok("save", "EntityOther", fo.WriteFile("acc.xml", "<EntityOther><tblAccount><AccountName>Pokladna</AccountName></tblAccount></EntityOther>"));
                Assert.Equal(plane, fo.Ok("lookup", "airplane", "OK-MZA"));
                // An unknown registration gives "0", not a failure.
                Assert.Equal("0", fo.Ok("lookup", "airplane", "OK-XXX"));
                Assert.Equal("Pokladna", fo.Ok("lookup", "account", "2"));
                Assert.Equal("1 Z-43", fo.Ok("lookup", "accounts", "A"));
            }
        }

        /// <summary>
        /// Each saved lessor carries one leasing kind whose LessorID -1 ties it to the lessor in
        /// the same entity.
        /// </summary>
        [Fact]
        public void LessorWithLeasingKindsIsListedAndDeleted()
        {
            using (var fo = new FoRunner())
            {
                foreach (string name in new[] { "Aeroklub", "Letiště" })
                    fo.Ok("save", "LessorEntity", fo.WriteFile("l.xml", "<LessorEntity><tblLessor><LessorName>" + name + "</LessorName></tblLessor>"
                        + "<tblLeasingKind><LeasingKindID>-1</LeasingKindID><LessorID>-1</LessorID><LeasingKindName>Hodinový</LeasingKindName></tblLeasingKind></LessorEntity>"));
                Assert.Contains("<LessorName>Letiště</LessorName>", fo.Ok("list", "LessorsList"));
                // Splitting on the tag gives one more piece than there are tags, so Length - 1
                // counts the leasing kinds: one per lessor, 2 in all.
                Assert.Equal(2, fo.Ok("list", "LeasingKindList").Split(new[] { "<LeasingKindName>" }, StringSplitOptions.None).Length - 1);
                // Deleting lessor 1 removes Aeroklub and leaves only Letiště in tblLessor.
                Assert.Equal("deleted", fo.Ok("delete", "LessorEntity", "1"));
                Assert.DoesNotContain("Aeroklub", fo.Ok("list", "LessorsList"));
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblLessor"));
            }
        }

        /// <summary>
        /// Covers maintenance task prices recalculated as fixed, scaled by a coefficient or given
        /// fuel charges, together with average hours taken from service order work items.
        /// </summary>
        [Fact]
        public void TaskPricesAreRecalculatedAndShowAverageHours()
        {
            using (var fo = new FoRunner())
            {
                // Task 1 has no Price, only HourlyPrice and RequiredHours. Task 2 has a fixed
                // Price and RecalcHours false.
                fo.Ok("list", "MaintenanceTaskList", fo.WriteFile("m.xml", "<L><r><MaintenanceTaskID>-1</MaintenanceTaskID><Name>Prohlídka 50h</Name><HourlyPrice>850</HourlyPrice><RequiredHours>2.5</RequiredHours></r>"
                    + "<r><MaintenanceTaskID>-2</MaintenanceTaskID><Name>Olej</Name><Price>1000</Price><HourlyPrice>500</HourlyPrice><RequiredHours>1</RequiredHours><RecalcHours>false</RecalcHours></r></L>"));
                // Links task 1 to aggregate 7, and the two work items under it give the hours that
                // the average is taken from.
                fo.Sql(Period, "INSERT INTO tblAirplaneToAggregate (AirplaneToAggregateID, MaintenanceTaskID) VALUES (7, 1)");
                fo.Sql(Period, "INSERT INTO tblServOrderWorkItem (AirplaneToAggregateID, TotalHours) VALUES (7, 2)");
                fo.Sql(Period, "INSERT INTO tblServOrderWorkItem (AirplaneToAggregateID, TotalHours) VALUES (7, 3.345)");

                // Output lines are split on '\n'; the first one is trimmed because it can still
                // end in '\r'.
                string[] fixedPrices = fo.Ok("task-prices", "fixed", "1", "2").Split('\n');
                // 2125 is 850 × 2.5, and avg hours 2.67 is (2 + 3.345) / 2 = 2.6725, rounded to
                // two places. FC shows "/" because no fuel charge rate is set yet.
                Assert.Equal("1 Prohlídka 50h: price 2125, hourly 850, hours 2.5, FC /, avg hours 2.67", fixedPrices[0].Trim());
                Assert.StartsWith("2 Olej: price 1000,", fixedPrices[1]);
                // The "both" mode scales task 1's hourly rate by 1.1 to 935, and the price follows
                // as 935 × 2.5 = 2337.5.
                Assert.StartsWith("1 Prohlídka 50h: price 2337.5, hourly 935,", fo.Ok("task-prices", "coef", "1.1", "both"));
                // 1210 equals 1000 × 1.1 × 1.1 and 550 equals 500 × 1.1, so these values depend on
                // the coef call above having run first.
                Assert.Contains("2 Olej: price 1210, hourly 550,", fo.Ok("task-prices", "coef", "1.1", "fixed"));
                // The fuel charge rate and its base come from settings, so they must be stored
                // before the "fc" mode runs.
                fo.Ok("settings", "MaintenanceTaskListFcRate", "25", "MaintenanceTaskListFcRateBase", "1");
                Assert.Contains("FC 102.85/37.4", fo.Ok("task-prices", "fc"));
                // An unknown mode makes the command fail.
                fo.Fails("task-prices", "nope");
            }
        }

        /// <summary>
        /// The usage command names the documents that still use an item, and the delete command
        /// refuses with that same text. Each check puts rows in a different table that refers to
        /// the item.
        /// </summary>
        [Fact]
        public void DeleteGuardsNameTheDocumentsThatUseAnItem()
        {
            using (var fo = new FoRunner())
            {
                fo.Ok("save", "EntityOther", fo.WriteFile("acc.xml", "<EntityOther><tblAccount><AccountName>Pilot</AccountName></tblAccount></EntityOther>"));
                Assert.Equal("not used", fo.Ok("usage", "account", "1"));
                // One glider book row refers to account 1, airplane 5 and tariff T1 together, so
                // all three usage checks must print the same document text.
                fo.Sql(Period, "INSERT INTO tblGliderBook (DocNumber, InstructorAccountID, AirplaneID, TariffCode) VALUES ('PO-2600001', 1, 5, 'T1')");
                fo.Sql(Period, "INSERT INTO tblParaBook (RecordID, DocNumber) VALUES (3, 'PA-2600001')");
                // The jump is linked to para book record 3 (PA-2600001) and uses para task 4 and
                // parachute type 6.
                fo.Sql(Period, "INSERT INTO tblParaBookJump (ParaBookRecordID, ParaTaskID, ParachuteTypeID) VALUES (3, 4, 6)");
                fo.Sql(Period, "INSERT INTO tblAirplaneToAggregate (AirplaneToAggregateID, AirplaneID, AggregateActivityID) VALUES (1, 5, 9)");

                string glider = fo.Ok("usage", "account", "1");
                Assert.Equal(glider, fo.Ok("usage", "airplane", "5"));
                Assert.Equal(glider, fo.Ok("usage", "tariff", "T1"));
                Assert.NotEqual("not used", glider);
                // Deleting account 1 fails with the usage text after the "Still used by: " prefix.
                Assert.Equal("Still used by: " + glider, fo.Fails("delete", "EntityOther", "1"));
                Assert.Equal("PA-2600001", fo.Ok("usage", "paratask", "4"));
                Assert.Equal("PA-2600001", fo.Ok("usage", "parachutetype", "6"));
                // Id 4 is a para task here, not a parachute type, so the parachute type check must
                // read only its own column.
                Assert.Equal("not used", fo.Ok("usage", "parachutetype", "4"));
                Assert.Equal("not used", fo.Ok("usage", "activity", "8"));
                Assert.NotEqual("not used", fo.Ok("usage", "activity", "9"));

                // Course PPL uses flight syllabus 2 and theory syllabus 3. The next checks show
                // that the two columns are not mixed up: flight 3 is free while theory 3 is used.
                fo.Sql(Period, "INSERT INTO tblTrainingOrgTrainingKind (TrainingOrgID, Name, TrainingFlightSyllabusID, TrainingTheorSyllabusID) VALUES (1, 'PPL', 2, 3)");
                fo.Sql(Period, "INSERT INTO tblPeopleToLicenceType (PeopleID, LicenceTypeID) VALUES (1, 2)");
                fo.Sql(Period, "INSERT INTO tblPeopleToExpertness (PeopleID, QualificationTypeID) VALUES (1, 3)");
                fo.Sql(Period, "INSERT INTO tblPeopleToInstrCert (PeopleID, InstrCertID) VALUES (1, 4)");
                fo.Sql(Period, "INSERT INTO tblServOrder (ServPlaceID) VALUES (5)");
                Assert.Equal("Sylabus je používaný v kurze d. Vyberté iný sylabus", fo.Ok("usage", "flightsyllabus", "2"));
                Assert.Equal("not used", fo.Ok("usage", "flightsyllabus", "3"));
                Assert.NotEqual("not used", fo.Ok("usage", "theorsyllabus", "3"));
                // Saves three flight syllabi, ids 1 to 3, so the deletes below work on rows that
                // exist.
                for (int i = 0; i < 3; i++)
                    fo.Ok("save", "EntityFlightSyllabus", fo.WriteFile("fs.xml", "<EntityFlightSyllabus><tblTrainingFlightSyllabus><Name>PPL</Name></tblTrainingFlightSyllabus></EntityFlightSyllabus>"));
                // The same message comes back when a used syllabus is deleted.
                Assert.Equal("Sylabus je používaný v kurze d. Vyberté iný sylabus", fo.Fails("delete", "EntityFlightSyllabus", "2"));
                Assert.Equal("deleted", fo.Ok("delete", "EntityFlightSyllabus", "1"));
                // The batch deletes 3 and then 2. It fails on 2, and the count staying at 2 shows
                // that 3 was not deleted either: the whole list update is refused.
                Assert.Equal("Sylabus je používaný v kurze d. Vyberté iný sylabus", fo.Fails("list", "FlightSyllabusList", fo.WriteFile("d.xml", "<L><r delete=\"1\"><TrainingFlightSyllabusID>3</TrainingFlightSyllabusID></r><r delete=\"1\"><TrainingFlightSyllabusID>2</TrainingFlightSyllabusID></r></L>")));
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingFlightSyllabus"));
                // Deleting only the free syllabus 3 goes through and leaves syllabus 2.
                fo.Ok("list", "FlightSyllabusList", fo.WriteFile("d.xml", "<L><r delete=\"1\"><TrainingFlightSyllabusID>3</TrainingFlightSyllabusID></r></L>"));
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTrainingFlightSyllabus"));
                Assert.Equal("2", fo.Ok("usage", "licencetype", "1", "2"));
                Assert.Equal("Nelze smazat kvalifikaci, protože je používána", fo.Ok("usage", "qualification", "3"));
                Assert.NotEqual("not used", fo.Ok("usage", "instrcert", "4"));
                Assert.NotEqual("not used", fo.Ok("usage", "servplace", "5"));
                Assert.Equal("not used", fo.Ok("usage", "servplace", "4"));

                // Task 1 below uses assignment 6, and the aggregate row ties that task to OK-MZA,
                // so the task usage must name the registration.
                Airplane(fo);
                string plane = fo.Ok("lookup", "airplane", "OK-MZA");
                fo.Ok("list", "MaintenanceTaskList", fo.WriteFile("m.xml", "<L><r><MaintenanceTaskID>-1</MaintenanceTaskID><Name>Prohlídka</Name><AssignmentID>6</AssignmentID></r></L>"));
                fo.Sql(Period, "INSERT INTO tblAirplaneToAggregate (AirplaneID, MaintenanceTaskID) VALUES (" + plane + ", 1)");
                Assert.Equal("OK-MZA", fo.Ok("usage", "maintenancetask", "1", "2"));
                Assert.NotEqual("not used", fo.Ok("usage", "assignment", "6"));
                Assert.Equal("not used", fo.Ok("usage", "assignment", "7"));
            }
        }

        /// <summary>
        /// Document numbers are the series prefix, two digits of the year and five digits of
        /// sequence. The next number fills the lowest gap rather than following the highest number.
        /// </summary>
        [Fact]
        public void NextDocumentNumberFillsTheFirstGap()
        {
            using (var fo = new FoRunner())
            {
                // Two-digit year, for example 2026 % 100 = 26, formatted as "26".
                string yy = (DateTime.Today.Year % 100).ToString("00");
                Assert.Equal("PO-" + yy + "00001", fo.Ok("docnum", "GliderBookNumLine"));
                fo.Sql(Period, "INSERT INTO tblGliderBook (DocNumber) VALUES ('PO-" + yy + "00001')");
                fo.Sql(Period, "INSERT INTO tblGliderBook (DocNumber) VALUES ('PO-" + yy + "00003')");
                // With 00001 and 00003 present, the first free number is 00002.
                Assert.Equal("PO-" + yy + "00002", fo.Ok("docnum", "GliderBookNumLine"));
                // A given year sets the year digits: 2025 gives PO-25, and that year has no rows,
                // so the sequence starts at 00001.
                Assert.Equal("PO-2500001", fo.Ok("docnum", "GliderBookNumLine", "2025"));
                Assert.Equal("exists", fo.Ok("docnum", "GliderBookNumLine", "exists", "PO-" + yy + "00003"));
                // Each series checks only its own numbers, so a glider book number is still free
                // in the engine book series.
                Assert.Equal("free", fo.Ok("docnum", "EngineBookNumLine", "exists", "PO-" + yy + "00003"));
                Assert.Contains("No series", fo.Fails("docnum", "Nope"));
            }
        }

        /// <summary>
        /// Covers the period lock date being shown, set and cancelled, and lock levels set on a
        /// range of records.
        /// </summary>
        [Fact]
        public void LockDateIsSetAndCancelledAndLockLevelsAreSet()
        {
            using (var fo = new FoRunner())
            {
                Assert.Equal("not locked", fo.Ok("lock"));
                Assert.Equal("locked to " + Y + "-03-31 by Admin", fo.Ok("lock", Y + "-03-31"));
                Assert.Equal("locked to " + Y + "-03-31 by Admin", fo.Ok("lock"));
                fo.Sql(Period, "INSERT INTO tblGliderBook (RecordID, DocNumber) VALUES (1, 'A')");
                fo.Sql(Period, "INSERT INTO tblGliderBook (RecordID, DocNumber) VALUES (2, 'B')");
                fo.Sql(Period, "INSERT INTO tblGliderBook (RecordID, DocNumber) VALUES (3, 'C')");
                // Sets lock level 1 on RecordID 1 and 3 of tblGliderBook. The sum of 2 (1 + 0 + 1)
                // shows that record 2 was left alone, so the ids are a list and not a range.
                fo.Ok("lock", "level", "1", "tblGliderBook", "RecordID", "1", "3");
                Assert.Equal(2L, fo.Sql(Period, "SELECT SUM(LockLevel) FROM tblGliderBook"));
                Assert.Equal("not locked", fo.Ok("lock", "cancel"));
                // An impossible date (month 13) is refused.
                fo.Fails("lock", "31.13.2026");
            }
        }

        /// <summary>
        /// A user with only permission 1=Edit cannot save a document dated on or before the lock
        /// date, nor edit a locked record, until permission 400=Edit is added. Admin is not stopped
        /// by the date lock.
        /// </summary>
        [Fact]
        public void LockedDatesAndRecordsRefuseEditsWithoutTheirPermission()
        {
            using (var fo = new FoRunner())
            {
                fo.Ok("user", "save", "Pilot", "5555", "1=Edit");
                fo.Ok("lock", Y + "-03-31");
                // {0} takes the document date. 31 March is exactly the lock date and counts as
                // locked, while 1 April is open.
                string move = "<EntityInternalMove><tblInternalMove><DocNumber>IF-1</DocNumber><DocDate>{0}</DocDate><Subject>Vlek</Subject></tblInternalMove></EntityInternalMove>";
                string locked = fo.WriteFile("m1.xml", string.Format(move, Y + "-03-31"));
                Assert.Contains("validation date lock", fo.Fails("--pin", "5555", "save", "EntityInternalMove", locked));
                // Admin saves the same document dated on the lock date, which becomes id 1.
                Assert.Equal("1", fo.Ok("save", "EntityInternalMove", locked));
                Assert.Equal("2", fo.Ok("--pin", "5555", "save", "EntityInternalMove", fo.WriteFile("m2.xml", string.Format(move, Y + "-04-01"))));

                // Locks the document saved by Pilot (id 2) at record level.
                fo.Ok("lock", "level", "1", "tblInternalMove", "InternalMoveID", "2");
                string edit = fo.WriteFile("m3.xml", "<EntityInternalMove><tblInternalMove><InternalMoveID>2</InternalMoveID><Subject>Změna</Subject></tblInternalMove></EntityInternalMove>");
                Assert.Contains("validation record lock", fo.Fails("--pin", "5555", "save", "EntityInternalMove", edit));
                // Saving user 2 again with the same name and PIN replaces its permissions with
                // 1=Edit and 400=Edit, and the locked record can then be edited.
                fo.Ok("user", "save", "Pilot", "5555", "2", "1=Edit", "400=Edit");
                fo.Ok("--pin", "5555", "save", "EntityInternalMove", edit);
                Assert.Equal("Změna", fo.Sql(Period, "SELECT Subject FROM tblInternalMove WHERE InternalMoveID=2"));
            }
        }

        /// <summary>
        /// A backup zip holds the period database, the attachment file store, the saved images and
        /// FO.secure.config. Restore brings all of them back after they have been removed.
        /// </summary>
        [Fact]
        public void RestoreGivesBackDatabasesFileStoreImagesAndSecureSettings()
        {
            using (var fo = new FoRunner())
            {
                Message(fo, "Brigáda");
                // README and plan.pdf are attached to message 1. Together with the one image they
                // make the 3 store and image entries counted below.
                fo.Ok("attach", "EntityFooMessage", "1", "add", fo.WriteFile("README", "čti"), fo.WriteFile("plan.pdf", "plán"));
                string image = fo.Ok("image", "save", Png(fo, "red.png", 3, 2, System.Drawing.Color.Red));
                // The secure config is written into the data folder, where backup is expected to
                // pick it up.
                fo.WriteFile("FO.secure.config", "secret");
                string zip = Path.Combine(fo.DataFolder, "b.zip");
                string listed = fo.Ok("backup", zip);
                Assert.Contains("DB/Images/" + image + ".png", listed);
                Assert.Contains("FO.secure.config", listed);
                Assert.Contains(Period + ".mdb", listed);
                // The listing uses paths that start with DB/. Only the two attachment files and
                // one image sit under FileStore and Images.
                Assert.Equal(3, listed.Split('\n').Count(l => l.StartsWith("DB/FileStore/") || l.StartsWith("DB/Images/")));

                // Images, the file store, the secure config and the message rows are all removed,
                // so that each one can only come back from the zip.
                fo.Ok("image", "erase");
                Directory.Delete(Path.Combine(fo.DataFolder, "DB", "FileStore"), true);
                File.Delete(Path.Combine(fo.DataFolder, "FO.secure.config"));
                fo.Sql(Period, "DELETE FROM tblFooMessage");
                string restored = fo.Ok("restore", zip);
                // The restore listing names the entries without the DB/ prefix, and the
                // attachments sit under FileStore/fooMessages.
                Assert.Equal(3, restored.Split('\n').Count(l => l.StartsWith("FileStore/fooMessages/") || l.StartsWith("Images/")));
                Assert.Equal("secret", File.ReadAllText(Path.Combine(fo.DataFolder, "FO.secure.config")));
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblFooMessage"));
                // The restored image is still 3x2 and red (ARGB ffff0000).
                Assert.Contains(image + ": 3x2, ffff0000", fo.Ok("image", "load", image));
                Assert.Contains("No file", fo.Fails("restore", Path.Combine(fo.DataFolder, "none.zip")));
            }
        }

        /// <summary>
        /// Attachments are stored in DB/FileStore/fooMessages under their UniqueID. "sync" prints
        /// the files waiting to be sent or deleted on the service, and "done" clears that queue.
        /// </summary>
        [Fact]
        public void AttachmentsAreStoredDeletedAndQueuedForTheSync()
        {
            using (var fo = new FoRunner())
            {
                Message(fo, "A");
                Message(fo, "B");
                // The reply lists each file with its size: "hello" is 5 bytes and "plan" is 4.
                string added = fo.Ok("attach", "EntityFooMessage", "1", "add", fo.WriteFile("note.txt", "hello"), fo.WriteFile("plan.pdf", "plan"));
                Assert.StartsWith("1 note.txt 5 bytes, store fooMessages/", added);
                Assert.Contains("2 plan.pdf 4 bytes", added);
                fo.Ok("attach", "EntityFooMessage", "2", "add", fo.WriteFile("c.txt", "c"));
                // Files whose type is judged dangerous, such as .exe, are refused.
                Assert.Contains("Dangerous", fo.Fails("attach", "EntityFooMessage", "1", "add", fo.WriteFile("x.exe", "x")));
                // All three added files wait to be sent, and after "done" the next sync shows
                // nothing left.
                Assert.Equal("to send: note.txt plan.pdf c.txt" + Environment.NewLine + "to delete:", fo.Ok("attach", "sync", "done"));
                Assert.Equal("to send: " + Environment.NewLine + "to delete:", fo.Ok("attach", "sync"));

                string store = Path.Combine(fo.DataFolder, "DB", "FileStore", "fooMessages");
                string uid = (string)fo.Sql(Period, "SELECT UniqueID FROM tblFileAttachment WHERE FileAttachmentID=1");
                // Removing an attachment that was already synchronized deletes its stored file and
                // queues its UniqueID for deletion on the service.
                Assert.Contains("synchronized True", fo.Ok("attach", "EntityFooMessage", "1", "delete", "1"));
                Assert.False(File.Exists(Path.Combine(store, uid)));
                // Only plan.pdf and c.txt remain in the store.
                Assert.Equal(2, Directory.GetFiles(store).Length);
                Assert.Equal("to send: " + Environment.NewLine + "to delete: " + uid, fo.Ok("attach", "sync", "done"));

                // The last check runs in process, deleting attachment 2 through the entity and
                // saving it twice.
                fo.OpenInProcess();
                Assert.True(User.Login(User.DEFAULT_PASSWORD));
                var message = new Online.EntityFooMessage();
                message.LoadEntity(1);
                message.TableAttachments.DeleteAttachment(2);
                message.SaveEntity();
                message.SaveEntity();
                // Exactly one queued deletion is expected after the two saves, so saving again
                // must not queue the same deletion twice.
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblAttachmentSyncDeleted"));
            }
        }

        /// <summary>
        /// An image id comes from "save"; "load" prints its size and the ARGB of its first pixel,
        /// and copy, delete, erase and list work on those ids.
        /// </summary>
        [Fact]
        public void ImagesAreSavedLoadedCopiedDeletedAndErased()
        {
            using (var fo = new FoRunner())
            {
                string red = fo.Ok("image", "save", Png(fo, "red.png", 3, 2, System.Drawing.Color.Red));
                string blue = fo.Ok("image", "save", Png(fo, "blue.png", 4, 4, System.Drawing.Color.Blue));
                // Lines are trimmed so that any '\r' does not break the comparison with the
                // expected pair.
                string[] loaded = fo.Ok("image", "load", red, blue).Split('\n').Select(l => l.Trim()).ToArray();
                Assert.Equal(new[] { red + ": 3x2, ffff0000", blue + ": 4x4, ff0000ff" }, loaded);
                string copy = fo.Ok("image", "copy", red);
                // Two saved images and one copy make three lines.
                Assert.Equal(3, fo.Ok("image", "list").Split('\n').Length);
                fo.Ok("image", "delete", copy);
                Assert.DoesNotContain(copy, fo.Ok("image", "list"));
                // Copying an id that no longer exists prints an empty string and does not fail.
                Assert.Equal("", fo.Ok("image", "copy", copy));
                fo.Ok("image", "erase");
                Assert.Equal("", fo.Ok("image", "list"));
                // A missing id still loads and is reported with size 50x50.
                Assert.Contains("missing: 50x50", fo.Ok("image", "load", "missing"));
                // The error text for a missing file must not include a stack trace, whose frames
                // contain " at ".
                Assert.DoesNotContain(" at ", fo.Fails("image", "save", "missing.png"));
            }
        }

        /// <summary>
        /// The online commands talk to the Stubs.Http object started on port 8765, which serves
        /// from the data folder. The reply depends on which of OrganizationID and FooSecurityKey
        /// are set.
        /// </summary>
        [Fact]
        public void OnlineServiceAnswersTestAndTokenOnTheStandIn()
        {
            using (var fo = new FoRunner())
            using (var http = new Stubs.Http.HttpStandIn(fo.DataFolder, 8765))
            {
                http.Start();
                string refused = fo.Fails("online", "test");
                // Without an organization ID the service answers UnregisteredOrg and the command
                // fails.
                Assert.StartsWith("status UnregisteredOrg", refused);
                fo.Ok("settings", "OrganizationID", "12345678");
                // With the ID but no security key, "token" fails with a message that names secKey.
                Assert.Contains("secKey", fo.Fails("online", "token"));
                fo.Ok("settings", "FooSecurityKey", "abc");
                Assert.StartsWith("status OK", fo.Ok("online", "test"));
                // Each token request returns a new 32-digit hex token, with or without the year
                // and version arguments.
                string first = fo.Ok("online", "token", "2026", "1.2.3"), second = fo.Ok("online", "token");
                Assert.Matches("token [0-9a-f]{32}$", first);
                Assert.NotEqual(first, second);
            }
        }

        /// <summary>
        /// A copied message keeps its attachments. "messages sync" lists the changed public
        /// messages and clears their flags, and the log purge removes logs dated before a given day
        /// together with their errors.
        /// </summary>
        [Fact]
        public void MessagesCopyWithAttachmentsAndSyncFlagsAndLogPurge()
        {
            using (var fo = new FoRunner())
            {
                Message(fo, "Brigáda");
                Message(fo, "Interní", false);
                fo.Ok("attach", "EntityFooMessage", "1", "add", fo.WriteFile("plan.pdf", "plan"));
                string copy = fo.Ok("copy", "EntityFooMessage", "1");
                Assert.Contains("plan.pdf 4 bytes", fo.Ok("attach", "EntityFooMessage", copy));
                // Copying message 1 creates message 3. Both public messages are listed as changed,
                // while private message 2 is not.
                Assert.EndsWith("changed for the service: 1 Brigáda, 3 Brigáda", fo.Ok("messages", "sync"));
                // After the sync the changed list is empty, and message 2 still shows changed
                // False.
                Assert.EndsWith("changed for the service:", fo.Ok("messages"));
                Assert.Contains("2 " + Y + "-05-01 Interní, public False, changed False", fo.Ok("messages"));

                // Each log is saved with one error whose LogID -1 ties it to the log in the same
                // entity.
                string log = "<EntityCommunicationLog><tblFooCommLog><LogDate>{0}</LogDate><LogState>1</LogState></tblFooCommLog>"
                    + "<tblFooCommLogError><LogErrorID>-1</LogErrorID><LogID>-1</LogID><Message>timeout</Message></tblFooCommLogError></EntityCommunicationLog>";
                fo.Ok("save", "EntityCommunicationLog", fo.WriteFile("l1.xml", string.Format(log, Y + "-01-05")));
                fo.Ok("save", "EntityCommunicationLog", fo.WriteFile("l2.xml", string.Format(log, Y + "-06-05")));
                Assert.Contains("<Message>timeout</Message>", fo.Ok("show", "EntityCommunicationLog", "1"));
                // The purge date falls between the January and June logs, so only log 1 and its
                // error are removed.
                fo.Ok("commlog-purge", Y + "-03-01");
                fo.Fails("show", "EntityCommunicationLog", "1");
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblFooCommLogError"));
                // Deleting log 2 removes the last log, and its error goes with it through the
                // delete command.
                Assert.Equal("deleted", fo.Ok("delete", "EntityCommunicationLog", "2"));
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblFooCommLog"));
            }
        }

        /// <summary>
        /// Covers the licence order text, licence data encrypted and read back, service responses
        /// with status and errors, and the current version reply.
        /// </summary>
        [Fact]
        public void LicenceOrderTextAndServiceMessagesGoRoundTrip()
        {
            using (var fo = new FoRunner())
            {
                fo.Ok("settings", "OrganizationName", "Aeroklub Brno");
                string order = fo.Ok("licence", "order", "Upgrade", "Serv", "Stores");
                Assert.Contains("Aeroklub Brno", order);
                Assert.Contains("Serv", order);
                Assert.Contains("Stores", order);
                // The order text contains the organization name but no OrganizationName element.
                Assert.DoesNotContain("<OrganizationName>", order);

                string data = fo.Ok("licence", "data", "3.1", "HW-1", "2026", "2027");
                Assert.Contains("<HwId>HW-1</HwId>", data);
                Assert.EndsWith("decrypted: 3.1 HW-1 years 2026 2027", data);
                // The last line is the decrypted read-back. The line before it must not contain
                // HW-1 in plain text.
                Assert.DoesNotContain("HW-1", data.Split('\n')[data.Split('\n').Length - 2]);

                string response = fo.Ok("licence", "response", "AppError", "No ICO", "Bad year");
                // AppError is written as status 3, and the given messages come back joined as
                // errors.
                Assert.Contains("<Status>3</Status>", response);
                Assert.EndsWith("errors No ICO, Bad year", response);
                Assert.Contains("read back: LicenceForYearNotFound:", fo.Ok("licence", "response", "LicenceForYearNotFound", "No year"));
                // An unknown status name is refused.
                fo.Fails("licence", "response", "Nope");

                Assert.Equal("version 3.2.0, licence year 2027, http://127.0.0.1/fo.msi: Nová verze", fo.Ok("licence", "version", fo.WriteFile("v.xml",
                    "<CurrentVersionResponse><Version>3.2.0</Version><LicenceYear>2027</LicenceYear><DownloadUrl>http://127.0.0.1/fo.msi</DownloadUrl><Description>Nová verze</Description></CurrentVersionResponse>")));
                // XML that is not a CurrentVersionResponse is refused.
                fo.Fails("licence", "version", fo.WriteFile("bad.xml", "<x/>"));
            }
        }

        /// <summary>
        /// The interchange export writes the airplane's engine book flights to XML with the
        /// organization ID as a root attribute and each document number in Cislo_dokladu.
        /// </summary>
        [Fact]
        public void InterchangeExportsTheAirplanesFlightsOfThePeriod()
        {
            using (var fo = new FoRunner())
            {
                fo.Ok("settings", "OrganizationID", "12345678");
                string plane = Airplane(fo);
                int y = DateTime.Today.Year;
                // Three flights: two in this year's April, inserted out of date order, and one in
                // last year's April.
                fo.Sql(Period, "INSERT INTO tblEngineBook (AirplaneID, DocNumber, FlightDate, RelationTypeID) VALUES (1, 'MO-2', '" + y + "-04-02', 2)");
                fo.Sql(Period, "INSERT INTO tblEngineBook (AirplaneID, DocNumber, FlightDate, RelationTypeID, CarriedOutOrganizationID) VALUES (1, 'MO-1', '" + y + "-04-01', 1, 0)");
                fo.Sql(Period, "INSERT INTO tblEngineBook (AirplaneID, DocNumber, FlightDate, RelationTypeID) VALUES (1, 'MO-0', '" + (y - 1) + "-04-01', 0)");
                string file = Path.Combine(fo.DataFolder, "i.xml");
                Assert.Equal("exported: OK-MZA", fo.Ok("interchange", "service", file, plane, "99"));
                var doc = System.Xml.Linq.XDocument.Load(file);
                Assert.Equal("12345678", (string)doc.Root.Attribute("OrganizationID"));
                // The service export holds only this year's flights, ordered by flight date, so
                // MO-1 (1 April) comes before MO-2 although it was inserted later.
                Assert.Equal(new[] { "MO-1", "MO-2" }, doc.Root.Elements("Flight").Select(f => (string)f.Element("Cislo_dokladu")));
                fo.Ok("interchange", "lessor", file, plane);
                // The lessor export of the same airplane contains only MO-1.
                Assert.Equal(new[] { "MO-1" }, System.Xml.Linq.XDocument.Load(file).Root.Elements("Flight").Select(f => (string)f.Element("Cislo_dokladu")));
                fo.Ok("interchange", "service", file, plane, "--all");
                // --all adds last year's MO-0, giving three flights.
                Assert.Equal(3, System.Xml.Linq.XDocument.Load(file).Root.Elements("Flight").Count());
            }
        }

        /// <summary>
        /// Report layouts belong to a report name. One of them is primary, and making another
        /// layout primary clears the flag on the old one.
        /// </summary>
        [Fact]
        public void ReportLayoutsAreSavedListedMadePrimaryLoadedAndDeleted()
        {
            using (var fo = new FoRunner())
            {
                Assert.Equal("1", fo.Ok("layout", "save", "ReportInvoiceList", "Krátký", "Faktury krátce"));
                // Passing "primary" makes layout 2 the primary one when it is saved.
                Assert.Equal("2", fo.Ok("layout", "save", "ReportInvoiceList", "Široký", "primary"));
                Assert.Equal("1 Krátký" + Environment.NewLine + "2 Široký (primary)", fo.Ok("layout", "list", "ReportInvoiceList"));
                fo.Ok("layout", "primary", "1");
                Assert.Equal("1 Krátký (primary)" + Environment.NewLine + "2 Široký", fo.Ok("layout", "list", "ReportInvoiceList"));
                // Layout 1 keeps the display name it was saved with.
                Assert.Equal("1 Krátký: display name Faktury krátce", fo.Ok("layout", "load", "1"));
                fo.Ok("layout", "delete", "2");
                Assert.Equal("1 Krátký (primary)", fo.Ok("layout", "list", "ReportInvoiceList"));
                // A deleted layout can no longer be loaded.
                Assert.Contains("No layout", fo.Fails("layout", "load", "2"));
            }
        }

        /// <summary>
        /// The aircraft library starts with four built-in entries. Own entries can be added from a
        /// built-in template or empty, and only own entries are removed by delete.
        /// </summary>
        [Fact]
        public void AircraftLibraryKeepsBuiltInsAndAddsAndDeletesOwn()
        {
            using (var fo = new FoRunner())
            {
                Assert.Equal(4, fo.Ok("aircraft", "list").Split('\n').Length);
                string added = fo.Ok("aircraft", "add", "OK-MZA W&B", "Z-43");
                // Based on the Z-43 entry, the new aircraft gets max 1350 and 7 stations.
                Assert.EndsWith("1 OK-MZA W&B: max 1350, 7 stations", added);
                // Without a template the aircraft gets max 1250 and 3 stations, as shown below.
                fo.Ok("aircraft", "add", "Prázdný");
                Assert.Contains("<Name>Prázdný</Name>", fo.Ok("aircraft", "xml", "Prázdný"));
                string left = fo.Ok("aircraft", "delete", "1");
                Assert.DoesNotContain("OK-MZA", left);
                Assert.EndsWith("2 Prázdný: max 1250, 3 stations", left);
                // Deleting id 0 leaves the list unchanged.
                Assert.Equal(left, fo.Ok("aircraft", "delete", "0"));
            }
        }
    }
}
