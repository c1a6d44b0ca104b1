/*
 * Builds, from the table's stored columns (DataUtility.StoredColumns) and the chosen key column,
 * the SQL text for insert with and without the key, for update and delete by key, and a SELECT
 * command over all fields. SetDataAdapter then puts these on a DbDataAdapter as commands whose
 * parameters read from row columns, so the adapter can write the table's changes. SetSelectCommand
 * can narrow the select to rows with one int value before the adapter is set. Every parameter is
 * named "@" plus its column name, which ties the SQL text and the bound parameters together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FO.Data
{
    /// <summary>
    /// SELECT / INSERT / UPDATE / DELETE commands of an entity table by its key column, for a
    /// data adapter or for DataManager.UpdateEntityTable.
    /// </summary>
    public class DataTableCommandBuilder
    {
        readonly Database _db;
        readonly DataTable _tbl;
        readonly DataColumn _keyCol;

        public DataTableCommandBuilder(Database db, DataTable tbl, DataColumn keyCol)
        {
            _db = db;
            _tbl = tbl;
            _keyCol = keyCol;
            // The order of these columns sets the order of columns and parameters in every
            // statement built below.
            List<DataColumn> cols = DataUtility.StoredColumns(tbl).ToList();
            InsertColumnsNoKey = cols.Where(c => c != keyCol).ToArray();
            // A read-only column (e.g. a balance kept by SQL updates) is written on insert only.
            UpdateColumns = InsertColumnsNoKey.Where(c => !c.ReadOnly).ToArray();
            InsertColumns = cols.ToArray();
            string t = "[" + tbl.TableName + "]";
            // Update and delete share this key condition; key column "ID" gives "[ID]=@ID".
            string k = "[" + keyCol.ColumnName + "]=@" + keyCol.ColumnName;
            InsertSql = Insert(t, InsertColumns);
            InsertSqlNoKey = Insert(t, InsertColumnsNoKey);
            UpdateSql = string.Format("UPDATE {0} SET {1} WHERE {2}", t,
                string.Join(", ", UpdateColumns.Select(c => "[" + c.ColumnName + "]=@" + c.ColumnName)), k);
            DeleteSql = string.Format("DELETE FROM {0} WHERE {1}", t, k);
            // Until SetSelectCommand is called, the select command reads every row of the table.
            CommandSelect = db.GetSqlStringCommand(string.Format("SELECT {0} FROM {1}", DataUtility.CreateFieldString(tbl), t));
        }

        static string Insert(string t, DataColumn[] cols)
        {
            // Columns A and B on table [T] give "INSERT INTO [T] ([A], [B]) VALUES (@A, @B)".
            return string.Format("INSERT INTO {0} ({1}) VALUES ({2})", t,
                string.Join(", ", cols.Select(c => "[" + c.ColumnName + "]")), string.Join(", ", cols.Select(c => "@" + c.ColumnName)));
        }

        public DataColumn[] InsertColumns { get; private set; }

        public DataColumn[] InsertColumnsNoKey { get; private set; }

        public DataColumn[] UpdateColumns { get; private set; }

        public string InsertSql { get; private set; }

        /// <summary>INSERT without the key column (the database gives it).</summary>
        public string InsertSqlNoKey { get; private set; }

        public string UpdateSql { get; private set; }

        public string DeleteSql { get; private set; }

        public DbCommand CommandSelect { get; private set; }

        /// <summary>Makes the select command read the rows whose column equals the value.</summary>
        public void SetSelectCommand(DataColumn col, int value)
        {
            // This replaces the earlier command object, so its connection and transaction are
            // lost; SetDataAdapterSelect must be called again after it.
            CommandSelect = _db.GetSqlStringCommand(string.Format("SELECT {0} FROM [{1}] WHERE [{2}]=@VAL",
                DataUtility.CreateFieldString(_tbl), _tbl.TableName, col.ColumnName));
            _db.AddInParameter(CommandSelect, "@VAL", DbType.Int32, value);
        }

        public void SetSelectCommandValue(DataColumn col, int value)
        {
            SetSelectCommand(col, value);
        }

        public void SetDataAdapterSelect(ref DbDataAdapter adapter, DbConnection conn, DbTransaction trans = null)
        {
            // The adapter gets this same command object, so a later call with another connection
            // also changes the command that earlier adapters hold.
            CommandSelect.Connection = conn;
            CommandSelect.Transaction = trans;
            adapter.SelectCommand = CommandSelect;
        }

        /// <summary>Gives the adapter all four commands, with parameters bound to the row's columns.</summary>
        public void SetDataAdapter(ref DbDataAdapter adapter, DbConnection conn, DbTransaction trans)
        {
            SetDataAdapterSelect(ref adapter, conn, trans);
            // The insert uses the text without the key, leaving the key to the database. The
            // command text has no statement that reads the new key back into the row.
            adapter.InsertCommand = AdapterCommand(InsertSqlNoKey, conn, trans, InsertColumnsNoKey, null);
            adapter.UpdateCommand = AdapterCommand(UpdateSql, conn, trans, UpdateColumns, _keyCol);
            // Delete binds only the key parameter.
            adapter.DeleteCommand = AdapterCommand(DeleteSql, conn, trans, new DataColumn[0], _keyCol);
        }

        DbCommand AdapterCommand(string sql, DbConnection conn, DbTransaction trans, IEnumerable<DataColumn> cols, DataColumn keyCol)
        {
            DbCommand cmd = _db.GetSqlStringCommand(sql);
            cmd.Connection = conn;
            cmd.Transaction = trans;
            foreach (DataColumn c in cols)
                AddParam(cmd, c, DataRowVersion.Current);
            // The key is bound to the Original row version, so update and delete find the row by
            // the key it had when it was loaded, even if the current key value has changed.
            if (keyCol != null)
                AddParam(cmd, keyCol, DataRowVersion.Original);
            return cmd;
        }

        static void AddParam(DbCommand cmd, DataColumn col, DataRowVersion version)
        {
            DbParameter p = cmd.CreateParameter();
            p.ParameterName = "@" + col.ColumnName;
            p.DbType = GetDbType(col.DataType);
            p.SourceColumn = col.ColumnName;
            p.SourceVersion = version;
            cmd.Parameters.Add(p);
        }

        internal static DbType GetDbType(Type t)
        {
            // Decimal maps to Currency. Guid and byte[] are tested after the switch because their
            // TypeCode is Object. Any other type, such as char or unsigned integers, falls through
            // to DbType.Object.
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean: return DbType.Boolean;
                case TypeCode.Byte: return DbType.Byte;
                case TypeCode.Int16: return DbType.Int16;
                case TypeCode.Int32: return DbType.Int32;
                case TypeCode.Int64: return DbType.Int64;
                case TypeCode.Single: return DbType.Single;
                case TypeCode.Double: return DbType.Double;
                case TypeCode.Decimal: return DbType.Currency;
                case TypeCode.DateTime: return DbType.DateTime;
                case TypeCode.String: return DbType.String;
            }
            if (t == typeof(Guid)) return DbType.Guid;
            if (t == typeof(byte[])) return DbType.Binary;
            return DbType.Object;
        }
    }
}
