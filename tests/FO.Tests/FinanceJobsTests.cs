/*
 * Drives the program end to end through FoRunner commands and checks each result in the command
 * output or directly in the current year's database through fo.Sql. The static helpers write the
 * entity XML files. Accounts must run first so that accounts 1 and 2 exist. Move and Work add
 * entries settled to those accounts, and Invoiced chains them into a ready invoice 1. Each test
 * uses its own runner in a using block, and the asserted ids start again from 1 in every test, so
 * expected ids and balances are traced from that start.
 */
using System;
using System.IO;
using System.Linq;
using FO.Module_FinancialEvidence;
using FO.Module_Stores;
using Xunit;

namespace FO.Tests
{
    /// <summary>The jobs of financial evidence, work activity, statistics, tools, through FO.exe.</summary>
    public class FinanceJobsTests
    {
        /// <summary>
        /// Name of the database that fo.Sql queries. It is built from today's date, so the tests
        /// always work in the year they are run.
        /// </summary>
        static readonly string Period = "FO_" + DateTime.Today.Year;
        /// <summary>
        /// Used for in-year dates and, through Substring(2), for the two-digit year seen in
        /// document numbers.
        /// </summary>
        static readonly string Year = DateTime.Today.Year.ToString();

        /// <summary>Two accounts: people (Novák 1, Dvořák 2) or plain ones.</summary>
        static void Accounts(FoRunner fo, bool people = false)
        {
            // The names are saved in this order, so the first becomes account 1 and the second
            // account 2, as every later assertion expects. The people variant also carries a
            // tblPeople row with PeopleID -1, like the other new rows.
            foreach (string name in new[] { "Novák", "Dvořák" })
                fo.Ok("save", people ? "PeopleEntity" : "EntityOther", fo.WriteFile("a.xml", people
                    ? "<P><tblAccount><AccountName>" + name + "</AccountName></tblAccount><tblPeople><PeopleID>-1</PeopleID><LastName>" + name + "</LastName></tblPeople></P>"
                    : "<P><tblAccount><AccountName>" + name + "</AccountName></tblAccount></P>"));
        }

        /// <summary>A bank or cash move (type 1 income, 2 outgoing) settled to accounts 1 and 2 by the given amounts.</summary>
        static string Move(FoRunner fo, string kind, int type, decimal amount, decimal first, decimal second, bool advance = false)
        {
            // Template filled once per account: {0} is the kind, {1} the account id, reused
            // negated as SettlementID so a move's settlements get -1 and -2, and {2} the amount.
            string settlement = "<tbl{0}MoveSettlement><SettlementID>-{1}</SettlementID><MasterID>-1</MasterID><AccountID>{1}</AccountID><Amount>{2}</Amount><Percent>0</Percent><IsForAdvance>" + (advance ? "true" : "false") + "</IsForAdvance></tbl{0}MoveSettlement>";
            // For example Move(fo, "Bank", 2, 1500, 1000, 500) writes a tblBankMove of 1500 with
            // 1000 settled to account 1 and 500 to account 2. A second amount of 0 leaves the
            // second settlement out.
            string xml = string.Format("<M><tbl{0}Move><Subject>{0} {1}</Subject><Amount>{1}</Amount><MoveType>{2}</MoveType></tbl{0}Move>", kind, amount, type)
                + string.Format(settlement, kind, 1, first) + (second > 0 ? string.Format(settlement, kind, 2, second) : "") + "</M>";
            // The save output is the new move's id, which callers compare with "1" or "2".
            return fo.Ok("save", "EntityExternalMove:" + kind, fo.WriteFile("m.xml", xml));
        }

        /// <summary>
        /// Decimal columns go through Convert.ToDecimal, so comparisons do not depend on the type
        /// fo.Sql returns for them.
        /// </summary>
        static decimal Money(FoRunner fo, string database, string sql) => Convert.ToDecimal(fo.Sql(database, sql));

        /// <summary>
        /// AmountActual is the balance that moves post to. Outgoing moves make it negative, and
        /// received money makes it positive.
        /// </summary>
        static object Balance(FoRunner fo, int account) => fo.Sql(Period, "SELECT AmountActual FROM tblAccount WHERE AccountID=" + account);

