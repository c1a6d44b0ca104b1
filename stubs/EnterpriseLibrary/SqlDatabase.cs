// Stand-in for Enterprise Library Data's SqlDatabase (SQL Server through SqlClient), used for POHODA's
// databases. No SQL Server here: "Server=<folder>;Database=<name>;..." opens the SQLite file
// <folder>/<name>.db through the Jet-over-SQLite provider (Stubs.JetSqlite); user and password are ignored.
using System.Data.Common;
using System.IO;
using Stubs.JetSqlite;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString)
            : base(ToSqliteFile(connectionString), JetSqliteFactory.Instance)
        {
        }

        static string ToSqliteFile(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object server, database;
            builder.TryGetValue("Server", out server);
            builder.TryGetValue("Database", out database);
            var result = new DbConnectionStringBuilder();
            result["Data Source"] = Path.Combine((string)server ?? ".", database + ".db");
            return result.ConnectionString;
        }
    }
}
