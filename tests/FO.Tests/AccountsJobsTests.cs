/*
 * Runs FO's Module_Accounts jobs as commands through FoRunner and checks the text they return,
 * their exit codes and the rows they leave in the period database. Most tests start FO with
 * "start" and build the same fixture with Base: person account 1, and airplane account 2 with
 * AirplaneID 1 and tariff A. They seed further rows straight in SQL through fo.Sql and save
 * entities from XML files with "save". Flight writes engine-book rows in SQL without FO, while
 * saving EntityMainBookRecord:EngineBook goes through FO, and some assertions rest on that
 * difference. Three tests build FO objects themselves instead of only running jobs.
 */
using System;
using System.IO;
using System.Linq;
using FO.Module_Accounts;
using Xunit;

namespace FO.Tests
{
    /// <summary>The jobs of Module_Accounts, through FO.exe, and the rules under them.</summary>
    public class AccountsJobsTests
    {
        /// <summary>
        /// The year of today, read once. D and Period both build on it, so the dates written
        /// through D fall in the period database FO_&lt;Y&gt; that fo.Sql addresses.
        /// </summary>
        static readonly int Y = DateTime.Today.Year;
        static readonly string Period = "FO_" + Y;

        /// <summary>
        /// Turns a month-day into a date text of the current year: D("03-01") gives Y + "-03-01".
        /// Where the tests write SQL directly they add " 00:00:00", the JetSql.DateFormat text for
        /// midnight (its FFFFFFF fraction writes nothing for zero), so seeded dates compare as text
        /// with the dates FO stores.
        /// </summary>
        static string D(string monthDay) => Y + "-" + monthDay;

        /// <summary>
        /// Wraps xml in an element named after the entity and writes it to a file with a fresh
        /// 32-hex-digit GUID name, so no two saves in a test share a file. Returns what the "save"
        /// job answers, which the tests take as the account id, e.g. "1" for the first person.
        /// </summary>
        static string Save(FoRunner fo, string entity, string xml)
        {
            return fo.Ok("save", entity, fo.WriteFile(Guid.NewGuid().ToString("N") + ".xml", "<" + entity + ">" + xml + "</" + entity + ">"));
        }

        /// <summary>Person Jan Novák (account 1), engine airplane OK-ABC (account 2, airplane 1) with tariff A.</summary>
        static void Base(FoRunner fo)
        {
            // Every later step needs a started FO and its period database, so a failed start stops
            // the test here.
            Assert.Equal(0, fo.Run("start").ExitCode);
            // The airplane saved below points to kind 1 and type 1 through AirplaneTypeID 1. The
            // type name 'Z-142' comes back as the airplane's AccountName when it is shown.
            fo.Sql(Period, "INSERT INTO tblAirplaneKind(AirplaneKindID, AirplaneKindName, Book) VALUES (1, 'Motorové', 'M')");
            fo.Sql(Period, "INSERT INTO tblAirplaneType(AirplaneTypeID, AirplaneTypeName, AirplaneKindID, ClassID, EngineCount) VALUES (1, 'Z-142', 1, 0, 1)");
            // Tariff A uses the fuel charge (UseFuelCharge 1); the price-list test sets it against
            // a tariff B that does not.
            fo.Sql(Period, "INSERT INTO tblTariff(Code, Name, UseFuelCharge) VALUES ('A', 'Aeroklub', 1)");
            // Saved into an empty period, the person gets account id 1, which the flights and jobs
            // below use as pilot and as account.
            Assert.Equal("1", Person(fo, "Jan", "Novák", "jan@example.cz"));
            // Negative ids mark new rows. The tariff row names AirplaneID -1, the same placeholder
            // as the new tblAirplane row, so the two are saved together. The airplane comes back
            // as account 2 with AirplaneID 1. PerHour 3000 is the hourly price that
            // airplane-prices and pilot-check work from, and FuelConsumption 30 is what
            // fuel-charge multiplies.
            Assert.Equal("2", Save(fo, "EntityAirplane", "<tblAccount><AccountID>-1</AccountID></tblAccount><tblAirplane><AirplaneID>-1</AirplaneID><RegistrationPrefix>OK</RegistrationPrefix>"
                + "<RegistrationSufix>ABC</RegistrationSufix><AirplaneTypeID>1</AirplaneTypeID><FuelConsumption>30</FuelConsumption></tblAirplane>"
                + "<tblAirplaneToTariff><AirplaneToTariffID>-1</AirplaneToTariffID><AirplaneID>-1</AirplaneID><TariffCode>A</TariffCode><PerHour>3000</PerHour></tblAirplaneToTariff>"));
        }

        /// <summary>
        /// Saves a new person and returns its account id. more is appended inside tblPeople, so a
        /// caller can add further fields such as a city.
        /// </summary>
        static string Person(FoRunner fo, string first, string last, string email, string more = "")
        {
            return Save(fo, "PeopleEntity", "<tblAccount><AccountID>-1</AccountID></tblAccount><tblPeople><PeopleID>-1</PeopleID><FirstName>" + first
                + "</FirstName><LastName>" + last + "</LastName><Email>" + email + "</Email>" + more + "</tblPeople>");
        }

        /// <summary>A flight of airplane 1 in the engine book (yes/no columns No, as Jet stores them, unless set).</summary>
        static void Flight(FoRunner fo, string doc, string date, int pilot, int minutes, int takeoffs, string more = "", string values = "")
        {
            // Inserts one flight of airplane 1 on date, with ATD at 10:00, ATA at 12:00 and ATE as
            // the flight minutes. more and values each start with ", " and extend the column list
            // and the value list in step: more ", Rin" with values ", 0.5" adds a Rin of 0.5.
            // Pilot1Name is always 'Pilot', which the GDPR test later sees overwritten.
            fo.Sql(Period, "INSERT INTO tblEngineBook(DocNumber, FlightDate, AirplaneID, Registration, Pilot1AccountID, Pilot1Name, ATD, ATA, ATE, TakeoffCount" + more
                + ") VALUES ('" + doc + "', '" + date + " 00:00:00', 1, 'OK-ABC', " + pilot + ", 'Pilot', '" + date + " 10:00:00', '" + date + " 12:00:00', " + minutes + ", " + takeoffs + values + ")");
            string flags = (string)fo.Sql(Period, "SELECT group_concat(name || '=IFNULL(' || name || ',0)') FROM pragma_table_info('tblEngineBook') WHERE type='YESNO'");
            // The update has no WHERE, so it runs over all flights. IFNULL keeps any value that is
            // already set, so earlier flights stay as they were.
            fo.Sql(Period, "UPDATE tblEngineBook SET " + flags);
            // Applied after the pass above, this sets DocumentationHolder to 1 on every flight in
            // the table, the new one included.
            fo.Sql(Period, "UPDATE tblEngineBook SET DocumentationHolder=1");
        }

