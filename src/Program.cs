using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Linq;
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
            { "copy", a => Saved(CheckValid(LoadEntity(a[0], int.Parse(a[1])).CopyEntity())) },
            { "delete", a => DeleteEntity(a[0], int.Parse(a[1])) },
            // START: settings, users, periods, lists, infrastructure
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
            { "commlog-purge", a => { new Online.DataManagerCommunicationLog().QuickDeleteDate(DateTime.Parse(a[0], CultureInfo.InvariantCulture)); return "purged"; } },
            { "licence", LicenceCommand },
            { "interchange", InterchangeCommand },
            { "layout", LayoutCommand },
            { "aircraft", AircraftCommand },

            // ACC: accounts, airplanes, people

            // MB: main books, flight orders

            // SRV: service and POHODA

            // STO: stores

            // FIN: financial evidence, work activity, statistics, tools

            // SCH: school, calendar, CAMO

        };

        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            int i = 0;
            for (; i + 1 < args.Length && args[i].StartsWith("--"); i += 2)
                options[args[i]] = args[i + 1];
            Func<string[], string> command;
            if (i >= args.Length || !Commands.TryGetValue(args[i], out command))
            {
                Console.Error.WriteLine("usage: FO.exe [--data DIR] [--pin PIN] [--year YYYY] COMMAND [ARGS...]");
                Console.Error.WriteLine("commands: " + string.Join(", ", Commands.Keys));
                return 2;
            }

            string value;
            DataConfiguration.Instance.DataFolder = options.TryGetValue("--data", out value) ? value : ConfigurationManager.AppSettings["DataFolder"];
            int year = options.TryGetValue("--year", out value) ? int.Parse(value) : DateTime.Today.Year;
            RuntimeHelpers.RunClassConstructor(typeof(DB.BusinessUpgradorRegistrator).TypeHandle);
            DataStore.Instance.Open(year);

            if (!User.Login(options.TryGetValue("--pin", out value) ? value : string.Empty))
            {
                Console.Error.WriteLine("Wrong PIN.");
                return 1;
            }
            GlobalizationManager.SetUICulture(User.Current.Profile.LanguageUILCID);
            Thread.CurrentThread.CurrentCulture = GlobalizationManager.CultureDefault;
            GlobalizationManager.SetCurrencySymbol();

            try
            {
                Console.Out.WriteLine(command(args.Skip(i + 1).ToArray()));
                return 0;
            }
            catch (Exception e) when (e is ApplicationException || e is InvalidOperationException || e is NotSupportedException || e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        static EntityDataSet CreateEntity(string name)
        {
            Type type = typeof(Program).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(EntityDataSet).IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null)
                throw new ArgumentException("No entity " + name + ".");
            return (EntityDataSet)Activator.CreateInstance(type);
        }

        static EntityDataSet LoadEntity(string name, int id)
        {
            EntityDataSet entity = CreateEntity(name);
            entity.LoadEntity(id);
            if (entity.Tables[0].Rows.Count == 0)
                throw new ArgumentException(string.Format("No {0} {1}.", name, id));
            return entity;
        }

        static DataColumn KeyColumn(DataTable table)
        {
            return table.Columns.OfType<EntityDataColumnAutoIncrement>().FirstOrDefault() ?? table.PrimaryKey.FirstOrDefault() ?? table.Columns[0];
        }

        static string ToXml(DataSet ds)
        {
            var sw = new StringWriter();
            ds.WriteXml(sw);
            return sw.ToString();
        }

        /// <summary>
        /// The rows of the XML file go into the entity: the main row into its loaded (or new) row,
        /// other rows into the row with the same key, else into a new row.
        /// </summary>
        static string SaveEntity(string name, string file)
        {
            EntityDataSet entity = CreateEntity(name);
            XElement root = XDocument.Load(file).Root;
            DataTable main = entity.Tables[0];
            XElement mainKey = root.Element(main.TableName)?.Element(KeyColumn(main).ColumnName);
            int id = mainKey == null ? 0 : int.Parse(mainKey.Value);
            if (id > 0)
                entity = LoadEntity(name, id);
            else
                entity.NewEntity();

            foreach (XElement element in root.Elements())
            {
                DataTable table = entity.Tables[element.Name.LocalName];
                if (table == null)
                    continue;
                DataColumn key = KeyColumn(table);
                object keyValue = ParseValue(key, element.Element(key.ColumnName));
                DataRow row = table == main ? main.Rows[0] : table.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && r[key].Equals(keyValue));
                bool isNew = row == null;
                if (isNew)
                    row = table.NewRow();
                foreach (XElement field in element.Elements())
                {
                    DataColumn col = table.Columns[field.Name.LocalName];
                    if (col != null && !col.ReadOnly && !(col == key && table == main))
                        row[col] = ParseValue(col, field);
                }
                if (isNew)
                    table.Rows.Add(row);
            }
            return Saved(CheckValid(entity));
        }

        static object ParseValue(DataColumn col, XElement field)
        {
            if (field == null)
                return DBNull.Value;
            if (col.DataType == typeof(byte[]))
                return Convert.FromBase64String(field.Value);
            if (col.DataType == typeof(Guid))
                return Guid.Parse(field.Value);
            return Convert.ChangeType(field.Value, col.DataType, CultureInfo.InvariantCulture);
        }

        /// <summary>Runs the entity's Validate; its column and business errors end the command.</summary>
        static EntityDataSet CheckValid(EntityDataSet entity)
        {
            entity.Validate();
            var errors = new List<string>(entity.BusinessErrors);
            foreach (DataTable table in entity.Tables)
                foreach (DataRow row in table.GetErrors())
                    errors.AddRange(row.GetColumnsInError().Select(c => table.TableName + "." + c.ColumnName + ": " + row.GetColumnError(c)));
            if (errors.Count > 0)
                throw new ApplicationException(string.Join(Environment.NewLine, errors.Select(Text)));
            return entity;
        }

        static string Saved(EntityDataSet entity)
        {
            entity.SaveEntity();
            return entity.Tables[0].Rows[0][KeyColumn(entity.Tables[0])].ToString();
        }

        static string DeleteEntity(string name, int id)
        {
            string[] usings;
            LoadEntity(name, id).DeleteEntity(out usings);
            if (usings != null)
                throw new ApplicationException("Still used by: " + string.Join(", ", usings));
            return "deleted";
        }

        /// <summary>The resource text of an error key, from the resources that hold it.</summary>
        static string Text(string error)
        {
            int at = error.LastIndexOf(": ", StringComparison.Ordinal) + 1;
            string key = error.Substring(at).Trim();
            string text = typeof(Program).Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".Resources.resources"))
                .Select(n => new ResourceManager(n.Substring(0, n.Length - ".resources".Length), typeof(Program).Assembly).GetString(key))
                .FirstOrDefault(s => s != null);
            return error.Substring(0, at) + (at > 0 ? " " : "") + (text ?? key);
        }
    }
}