        [Fact]
        public void BankMovePostsItsSettlementsToAccountsAndItsDeleteTakesThemBack()
        {
            using (var fo = new FoRunner())
            {
                Accounts(fo);
                // An outgoing (type 2) move of 1500 charges account 1 with 1000, so its balance
                // becomes -1000.
                Assert.Equal("1", Move(fo, "Bank", 2, 1500, 1000, 500));
                // The document number is a prefix, a dash, the two-digit year and a sequence.
                Assert.Matches(@"^\w+-" + Year.Substring(2) + @"\d+$", (string)fo.Sql(Period, "SELECT DocNumber FROM tblBankMove"));
                Assert.Equal(-1000m, Convert.ToDecimal(Balance(fo, 1)));
                // The copy becomes move 2 with the same settlements, so account 1 is charged again
                // and reaches -2000.
                Assert.Equal("2", fo.Ok("copy", "EntityExternalMove:Bank", "1"));
                Assert.Equal(-2000m, Convert.ToDecimal(Balance(fo, 1)));
                // Deleting move 1 takes back only its own settlements: account 1 returns to -1000,
                // and account 2 keeps the -500 of the copy.
                fo.Ok("delete", "EntityExternalMove:Bank", "1");
                Assert.Equal(-1000m, Convert.ToDecimal(Balance(fo, 1)));
                Assert.Equal(-500m, Convert.ToDecimal(Balance(fo, 2)));

                // A settlement of 60 does not add up to the move's 100, so the save fails with
                // exit code 1 and writes no row.
                var unbalanced = fo.Run("save", "EntityExternalMove:Cash", fo.WriteFile("c.xml",
                    "<M><tblCashMove><Amount>100</Amount></tblCashMove><tblCashMoveSettlement><SettlementID>-1</SettlementID><MasterID>-1</MasterID><AccountID>1</AccountID><Amount>60</Amount></tblCashMoveSettlement></M>"));
                Assert.Equal(1, unbalanced.ExitCode);
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblCashMove"));
                // An unknown move kind is refused as well.
                Assert.Equal(1, fo.Run("show", "EntityExternalMove:Wire", "1").ExitCode);
                // The import kind saves into its own tblImportBankMove tables, and its first move
                // gets id 1.
                Assert.Equal("1", fo.Ok("save", "EntityExternalMove:BankImport", fo.WriteFile("i.xml",
                    "<M><tblImportBankMove><Subject>imp</Subject><Amount>100</Amount><MoveType>1</MoveType><DocNumber>IMP-1</DocNumber></tblImportBankMove>"
                    + "<tblImportBankMoveSettlement><SettlementID>-1</SettlementID><MasterID>-1</MasterID><AccountID>1</AccountID><Amount>100</Amount><Percent>0</Percent><IsForAdvance>false</IsForAdvance></tblImportBankMoveSettlement></M>")));
            }
        }

        [Fact]
        public void InternalMoveMovesMoneyFromPayersToRecipientsAndMustBalanceBothSides()
        {
            using (var fo = new FoRunner())
            {
                Accounts(fo);
                // The payer gives 300, and the recipients get {0} on account 2 and 100 back on
                // account 1. With 200 both sides are 300, and account 1 ends at -300 + 100 = -200.
                string xml = "<E><tblInternalMove><Subject>Převod</Subject><Amount>300</Amount></tblInternalMove>"
                    + "<tblInternalMovePayer><SettlementID>-1</SettlementID><MasterID>-1</MasterID><AccountID>1</AccountID><Amount>300</Amount></tblInternalMovePayer>"
                    + "<tblInternalMoveRecipient><SettlementID>-1</SettlementID><MasterID>-1</MasterID><AccountID>2</AccountID><Amount>{0}</Amount></tblInternalMoveRecipient>"
                    + "<tblInternalMoveRecipient><SettlementID>-2</SettlementID><MasterID>-1</MasterID><AccountID>1</AccountID><Amount>100</Amount></tblInternalMoveRecipient></E>";
                Assert.Equal("1", fo.Ok("save", "EntityInternalMove", fo.WriteFile("i.xml", string.Format(xml, 200))));
                Assert.Equal(-200m, Convert.ToDecimal(Balance(fo, 1)));
                Assert.Equal(200m, Convert.ToDecimal(Balance(fo, 2)));
                // Internal moves get document numbers with the IF- prefix.
                Assert.Contains("<DocNumber>IF-", fo.Run("show", "EntityInternalMove", "1").Out);

                // With 250 the recipients total 350 against 300 paid, so the save fails and only
                // the first move remains.
                var higher = fo.Run("save", "EntityInternalMove", fo.WriteFile("i.xml", string.Format(xml, 250)));
                Assert.Equal(1, higher.ExitCode);
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblInternalMove"));
            }
        }

