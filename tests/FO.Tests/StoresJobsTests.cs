/*
 * Runs the stock jobs of FO.exe and checks the rows they leave in the yearly FO_ database. The
 * jobs covered are supply cards, places, receipts, issues and transfers, balances, consolidation,
 * activity, the place tree, excise tax and its ledger. Seed builds the same hierarchy and two
 * supplies for most tests. The helpers Place, Supply and Move wrap XML fields into files that the
 * stock-place, save and stock-move commands read. Amount reads untaxed balances as a comma list,
 * so a duplicated row shows as two values. IDs in the assertions follow insert order, so any
 * change to Seed shifts them.
 */
using System;
using Xunit;

namespace FO.Tests
{
    /// <summary>The jobs of Module_Stores, through FO.exe, then the rules they rest on.</summary>
    public class StoresJobsTests
    {
        /// <summary>
        /// Year feeds DocDate, the period name and the expected document numbers, so the tests hold
        /// in any year.
        /// </summary>
        static readonly int Year = DateTime.Today.Year;
        static readonly string Period = "FO_" + Year;

        /// <summary>House 1, department 2, record places 3 and 4 (4 opens with 100 taxed and 400 untaxed of supply 1),
        /// supply 1 "Avgas" (excise 12.84), supply 2 "Svíčka" with serial numbers.</summary>
        static void Seed(FoRunner fo)
        {
            // Levels 1 to 3 are house, department and record place. A record place names both its
            // house and its department as parents.
            Place(fo, "<PlaceLevel>1</PlaceLevel><Name>Letiště</Name>");
            Place(fo, "<PlaceLevel>2</PlaceLevel><Name>Sklad PHM</Name><StockHouseParentID>1</StockHouseParentID>");
            Place(fo, "<PlaceLevel>3</PlaceLevel><Name>Nádrž 1</Name><StockHouseParentID>1</StockHouseParentID><StockDepartmentParentID>2</StockDepartmentParentID>");
            // The opening goes in as a tblStockSupplyAmount row beside the place, without a
            // PeriodCode. Later balances show it in both period P and period C.
            Place(fo, "<PlaceLevel>3</PlaceLevel><Name>Nádrž 2</Name><StockHouseParentID>1</StockHouseParentID><StockDepartmentParentID>2</StockDepartmentParentID>",
                "<tblStockSupplyAmount><StockSupplyID>1</StockSupplyID><AmountWithConsumTax>100</AmountWithConsumTax><AmountWithoutConsumTax>400</AmountWithoutConsumTax></tblStockSupplyAmount>");
            Supply(fo, "<Name>Avgas</Name><IsConsumptionTax>true</IsConsumptionTax><ConsumptionTaxAmount>12.84</ConsumptionTaxAmount><NomenclatureCode>27101231</NomenclatureCode>");
            Supply(fo, "<Name>Svíčka</Name><IsSerialNumber>true</IsSerialNumber>");
        }

        /// <summary>
        /// Returns the whole run result, so a caller can check the exit code and Err of a refused
        /// place as well as the new ID in Out.
        /// </summary>
        static (int ExitCode, string Out, string Err) Place(FoRunner fo, string fields, string amounts = "")
        {
            return fo.Run("stock-place", fo.WriteFile("place.xml", "<EntityStockPlace><tblStockPlace>" + fields + "</tblStockPlace>" + amounts + "</EntityStockPlace>"));
        }

        /// <summary>
        /// Returns only the trimmed Out, which is the new supply ID.
        /// </summary>
        static string Supply(FoRunner fo, string fields)
        {
            return fo.Run("save", "EntityStockSupply", fo.WriteFile("supply.xml", "<EntityStockSupply><tblStockSupply>" + fields + "</tblStockSupply></EntityStockSupply>")).Out.Trim();
        }

        /// <summary>
        /// DocDate is the current year plus the month-day suffix, March 1 when none is given. The
        /// movement sits under an m root as a single tblStockMovement.
        /// </summary>
        static (int ExitCode, string Out, string Err) Move(FoRunner fo, string kind, string fields, string date = "-03-01")
        {
            return fo.Run("stock-move", kind, fo.WriteFile("move.xml", "<m><tblStockMovement><DocDate>" + Year + date + "</DocDate>" + fields + "</tblStockMovement></m>"));
        }

