// Stand-in for Enterprise Library Data (Microsoft.Practices.EnterpriseLibrary.Data), which no package
// registry here serves: a small working replacement over DbProviderFactory with the members FO calls.
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        readonly string _connectionString;
        readonly DbProviderFactory _factory;

        protected Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            _connectionString = connectionString;
            _factory = dbProviderFactory;
        }

        public string ConnectionString { get { return _connectionString; } }

        public DbProviderFactory DbProviderFactory { get { return _factory; } }

        public virtual DbConnection CreateConnection()
        {
            DbConnection conn = _factory.CreateConnection();
            conn.ConnectionString = _connectionString;
            return conn;
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            // Unlike Enterprise Library, which throws an ArgumentException for a null or empty
            // query, this stub builds the command with whatever text it is given.
            DbCommand cmd = _factory.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = query;
            return cmd;
        }

        public DbDataAdapter GetDataAdapter()
        {
            return _factory.CreateDataAdapter();
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            DbParameter prm = _factory.CreateParameter();
            prm.ParameterName = name;
            prm.DbType = dbType;
            prm.Direction = ParameterDirection.Input;
            prm.Value = value ?? System.DBNull.Value;
            command.Parameters.Add(prm);
        }

        public object ExecuteScalar(DbCommand command)
        {
            return Run(command, c => c.ExecuteScalar());
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            return Run(command, c => c.ExecuteNonQuery());
        }

        public IDataReader ExecuteReader(DbCommand command)
        {
            if (command.Connection != null)
                return command.ExecuteReader();
            DbConnection conn = CreateConnection();
            conn.Open();
            command.Connection = conn;
            return command.ExecuteReader(CommandBehavior.CloseConnection);
        }

        public IDataReader ExecuteReader(CommandType commandType, string commandText)
        {
            DbCommand cmd = GetSqlStringCommand(commandText);
            cmd.CommandType = commandType;
            return ExecuteReader(cmd);
        }

        public void LoadDataSet(DbCommand command, DataSet dataSet, string tableName)
        {
            Run(command, c =>
            {
                DbDataAdapter adapter = GetDataAdapter();
                adapter.SelectCommand = c;
                return adapter.Fill(dataSet, tableName);
            });
        }

        T Run<T>(DbCommand command, System.Func<DbCommand, T> action)
        {
            // A command that already has a connection runs on it, and a borrowed one is detached
            // afterwards; Enterprise Library always opens its own connection and assigns it to the
            // command.
            if (command.Connection != null)
                return action(command);
            using (DbConnection conn = CreateConnection())
            {
                conn.Open();
                command.Connection = conn;
                try { return action(command); }
                finally { command.Connection = null; }
            }
        }
    }

    public class GenericDatabase : Database
    {
        public GenericDatabase(string connectionString, DbProviderFactory dbProviderFactory)
            : base(connectionString, dbProviderFactory)
        {
        }
    }
}