        /// <summary>Outgoing bank and cash moves of accounts 1 and 2 whose settlements have the same ids, and invoice 1 of account 1.</summary>
        static void Invoiced(FoRunner fo)
        {
            Accounts(fo);
            // Both moves are saved with settlement ids -1 and -2, so bank and cash settlements
            // share ids. Account 1 gets 1000 from the bank move and 600 from the cash move.
            Move(fo, "Bank", 2, 1500, 1000, 500);
            Move(fo, "Cash", 2, 900, 600, 300);
            // Invoices account 1 over the whole current year; the output is the new invoice id.
            Assert.Equal("1", fo.Ok("invoice", "1", Year + "-01-01", Year + "-12-31"));
        }

        [Fact]
        public void InvoiceTakesBankAndCashItemsOfTheAccountOnceEvenWithTheSameIds()
        {
            using (var fo = new FoRunner())
            {
                Invoiced(fo);
                // The invoice holds one bank line and one cash line, 1000 + 600 = 1600, not two of
                // each despite the equal settlement ids.
                string shown = fo.Run("show", "EntityInvoice", "1").Out;
                Assert.Contains("<WA>bankMovements</WA>", shown);
                Assert.Contains("<WA>cashMovements</WA>", shown);
                Assert.Contains("<SumResultPrice>1600</SumResultPrice>", shown);
                // A common item of 121 (100 plus 21 VAT) saved into invoice 1 raises the sum to
                // 1600 + 121 = 1721.
                fo.Ok("save", "EntityInvoice", fo.WriteFile("i.xml", "<E><tblInvoice><InvoiceID>1</InvoiceID></tblInvoice><tblInvoiceToCommonItems><InvoiceToCommonItemID>-1</InvoiceToCommonItemID>"
                    + "<InvoiceID>1</InvoiceID><Description>Poplatek</Description><TotalPrice>121</TotalPrice><VATrate>21</VATrate><VATamount>21</VATamount><PriceWithoutVAT>100</PriceWithoutVAT></tblInvoiceToCommonItems></E>"));
                Assert.Contains("<SumResultPrice>1721</SumResultPrice>", fo.Run("show", "EntityInvoice", "1").Out);
                // Invoicing writes the invoice's document number on each settlement it took.
                string fv = (string)fo.Sql(Period, "SELECT DocNumber FROM tblInvoice");
                Assert.Equal(fv, fo.Sql(Period, "SELECT InvoiceNumber FROM tblBankMoveSettlement WHERE AccountID=1"));
                Assert.Equal(fv, fo.Sql(Period, "SELECT InvoiceNumber FROM tblCashMoveSettlement WHERE AccountID=1"));
                // The bank move itself is not yet marked, because account 2's settlement of it is
                // still uninvoiced.
                Assert.Equal(false, fo.Sql(Period, "SELECT IsInvoiceSubject FROM tblBankMove"));

                // A second invoice for account 1 over the same year is created, but it takes no
                // settlement again, so the link table still has only invoice 1's two lines.
                Assert.Equal("2", fo.Ok("invoice", "1", Year + "-01-01", Year + "-12-31"));
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblInvoiceToExternalMove"));

                // Invoicing account 2 takes the last open settlement, and only then is the bank
                // move marked.
                Assert.Equal("3", fo.Ok("invoice", "2", Year + "-01-01", Year + "-12-31"));
                Assert.Equal(true, fo.Sql(Period, "SELECT IsInvoiceSubject FROM tblBankMove"));
                // Deleting invoice 1 clears the mark on account 1's settlement and, with it, on
                // the bank move.
                fo.Ok("delete", "EntityInvoice", "1");
                Assert.Equal(false, fo.Sql(Period, "SELECT IsInvoiceSubject FROM tblBankMoveSettlement WHERE AccountID=1"));
                Assert.Equal(false, fo.Sql(Period, "SELECT IsInvoiceSubject FROM tblBankMove"));
            }
        }

