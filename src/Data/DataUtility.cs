using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FO.Data
{
    /// <summary>Helpers for data rows and tables, most of them also as extension methods.</summary>
    public static class DataUtility
    {
        /// <summary>Converts a database value: null and DBNull give default(T); nullable and enum types are handled.</summary>
        public static T ConvertValue<T>(this object value)
        {
            if (value == null || value == DBNull.Value)
                return default(T);
            if (value is T)
                return (T)value;
            Type t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (t.IsEnum)
                return (T)Enum.ToObject(t, Convert.ChangeType(value, Enum.GetUnderlyingType(t)));
            return (T)Convert.ChangeType(value, t);
        }

        /// <summary>The column's value converted to T; a deleted row is read in its original version.</summary>
        public static T ConvertField<T>(this DataRow row, DataColumn col)
        {
            return ConvertValue<T>(row.RowState == DataRowState.Deleted ? row[col, DataRowVersion.Original] : row[col]);
        }

        public static T ConvertField<T>(this DataRow row, string colName)
        {
            return ConvertField<T>(row, row.Table.Columns[colName]);
        }

        public static T ConvertField<T>(this DataRow row, DataColumn col, DataRowVersion version)
        {
            return ConvertValue<T>(row[col, version]);
        }

        public static T ConvertField<T>(this DataRow row, string colName, DataRowVersion version)
        {
            return ConvertValue<T>(row[colName, version]);
        }

        public static object NullToDbNull(this object value)
        {
            return value ?? DBNull.Value;
        }

        /// <summary>Cuts the milliseconds off, as the Access engine stores whole seconds.</summary>
        public static DateTime NormalizeForOleDb(this DateTime value)
        {
            return new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Kind);
        }

        /// <summary>Normalizes the date values of the table's new and changed rows (NormalizeForOleDb).</summary>
        public static void NormalizeDataColumns(DataTable tbl)
        {
            foreach (DataRow row in tbl.Rows)
            {
                if (row.RowState != DataRowState.Added && row.RowState != DataRowState.Modified)
                    continue;
                foreach (DataColumn col in tbl.Columns)
                    if (col.DataType == typeof(DateTime) && col.Expression.Length == 0 && !col.ReadOnly && !row.IsNull(col))
                    {
                        DateTime d = (DateTime)row[col];
                        DateTime n = d.NormalizeForOleDb();
                        if (n != d)
                            row[col] = n;
                    }
            }
        }

        /// <summary>The columns read from and written to the database: not computed, no expression.</summary>
        public static IEnumerable<DataColumn> StoredColumns(DataTable tbl)
        {
            return tbl.Columns.Cast<DataColumn>().Where(c => c.Expression.Length == 0 && !(c is EntityDataColumn && ((EntityDataColumn)c).IsComputed));
        }

        /// <summary>
        /// The field list of the table's stored columns, joined by the separator: in brackets when
        /// useBrackets, qualified by the prefix (a table alias) when usePrefix; the last flags
        /// leave out auto-increment, read-only and not-copied columns when false. An entity's key
        /// (EntityDataColumnAutoIncrement) stays in: the callers that pass false load rows they
        /// then update and delete by it.
        /// </summary>
        public static string CreateFieldString(DataTable tbl, string prefix = "", string separator = ", ", bool useBrackets = true, bool usePrefix = false,
            bool includeAutoIncrement = true, bool includeReadOnly = true, bool includeNotCopied = true)
        {
            var cols = StoredColumns(tbl).Where(c => (includeAutoIncrement || !c.AutoIncrement || c is EntityDataColumnAutoIncrement) && (includeReadOnly || !c.ReadOnly)
                && (includeNotCopied || !(c is EntityDataColumn) || ((EntityDataColumn)c).Copy));
            string pre = usePrefix && !string.IsNullOrEmpty(prefix) ? prefix + "." : string.Empty;
            return string.Join(separator, cols.Select(c => pre + (useBrackets ? "[" + c.ColumnName + "]" : c.ColumnName)));
        }

        public static string CreateString<T>(IEnumerable<T> values, string separator)
        {
            return string.Join(separator, values);
        }

        /// <summary>Copies the values of the table's columns from one row to the other (expression columns skipped).</summary>
        public static void CopyDataRow(this DataRow src, DataRow dst, DataTable tbl)
        {
            CopyDataRow(src, dst, tbl, false);
        }

        /// <summary>As CopyDataRow; with onlyCopyColumns, only the entity columns marked Copy.</summary>
        public static void CopyDataRow(DataRow src, DataRow dst, DataTable tbl, bool onlyCopyColumns)
        {
            foreach (DataColumn col in tbl.Columns)
            {
                if (col.Expression.Length > 0 || !src.Table.Columns.Contains(col.ColumnName) || !dst.Table.Columns.Contains(col.ColumnName))
                    continue;
                EntityDataColumn ec = col as EntityDataColumn;
                if (onlyCopyColumns && (ec == null || !ec.Copy))
                    continue;
                dst[col.ColumnName] = src[col.ColumnName];
            }
        }

        /// <summary>Copies all values of the same-named columns (keys too) from the source row.</summary>
        public static void CopyFrom(this DataRow dst, DataRow src)
        {
            foreach (DataColumn col in dst.Table.Columns)
                if (col.Expression.Length == 0 && !col.ReadOnly && src.Table.Columns.Contains(col.ColumnName))
                    dst[col] = src[col.ColumnName];
        }

        /// <summary>
        /// Copies the child rows of the row (through the relation) into the table as children of
        /// the new parent row; the action gets each old and new child row.
        /// </summary>
        public static void CopyChildRows(this DataRow parent, DataRelation rel, DataRow newParent, DataTable tbl, Action<DataRow, DataRow> action = null)
        {
            foreach (DataRow child in parent.GetChildRows(rel))
            {
                DataRow row = tbl.NewRow();
                row.CopyFrom(child);
                for (int i = 0; i < rel.ChildColumns.Length; i++)
                    row[rel.ChildColumns[i].ColumnName] = newParent[rel.ParentColumns[i].ColumnName];
                tbl.Rows.Add(row);
                if (action != null)
                    action(child, row);
            }
        }

        /// <summary>Adds the value to the int column; with nullWhenZero a zero sum is stored as NULL.</summary>
        public static void AddInt(DataRow row, DataColumn col, int value, bool nullWhenZero)
        {
            int sum = row.ConvertField<int>(col) + value;
            row[col] = nullWhenZero && sum == 0 ? (object)DBNull.Value : sum;
        }

        public static void AddInt(DataRow row, DataColumn col, DataRow src, bool nullWhenZero)
        {
            AddInt(row, col, src.ConvertField<int>(col.ColumnName), nullWhenZero);
        }

        public static void AddInt(DataRow row, string colName, DataRow src, bool nullWhenZero)
        {
            AddInt(row, row.Table.Columns[colName], src.ConvertField<int>(colName), nullWhenZero);
        }

        public static void AddInt(this DataRow row, string colName, DataRow src)
        {
            AddInt(row, colName, src, false);
        }

        /// <summary>Appends the text to the string column, after the separator when it already holds text.</summary>
        public static void AddString(this DataRow row, string colName, string text, string separator)
        {
            if (string.IsNullOrEmpty(text))
                return;
            string old = row.ConvertField<string>(colName);
            row[colName] = string.IsNullOrEmpty(old) ? text : old + separator + text;
        }

        /// <summary>Marks deleted the rows the predicate calls empty.</summary>
        public static void RemoveEmptyRows(DataTable tbl, Predicate<DataRow> isEmpty)
        {
            foreach (DataRow row in tbl.UndeletedRows().Where(r => isEmpty(r)).ToList())
                row.Delete();
        }

        /// <summary>
        /// In OnColumnChanging: when a row's id changes (a saved row gets its database id), the
        /// rows whose parent column held the old id get the new one.
        /// </summary>
        public static void PropagateParentRowChange(DataColumnChangeEventArgs e, DataColumn idCol, DataColumn parentCol)
        {
            if (e.Column != idCol || e.Row.RowState == DataRowState.Detached || e.Row.IsNull(idCol) || Equals(e.Row[idCol], e.ProposedValue))
                return;
            object oldId = e.Row[idCol];
            foreach (DataRow row in e.Row.Table.UndeletedRows().Where(r => Equals(r[parentCol], oldId)).ToList())
                row[parentCol] = e.ProposedValue;
        }

        /// <summary>The column's value in the last undeleted row; default(T) for an empty table.</summary>
        public static T LastRowValue<T>(this DataTable tbl, DataColumn col)
        {
            DataRow row = tbl.UndeletedRows().LastOrDefault();
            return row == null ? default(T) : row.ConvertField<T>(col);
        }

        public static void AddRange(this DataColumnCollection columns, params DataColumn[] cols)
        {
            columns.AddRange(cols);
        }

        public static void AddRange(this DataTableCollection tables, params DataTable[] tbls)
        {
            tables.AddRange(tbls);
        }

        public static EnumerableRowCollection<DataRow> UndeletedRows(this DataTable tbl)
        {
            return tbl.AsEnumerable().Where(r => r.RowState != DataRowState.Deleted);
        }

        public static IEnumerable<DataRow> UndeletedRows(this IEnumerable<DataRow> rows)
        {
            return rows.Where(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached);
        }
    }

    /// <summary>LINQ helpers over data tables.</summary>
    public static class DataLinqExtensions
    {
        public static EnumerableRowCollection<DataRow> UndeletedRows(DataTable tbl)
        {
            return DataUtility.UndeletedRows(tbl);
        }
    }
}