        /// <summary>
        /// Walks one airplane through show, save of child rows, the duplicate rules of those rows,
        /// copy and delete, in that order. The copy needs the initial state and aggregates added
        /// midway, and the final delete removes the original, leaving only the copy.
        /// </summary>
        [Fact]
        public void AirplaneGoesThroughSaveShowCopyDeleteAndNeedsItsRegistration()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                // Account 2 is the airplane that Base saved; its registration is shown joined from
                // prefix and suffix as "OK-ABC".
                string shown = fo.Ok("show", "EntityAirplane", "2");
                Assert.Contains("<Registration>OK-ABC</Registration>", shown);
                Assert.Contains("<AccountName>Z-142</AccountName>", shown);
                Assert.Contains("<TariffCode>A</TariffCode>", shown);
                // AccountID 2 names the existing airplane, so only the new child rows (an
                // aerodrome and a year row) are added, and the answer is the same id.
                Assert.Equal("2", Save(fo, "EntityAirplane", "<tblAccount><AccountID>2</AccountID></tblAccount>"
                    + "<tblAirplaneToAerodrome><AirplaneToAerodromeID>-1</AirplaneToAerodromeID><AirplaneID>1</AirplaneID><AerodromeID>7</AerodromeID></tblAirplaneToAerodrome>"
                    + "<tblAirplaneToYear><AirplaneToYearID>-1</AirplaneToYearID><AirplaneID>1</AirplaneID><Year>2020</Year><ThisYearTime>90</ThisYearTime></tblAirplaneToYear>"));
                // SQLite returns integers as long, hence 90L here and the L on every COUNT below.
                Assert.Equal(90L, fo.Sql(Period, "SELECT ThisYearTime FROM tblAirplaneToYear WHERE AirplaneID=1"));
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblAirplaneToAerodrome WHERE AirplaneID=1"));
                // One save carries four kinds of duplicate or missing values at once. The
                // assertions below show that each rule reports its own field and message in the
                // same failure text, instead of stopping at the first.
                string twice = fo.Fails("save", "EntityAirplane", fo.WriteFile("twice.xml", "<EntityAirplane><tblAccount><AccountID>2</AccountID></tblAccount>"
                    + "<tblAirplaneToTariff><AirplaneToTariffID>-1</AirplaneToTariffID><AirplaneID>1</AirplaneID><TariffCode>A</TariffCode></tblAirplaneToTariff>"
                    + "<tblAirplaneToParaPriceList><AirplaneToParaPriceListID>-1</AirplaneToParaPriceListID><AirplaneID>1</AirplaneID><TariffCode>A</TariffCode></tblAirplaneToParaPriceList>"
                    + "<tblAirplaneToParaPriceListItem><AirplaneToParaPriceListItemID>-1</AirplaneToParaPriceListItemID><AirplaneToParaPriceListID>-1</AirplaneToParaPriceListID><AirplaneID>1</AirplaneID><TariffCode>A</TariffCode><Height>1200</Height></tblAirplaneToParaPriceListItem>"
                    + "<tblAirplaneToParaPriceListItem><AirplaneToParaPriceListItemID>-2</AirplaneToParaPriceListItemID><AirplaneToParaPriceListID>-1</AirplaneToParaPriceListID><AirplaneID>1</AirplaneID><TariffCode>A</TariffCode><Height>1200</Height></tblAirplaneToParaPriceListItem>"
                    + "<tblAirplaneToParaPriceList><AirplaneToParaPriceListID>-2</AirplaneToParaPriceListID><AirplaneID>1</AirplaneID></tblAirplaneToParaPriceList>"
                    + "<tblAirplaneToAerodrome><AirplaneToAerodromeID>-2</AirplaneToAerodromeID><AirplaneID>1</AirplaneID><AerodromeCode>LKTB</AerodromeCode></tblAirplaneToAerodrome>"
                    + "<tblAirplaneToAerodrome><AirplaneToAerodromeID>-3</AirplaneToAerodromeID><AirplaneID>1</AirplaneID><AerodromeCode>lktb</AerodromeCode></tblAirplaneToAerodrome></EntityAirplane>"));
                // Tariff A is already on the airplane from Base, so adding it a second time is
                // refused.
                Assert.Contains("tblAirplaneToTariff.TariffCode: Organizace s tímto kódem ceníku již existuje", twice);
                // Items -1 and -2 of price list -1 both have Height 1200.
                Assert.Contains("tblAirplaneToParaPriceListItem.Height: Váha pro výšku 1200 m již v parašutistickém výškovém ceníku existuje.", twice);
                // Price list -2 has no TariffCode at all.
                Assert.Contains("tblAirplaneToParaPriceList.TariffCode: Nenastaven kód ceníku.", twice);
                // LKTB and lktb count as the same aerodrome, so this check ignores case.
                Assert.Contains("tblAirplaneToAerodrome.AerodromeCode: Toto letiště již v seznamu existuje", twice);
                // Two price lists with TariffCode CLEN fail with a message in another form than
                // the per-field ones above.
                Assert.Contains("Value 'CLEN' is already present", fo.Fails("save", "EntityAirplane", fo.WriteFile("clen.xml", "<EntityAirplane><tblAccount><AccountID>2</AccountID></tblAccount>"
                    + "<tblAirplaneToParaPriceList><AirplaneToParaPriceListID>-1</AirplaneToParaPriceListID><AirplaneID>1</AirplaneID><TariffCode>CLEN</TariffCode></tblAirplaneToParaPriceList>"
                    + "<tblAirplaneToParaPriceList><AirplaneToParaPriceListID>-2</AirplaneToParaPriceListID><AirplaneID>1</AirplaneID><TariffCode>CLEN</TariffCode></tblAirplaneToParaPriceList></EntityAirplane>")));

