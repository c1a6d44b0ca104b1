/*
 * Drives FO.exe end to end through FoRunner, on a fresh data folder for each test, across main
 * book flights and their settlements, tow and para links, training records, flight orders, price
 * lists, imports, the technical log book, prints, leasing, charts and repricing. Each test builds
 * a club with Club, writes record XML with SaveFlight or ParaXml, runs a command, then checks the
 * console output, exit code 1 with the offending column named in the error, or the stored rows and
 * balances read back with Sql. Tests that call OpenInProcess also run entity methods in this
 * process against the same data folder. A zero sum of all balances is the recurring check that
 * postings balance.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using FO.Data;
using FO.Gen;
using FO.Module_MainBooks;
using Xunit;

namespace FO.Tests
{
    /// <summary>The jobs of main books, para book, flight orders, imports, TLB, prints, through FO.exe.</summary>
    public class MainBooksJobsTests
    {
        /// <summary>
        /// The database file name for the current year; Sql opens DB/&lt;Period&gt;.mdb in the data
        /// folder, so every query here targets this year's data.
        /// </summary>
        static readonly string Period = "FO_" + DateTime.Today.Year;
        /// <summary>
        /// Two-digit year used inside document numbers, e.g. a year ending in 7 gives "07", so the
        /// first engine flight is "MO-07" + "00001".
        /// </summary>
        static readonly string Yy = (DateTime.Today.Year % 100).ToString("00");

        /// <summary>A data folder with accounts 1-5 (1 and 5 pay for airplanes 1 OK-ABC and 2 OK-XYZ, 2 Novák, 3 Svoboda, 4 tow pilot).</summary>
        static FoRunner Club()
        {
            // The caller owns the runner and must dispose it, which deletes the temporary data
            // folder; every test wraps Club() in using.
            var fo = new FoRunner();
            // "start" must run first: the INSERTs below need the data folder and its database to
            // exist.
            Assert.Equal(0, fo.Run("start").ExitCode);
            // Inserted in this order so the new accounts take IDs 1 to 5 as the summary describes;
            // the tests refer to accounts only by these numbers.
            foreach (string name in new[] { "OK-ABC", "Novák", "Svoboda", "Vlekař", "OK-XYZ" })
                fo.Sql(Period, "INSERT INTO tblAccount (AccountName, AmountActual) VALUES ('" + name + "', 0)");
            // Airplane kind 1 with book letter 'M', which airplane type 1 below refers to.
            fo.Sql(Period, "INSERT INTO tblAirplaneKind (AirplaneKindName, Book) VALUES ('Motor', 'M')");
            fo.Sql(Period, "INSERT INTO tblAirplaneType (AirplaneTypeName, AirplaneKindID) VALUES ('C152', 1)");
            // Two airplanes of one type: airplane 1 credits account 1 and airplane 2 credits
            // account 5, the accounts that receive flight prices.
            fo.Sql(Period, "INSERT INTO tblAirplane (Registration, AirplaneTypeID, AccountID) VALUES ('OK-ABC', 1, 1), ('OK-XYZ', 1, 5)");
            return fo;
        }

        /// <summary>Saves a flight of the book ("Engine" or "Glider") with the given columns and payer settlements (account, percent, amount).</summary>
        static (int ExitCode, string Out, string Err) SaveFlight(FoRunner fo, string book, string columns, params (int Account, decimal Percent, decimal Amount)[] payers)
        {
            // The book name selects both the entity variant passed to "save" and the table
            // element, e.g. "Engine" gives tblEngineBook.
            string table = "tbl" + book + "Book";
            // Each payer becomes one settlement element with a negative SettlementID (-1, -2, ...)
            // and MasterID -1, so the saved settlements attach to the new flight record.
            // InvariantCulture keeps the decimal point as a dot whatever the machine culture is.
            string xml = "<" + book + "BookRecord><" + table + ">" + columns + "</" + table + ">"
                + string.Concat(payers.Select((p, i) => string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "<{0}ToSettlement><SettlementID>{1}</SettlementID><MasterID>-1</MasterID><AccountID>{2}</AccountID><Percent>{3}</Percent><Amount>{4}</Amount></{0}ToSettlement>",
                    table, -1 - i, p.Account, p.Percent, p.Amount)))
                + "</" + book + "BookRecord>";
            // The file is rewritten at the same path on each call. The result is returned
            // unchecked, so callers that expect a refusal inspect ExitCode and Err themselves.
            return fo.Run("save", "EntityMainBookRecord:" + book + "Book", fo.WriteFile("flight.xml", xml));
        }

        /// <summary>A para record of 20 minutes with jumps from 1000 m (account 2) and 3000 m (account 3) at 1200 an hour, each paid by its parachutist
        /// (the payers after all jumps: a jump's recalculation merges its own payer list back into the table).</summary>
        static string ParaXml(FoRunner fo, string ate = "<ATE>20</ATE>")
        {
            // Each tuple is (jump ID, parachutist account, drop height, settlement amount). The
            // amounts 100 and 300 are 20 minutes at 1200 an hour (400) split by height 1000:3000.
            var both = new[] { (1, 2, 1000, 100), (2, 3, 3000, 300) };
            // Jumps get negative IDs -1 and -2 and point to the new para record via
            // ParaBookRecordID -1.
            string jumps = string.Concat(both.Select(j => string.Format(
                "<tblParaBookJump><ParaBookJumpID>-{0}</ParaBookJumpID><ParaBookRecordID>-1</ParaBookRecordID><ParachutistAccountID>{1}</ParachutistAccountID><DropHeight>{2}</DropHeight><TariffPerHour>1200</TariffPerHour></tblParaBookJump>", j.Item1, j.Item2, j.Item3)))
                + string.Concat(both.Select(j => string.Format(
                "<tblParaBookJumpToSettlement><SettlementID>-{0}</SettlementID><MasterID>-{0}</MasterID><AccountID>{1}</AccountID><Percent>100</Percent><Amount>{2}</Amount></tblParaBookJumpToSettlement>", j.Item1, j.Item2, j.Item4)));
            // The ate argument lets a caller leave out the flight time entirely by passing an
            // empty string; the para flight is billed to airplane 1 and its account 1.
            return fo.WriteFile("para.xml", "<EntityParaBookRecord><tblParaBook><AirplaneID>1</AirplaneID><AirplanePayAccountID>1</AirplanePayAccountID>" + ate + "</tblParaBook>" + jumps + "</EntityParaBookRecord>");
        }

        /// <summary>
        /// Columns shared by most saved flights: airplane 1, credited to account 1, flown by pilot
        /// account 2.
        /// </summary>
        const string Solo = "<AirplaneID>1</AirplaneID><AirplanePayAccountID>1</AirplanePayAccountID><Pilot1AccountID>2</Pilot1AccountID>";

        /// <summary>
        /// In-process only: needs OpenInProcess first, because the entity works against
        /// DataStore.Instance. NewEntity adds the record row whose Price is then set.
        /// </summary>
        static EntityMainBookRecord NewFlight(decimal price)
        {
            // Always a glider book entity; the tests that use it look only at settlements and
            // entries, not at the book type.
            EntityMainBookRecord ds = EntityMainBookRecord.CreateMainBookEntity(MainBookType.GliderBook);
            ds.NewEntity();
            ds.TableMainBook.colPrice.Value = price;
            return ds;
        }

        /// <summary>
        /// One flight through its life: priced and posted, refused without a pilot, refused as a
        /// copy, deleted, then an instructor share and a missing reward account.
        /// </summary>
        [Fact]
        public void FlightIsPricedPostedToAccountsCopiedOnlyWithItsTimeAndDeleted()
        {
            using (var fo = Club())
            {
                // The supplied price 3100 is 90 minutes at 2000 an hour (3000) plus the 100 start
                // tariff, paid entirely by account 2. "save" prints the new record ID.
                Assert.Equal("1", SaveFlight(fo, "Engine", Solo + "<ATE>90</ATE><TariffPerHour>2000</TariffPerHour><TariffPerStart>100</TariffPerStart><Price>3100</Price>",
                    (2, 100, 3100)).Out.Trim());
                // The first engine book record gets number MO-yy00001 for the year.
                Assert.Equal("MO-" + Yy + "00001", fo.Sql(Period, "SELECT DocNumber FROM tblEngineBook"));
                Assert.Equal(3100.0, fo.Sql(Period, "SELECT FlightPrice FROM tblEngineBook"));
                // Saving posts the price to the airplane's account 1 as +3100 and to the payer
                // account 2 as -3100.
                Assert.Equal(3100.0, fo.Sql(Period, "SELECT AmountActual FROM tblAccount WHERE AccountID=1"));
                Assert.Equal(-3100.0, fo.Sql(Period, "SELECT AmountActual FROM tblAccount WHERE AccountID=2"));

                // No Pilot1AccountID and no payers for a price of 500: the error output has to
                // name both the missing column and the settlement shortfall.
                var noPilot = SaveFlight(fo, "Engine", "<AirplaneID>1</AirplaneID><AirplanePayAccountID>1</AirplanePayAccountID><ATE>30</ATE><Price>500</Price>");
                Assert.Equal(1, noPilot.ExitCode);
                Assert.Contains("tblEngineBook.Pilot1AccountID", noPilot.Err);
                Assert.Contains("settlements less flight price", noPilot.Err);

                // Copying record 1 is refused with an error naming tblEngineBook.ATE, the flight
                // time column.
                var copy = fo.Run("copy", "EntityMainBookRecord:EngineBook", "1");
                Assert.Equal(1, copy.ExitCode);
                Assert.Contains("tblEngineBook.ATE", copy.Err);

                // Deletion removes the flight's settlement rows and reverses both postings back to
                // zero.
                Assert.Equal(0, fo.Run("delete", "EntityMainBookRecord:EngineBook", "1").ExitCode);
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblEngineBookToSettlement"));
                Assert.Equal(0.0, fo.Sql(Period, "SELECT AmountActual FROM tblAccount WHERE AccountID=1"));
                Assert.Equal(0.0, fo.Sql(Period, "SELECT AmountActual FROM tblAccount WHERE AccountID=2"));

                // 45 minutes at 2000 an hour is 1500, plus 45 minutes at the instructor rate of
                // 600 is 450, giving the 1950 price; the asserts check that instructor account 3
                // receives 450.
                SaveFlight(fo, "Engine", Solo + "<InstructorAccountID>3</InstructorAccountID><PilotMode>1</PilotMode><ATE>45</ATE><TariffPerHour>2000</TariffPerHour><TariffPerInstructorHour>600</TariffPerInstructorHour><Price>1950</Price>",
                    (2, 100, 1950));
                Assert.Equal(450.0, fo.Sql(Period, "SELECT AmountActual FROM tblAccount WHERE AccountID=3"));
                // 30 minutes at 2000 is 1000, plus 40 per start, plus 30 minutes at 400 a pilot
                // hour (200), gives 1240; a pilot-hour tariff with no PilotRewardAccountID is
                // refused.
                Assert.Contains("tblEngineBook.PilotRewardAccountID", SaveFlight(fo, "Engine", Solo + "<ATE>30</ATE><TariffPerHour>2000</TariffPerHour><TariffPerStart>40</TariffPerStart><TariffPerPilotHour>400</TariffPerPilotHour><Price>1240</Price>",
                    (2, 100, 1240)).Err);
                // Across the save, delete and instructor flight, all balances still sum to zero,
                // so every posting has its counterpart.
                Assert.Equal(0.0, fo.Sql(Period, "SELECT SUM(AmountActual) FROM tblAccount"));
            }
        }

        /// <summary>
        /// A tow flight booked for a glider flight: its payers, the tow pilot's share, cross-linked
        /// document numbers and deletion with or without the tow.
        /// </summary>
        [Fact]
        public void TowRecordTakesTheTowPilotShareAndGoesWithItsTowedFlight()
        {
            using (var fo = Club())
            {
                // Account 4 is given tariff code CLEN, and airplane 2 has a CLEN tariff with tow
                // reward columns, so a tow by airplane 2 can reward account 4.
                fo.Sql(Period, "INSERT INTO tblPeople (AccountID, LastName, TariffCode) VALUES (4, 'Vlekař', 'CLEN')");
                fo.Sql(Period, "INSERT INTO tblAirplaneToTariff (AirplaneID, TariffCode, PerHour, TowRewardPerStart, TariffPercentTow) VALUES (2, 'CLEN', 2400, 100, 0.75)");
                // Glider flight 1 costs 1000, split 50/50 between accounts 2 and 3.
                SaveFlight(fo, "Glider", Solo + "<ATE>60</ATE><TariffPerHour>1000</TariffPerHour><Price>1000</Price>", (2, 50, 500), (3, 50, 500));
                var tow = fo.Run("book-tow", "glider", "1", "4", "2", "5", "10", "500", "20");
                Assert.Equal(0, tow.ExitCode);
                // The output bears out a 500 tow price with 20% (100) to account 4 and the
                // remaining 400 split as the glider's payers split, 40% and 200 each for accounts
                // 2 and 3. The first line is the new engine book number.
                Assert.Equal(new[] { "MO-" + Yy + "00001", "account 2: 40% 200", "account 3: 40% 200", "account 4: 20% 100" },
                    tow.Out.Trim().Split('\n').Select(l => l.Trim()));
                // The links run both ways: the glider points to the engine book tow number, and
                // the tow points to the glider number PO-yy00001.
                Assert.Equal("MO-" + Yy + "00001", fo.Sql(Period, "SELECT TowDocument FROM tblGliderBook"));
                Assert.Equal("PO-" + Yy + "00001", fo.Sql(Period, "SELECT TowDocument FROM tblEngineBook"));
                Assert.Equal(425.0, fo.Sql(Period, "SELECT AmountActual FROM tblAccount WHERE AccountID=5"));
                // Whatever account 5 keeps, all balances still sum to zero after the tow is
                // booked.
                Assert.Equal(0.0, fo.Sql(Period, "SELECT SUM(AmountActual) FROM tblAccount"));

                SaveFlight(fo, "Glider", Solo + "<ATE>60</ATE><Price>1000</Price>", (2, 100, 1000));
                // With 0 as the last argument there is no tow pilot row, so the single payer of
                // glider flight 2 takes 100% of the 500.
                Assert.Contains("account 2: 100% 500", fo.Run("book-tow", "glider", "2", "4", "2", "5", "10", "500", "0").Out);
                // "tow" deletes glider 1 together with its tow flight, while "keep-tow" deletes
                // glider 2 but keeps its tow, so one unlinked engine record remains.
                Assert.Equal(0, fo.Run("book-delete", "glider", "1", "tow").ExitCode);
                Assert.Equal(0, fo.Run("book-delete", "glider", "2", "keep-tow").ExitCode);
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblGliderBook"));
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblEngineBook WHERE TowDocument IS NULL"));
            }
        }

        /// <summary>
        /// In-process check of InsertTowSettlements on entities that are never saved.
        /// </summary>
        [Fact]
        public void TowSplitKeepsEveryPayerInProportionAndRefusesTheTowPilotTwice()
        {
            using (var fo = Club())
            {
                // Opens this process's DataStore on the runner's folder; needed before the
                // entities below are created.
                fo.OpenInProcess();
                EntityMainBookRecord towed = NewFlight(900);
                // Three equal payers of 300 for a towed flight of 900, so each holds a third.
                towed.AddSettlementAmount(2, 300, false);
                towed.AddSettlementAmount(3, 300, false);
                towed.AddSettlementAmount(4, 300, false);
                Assert.Equal(3, towed.TableSettlements.Rows.Count);

                EntityMainBookRecord tow = NewFlight(300);
                // An empty string means success. Account 5 takes 10% of the 300 tow price (30),
                // and the remaining 270 is split in the towed flight's thirds, 90 each.
                Assert.Equal(string.Empty, tow.InsertTowSettlements(towed.TableSettlements, 5, 10));
                var rows = tow.TableSettlements.Rows.Cast<SettlementRow>().ToList();
                // Towed payers come first in their original order, then the tow pilot, and the
                // percentages add up to 100.
                Assert.Equal(new[] { 2, 3, 4, 5 }, rows.Select(r => r.AccountID));
                Assert.Equal(new[] { 90m, 90m, 90m, 30m }, rows.Select(r => r.Amount));
                Assert.Equal(100m, rows.Sum(r => r.Percent));

                EntityMainBookRecord again = NewFlight(300);
                // Account 2 is already a payer of the towed flight, so naming it as tow pilot must
                // not add a second row for it.
                again.InsertTowSettlements(towed.TableSettlements, 2, 10);
                Assert.Single(again.TableSettlements.Rows.Cast<SettlementRow>(), r => r.AccountID == 2);
            }
        }

        /// <summary>
        /// Linking a para record to an engine flight: the para takes the flight's time, the flight
        /// takes the jump split, and either side can be deleted.
        /// </summary>
        [Fact]
        public void ParaRecordTakesTheFlightTimeAndTheFlightTakesTheJumpPrices()
        {
            using (var fo = Club())
            {
                string para = ParaXml(fo);
                // Saved alone with its own ATE of 20; "save" prints the new para record ID 1.
                Assert.Equal("1", fo.Run("save", "EntityParaBookRecord", para).Out.Trim());
                SaveFlight(fo, "Engine", Solo + "<ATE>40</ATE><Price>0</Price>");

                // Links engine flight 1 to para record 1; the para record's ATE becomes the
                // flight's 40 minutes.
                var linked = fo.Run("book-para", "engine", "1", "1");
                Assert.Equal(0, linked.ExitCode);
                // 40 minutes at 1200 an hour gives 800. Split by drop height 1000:3000, that is
                // 25% (200) for account 2 and 75% (600) for account 3.
                Assert.StartsWith("MO-" + Yy + "00001 para PA-" + Yy + "00001 price 800", linked.Out);
                Assert.Contains("account 2: 25% 200", linked.Out);
                Assert.Contains("account 3: 75% 600", linked.Out);
                Assert.Equal(40L, fo.Sql(Period, "SELECT ATE FROM tblParaBook"));
                // The time share follows the same ratio: 3/4 of 40 minutes is 30.
                Assert.Equal(30.0, fo.Sql(Period, "SELECT TimeShare FROM tblParaBookJump WHERE ParachutistAccountID=3"));

                // "keep-para" deletes the flight but keeps the para record, whose FlightDocument
                // link is cleared.
                Assert.Equal(0, fo.Run("book-delete", "engine", "1", "keep-para").ExitCode);
                Assert.Equal(DBNull.Value, fo.Sql(Period, "SELECT FlightDocument FROM tblParaBook"));

                // 40 minutes at 1200 an hour (800) plus 50 per start gives 850; this is engine
                // record 2.
                SaveFlight(fo, "Engine", Solo + "<ATE>40</ATE><TakeoffCount>1</TakeoffCount><TariffPerHour>1200</TariffPerHour><TariffPerStart>50</TariffPerStart><Price>850</Price>", (2, 100, 850));
                fo.Ok("settings", "UseBlockTimeForPara", "true");
                // With UseBlockTimeForPara on, linking needs the flight's block time column, which
                // this flight lacks, so the command is refused.
                Assert.Contains("tblEngineBook.ATEBlock", fo.Fails("book-para", "engine", "2", "1"));
                fo.Ok("settings", "UseBlockTimeForPara", "false");
                fo.Ok("book-para", "engine", "2", "1");
                // Deleting para record 1 clears ParaDocument on the flight but leaves the
                // settlements it gave the flight.
                fo.Ok("book-delete", "para", "1");
                Assert.Equal(DBNull.Value, fo.Sql(Period, "SELECT ParaDocument FROM tblEngineBook"));
                // Account 3 still pays 75% of the flight's 850, i.e. 637.5, the share the para
                // link set.
                Assert.Equal(-637.5, fo.Sql(Period, "SELECT AmountActual FROM tblAccount WHERE AccountID=3"));
                Assert.Equal(0.0, fo.Sql(Period, "SELECT SUM(AmountActual) FROM tblAccount"));
                fo.Ok("delete", "EntityMainBookRecord:EngineBook", "2");
                // A sum of absolute values is zero only when every balance is zero, so deleting
                // the last flight reverses everything.
                Assert.Equal(0.0, fo.Sql(Period, "SELECT SUM(ABS(AmountActual)) FROM tblAccount"));
            }
        }

        /// <summary>
        /// Lookup by document number, or by external number together with the creating
        /// organization.
        /// </summary>
        [Fact]
        public void FlightIsFoundByItsNumberOrByItsExternalNumberAndOrganization()
        {
            using (var fo = Club())
            {
                // Glider flight carrying external number X7 created by organization 5.
                SaveFlight(fo, "Glider", Solo + "<ATE>60</ATE><Price>0</Price><ExternalDocNumber>X7</ExternalDocNumber><CreatedOrganizationID>5</CreatedOrganizationID>");
                SaveFlight(fo, "Engine", Solo + "<ATE>60</ATE><Price>0</Price>");
                // Document numbers differ by book prefix, PO for glider and MO for engine, so
                // equal sequence numbers do not clash.
                Assert.Equal("GliderBook 1 PO-" + Yy + "00001", fo.Run("book-find", "PO-" + Yy + "00001").Out.Trim());
                Assert.Equal("EngineBook 1 MO-" + Yy + "00001", fo.Run("book-find", "MO-" + Yy + "00001").Out.Trim());
                Assert.Equal("GliderBook 1 PO-" + Yy + "00001", fo.Run("book-find", "X7", "5").Out.Trim());
                // The same external number under another organization is not found and exits with
                // 1.
                var other = fo.Run("book-find", "X7", "6");
                Assert.Equal(1, other.ExitCode);
                Assert.Contains("No flight X7", other.Err);
            }
        }

        /// <summary>
        /// Creating a training record from a flight and later comparing it against the flight.
        /// </summary>
        [Fact]
        public void FlightIsSavedWithItsTrainingRecordAndALaterChangeShowsAsDifference()
        {
            using (var fo = Club())
            {
                // A training folder for student account 2 with one syllabus task; the negative IDs
                // tie the task to the new folder.
                string folder = fo.WriteFile("folder.xml", "<EntityTrainingFolder><tblTrainingFolder><TrainingFolderID>-1</TrainingFolderID><TrainingOrgID>1</TrainingOrgID><StudentAccountID>2</StudentAccountID><TrainingKindID>1</TrainingKindID></tblTrainingFolder>"
                    + "<tblTrainingFolderFlightSyllabusTask><TrainingFolderFlightSyllabusTaskID>-1</TrainingFolderFlightSyllabusTaskID><TrainingFolderID>-1</TrainingFolderID><TaskNumber>1A</TaskNumber><Name>Okruhy</Name></tblTrainingFolderFlightSyllabusTask></EntityTrainingFolder>");
                Assert.Equal("1", fo.Run("save", "EntityTrainingFolder", folder).Out.Trim());
                SaveFlight(fo, "Engine", Solo + "<ATE>45</ATE><Price>0</Price>");

                // The fourth argument picks the syllabus task; a fresh record has no differences,
                // so nothing follows the colon.
                Assert.Equal("training record 1, differences:", fo.Run("book-train", "engine", "1", "1", "1").Out.Trim());
                Assert.Equal("MO-" + Yy + "00001", fo.Sql(Period, "SELECT MainBookDocNumber FROM tblTrainingFlightRecord"));
                // The link is stored on both sides: the training record keeps the flight number
                // and the flight keeps the record ID.
                Assert.Equal(1L, fo.Sql(Period, "SELECT TrainingFlightRecordID FROM tblEngineBook"));

                // Changes the flight time behind the program's back so the next comparison sees a
                // mismatch.
                fo.Sql(Period, "UPDATE tblEngineBook SET ATE=50");
                // Without the task argument the existing record is compared, and the changed ATE
                // is reported as a Time difference.
                Assert.Equal("training record 1, differences: Time", fo.Run("book-train", "engine", "1", "1").Out.Trim());
                fo.Ok("delete", "EntityMainBookRecord:EngineBook", "1");
                // Deleting the flight clears the document number in the training record but leaves
                // the record itself.
                Assert.Equal(DBNull.Value, fo.Sql(Period, "SELECT MainBookDocNumber FROM tblTrainingFlightRecord"));
            }
        }

        /// <summary>
        /// Para record validation, time and price split by drop height, listing of jumps for
        /// invoicing, and unlinking on delete.
        /// </summary>
        [Fact]
        public void ParaJumpsShareTimeByHeightAndAreListedForInvoicing()
        {
            using (var fo = Club())
            {
                string para = ParaXml(fo);
                string xml = File.ReadAllText(para);
                // Adding a per-drop tariff to the jumps is refused with a message about the per
                // drop account, which this XML does not provide.
                Assert.Contains("per drop account", fo.Fails("save", "EntityParaBookRecord", fo.WriteFile("drop.xml", xml.Replace("<TariffPerHour>", "<TariffPerParaDrop>150</TariffPerParaDrop><TariffPerHour>"))));
                // Changing the second jump's parachutist to account 2 gives two jumps for one
                // person, which is refused.
                Assert.Contains("para jump duplicity", fo.Fails("save", "EntityParaBookRecord", fo.WriteFile("twice.xml", xml.Replace("<ParachutistAccountID>3<", "<ParachutistAccountID>2<"))));
                Assert.Equal("1", fo.Run("save", "EntityParaBookRecord", para).Out.Trim());
                // Of the 20 minutes, the 1000 m jump takes 1/4 (5 minutes) and the 3000 m jump 3/4
                // and 300 of the 400 price.
                Assert.Equal(5.0, fo.Sql(Period, "SELECT TimeShare FROM tblParaBookJump WHERE ParachutistAccountID=2"));
                Assert.Equal(300.0, fo.Sql(Period, "SELECT Price FROM tblParaBookJump WHERE ParachutistAccountID=3"));
                // Saving the para record posts each jump price to its parachutist, here -100 for
                // account 2.
                Assert.Equal(-100.0, fo.Sql(Period, "SELECT AmountActual FROM tblAccount WHERE AccountID=2"));

                string year = DateTime.Today.Year.ToString();
                string picker = fo.Run("para-jumps", year + "-01-01", year + "-12-31").Out;
                // Counting the pieces minus one gives the number of jump elements: both jumps fall
                // within the year.
                Assert.Equal(2, picker.Split(new[] { "<ParaBookJumpID>" }, StringSplitOptions.None).Length - 1);
                // The trailing argument narrows the list to the jump with that ID.
                string chosen = fo.Run("para-jumps", year + "-01-01", year + "-12-31", "2").Out;
                Assert.Contains("<ParaBookJumpID>2</ParaBookJumpID>", chosen);
                Assert.DoesNotContain("<ParaBookJumpID>1</ParaBookJumpID>", chosen);

                // Same record without an ATE element is refused, naming tblParaBook.ATE.
                var noTime = fo.Run("save", "EntityParaBookRecord", ParaXml(fo, ""));
                Assert.Equal(1, noTime.ExitCode);
                Assert.Contains("tblParaBook.ATE", noTime.Err);

                SaveFlight(fo, "Engine", Solo + "<ATE>20</ATE><Price>0</Price>");
                fo.Ok("book-para", "engine", "1", "1");
                // Deleting a linked para record clears ParaDocument on its engine flight.
                fo.Ok("delete", "EntityParaBookRecord", "1");
                Assert.Equal(DBNull.Value, fo.Sql(Period, "SELECT ParaDocument FROM tblEngineBook"));
            }
        }

        /// <summary>
        /// GetEntries builds postings from settlement and jump rows still live, skipping rows
        /// marked deleted.
        /// </summary>
        [Fact]
        public void ParaAccountingPostsLiveSettlementRowsOnly()
        {
            using (var fo = Club())
            {
                string para = ParaXml(fo);
                fo.Run("save", "EntityParaBookRecord", para);
                fo.OpenInProcess();
                var ds = new EntityParaBookRecord();
                // Loads para record 1 as saved by FO.exe above.
                ds.LoadEntity(1);
                Assert.Contains(ds.GetEntries(), e => e.AccountId == 2 && e.Amount != 0);
                // The first settlement row is account 2's, so once it is deleted no nonzero entry
                // for account 2 remains.
                ds.TableSettlement.Rows[0].Delete();
                Assert.DoesNotContain(ds.GetEntries(), e => e.AccountId == 2 && e.Amount != 0);
                // With the 1000 m jump gone, the 3000 m jump takes the whole 20 minutes. Indexing
                // Rows[1] relies on the deleted row staying in the collection.
                ds.TableParaBookJump.Rows[0].Delete();
                Assert.Equal(20m, ((ParaBookJumpTableRow)ds.TableParaBookJump.Rows[1]).TimeShare);
            }
        }

        /// <summary>
        /// A flight order linked to a flight by its document number, a generated security code, and
        /// the price item an offer requires.
        /// </summary>
        [Fact]
        public void FlightOrderLinksItsFlightGetsACodeAndAnOfferNeedsAPriceItem()
        {
            using (var fo = Club())
            {
                SaveFlight(fo, "Engine", Solo + "<ATE>20</ATE><Price>0</Price>");
                // The order names the flight only by its MO document number; saving resolves it
                // and writes the order's ID and number back onto tblEngineBook.
                string order = fo.WriteFile("order.xml", "<EntityFlightOrder><tblFlightOrder><OrderPartyName>Novák</OrderPartyName><MainBookDocNumber>MO-" + Yy + "00001</MainBookDocNumber></tblFlightOrder></EntityFlightOrder>");
                Assert.Equal("1", fo.Run("save", "EntityFlightOrder", order).Out.Trim());
                Assert.Equal(1L, fo.Sql(Period, "SELECT FlightOrderID FROM tblEngineBook"));
                // Flight orders are numbered with prefix OB, like the books, as prefix + year +
                // sequence.
                Assert.Equal("OB-" + Yy + "00001", fo.Sql(Period, "SELECT FlightOrderDocNum FROM tblEngineBook"));

                // "order-code" generates and stores a security code for order 1 and prints it;
                // only its length range and the stored copy are checked.
                string code = fo.Run("order-code", "1").Out.Trim();
                Assert.InRange(code.Length, 8, 15);
                Assert.Equal(code, fo.Sql(Period, "SELECT SecurityCode FROM tblFlightOrder"));

                // An order in state 11 without PriceListItemID is refused, naming that column.
                var offer = fo.Run("save", "EntityFlightOrder", fo.WriteFile("offer.xml", "<EntityFlightOrder><tblFlightOrder><OrderPartyName>Svoboda</OrderPartyName><OrderState>11</OrderState></tblFlightOrder></EntityFlightOrder>"));
                Assert.Equal(1, offer.ExitCode);
                Assert.Contains("tblFlightOrder.PriceListItemID", offer.Err);

                // Deleting the order clears FlightOrderID on the linked flight.
                Assert.Equal(0, fo.Run("delete", "EntityFlightOrder", "1").ExitCode);
                Assert.Equal(DBNull.Value, fo.Sql(Period, "SELECT FlightOrderID FROM tblEngineBook"));
            }
        }

        /// <summary>
        /// SecurityCodeExists reports a clash only when an order other than the given one holds the
        /// code.
        /// </summary>
        [Fact]
        public void VoucherCodeCountsOnlyWhenAnotherOrderHoldsIt()
        {
            using (var fo = Club())
            {
                // Order 1 is saved with the code ABCDEFGH already set.
                fo.Run("save", "EntityFlightOrder", fo.WriteFile("order.xml", "<EntityFlightOrder><tblFlightOrder><OrderPartyName>Novák</OrderPartyName><SecurityCode>ABCDEFGH</SecurityCode></tblFlightOrder></EntityFlightOrder>"));
                fo.OpenInProcess();
                new DataManager().RunInDataContext(ctx =>
                {
                    // Order 1 holds the code itself, so checking it for order 1 is no clash.
                    Assert.False(DataManagerFlightOrder.SecurityCodeExists(ctx, 1, "ABCDEFGH"));
                    // Checked for order 2, the same code belongs to another order and counts as
                    // taken.
                    Assert.True(DataManagerFlightOrder.SecurityCodeExists(ctx, 2, "ABCDEFGH"));
                    Assert.False(DataManagerFlightOrder.SecurityCodeExists(ctx, 2, "ZZZZZZZZ"));
                });
            }
        }

        /// <summary>
        /// A price list is unique per airplane type, needs a type, and takes its items with it on
        /// delete.
        /// </summary>
        [Fact]
        public void PriceListIsOnePerAirplaneType()
        {
            using (var fo = Club())
            {
                // One list for airplane type 1 with two items tied to it through
                // FlightOrderPriceListID -1.
                string list = fo.WriteFile("list.xml", "<EntityFlightOrderPriceList><tblFlightOrderPriceList><AirplaneTypeID>1</AirplaneTypeID><Description>C152</Description></tblFlightOrderPriceList>"
                    + "<tblFlightOrderPriceListItem><FlightOrderPriceListItemID>-1</FlightOrderPriceListItemID><FlightOrderPriceListID>-1</FlightOrderPriceListID><Name>20 min</Name><ETE>20</ETE><Price>1500</Price></tblFlightOrderPriceListItem>"
                    + "<tblFlightOrderPriceListItem><FlightOrderPriceListItemID>-2</FlightOrderPriceListItemID><FlightOrderPriceListID>-1</FlightOrderPriceListID><Name>40 min</Name><ETE>40</ETE><Price>2800</Price></tblFlightOrderPriceListItem></EntityFlightOrderPriceList>");
                Assert.Equal("1", fo.Run("save", "EntityFlightOrderPriceList", list).Out.Trim());
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblFlightOrderPriceListItem"));
                // Saving the same file again is a second list for type 1 and is refused with
                // "already exists".
                var twice = fo.Run("save", "EntityFlightOrderPriceList", list);
                Assert.Equal(1, twice.ExitCode);
                Assert.Contains("already exists", twice.Err);
                var noType = fo.Run("save", "EntityFlightOrderPriceList", fo.WriteFile("bad.xml", "<EntityFlightOrderPriceList><tblFlightOrderPriceList><Description>x</Description></tblFlightOrderPriceList></EntityFlightOrderPriceList>"));
                Assert.Contains("tblFlightOrderPriceList.AirplaneTypeID", noType.Err);
                // Deleting the list also deletes both of its items.
                Assert.Equal(0, fo.Run("delete", "EntityFlightOrderPriceList", "1").ExitCode);
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblFlightOrderPriceListItem"));
            }
        }

        /// <summary>
        /// OGN CSV import: unknown airplanes are skipped, rows already imported are not added
        /// again, and TOW_ID becomes an internal link.
        /// </summary>
        [Fact]
        public void OgnFileImportsKnownAirplanesOnceAndLinksTheTow()
        {
            using (var fo = Club())
            {
                // Row 11 is a 45 minute flight of OK-ABC towed by row 12; row 13 names a
                // registration that Club never created.
                string csv = fo.WriteFile("ogn.csv", "SEQ_NR,ID,CALLSIGN,CREW1,CREW2,DATE,TKOF_TIME,LDG_TIME,TKOF_AP,LDG_AP,TASK,TOW_ID\n"
                    + "11,DD1234,OK-ABC,2,,2026-05-01,2026-05-01 10:00:00,2026-05-01 10:45:00,LKXX,LKXX,okruh,12\n"
                    + "12,DD1234,OK-XYZ,3,,2026-05-01,2026-05-01 10:00:00,2026-05-01 10:10:00,LKXX,LKXX,vlek,\n"
                    + "13,DD9999,OK-NONE,3,,2026-05-01,2026-05-01 11:00:00,2026-05-01 11:20:00,LKXX,LKYY,x,\n");
                // Only the two rows with known registrations are imported; running the same file
                // again adds nothing.
                Assert.Equal("2 new flights", fo.Run("import", "ogn", csv).Out.Trim());
                Assert.Equal("0 new flights", fo.Run("import", "ogn", csv).Out.Trim());
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblExternalFlightData"));
                // ATE comes from the takeoff and landing times, 10:00 to 10:45, giving 45 minutes.
                Assert.Equal(45L, fo.Sql(Period, "SELECT ATE FROM tblExternalFlightData WHERE ExternalID=11"));
                // Row 11's external TOW_ID 12 is replaced by the internal ExternalFlightDataID of
                // the imported row 12.
                Assert.Equal(fo.Sql(Period, "SELECT ExternalFlightDataID FROM tblExternalFlightData WHERE ExternalID=12"),
                    fo.Sql(Period, "SELECT TowIdInternal FROM tblExternalFlightData WHERE ExternalID=11"));
            }
        }

        /// <summary>
        /// Online imports read through an HTTP server on the test side, serving files from the csv
        /// folder named by key or tracker serial number.
        /// </summary>
        [Fact]
        public void SmirakExportAndFlightTrackersImportThroughTheHttpStandIn()
        {
            using (var fo = Club())
            {
                // Files here are named per request key (smirak-KEY1) and per tracker serial number
                // (flighttracker-SN1).
                string csv = Path.Combine(fo.DataFolder, "csv");
                Directory.CreateDirectory(csv);
                string year = DateTime.Today.Year.ToString();
                // Two flights of OK-ABC on the 1st and 3rd of June of the current year, so a date
                // range can include one or both.
                File.WriteAllText(Path.Combine(csv, "smirak-KEY1.csv"), "SEQ_NR,ID,CALLSIGN,CREW1,CREW2,DATE,TKOF_TIME,LDG_TIME,TKOF_AP,LDG_AP,TASK\n"
                    + "101,S1,OK-ABC,2,," + year + "-06-01," + year + "-06-01 10:00:00," + year + "-06-01 10:30:00,LKXX,LKXX,a\n"
                    + "102,S1,OK-ABC,2,," + year + "-06-03," + year + "-06-03 10:00:00," + year + "-06-03 10:30:00,LKXX,LKXX,b\n");
                // Semicolon-separated tracker rows whose takeoff and landing times are in seconds:
                // 36000 to 39600 is 3600 seconds, i.e. 60 minutes.
                File.WriteAllText(Path.Combine(csv, "flighttracker-SN1.csv"), "flight_id;tracker_code;flight_date;aircraft_reg;pilot_id;copilot_id;time_takeoff;time_landing;place_takeoff;place_landing\n"
                    + "501;T1;" + year + "-07-01;OK-ABC;2;0;36000;39600;LKXX;LKXX\n502;T1;" + year + "-07-02;OK-XYZ;3;0;36000;37800;LKXX;LKYY\n");
                // Registers tracker T1 with serial SN1; "import trackers" fetches a file per
                // registered serial.
                fo.Sql(Period, "INSERT INTO tblFlightTrackerList (SerialNumber, TrackerCode) VALUES ('SN1', 'T1')");
                using (var http = new Stubs.Http.HttpStandIn(csv, 8765))
                {
                    http.Start();
                    // The range ending on the 2nd covers only flight 101.
                    Assert.Equal("1 new flights", fo.Run("import", "smirak", year + "-06-01", year + "-06-02", "KEY1").Out.Trim());
                    // The wider range returns both flights, but 101 is already stored, so only 102
                    // is new.
                    Assert.Equal("1 new flights", fo.Run("import", "smirak", year + "-06-01", year + "-06-30", "KEY1").Out.Trim());
                    var bad = fo.Run("import", "smirak", year + "-06-01", year + "-06-30", "BAD");
                    Assert.Equal(1, bad.ExitCode);
                    // An unknown key fails with exit code 1 and the HTTP status 403 in the error.
                    Assert.Contains("403", bad.Err);
                    // Both tracker rows are imported, including the one for OK-XYZ; a second run
                    // adds nothing.
                    Assert.Equal("2 new flights", fo.Run("import", "trackers").Out.Trim());
                    Assert.Equal("0 new flights", fo.Run("import", "trackers").Out.Trim());
                }
                // Only the two online flights are stored under this system key; tracker flights
                // are kept separately.
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblExternalFlightData WHERE ExternalSystemKey='SMIRAK_ONLINE'"));
                Assert.Equal(60L, fo.Sql(Period, "SELECT ATE FROM tblExternalFlightData WHERE ExternalID=501"));
            }
        }

        /// <summary>
        /// Technical log book numbering per airplane code, copying a leg, listing its flights, and
        /// deleting the book with its flights.
        /// </summary>
        [Fact]
        public void TechnicalLogBookIsNumberedPerAirplaneCopiesALegWithItsFuelAndTakesItsFlightsAlong()
        {
            using (var fo = Club())
            {
                SaveFlight(fo, "Engine", Solo + "<ATE>30</ATE><Price>0</Price><TaskName>okruh</TaskName>");
                SaveFlight(fo, "Glider", Solo + "<ATE>25</ATE><Price>0</Price>");
                // Numbers are the airplane code plus year plus a five-digit sequence, counted per
                // code.
                string number = fo.Run("tlb-number", "OKABC").Out.Trim();
                Assert.Equal("OKABC" + Yy + "00001", number);
                // One log book for airplane 1 with a leg per flight, engine (M) and glider (P),
                // and a defect on leg 1; the negative IDs tie the rows to the new book.
                string tlb = fo.WriteFile("tlb.xml", "<EntityTechnicalLogBook><tblTechnicalLogBook><DocNumber>" + number + "</DocNumber><AirplaneID>1</AirplaneID></tblTechnicalLogBook>"
                    + "<tblTechnicalLogBookLeg><TechnicalLogBookLegID>-1</TechnicalLogBookLegID><TechnicalLogBookID>-1</TechnicalLogBookID><BookNumber>MO-" + Yy + "00001</BookNumber><Book>M</Book><FuelDeparture>80</FuelDeparture><FuelArrival>55</FuelArrival></tblTechnicalLogBookLeg>"
                    + "<tblTechnicalLogBookLeg><TechnicalLogBookLegID>-2</TechnicalLogBookLegID><TechnicalLogBookID>-1</TechnicalLogBookID><BookNumber>PO-" + Yy + "00001</BookNumber><Book>P</Book></tblTechnicalLogBookLeg>"
                    + "<tblTechnicalLogBookDefect><TechnicalLogBookDefectID>-1</TechnicalLogBookDefectID><TechnicalLogBookID>-1</TechnicalLogBookID><LegNumber>1</LegNumber><Description>Prasklé sklo</Description></tblTechnicalLogBookDefect></EntityTechnicalLogBook>");
                Assert.Equal("1", fo.Run("save", "EntityTechnicalLogBook", tlb).Out.Trim());
                // After the book is saved the next number for the same code moves to 00002.
                Assert.Equal("OKABC" + Yy + "00002", fo.Run("tlb-number", "OKABC").Out.Trim());

                // Copies leg 1 of book 1 into a new leg (ID 3), whose departure fuel becomes leg
                // 1's arrival fuel of 55.
                Assert.Equal(0, fo.Run("tlb-leg-copy", "1", "1").ExitCode);
                Assert.Equal(55.0, fo.Sql(Period, "SELECT FuelDeparture FROM tblTechnicalLogBookLeg WHERE TechnicalLogBookLegID=3"));

                // The leg numbers resolve to the flights of both books, listed with time and task.
                string flights = fo.Run("tlb-flights", "1").Out;
                Assert.Contains("<BookNumber>MO-" + Yy + "00001</BookNumber>", flights);
                Assert.Contains("<ATE>30</ATE>", flights);
                Assert.Contains("<TaskName>okruh</TaskName>", flights);
                Assert.Contains("<ATE>25</ATE>", flights);

                // With "flights" the book is deleted together with its defects and the engine
                // flight its legs name.
                Assert.Equal(0, fo.Run("tlb-delete", "1", "flights").ExitCode);
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblTechnicalLogBookDefect"));
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblEngineBook"));
            }
        }

        /// <summary>
        /// Print list with and without merging of consecutive flights.
        /// </summary>
        [Fact]
        public void PrintListMergesConsecutiveLocalFlightsOnlyWhenAsked()
        {
            using (var fo = Club())
            {
                SaveFlight(fo, "Engine", Solo + "<ATE>30</ATE><Price>0</Price>");
                SaveFlight(fo, "Engine", Solo + "<ATE>20</ATE><Price>0</Price>");
                // Without "cumulate" each flight stays its own record; counting pieces minus one
                // counts the record elements.
                string plain = fo.Run("book-print", "engine", "1,2").Out;
                Assert.Equal(2, plain.Split(new[] { "<tblEngineBook>" }, StringSplitOptions.None).Length - 1);
                // With "cumulate" the two flights become one record: 30 + 20 = 50 minutes and 2
                // takeoffs.
                string merged = fo.Run("book-print", "engine", "1,2", "cumulate").Out;
                Assert.Equal(1, merged.Split(new[] { "<tblEngineBook>" }, StringSplitOptions.None).Length - 1);
                Assert.Contains("<ATE>50</ATE>", merged);
                Assert.Contains("<TakeoffCount>2</TakeoffCount>", merged);
            }
        }

        /// <summary>
        /// Leasing payments list only leasing flights and put time and price into the sport VAT
        /// columns when SportVAT is set.
        /// </summary>
        [Fact]
        public void LeasingPaymentsSplitTimeAndPriceBySportVat()
        {
            using (var fo = Club())
            {
                // Flight 1 is carried out for organization 5; flight 2 is a plain flight for
                // comparison.
                SaveFlight(fo, "Engine", Solo + "<ATE>100</ATE><Price>0</Price><CarriedOutOrganizationID>5</CarriedOutOrganizationID>");
                SaveFlight(fo, "Engine", Solo + "<ATE>30</ATE><Price>0</Price>");
                // Leasing columns are set by SQL because the saved XML does not carry them.
                fo.Sql(Period, "UPDATE tblEngineBook SET IsLeasing=1, LessorName='Aeroklub', LeasingPrice=1800, SportVAT=1 WHERE RecordID=1");
                string flights = fo.Run("leasing", "engine", "1,2").Out;
                // Of flights 1 and 2 only flight 1 is leasing, so one payment element is produced.
                Assert.Equal(1, flights.Split(new[] { "<TableLeasingPayment>" }, StringSplitOptions.None).Length - 1);
                Assert.Contains("<ATEVATsport>100</ATEVATsport>", flights);
                Assert.Contains("<PriceVATsport>1800</PriceVATsport>", flights);
                Assert.Contains("<AirplaneTypeName>C152</AirplaneTypeName>", flights);
                string year = DateTime.Today.Year.ToString();
                // By organization and period: organization 5 finds flight 1, organization 4 has
                // none, giving an empty root element.
                Assert.Contains("<LessorName>Aeroklub</LessorName>", fo.Run("leasing", "org", "5", year + "-01-01", year + "-12-31").Out);
                Assert.Equal("<Leasing />", fo.Run("leasing", "org", "4", year + "-01-01", year + "-12-31").Out.Trim());
            }
        }

        /// <summary>
        /// Chart data sums flight time per airplane, formatted as hours:minutes, and per airplane
        /// and month.
        /// </summary>
        [Fact]
        public void ChartsSumFlightTimePerAirplaneAndPerMonth()
        {
            using (var fo = Club())
            {
                SaveFlight(fo, "Engine", Solo + "<ATE>90</ATE><Price>0</Price>");
                SaveFlight(fo, "Engine", "<AirplaneID>2</AirplaneID><AirplanePayAccountID>5</AirplanePayAccountID><Pilot1AccountID>2</Pilot1AccountID><ATE>10</ATE><Price>0</Price>");
                string year = DateTime.Today.Year.ToString();
                string bars = fo.Run("chart", "airplane", year + "-01-01", year + "-12-31").Out;
                // 90 minutes shows as 1:30 and 10 minutes as 0:10.
                Assert.Contains("OK-ABC = 1:30; OK-XYZ = 0:10", bars);
                string lines = fo.Run("chart", "period", year + "-01-01", year + "-12-31").Out;
                // Both flights fall in the current month, so each airplane gets a point labelled
                // MM.yyyy.
                Assert.Contains("OK-ABC: " + DateTime.Today.ToString("MM.yyyy") + " = OK-ABC", lines);
                Assert.Contains("OK-XYZ: " + DateTime.Today.ToString("MM.yyyy") + " = OK-XYZ", lines);
            }
        }

        /// <summary>
        /// Repricing by coefficient or by value touches only the named tariff code of the listed
        /// airplanes.
        /// </summary>
        [Fact]
        public void RepricingChangesOnlyTheNamedTariffsOfTheChosenAirplanes()
        {
            using (var fo = Club())
            {
                // Airplane 1 has CLEN and HOST tariffs and airplane 2 has CLEN only, all with a
                // winch price of 50.
                fo.Sql(Period, "INSERT INTO tblAirplaneToTariff (AirplaneID, TariffCode, PerHour, PerStart, PerWinch) VALUES (1, 'CLEN', 2000, 100, 50), (1, 'HOST', 3000, 150, 50), (2, 'CLEN', 1000, 80, 50)");
                // Coefficient 1.1 on CLEN of airplanes 1 and 2: 2000 becomes 2200 and 80 becomes
                // 88.
                Assert.Equal("repriced OK-ABC, OK-XYZ", fo.Run("reprice", "coef", "1.1", "1,2", "CLEN").Out.Trim());
                Assert.Equal(2200.0, fo.Sql(Period, "SELECT PerHour FROM tblAirplaneToTariff WHERE AirplaneID=1 AND TariffCode='CLEN'"));
                Assert.Equal(88.0, fo.Sql(Period, "SELECT PerStart FROM tblAirplaneToTariff WHERE AirplaneID=2"));
                // The winch price stays 50 while the hour and start prices are scaled, and the
                // HOST tariff is not touched.
                Assert.Equal(50.0, fo.Sql(Period, "SELECT PerWinch FROM tblAirplaneToTariff WHERE AirplaneID=2"));
                Assert.Equal(3000.0, fo.Sql(Period, "SELECT PerHour FROM tblAirplaneToTariff WHERE TariffCode='HOST'"));

                // "value" sets the hour price of HOST on airplane 1 to 2500 and leaves its start
                // price at 150.
                Assert.Equal(0, fo.Run("reprice", "value", "2500", "1", "HOST").ExitCode);
                Assert.Equal(2500.0, fo.Sql(Period, "SELECT PerHour FROM tblAirplaneToTariff WHERE TariffCode='HOST'"));
                Assert.Equal(150.0, fo.Sql(Period, "SELECT PerStart FROM tblAirplaneToTariff WHERE TariffCode='HOST'"));
            }
        }

        /// <summary>
        /// In process: reward postings go to their own accounts only when an amount is set, and the
        /// bill number reads from live settlement rows.
        /// </summary>
        [Fact]
        public void RewardRestAndBillNumbersUseTheirOwnAccountsAndLiveRows()
        {
            using (var fo = Club())
            {
                fo.OpenInProcess();
                EntityMainBookRecord ds = NewFlight(1000);
                // A pilot reward rest of 120 posted to account 4 appears as an entry of 120 for
                // account 4.
                ds.TableMainBook.colPilotRewardRest.Value = 120m;
                ds.TableMainBook.colPilotRewardRestAccountID.Value = 4;
                // A reward account with no reward amount gives no entry for account 3.
                ds.TableMainBook.colPilot2RewardAccountID.Value = 3;
                Assert.Contains(ds.GetEntries(), e => e.AccountId == 4 && e.Amount == 120m);
                Assert.DoesNotContain(ds.GetEntries(), e => e.AccountId == 3);

                ds.AddSettlementAmount(2, 600, false);
                ds.AddSettlementAmount(3, 400, false);
                // The first settlement is account 2's 600.
                var first = ds.TableSettlements.Rows.Cast<SettlementRow>().First();
                first.InvoiceNumber = "F1";
                // AcceptChanges makes the rows unchanged, so Delete below marks the row as deleted
                // instead of removing it from Rows.
                ds.TableSettlements.AcceptChanges();
                first.Delete();
                // The only invoice number is on a deleted row, so none is reported.
                Assert.Null(ds.GetBillNumberForOrder());
                // Setting the bill number from the order makes it readable back from the live
                // rows.
                ds.SetBillNumberFromOrder("F2");
                Assert.Equal("F2", ds.GetBillNumberForOrder());
            }
        }
    }
}
