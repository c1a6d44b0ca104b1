/*
 * Runs one command per process. Main reads leading option pairs, points the data configuration at
 * a folder, opens the data store for a year, logs in by PIN, sets the user's cultures, then calls
 * the command found by name and prints the text it returns. Generic entity commands go through
 * CreateEntity, which finds an EntityDataSet class by name through reflection, then LoadEntity,
 * Fill, CheckValid and Saved. This lets XML printed by show be edited and handed back to save or
 * copy. Expected failures print a message and exit with 1; an unknown or missing command exits
 * with 2.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Linq;
using DevExpress.XtraReports.UI;
using FO.Data;
using FO.Data.DbStruct;
using FO.Globalization;
using FO.Settings;
using FO.Users;

namespace FO
{
    /// <summary>
    /// Start of FO: opens the data folder, logs in by PIN and runs one typed command.
    /// mono FO.exe [--data DIR] [--pin PIN] [--year YYYY] COMMAND [ARGS...]
    /// </summary>
    public static partial class Program
    {
        /// <summary>A command takes its arguments and returns what it prints.</summary>
        static readonly Dictionary<string, Func<string[], string>> Commands = new Dictionary<string, Func<string[], string>>(StringComparer.OrdinalIgnoreCase)
        {
            { "start", a => string.Format("user {0}, period {1}, data {2}", User.Current.UserName, EconomicalPeriodManager.Current.Year, DataConfiguration.Instance.DataFolder) },
            { "show", a => ToXml(LoadEntity(a[0], int.Parse(a[1]))) },
            { "save", a => SaveEntity(a[0], a[1]) },
            { "copy", a => CopyEntity(a[0], int.Parse(a[1]), a.Length > 2 ? a[2] : null) },
            { "delete", a => DeleteEntity(a[0], int.Parse(a[1])) },
            { "report", a => Report(a[0], a.Skip(1).ToArray()) },
            // settings, users, periods, lists, infrastructure
            { "settings", SettingsCommand },
            { "user", UserCommand },
            { "worker", WorkerCommand },
            { "period", PeriodCommand },
            { "list", ListCommand },
            { "lookup", LookupCommand },
            { "task-prices", TaskPricesCommand },
            { "usage", UsageCommand },
            { "docnum", DocNumCommand },
            { "lock", LockCommand },
            { "backup", BackupCommand },
            { "restore", RestoreCommand },
            { "attach", AttachCommand },
            { "image", ImageCommand },
            { "online", OnlineCommand },
            { "messages", MessagesCommand },
            { "commlog-purge", a => { new Online.DataManagerCommunicationLog().QuickDeleteDate(Date(a[0])); return "purged"; } },
            { "licence", LicenceCommand },
            { "interchange", InterchangeCommand },
            { "layout", LayoutCommand },
            { "aircraft", AircraftCommand },

            // accounts, airplanes, people
            { "org-by-ico", a => new FO.Module_Accounts.DataManagerOrganization().GetOrgAccountIDByICO(a[0]).ToString() },
            { "account-new-index", a => AccountNewIndex(a[0]) },
            { "account-statement", AccountStatement },
            { "account-balance", AccountBalance },
            { "account-interest", AccountInterest },
            { "airplane-check", AirplaneCheck },
            { "aggregate-execute", AggregateExecute },
            { "aggregate-copy", AggregateCopy },
            { "aggregate-book", AggregateBook },
            { "airplane-logbook", a => AirplaneLogBook(a, false) },
            { "airplane-tlb", a => AirplaneLogBook(a, true) },
            { "pilot-check", a => string.Format("qualifications {0}, funds {1}", FO.Module_Accounts.AccountsHelper.CheckPilotQualifications(int.Parse(a[0]), Date(a[1])), a.Length > 2 ? FO.Module_Accounts.AccountsHelper.CheckAccountStateForFlight(int.Parse(a[0]), int.Parse(a[2]), int.Parse(a[3]), int.Parse(a[4]), Date(a[1])).ToString() : "-") },
            { "airplane-prices", AirplanePrices },
            { "fuel-charge", FuelCharge },
            { "foo-changes", FooChanges },
            { "qual-check", PersonQualifications },
            { "qual-prolong", QualificationProlong },
            { "pilot-logbook", PilotLogBook },
            { "flight-summary", FlightSummary },
            { "para-logbook", ParaLogBook },
            { "gdpr", Gdpr },
            { "work-duty", WorkDuty },
            { "member-list", MemberList },
            { "address-list", AddressList },
            { "account-emails", AccountEmails },
            { "camo-emails", CamoEmails },
            { "foo-access", FooAccess },

            // main books, flight orders
            { "book-tow", BookTow },
            { "book-delete", BookDelete },
            { "book-para", BookPara },
            { "book-find", BookFind },
            { "book-train", BookTrain },
            { "para-jumps", ParaJumps },
            { "order-code", OrderCode },
            { "import", Import },
            { "tlb-number", a => Module_MainBooks.TechnicalLogBookDocNumLineManager.GetNextDocNumber(a[0], EconomicalPeriodManager.Current.Year) },
            { "tlb-leg-copy", TlbLegCopy },
            { "tlb-delete", TlbDelete },
            { "book-print", BookPrint },
            { "leasing", Leasing },
            { "tlb-flights", TlbFlights },
            { "chart", Chart },
            { "reprice", Reprice },

            // service and POHODA
            { "servorder", ServOrderCommand },
            { "servwork", ServWorkCommand },
            { "servjobcard", ServJobCardCommand },
            { "servpart", ServPartCommand },
            { "servissue", ServIssueCommand },
            { "servtopohoda", ServToPohodaCommand },
            { "pohodacontracts", PohodaContractsCommand },
            { "servexternal", ServExternalCommand },
            { "servstore", ServStoreCommand },
            { "servengcheck", ServEngCheckCommand },
            { "servavghours", a => string.Join(Environment.NewLine, new Module_Serv.DataManagerServOrder().GetMaintenanceTaskAvgHours().Select(h => string.Format(CultureInfo.InvariantCulture, "task {0}: {1:0.##} h", h.MaintenanceTaskId, h.AvgHours))) },
            { "servpin", a => new Module_Serv.DataManagerServWorker().GeneratePin(int.Parse(a[0]), a.Length > 1 ? int.Parse(a[1]) : 4) },
            { "servhours", ServHoursCommand },
            { "servcalendar", ServCalendarCommand },
            { "servmr", ServFromRequirementCommand },

            // stores
            { "stock-move", a => StockMove(a[0], a[1]) },
            { "stock-move-delete", a => StockMoveDelete(int.Parse(a[0])) },
            { "stock-place", a => StockPlaceSave(a[0]) },
            { "stock-place-show", a => ToXml(LoadPlace(int.Parse(a[0]))) },
            { "stock-place-delete", a => StockPlaceDelete(int.Parse(a[0])) },
            { "stock-balances", a => StockBalances(int.Parse(a[0])) },
            { "stock-consolidate", a => StockConsolidate(a) },
            { "stock-activity", a => StockActivity(int.Parse(a[0]), Date(a[1]), Date(a[2])) },
            { "stock-tree", a => StockTree() },
            { "stock-amount", a => StockAmount(a) },
            { "consumtax-generate", a => ConsumTaxGenerate(a) },
            { "consumtax-list", a => ConsumTaxList() },

            // financial evidence, work activity, statistics, tools
            { "invoice", InvoiceFromActivity },
            { "invoices", InvoiceList },
            { "isdoc", a => { Module_FinancialEvidence.ISDOC.ExportInvoice((Module_FinancialEvidence.EntityInvoice)LoadEntity("EntityInvoice", int.Parse(a[0])), a[1]); return a[1]; } },
            { "wa-results", WorkActivityResults },
            { "wa-periods", a => WorkActivityPeriods() },
            { "wa-current", a => { Module_WorkActivity.WorkActivityPeriodManager.SetCurrentPeriod(int.Parse(a[0]), int.Parse(a[1]), a.Length > 2 && a[2] == "open"); return WorkActivityPeriods(); } },
            { "wa-close", a => Module_WorkActivity.WorkActivityPeriodManager.CloseLastPeriod() + Environment.NewLine + WorkActivityPeriods() },
            { "wa-delete", a => { Module_WorkActivity.WorkActivityPeriodManager.DeletePeriod(int.Parse(a[0])); return WorkActivityPeriods(); } },
            { "wa-param", WorkActivityParams },
            { "wa-payout", WorkActivityPayout },
            { "stat-interval", a => Interval(((Module_Statistics.EntityStatistics)LoadEntity("EntityStatisticsBooks", int.Parse(a[0]))).TableMain.GetDateInterval()) },
            { "riskreport-attach", RiskReportAttach },
            { "period-interval", PeriodInterval },

            // school, calendar, CAMO
            { "syllabus-chapter", a => SyllabusChapter(int.Parse(a[0]), int.Parse(a[1]), a[2], a.Length > 3 ? int.Parse(a[3]) : 0) },
            { "staff-expiring", a => StaffExpiring(int.Parse(a[0]), int.Parse(a[1])) },
            { "folder-fill", a => FolderSyllabi(int.Parse(a[0]), false) },
            { "folder-sync", a => FolderSyllabi(int.Parse(a[0]), true) },
            { "folder-flight", a => FolderFlight(int.Parse(a[0]), a[1], Date(a[2]), a.Length > 3 ? int.Parse(a[3]) : (int?)null) },
            { "school-sync", a => SchoolSync(a) },
            { "theor-sum", a => TheorSum(int.Parse(a[0])) },
            { "theor-lessons", a => string.Join(Environment.NewLine, Module_School.TheorLessonsSimpleInfo.GetLessonInfo(Ids(a)).Select(l => l.LessonID + " " + l.ToString())) },
            { "laa-training", a => LaaTraining(int.Parse(a[0])) },
            { "calendar", a => CalendarList(Date(a[0]), Date(a[1])) },
            { "calendar-move", CalendarMove },
            { "reserve", a => Reserve(int.Parse(a[0]), int.Parse(a[1]), int.Parse(a[2]), Date(a[3]), Date(a[4]), a.Length > 5 ? int.Parse(a[5]) : 0) },
            { "calendar-sync", a => CalendarSync(a) },
            { "calendar-report", a => CalendarReport(a[0], a[1]) },
            { "camo-fill", a => CamoFill(int.Parse(a[0]), int.Parse(a[1])) },
            { "tat-reminders", a => TatReminders(int.Parse(a[0]), Ids(a.Skip(1).ToArray())) },
            { "tat-sent", a => { var ds = (Module_Camo.EntityTatReminder)LoadEntity("EntityTatReminder", int.Parse(a[0])); ds.SetIsSend(true, true); return Saved(ds); } },

        };

        /// <summary>The reports of the report command: each makes its report from the arguments.</summary>
        static readonly Dictionary<string, Func<string[], XtraReport>> Reports = new Dictionary<string, Func<string[], XtraReport>>
        {
            { "ReportConsumTaxMoveRecords", ConsumTaxLedger },
            { "ReportInvoiceList", InvoiceListReport },
            { "ReportServOrderTakeover", TakeoverReport },
        };

        /// <summary>
        /// Returns the process exit code: 0 after a command ran, 1 for a wrong PIN or a caught
        /// failure, 2 for a usage error.
        /// </summary>
        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            int i = 0;
            // Options are read only as leading pairs. For "--data D --pin 7 show X 5", i stops at
            // 4 on "show", leaving X and 5 as the command's arguments. A repeated option keeps its
            // last value, and unknown options are stored but never read. A trailing "--pin" with
            // no value ends the loop, is then looked up as a command and gives the usage text.
            for (; i + 1 < args.Length && args[i].StartsWith("--"); i += 2)
                options[args[i]] = args[i + 1];
            Func<string[], string> command;
            // The lookup ignores case, so "SHOW" and "show" are the same command.
            if (i >= args.Length || !Commands.TryGetValue(args[i], out command))
            {
                Console.Error.WriteLine("usage: FO.exe [--data DIR] [--pin PIN] [--year YYYY] COMMAND [ARGS...]");
                Console.Error.WriteLine("commands: " + string.Join(", ", Commands.Keys));
                return 2;
            }

            string value;
            // An explicit --data wins over the application setting.
            DataConfiguration.Instance.DataFolder = options.TryGetValue("--data", out value) ? value : ConfigurationManager.AppSettings["DataFolder"];
            // Without --year the store opens the current calendar year's data.
            int year = options.TryGetValue("--year", out value) ? int.Parse(value) : DateTime.Today.Year;
            // Forces the static constructor of that type to run now, before the store is opened,
            // rather than waiting for the type's first use.
            RuntimeHelpers.RunClassConstructor(typeof(DB.BusinessUpgradorRegistrator).TypeHandle);
            DataStore.Instance.Open(year);

            // With no --pin the login is tried with an empty string.
            if (!User.Login(options.TryGetValue("--pin", out value) ? value : string.Empty))
            {
                Console.Error.WriteLine("Wrong PIN.");
                return 1;
            }
            // The cultures are set only after login because they come from the logged-in user's
            // profile. They then shape how the command formats its output, while Date and
            // ParseValue read arguments with the invariant culture.
            GlobalizationManager.SetUICulture(User.Current.Profile.LanguageUILCID);
            Thread.CurrentThread.CurrentCulture = GlobalizationManager.CultureDefault;
            GlobalizationManager.SetCurrencySymbol();

            try
            {
                // The command sees only the arguments after its own name. A missing argument such
                // as a[1] throws IndexOutOfRangeException, which the filter below turns into a
                // message.
                Console.Out.WriteLine(command(args.Skip(i + 1).ToArray()));
                return 0;
            }
            catch (Exception e) when (e is ApplicationException || e is InvalidOperationException || e is NotSupportedException || e is ArgumentException || e is IndexOutOfRangeException || e is FormatException
                || e is FileNotFoundException || e is DirectoryNotFoundException || e is ConstraintException)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        /// <summary>Makes the report, lays it out on the report stand-in and returns its printed lines.</summary>
        static string Report(string name, string[] args)
        {
            // Report names are matched with the default comparer, so unlike command names they are
            // case-sensitive.
            Func<string[], XtraReport> make;
            if (!Reports.TryGetValue(name, out make))
                throw new ArgumentException("Reports: " + string.Join(", ", Reports.Keys) + ".");
            // The factory builds the report from the remaining arguments. CreateDocument must run
            // before PrintingSystem.Lines is read, so the lines exist.
            XtraReport report = make(args);
            report.CreateDocument();
            return report.DisplayName + Environment.NewLine + string.Join(Environment.NewLine, report.PrintingSystem.Lines);
        }

        /// <summary>A date argument, e.g. 2026-05-01.</summary>
        static DateTime Date(string s)
        {
            // Parsing with the invariant culture makes date arguments read the same whatever
            // culture the user's profile set.
            return DateTime.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>Ids given as arguments or comma lists, e.g. 1 2 or 1,2.</summary>
        static int[] Ids(params string[] args)
        {
            // Each argument may hold several comma-separated ids, and empty pieces are dropped. So
            // "1,,2" and "3" give 1, 2, 3, and no arguments give an empty array. A non-numeric
            // piece throws FormatException.
            return args.SelectMany(s => s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)).Select(int.Parse).ToArray();
        }

        /// <summary>An entity by class name; ENTITY:KIND calls the entity's static factory with that kind.</summary>
        static EntityDataSet CreateEntity(string name)
        {
            // Text after a second colon is ignored; only parts[0] and parts[1] are used.
            string[] parts = name.Split(':');
            // Matches on the simple class name across the whole assembly, taking the first
            // non-abstract EntityDataSet subclass with that name.
            Type type = typeof(Program).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0] && typeof(EntityDataSet).IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null)
                throw new ArgumentException("No entity " + name + ".");
            if (parts.Length == 1)
                return (EntityDataSet)Activator.CreateInstance(type);
            // The factory is the first public static Create… method that takes one non-primitive
            // parameter and returns this entity type. If there is none, First throws
            // InvalidOperationException.
            MethodInfo factory = type.GetMethods(BindingFlags.Public | BindingFlags.Static).First(m => m.Name.StartsWith("Create") && type.IsAssignableFrom(m.ReturnType) && m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsPrimitive);
            Type kind = factory.GetParameters()[0].ParameterType;
            // An enum kind is parsed by name, case-sensitively. Otherwise the kind names a public
            // static field of the parameter's type. A missing field, or a field holding null,
            // gives "No kind …".
            object arg = kind.IsEnum ? Enum.Parse(kind, parts[1]) : kind.GetField(parts[1])?.GetValue(null) ?? throw new ArgumentException("No kind " + parts[1] + ".");
            return (EntityDataSet)factory.Invoke(null, new[] { arg });
        }

        static EntityDataSet LoadEntity(string name, int id)
        {
            // A missing id leaves the main table empty rather than failing, so the row count below
            // is what reports "No … …".
            EntityDataSet entity = CreateEntity(name);
            entity.LoadEntity(id);
            if (MainTable(entity).Rows.Count == 0)
                throw new ArgumentException(string.Format("No {0} {1}.", name, id));
            return entity;
        }

        static DataColumn KeyColumn(DataTable table)
        {
            // Chooses the key column: the first auto-increment column, else the first primary-key
            // column, else simply the first column.
            return table.Columns.OfType<EntityDataColumnAutoIncrement>().FirstOrDefault() ?? table.PrimaryKey.FirstOrDefault() ?? table.Columns[0];
        }

        static string ToXml(DataSet ds)
        {
            var sw = new StringWriter();
            // Writes data only, without a schema.
            ds.WriteXml(sw);
            return sw.ToString();
        }

        /// <summary>The entity whose main row's key the XML file gives is loaded (else a new one), filled from the file, validated and saved.</summary>
        static string SaveEntity(string name, string file)
        {
            EntityDataSet entity = CreateEntity(name);
            // The XML root's child elements are named after the entity's tables, and their
            // children after columns, which is the shape ToXml writes.
            XElement root = XDocument.Load(file).Root;
            // This first instance is used only to learn the main table's name and key column when
            // no id is given.
            DataTable main = MainTable(entity);
            XElement mainKey = root.Element(main.TableName)?.Element(KeyColumn(main).ColumnName);
            // A missing key element, or a key of 0 or less, creates a new entity. A non-numeric
            // key throws FormatException.
            int id = mainKey == null ? 0 : int.Parse(mainKey.Value);
            if (id > 0)
                entity = LoadEntity(name, id);
            else
                entity.NewEntity();
            // Validation runs after Fill, so the checks see the merged values. Nothing is saved if
            // any error is found.
            return Saved(CheckValid(Fill(entity, root)));
        }

        /// <summary>The entity's copy, with the XML file's values when one is given, validated and saved.</summary>
        static string CopyEntity(string name, int id, string file)
        {
            // Fails if the source id does not exist. The copy is filled and checked like a saved
            // entity, and the printed result is the copy's key.
            EntityDataSet copy = LoadEntity(name, id).CopyEntity();
            return Saved(CheckValid(file == null ? copy : Fill(copy, XDocument.Load(file).Root)));
        }

        /// <summary>
        /// The rows of the XML go into the entity: the main row into its row, other rows into the row
        /// with the same key, else into a new row; then the entity's implicit values, as its form sets them.
        /// </summary>
        static EntityDataSet Fill(EntityDataSet entity, XElement root)
        {
            DataTable main = MainTable(entity);
            // XML elements whose names match no table are skipped.
            foreach (XElement element in root.Elements())
            {
                DataTable table = entity.Tables[element.Name.LocalName];
                if (table == null)
                    continue;
                DataColumn key = KeyColumn(table);
                // When the element has no key child, the key value is DBNull, so it can only match
                // a row whose key is also null.
                object keyValue = ParseValue(key, element.Element(key.ColumnName));
                // The main table always writes into its first row, which LoadEntity or NewEntity
                // must already have made. Several main-table elements all overwrite that one row.
                // Deleted rows are skipped because reading their values throws.
                DataRow row = table == main ? main.Rows[0] : table.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && r[key].Equals(keyValue));
                bool isNew = row == null;
                if (isNew)
                    row = table.NewRow();
                // The main row's key column is passed as the column to skip, so XML cannot change
                // the identity being saved. Child rows take their key from the XML when the key
                // column is writable.
                FillRow(row, element, table == main ? key : null);
                // A new row joins the table only after all its values are set, so the table's
                // constraints see the complete row. A violation surfaces as ConstraintException.
                if (isNew)
                    table.Rows.Add(row);
            }
            // SetImplicitValues is called only when the entity has a public one with no
            // parameters; otherwise this step is skipped.
            entity.GetType().GetMethod("SetImplicitValues", Type.EmptyTypes)?.Invoke(entity, null);
            return entity;
        }

        /// <summary>Puts the values of an XML row element into a row (read-only and calculated columns, and the column skip, stay).</summary>
        static void FillRow(DataRow row, XElement element, DataColumn skip)
        {
            foreach (XElement field in element.Elements())
            {
                DataColumn col = row.Table.Columns[field.Name.LocalName];
                // Unknown columns, read-only columns, expression columns and the skipped key are
                // left unchanged. An empty element sets a string column to an empty string but
                // fails with FormatException for a numeric column.
                if (col != null && !col.ReadOnly && col.Expression == "" && col != skip)
                    row[col] = ParseValue(col, field);
            }
        }

        static object ParseValue(DataColumn col, XElement field)
        {
            // A missing element means DBNull; this case arises only for the key lookup in Fill,
            // since FillRow passes only existing elements.
            return field == null ? DBNull.Value : ParseValue(field.Value, col.DataType);
        }

        /// <summary>A value of the type from invariant text (enums by name).</summary>
        static object ParseValue(string value, Type type)
        {
            // Enum names are matched without regard to case.
            if (type.IsEnum)
                return Enum.Parse(type, value, true);
            // Binary columns are read as base-64 text, the form WriteXml uses for them.
            if (type == typeof(byte[]))
                return Convert.FromBase64String(value);
            if (type == typeof(Guid))
                return Guid.Parse(value);
            // Numbers use the invariant culture, so "1.5" is read as one and a half whatever the
            // user's culture is.
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Runs the entity's Validate; its column and business errors end the command.</summary>
        static EntityDataSet CheckValid(EntityDataSet entity)
        {
            entity.Validate();
            // Column errors are added after the business errors, each as "table.column: message".
            var errors = new List<string>(entity.BusinessErrors);
            foreach (DataTable table in entity.Tables)
                foreach (DataRow row in table.GetErrors())
                    errors.AddRange(row.GetColumnsInError().Select(c => table.TableName + "." + c.ColumnName + ": " + row.GetColumnError(c)));
            // Each error passes through Text so resource keys become readable text. The
            // ApplicationException is reported by Main with exit code 1.
            if (errors.Count > 0)
                throw new ApplicationException(string.Join(Environment.NewLine, errors.Select(Text)));
            return entity;
        }

        static string Saved(EntityDataSet entity)
        {
            entity.SaveEntity();
            // The printed result is the main row's key as it stands after the save.
            return MainTable(entity).Rows[0][KeyColumn(MainTable(entity))].ToString();
        }

        /// <summary>The table whose key LoadEntity takes: an account entity loads by its account.</summary>
        static DataTable MainTable(EntityDataSet entity)
        {
            // An entity that has a tblAccount table is keyed by that table even when it is not
            // first; any other entity uses its first table.
            return entity.Tables["tblAccount"] ?? entity.Tables[0];
        }

        static string DeleteEntity(string name, int id)
        {
            string[] usings;
            // RefuseUsed runs before the entity is loaded, so it is given only the name and id.
            RefuseUsed(name, new object[] { id });
            LoadEntity(name, id).DeleteEntity(out usings);
            // A non-null list means the delete was refused. Its entries are turned into text, and
            // the command fails with exit code 1.
            if (usings != null)
                throw new ApplicationException("Still used by: " + string.Join(", ", usings.Select(UsedBy)));
            return "deleted";
        }

        /// <summary>A delete guard's answer: a resource key (ws_…) as its text, a document number as it is.</summary>
        static string UsedBy(string used)
        {
            // Entries starting with "ws_" are resource keys and are translated; anything else is
            // shown unchanged.
            return used.StartsWith("ws_") ? Text(used) : used;
        }

        /// <summary>The resource text of an error key, from the resources that hold it.</summary>
        static string Text(string error)
        {
            // The key is what follows the last ": ". For "tblX.Name: ws_Required", at points just
            // past the colon, the key is "ws_Required", and the prefix "tblX.Name:" is kept. With
            // no ": ", at is 0 and the whole string is the key.
            int at = error.LastIndexOf(": ", StringComparison.Ordinal) + 1;
            string key = error.Substring(at).Trim();
            // Looks through every embedded .Resources.resources file, using the culture Main set,
            // and takes the first value that exists and differs from the key itself.
            string text = typeof(Program).Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".Resources.resources"))
                .Select(n => new ResourceManager(n.Substring(0, n.Length - ".resources".Length), typeof(Program).Assembly).GetString(key))
                .FirstOrDefault(s => s != null && s != key);
            // If no resource holds the key, the key itself is returned in place of the text.
            return error.Substring(0, at) + (at > 0 ? " " : "") + (text ?? key);
        }
    }
}
