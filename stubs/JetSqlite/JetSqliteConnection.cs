// Stand-in for the MS Access (Jet) database engine: a connection to one database file, kept as a SQLite
// file at the same path. "Data Source=<file>" (an OLE DB string's Provider and other keys are ignored);
// a missing file is created when opened.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Stubs.JetSqlite
{
    public sealed class JetSqliteConnection : DbConnection
    {
        static JetSqliteConnection()
        {
            JetFunctions.Register();
        }

        readonly SqliteConnection _inner = new SqliteConnection();
        string _connectionString = "";
        string _dataSource = "";

        internal SqliteConnection Inner { get { return _inner; } }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = value ?? "" };
                object dataSource;
                _dataSource = builder.TryGetValue("Data Source", out dataSource) ? (string)dataSource : "";
                _inner.ConnectionString = new SqliteConnectionStringBuilder { DataSource = _dataSource }.ConnectionString;
                _connectionString = value ?? "";
            }
        }

        public override string Database { get { return ""; } }

        public override string DataSource { get { return _dataSource; } }

        /// <summary>
        /// This gives the version of the SQLite library, not the Jet engine version that
        /// OleDbConnection would report.
        /// </summary>
        public override string ServerVersion { get { return _inner.ServerVersion; } }

        public override ConnectionState State { get { return _inner.State; } }

        public override void Open()
        {
            _inner.Open();
        }

        public override void Close()
        {
            _inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new System.NotSupportedException();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new JetSqliteTransaction(this, _inner.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand()
        {
            return new JetSqliteCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class JetSqliteTransaction : DbTransaction
    {
        readonly JetSqliteConnection _connection;
        readonly SqliteTransaction _inner;

        internal JetSqliteTransaction(JetSqliteConnection connection, SqliteTransaction inner)
        {
            _connection = connection;
            _inner = inner;
        }

        internal SqliteTransaction Inner { get { return _inner; } }

        protected override DbConnection DbConnection { get { return _connection; } }

        public override IsolationLevel IsolationLevel { get { return _inner.IsolationLevel; } }

        public override void Commit()
        {
            _inner.Commit();
        }

        public override void Rollback()
        {
            _inner.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