        /// <summary>
        /// group_concat joins all matching rows, so one row reads "300.0" and two rows read
        /// "1.0,2.0".
        /// </summary>
        static object Amount(FoRunner fo, int place, int supply, string period)
        {
            return fo.Sql(Period, string.Format("SELECT group_concat(AmountWithoutConsumTax) FROM tblStockSupplyAmount WHERE StockPlaceID={0} AND StockSupplyID={1} AND PeriodCode='{2}'", place, supply, period));
        }

        [Fact]
        public void SupplyCardKeepsTariffsAndSerialNumbersCopiesAndDeletes()
        {
            using (var fo = new FoRunner())
            {
                // The tariff and serial-number rows use -1 both for their own ID and for
                // StockSupplyID. This ties them to the supply saved in the same file.
                string file = fo.WriteFile("s.xml", "<EntityStockSupply><tblStockSupply><Name>Avgas</Name></tblStockSupply>"
                    + "<tblStockSupplyToTariff><StockSupplyToTariffID>-1</StockSupplyToTariffID><StockSupplyID>-1</StockSupplyID><TariffCode>A</TariffCode><Amount>45</Amount></tblStockSupplyToTariff>"
                    + "<tblStockSupplySerialNumber><StockSupplySerialNumberID>-1</StockSupplySerialNumberID><StockSupplyID>-1</StockSupplyID><SerialNumber>SN-1</SerialNumber></tblStockSupplySerialNumber></EntityStockSupply>");
                Assert.Equal("1", fo.Run("save", "EntityStockSupply", file).Out.Trim());
                string shown = fo.Run("show", "EntityStockSupply", "1").Out;
                Assert.Contains("<TariffCode>A</TariffCode>", shown);
                Assert.Contains("<SerialNumber>SN-1</SerialNumber>", shown);

                // The copy becomes supply 2 and takes its tariff, so tariffs count 2. Serial
                // numbers stay at 1, so the copy does not take them.
                Assert.Equal("2", fo.Run("copy", "EntityStockSupply", "1").Out.Trim());
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblStockSupplyToTariff"));
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblStockSupplySerialNumber"));

                Assert.Equal(0, fo.Run("delete", "EntityStockSupply", "2").ExitCode);
                Assert.Equal(1, fo.Run("show", "EntityStockSupply", "2").ExitCode);
            }
        }

