/*
 * Drives the service module end to end by running the program's command line against a fresh data
 * folder and checking its printed output, its exit codes and the rows in the current year's period
 * database. Most tests start from Shop(), which builds a shared fixture of two mechanics, one job
 * card and order 1 in that order, because later saves refer to the IDs the earlier ones return.
 * Tests of the external accounting system first call Pohoda() to seed its SQLite databases and
 * settings file, and then External() to switch the module to it. A few tests also open the program
 * in process to call entity and calendar classes directly.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using FO.Module_Serv;
using Xunit;

namespace FO.Tests
{
    /// <summary>The jobs of service orders, mechanics, service calendar and POHODA, through FO.exe.</summary>
    public class ServJobsTests
    {
        /// <summary>
        /// Name of the period database for the current year; every fo.Sql check reads from it, so
        /// the tests rely on the program writing service data into the current year's period.
        /// </summary>
        static readonly string Period = "FO_" + DateTime.Today.Year;

        /// <summary>
        /// New order whose first work item has its own hourly price of 400 and whose second uses
        /// job card 1. The child rows carry ServOrderID -1, the same negative ID as the unsaved
        /// order, and negative row IDs keep the two work items apart until they get real IDs.
        /// </summary>
        const string Order = "<EntityServOrder><tblServOrder><Subject>Prohlídka 100h</Subject><Registration>OK-ABC</Registration>"
            + "<DatePlannedStart>2026-03-02T00:00:00</DatePlannedStart><DatePlannedFinish>2026-03-04T00:00:00</DatePlannedFinish></tblServOrder>"
            + "<tblServOrderWorkItem><ServOrderWorkItemID>-1</ServOrderWorkItemID><ServOrderID>-1</ServOrderID><Name>Výměna oleje</Name><HourlyPrice>400</HourlyPrice></tblServOrderWorkItem>"
            + "<tblServOrderWorkItem><ServOrderWorkItemID>-2</ServOrderWorkItemID><ServOrderID>-1</ServOrderID><Name>Kontrola brzd</Name><JobCardID>1</JobCardID></tblServOrderWorkItem>"
            + "<tblServOrderAccItemsTakeover><ServOrderAccItemsTakeoverID>-1</ServOrderAccItemsTakeoverID><ServOrderID>-1</ServOrderID><Name>Palubní deník</Name><Amount>1</Amount></tblServOrderAccItemsTakeover>"
            + "</EntityServOrder>";

        /// <summary>
        /// Base64 image data that the tests write to disk as a .png file, both to attach it to a
        /// work item and to store it through the image command.
        /// </summary>
        const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAQAAAADCAIAAAA7ljmRAAAAEElEQVR4nGP4z8AARww4OQD1MQv1NXv7ggAAAABJRU5ErkJggg==";

        /// <summary>
        /// Job card with hourly price 500 and price type 1, two items numbered 1 and 2, and one
        /// manual. The shop saves it before the order, so the order's JobCardID 1 refers to an
        /// existing card.
        /// </summary>
        const string JobCard = "<EntityServJobCard><tblServJobCard><CardNumber>JC-1</CardNumber><Description>Brzdy</Description><PriceTypeID>1</PriceTypeID><HourlyPrice>500</HourlyPrice></tblServJobCard>"
            + "<tblServJobCardItem><ServJobCardItemID>-1</ServJobCardItemID><ServJobCardID>-1</ServJobCardID><OrderNumber>1</OrderNumber><Name>Destičky</Name></tblServJobCardItem>"
            + "<tblServJobCardItem><ServJobCardItemID>-2</ServJobCardItemID><ServJobCardID>-1</ServJobCardID><OrderNumber>2</OrderNumber><Name>Kotouče</Name></tblServJobCardItem>"
            + "<tblServJobCardManual><ServJobCardManualID>-1</ServJobCardManualID><ServJobCardID>-1</ServJobCardID><ManualName>AMM</ManualName></tblServJobCardManual></EntityServJobCard>";

        /// <summary>Two mechanics (PIN 1111, 2222) on two accounts, a job card and order 1 with two work items.</summary>
        static FoRunner Shop()
        {
            // Each FoRunner has its own data folder, so every test that calls Shop starts from an
            // empty database.
            var fo = new FoRunner();
            // The two accounts get IDs 1 and 2 in this order, and Worker() below links the
            // mechanics to them by those numbers.
            foreach (string name in new[] { "Novák Jan", "Dvořák Petr" })
                Assert.Equal(0, fo.Run("save", "EntityOther", fo.WriteFile("a.xml", "<EntityOther><tblAccount><AccountName>" + name + "</AccountName></tblAccount></EntityOther>")).ExitCode);
            // The printed output is the new worker ID, so worker i is bound to account i and gets
            // PIN i*1111: worker 1 has 1111 and worker 2 has 2222.
            for (int i = 1; i <= 2; i++)
                Assert.Equal(i.ToString(), fo.Run("save", "EntityServWorker", Worker(fo, i, i * 1111)).Out.Trim());
            // The card must exist before the order is saved, because the order's second work item
            // uses card 1 and takes its prices from it.
            Assert.Equal("1", fo.Run("save", "EntityServJobCard", fo.WriteFile("jc.xml", JobCard)).Out.Trim());
            // The order needs its own save first: the follow-up save below assigns worker 1 to
            // plan item 1, which only exists once the order has been stored.
            Assert.Equal("1", fo.Run("save", "EntityServOrder", fo.WriteFile("o.xml", Order)).Out.Trim());
            // Saving again with ServOrderID 1 edits the stored order rather than creating a second
            // one, and the printed ID stays 1.
            Assert.Equal("1", fo.Run("save", "EntityServOrder", fo.WriteFile("o.xml", "<EntityServOrder><tblServOrder><ServOrderID>1</ServOrderID></tblServOrder>"
                + "<tblServOrderToWorker><ServOrderToWorkerID>-1</ServOrderToWorkerID><ServOrderToPlanItemID>1</ServOrderToPlanItemID><WorkerID>1</WorkerID></tblServOrderToWorker></EntityServOrder>")).Out.Trim());
            return fo;
        }

        /// <summary>
        /// Writes a mechanic to w.xml, replacing the file each time, and returns its path. The
        /// tests also pass account 0 or a PIN that is already taken to provoke the validation
        /// errors.
        /// </summary>
        static string Worker(FoRunner fo, int account, int pin)
        {
            return fo.WriteFile("w.xml", string.Format("<EntityServWorker><tblServWorker><WorkerAccountID>{0}</WorkerAccountID><FunctionName>mechanik</FunctionName><PWD>{1}</PWD></tblServWorker></EntityServWorker>", account, pin));
        }

        /// <summary>POHODA's databases from stubs/Pohoda/pohoda-sample.sql and a PH.config pointing at them and the mServer stand-in.</summary>
        static void Pohoda(FoRunner fo, int port = 8765)
        {
            // Moves four directories up from the directory of the program file to reach the folder
            // that holds stubs; this depends on where the build puts the program.
            string root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(FoRunner.ExePath), "..", "..", "..", ".."));
            string sql = File.ReadAllText(Path.Combine(root, "stubs", "Pohoda", "pohoda-sample.sql"));
            string dir = Path.Combine(fo.DataFolder, "pohoda");
            Directory.CreateDirectory(dir);
            // The same script seeds both the system database and the database for the current
            // year, so the two share the same tables and sample rows.
            foreach (string db in new[] { "StwPh_sys", "StwPh_" + DateTime.Today.Year })
                using (var conn = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(dir, db + ".db")))
                {
                    conn.Open();
                    var cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            fo.WriteFile(Path.Combine("DB", "PH.config"), "<PhSettings><SqlServer>" + dir + "</SqlServer><MServerUrl>http://127.0.0.1:" + port + "/pohoda</MServerUrl>"
                + "<MServerUser>fo</MServerUser><MServerPassword>fo</MServerPassword><Ico>12345678</Ico><YearCurrent>" + DateTime.Today.Year + "</YearCurrent><MultiYears>false</MultiYears></PhSettings>");
        }

        /// <summary>
        /// Sets the flag in process and saves the settings, so later command-line runs read the new
        /// value; the order of calls in a test decides whether the external store or the program's
        /// own store is used.
        /// </summary>
        static void External(FoRunner fo, bool on)
        {
            fo.OpenInProcess();
            // When this flag is true, servstore lists the external system's stores and parts, and
            // servpart takes the issue slip number and price from the external system.
            Settings.CommonSettings.Instance.ServUseExternalSystem = on;
            Settings.CommonSettings.Instance.Save();
        }

        static Stubs.Http.HttpStandIn MServer()
        {
            var server = new Stubs.Http.HttpStandIn();
            server.Start();
            return server;
        }

        /// <summary>
        /// Checks how an order is numbered, planned, annotated, given images, priced, copied and
        /// deleted; the price checks follow one work item through two edits.
        /// </summary>
        [Fact]
        public void OrderGoesThroughSaveCopyPlanNotesAndDelete()
        {
            using (var fo = Shop())
            {
                string shown = fo.Run("show", "EntityServOrder", "1").Out;
                // The document number is Z-, the last two digits of the year and a five-digit
                // counter, so the first order of the year ends in 00001.
                Assert.Contains("<DocNumber>Z-" + DateTime.Today.ToString("yy") + "00001</DocNumber>", shown);
                Assert.Contains("<Name>Kontrola brzd</Name>", shown);
                // The saved order already has a default plan item; this is the plan item 1 that
                // Shop assigned worker 1 to.
                Assert.Contains("<IsDefault>true</IsDefault>", shown);
                // A new plan item runs from 06:00 to 20:00 on the day after the order's planned
                // finish, which is midnight of the previous day.
                Assert.Equal("plan item 2026-03-05 06:00 - 2026-03-05 20:00", fo.Run("servorder", "1", "plan").Out.Trim());
                // The count in the output grows with each note, which shows that notes are
                // appended and do not replace earlier ones.
                Assert.Equal("1 notes", fo.Run("servorder", "1", "note", "Díly objednány").Out.Trim());
                Assert.Equal("2 notes", fo.Run("servorder", "1", "note", "Zákazník volal").Out.Trim());
                string png = fo.WriteFile("brzdy.png", "");
                File.WriteAllBytes(png, Convert.FromBase64String(Png));
                // The arguments are the order, work item 2, the image file and its caption; the
                // output ends with the caption after a colon.
                string image = fo.Run("servorder", "1", "image", "2", png, "destičky").Out.Trim();
                Assert.EndsWith(": destičky", image);
                // The stored image file is named by the 36 characters that follow the first 6
                // characters of the output, and the file lies under DB/Images in the data folder.
                Assert.True(File.Exists(Path.Combine(fo.DataFolder, "DB", "Images", image.Substring(6, 36) + ".png")));

                // A job card set on a new work item (2) or changed on one (1) gives it the card's prices; an edited work record recomputes its work item.
                Assert.Equal("1 500", fo.Sql(Period, "SELECT PriceTypeID || ' ' || CAST(HourlyPrice AS INTEGER) FROM tblServOrderWorkItem WHERE ServOrderWorkItemID=2"));
                // Logs 07:00 to 09:10 on work item 1 by worker 1 as complete, so the item first
                // records worker 1 as its executor.
                fo.Ok("servwork", "1", "1", "1", "2026-03-02T07:00", "2026-03-02T09:10", "complete");
                string edit = "<EntityServOrder><tblServOrder><ServOrderID>1</ServOrderID></tblServOrder>{0}</EntityServOrder>";
                // Sets the record to 3 hours and clears IsComplete. The work item is recomputed to
                // 3 hours × 400 = 1200, and its executor is cleared, which the query shows as 0.
                fo.Ok("save", "EntityServOrder", fo.WriteFile("e.xml", string.Format(edit, "<tblServOrderWorkRecord><ServOrderWorkRecordID>1</ServOrderWorkRecordID><Hours>3</Hours><IsComplete>false</IsComplete></tblServOrderWorkRecord>")));
                Assert.Equal("3 1200 0", fo.Sql(Period, "SELECT CAST(TotalHours AS INTEGER) || ' ' || CAST(TotalPrice AS INTEGER) || ' ' || IFNULL(ExecutedByID, 0) FROM tblServOrderWorkItem WHERE ServOrderWorkItemID=1"));
                // Setting a card on an existing work item replaces its own hourly price of 400
                // with the card's 500: 3 hours × 500 = 1500.
                fo.Ok("save", "EntityServOrder", fo.WriteFile("e.xml", string.Format(edit, "<tblServOrderWorkItem><ServOrderWorkItemID>1</ServOrderWorkItemID><JobCardID>1</JobCardID></tblServOrderWorkItem>")));
                Assert.Equal(1500m, Convert.ToDecimal(fo.Sql(Period, "SELECT TotalPrice FROM tblServOrderWorkItem WHERE ServOrderWorkItemID=1")));
                // The copy becomes order 2 but brings no work items, which the count of zero
                // checks.
                Assert.Equal("2", fo.Run("copy", "EntityServOrder", "1").Out.Trim());
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblServOrderWorkItem WHERE ServOrderID=2"));
                Assert.Equal("deleted", fo.Run("delete", "EntityServOrder", "2").Out.Trim());
                // Only order 1 remains after the delete, and show reports order 2 as missing on
                // the error stream.
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblServOrder"));
                Assert.Contains("No EntityServOrder 2.", fo.Run("show", "EntityServOrder", "2").Err);
            }
        }

        /// <summary>
        /// Follows the work records of item 1 through rounding, the break, pricing, a refused move,
        /// a delete and a move to another order, and ends with a mechanic adding an item by PIN.
        /// </summary>
        [Fact]
        public void WorkRecordsRoundTimeTakeTheBreakOffPriceTheItemAndMoveOnlyWithoutJobCard()
        {
            using (var fo = Shop())
            {
                // 07:00 to 09:10 is 2 h 10 min, and the record counts it as 2.25 hours; at 400 an
                // hour the item costs 2.25 × 400 = 900. The first record also moves the order to
                // state Started.
                string run = fo.Run("servwork", "1", "1", "1", "2026-03-02T07:00", "2026-03-02T09:10", "complete").Out;
                Assert.Contains("state Started", run);
                Assert.Contains("work item 1 Výměna oleje: hours 2.25, price 900, executed by 1", run);
                // 10:00 to 13:00 is 3 hours, but the record counts 2.5 because the break is taken
                // off. Worker 2 marks it checked, and the note= argument is stored in the record's
                // Note column.
                run = fo.Run("servwork", "1", "1", "2", "2026-03-02T10:00", "2026-03-02T13:00", "checked", "note=olej doplněn").Out;
                Assert.Equal("olej doplněn", fo.Sql(Period, "SELECT Note FROM tblServOrderWorkRecord WHERE ServOrderWorkRecordID=2"));
                // The item totals 2.25 + 2.5 = 4.75 hours, and 4.75 × 400 = 1900. It shows worker
                // 1 as executor and worker 2 as inspector, and lists the records in ID order.
                Assert.Contains("work item 1 Výměna oleje: hours 4.75, price 1900, executed by 1, inspected by 2, records 1=2.25h 2=2.5h", run);

                // Moving record 1 to work item 2 is refused because item 2 has a job card. The
                // exit code is 1, and the query below shows the record still belongs to item 1.
                var refused = fo.Run("servwork", "1", "move", "1", "2");
                Assert.Equal(1, refused.ExitCode);
                Assert.Contains("job card", refused.Err);
                Assert.Equal(1L, fo.Sql(Period, "SELECT ServOrderWorkItemID FROM tblServOrderWorkRecord WHERE ServOrderWorkRecordID=1"));

                // An unknown work item number is reported on the error stream and no record is
                // written.
                Assert.Contains("No work item 9", fo.Run("servwork", "1", "9", "1", "2026-03-02T07:00", "2026-03-02T08:00").Err);
                // After record 1 is deleted only record 2 is left, so the item falls to 2.5 h ×
                // 400 = 1000. The executor is empty, while the inspector from record 2 stays.
                Assert.Contains("work item 1 Výměna oleje: hours 2.5, price 1000, executed by , inspected by 2, records 2=2.5h", fo.Run("servwork", "1", "delete", "1").Out);

                // Creates order 2 with work item 3, a work item that has no job card, to serve as
                // a target the move accepts.
                fo.Run("save", "EntityServOrder", fo.WriteFile("o2.xml", "<EntityServOrder><tblServOrder><Subject>Podvozek</Subject></tblServOrder>"
                    + "<tblServOrderWorkItem><ServOrderWorkItemID>-1</ServOrderWorkItemID><ServOrderID>-1</ServOrderID><Name>Kola</Name></tblServOrderWorkItem></EntityServOrder>"));
                // Record 2 moves to work item 3, which has no job card. Item 1 drops to 0 hours
                // and 0 price, and item 3 takes over the 2.5 hours.
                Assert.Contains("work item 1 Výměna oleje: hours 0, price 0", fo.Run("servwork", "1", "move", "2", "3", "2").Out);
                Assert.Equal(2.5m, Convert.ToDecimal(fo.Sql(Period, "SELECT TotalHours FROM tblServOrderWorkItem WHERE ServOrderWorkItemID=3")));
                Assert.Equal(3L, fo.Sql(Period, "SELECT ServOrderWorkItemID FROM tblServOrderWorkRecord"));

                // A mechanic logged in by PIN adds a work item from the terminal; the order is signed with his name.
                Assert.Contains("work item 4 Vrtule: hours 0, price 0", fo.Ok("servwork", "1", "item", "1111", "Vrtule", "critical"));
                // The order's editor is the name of the logged-in mechanic's account, not a user
                // of the program.
                Assert.Equal("Novák Jan", fo.Sql(Period, "SELECT RecordEditBy FROM tblServOrder WHERE ServOrderID=1"));
                // IIF turns the stored flag into text, so the check does not depend on how SQLite
                // stores booleans.
                Assert.Equal("1 True", fo.Sql(Period, "SELECT CreateWorkerAccountID || ' ' || IIF(IsCritical, 'True', 'False') FROM tblServOrderWorkItem WHERE ServOrderWorkItemID=4"));
            }
        }

        /// <summary>
        /// Checks that the job card view reports which card item each work record covered, and that
        /// it reports an error for a work item without a card.
        /// </summary>
        [Fact]
        public void JobCardShowsWhoExecutedEachItem()
        {
            using (var fo = Shop())
            {
                // Logs an hour on work item 2, which uses job card 1; item=1 ties the record to
                // card item 1 and note= sets the text that the card view lists under notes.
                Assert.Equal(0, fo.Run("servwork", "1", "2", "1", "2026-03-03T07:00", "2026-03-03T08:00", "complete", "item=1", "note=vyměněno").ExitCode);
                string card = fo.Run("servjobcard", "1", "2").Out;
                // Card item 1 shows worker 1 as executor, record 1 and the note. The inspector is
                // empty with a count of 0x because nobody checked the record.
                Assert.Contains("1 Destičky: executed by 1, inspected by  (0x), n/a False, records 1, notes vyměněno", card);
                // Card item 2 has no records, so its executor, records and notes are all empty.
                Assert.Contains("2 Kotouče: executed by , inspected by  (0x), n/a False, records , notes", card);
                Assert.Contains("no job card", fo.Run("servjobcard", "1", "1").Err);
            }
        }

        /// <summary>
        /// Seeds the program's own store directly in SQL, then lists stores, parts and serial
        /// numbers, and issues parts to work item 1, both as a free entry and from stock.
        /// </summary>
        [Fact]
        public void PartsComeFromTheFoStoreAsAStockIssueAndStockCountsOncePerServiceTariff()
        {
            using (var fo = Shop())
            {
                // Oil has two service tariffs, S1 at 242 and S2 at 300; the spark plug is tracked
                // by serial number and has two single pieces. The stock place is level 3 and is
                // marked for service.
                fo.Sql(Period, "INSERT INTO tblStockPlace (StockPlaceID,PlaceLevel,Name,IsForServ) VALUES (1,3,'Dílna',1);"
                    + "INSERT INTO tblStockSupply (StockSupplyID,Name,MeasureUnit,IsSerialNumber) VALUES (1,'Olej','l',0),(2,'Svíčka','ks',1);"
                    + "INSERT INTO tblStockSupplySerialNumber (StockSupplySerialNumberID,StockSupplyID,SerialNumber) VALUES (1,2,'SN-1'),(2,2,'SN-2');"
                    + "INSERT INTO tblStockSupplyAmount (StockSupplyID,StockSupplySerialNumberID,StockPlaceID,PeriodCode,AmountWithConsumTax) VALUES (1,NULL,1,'C',10),(2,1,1,'C',1),(2,2,1,'C',1);"
                    + "INSERT INTO tblStockTariff (Code,Name,VAT,IsForServ) VALUES ('S1','Servis',21,1),('S2','Servis B',21,1);"
                    + "INSERT INTO tblStockSupplyToTariff (TariffCode,StockSupplyID,Amount) VALUES ('S1',1,242),('S2',1,300),('S1',2,120);");
                // Only the place marked for service is listed.
                Assert.Equal("store 1 1: Dílna", fo.Run("servstore").Out.Trim());
                string parts = fo.Run("servstore", "0").Out;
                // Oil appears once with its 10 l even though it has two service tariffs, and its
                // price comes from S1, 242.
                Assert.Contains("part 1 Olej in Dílna: 10 l at 242, None", parts);
                // The spark plug's quantity is the sum of its two serial-number rows, 1 + 1 = 2,
                // and its tracking type prints as SerialNumber.
                Assert.Contains("part 2 Svíčka in Dílna: 2 ks at 120, SerialNumber", parts);
                Assert.Equal("sn 1 SN-1: 1" + Environment.NewLine + "sn 2 SN-2: 1", fo.Run("servstore", "sn", "2").Out.Trim());

                // A part with no stock arguments is a free entry: 2 pieces × 35.5 = 71. The empty
                // text after slip shows that no issue slip was made.
                string run = fo.Run("servpart", "1", "1", "Těsnění", "2", "35.5").Out;
                Assert.Contains("part 1: Těsnění 2 ks x 35.5 = 71, slip ", run);
                // The trailing arguments take the oil from the store and produce an issue slip
                // numbered SV-. The price 242 includes the tariff's 21 % VAT, so the part is
                // priced at 242 / 1.21 = 200, and 2 l × 200 = 400.
                run = fo.Run("servpart", "1", "1", "Olej", "2", "242", "l", "1", "1").Out;
                Assert.Contains("part 2: Olej 2 l x 200 = 400, slip SV-", run);
                // The order price is the sum of its parts, 71 + 400 = 471; the work items cost
                // nothing yet.
                Assert.Contains("order price 471", run);
                Assert.Equal(400m, Convert.ToDecimal(fo.Sql(Period, "SELECT TotalPrice FROM tblServOrderPart WHERE ServOrderPartID=2")));
                // A work item number that does not exist is rejected on the error stream.
                Assert.Contains("No work item 7", fo.Run("servpart", "1", "7", "Olej", "1", "1").Err);
            }
        }

        /// <summary>
        /// Issues a part through the external system's slip and then exports the order as a
        /// contract and its rows as issue slips. Each External call has to come before the command
        /// that depends on the setting.
        /// </summary>
        [Fact]
        public void OrderGoesToPohodaAsContractAndItsRowsAsIssueSlips()
        {
            using (var fo = Shop())
            using (var server = MServer())
            {
                Pohoda(fo, server.Port);
                // This free part is made while the external flag is still off, so it has no slip
                // yet. Parts later gives it one.
                Assert.Equal(0, fo.Run("servpart", "1", "1", "Těsnění", "2", "35.5").ExitCode);
                External(fo, true);
                // The part keeps the price of POHODA's slip (640), not amount x unit price.
                Assert.Contains("part 2: Olej W100 2 l x 380 = 640, slip VY0001", fo.Run("servpart", "1", "1", "Olej W100", "2", "380", "l", "1", "1").Out);
                External(fo, false);
                // The contract number is the ZAK prefix from the argument plus a counter, and it
                // is stored on the order as ExternalDocNumber.
                Assert.Equal("contract ZAK0001 (POHODA id 1)", fo.Run("servtopohoda", "1", "ZAK").Out.Trim());
                Assert.Equal("ZAK0001", fo.Sql(Period, "SELECT ExternalDocNumber FROM tblServOrder"));
                // Each issue call makes the next slip number in sequence: the work items get
                // VY0002 and the parts get VY0003.
                Assert.Equal("issue slip VY0002", fo.Run("servissue", "1", "workitems").Out.Trim());
                Assert.Equal("issue slip VY0003", fo.Run("servissue", "1", "parts").Out.Trim());
                // Only part 1 was still without a slip, so VY0003 lands on it. A second parts call
                // finds nothing left to issue and reports an error.
                Assert.Equal("VY0003", fo.Sql(Period, "SELECT ExtIssueDocNum FROM tblServOrderPart WHERE ServOrderPartID=1"));
                Assert.Contains("no issue slip", fo.Run("servissue", "1", "parts").Err);
            }
        }

        /// <summary>
        /// Lists the external system's contracts, imports one as a new order only once, and lists
        /// the external documents linked to that order.
        /// </summary>
        [Fact]
        public void PohodaContractsImportAsOrdersOnceAndShowTheirDocuments()
        {
            using (var fo = Shop())
            {
                Pohoda(fo);
                // The lines come from the seeded sample database; each shows the contract number,
                // subject, registration and customer.
                Assert.Equal("ZAK0001: Prohlídka OK-ABC, Letecká s.r.o." + Environment.NewLine + "ZAK0002: Oprava podvozku OK-XYZ, Aviatik", fo.Run("pohodacontracts").Out.Trim());
                // The imported contract becomes order 2 because Shop already created order 1; the
                // test then reads its customer name from the order row.
                Assert.Equal("imported 1", fo.Run("pohodacontracts", "ZAK0001").Out.Trim());
                Assert.Equal("Letecká s.r.o.", fo.Sql(Period, "SELECT AddressName FROM tblServOrder WHERE ExternalDocNumber='ZAK0001'"));
                // A second import of the same contract is refused, so each contract yields at most
                // one order.
                Assert.Contains("No POHODA contract ZAK0001", fo.Run("pohodacontracts", "ZAK0001").Err);

                // The imported order 2 shows exactly four linked documents from the sample data,
                // one of each type; order 1, which never came from the external system, shows
                // none.
                string docs = fo.Run("servexternal", "2").Out;
                Assert.Contains("BV0001 2026-04-05: Platba za pronájem hangáru, 1500", docs);
                Assert.Contains("HO0001 2026-04-06: Těsnění, 120", docs);
                Assert.Contains("FP0001 2026-04-07: Náhradní díly, 2000", docs);
                Assert.Contains("OZ0001 2026-04-08: Kalibrace, 700", docs);
                Assert.Equal(4, docs.Trim().Split('\n').Length);
                Assert.Equal("", fo.Run("servexternal", "1").Out.Trim());
            }
        }

        /// <summary>
        /// With the external flag on, servstore reads stores, parts and serial numbers from the
        /// external sample database instead of the program's own tables.
        /// </summary>
        [Fact]
        public void PohodaStoreListsStoresPartsAndSerialNumbersInStock()
        {
            using (var fo = Shop())
            {
                Pohoda(fo);
                External(fo, true);
                Assert.Equal("store 1 DIL: Dílna" + Environment.NewLine + "store 2 LET: Letiště", fo.Run("servstore").Out.Trim());
                // Store argument 1 limits the list to that store's two parts; argument 0 lists
                // every store, which the next check shows as three lines.
                Assert.Equal("part 1 Olej W100 in Dílna: 12 l at 320, None" + Environment.NewLine + "part 2 Svíčka REM38 in Dílna: 4 ks at 450, SerialNumber", fo.Run("servstore", "1").Out.Trim());
                Assert.Equal(3, fo.Run("servstore", "0").Out.Trim().Split('\n').Length);
                Assert.Equal("sn 1 S-001: 1" + Environment.NewLine + "sn 2 S-002: 1", fo.Run("servstore", "sn", "2").Out.Trim());
            }
        }

        /// <summary>
        /// servengcheck sets fields of order 1's engine check from name=value arguments and prints
        /// every field, with N/A for fields that are not set.
        /// </summary>
        [Fact]
        public void EngineCheckTakesKnownFieldsOnly()
        {
            using (var fo = Shop())
            {
                string run = fo.Run("servengcheck", "1", "EngCheckInPerson=Novák", "EngCheckInIdleRpm=650").Out;
                Assert.Contains("EngCheckInPerson=Novák", run);
                Assert.Contains("EngCheckInIdleRpm=650", run);
                Assert.Contains("EngCheckOutPerson=N/A", run);
                // An unknown field name or an unknown order number is reported on the error
                // stream.
                Assert.Contains("No engine check field Foo", fo.Run("servengcheck", "1", "Foo=1").Err);
                Assert.Contains("No service order 9", fo.Run("servengcheck", "9").Err);
            }
        }

        /// <summary>
        /// Builds one maintenance task linked to the work items and checks the average hours per
        /// task.
        /// </summary>
        [Fact]
        public void AverageHoursPerMaintenanceTask()
        {
            using (var fo = Shop())
            {
                // Logs exactly 2 hours on work item 1; work item 2 has no records, so it stays at
                // 0.
                fo.Run("servwork", "1", "1", "1", "2026-03-02T07:00", "2026-03-02T09:00");
                // The UPDATE has no WHERE clause, so both work items are linked to aggregate 7 and
                // through it to task 5.
                fo.Sql(Period, "INSERT INTO tblMaintenanceTaskList (MaintenanceTaskID) VALUES (5); INSERT INTO tblAirplaneToAggregate (AirplaneToAggregateID, MaintenanceTaskID) VALUES (7,5);"
                    + "UPDATE tblServOrderWorkItem SET AirplaneToAggregateID=7");
                // The average over the two linked items is (2 + 0) / 2 = 1 hour.
                Assert.Equal("task 5: 1 h", fo.Run("servavghours").Out.Trim());
            }
        }

        /// <summary>
        /// Copies and deletes job cards together with their images, and checks the validation of
        /// mechanics: a duplicate PIN, a missing account, PIN generation and copying.
        /// </summary>
        [Fact]
        public void JobCardAndMechanicCrudRefuseADuplicatePin()
        {
            using (var fo = Shop())
            {
                Assert.Contains("<Name>Kotouče</Name>", fo.Run("show", "EntityServJobCard", "1").Out);
                Assert.Equal("2", fo.Run("copy", "EntityServJobCard", "1").Out.Trim());
                // The copy duplicates both card items, so the table holds 2 + 2 = 4 rows, and the
                // copy's items get IDs 3 and 4.
                Assert.Equal(4L, fo.Sql(Period, "SELECT COUNT(*) FROM tblServJobCardItem"));
                string png = fo.WriteFile("p.png", "");
                File.WriteAllBytes(png, Convert.FromBase64String(Png));
                // The output of image save is the stored image's name, which the next save puts in
                // the card item's image row.
                string img = fo.Ok("image", "save", png);
                fo.Ok("save", "EntityServJobCard", fo.WriteFile("i.xml", "<EntityServJobCard><tblServJobCard><ServJobCardID>2</ServJobCardID></tblServJobCard><tblServJobCardItemImg>"
                    + "<ServJobCardItemImgID>-1</ServJobCardItemImgID><ServJobCardItemID>3</ServJobCardItemID><Name>" + img + "</Name></tblServJobCardItemImg></EntityServJobCard>"));
                Assert.Single(Directory.GetFiles(Path.Combine(fo.DataFolder, "DB", "Images")));
                Assert.Equal("deleted", fo.Ok("delete", "EntityServJobCard", "2"));
                // Deleting the card also deletes the image file from DB/Images, and the folder
                // ends up empty.
                Assert.Empty(Directory.GetFiles(Path.Combine(fo.DataFolder, "DB", "Images")));

                // PIN 1111 already belongs to worker 1, so the save fails with exit code 1 and
                // names the PWD column.
                var dup = fo.Run("save", "EntityServWorker", Worker(fo, 2, 1111));
                Assert.Equal(1, dup.ExitCode);
                Assert.Contains("tblServWorker.PWD", dup.Err);
                // Account 0 is rejected, and the error names the WorkerAccountID column.
                Assert.Contains("tblServWorker.WorkerAccountID", fo.Run("save", "EntityServWorker", Worker(fo, 0, 3333)).Err);
                // The generated PIN for worker 1 is four characters long.
                Assert.Equal(4, fo.Run("servpin", "1").Out.Trim().Length);
                Assert.Equal("3", fo.Run("copy", "EntityServWorker", "1").Out.Trim());
            }
        }

        /// <summary>
        /// Logs three records and checks servhours for worker 1 over a range of dates and for
        /// worker 2 by year and month.
        /// </summary>
        [Fact]
        public void WorkerHoursByPeriodAndByMonth()
        {
            using (var fo = Shop())
            {
                fo.Run("servwork", "1", "1", "1", "2026-03-02T07:00", "2026-03-02T09:00");
                fo.Run("servwork", "1", "1", "1", "2026-03-03T07:00", "2026-03-03T08:30");
                fo.Run("servwork", "1", "1", "2", "2026-03-03T07:00", "2026-03-03T08:00");
                string period = fo.Run("servhours", "1", "2026-03-01", "2026-03-31").Out;
                // Worker 1 has 2 hours on the first day and 1.5 on the second, 07:00 to 08:30. The
                // daily sums come first in date order, and each record's detail line is then
                // followed by the registration, the order subject and the work item.
                Assert.StartsWith("2026-03-02: 2 h" + Environment.NewLine + "2026-03-03: 1.5 h", period);
                Assert.Contains("2026-03-03 07:00-08:30 1.5 h OK-ABC Prohlídka 100h / Výměna oleje", period);
                // Worker 2's single hour appears on the second day when the arguments are a year
                // and a month.
                Assert.StartsWith("2026-03-03: 1 h", fo.Run("servhours", "2", "2026", "3").Out);
            }
        }

        /// <summary>
        /// Builds a calendar with one event and two plan items, then resizes, drags and deletes
        /// entries and checks each listing.
        /// </summary>
        [Fact]
        public void CalendarShowsOrdersEventsAndTheirOwnWorkersAndMovesThem()
        {
            using (var fo = Shop())
            {
                // The event belongs to worker 2 alone, linked by the same negative ServCalendarID
                // -1 as the unsaved event.
                string ev = fo.WriteFile("ev.xml", "<EntityServCalendarEvent><tblServCalendar><StartDate>2026-03-02T08:00:00</StartDate><EndDate>2026-03-02T16:00:00</EndDate><Subject>Dovolená</Subject></tblServCalendar>"
                    + "<tblServCalendarToWorker><ServCalendarToWorkerID>-1</ServCalendarToWorkerID><ServCalendarID>-1</ServCalendarID><WorkerID>2</WorkerID></tblServCalendarToWorker></EntityServCalendarEvent>");
                Assert.Equal("1", fo.Run("save", "EntityServCalendarEvent", ev).Out.Trim());
                fo.Run("servorder", "1", "plan");
                Assert.Equal("moved", fo.Run("servcalendar", "resize", "event", "1", "2026-03-02T08:00", "2026-03-03T12:00").Out.Trim());
                string cal = fo.Run("servcalendar", "2026-03-01", "2026-03-31").Out;
                // Plan item 1 keeps the order's planned start and finish and lists worker 1, who
                // was assigned in Shop. Order entries have label 2 and the event below has label
                // 0.
                Assert.Contains("2026-03-02 00:00 - 2026-03-04 00:00 label 2: Prohlídka 100h; workers Novák Jan", cal);
                Assert.Contains("2026-03-02 08:00 - 2026-03-03 12:00 label 0: Dovolená; workers Dvořák Petr;", cal);
                // The second plan item made by plan has no workers, so its worker list is empty.
                Assert.Contains("2026-03-05 06:00 - 2026-03-05 20:00 label 2: Prohlídka 100h; workers ;", cal);
                // The listing ends with the link between the order's two plan items, from plan
                // item 1 to plan item 2.
                Assert.EndsWith("dependency 1 -> 2", cal.Trim());
                // Drags plan item 2 of order 1 to a new eight-hour slot; the orders filter then
                // shows it at the new times.
                Assert.Equal("moved", fo.Run("servcalendar", "drag", "plan", "1", "2", "2026-03-09T06:00", "2026-03-09T14:00", "0").Out.Trim());
                Assert.Contains("2026-03-09 06:00 - 2026-03-09 14:00 label 2", fo.Run("servcalendar", "2026-03-01", "2026-03-31", "orders").Out);
                // The subject is the text between the first <Subject> and </Subject> tags of the
                // shown event.
                Assert.Equal("Dovolená", fo.Run("show", "EntityServCalendarEvent", "1").Out.Split(new[] { "<Subject>", "</Subject>" }, StringSplitOptions.None)[1]);
                Assert.Equal("deleted", fo.Run("delete", "EntityServCalendarEvent", "1").Out.Trim());
                // Deleting the event also deletes its links to workers, so the table is empty;
                // order 1's worker sits in a different table.
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblServCalendarToWorker"));
            }
        }

        /// <summary>
        /// Starts without Shop. It builds an airplane with one due aggregate and a maintenance
        /// requirement, then lets servmr create an order from them.
        /// </summary>
        [Fact]
        public void OrderIsFilledFromAMaintenanceRequirementWithTheAirplanesPrices()
        {
            using (var fo = new FoRunner())
            {
                // start prepares the empty data folder before the direct SQL inserts, which need
                // the period database to exist.
                fo.Ok("start");
                fo.Sql(Period, "INSERT INTO tblAirplaneKind(AirplaneKindName,Book) VALUES('Motorové','M'); INSERT INTO tblAirplaneType(AirplaneTypeName,AirplaneKindID,EngineCount) VALUES('Z-142',1,1)");
                fo.Ok("save", "EntityAirplane", fo.WriteFile("ap.xml", "<EntityAirplane><tblAccount><AccountID>-1</AccountID><AccountName>OK-ABC</AccountName></tblAccount><tblAirplane><AirplaneID>-1</AirplaneID>"
                    + "<AccountID>-1</AccountID><RegistrationSufix>ABC</RegistrationSufix><Registration>OK-ABC</Registration><AirplaneTypeID>1</AirplaneTypeID></tblAirplane></EntityAirplane>"));
                // The aggregate is expired and not done, with a price of 1500.
                fo.Sql(Period, "INSERT INTO tblAirplaneToAggregate(AirplaneID,RestrictionName,RestrictionDate,IsExpired,IsDone,Price) VALUES(1,'Roční prohlídka','2026-11-01',1,0,1500)");
                fo.Ok("save", "EntityMaintenanceRequirement", fo.WriteFile("mr.xml", "<EntityMaintenanceRequirement><tblMaintenanceRequirement><AirplaneID>1</AirplaneID><DateIssue>2026-12-10</DateIssue></tblMaintenanceRequirement></EntityMaintenanceRequirement>"));
                // The arguments refer to the requirement and the airplane by ID 1, the only rows
                // of each.
                fo.Ok("camo-fill", "1", "1");

                string run = fo.Ok("servmr", "1");
                Assert.StartsWith("OK-ABC", run);
                // The order gets the next Z- number and state Planned. Its price is the sum of its
                // two work items, 1500 + 1500 = 3000.
                Assert.Contains("order 1 Z-" + DateTime.Today.ToString("yy") + "00001: state Planned, price 3000", run);
                Assert.Contains("work item 1 Roční prohlídka: hours 0, price 1500", run);
                Assert.Contains("work item 2 Roční prohlídka: hours 0, price 1500", run);
                // Work item 2 records the requirement's document number, CAMO-, the year's last
                // two digits and a five-digit counter.
                Assert.Equal("CAMO-" + DateTime.Today.ToString("yy") + "00001", fo.Sql(Period, "SELECT MntRequirementDocNumber FROM tblServOrderWorkItem WHERE ServOrderWorkItemID=2"));
            }
        }

        /// <summary>
        /// Prints the takeover report for order 1 and checks that it includes the registration and
        /// the accessory with its amount; an unknown report name fails with the error prefix
        /// checked below.
        /// </summary>
        [Fact]
        public void TakeoverProtocolPrintsTheOrderAndItsAccessories()
        {
            using (var fo = Shop())
            {
                var run = fo.Run("report", "ReportServOrderTakeover", "1");
                Assert.Equal(0, run.ExitCode);
                Assert.Contains("Poznávací značka | OK-ABC", run.Out);
                Assert.Contains("Palubní deník | 1", run.Out);
                Assert.Contains("Reports: ", fo.Run("report", "Foo", "1").Err);
            }
        }

        /// <summary>
        /// Calls the order entity in process to check two rules directly: a refused move leaves the
        /// record untouched, and the first plan item starts today.
        /// </summary>
        [Fact]
        public void RefusedMoveKeepsTheRecordAndAFirstPlanItemStartsToday()
        {
            using (var fo = Shop())
            {
                // Logs 07:00 to 09:00, so work item 1 has exactly 2 hours before the move is
                // tried.
                fo.Run("servwork", "1", "1", "1", "2026-03-02T07:00", "2026-03-02T09:00");
                fo.OpenInProcess();
                var order = new EntityServOrder();
                order.LoadEntity(1, false);
                DataRow record = order.TableWorkRecords.Rows[0];
                // Work item 2 has a job card, so the change returns false. The record still points
                // at item 1, and the item keeps its 2 hours.
                Assert.False(order.ChangeWorkRecordWorkItem(record, 2));
                Assert.Equal(1, record[order.TableWorkRecords.colServOrderWorkItemID]);
                Assert.Equal(2m, order.TableWorkItems.Rows[0][order.TableWorkItems.colTotalHours]);

                // ToList takes a snapshot of the rows first, because deleting rows while
                // enumerating the Rows collection itself could change it mid-loop.
                foreach (DataRow plan in order.TablePlanItems.Rows.Cast<DataRow>().ToList())
                    plan.Delete();
                // With no plan items left, the new one starts today at the configured start hour
                // of the working day.
                DataRow first = order.AddPlanItem();
                Assert.Equal(DateTime.Today.AddHours(Settings.CommonSettings.Instance.ServWorkTimeStartHour), first[order.TablePlanItems.colStartDate]);
            }
        }

        /// <summary>
        /// Loads the calendar storage twice in process to check that a reload does not duplicate
        /// the dependency between plan items and does not mix the workers of events and plan items.
        /// </summary>
        [Fact]
        public void CalendarReloadKeepsOneDependencyPerLinkAndEventWorkersApart()
        {
            using (var fo = Shop())
            {
                fo.Run("servorder", "1", "plan");
                string ev = fo.WriteFile("ev.xml", "<EntityServCalendarEvent><tblServCalendar><StartDate>2026-03-02T08:00:00</StartDate><EndDate>2026-03-02T16:00:00</EndDate><Subject>Školení</Subject></tblServCalendar></EntityServCalendarEvent>");
                fo.Run("save", "EntityServCalendarEvent", ev);
                fo.OpenInProcess();
                var storage = ServCalendarDataStorage.Instance;
                // The second load must replace the first; if it added to it, the single dependency
                // checked below would appear twice.
                storage.LoadStorage(null);
                storage.LoadStorage(null);
                Assert.Single(storage.Storage.AppointmentDependencies.Items);
                var evt = storage.Storage.AppointmentItems.Single(a => a.Subject == "Školení");
                // The training event was saved without workers, so it has none even though plan
                // item 1 has one.
                Assert.Empty(storage.GetWorkers(evt));
                var plan1 = storage.Storage.AppointmentItems.First(a => a.GetPlanItemID() == 1);
                // Worker 1, whom Shop assigned to plan item 1, is the only worker of that plan
                // item.
                Assert.Equal(new[] { 1 }, storage.GetWorkers(plan1));
            }
        }
    }
}
