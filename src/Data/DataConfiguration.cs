using System.Configuration;
using System.IO;

namespace FO.Data
{
    /// <summary>Database engine of the data store.</summary>
    public enum DbEngineType
    {
        Access,
        MSSql
    }

    /// <summary>
    /// Where the data lives: the data folder (set by the start, default appSettings DataFolder)
    /// and the folders and files under it.
    /// </summary>
    public class DataConfiguration
    {
        public static readonly DataConfiguration Instance = new DataConfiguration();

        string _dataFolder;

        public string DataFolder
        {
            get { return _dataFolder ?? (_dataFolder = Path.GetFullPath(ConfigurationManager.AppSettings["DataFolder"] ?? "data")); }
            set { _dataFolder = Path.GetFullPath(value); }
        }

        public string DBFolder { get { return Path.Combine(DataFolder, "DB"); } }

        public string BackupFolder { get { return Path.Combine(DataFolder, "Backup"); } }

        public string SecureSettingFileName { get { return Path.Combine(DataFolder, "FO.secure.config"); } }

        public DbEngineType DbEngine { get { return DbEngineType.Access; } }
    }
}