        [Fact]
        public void FlightSettlementOfTheAccountBecomesALineWithTheFlightsVat()
        {
            using (var fo = new FoRunner())
            {
                Accounts(fo);
                // A flight priced at 3630 with 21 % VAT, not yet invoiced.
                fo.Sql(Period, "INSERT INTO tblEngineBook (RecordID, DocNumber, FlightDate, Registration, ATE, TakeoffCount, VATRate, Price, IsBlockPrice, IsBlockTime, IsInvoiceSubject) "
                    + "VALUES (1, 'MK-1', '" + Year + "-06-01 00:00:00', 'OK-ABC', 60, 1, 21, 3630, 0, 0, 0)");
                // Its settlements give 2420 to account 1 and 1210 to account 2.
                fo.Sql(Period, "INSERT INTO tblEngineBookToSettlement (SettlementID, MasterID, AccountID, Amount, [Percent], IsInvoiceSubject) VALUES (1, 1, 1, 2420, 66.6, 0), (2, 1, 2, 1210, 33.4, 0)");
                Assert.Equal("1", fo.Ok("invoice", "1", Year + "-01-01", Year + "-12-31"));
                // Account 1's line of 2420 takes the flight's rate: 2420 / 1.21 = 2000 without VAT
                // and 420 VAT.
                string shown = fo.Run("show", "EntityInvoice", "1").Out;
                Assert.Contains("<Registration>OK-ABC</Registration>", shown);
                Assert.Contains("<VATamount>420</VATamount>", shown);
                Assert.Contains("<SumWithoutVAT>2000</SumWithoutVAT>", shown);
                // The first invoice number is FV-, then the two-digit year, then 00001.
                Assert.Equal("FV-" + Year.Substring(2) + "00001", fo.Sql(Period, "SELECT InvoiceNumber FROM tblEngineBookToSettlement WHERE AccountID=1"));
                // The flight stays unmarked while account 2's settlement is still open.
                Assert.Equal(false, fo.Sql(Period, "SELECT IsInvoiceSubject FROM tblEngineBook"));
                // A second invoice does not take the flight again, so one link row remains.
                Assert.Equal("2", fo.Ok("invoice", "1", Year + "-01-01", Year + "-12-31"));
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblInvoiceToFlight"));
            }
        }

        [Fact]
        public void AdvancesOfBankAndCashKeepTheirOwnAdvanceAmount()
        {
            using (var fo = new FoRunner())
            {
                Accounts(fo);
                // Incoming (type 1) moves are settled wholly to account 1 as advances, 1000 by
                // bank and 400 by cash. The second amount of 0 leaves account 2 out.
                Move(fo, "Bank", 1, 1000, 1000, 0, true);
                Move(fo, "Cash", 1, 400, 400, 0, true);
                Assert.Equal("1", fo.Ok("invoice", "1", Year + "-01-01", Year + "-12-31"));
                // The invoice adds both advances, 1000 + 400 = 1400, while each settlement keeps
                // only its own advance amount.
                Assert.Contains("<SumAdvancePrice>1400</SumAdvancePrice>", fo.Run("show", "EntityInvoice", "1").Out);
                Assert.Equal(1000m, Money(fo, Period, "SELECT AdvanceAmount FROM tblBankMoveSettlement"));
                Assert.Equal(400m, Money(fo, Period, "SELECT AdvanceAmount FROM tblCashMoveSettlement"));
            }
        }

        [Fact]
        public void RestoringPricesOfOneKindLeavesTheLinesOfTheOtherKind()
        {
            using (var fo = new FoRunner())
            {
                fo.Ok("start");
                // Supply 1 is priced 30 under tariff B.
                fo.Sql(Period, "INSERT INTO tblStockSupply (StockSupplyID, Name) VALUES (1, 'Olej')");
                fo.Sql(Period, "INSERT INTO tblStockSupplyToTariff (StockSupplyID, TariffCode, Amount) VALUES (1, 'B', 30)");
                // Its issue to account 1 is 2 units at 60.5 = 121 with 21 % VAT.
                fo.Sql(Period, "INSERT INTO tblStockMovement (MovementKindCode, DocNumber, DocDate, DebitAccountID, CreditAccountID, StockSupplyID, Amount, UnitPrice, TotalPrice, VATRate, IsInvoiceSubject, NoInvoice) "
                    + "VALUES ('SV', 'SV-1', '" + Year + "-03-01 00:00:00', 1, 2, 1, 2, 60.5, 121, 21, 0, 0)");
                // The stock movement exists before invoicing, so invoice 1 takes it with bank 1000
                // and cash 600: 1000 + 600 + 121 = 1721.
                Invoiced(fo);
                // Repricing the stock lines by tariff B gives 2 × 30 = 60, so the total drops to
                // 1000 + 600 + 60 = 1660.
                Assert.EndsWith("total 1660", fo.Ok("invoice", "reprice", "1", "stock", "B"));
                // The supply has no tariff X, so repricing fails with the supply name and the
                // code.
                Assert.Contains("err_stockSupplyNotContainsTariff: Olej, X", fo.Fails("invoice", "reprice", "1", "stock", "X"));
                // Restoring brings back the stock line's 121 with VAT 21 and the total of 1721.
                string restored = fo.Ok("invoice", "restore", "1");
                Assert.Contains("stockMovements SV-1: 121 (VAT 21)", restored);
                Assert.EndsWith("total 1721", restored);
                // The rest runs in process, so RestoreOriginalPrices can be called directly on the
                // loaded lines.
                fo.OpenInProcess();
                var invoice = new EntityInvoice();
                invoice.LoadEntity(1);
                var rows = invoice.TableExternalMoves.Rows.Cast<InvoiceToExternalMoveRow>().ToList();
                // Every external move line is first set to 1, so any line the call does not
                // restore stays visibly at 1.
                rows.ForEach(r => r.TotalPrice = 1);
                // Only Bank lines under bankMovements are restored: the bank line gets its 1000
                // back, and the cash line keeps 1.
                invoice.TableExternalMoves.RestoreOriginalPrices(rows, ExternalMoveKind.Bank, "bankMovements");
                Assert.Equal(1000m, rows.Single(r => r.WA == "bankMovements").TotalPrice);
                Assert.Equal(1m, rows.Single(r => r.WA == "cashMovements").TotalPrice);
            }
        }

