using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using FO.Data.DbUpgrade;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FO.Data
{
    /// <summary>A database of the data store: the support database or one economic period.</summary>
    public class DataSource
    {
        public static readonly DataSource SupportDb = new DataSource("Support");

        public DataSource(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public string DataSourceKey { get { return Name; } }
    }

    /// <summary>The period databases: one per economic period (year) whose file exists.</summary>
    public static class PeriodDataSourceManager
    {
        public static IEnumerable<DataSource> DataSources
        {
            get { return EconomicalPeriodManager.Years.Select(y => new DataSource(y.ToString())); }
        }
    }
}

namespace FO.Data.DbStruct
{
    /// <summary>
    /// The databases of the program: the support database and the database of the current
    /// economic period. A database that does not exist is created from the schema script and
    /// brought to the newest version.
    /// </summary>
    public abstract class DataStore
    {
        static DataStore _instance;

        /// <summary>Tenant scope; empty for the single desktop data store.</summary>
        public static string DatabaseScope { get; set; } = string.Empty;

        public static DataStore Instance
        {
            get { return _instance ?? (_instance = new MSAccessDataStore()); }
            set { _instance = value; }
        }

        readonly Dictionary<string, Database> _databases = new Dictionary<string, Database>();

        public DbProviderFactory Factory
        {
            get { return DbProviderFactories.GetFactory(ConfigurationManager.AppSettings["DbProviderInvariantName"]); }
        }

        public abstract string GetConnectionString(string dataSourceKey);

        public abstract bool DatabaseExists(string dataSourceKey);

        /// <summary>The database of a data source; created when it does not exist yet.</summary>
        public Database GetDatabase(string dataSourceKey)
        {
            Database db;
            if (_databases.TryGetValue(dataSourceKey, out db))
                return db;
            bool exists = DatabaseExists(dataSourceKey);
            db = new GenericDatabase(GetConnectionString(dataSourceKey), Factory);
            if (!exists)
                CreateDatabase(db, dataSourceKey == DataSource.SupportDb.Name ? "FO.DB.Support.sql" : "FO.DB.Period.sql");
            _databases[dataSourceKey] = db;
            if (dataSourceKey != DataSource.SupportDb.Name)
                DbUpgradeManager.UpgradeDatabase(db);
            return db;
        }

        public Database SupportDatabase { get { return GetDatabase(DataSource.SupportDb.Name); } }

        /// <summary>The database of the current economic period.</summary>
        public Database PeriodDatabase
        {
            get { return GetDatabase(EconomicalPeriodManager.Current.Year.ToString()); }
        }

        /// <summary>Opens (creating them if needed) the support database and the database of the year.</summary>
        public void Open(int year)
        {
            GetDatabase(DataSource.SupportDb.Name);
            EconomicalPeriodManager.SetCurrent(year);
            GetDatabase(year.ToString());
        }

        protected virtual void CreateDatabase(Database db, string scriptResource)
        {
            string script;
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(scriptResource))
            using (StreamReader rd = new StreamReader(s))
                script = rd.ReadToEnd();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                foreach (string sql in SplitScript(script))
                {
                    DbCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Statements of a script: a ';' ends one at the end of a line; '--' lines are comments.</summary>
        static IEnumerable<string> SplitScript(string script)
        {
            var sb = new System.Text.StringBuilder();
            foreach (string raw in script.Replace("\r", "").Split('\n'))
            {
                string line = raw.TrimEnd();
                if (line.TrimStart().StartsWith("--"))
                    continue;
                if (line.EndsWith(";"))
                {
                    sb.AppendLine(line.Substring(0, line.Length - 1));
                    if (sb.ToString().Trim().Length > 0)
                        yield return sb.ToString();
                    sb.Clear();
                }
                else
                    sb.AppendLine(line);
            }
            if (sb.ToString().Trim().Length > 0)
                yield return sb.ToString();
        }
    }

    /// <summary>Access data store: one database file per data source in the DB folder.</summary>
    public class MSAccessDataStore : DataStore
    {
        public string GetDatabasePath(string dataSourceKey)
        {
            return Path.Combine(DataConfiguration.Instance.DBFolder, "FO_" + dataSourceKey + ".mdb");
        }

        public override string GetConnectionString(string dataSourceKey)
        {
            return "Data Source=" + GetDatabasePath(dataSourceKey);
        }

        public override bool DatabaseExists(string dataSourceKey)
        {
            Directory.CreateDirectory(DataConfiguration.Instance.DBFolder);
            return File.Exists(GetDatabasePath(dataSourceKey));
        }
    }
}
