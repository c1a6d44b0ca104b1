// Stand-in for the MS Access (Jet) database engine, reached by FO through OLE DB: an ADO.NET provider
// over SQLite (Debian's Mono.Data.Sqlite). Registered in FO.exe.config as invariant "FO.JetSqlite".
using System.Data.Common;

namespace Stubs.JetSqlite
{
    public sealed class JetSqliteFactory : DbProviderFactory
    {
        public static readonly JetSqliteFactory Instance = new JetSqliteFactory();

        public override DbConnection CreateConnection()
        {
            return new JetSqliteConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new JetSqliteCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new JetSqliteParameter();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new JetSqliteDataAdapter();
        }
    }

    public sealed class JetSqliteDataAdapter : DbDataAdapter
    {
    }
}
