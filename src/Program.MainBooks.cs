/*
 * Each MB command takes its argument array, loads or creates a main-book, para, flight-order or
 * technical-log-book entity, changes it through the entity's own methods, checks and saves it, and
 * returns a short text or XML. Book and LoadBook turn the first two arguments (book name and
 * record id) into a loaded flight record and are shared by most flight commands. Settlements
 * prints the account split of a record after it has changed. A failed step throws before anything
 * is saved, except where the entity's own call writes first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using FO.Data;
using FO.Gen;
using FO.Module_MainBooks;
using FO.Module_MainBooks.Reports;
using FO.Module_School;

namespace FO
{
    /// <summary>MB: commands of the main books (engine, glider, para), flight orders, imports and their prints.</summary>
    public static partial class Program
    {
        static MainBookType Book(string book)
        {
            // Any name starting with "g" or "G" ("glider", "g") picks the glider book; every other
            // text, including an empty one or "engine", falls to the engine book.
            return book.StartsWith("g", StringComparison.OrdinalIgnoreCase) ? MainBookType.GliderBook : MainBookType.EngineBook;
        }

        static EntityMainBookRecord LoadBook(string book, string id)
        {
            // The entity class depends on the book type, so it is created through the factory
            // before the id is loaded.
            EntityMainBookRecord ds = EntityMainBookRecord.CreateMainBookEntity(Book(book));
            ds.LoadEntity(int.Parse(id));
            // A missing id leaves IsLoaded false, and the record is never returned half-loaded.
            if (!ds.IsLoaded)
                throw new ArgumentException(string.Format("No {0} record {1}.", Book(book), id));
            return ds;
        }

        static string Settlements(EntityMainBookRecord ds)
        {
            // One line per undeleted settlement row, in invariant culture so amounts print with a
            // decimal point whatever the machine's culture.
            return string.Join(Environment.NewLine, ds.TableSettlements.UndeletedRows().Cast<SettlementRow>()
                .Select(r => string.Format(CultureInfo.InvariantCulture, "account {0}: {1}% {2}", r.AccountID, r.Percent, r.Amount)));
        }

        /// <summary>The tow record of a towed flight in the other book, split by the tow pilot's share.</summary>
        static string BookTow(string[] a)
        {
            EntityMainBookRecord towed = LoadBook(a[0], a[1]);
            // The tow goes into the opposite book: a towed glider flight gets an engine-book tow
            // record, and a towed engine flight gets a glider one.
            EntityMainBookRecord tow = EntityMainBookRecord.CreateMainBookEntity(towed.BookType == MainBookType.EngineBook ? MainBookType.GliderBook : MainBookType.EngineBook);
            tow.NewEntity();
            tow.TransferFromTowedDoc(towed, int.Parse(a[2]), int.Parse(a[3]), null, "tow");
            // Arguments 5 to 7 (pay account, ATE, price) overwrite what the transfer filled in;
            // the price is parsed in invariant culture, so "1200.50" is read the same everywhere.
            tow.TableMainBook.colAirplanePayAccountID.Value = int.Parse(a[4]);
            tow.TableMainBook.colATE.Value = int.Parse(a[5]);
            tow.TableMainBook.colPrice.Value = decimal.Parse(a[6], CultureInfo.InvariantCulture);
            // Priced as any flight of the tow airplane: its tariff of the pilot's flight tariff code goes to the record's Tariff… columns.
            var pilot = new Module_Accounts.PeopleEntity();
            pilot.LoadPeopleAccount(int.Parse(a[2]));
            var airplane = new Module_Accounts.EntityAirplane();
            airplane.LoadByAirplaneId(int.Parse(a[3]), Module_Accounts.AirplaneLoadingComplexity.Tariffs);
            // The flight date is read from the tow after TransferFromTowedDoc has set it, so the
            // transfer must come first; the tariff code depends on pilot, airplane and that date.
            var tariff = airplane.TableTariffs.GetTariff(pilot.GetFlightTariffCode(int.Parse(a[3]), tow.TableMainBook.colFlightDate.GetValue<DateTime>()));
            if (tariff != null)
            {
                foreach (DataColumn c in tariff.Table.Columns)
                {
                    // Tariff columns are mapped by name: "Price" goes to "TariffPrice", a name
                    // already starting with "Tariff" stays, and names the book table lacks are
                    // skipped.
                    string name = c.ColumnName.StartsWith("Tariff") ? c.ColumnName : "Tariff" + c.ColumnName;
                    if (tow.TableMainBook.Columns.Contains(name))
                        tow.TableMainBook.EntityRow[name] = tariff[c];
                }
                // VAT comes from the global tariff list by the tariff's code; a code missing from
                // that list sets the column to null.
                tow.TableMainBook.colTariffVAT.Value = Module_Lists.GlobalLists.TariffList.TableList.GetTariff(tariff.TariffCode)?.VAT;
            }
            // The split is built from the towed record's settlements, the pilot (argument 3) and
            // argument 8; any error text aborts before the tow is saved.
            string err = tow.InsertTowSettlements(towed.TableSettlements, int.Parse(a[2]), int.Parse(a[7]));
            if (!string.IsNullOrEmpty(err))
                throw new ApplicationException(Text(err));
            CheckValid(tow).SaveEntity();
            // The towed record gets the tow's number only after the tow has been saved, so a
            // failed save leaves it unlinked.
            towed.UpdateTowDocNumber(tow.TableMainBook.colNumber.GetValue<string>());
            return tow.TableMainBook.colNumber.GetValue<string>() + Environment.NewLine + Settlements(tow);
        }

        /// <summary>Deletes a flight with (or keeping) its tow or para record; a para record with its flight, or keeping it.</summary>
        static string BookDelete(string[] a)
        {
            // "para ID [flight]": the para record alone, or with its flight when "flight" follows.
            if (a[0] == "para")
            {
                ((EntityParaBookRecord)LoadEntity("EntityParaBookRecord", int.Parse(a[1]))).DeleteEntity(a.Length > 2 && a[2] == "flight");
                return "deleted";
            }
            EntityMainBookRecord ds = LoadBook(a[0], a[1]);
            string how = a.Length > 2 ? a[2] : "";
            // The third argument picks the mode: exactly "tow" or "para" passes true, and any
            // other word ending in them (such as "keeptow") passes false; no third argument is a
            // plain delete.
            if (how.EndsWith("tow"))
                ds.DeleteEntityWithTow(how == "tow");
            else if (how.EndsWith("para"))
                ds.DeleteEntity(how == "para");
            else
                ds.DeleteEntity();
            return "deleted";
        }

        /// <summary>Links a para record to a flight and recalculates it from the flight.</summary>
        static string BookPara(string[] a)
        {
            EntityMainBookRecord ds = LoadBook(a[0], a[1]);
            // The validation marks errors on the flight's row; only the first column in error is
            // reported, as "table.column: message".
            ds.ValidateForNewParaDoc();
            DataColumn bad = ds.TableMainBook.EntityRow.GetColumnsInError().FirstOrDefault();
            if (bad != null)
                throw new ApplicationException(Text(ds.TableMainBook.TableName + "." + bad.ColumnName + ": " + ds.TableMainBook.EntityRow.GetColumnError(bad)));
            var para = new EntityParaBookRecord();
            para.LoadEntity(int.Parse(a[2]));
            if (!para.IsLoaded)
                throw new ArgumentException("No para record " + a[2] + ".");
            // Both sides of the link are set before the recalculation: the flight takes the para
            // document number, and the para record takes the flight number.
            ds.TableMainBook.colParaDocument.Value = para.TableParaBook.colDocNumber.Value;
            EntityParaBookRecord.UpdateFlightDocNumber(int.Parse(a[2]), ds.TableMainBook.colNumber.GetValue<string>());
            string err = ds.RecalculateParaDocument();
            if (!string.IsNullOrEmpty(err))
                throw new ApplicationException(Text(err));
            CheckValid(ds).SaveEntity();
            return string.Format(CultureInfo.InvariantCulture, "{0} para {1} price {2}", ds.TableMainBook.colNumber.Value, ds.TableMainBook.colParaDocument.Value, ds.TableMainBook.colPrice.Value)
                + Environment.NewLine + Settlements(ds);
        }

        /// <summary>A flight by its number, or by its external number and organization.</summary>
        static string BookFind(string[] a)
        {
            // Two arguments look up the external number within organization id a[1]; one argument
            // looks up the book number. Either lookup may return null or an unloaded record.
            EntityMainBookRecord ds = a.Length > 1 ? EntityMainBookRecord.GetMainRecordByExternalDocNumber(a[0], int.Parse(a[1]))
                                                   : EntityMainBookRecord.GetMainRecordByDocNumber(a[0]);
            if (ds == null || !ds.IsLoaded)
                throw new ArgumentException("No flight " + a[0] + ".");
            return string.Format("{0} {1} {2}", ds.BookType, ds.TableMainBook.colRecordID.Value, ds.TableMainBook.colNumber.Value);
        }

        /// <summary>Saves a flight with a training record of the folder's task, prints the differences.</summary>
        static string BookTrain(string[] a)
        {
            EntityMainBookRecord ds = LoadBook(a[0], a[1]);
            var folder = new EntityTrainingFolder();
            folder.LoadEntity(int.Parse(a[2]));
            // With a task id, a new training record is created, linked and saved with the flight;
            // without one, the existing link is only compared.
            if (a.Length > 3)
            {
                ds.TableMainBook.colTrainingTaskID.Value = int.Parse(a[3]);
                DataRow fr = DataManagerMainBookSave.CreateNewTrainingRecord(ds, folder);
                // The new row's id is stored on the flight so that flight and folder point to each
                // other before the joint save.
                ds.TableMainBook.colTrainingFlightRecordID.Value = fr[folder.TableFlightRecords.colTrainingFlightRecordID];
                DataManagerMainBookSave.Save(CheckValid(ds) as EntityMainBookRecord, folder);
            }
            var diff = DataManagerMainBookSave.GetFlightTrainingAndBookDiff(ds, folder);
            // Only the keys of the differences are printed, comma-separated; an empty list means
            // the records match.
            return "training record " + ds.TableMainBook.colTrainingFlightRecordID.Value + ", differences: "
                + string.Join(", ", TrainingFlightRecordAndBookDiffInfo.GetDiffList(diff).Select(d => d.Key.ToString()));
        }

        /// <summary>Para jumps of a period for the invoice picker, or those of the given jump ids for the invoice.</summary>
        static string ParaJumps(string[] a)
        {
            var tbl = new DataTable("ParaJumps");
            var dm = new DataManagerParaBook();
            // A third argument (jump ids) loads the jumps for transfer to an invoice; otherwise
            // every jump of FROM..TO is loaded for the picker.
            if (a.Length > 2)
                dm.LoadParaJumpsForTransferToInvoice(tbl, Date(a[0]), Date(a[1]), Ids(a[2]));
            else
                dm.LoadParaJumpsForInvoicePicker(tbl, Date(a[0]), Date(a[1]));
            return ToXml(new DataSet("ParaJumps") { Tables = { tbl } });
        }

        /// <summary>A new security code for a flight order, saved with it.</summary>
        static string OrderCode(string[] a)
        {
            var order = (EntityFlightOrder)LoadEntity("EntityFlightOrder", int.Parse(a[0]));
            // Each call replaces any earlier code, so a code handed out before stops matching the
            // saved order.
            order.TableOrder.colSecurityCode.Value = order.GenerateSecurityCode();
            order.SaveEntity();
            return order.TableOrder.colSecurityCode.GetValue<string>();
        }

        /// <summary>Imports flights from an OGN CSV file, the Smirak export or the flight trackers.</summary>
        static string Import(string[] a)
        {
            IExternalFlightDataConnector connector;
            object param = null;
            // "ogn FILE" reads a CSV, "smirak FROM TO [KEY]" queries a date range, and any other
            // first word uses the flight trackers with a null parameter.
            switch (a[0])
            {
                case "ogn":
                    connector = new OgnConnector();
                    param = new OgnConnectorParam { CsvFilePath = a[1], ExternalSystemKey = connector.ExternalSystemKey };
                    break;
                case "smirak":
                    connector = new SmirakConnector();
                    param = new SmirakConnectorParam { DateFrom = Date(a[1]), DateTo = Date(a[2]) };
                    if (a.Length > 3)
                        Settings.CommonSettings.Instance.SmirakApiKey = a[3];
                    break;
                default:
                    connector = new FlightTrackerConnector();
                    break;
            }
            // "all" anywhere among the arguments passes true.
            int count = ExternalFlightDataProcessor.GetExternalData(connector, a.Contains("all"), param);
            // The connector's error is checked only after processing, and the count is then
            // dropped in favour of the exception.
            if (!string.IsNullOrEmpty(connector.Error))
                throw new ApplicationException(connector.Error);
            return count + " new flights";
        }

        /// <summary>A copy of a TLB leg (the copy departs with the source leg's arrival fuel).</summary>
        static string TlbLegCopy(string[] a)
        {
            var tlb = (EntityTechnicalLogBook)LoadEntity("EntityTechnicalLogBook", int.Parse(a[0]));
            // Ids are compared as text, so "12" matches leg 12 but "012" does not; no match makes
            // First throw.
            DataRow src = tlb.TableLegs.UndeletedRows().First(r => r[tlb.TableLegs.colTechnicalLogBookLegID].ToString() == a[1]);
            tlb.AddLegCopy(src);
            return Saved(CheckValid(tlb));
        }

        /// <summary>Deletes a technical log book, with the flights of its legs when asked.</summary>
        static string TlbDelete(string[] a)
        {
            ((EntityTechnicalLogBook)LoadEntity("EntityTechnicalLogBook", int.Parse(a[0]))).DeleteEntity(a.Length > 1 && a[1] == "flights");
            // Only a second argument of exactly "flights" also deletes the legs' flights.
            return "deleted";
        }

        /// <summary>The print list of a book's flights, optionally merging local flights.</summary>
        static string BookPrint(string[] a)
        {
            // The report table takes the parameters of the chosen book; "cumulate" as the third
            // argument merges local flights.
            var tbl = new TableMainBookReport(EntityMainBookRecord.BookParams[Book(a[0])]);
            tbl.LoadData(Ids(a[1]), a.Length > 2 && a[2] == "cumulate");
            return ToXml(new DataSet("Print") { Tables = { tbl } });
        }

        /// <summary>Leasing payments of flights, or of organizations in a period.</summary>
        static string Leasing(string[] a)
        {
            var tbl = new TableLeasingPayment();
            // "org IDS FROM TO" selects organizations and a period; any other first word is a book
            // name followed by flight ids.
            if (a[0] == "org")
                tbl.FillForOrganization(Ids(a[1]), Date(a[2]), Date(a[3]));
            else
                tbl.Fill(Ids(a[1]), EntityMainBookRecord.BookParams[Book(a[0])]);
            return ToXml(new DataSet("Leasing") { Tables = { tbl } });
        }

        /// <summary>The flights of technical log books.</summary>
        static string TlbFlights(string[] a)
        {
            var ds = new TlbFlightListDataSet();
            ds.LoadFlights(Ids(a[0]));
            return ToXml(ds);
        }

        /// <summary>Flight time of the engine book per airplane (bars) or per airplane and month (lines), as the chart prints it.</summary>
        static string Chart(string[] a)
        {
            // Both queries bind the same @FROM and @TO, and both ends are inclusive.
            var from = CommandParam.DateTime("@FROM", Date(a[1]));
            var to = CommandParam.DateTime("@TO", Date(a[2]));
            FO.Print.FOReportBase report;
            // "airplane" sums ATE per registration in SQL; any other word hands the raw rows to
            // the period chart.
            if (a[0] == "airplane")
            {
                var ds = new Module_Statistics.StatisticsDataSet();
                new DataManagerMainBook().RunInDataContext(ctx => ctx.FillTable("SELECT A.Registration AS Category, SUM(B.ATE) AS [Value] FROM tblEngineBook B INNER JOIN tblAirplane A ON A.AirplaneID = B.AirplaneID"
                    + " WHERE B.FlightDate >= @FROM AND B.FlightDate <= @TO GROUP BY A.Registration ORDER BY A.Registration", ds.TableStats, from, to));
                report = new StatsTimeByAirplane { DataSource = ds };
            }
            else
            {
                var ds = new DataSet();
                DataTable tbl = ds.Tables.Add("tblEngineBook");
                new DataManagerMainBook().RunInDataContext(ctx => ctx.FillTable("SELECT AirplaneID, FlightDate, ATE FROM tblEngineBook WHERE FlightDate >= @FROM AND FlightDate <= @TO", tbl, from, to));
                report = new StatsTimeByAirplaneByPeriod { ChartDataSource = ds };
            }
            // The document must be built before its printed lines can be read.
            report.CreateDocument();
            return string.Join(Environment.NewLine, report.PrintingSystem.Lines);
        }

        /// <summary>Reprices the named tariffs of airplanes: hour and start price by a coefficient, or the hour price to a value.</summary>
        static string Reprice(string[] a)
        {
            decimal value = decimal.Parse(a[1], CultureInfo.InvariantCulture);
            // "coef" multiplies the hour and start prices by the value; "value" sets only the hour
            // price to it.
            AirplaneRepricing r = a[0] == "coef" ? (AirplaneRepricing)new AirplaneRepricingByCoef { Coef = value, SetPerStart = true }
                : new AirplaneRepricingByValue { PerHour = value };
            r.SetPerHour = true;
            // The third argument lists the airplane ids; every argument after it names a tariff.
            Ids(a[2]).ToList().ForEach(r.AirplaneIDs.Add);
            a.Skip(3).ToList().ForEach(r.Tariffs.Add);
            var done = new List<string>();
            // The callback records each registration as it is repriced, so the answer lists them
            // in the order processed.
            r.Reprice(reg => { done.Add(reg); return false; });
            return "repriced " + string.Join(", ", done);
        }
    }
}
