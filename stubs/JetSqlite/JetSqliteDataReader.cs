// Stand-in for the MS Access (Jet) database engine: a data reader that reports the .NET types Jet's
// OLE DB provider gives, from the column's declared Jet type (COUNTER/LONG -> Int32, YESNO -> Boolean,
// CURRENCY -> Decimal, ...). Expression columns (no declared type) take their type from the first row:
// integers as Int32 (Int64 if too large), reals as Double, dates (text in JetSql.DateFormat) as DateTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Stubs.JetSqlite
{
    public sealed class JetSqliteDataReader : DbDataReader
    {
        static readonly Dictionary<string, Type> JetTypes = new Dictionary<string, Type>
        {
            { "COUNTER", typeof(int) }, { "AUTOINCREMENT", typeof(int) }, { "LONG", typeof(int) },
            { "INTEGER", typeof(int) }, { "INT", typeof(int) },
            { "SHORT", typeof(short) }, { "SMALLINT", typeof(short) }, { "BYTE", typeof(byte) },
            { "TEXT", typeof(string) }, { "VARCHAR", typeof(string) }, { "CHAR", typeof(string) },
            { "MEMO", typeof(string) },
            { "CURRENCY", typeof(decimal) }, { "MONEY", typeof(decimal) }, { "DECIMAL", typeof(decimal) },
            { "NUMERIC", typeof(decimal) },
            { "YESNO", typeof(bool) }, { "BIT", typeof(bool) },
            { "DATETIME", typeof(DateTime) }, { "DATE", typeof(DateTime) },
            { "DOUBLE", typeof(double) }, { "FLOAT", typeof(double) },
            { "SINGLE", typeof(float) }, { "REAL", typeof(float) },
            { "GUID", typeof(Guid) },
            { "LONGBINARY", typeof(byte[]) }, { "OLEOBJECT", typeof(byte[]) }, { "IMAGE", typeof(byte[]) },
            { "BINARY", typeof(byte[]) },
        };

        static readonly Regex DateText = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d(\.\d+)?$");

        readonly SqliteCommand _command;
        readonly SqliteDataReader _inner;
        Type[] _types;
        bool _hasRow, _peeked;

        internal JetSqliteDataReader(SqliteCommand command, SqliteDataReader inner)
        {
            _command = command;
            _inner = inner;
            Peek();
        }

        // The first row is read ahead, so that expression columns can be typed from it.
        void Peek()
        {
            _types = null;
            _hasRow = _inner.FieldCount > 0 && _inner.Read();
            _peeked = true;
        }

        public override bool Read()
        {
            if (_peeked)
            {
                _peeked = false;
                return _hasRow;
            }
            return _hasRow = _inner.Read();
        }

        public override bool NextResult()
        {
            if (!_inner.NextResult())
                return false;
            Peek();
            return true;
        }

        public override Type GetFieldType(int ordinal)
        {
            if (_types == null)
            {
                _types = new Type[_inner.FieldCount];
                for (int i = 0; i < _types.Length; i++)
                    _types[i] = TypeOf(i);
            }
            return _types[ordinal];
        }

        Type TypeOf(int i)
        {
            string declared = _inner.GetDataTypeName(i) ?? "";
            declared = declared.Split('(', ' ')[0].ToUpperInvariant();
            Type type;
            if (JetTypes.TryGetValue(declared, out type))
                return type;
            object value = _hasRow ? _inner.GetValue(i) : DBNull.Value;
            if (value is long)
                return (long)value >= int.MinValue && (long)value <= int.MaxValue ? typeof(int) : typeof(long);
            if (value is string && DateText.IsMatch((string)value))
                return typeof(DateTime);
            if (value is DBNull)
                return _inner.GetFieldType(i) == typeof(long) ? typeof(int) : _inner.GetFieldType(i);
            return value.GetType();
        }

        public override object GetValue(int ordinal)
        {
            object value = _inner.GetValue(ordinal);
            Type type = GetFieldType(ordinal);
            if (value is DBNull || type.IsInstanceOfType(value))
                return value;
            if (type == typeof(DateTime))
                return value is string ? DateTime.Parse((string)value, CultureInfo.InvariantCulture) : DateTime.FromOADate(Convert.ToDouble(value));
            if (type == typeof(Guid))
                return value is byte[] ? new Guid((byte[])value) : new Guid(Convert.ToString(value, CultureInfo.InvariantCulture));
            if (type == typeof(int) && !(value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue))
                return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            return value;
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++)
                values[i] = GetValue(i);
            return n;
        }

        public override DataTable GetSchemaTable()
        {
            DataTable schema = _inner.GetSchemaTable();
            foreach (DataRow row in schema.Rows)
                row["DataType"] = GetFieldType((int)row["ColumnOrdinal"]);
            return schema;
        }

        public override void Close()
        {
            // Close also disposes the command that made the reader, whereas OleDbDataReader.Close
            // only closes the reader and leaves its command usable.
            _inner.Close();
            _command.Dispose();
        }

        public override int FieldCount { get { return _inner.FieldCount; } }
        public override int Depth { get { return 0; } }
        public override bool HasRows { get { return _hasRow || _inner.HasRows; } }
        public override bool IsClosed { get { return _inner.IsClosed; } }
        public override int RecordsAffected { get { return _inner.RecordsAffected; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

        // SQLite names a column of a nested join "Name:1" where Jet names it "Name".
        public override string GetName(int ordinal) { return System.Text.RegularExpressions.Regex.Replace(_inner.GetName(ordinal), @":\d+$", ""); }
        public override int GetOrdinal(string name)
        {
            for (int i = 0; i < FieldCount; i++)
                if (string.Equals(GetName(i), name, StringComparison.OrdinalIgnoreCase))
                    return i;
            return _inner.GetOrdinal(name);
        }
        /// <summary>
        /// Gives the type text as declared in the SQLite table, such as COUNTER, where
        /// OleDbDataReader gives OLE DB type names such as DBTYPE_I4.
        /// </summary>
        public override string GetDataTypeName(int ordinal) { return _inner.GetDataTypeName(ordinal); }
        public override bool IsDBNull(int ordinal) { return _inner.IsDBNull(ordinal); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return (DateTime)GetValue(ordinal); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return (Guid)GetValue(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetString(int ordinal) { return (string)GetValue(ordinal); }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }
    }
}
