using System;
using System.Data;

namespace FO.Data
{
    /// <summary>A data table whose rows are of type TRow.</summary>
    public class TypedDataTable<TRow> : DataTable where TRow : DataRow
    {
        protected override Type GetRowType()
        {
            return typeof(TRow);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return (TRow)Activator.CreateInstance(typeof(TRow), builder);
        }

        public new TRow NewRow()
        {
            return (TRow)base.NewRow();
        }
    }

    /// <summary>An entity table whose rows are of type TRow.</summary>
    public class TypedEntityDataTable<TRow> : EntityDataTable where TRow : DataRow
    {
        protected override Type GetRowType()
        {
            return typeof(TRow);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return (TRow)Activator.CreateInstance(typeof(TRow), builder);
        }

        public TRow EntityTypedRow
        {
            get { return (TRow)EntityRow; }
        }

        public new TRow NewRow()
        {
            return (TRow)base.NewRow();
        }
    }

    /// <summary>A row of a typed table, with typed access to its table and values.</summary>
    public class TypedDataRow<TTable> : DataRow where TTable : DataTable
    {
        public TypedDataRow(DataRowBuilder builder)
            : base(builder)
        {
        }

        public TTable TypedTable
        {
            get { return (TTable)Table; }
        }

        public T GetValue<T>(DataColumn col)
        {
            return DataUtility.ConvertField<T>(this, col);
        }
    }
}
