using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FO.Data.DbUpgrade
{
    /// <summary>The database version an upgrader brings a database to.</summary>
    public class DbUpgradeVersion
    {
        public int DbVersion { get; set; }
    }

    /// <summary>A business step that brings a database to Version.DbVersion.</summary>
    public abstract class BusinessDbUpgrader
    {
        protected BusinessDbUpgrader()
        {
            Version = new DbUpgradeVersion();
        }

        public DbUpgradeVersion Version { get; private set; }

        public abstract void Upgrade(DataContext ctx);
    }

    /// <summary>
    /// Brings a database to the newest version: each registered upgrader whose version is above
    /// the version stored in tblDbVersion runs once, in version order, in a transaction with the
    /// new version stored.
    /// </summary>
    public static class DbUpgradeManager
    {
        static readonly List<BusinessDbUpgrader> _upgraders = new List<BusinessDbUpgrader>();

        public static void RegisterBusinessUpgradors(BusinessDbUpgrader[] upgraders)
        {
            _upgraders.AddRange(upgraders);
        }

        public static void UpgradeDatabase(Database db)
        {
            foreach (BusinessDbUpgrader up in _upgraders.OrderBy(u => u.Version.DbVersion).ToList())
            {
                DataManager.RunInDataContext(db, true, ctx =>
                {
                    int count = ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblDbVersion");
                    if (count > 0 && ctx.RunSqlGetScalar<int>("SELECT MAX(DbVersion) FROM tblDbVersion") >= up.Version.DbVersion)
                        return;
                    up.Upgrade(ctx);
                    CommandParam ver = CommandParam.Int("@VER", up.Version.DbVersion);
                    ctx.RunSql(count > 0 ? "UPDATE tblDbVersion SET DbVersion=@VER" : "INSERT INTO tblDbVersion (DbVersion) VALUES (@VER)", ver);
                });
            }
        }
    }
}
