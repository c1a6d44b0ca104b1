// Stand-in for the MS Access (Jet) database engine: a command parameter as OLE DB knows it. Values are
// bound by position; the name is kept for the caller only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Stubs.JetSqlite
{
    public sealed class JetSqliteParameter : DbParameter
    {
        public override DbType DbType { get; set; } = DbType.String;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = "";
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = "";
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            // Sets String outright, whereas OleDbParameter.ResetDbType lets the type be inferred
            // again from Value.
            DbType = DbType.String;
        }
    }

    public sealed class JetSqliteParameterCollection : DbParameterCollection
    {
        readonly List<JetSqliteParameter> _items = new List<JetSqliteParameter>();

        public override int Count { get { return _items.Count; } }
        public override object SyncRoot { get { return ((ICollection)_items).SyncRoot; } }
        public override bool IsFixedSize { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool IsSynchronized { get { return false; } }

        public override int Add(object value)
        {
            // A null value is added as is, whereas OleDbParameterCollection.Add throws
            // ArgumentNullException.
            _items.Add((JetSqliteParameter)value);
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values) Add(value);
        }

        public override void Clear() { _items.Clear(); }
        public override bool Contains(object value) { return _items.Contains(value as JetSqliteParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)_items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
        public override int IndexOf(object value) { return _items.IndexOf(value as JetSqliteParameter); }
        public override int IndexOf(string parameterName) { return _items.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { _items.Insert(index, (JetSqliteParameter)value); }
        public override void Remove(object value) { _items.Remove(value as JetSqliteParameter); }
        public override void RemoveAt(int index) { _items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return _items[index]; }
        /// <summary>
        /// A missing name gives ArgumentOutOfRangeException from the list, where
        /// OleDbParameterCollection throws IndexOutOfRangeException.
        /// </summary>
        protected override DbParameter GetParameter(string parameterName) { return _items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { _items[index] = (JetSqliteParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { _items[IndexOf(parameterName)] = (JetSqliteParameter)value; }
    }
}