        [Fact]
        public void StockIssueOnAnInvoiceLineIsMarkedAsStockMovement()
        {
            // No runner is needed, because the rows are built in memory.
            var invoice = new EntityInvoice();
            var moves = new StockMovementTable();
            var move = (StockMovementRow)moves.NewRow();
            move.StockMovementID = 7;
            move.Amount = 2;
            move.TotalPrice = 50;
            var line = invoice.TableStockMoves.NewRow() as InvoiceToStockMoveRow;
            // Copying a stock movement into an invoice line sets its WA to stockMovements.
            line.CopyFromStockMove(move);
            Assert.Equal("stockMovements", line.WA);
        }

        [Fact]
        public void InvoiceListOfAnAccountByTaxDate()
        {
            using (var fo = new FoRunner())
            {
                Invoiced(fo);
                // A list without dates contains invoice 1, which was made over the current year.
                string list = fo.Run("invoices", "1").Out;
                Assert.Contains("<InvoiceID>1</InvoiceID>", list);
                Assert.Contains("<DocNumber>FV-", list);
                // Account 2 has no invoice, and a range in another year misses invoice 1, so
                // neither list has a tblInvoice element.
                Assert.DoesNotContain("<tblInvoice>", fo.Run("invoices", "2").Out);
                Assert.DoesNotContain("<tblInvoice>", fo.Run("invoices", "1", "2000-01-01", "2000-12-31").Out);
            }
        }

        [Fact]
        public void IsdocExportWritesOneLinePerVatRate()
        {
            using (var fo = new FoRunner())
            {
                Invoiced(fo);
                // The export goes into the runner's data folder.
                string file = Path.Combine(fo.DataFolder, "fv.isdoc");
                fo.Ok("isdoc", "1", file);
                string xml = File.ReadAllText(file);
                // The exported ID element carries the invoice's document number.
                Assert.Contains("<ID>" + fo.Sql(Period, "SELECT DocNumber FROM tblInvoice") + "</ID>", xml);
                // Invoice 1's bank and cash items share one VAT rate, so they are written as a
                // single InvoiceLine.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(xml, "<InvoiceLine>").Cast<object>());
                // An invoice id that does not exist ends with exit code 1.
                Assert.Equal(1, fo.Run("isdoc", "9", file).ExitCode);
            }
        }

        [Fact]
        public void InvoiceListReportPrintsEachInvoiceWithItsItemsAndSums()
        {
            using (var fo = new FoRunner())
            {
                Invoiced(fo);
                // Invoice 2 belongs to account 2: 500 by bank and 300 by cash, 800 in all.
                Assert.Equal("2", fo.Ok("invoice", "2", Year + "-01-01", Year + "-12-31"));
                // The report covers invoices 1 and 2, and its output is split into trimmed lines
                // so that whole rows can be matched.
                var lines = fo.Run("report", "ReportInvoiceList", "1", "2").Out.Split('\n').Select(l => l.Trim()).ToList();
                // Each invoice prints one header row, and account 1's cash item prints a row
                // ending in its 600.
                Assert.Equal(2, lines.Count(l => l.StartsWith("Faktura | FV-")));
                Assert.Contains(lines, l => l.StartsWith("PP-") && l.EndsWith("| 600"));
                // The sum rows show 1600 and 800, each with VAT 0.
                Assert.Contains("K úhradě | 1600 | DPH | 0 | Celkem | 1600", lines);
                Assert.Contains("K úhradě | 800 | DPH | 0 | Celkem | 800", lines);
            }
        }

