// Stand-in for the MS Access (Jet) database engine: a command that takes Jet SQL and OLE DB style
// parameters, and runs the SQLite translation with the values bound in the order they were added.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace Stubs.JetSqlite
{
    public sealed class JetSqliteCommand : DbCommand
    {
        readonly JetSqliteParameterCollection _parameters = new JetSqliteParameterCollection();
        JetSqliteConnection _connection;
        JetSqliteTransaction _transaction;

        public override string CommandText { get; set; } = "";
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.Both;

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set { _connection = (JetSqliteConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return _parameters; } }

        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set { _transaction = (JetSqliteTransaction)value; }
        }

        protected override DbParameter CreateDbParameter()
        {
            return new JetSqliteParameter();
        }

        /// <summary>
        /// This does nothing, whereas OleDbCommand.Cancel asks the provider to stop a running
        /// command.
        /// </summary>
        public override void Cancel()
        {
        }

        /// <summary>
        /// This does nothing, whereas OleDbCommand.Prepare has the provider prepare the statement.
        /// </summary>
        public override void Prepare()
        {
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = CreateInner())
                return cmd.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (DbDataReader reader = ExecuteReader())
                return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            SqliteCommand cmd = CreateInner();
            return new JetSqliteDataReader(cmd, cmd.ExecuteReader(behavior));
        }

        SqliteCommand CreateInner()
        {
            if (_connection == null)
                throw new InvalidOperationException("The command has no connection.");
            int count;
            string sql = JetSql.Translate(CommandText, out count);
            if (count > _parameters.Count)
                throw new InvalidOperationException("No value given for one or more required parameters.");
            var cmd = new SqliteCommand(sql, _connection.Inner, _transaction == null ? null : _transaction.Inner);
            cmd.CommandTimeout = CommandTimeout;
            for (int k = 0; k < count; k++)
                cmd.Parameters.Add(Bind(JetSql.ParamName(k + 1), (JetSqliteParameter)_parameters[k]));
            return cmd;
        }

        /// <summary>
        /// SQLite value for a parameter: dates as text in JetSql.DateFormat (DbType.Date drops the time,
        /// as OLE DB's DBDate does), booleans 1/0, numbers as integer or real, Guid and byte[] as they are.
        /// </summary>
        static SqliteParameter Bind(string name, JetSqliteParameter prm)
        {
            object value = prm.Value;
            var result = new SqliteParameter(name, DbType.String);
            if (value is string && (prm.DbType == DbType.Date || prm.DbType == DbType.DateTime))
                value = DateTime.Parse((string)value, CultureInfo.InvariantCulture);
            switch (value == null ? TypeCode.DBNull : Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.DBNull:
                case TypeCode.Empty:
                    result.Value = DBNull.Value;
                    break;
                case TypeCode.DateTime:
                    DateTime date = (DateTime)value;
                    result.Value = JetSql.FormatDate(prm.DbType == DbType.Date ? date.Date : date);
                    break;
                case TypeCode.Boolean:
                    result.DbType = DbType.Int64;
                    result.Value = (bool)value ? 1L : 0L;
                    break;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    result.DbType = DbType.Int64;
                    result.Value = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                    break;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    result.DbType = DbType.Double;
                    result.Value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    break;
                default:
                    if (value is Guid || value is byte[])
                    {
                        result.DbType = value is Guid ? DbType.Guid : DbType.Binary;
                        result.Value = value;
                    }
                    else
                        result.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
                    break;
            }
            return result;
        }
    }
}
