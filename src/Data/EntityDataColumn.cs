using System;
using System.Data;

namespace FO.Data
{
    /// <summary>
    /// A column of an entity table. Value, GetValue and Error act on the table's entity row (its
    /// first row; with none, GetValue gives the default). Copy=false keeps the column out of entity copies; IsComputed columns are
    /// computed in memory and not read from or written to the database.
    /// </summary>
    public class EntityDataColumn : DataColumn
    {
        public EntityDataColumn(string name, Type type)
            : base(name, type)
        {
            Copy = true;
        }

        /// <summary>For DataTable.Clone (GetChanges, Copy), which makes each column anew by its type.</summary>
        public EntityDataColumn()
            : this(null, typeof(string))
        {
        }

        public bool Copy { get; set; }

        public bool IsComputed { get; set; }

        DataRow Row
        {
            get
            {
                EntityDataTable tbl = Table as EntityDataTable;
                return tbl != null ? tbl.EntityRow : (Table != null && Table.Rows.Count > 0 ? Table.Rows[0] : null);
            }
        }

        public object Value
        {
            get { return Row[this]; }
            set { Row[this] = value ?? DBNull.Value; }
        }

        public T GetValue<T>()
        {
            return Row == null ? default(T) : DataUtility.ConvertField<T>(Row, this);
        }

        public void SetValue<T>(T value)
        {
            Value = value;
        }

        /// <summary>The error (a resource key) of this column in the entity row.</summary>
        public string Error
        {
            get { return Row == null ? string.Empty : Row.GetColumnError(this); }
            set
            {
                if (Row != null)
                    Row.SetColumnError(this, value);
            }
        }
    }

    /// <summary>An auto-increment int key: new rows get negative temporary ids until saved.</summary>
    public class EntityDataColumnAutoIncrement : EntityDataColumn
    {
        public EntityDataColumnAutoIncrement(string name)
            : base(name, typeof(int))
        {
            AutoIncrement = true;
            AutoIncrementSeed = -1;
            AutoIncrementStep = -1;
            Copy = false;
        }

        public EntityDataColumnAutoIncrement()
            : this(null)
        {
        }
    }
}