        /// <summary>
        /// One work entry charged to account 2, with the same number of hours from duty and hours
        /// to pay.
        /// </summary>
        static string Work(int account, int hours, int points) => string.Format("<E><tblWorkActivity><AccountID>{0}</AccountID><DebetAccountID>2</DebetAccountID>"
            + "<Description>Sekání trávy</Description><HoursFromDuty>{1}</HoursFromDuty><HoursToPay>{1}</HoursToPay><PointsCount>{2}</PointsCount></tblWorkActivity></E>", account, hours, points);

        [Fact]
        public void WorkActivityEntriesGiveThePeriodResultOfTheAccount()
        {
            using (var fo = new FoRunner())
            {
                Accounts(fo, true);
                // With a point value of 10 and 10 points per hour on average, pay is points × 10,
                // and points are capped at hours × 10.
                fo.Ok("wa-param", "current", "UnifiedCalculation=true", "PointValue=10", "AvgPointsPerHour=10");
                Assert.Equal("1", fo.Ok("save", "EntityWorkActivity", fo.WriteFile("w.xml", Work(1, 5, 50))));
                // 999 points for 3 hours exceed 3 × 10, so the entry is stored with 30.
                Assert.Equal("2", fo.Ok("save", "EntityWorkActivity", fo.WriteFile("w.xml", Work(1, 3, 999))));
                Assert.Equal(30L, fo.Sql(Period, "SELECT PointsCount FROM tblWorkActivity WHERE RecordID=2"));
                // The period result adds both entries: 5 + 3 = 8 hours and (50 + 30) × 10 = 800.
                string result = fo.Run("wa-results", "1", Year).Out;
                Assert.Contains("<HoursToDuty>8</HoursToDuty>", result);
                Assert.Contains("<AmountToPay>800</AmountToPay>", result);

                // Account 0 is refused with an error naming the AccountID column.
                var noAccount = fo.Run("save", "EntityWorkActivity", fo.WriteFile("w.xml", Work(0, 1, 1)));
                Assert.Equal(1, noAccount.ExitCode);
                Assert.Contains("tblWorkActivity.AccountID", noAccount.Err);
                // Deleting entry 1 recomputes the result from entry 2 alone: 30 × 10 = 300.
                fo.Ok("delete", "EntityWorkActivity", "1");
                Assert.Equal(300m, Money(fo, Period, "SELECT AmountToPay FROM tblWorkActivityPeriodResult"));
            }
        }

        [Fact]
        public void ClosedPeriodRefusesEntriesUntilItIsCurrentAndOpenAgain()
        {
            using (var fo = new FoRunner())
            {
                Accounts(fo, true);
                fo.Ok("wa-param", "PeriodLength=6", "UnifiedCalculation=true");
                // The stored PeriodLength is listed back by wa-param without arguments.
                Assert.Contains("PeriodLength=6", fo.Run("wa-param").Out);
                fo.Ok("wa-param", "current", "UnifiedCalculation=true");
                // The period list marks the current period with an asterisk, and period 1 of the
                // year starts open.
                Assert.Equal("*1 1/" + Year + " open", fo.Run("wa-periods").Out.Trim());
                // Closing period 1 opens period 2 and makes it current, so the next entry is saved
                // into period 2.
                Assert.Equal("OK" + Environment.NewLine + " 1 1/" + Year + " closed " + Environment.NewLine + "*2 2/" + Year + " open", fo.Ok("wa-close"));
                Assert.Equal(0, fo.Run("save", "EntityWorkActivity", fo.WriteFile("w.xml", Work(1, 1, 1))).ExitCode);
                Assert.Equal(2, Convert.ToInt32(fo.Sql(Period, "SELECT PeriodSequence FROM tblWorkActivity")));

                fo.Ok("wa-delete", "2");
                // After period 2 is deleted, closing again reports PeriodAlreadyClosed and entries
                // are refused.
                Assert.StartsWith("PeriodAlreadyClosed", fo.Run("wa-close").Out);
                Assert.Equal(1, fo.Run("save", "EntityWorkActivity", fo.WriteFile("w.xml", Work(1, 1, 1))).ExitCode);
                // Making period 1 current and open again lets entries be saved.
                Assert.Equal("*1 1/" + Year + " open", fo.Ok("wa-current", "1", Year, "open"));
                Assert.Equal(0, fo.Run("save", "EntityWorkActivity", fo.WriteFile("w.xml", Work(1, 1, 1))).ExitCode);
            }
        }