        [Fact]
        public void ReceiptIssueAndTransferMoveThePlaceBalancesAndTheIssueIsBooked()
        {
            using (var fo = new FoRunner())
            {
                Seed(fo);
                // Accounts 20 and 21 are created straight in SQL with zero balances, so the issue
                // has a credit and a debit account to book to.
                fo.Sql(Period, "INSERT INTO tblAccount(AccountID, AccountName, AccountType, AmountActual) VALUES (20, 'Sklad', 'O', 0), (21, 'Spotřeba', 'O', 0)");
                // Out holds the movement ID, then the document number. That number is the kind, a
                // dash, the year modulo 100 and 00001 for the first SP.
                var receipt = Move(fo, "SP", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>500</Amount><IsConsumTax>false</IsConsumTax>", "-02-01");
                Assert.Equal("1 SP-" + Year % 100 + "00001", receipt.Out.Trim());
                // The issue of 120 at unit price 31.5 credits account 20 with 120 x 31.5 = 3780.
                Assert.Equal(0, Move(fo, "SV", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>120</Amount><IsConsumTax>false</IsConsumTax>"
                    + "<UnitPrice>31.5</UnitPrice><CreditAccountID>20</CreditAccountID><DebitAccountID>21</DebitAccountID>").ExitCode);
                // The SR transfer moves 80 from place 3 to the place in TransStockPlaceID, here 4.
                Assert.Equal(0, Move(fo, "SR", "<StockPlaceID>3</StockPlaceID><TransStockPlaceID>4</TransStockPlaceID><StockSupplyID>1</StockSupplyID><Amount>80</Amount><IsConsumTax>false</IsConsumTax>").ExitCode);

                // Place 3 holds 500 - 120 - 80 = 300. Place 4 holds its opening 400 + 80 = 480.
                Assert.Equal("300.0", Amount(fo, 3, 1, "C"));
                Assert.Equal("480.0", Amount(fo, 4, 1, "C"));
                Assert.Equal(3780.0, fo.Sql(Period, "SELECT AmountActual FROM tblAccount WHERE AccountID=20"));

                // Editing the issue to 100 gives 20 back; deleting it gives the rest and undoes the booking.
                Assert.Equal(0, fo.Run("stock-move", "SV", fo.WriteFile("e.xml", "<m><tblStockMovement><StockMovementID>2</StockMovementID><Amount>100</Amount></tblStockMovement></m>")).ExitCode);
                // Movement 2 is the issue, and the edit file carries only its ID and the new
                // amount. Lowering it to 100 gives place 3 back 20 (320) and rebooks 100 x 31.5 =
                // 3150.
                Assert.Equal("320.0", Amount(fo, 3, 1, "C"));
                Assert.Equal(3150.0, fo.Sql(Period, "SELECT AmountActual FROM tblAccount WHERE AccountID=20"));
                // Deleting the issue leaves 500 - 80 = 420 in place 3 and brings account 20 back
                // to 0.
                Assert.Equal("deleted", fo.Run("stock-move-delete", "2").Out.Trim());
                Assert.Equal("420.0", Amount(fo, 3, 1, "C"));
                Assert.Equal(0.0, fo.Sql(Period, "SELECT AmountActual FROM tblAccount WHERE AccountID=20"));

                // A transfer with no supply and no target place fails, and Err names both fields,
                // so validation reports every failing field.
                var noPlace = Move(fo, "SR", "<StockPlaceID>3</StockPlaceID><Amount>1</Amount>");
                Assert.Equal(1, noPlace.ExitCode);
                Assert.Contains("tblStockMovement.StockSupplyID", noPlace.Err);
                Assert.Contains("tblStockMovement.TransStockPlaceID", noPlace.Err);
            }
        }

        [Fact]
        public void StockPlacesNeedTheirParentsAndADepartmentSumsItsRecordPlaces()
        {
            using (var fo = new FoRunner())
            {
                Seed(fo);
                Assert.Equal(0, Move(fo, "SP", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>50</Amount><IsConsumTax>false</IsConsumTax>").ExitCode);
                // Department 2 sums places 3 and 4. Period C holds 100 taxed and 400 + 50 untaxed,
                // while P keeps the opening 100 / 400 without the receipt.
                string department = fo.Run("stock-balances", "2").Out;
                Assert.Contains("supply 1 sn 0 C: with tax 100, without tax 450", department);
                Assert.Contains("supply 1 sn 0 P: with tax 100, without tax 400", department);
                Assert.Contains("<Name>Sklad PHM</Name>", fo.Run("stock-place-show", "2").Out);

                // A level-3 place with no name and no department is refused on both fields.
                var orphan = Place(fo, "<PlaceLevel>3</PlaceLevel><Name></Name><StockHouseParentID>1</StockHouseParentID>");
                Assert.Equal(1, orphan.ExitCode);
                Assert.Contains("tblStockPlace.Name", orphan.Err);
                Assert.Contains("tblStockPlace.StockDepartmentParentID", orphan.Err);

                // Place 4 is deleted, so the next place saved becomes 5.
                Assert.Equal("deleted", fo.Run("stock-place-delete", "4").Out.Trim());
                Assert.Equal(1, fo.Run("stock-place-show", "4").ExitCode);

                // Opening amounts count at once (totals per serial number); one supply opened twice is refused.
                string opening = "<tblStockSupplyAmount><StockSupplyID>2</StockSupplyID><StockSupplySerialNumberID>1</StockSupplySerialNumberID><AmountWithoutConsumTax>3</AmountWithoutConsumTax></tblStockSupplyAmount>";
                // The shelf opens serial number 1 of supply 2 with 3, which shows in C at once,
                // and an issue of 1 from it succeeds.
                string shelf = "<PlaceLevel>3</PlaceLevel><Name>Regál</Name><StockHouseParentID>1</StockHouseParentID><StockDepartmentParentID>2</StockDepartmentParentID>";
                Assert.Equal("5", Place(fo, shelf, opening).Out.Trim());
                Assert.Equal("3.0", Amount(fo, 5, 2, "C"));
                Assert.Equal(0, Move(fo, "SV", "<StockPlaceID>5</StockPlaceID><StockSupplyID>2</StockSupplyID><StockSupplySerialNumberID>1</StockSupplySerialNumberID><Amount>1</Amount><IsConsumTax>false</IsConsumTax>").ExitCode);
                // The same supply and serial number listed twice in one place are refused. The
                // refused place takes no ID, since the next place is read as 6.
                Assert.Contains("msg_placeAmountExists", Place(fo, shelf, opening + opening).Err);
                // Two serial numbers of one supply open in one place, each with its total.
                Place(fo, shelf, opening.Replace(">3<", ">1<") + opening.Replace(">1<", ">2<").Replace(">3<", ">2<"));
                // The Place call above turns the opening into serial number 1 with 1 and serial
                // number 2 with 2, giving two C rows for place 6.
                Assert.Equal("1.0,2.0", Amount(fo, 6, 2, "C"));
            }
        }

        [Fact]
        public void ConsolidationRebuildsTheBalancesFromTheMovements()
        {
            using (var fo = new FoRunner())
            {
                Seed(fo);
                Move(fo, "SP", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>500</Amount><IsConsumTax>false</IsConsumTax>");
                Move(fo, "SR", "<StockPlaceID>3</StockPlaceID><TransStockPlaceID>4</TransStockPlaceID><StockSupplyID>1</StockSupplyID><Amount>80</Amount><IsConsumTax>false</IsConsumTax>");
                // Every non-P row is overwritten with 9, so only the P rows and the movements are
                // left to rebuild from.
                fo.Sql(Period, "UPDATE tblStockSupplyAmount SET AmountWithoutConsumTax=9 WHERE PeriodCode<>'P'");

                // Place 3 has no opening, so its rebuilt B is 500 - 80 = 420. Place 4 gets 400 +
                // 80 = 480 back in C.
                string result = fo.Run("stock-consolidate").Out;
                Assert.Contains("place 3" + Environment.NewLine + "supply 1 sn 0 B: with tax 0, without tax 420", result);
                Assert.Equal("420.0", Amount(fo, 3, 1, "C"));
                Assert.Equal("480.0", Amount(fo, 4, 1, "C"));
            }
        }

        [Fact]
        public void ActivityGivesOpeningRunningAndClosingBalancesOfAHouse()
        {
            using (var fo = new FoRunner())
            {
                Seed(fo);
                Move(fo, "SP", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>500</Amount><IsConsumTax>false</IsConsumTax>", "-02-01");
                Move(fo, "SV", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>120</Amount><IsConsumTax>false</IsConsumTax>", "-03-01");
                Move(fo, "SP", "<StockPlaceID>4</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>10</Amount>", "-04-01");

                // The range starts on March 1, so the February receipt folds into the opening and
                // gets no line of its own. The opening is place 4's 100 / 400 plus 500 untaxed,
                // which gives 100 / 900.
                string activity = fo.Run("stock-activity", "1", Year + "-03-01", Year + "-12-31").Out;
                Assert.Contains("1 Avgas: opening 100 / 900", activity);
                // Each line shows the date, kind, document number, place and change, then the
                // running taxed / untaxed totals.
                Assert.Contains("-03-01 SV SV-" + Year % 100 + "00001 place 3: -120 -> 100 / 780", activity);
                // This receipt leaves IsConsumTax out and lands in the taxed column, raising 100
                // to 110. It is the second SP, hence 00002.
                Assert.Contains("-04-01 SP SP-" + Year % 100 + "00002 place 4: 10 tax -> 110 / 780", activity);
                Assert.Contains("closing 110 / 780", activity);
                Assert.DoesNotContain("-02-01", activity);
            }
        }

        [Fact]
        public void TreeListsTheLevelsAndAmountsSumTheRecordPlaces()
        {
            using (var fo = new FoRunner())
            {
                Seed(fo);
                // Hangár is a second house with IsPrimary false. It lists first and is the only
                // line without the star, while children indent two spaces per level.
                Place(fo, "<PlaceLevel>1</PlaceLevel><Name>Hangár</Name><IsPrimary>false</IsPrimary>");
                Assert.Equal("5 Hangár\n1 Letiště *\n  2 Sklad PHM *\n    3 Nádrž 1 *\n    4 Nádrž 2 *", fo.Run("stock-tree").Out.Trim().Replace("\r", ""));

                Move(fo, "SP", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>50</Amount><IsConsumTax>false</IsConsumTax>");
                // IsRecordOnly keeps the 7 out of the ordinary totals and adds it only to the
                // record-only pair.
                Move(fo, "SP", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>7</Amount><IsConsumTax>false</IsConsumTax><IsRecordOnly>true</IsRecordOnly>");
                // Supply 1 across all places gives 100 taxed from place 4, 400 + 50 = 450 untaxed,
                // and 450 + 7 = 457 with record-only.
                Assert.Equal("with tax 100, without tax 450; with record-only 100, 457", fo.Run("stock-amount", "1").Out.Trim());
                Assert.Equal("with tax 0, without tax 50; with record-only 0, 57", fo.Run("stock-amount", "1", "3").Out.Trim());
                // Place 4 has only its opening, so both pairs match. House 5 has no record places
                // and gives an empty activity.
                Assert.Equal("with tax 100, without tax 400; with record-only 100, 400", fo.Run("stock-amount", "1", "4").Out.Trim());
                // The stand-in runs a house without record places as an empty activity.
                Assert.Equal("", fo.Run("stock-activity", "5", Year + "-01-01", Year + "-12-31").Out.Trim());
            }
        }

        /// <summary>Two planes fly P (non-aerial work) and V; formula A books the P flights to the first supply.</summary>
        static void Flights(FoRunner fo)
        {
            // The airplanes get IDs 1 and 2 by insert order, the IDs the engine-book rows point
            // to. The P flights work out as ATE x FuelConsumption / 60: 90 x 30 / 60 = 45 l and 60
            // x 60 / 60 = 60 l. The V flight is not of type P.
            fo.Sql(Period, "INSERT INTO tblAirplane(AccountID, Registration, FuelConsumption) VALUES (10, 'OK-ABC', 30), (11, 'OK-XYZ', 60)");
            fo.Sql(Period, string.Format("INSERT INTO tblEngineBook(FlightDate, AirplaneID, Registration, ATE, FlightType, IsForeign) VALUES "
                + "('{0}-04-01 00:00:00', 1, 'OK-ABC', 90, 'P', 0), ('{0}-04-02 00:00:00', 2, 'OK-XYZ', 60, 'P', 0), ('{0}-04-03 00:00:00', 1, 'OK-ABC', 30, 'V', 0)", Year));
        }

        [Fact]
        public void ExciseTaxIsGeneratedFromMovementsAndFlights()
        {
            using (var fo = new FoRunner())
            {
                Seed(fo);
                Flights(fo);
                Move(fo, "SP", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>500</Amount><IsConsumTax>false</IsConsumTax>", "-02-01");
                Move(fo, "SV", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>120</Amount><IsConsumTax>false</IsConsumTax>");
                // The sale of 30 has SaleConsumTax false, so the output reads sold 30 + taxed 0.
                Move(fo, "SV", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>30</Amount><IsConsumTax>false</IsConsumTax><IsSale>true</IsSale><SaleConsumTax>false</SaleConsumTax>");

                // The run uses formula A, supply list 1 and flight type P. Initial 400 is place
                // 4's untaxed opening, aerial work -105 is the 45 + 60 l flown, and final 750 =
                // 400 + 500 - 120 - 30.
                string list = fo.Run("consumtax-generate", Year + "-01-01", Year + "-12-31", "A", "1", "P").Out;
                // 120 taxed refuelling + 45 + 60 l of P flights = 225 not aerial work; (225 + 0) / 1000 x 12.84 = 2.89 -> 3.
                Assert.Contains("supply 1: initial 400, bought 500, refueled 120 (aerial work -105, other 225), sold 30 + taxed 0, final 750; 0.23 x 12.84 = tax 3; movements 3", list);
                // consumtax-list prints back exactly the text the generation printed.
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblStockConsumTaxBook"));
                Assert.Equal(list, fo.Run("consumtax-list").Out);

                // Formula B covers supplies 1 and 2 with no flight type. No flights are booked, so
                // all 120 stays under other.
                string again = fo.Run("consumtax-generate", Year + "-01-01", Year + "-12-31", "B", "1,2").Out;
                Assert.Contains("supply 1: initial 400, bought 500, refueled 120 (aerial work 0, other 120)", again);
                Assert.Contains("supply 2: initial 0", again);
                // After the second run, with two supplies, there are two tax rows, not three.
                // Generating again therefore replaces the earlier result instead of adding to it.
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblStockConsumTax"));
            }
        }

        [Fact]
        public void ExciseLedgerPrintsReceiptsUseLossesAndTheFlightsOfItsSupplyOnly()
        {
            using (var fo = new FoRunner())
            {
                Seed(fo);
                Flights(fo);
                // TaxExemptDoc DL-1 reappears in the receipt row of the ledger.
                Move(fo, "SP", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>500</Amount><IsConsumTax>false</IsConsumTax><TaxExemptDoc>DL-1</TaxExemptDoc>", "-02-01");
                Move(fo, "SV", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>120</Amount><IsConsumTax>false</IsConsumTax>");
                Move(fo, "SV", "<StockPlaceID>3</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>30</Amount><IsConsumTax>false</IsConsumTax><SaleConsumTax>false</SaleConsumTax><IsLoss>true</IsLoss>");

                var report = fo.Run("report", "ReportConsumTaxMoveRecords", Year.ToString(), "1", "1", "P");
                Assert.Equal(0, report.ExitCode);
                // The report is text rows whose columns are split by " | ".
                string[] lines = report.Out.Replace("\r", "").Split('\n');
                // Row 2 is the product header, with the name and nomenclature code from Seed. Row
                // 5 is the receipt, with its date twice, DL-1 and 500. Row 8 starts with entry 4
                // on April 1, the first P flight.
                Assert.Equal("Výrobek | Avgas | Kód nomenklatury | 27101231", lines[2]);
                Assert.Equal("1 | 01.02." + Year + " | 01.02." + Year + " | DL-1 | 500", lines[5]);
                Assert.StartsWith("4 | 01.04." + Year, lines[8]);
                // Only the two P flights appear as OutOfWA rows.
                Assert.Equal(2, Array.FindAll(lines, l => l.Contains("OutOfWA: OK-")).Length);
                // 400 + 500 - 120 - 30 lost; each flight is -x in column 9 and +x in column 15.
                Assert.Contains("Konečný stav množství vybraných výrobků | 750", report.Out);

                // The new supply becomes ID 3 and has no flights, so its ledger lists no
                // registrations. An unknown report name exits with 1.
                Supply(fo, "<Name>Jet A-1</Name><IsConsumptionTax>true</IsConsumptionTax>");
                string other = fo.Run("report", "ReportConsumTaxMoveRecords", Year.ToString(), "3", "1", "P").Out;
                Assert.DoesNotContain("OK-", other);
                Assert.Equal(1, fo.Run("report", "ReportNothing").ExitCode);
            }
        }

        [Fact]
        public void IssueOfASerialNumberIsCheckedAgainstTheOrdinaryStockNotRecordOnlyStock()
        {
            using (var fo = new FoRunner())
            {
                Seed(fo);
                // A record-only receipt with serial number ID -1 and a SerialNumber text creates
                // serial number 1 and links the movement to it.
                Assert.Equal(0, Move(fo, "SP", "<StockPlaceID>3</StockPlaceID><StockSupplyID>2</StockSupplyID><Amount>50</Amount><StockSupplySerialNumberID>-1</StockSupplySerialNumberID><SerialNumber>SN-1</SerialNumber><IsRecordOnly>true</IsRecordOnly>").ExitCode);
                Assert.Equal("SN-1", fo.Sql(Period, "SELECT SerialNumber FROM tblStockSupplySerialNumber WHERE StockSupplySerialNumberID=1"));
                Assert.Equal(1L, fo.Sql(Period, "SELECT StockSupplySerialNumberID FROM tblStockMovement WHERE StockMovementID=1"));
                // Ordinary stock of serial number 1 is now 4, beside 50 record-only. This is
                // movement 2.
                Move(fo, "SP", "<StockPlaceID>3</StockPlaceID><StockSupplyID>2</StockSupplyID><Amount>4</Amount><StockSupplySerialNumberID>1</StockSupplySerialNumberID>");

                string issue = "<StockPlaceID>3</StockPlaceID><StockSupplyID>2</StockSupplyID><StockSupplySerialNumberID>1</StockSupplySerialNumberID><IsRecordOnly>true</IsRecordOnly><Amount>";
                // The record-only issue of 5 is refused on Amount although 50 record-only pieces
                // are there, because the check uses the ordinary 4. An issue of 3 passes.
                var tooMuch = Move(fo, "SV", issue + "5</Amount>");
                Assert.Equal(1, tooMuch.ExitCode);
                Assert.Contains("tblStockMovement.Amount", tooMuch.Err);
                Assert.Equal(0, Move(fo, "SV", issue + "3</Amount>").ExitCode);
                // An ordinary issue of 1 leaves 3; its own 1 counts again when it is raised to 4, not to 5.
                Assert.Equal(0, Move(fo, "SV", issue.Replace("true", "false") + "1</Amount>").ExitCode);
                // Movement 4 is the ordinary issue of 1, since movement 3 was the record-only
                // issue of 3.
                Assert.Equal(0, fo.Run("stock-move", "SV", fo.WriteFile("e.xml", "<m><tblStockMovement><StockMovementID>4</StockMovementID><Amount>4</Amount></tblStockMovement></m>")).ExitCode);
                Assert.Equal(1, fo.Run("stock-move", "SV", fo.WriteFile("e.xml", "<m><tblStockMovement><StockMovementID>4</StockMovementID><Amount>5</Amount></tblStockMovement></m>")).ExitCode);
            }
        }

        [Fact]
        public void AnUnusedSerialNumberTakesTheMovementsDataAUsedOneStays()
        {
            using (var fo = new FoRunner())
            {
                Seed(fo);
                // Saving supply 2 with only its ID and a new serial-number row adds SN-2 as serial
                // number 1.
                fo.Run("save", "EntityStockSupply", fo.WriteFile("sn.xml", "<EntityStockSupply><tblStockSupply><StockSupplyID>2</StockSupplyID></tblStockSupply>"
                    + "<tblStockSupplySerialNumber><StockSupplySerialNumberID>-1</StockSupplySerialNumberID><StockSupplyID>2</StockSupplyID><SerialNumber>SN-2</SerialNumber></tblStockSupplySerialNumber></EntityStockSupply>"));
                string receipt = "<StockPlaceID>3</StockPlaceID><StockSupplyID>2</StockSupplyID><Amount>1</Amount><StockSupplySerialNumberID>1</StockSupplySerialNumberID><PartNumber>";
                // The first receipt on the unused serial number writes its PartNumber P-10 onto
                // it, while the serial number text stays SN-2.
                Assert.Equal(0, Move(fo, "SP", receipt + "P-10</PartNumber>").ExitCode);
                Assert.Equal("P-10", fo.Sql(Period, "SELECT PartNumber FROM tblStockSupplySerialNumber WHERE StockSupplySerialNumberID=1"));
                Assert.Equal("SN-2", fo.Sql(Period, "SELECT SerialNumber FROM tblStockSupplySerialNumber WHERE StockSupplySerialNumberID=1"));
                // The serial number now has a movement, so the second receipt's P-11 is not
                // written and P-10 stays.
                Assert.Equal(0, Move(fo, "SP", receipt + "P-11</PartNumber>").ExitCode);
                Assert.Equal("P-10", fo.Sql(Period, "SELECT PartNumber FROM tblStockSupplySerialNumber WHERE StockSupplySerialNumberID=1"));
            }
        }

        [Fact]
        public void BalanceRowsWithoutSerialNumberAreUpdatedNotDoubled()
        {
            using (var fo = new FoRunner())
            {
                Seed(fo);
                // Place 5 opens supply 1 with a B row and a C row and no serial number. Only the C
                // row carries an explicit StockSupplyAmountID.
                Place(fo, "<PlaceLevel>3</PlaceLevel><Name>Nádrž 3</Name><StockHouseParentID>1</StockHouseParentID><StockDepartmentParentID>2</StockDepartmentParentID>",
                    "<tblStockSupplyAmount><StockSupplyID>1</StockSupplyID><PeriodCode>B</PeriodCode><AmountWithoutConsumTax>50</AmountWithoutConsumTax></tblStockSupplyAmount>"
                    + "<tblStockSupplyAmount><StockSupplyAmountID>-2</StockSupplyAmountID><StockSupplyID>1</StockSupplyID><PeriodCode>C</PeriodCode><AmountWithoutConsumTax>50</AmountWithoutConsumTax></tblStockSupplyAmount>");
                Assert.Equal(DBNull.Value, fo.Sql(Period, "SELECT StockSupplySerialNumberID FROM tblStockSupplyAmount WHERE StockPlaceID=5 AND PeriodCode='B'"));
                // The receipt of 500 must find the existing rows whose serial number is null. Each
                // period then reads a single 550.0, where an added row would read as two
                // comma-separated values.
                Move(fo, "SP", "<StockPlaceID>5</StockPlaceID><StockSupplyID>1</StockSupplyID><Amount>500</Amount><IsConsumTax>false</IsConsumTax>");
                Assert.Equal("550.0", Amount(fo, 5, 1, "B"));
                Assert.Equal("550.0", Amount(fo, 5, 1, "C"));
            }
        }
    }
}