                // Copying without a file that sets a new suffix fails with exit code 1, and the
                // error output names tblAirplane.RegistrationSufix.
                var copy = fo.Run("copy", "EntityAirplane", "2");
                Assert.Equal(1, copy.ExitCode);
                Assert.Contains("tblAirplane.RegistrationSufix", copy.Err);
                // Order is bracketed because it is an SQL keyword; SQLite reads square brackets as
                // identifier quotes. This initial state of AirplaneID 1 is what the aggregates
                // added next are pointed at.
                fo.Sql(Period, "INSERT INTO tblAirplaneInitialState(AirplaneID, InitialStateName, AirplaneInitialStateTypeID, AirplaneInitialStateKindID, StartDate, [Order]) VALUES (1, 'Motor', 3, 5, '" + D("01-01") + " 00:00:00', 0)");
                Aggregates(fo);
                // Points both aggregates at the newest initial state, the one just inserted, so
                // that the copy below has references to carry over.
                fo.Sql(Period, "UPDATE tblAirplaneToAggregate SET HoursInitStateID=(SELECT MAX(AirplaneInitialStateID) FROM tblAirplaneInitialState)");
                // The file sets only the suffix. The answer is the account id of the new airplane,
                // which the next query uses.
                string copied = fo.Ok("copy", "EntityAirplane", "2", fo.WriteFile("reg.xml", "<A><tblAirplane><AirplaneID>-1</AirplaneID><RegistrationSufix>NEW</RegistrationSufix></tblAirplane></A>"));
                // The copy keeps the prefix OK and takes the suffix NEW, giving "OK-NEW".
                Assert.Equal("OK-NEW", fo.Sql(Period, "SELECT Registration FROM tblAirplane WHERE AccountID=" + copied));
                // The join counts an aggregate only where its HoursInitStateID names an initial
                // state of the same airplane. A count of 4 means the two original aggregates plus
                // their two copies, so the copies point at initial states of the new airplane.
                Assert.Equal(4L, fo.Sql(Period, "SELECT COUNT(*) FROM tblAirplaneToAggregate A INNER JOIN tblAirplaneInitialState S ON S.AirplaneInitialStateID=A.HoursInitStateID AND S.AirplaneID=A.AirplaneID"));
                // After the delete only the copy's tblAirplane row is left, and showing account 2
                // fails with exit code 1.
                Assert.Equal("deleted", fo.Ok("delete", "EntityAirplane", "2"));
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblAirplane"));
                Assert.Equal(1, fo.Run("show", "EntityAirplane", "2").ExitCode);
            }
        }

        [Fact]
        public void PersonIsSavedWithExpertnessNamedFromItsNamesAndNeedsALastName()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                // Adds an expertness row, valid to the end of the year, to the existing person
                // (account 1, PeopleID 1); the answer is the same account id.
                Assert.Equal("1", Save(fo, "PeopleEntity", "<tblAccount><AccountID>1</AccountID></tblAccount><tblPeopleToExpertness><PeopleToExpertnessID>-1</PeopleToExpertnessID>"
                    + "<PeopleID>1</PeopleID><QualificationTypeID>1</QualificationTypeID><ValidTo>" + D("12-31") + "</ValidTo></tblPeopleToExpertness>"));
                string shown = fo.Ok("show", "PeopleEntity", "1");
                // The account name is built as the last name, then the first name.
                Assert.Contains("<AccountName>Novák Jan</AccountName>", shown);
                Assert.Contains("<QualificationTypeID>1</QualificationTypeID>", shown);
                // The copy is a new account that keeps the name and starts both pilot reward
                // account columns at 0.
                string copy = fo.Ok("copy", "PeopleEntity", "1");
                Assert.Equal("Novák Jan", fo.Sql(Period, "SELECT AccountName FROM tblAccount WHERE AccountID=" + copy));
                Assert.Equal("0 0", fo.Sql(Period, "SELECT PilotRewardAccountIDEngineBook || ' ' || PilotRewardAccountIDGliderBook FROM tblAccount WHERE AccountID=" + copy));
                // Four pairs of duplicates in one save: the same work-duty year, the same
                // airplane's individual tariff, the same instructor certificate and the same
                // related account. Each rule reports its own field below.
                string twice = fo.Fails("save", "PeopleEntity", fo.WriteFile("twice.xml", "<PeopleEntity><tblAccount><AccountID>1</AccountID></tblAccount>"
                    + "<tblPeopleToWorkDuty><PeopleWorkDutyID>-1</PeopleWorkDutyID><PeopleID>1</PeopleID><Year>" + Y + "</Year></tblPeopleToWorkDuty><tblPeopleToWorkDuty><PeopleWorkDutyID>-2</PeopleWorkDutyID><PeopleID>1</PeopleID><Year>" + Y + "</Year></tblPeopleToWorkDuty>"
                    + "<tblPeopleToTariff><PeopleToTariffID>-1</PeopleToTariffID><PeopleID>1</PeopleID><AirplaneID>1</AirplaneID><TariffCode>A</TariffCode></tblPeopleToTariff><tblPeopleToTariff><PeopleToTariffID>-2</PeopleToTariffID><PeopleID>1</PeopleID><AirplaneID>1</AirplaneID><TariffCode>A</TariffCode></tblPeopleToTariff>"
                    + "<tblPeopleToInstrCert><PeopleToInstrCertID>-1</PeopleToInstrCertID><PeopleID>1</PeopleID><InstrCertID>3</InstrCertID></tblPeopleToInstrCert><tblPeopleToInstrCert><PeopleToInstrCertID>-2</PeopleToInstrCertID><PeopleID>1</PeopleID><InstrCertID>3</InstrCertID></tblPeopleToInstrCert>"
                    + "<tblAccountsRelated><AccountsRelatedID>-1</AccountsRelatedID><MasterAccountID>1</MasterAccountID><AccountID>2</AccountID></tblAccountsRelated><tblAccountsRelated><AccountsRelatedID>-2</AccountsRelatedID><MasterAccountID>1</MasterAccountID><AccountID>2</AccountID></tblAccountsRelated></PeopleEntity>"));
                Assert.Contains("tblPeopleToWorkDuty.Year: Error: set unique name", twice);
                Assert.Contains("tblPeopleToTariff.AirplaneID: Individuální ceník zadaného letadla již přiřazen je!", twice);
                Assert.Contains("tblPeopleToInstrCert.InstrCertID: nestanovena", twice);
                Assert.Contains("tblAccountsRelated.AccountID: Požadovaný účet již v seznamu je zařazen", twice);

                // A new person with a first name but no LastName is refused with exit code 1, and
                // the error names that field.
                var bad = fo.Run("save", "PeopleEntity", fo.WriteFile("bad.xml", "<PeopleEntity><tblAccount><AccountID>-1</AccountID></tblAccount><tblPeople><PeopleID>-1</PeopleID><FirstName>Eva</FirstName></tblPeople></PeopleEntity>"));
                Assert.Equal(1, bad.ExitCode);
                Assert.Contains("tblPeople.LastName", bad.Err);
            }
        }

        [Fact]
        public void PersonCopyTakesTheAttachmentsOfTheOriginal()
        {
            using (var fo = new FoRunner())
            {
                // After start, OpenInProcess lets the test build a PeopleEntity in this process
                // and copy it with CopyEntity, without a job.
                Assert.Equal(0, fo.Run("start").ExitCode);
                fo.OpenInProcess();
                var person = new PeopleEntity();
                person.NewEntity();
                // Attaches the file just written under the name licence.pdf.
                person.TableAttachments.InsertNewRow("licence.pdf", fo.WriteFile("licence.pdf", "pdf"));
                var copy = (PeopleEntity)person.CopyEntity();
                // The copy holds the one attachment and the original still holds its own, so
                // copying leaves the source rows in place.
                Assert.Single(copy.TableAttachments.Rows.Cast<System.Data.DataRow>());
                Assert.Single(person.TableAttachments.Rows.Cast<System.Data.DataRow>());
            }
        }

        [Fact]
        public void OrganizationIsFoundByItsIco()
        {
            using (var fo = new FoRunner())
            {
                Assert.Equal(0, fo.Run("start").ExitCode);
                string id = Save(fo, "EntityOrganization", "<tblAccount><AccountID>-1</AccountID><AccountName>Servis</AccountName></tblAccount><tblOrganization><OrganizationID>-1</OrganizationID>"
                    + "<OrganizationName>Letecký servis</OrganizationName><ICO>12345678</ICO></tblOrganization>");
                Assert.Contains("<ICO>12345678</ICO>", fo.Ok("show", "EntityOrganization", id));
                // org-by-ico answers the account id of the organization with that ICO, and "0"
                // when no organization has it.
                Assert.Equal(id, fo.Ok("org-by-ico", "12345678"));
                Assert.Equal("0", fo.Ok("org-by-ico", "87654321"));
            }
        }

        [Fact]
        public void OtherAccountsTakeTheNextIndexOfTheirType()
        {
            using (var fo = new FoRunner())
            {
                Assert.Equal(0, fo.Run("start").ExitCode);
                // Before any account of type O exists, the next index offered is "001". Saving an
                // EntityOther takes it and the next offer is "002". Type A is counted apart, with
                // six digits, "000001".
                Assert.Equal("001", fo.Ok("account-new-index", "O"));
                string id = Save(fo, "EntityOther", "<tblAccount><AccountName>Pokladna</AccountName></tblAccount>");
                Assert.Equal("001", fo.Sql(Period, "SELECT Indx FROM tblAccount WHERE AccountID=" + id));
                Assert.Equal("002", fo.Ok("account-new-index", "O"));
                Assert.Equal("000001", fo.Ok("account-new-index", "A"));
            }
        }

        [Fact]
        public void StatementListsFlightIncomesWithTheSecondPilotsOwnTextAndRefusesADateOutOfPeriod()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                // Both reward shares of this flight go to account 1: PilotPriceShare 100 and
                // Pilot2PriceShare 50, each with reward account 1.
                Flight(fo, "M1", D("03-01"), 1, 60, 1, ", PilotPriceShare, PilotRewardAccountID, Pilot2PriceShare, Pilot2RewardAccountID", ", 100, 1, 50, 1");
                // The arguments are account 1, the range 01-01 to 12-31, and 03-02, the date for
                // the closing amount. Lines start with the flight's month/day, e.g. "03/01".
                string text = fo.Ok("account-statement", "1", D("01-01"), D("12-31"), D("03-02"));
                string pilot = text.Split('\n').Single(l => l.StartsWith("03/01") && l.Contains("\t100\t"));
                string pilot2 = text.Split('\n').Single(l => l.StartsWith("03/01") && l.Contains("\t50\t"));
                // The rows of the two shares end in different texts, so the second pilot's share
                // is described on its own.
                Assert.NotEqual(pilot.Split('\t').Last(), pilot2.Split('\t').Last());
                // 150 = 100 + 50, the sum of both shares; the closing line gives the same 150 as
                // the amount on 03-02.
                Assert.Contains("income 150", text);
                Assert.EndsWith("amount to " + D("03-02") + ": 150", text);
                // A range ending on 02-28 leaves out flight M1 of 03-01.
                Assert.DoesNotContain("\tM1\t", fo.Ok("account-statement", "1", D("01-01"), D("02-28")));

                // The closing date 07-01 lies after the range end 06-30, and the job refuses it
                // with exit code 1.
                var outside = fo.Run("account-statement", "1", D("01-01"), D("06-30"), D("07-01"));
                Assert.Equal(1, outside.ExitCode);
                Assert.Contains("Date is out of period!", outside.Err);
            }
        }

        [Fact]
        public void InitialAmountIsPostedAndAChangedOneReplacesIt()
        {
            using (var fo = new FoRunner())
            {
                Assert.Equal(0, fo.Run("start").ExitCode);
                string id = Save(fo, "EntityOther", "<tblAccount><AccountName>Banka</AccountName><AmountInitial>1000</AmountInitial></tblAccount>");
                // The balance line starts with the account id and 1000, the initial amount posted
                // when the account was saved.
                Assert.StartsWith(id + "\t1000", fo.Ok("account-balance", id));
                // Saving the same account with 400 replaces the 1000 rather than adding to it.
                Save(fo, "EntityOther", "<tblAccount><AccountID>" + id + "</AccountID><AmountInitial>400</AmountInitial></tblAccount>");
                Save(fo, "EntityOther", "<tblAccount><AccountName>Pokladna</AccountName><AmountInitial>-100</AmountInitial></tblAccount>");
                // Accounts are numbered in order, so the next account saved is id + 1. The balance
                // lists each account and then "all": 400 + (-100) = 300. Carriage returns are
                // dropped so the comparison holds whatever line ends the output uses.
                Assert.Equal(id + "\t400\n" + (int.Parse(id) + 1) + "\t-100\nall\t300", fo.Ok("account-balance", id, (int.Parse(id) + 1).ToString()).Replace("\r", ""));
            }
        }

        [Fact]
        public void InterestIsComputedAboveTheLimitsAndPostedAsInternalMoves()
        {
            using (var fo = new FoRunner())
            {
                Assert.Equal(0, fo.Run("start").ExitCode);
                string club = Save(fo, "EntityOther", "<tblAccount><AccountName>Klub</AccountName></tblAccount>");
                string saver = Save(fo, "EntityOther", "<tblAccount><AccountName>Střádal</AccountName><AmountInitial>700</AmountInitial></tblAccount>");
                string debtor = Save(fo, "EntityOther", "<tblAccount><AccountName>Dlužník</AccountName><AmountInitial>-500</AmountInitial></tblAccount>");
                // The arguments are from, to, two rates, the club account that takes the other
                // side of the moves, and the accounts to compute. A December of the previous year
                // lies outside the current period and is refused, and no interest record is left
                // behind.
                Assert.Contains("tblAccountInterest.DateFrom: Error: date from out of unit range", fo.Fails("account-interest", (Y - 1) + "-12-01", (Y - 1) + "-12-31", "24", "36.5", club, saver, debtor));
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblAccountInterest"));
                // February has 28 days. The figures fit yearly percentage rates of 24 on positive
                // and 36.5 on negative balances. The saver gets 700 × 24 % × 28 / 365 ≈ 12.9,
                // rounded to 13. The debtor is charged 500 × 36.5 % × 28 / 365 = 14.
                string text = fo.Ok("account-interest", D("02-01"), D("02-28"), "24", "36.5", club, saver, debtor);
                Assert.Contains(saver + "\tStřádal\t13\t0\t13", text);
                Assert.Contains(debtor + "\tDlužník\t0\t-14\t-14", text);
                // One internal move for each account that got interest, with the club on the other
                // side of both.
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblInternalMove"));
                // The club pays the saver 13 and takes the debtor's 14, ending at -13 + 14 = 1.
                // The saver reaches 700 + 13 = 713 and the debtor -500 - 14 = -514.
                Assert.Contains(club + "\t1", fo.Ok("account-balance", club, saver, debtor));
                Assert.Contains(saver + "\t713", fo.Ok("account-balance", saver));
                Assert.Contains(debtor + "\t-514", fo.Ok("account-balance", debtor));

                // With "1" first, interest record 1 is computed again at a doubled positive rate
                // of 48, which gives the saver 26.
                Assert.Contains(saver + "\tStřádal\t26\t0\t26", fo.Ok("account-interest", "1", D("02-01"), D("02-28"), "48", "36.5", saver, debtor));
                // The saver's 726 is 700 + 26, not 713 + 26, so the recomputation replaced the
                // earlier move. The club ends at -26 + 14 = -12.
                Assert.Equal(club + "\t-12\n" + saver + "\t726", string.Join("\n", fo.Ok("account-balance", club, saver).Split('\n').Take(2)));
                fo.Ok("delete", "EntityAccountInterest", "1");
                // Deleting the interest record takes its items with it.
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblAccountInterestItem"));

                // A May run for the club and the saver at a rate of 2 is followed by record 2
                // computed again for the saver and the debtor.
                fo.Ok("account-interest", D("05-01"), D("05-31"), "2", "36.5", club, saver);
                fo.Ok("account-interest", "2", D("05-01"), D("05-31"), "2", "36.5", saver, debtor);
                Assert.Contains(debtor + "\t-530", fo.Ok("account-balance", debtor));
            }
        }

        /// <summary>
        /// Adds two aggregates to airplane 1 through its account 2. Motor is due on 04-01 with 10
        /// warning days and a 365-day interval (DaysBI). Vrtule is due on 09-01 with 10 warning
        /// days and no interval.
        /// </summary>
        static void Aggregates(FoRunner fo)
        {
            Save(fo, "EntityAirplane", "<tblAccount><AccountID>2</AccountID></tblAccount>"
                + "<tblAirplaneToAggregate><AirplaneToAggregateID>-1</AirplaneToAggregateID><AirplaneID>1</AirplaneID><AggregateName>Motor</AggregateName><RestrictionDate>" + D("04-01") + "</RestrictionDate><DaysBefore>10</DaysBefore><DaysBI>365</DaysBI></tblAirplaneToAggregate>"
                + "<tblAirplaneToAggregate><AirplaneToAggregateID>-2</AirplaneToAggregateID><AirplaneID>1</AirplaneID><AggregateName>Vrtule</AggregateName><RestrictionDate>" + D("09-01") + "</RestrictionDate><DaysBefore>10</DaysBefore></tblAirplaneToAggregate>");
        }

        [Fact]
        public void LimitCheckMarksTheAggregateDueWithinItsWarningDays()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                Aggregates(fo);
                // Counts aggregates whose NextDateFirst equals their RestrictionDate; with only a
                // date limit set, that is where the stored next date lands.
                const string next = "SELECT COUNT(*) FROM tblAirplaneToAggregate WHERE NextDateFirst = RestrictionDate";
                // A flight saved through FO fills NextDateFirst on both aggregates of the
                // airplane.
                string flight = fo.Ok("save", "EntityMainBookRecord:EngineBook", fo.WriteFile("f.xml", "<F><tblEngineBook><AirplaneID>1</AirplaneID><AirplanePayAccountID>2</AirplanePayAccountID>"
                    + "<Pilot1AccountID>1</Pilot1AccountID><ATE>60</ATE><TakeoffCount>1</TakeoffCount><Price>0</Price></tblEngineBook></F>"));
                Assert.Equal(2L, fo.Sql(Period, next));
                // Clearing the column first shows that the delete below fills it again by itself.
                fo.Sql(Period, "UPDATE tblAirplaneToAggregate SET NextDateFirst=NULL");
                fo.Ok("delete", "EntityMainBookRecord:EngineBook", flight);
                Assert.Equal(2L, fo.Sql(Period, next));

                // On 03-25, Motor (due 04-01) is inside its 10 warning days, which begin on 03-22.
                // Vrtule (due 09-01) is not. Row 0 is the header and column 5 holds the flag. The
                // job also stores the flag, so exactly one row ends with IsExpired=1.
                string[] rows = fo.Ok("airplane-check", "2", D("03-25")).Split('\n');
                Assert.Contains("\tMotor\t", rows[1]);
                Assert.Equal("True", rows[1].Split('\t')[5]);
                Assert.Equal("False", rows[2].Split('\t')[5]);
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblAirplaneToAggregate WHERE IsExpired=1"));
                // Creates a profile through the user job, then edits its stored XML in FO_Support
                // to switch UseDaysBefore on with 180 days. The replace must match the profile's
                // exact text. With 180 days, Vrtule (due 09-01) also lies within warning range on
                // 03-25.
                fo.Ok("user", "profile", "1", "1029");
                fo.Sql("FO_Support", "UPDATE tblUserProfile SET ProfileData=replace(replace(ProfileData, '<UseDaysBefore>false', '<UseDaysBefore>true'), "
                    + "'<DaysBefore>0</DaysBefore><TakeoffsBefore>0</TakeoffsBefore><HoursBefore>0</HoursBefore><CyclesBefore>', '<DaysBefore>180</DaysBefore><TakeoffsBefore>0</TakeoffsBefore><HoursBefore>0</HoursBefore><CyclesBefore>')");
                Assert.Equal("True", fo.Ok("airplane-check", "2", D("03-25")).Split('\n')[2].Split('\t')[5]);

                // A second airplane, which becomes account 3 with AirplaneID 2, the numbers the
                // move below uses.
                Save(fo, "EntityAirplane", "<tblAccount><AccountID>-1</AccountID></tblAccount><tblAirplane><AirplaneID>-1</AirplaneID><RegistrationPrefix>OK</RegistrationPrefix><RegistrationSufix>XYZ</RegistrationSufix><AirplaneTypeID>1</AirplaneTypeID></tblAirplane>");
                fo.Sql(Period, "UPDATE tblAirplaneToAggregate SET RestrictionTakeoffs=1000 WHERE AggregateName='Vrtule'");
                // Two flights in SQL, 100 and 50 days back with 10 take-offs each, give Vrtule a
                // take-off history against its new limit of 1000.
                Flight(fo, "X1", DateTime.Today.AddDays(-100).ToString("yyyy-MM-dd"), 1, 60, 10);
                Flight(fo, "X2", DateTime.Today.AddDays(-50).ToString("yyyy-MM-dd"), 1, 60, 10);
                // A third flight saved through FO is then saved again with AirplaneID 2 and pay
                // account 3, which moves it to the other airplane.
                string moved = fo.Ok("save", "EntityMainBookRecord:EngineBook", fo.WriteFile("f.xml", "<F><tblEngineBook><AirplaneID>1</AirplaneID><AirplanePayAccountID>2</AirplanePayAccountID>"
                    + "<Pilot1AccountID>1</Pilot1AccountID><ATE>60</ATE><TakeoffCount>10</TakeoffCount><Price>0</Price></tblEngineBook></F>"));
                fo.Ok("save", "EntityMainBookRecord:EngineBook", fo.WriteFile("m.xml", "<F><tblEngineBook><RecordID>" + moved + "</RecordID><AirplaneID>2</AirplaneID><AirplanePayAccountID>3</AirplanePayAccountID></tblEngineBook></F>"));
                // After the move, Vrtule's take-off forecast is computed again. The comparison
                // with a DateTime holds only if the column comes back as a DateTime at midnight.
                Assert.Equal(DateTime.Today.AddDays(2500), fo.Sql(Period, "SELECT NextDateTakeoffs FROM tblAirplaneToAggregate WHERE AggregateName='Vrtule'"));
            }
        }

        [Fact]
        public void PerformedMaintenanceStartsTheNextIntervalAndAggregatesCopyToAnotherAirplane()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                Aggregates(fo);
                // Marks Motor (aggregate 1) as done on 03-26, after which it no longer appears
                // among the listed aggregates.
                string text = fo.Ok("aggregate-execute", "2", "1", D("03-26"));
                Assert.DoesNotContain("\t1\tMotor", text);
                // The old due date, 04-01, is kept as RestrictionDatePrev.
                Assert.Equal(D("04-01"), fo.Sql(Period, "SELECT substr(RestrictionDatePrev, 1, 10) FROM tblAirplaneToAggregate WHERE AggregateName='Motor'"));
                // The new due date counts the 365-day interval with the day of the work as its
                // first day, so it is 03-26 plus 364 days.
                Assert.Equal(new DateTime(Y, 3, 26).AddDays(364).ToString("yyyy-MM-dd"), fo.Sql(Period, "SELECT substr(RestrictionDate, 1, 10) FROM tblAirplaneToAggregate WHERE AggregateName='Motor'"));
                // The same row is updated; no second Motor row is added.
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblAirplaneToAggregate WHERE AggregateName='Motor'"));
                // Flights with Rin 0.5 and 0.25. With the RIN initial state of 10 linked to
                // Vrtule, the "keep" run shows 10 + 0.5 + 0.25 = 10.75 in column 9 and True in
                // column 6.
                Flight(fo, "M1", D("03-01"), 1, 60, 1, ", Rin", ", 0.5");
                Flight(fo, "M2", D("03-05"), 1, 90, 2, ", Rin", ", 0.25");
                fo.Sql(Period, "INSERT INTO tblAirplaneInitialState(AirplaneID, InitialStateName, AirplaneInitialStateTypeID, AirplaneInitialStateKindID, StartDate, RinCount, RinCountCorrection, [Order]) "
                    + "VALUES (1, 'RIN', 3, 6, '" + D("01-01") + " 00:00:00', 10, 0, 1)");
                fo.Sql(Period, "UPDATE tblAirplaneToAggregate SET RinInitialStateID=(SELECT MAX(AirplaneInitialStateID) FROM tblAirplaneInitialState) WHERE AggregateName='Vrtule'");
                string kept = fo.Ok("aggregate-execute", "2", "2", D("03-26"), "keep").Split('\n').Single(l => l.StartsWith("2\tVrtule"));
                Assert.Equal("True", kept.Split('\t')[6]);
                Assert.Equal("10.75", kept.Split('\t')[9]);
                // An unknown aggregate id answers "No aggregate 99." on the error output.
                Assert.Equal("No aggregate 99.", fo.Run("aggregate-execute", "2", "99", D("03-26")).Err.Trim());

                string other = Save(fo, "EntityAirplane", "<tblAccount><AccountID>-1</AccountID></tblAccount><tblAirplane><AirplaneID>-1</AirplaneID><RegistrationPrefix>OK</RegistrationPrefix><RegistrationSufix>XYZ</RegistrationSufix><AirplaneTypeID>1</AirplaneTypeID></tblAirplane>");
                // Copies the aggregates of airplane account 2 onto the new airplane, whose account
                // id comes first. Both copies arrive on AirplaneID 2 as not done.
                fo.Ok("aggregate-copy", other, "2");
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblAirplaneToAggregate WHERE AirplaneID=2 AND IsDone=0"));
                // Account 1 is a person, not an airplane, so it is refused as a target.
                Assert.Equal("No EntityAirplane 1.", fo.Fails("aggregate-copy", "1", "2"));

                // Sets hours at 6000 and take-offs at 800 on 01-01. This is the second initial
                // state of the test, id 2, which the aggregate saved next names for both counts.
                fo.Sql(Period, "INSERT INTO tblAirplaneInitialState(AirplaneID, InitialStateName, AirplaneInitialStateTypeID, AirplaneInitialStateKindID, StartDate, HoursCount, HoursCountCorrection, TakeoffCount, TakeoffCountCorrection, [Order]) "
                    + "VALUES (1, 'Drak', 1, 1, '" + D("01-01") + " 00:00:00', 6000, 0, 800, 0, 2)");
                Save(fo, "EntityAirplane", "<tblAccount><AccountID>2</AccountID></tblAccount><tblAirplaneToAggregate><AirplaneToAggregateID>-1</AirplaneToAggregateID><AirplaneID>1</AirplaneID><AggregateName>Drak</AggregateName>"
                    + "<HoursInitStateID>2</HoursInitStateID><TakeoffsInitStateID>2</TakeoffsInitStateID><RestrictionHours>6300</RestrictionHours><HoursBI>50</HoursBI><RestrictionTakeoffs>900</RestrictionTakeoffs><TakeoffsBI>100</TakeoffsBI></tblAirplaneToAggregate>");
                fo.Ok("aggregate-execute", "2", fo.Sql(Period, "SELECT AirplaneToAggregateID FROM tblAirplaneToAggregate WHERE AggregateName='Drak'").ToString(), D("03-26"));
                // The figures fit the current counts plus the intervals. Hours: 6000 + 60 + 90
                // flight minutes = 6150, plus 50 × 60 = 3000, gives 9150. Take-offs: 800 + 1 + 2 =
                // 803, plus 100, gives 903.
                Assert.Equal("9150 903", fo.Sql(Period, "SELECT RestrictionHours || ' ' || RestrictionTakeoffs FROM tblAirplaneToAggregate WHERE AggregateName='Drak'"));
            }
        }

        [Fact]
        public void AggregateBooksRunHobbsTotalsFromTheHobbsCorrection()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                // Two flights with Hobbs readings of 1 and 1.5 and one cycle each.
                Flight(fo, "M1", D("03-01"), 1, 60, 1, ", Hobbs, Cycles", ", 1, 1");
                Flight(fo, "M2", D("03-05"), 1, 90, 2, ", Hobbs, Cycles", ", 1.5, 1");
                // Cycles start at 10 on 01-01, which the propeller book counts from.
                fo.Sql(Period, "INSERT INTO tblAirplaneInitialState(AirplaneID, InitialStateName, AirplaneInitialStateTypeID, AirplaneInitialStateKindID, StartDate, CyclesCount, CyclesCountCorrection, [Order]) "
                    + "VALUES (1, 'Vrtule', 5, 3, '" + D("01-01") + " 00:00:00', 10, 0, 1)");
                // The Motor initial state is saved through FO with HobbsCount 100 and a correction
                // of 5, so the Hobbs totals start at 105.
                Save(fo, "EntityAirplane", "<tblAccount><AccountID>2</AccountID></tblAccount><tblAirplaneInitialState><AirplaneInitialStateID>-1</AirplaneInitialStateID><AirplaneID>1</AirplaneID>"
                    + "<InitialStateName>Motor</InitialStateName><AirplaneInitialStateTypeID>3</AirplaneInitialStateTypeID><AirplaneInitialStateKindID>5</AirplaneInitialStateKindID><StartDate>" + D("01-01")
                    + "</StartDate><HobbsCount>100</HobbsCount><HobbsCountCorrection>5</HobbsCountCorrection><TachCountCorrection>50</TachCountCorrection></tblAirplaneInitialState>");
                foreach (string book in new[] { "engine", "propeller", "complete", "airframe" })
                {
                    // Every book answers a header and three rows. Columns are found by their
                    // header name, not by position.
                    string[] lines = fo.Ok("aggregate-book", book, "2").Split('\n');
                    int hobbs = Array.IndexOf(lines[0].Trim().Split('\t'), "TotalHOBBS");
                    Assert.Equal(4, lines.Length);
                    // Engine Hobbs totals run 105, then 105 + 1 = 106, then 106 + 1.5 = 107.5.
                    // Propeller cycles run 10, 11, 12.
                    if (book == "engine")
                        Assert.Equal(new[] { "105", "106", "107.5" }, lines.Skip(1).Select(l => l.Split('\t')[hobbs]));
                    if (book == "propeller")
                        Assert.Equal(new[] { "10", "11", "12" }, lines.Skip(1).Select(l => l.Split('\t')[Array.IndexOf(lines[0].Trim().Split('\t'), "TotalCycles")]));
                }
                // An unknown book name ends with exit code 1.
                Assert.Equal(1, fo.Run("aggregate-book", "wing", "2").ExitCode);
            }
        }

        [Fact]
        public void LogBookRunsTotalsOverTheFlights()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                Flight(fo, "M1", D("03-01"), 1, 60, 1);
                Flight(fo, "M2", D("03-05"), 1, 90, 2);
                foreach (string mode in new[] { "plain", "cumulate" })
                {
                    string[] lines = fo.Ok("airplane-logbook", "2", mode).Split('\n');
                    Assert.Equal("OK-ABC", lines[0].Trim());
                    string[] head = lines[1].Split('\t');
                    Assert.Equal("2", lines[3].Split('\t')[Array.IndexOf(head, "TotalHours")]);
                    Assert.Equal("30", lines[3].Split('\t')[Array.IndexOf(head, "TotalMinutes")]);
                    Assert.Equal("3", lines[3].Split('\t')[Array.IndexOf(head, "TotalTOs")]);
                }
                // A flight whose TakeoffCount is NULL leaves the running total at 3. The engine
                // aggregate book also still runs with such a flight.
                Flight(fo, "M3", D("03-07"), 1, 30, 0);
                fo.Sql(Period, "UPDATE tblEngineBook SET TakeoffCount=NULL WHERE DocNumber='M3'");
                string[] book = fo.Ok("airplane-logbook", "2").Split('\n');
                Assert.Equal("3", book[4].Split('\t')[Array.IndexOf(book[1].Split('\t'), "TotalTOs")]);
                fo.Ok("aggregate-book", "engine", "2");
            }
        }

        [Fact]
        public void TechnicalLogBookListsTheFlightsWithTheirDefects()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                Flight(fo, "M1", D("03-01"), 1, 60, 1);
                // The leg ties technical log book 5 to the flight through its doc number 'M1', and
                // the defect sits on leg 1; the listing has three lines in all.
                fo.Sql(Period, "INSERT INTO tblTechnicalLogBookLeg(TechnicalLogBookID, OrderNumber, BookNumber) VALUES (5, 1, 'M1')");
                fo.Sql(Period, "INSERT INTO tblTechnicalLogBookDefect(TechnicalLogBookID, LegNumber, RestrictionName) VALUES (5, 1, 'Prasklé sklo')");
                string text = fo.Ok("airplane-tlb", "2");
                Assert.Contains("Prasklé sklo", text);
                Assert.Equal(3, text.Split('\n').Length);
            }
        }

        [Fact]
        public void PreFlightCheckRefusesAnExpiredLicenceQualificationAndTooLowABalance()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                // The person now has 4000 on the account, pays for flights and flies on tariff A.
                Save(fo, "PeopleEntity", "<tblAccount><AccountID>1</AccountID><AmountInitial>4000</AmountInitial><PayForFlights>1</PayForFlights></tblAccount><tblPeople><PeopleID>1</PeopleID><TariffCode>A</TariffCode></tblPeople>");
                // The arguments are account, date, AirplaneID, minutes and take-offs. 60 minutes
                // at 3000 per hour cost 3000, within the 4000; 120 minutes cost 6000 and are not
                // covered.
                Assert.Equal("qualifications True, funds True", fo.Ok("pilot-check", "1", D("03-01"), "1", "60", "1"));
                Assert.Equal("qualifications True, funds False", fo.Ok("pilot-check", "1", D("03-01"), "1", "120", "1"));
                string sponsor = Save(fo, "EntityOther", "<tblAccount><AccountName>Sponzor</AccountName><AmountInitial>1000</AmountInitial></tblAccount>");
                // Tariff B on the airplane costs 0 per hour. The person gets two individual
                // tariffs: A paid from the own account up to 12-31, and B paid from the sponsor.
                // With these, the 120 minutes that failed above pass.
                fo.Sql(Period, "INSERT INTO tblAirplaneToTariff(AirplaneID, TariffCode, PerHour) VALUES (1, 'B', 0)");
                fo.Sql(Period, "INSERT INTO tblPeopleToTariff(PeopleID, AirplaneID, TariffCode, PaymentAccountID, DateLimit) VALUES (1, 1, 'A', 1, '" + D("12-31") + " 00:00:00')");
                fo.Sql(Period, "INSERT INTO tblPeopleToTariff(PeopleID, AirplaneID, TariffCode, PaymentAccountID) VALUES (1, 1, 'B', " + sponsor + ")");
                Assert.Equal("qualifications True, funds True", fo.Ok("pilot-check", "1", D("03-01"), "1", "120", "1"));
                // A time-restricted qualification valid only to 02-01 has lapsed by 03-01, so
                // account 1 fails. Account 2, the airplane, has no such record and passes.
                fo.Sql(Period, "INSERT INTO tblPeopleToLicenceType(PeopleToLicenceTypeID, PeopleID, LicenceTypeID) VALUES (1, 1, 1)");
                fo.Sql(Period, "INSERT INTO tblPeopleLicenceToQualification(PeopleToLicenceTypeID, QualificationTypeID, ValidTo, IsTimeRestricted, IsWarning) VALUES (1, 1, '" + D("02-01") + " 00:00:00', 1, 1)");
                Assert.StartsWith("qualifications False", fo.Ok("pilot-check", "1", D("03-01")));
                Assert.StartsWith("qualifications True", fo.Ok("pilot-check", "2", D("03-01")));
            }
        }

        [Fact]
        public void PriceListAndFuelChargeOnlyOnTariffsThatUseIt()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                // Tariff B does not use the fuel charge, so it gets none below.
                fo.Sql(Period, "INSERT INTO tblTariff(Code, Name, UseFuelCharge) VALUES ('B', 'Cizí', 0)");
                fo.Sql(Period, "INSERT INTO tblAirplaneToTariff(AirplaneID, TariffCode, PerHour) VALUES (1, 'B', 4000)");
                // airplane-prices takes the AirplaneID; each line starts with a tariff code and
                // carries that tariff's PerHour.
                string prices = fo.Ok("airplane-prices", "1");
                Assert.Contains("3000", prices.Split('\n').Single(l => l.StartsWith("A\t")));
                Assert.Contains("4000", prices.Split('\n').Single(l => l.StartsWith("B\t")));
                // fuel-charge takes the airplane's account and a fuel price. Tariff A gets 30
                // (FuelConsumption from Base) × 40 = 1200 per hour; tariff B gets 0.
                fo.Ok("fuel-charge", "2", "40");
                Assert.Equal(1200.0, fo.Sql(Period, "SELECT FuelChargePerHour FROM tblAirplaneToTariff WHERE TariffCode='A'"));
                Assert.Equal(0.0, fo.Sql(Period, "SELECT FuelChargePerHour FROM tblAirplaneToTariff WHERE TariffCode='B'"));
                // "include" folds the charge into the hourly price: 3000 + 1200 = 4200, and the
                // charge becomes 0.
                fo.Ok("fuel-charge", "2", "include");
                Assert.Equal("4200.0 0.0", fo.Sql(Period, "SELECT PerHour || ' ' || FuelChargePerHour FROM tblAirplaneToTariff WHERE TariffCode='A'"));
                // A row whose tariff X has no tblTariff row stops the job with this message,
                // spelled as FO writes it.
                fo.Sql(Period, "INSERT INTO tblAirplaneToTariff(AirplaneID, TariffCode) VALUES (1, 'X')");
                Assert.Contains("Tarrif not found", fo.Run("fuel-charge", "2", "40").Err);
            }
        }

        [Fact]
        public void OnlineChangesTellTheNewBalanceAndTheAirplanesRinFromItsOwnColumns()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                // An organization that provides CAMO data is set on the airplane, so the
                // airplane's changes are reported as well.
                string camo = Save(fo, "EntityOrganization", "<tblAccount><AccountID>-1</AccountID></tblAccount><tblOrganization><OrganizationID>-1</OrganizationID><OrganizationName>CAMO</OrganizationName><ProvideCamoData>true</ProvideCamoData></tblOrganization>");
                fo.Sql(Period, "UPDATE tblAirplane SET CamoOrgID=" + camo);
                Flight(fo, "M1", D("03-01"), 1, 60, 1, ", Hobbs, Rin", ", 1, 0.5");
                // The first call takes in the current state; only what changes after it is
                // reported.
                fo.Ok("foo-changes");
                fo.Sql(Period, "UPDATE tblAccount SET AmountActual=150 WHERE AccountID=1");
                Flight(fo, "M2", D("03-05"), 1, 90, 2, ", Hobbs, Rin", ", 1.5, 0.25");
                // Between the calls the balance became 150 and flight M2 was added. The report
                // gives the amount with a decimal comma and the airplane's totals: minutes 60 ->
                // 60 + 90 = 150, take-offs 1 -> 3, RIN 0.5 -> 0.5 + 0.25 = 0.75.
                string text = fo.Ok("foo-changes");
                Assert.Contains("account 1", text);
                Assert.Contains("150,00", text);
                Assert.Contains("account 1\nFlight Office ONLINE: Změna stavu konta Novák Jan\n", text);
                Assert.Contains("airplane OK-ABC flight time 60 -> 150, take-offs 1 -> 3, RIN 0.5 -> 0.75", text);
                // Nothing changed since the previous call, so the answer is empty.
                Assert.Equal("", fo.Ok("foo-changes"));
                Save(fo, "EntityFooMessage", "<tblFooMessage><FooMessageID>-1</FooMessageID><Subject>Schůze</Subject><MessageDate>" + D("03-01") + "</MessageDate><IsPublic>true</IsPublic><IsChangeForFoo>true</IsChangeForFoo></tblFooMessage>");
                fo.Ok("settings", "OrganizationName", "Aeroklub");
                string notice = fo.Ok("foo-changes");
                Assert.StartsWith("messages\nFlight Office ONLINE: Změna informací provozovatele Aeroklub\nNa webu", notice);
                Assert.Contains("Schůze (http://127.0.0.1:8765/web#M_1)", notice);
            }
        }

        /// <summary>
        /// The serialized form of a flight-flags rule. xsi:type selects
        /// QualificationRRCheckerParamFlightFlags, and the rule asks for at least 3 landings within
        /// the last 90 days, joined with OR.
        /// </summary>
        const string LandingsRule = "<QualificationRRCheckerParam xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:type=\"QualificationRRCheckerParamFlightFlags\">"
            + "<CheckerKey>flightFlagsChecker</CheckerKey><OperatorKey>OR</OperatorKey><DaysCount>90</DaysCount><MinLandingsCount>3</MinLandingsCount><UseLandingsCount>true</UseLandingsCount></QualificationRRCheckerParam>";

        [Fact]
        public void QualificationNeedsItsLandingsInTheWindowAndItsDate()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                fo.Sql(Period, "INSERT INTO tblQualificationType(QualificationTypeID, Name, IsTimeRestricted, IsRightRestricted, RightRestrictionDefinition) VALUES (1, 'SEP', 1, 1, '" + LandingsRule + "')");
                // Flights on 03-01 (1 take-off) and 03-05 (2 take-offs), 3 in all.
                Flight(fo, "M1", D("03-01"), 1, 60, 1);
                Flight(fo, "M2", D("03-05"), 1, 90, 2);
                Save(fo, "PeopleEntity", "<tblAccount><AccountID>1</AccountID></tblAccount><tblPeopleToExpertness><PeopleToExpertnessID>-1</PeopleToExpertnessID><PeopleID>1</PeopleID>"
                    + "<QualificationTypeID>1</QualificationTypeID><ValidTo>" + D("12-31") + "</ValidTo></tblPeopleToExpertness>");
                // On 04-01 both flights lie within the 90 days. By 07-15 both are more than 90
                // days back (03-05 + 90 days = 06-03), so 3 landings are missing. On 12-31, the
                // ValidTo date itself, both flags read True.
                Assert.Contains("\tFalse\tFalse\t<html>Podmínka je platná do", fo.Ok("qual-check", "1", D("04-01")));
                Assert.Contains("\tFalse\tTrue\tChybí přistání: <b>3</b>.", fo.Ok("qual-check", "1", D("07-15")));
                Assert.Contains("\tTrue\tTrue\t", fo.Ok("qual-check", "1", D("12-31")));
                // Type 2 has a time limit but no rule, so its line ends after the two False flags
                // with no text.
                fo.Sql(Period, "INSERT INTO tblQualificationType(QualificationTypeID, Name, IsTimeRestricted, IsRightRestricted) VALUES (2, 'Bez pravidla', 1, 0)");
                fo.Sql(Period, "INSERT INTO tblPeopleToExpertness(PeopleID, QualificationTypeID, ValidTo, IsTimeRestricted) VALUES (1, 2, '" + D("12-31") + " 00:00:00', 1)");
                Assert.Equal("2\t" + D("12-31") + "\tFalse\tFalse", fo.Ok("qual-check", "1", D("04-01")).Split('\n').Single(l => l.StartsWith("2\t")).TrimEnd());
            }
        }

        [Fact]
        public void CompoundRuleKeepsItsSubRulesWhenClonedAndLeavesTheSharedEmptyResultAlone()
        {
            var compound = new QualificationRRCheckerParamCompound { Operator = QualificationRRLogicOperator.And };
            compound.Params.Add(new QualificationRRCheckerParamFlightFlags { DaysCount = 90, UseLandingsCount = true, MinLandingsCount = 3 });
            compound.Params.Add(new QualificationRRCheckerParam { CheckerKey = "unknown", Operator = QualificationRRLogicOperator.And });
            // Clone makes new sub-rule objects with the same values and keeps the AND operator.
            var clone = Assert.IsType<QualificationRRCheckerParamCompound>(compound.Clone());
            Assert.Equal(2, clone.Params.Count);
            Assert.Equal(90, Assert.IsType<QualificationRRCheckerParamFlightFlags>(clone.Params[0]).DaysCount);
            Assert.NotSame(compound.Params[0], clone.Params[0]);
            Assert.Equal("AND", clone.OperatorKey);

            // The unknown key gives an empty result. Setting its Operator must leave the shared
            // QualificationRRCheckerResult.Empty unchanged: still OR and still valid.
            var empty = QualificationRightRestrictionChecker.GetChecker(compound.Params[1]).Check(1, DateTime.Today, null);
            empty.Operator = QualificationRRLogicOperator.And;
            Assert.NotSame(empty, QualificationRRCheckerResult.Empty);
            Assert.Equal("OR", QualificationRRCheckerResult.Empty.Operator.SQLOperator);
            Assert.True(QualificationRRCheckerResult.Empty.IsValid);
        }

        [Fact]
        public void QualificationTextsTakeWhatTheirCallersPass()
        {
            // The texts are built from the values set here: 2 missing landings and a
            // MissingFlightTime of 90.
            var missing = new QualificationRRCheckerResultLandingsCount { IsValid = false, MissingLandingsCount = 2, MissingFlightTime = 90 };
            string text = missing.ToHtmlDetailed(false);
            Assert.Contains("Chybí přistání: <b>2</b>.", text);
            Assert.Contains("Chybí doba letu: <b>", text);
            Assert.Equal("Podmínka je platná.", new QualificationRRCheckerResultLandingsCount { IsValid = true }.ToHtmlDetailed(false));
            // The rule's own description starts with its DaysCount of 90.
            Assert.StartsWith("Za posledních <b>90</b> dní:", new QualificationRRCheckerParamFlightFlags { DaysCount = 90 }.ToHtmlString());
        }

        [Fact]
        public void BulkProlongMovesOnlyTheChosenPeople()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                Person(fo, "Eva", "Malá", "eva@example.cz");
                // Qualification 4 is given to both people and qualification 5 to the second person
                // only, all valid to 05-01.
                fo.Sql(Period, "INSERT INTO tblPeopleToExpertness(PeopleID, QualificationTypeID, ValidTo) VALUES (1, 4, '" + D("05-01") + " 00:00:00')");
                fo.Sql(Period, "INSERT INTO tblPeopleToExpertness(PeopleID, QualificationTypeID, ValidTo) VALUES (2, 4, '" + D("05-01") + " 00:00:00')");
                fo.Sql(Period, "INSERT INTO tblPeopleToExpertness(PeopleID, QualificationTypeID, ValidTo) VALUES (2, 5, '" + D("05-01") + " 00:00:00')");
                // Prolongs qualification 4 to 05-01 of next year for PeopleID 2 only. The first
                // person's qualification 4 and the second person's qualification 5 keep 05-01.
                fo.Ok("qual-prolong", "4", (Y + 1) + "-05-01", "2");
                Assert.Equal(D("05-01"), fo.Sql(Period, "SELECT substr(ValidTo, 1, 10) FROM tblPeopleToExpertness WHERE PeopleID=1"));
                Assert.Equal((Y + 1) + "-05-01", fo.Sql(Period, "SELECT substr(ValidTo, 1, 10) FROM tblPeopleToExpertness WHERE PeopleID=2 AND QualificationTypeID=4"));
                Assert.Equal(D("05-01"), fo.Sql(Period, "SELECT substr(ValidTo, 1, 10) FROM tblPeopleToExpertness WHERE QualificationTypeID=5"));
            }
        }

        [Fact]
        public void PilotLogBookListsThePilotsFlightsWithTheirSummary()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                Person(fo, "Eva", "Malá", "eva@example.cz");
                Flight(fo, "M1", D("03-01"), 1, 60, 1);
                // M2 is flown by account 3, the second person, so the first person's book holds
                // only M1.
                Flight(fo, "M2", D("03-05"), 3, 90, 2);
                string[] lines = fo.Ok("pilot-logbook", "airplane", "1").Split('\n');
                Assert.Equal(4, lines.Length);
                Assert.Contains("\tM1\t", lines[1]);
                string[] head = lines[2].Split('\t');
                Assert.Equal("60", lines[3].Split('\t')[Array.IndexOf(head, "SumHours")]);
                // With TmgToGldLogbook on, the engine flight enters this person's glider book only
                // when its kind has CategoryID 2. With 1 the book has two lines; with 2 the 60
                // minutes appear.
                fo.Sql(Period, "UPDATE tblPeople SET TmgToGldLogbook=1 WHERE AccountID=1");
                fo.Sql(Period, "UPDATE tblAirplaneKind SET CategoryID=1");
                fo.Sql(Period, "UPDATE tblEngineBook SET PilotMode=0");
                Assert.Equal(2, fo.Ok("pilot-logbook", "glider", "1").Split('\n').Length);
                fo.Sql(Period, "UPDATE tblAirplaneKind SET CategoryID=2");
                lines = fo.Ok("pilot-logbook", "glider", "1").Split('\n');
                Assert.Equal("60", lines[3].Split('\t')[Array.IndexOf(lines[2].Split('\t'), "SumHours")]);
                // An unknown book kind ends with exit code 1.
                Assert.Equal(1, fo.Run("pilot-logbook", "unknown", "1").ExitCode);
            }
        }

        [Fact]
        public void FlightTimeSummarySumsByKindAndTypeAndStoredTotalsFollowSavedFlights()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                Flight(fo, "M1", D("03-01"), 1, 60, 1);
                Flight(fo, "M2", D("03-05"), 1, 90, 2);
                // The SQL-inserted flights sum to 60 + 90 = 150 minutes and 1 + 2 = 3 take-offs in
                // the first table, and to 150 as TotalTime in the second.
                string[] lines = fo.Ok("flight-summary", "1").Split('\n');
                string[] head = lines[0].Split('\t');
                Assert.Equal("150", lines[1].Split('\t')[Array.IndexOf(head, "SumHours")]);
                Assert.Equal("3", lines[1].Split('\t')[Array.IndexOf(head, "SumTOs")]);
                Assert.Equal("150", lines[3].Split('\t')[Array.IndexOf(lines[2].Split('\t'), "TotalTime")]);

                string flight = "<F><tblEngineBook><AirplaneID>1</AirplaneID><AirplanePayAccountID>2</AirplanePayAccountID><Pilot1AccountID>1</Pilot1AccountID>"
                    + "<ATE>{0}</ATE><TakeoffCount>{1}</TakeoffCount><Price>0</Price></tblEngineBook></F>";
                // The stored totals count only the two flights saved through FO here, 150 and 3,
                // not the ones inserted in SQL above. After the first is deleted, 90 and 2 remain.
                // CAST gives an integer text such as "150".
                string first = fo.Ok("save", "EntityMainBookRecord:EngineBook", fo.WriteFile("f1.xml", string.Format(flight, 60, 1)));
                fo.Ok("save", "EntityMainBookRecord:EngineBook", fo.WriteFile("f2.xml", string.Format(flight, 90, 2)));
                const string stored = "SELECT CAST(SoloHours AS INTEGER) || ' ' || SoloTOs FROM tblAccountToFlightTimeByKind WHERE AccountID=1";
                Assert.Equal("150 3", fo.Sql(Period, stored));
                fo.Ok("delete", "EntityMainBookRecord:EngineBook", first);
                Assert.Equal("90 2", fo.Sql(Period, stored));
            }
        }

        [Fact]
        public void ParaLogBookNumbersTheJumpsAndSumsTheFreeFall()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                // With no jumps, the book is only its header line.
                Assert.Single(fo.Ok("para-logbook", "1").Split('\n'));
                fo.Sql(Period, "INSERT INTO tblParaBook(RecordID, DocNumber, FlightDate, AirplaneID, ATD) VALUES (1, 'P1', '" + D("04-01") + " 00:00:00', 1, '" + D("04-01") + " 10:00:00')");
                fo.Sql(Period, "INSERT INTO tblParaBook(RecordID, DocNumber, FlightDate, AirplaneID, ATD) VALUES (2, 'P2', '" + D("04-02") + " 00:00:00', 1, '" + D("04-02") + " 10:00:00')");
                // Two jumps of account 1 with 10 and 50 seconds of free fall. They are numbered 1
                // and 2, and the sum on the second row is 10 + 50 = 60.
                fo.Sql(Period, "INSERT INTO tblParaBookJump(ParaBookRecordID, ParachutistAccountID, DropHeight, FreeFallSeconds) VALUES (1, 1, 1200, 10)");
                fo.Sql(Period, "INSERT INTO tblParaBookJump(ParaBookRecordID, ParachutistAccountID, DropHeight, FreeFallSeconds) VALUES (2, 1, 4000, 50)");
                string[] lines = fo.Ok("para-logbook", "1").Split('\n');
                string[] head = lines[0].Split('\t');
                Assert.Equal(new[] { "1", "2" }, lines.Skip(1).Select(l => l.Split('\t')[Array.IndexOf(head, "OrderNumber")]));
                Assert.Equal("60", lines[2].Split('\t')[Array.IndexOf(head, "FreeFallSecondsSum")].Trim());
            }
        }

        [Fact]
        public void GdprErasesAPersonAndAnOrganizationAndSavesThem()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                Flight(fo, "M1", D("03-01"), 1, 60, 1);
                string org = Save(fo, "EntityOrganization", "<tblAccount><AccountID>-1</AccountID></tblAccount><tblOrganization><OrganizationID>-1</OrganizationID><OrganizationName>Servis</OrganizationName><ICO>123</ICO></tblOrganization>");
                // The person's last name and the organization's name become XXXX, and email and
                // ICO become NULL. The pilot name written on the flight is overwritten too.
                fo.Ok("gdpr", "person", "1");
                fo.Ok("gdpr", "org", org);
                Assert.Equal("XXXX", fo.Sql(Period, "SELECT LastName FROM tblPeople WHERE AccountID=1"));
                Assert.Equal(DBNull.Value, fo.Sql(Period, "SELECT Email FROM tblPeople WHERE AccountID=1"));
                Assert.Equal("XXXX", fo.Sql(Period, "SELECT OrganizationName FROM tblOrganization"));
                Assert.Equal(DBNull.Value, fo.Sql(Period, "SELECT ICO FROM tblOrganization"));
                Assert.Equal("XXXX", fo.Sql(Period, "SELECT Pilot1Name FROM tblEngineBook"));
            }
        }

        [Fact]
        public void WorkDutyYearIsCreatedOnceFromTheMemberTariff()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                // With no member tariff on the person, the job fails with exit code 1.
                Assert.Equal(1, fo.Run("work-duty", "1", Y.ToString()).ExitCode);
                fo.Sql(Period, "INSERT INTO tblMemberTariff(Code, Name, VoluntaryDutyAnnual) VALUES ('M', 'Člen', 10)");
                fo.Sql(Period, "UPDATE tblPeople SET MemberTariffCode='M'");
                // Member tariff M asks 10 voluntary hours a year; the first row after the header
                // starts with the year, 10 and 0.
                Assert.StartsWith(Y + "\t10\t0", fo.Ok("work-duty", "1", Y.ToString()).Split('\n')[1]);
                // A second call for the same year adds no row.
                fo.Ok("work-duty", "1", Y.ToString());
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblPeopleToWorkDuty"));
                // A fourth argument sets the hours, here 12.
                Assert.StartsWith(Y + "\t12\t", fo.Ok("work-duty", "1", Y.ToString(), "12").Split('\n')[1]);
                // Once the period is closed with unified calculation on, changing the hours to 14
                // is refused.
                fo.Ok("wa-param", "current", "UnifiedCalculation=true");
                fo.Ok("wa-close");
                Assert.Equal("tblPeopleToWorkDuty.Year: Uzavřené období nelze otevřít nebo změnit.", fo.Fails("work-duty", "1", Y.ToString(), "14"));
            }
        }

        [Fact]
        public void MemberAndAddressListsHoldTheChosenPeople()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                string eva = Person(fo, "Eva", "Malá", "eva@example.cz", "<City>Brno</City>");
                Person(fo, "Petr", "Velký", "petr@example.cz");
                // A work-duty row of the previous year for the second person.
                fo.Sql(Period, "INSERT INTO tblPeopleToWorkDuty(PeopleID, Year, VoluntaryHours) SELECT PeopleID, " + (Y - 1) + ", 10 FROM tblPeople WHERE AccountID=" + eva);
                // The member list for the current year answers three lines and includes the second
                // person.
                string members = fo.Ok("member-list", Y.ToString(), "1", eva);
                Assert.Equal(3, members.Split('\n').Length);
                Assert.Contains("\tMalá\t", members);
                // The address list holds only the account asked for: id, first name, last name, an
                // empty column, then the city.
                string addresses = fo.Ok("address-list", eva);
                Assert.Contains(eva + "\tEva\tMalá\t\tBrno", addresses);
                Assert.DoesNotContain("Velký", addresses);
            }
        }

        [Fact]
        public void WebAccessIsGrantedAndWithdrawnAndLoginNamesFromTheEmailsStandTwice()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                // The second person is given the same email as the first.
                string eva = Person(fo, "Eva", "Malá", "jan@example.cz");
                // Before any grant no login name stands twice, so only the header comes back.
                Assert.Equal("FooLoginName\tPocet", fo.Ok("foo-access", "email", "1", eva));
                // Granting to both sets each login name from the email. The shared address now
                // stands twice (Pocet 2), and the second person has it with access on.
                Assert.Equal("FooLoginName\tPocet\njan@example.cz\t2", fo.Ok("foo-access", "grant", "1", eva));
                Assert.Equal("jan@example.cz 1", fo.Sql(Period, "SELECT FooLoginName || ' ' || IsFooAccess FROM tblPeople WHERE AccountID=" + eva));
                // Withdrawing turns the second person's access off, and the duplicate list is
                // empty again.
                Assert.Equal("FooLoginName\tPocet", fo.Ok("foo-access", "withdraw", eva));
                Assert.Equal(false, fo.Sql(Period, "SELECT IsFooAccess FROM tblPeople WHERE AccountID=" + eva));
            }
        }

        [Fact]
        public void EmailListsOfAccountsAndOfTheAirplanesOrganizations()
        {
            using (var fo = new FoRunner())
            {
                Base(fo);
                string eva = Person(fo, "Eva", "Malá", "eva@example.cz");
                string org = Save(fo, "EntityOrganization", "<tblAccount><AccountID>-1</AccountID></tblAccount><tblOrganization><OrganizationID>-1</OrganizationID><OrganizationName>Servis</OrganizationName><Email>servis@example.cz</Email></tblOrganization>");
                // Each line gives an account id and that account's email.
                string emails = fo.Ok("account-emails", "1", eva);
                Assert.Contains("jan@example.cz", emails);
                Assert.Contains(eva + "\teva@example.cz", emails);
                // camo-emails for the airplane account stays empty until the airplane names a
                // service organization with SendLimitReportToServiceOrg on; then it gives that
                // organization's email.
                Assert.Equal("", fo.Ok("camo-emails", "2"));
                fo.Sql(Period, "UPDATE tblAirplane SET ServiceOrgID=" + org + ", SendLimitReportToServiceOrg=1");
                Assert.Equal("servis@example.cz", fo.Ok("camo-emails", "2"));
            }
        }
    }
}