        [Fact]
        public void PayoutDocumentOfAPeriodIsKeptAndRefreshedWithTheResults()
        {
            using (var fo = new FoRunner())
            {
                Accounts(fo, true);
                fo.Ok("wa-param", "current", "UnifiedCalculation=true", "PointValue=10", "AvgPointsPerHour=10");
                // 5 hours and 50 points at a value of 10 make 500.
                fo.Ok("save", "EntityWorkActivity", fo.WriteFile("w.xml", Work(1, 5, 50)));
                // The payout is an internal move of 500 from account 2 to account 1, and the
                // period list ends with its document number.
                Assert.Equal("1", fo.Ok("wa-payout", "period", "1", Year));
                Assert.Equal(500m, Convert.ToDecimal(Balance(fo, 1)));
                Assert.Equal(-500m, Convert.ToDecimal(Balance(fo, 2)));
                string doc = (string)fo.Sql(Period, "SELECT DocNumber FROM tblInternalMove");
                Assert.EndsWith(doc, fo.Run("wa-periods").Out.Trim());

                // Another 30 points raise the result to 800. Refresh rewrites the same document
                // instead of adding one, so account 1 ends at 800, not 1300.
                fo.Ok("save", "EntityWorkActivity", fo.WriteFile("w.xml", Work(1, 3, 30)));
                Assert.Equal(doc, fo.Ok("wa-payout", "refresh", "1", Year));
                Assert.Equal(800m, Money(fo, Period, "SELECT Amount FROM tblInternalMove"));
                Assert.Equal(800m, Convert.ToDecimal(Balance(fo, 1)));
                // Period 5 does not exist, so the payout fails.
                Assert.Equal(1, fo.Run("wa-payout", "period", "5", Year).ExitCode);
            }
        }

        [Fact]
        public void PayoutOfAWorkerWithNoHoursOnTwoAccountsIsKept()
        {
            using (var fo = new FoRunner())
            {
                Accounts(fo, true);
                fo.Ok("wa-param", "current", "UnifiedCalculation=true");
                // Two entries with no hours, one charged to account 2 and one to account 1. The
                // period's payout is still made as document 1.
                fo.Ok("save", "EntityWorkActivity", fo.WriteFile("w.xml", Work(1, 0, 0)));
                fo.Ok("save", "EntityWorkActivity", fo.WriteFile("w.xml", Work(1, 0, 0).Replace("<DebetAccountID>2<", "<DebetAccountID>1<")));
                Assert.Equal("1", fo.Ok("wa-payout", "period", "1", Year));
            }
        }

        [Fact]
        public void DebtsOfMembersShortOfTheirDutyArePaidToTheNamedAccount()
        {
            using (var fo = new FoRunner())
            {
                Accounts(fo, true);
                fo.Ok("wa-param", "current", "UnifiedCalculation=true", "DebetHourValue=100");
                // Person 1 owes 10 voluntary hours. With 6 worked and 100 per missing hour, the
                // debt is (10 - 6) × 100 = 400.
                fo.Sql(Period, "INSERT INTO tblPeopleToWorkDuty (PeopleID, [Year], VoluntaryHours) VALUES (1, " + Year + ", 10)");
                fo.Ok("save", "EntityWorkActivity", fo.WriteFile("w.xml", Work(1, 6, 0)));
                Assert.Equal(400m, Money(fo, Period, "SELECT WorkActivityAmountToDebt FROM tblPeopleToWorkDuty WHERE PeopleID=1"));
                // The debts payout moves 400 from account 1 to account 2, the account named as the
                // last argument.
                Assert.Equal("1", fo.Ok("wa-payout", "debts", Year, "2"));
                Assert.Equal(-400m, Convert.ToDecimal(Balance(fo, 1)));
                Assert.Equal(400m, Convert.ToDecimal(Balance(fo, 2)));
            }
        }

        [Fact]
        public void StatisticsDefinitionsHaveUniqueNamesAndTheirOwnDateInterval()
        {
            using (var fo = new FoRunner())
            {
                // TimeRangeKind 1 uses the fixed FloatDate bounds, while kind 3 counts DaysBefore
                // back from today.
                string xml = "<E><tblStatisticsBooks><Name>{0}</Name><TimeRangeKind>{1}</TimeRangeKind><DaysBefore>10</DaysBefore>"
                    + "<FloatDateFrom>2026-06-01T00:00:00</FloatDateFrom><FloatDateFromYearKind>0</FloatDateFromYearKind>"
                    + "<FloatDateTo>2026-08-31T00:00:00</FloatDateTo><FloatDateToYearKind>0</FloatDateToYearKind></tblStatisticsBooks></E>";
                Assert.Equal("1", fo.Ok("save", "EntityStatisticsBooks", fo.WriteFile("s.xml", string.Format(xml, "Léto", 1))));
                Assert.Equal("2", fo.Ok("save", "EntityStatisticsBooks", fo.WriteFile("s.xml", string.Format(xml, "Deset dní", 3))));
                Assert.Equal("2026-06-01 2026-08-31", fo.Ok("stat-interval", "1"));
                // The second interval runs from today minus 10 days to today.
                Assert.Equal(DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd") + " " + DateTime.Today.ToString("yyyy-MM-dd"), fo.Ok("stat-interval", "2"));

                // A repeated name and an empty name are both refused.
                Assert.Equal(1, fo.Run("save", "EntityStatisticsBooks", fo.WriteFile("s.xml", string.Format(xml, "Léto", 2))).ExitCode);
                Assert.Equal(1, fo.Run("save", "EntityStatisticsBooks", fo.WriteFile("s.xml", string.Format(xml, "", 2))).ExitCode);
                // Delete removes only definition 1.
                fo.Ok("delete", "EntityStatisticsBooks", "1");
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblStatisticsBooks"));
            }
        }

        [Fact]
        public void RiskReportKeepsItsAttachmentsInTheFileStore()
        {
            using (var fo = new FoRunner())
            {
                string xml = "<E><tblRiskReport><Headline>{0}</Headline><AirplaneRegistration>OK-1234</AirplaneRegistration></tblRiskReport></E>";
                Assert.Equal("1", fo.Ok("save", "EntityRiskReport", fo.WriteFile("r.xml", string.Format(xml, "Ptáci na dráze"))));
                Assert.Equal("2", fo.Ok("save", "EntityRiskReport", fo.WriteFile("r.xml", string.Format(xml, "Vítr"))));
                // The file is attached to report 2, and the command prints the report id.
                Assert.Equal("2", fo.Ok("riskreport-attach", "2", fo.WriteFile("photo.txt", "hejno")));
                string shown = fo.Run("show", "EntityRiskReport", "2").Out;
                Assert.Contains("<FileAttachmentID>1</FileAttachmentID>", shown);
                Assert.Contains("<DocNumber>RR-", shown);
                // The file lies in DB/FileStore/riskReports under the attachment's UniqueID and
                // holds the written content.
                string unique = (string)fo.Sql(Period, "SELECT UniqueID FROM tblFileAttachment WHERE MasterRecordID=2");
                Assert.Equal("hejno", File.ReadAllText(Path.Combine(fo.DataFolder, "DB", "FileStore", "riskReports", unique)));
                // Copying report 2 makes report 3 without a second attachment row.
                Assert.Equal("3", fo.Ok("copy", "EntityRiskReport", "2"));
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblFileAttachment"));
                // A missing report fails. A missing file or folder fails with a message and no
                // stack trace.
                Assert.Equal(1, fo.Run("riskreport-attach", "9", "photo.txt").ExitCode);
                Assert.DoesNotContain(" at ", fo.Fails("riskreport-attach", "2", "missing.jpg"));
                Assert.DoesNotContain(" at ", fo.Fails("riskreport-attach", "2", "NOFOLDER/none.jpg"));
            }
        }

        [Fact]
        public void DateIntervalOfThePeriodIsKeptInTheUserProfileUnlessItIsTheWholeYear()
        {
            using (var fo = new FoRunner())
            {
                // With nothing set, the interval is the whole current year.
                Assert.Equal(Year + "-01-01 " + Year + "-12-31", fo.Ok("period-interval"));
                // A part of the year is set and then read back.
                fo.Ok("period-interval", Year + "-03-01", Year + "-09-30");
                Assert.Equal(Year + "-03-01 " + Year + "-09-30", fo.Ok("period-interval"));
                // Setting the whole year again reads back as the whole year.
                fo.Ok("period-interval", Year + "-01-01", Year + "-12-31");
                Assert.Equal(Year + "-01-01 " + Year + "-12-31", fo.Ok("period-interval"));
                // Month 13 is not a valid date, so the command fails.
                Assert.Equal(1, fo.Run("period-interval", Year + "-13-01", Year + "-12-31").ExitCode);
            }
        }
    }
}
