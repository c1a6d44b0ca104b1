using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FO.Data
{
    /// <summary>
    /// A table of an entity data set. Its first row is the entity row; child tables hang on
    /// their parent through the data set's relations.
    /// </summary>
    public class EntityDataTable : DataTable
    {
        const string LockLevelColumnName = "LockLevel";

        EntityDataColumn _periodColumn;

        public EntityDataTable()
        {
        }

        public EntityDataTable(string tableName)
            : base(tableName)
        {
        }

        public DataRow EntityRow
        {
            get { return Rows.Count > 0 ? Rows[0] : null; }
        }

        /// <summary>The table holds its entity row, loaded or new (NewRecord numbers and checks a new one too).</summary>
        public bool IsLoaded
        {
            get { return EntityRow != null; }
        }

        /// <summary>Recalculations are suspended while the owning data set runs RunWithSupenedRecalc.</summary>
        public bool SuspendedRecalc
        {
            get
            {
                EntityDataSet ds = DataSet as EntityDataSet;
                return ds != null && ds.SuspendedRecalc;
            }
        }

        /// <summary>The table's own checks; the base checks the period column.</summary>
        public virtual void Validate()
        {
            ValidatePeriod();
        }

        /// <summary>Checks the period column (SetPeriodValidation): its date must lie in the current economic period.</summary>
        internal void ValidatePeriod()
        {
            if (_periodColumn == null || EntityRow == null || EntityRow.RowState == DataRowState.Deleted)
                return;
            DateTime date = _periodColumn.GetValue<DateTime>();
            EconomicalPeriod period = EconomicalPeriodManager.Current;
            if (date.Date < period.StartDate || date.Date > period.EndDate)
                _periodColumn.Error = "err_invalidPeriod";
        }

        public void SetPeriodValidation(EntityDataColumn col)
        {
            _periodColumn = col;
        }

        public EnumerableRowCollection<DataRow> UndeletedRows()
        {
            return DataUtility.UndeletedRows(this);
        }

        public EnumerableRowCollection<DataRow> AsEnumerable()
        {
            return DataTableExtensions.AsEnumerable(this);
        }

        /// <summary>Rows added since the last AcceptChanges.</summary>
        public IEnumerable<DataRow> AddedRows()
        {
            return Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added).ToList();
        }

        public DataRow NewChildRow(DataRow parentRow)
        {
            return NewChildRow(parentRow, (string)null);
        }

        /// <summary>A new row (not yet added) whose foreign key is set from the parent row through the named relation (or the first one to the parent's table).</summary>
        public DataRow NewChildRow(DataRow parentRow, string relationName)
        {
            return NewChildRow(parentRow, relationName == null ? null : ParentRelations[relationName]);
        }

        public DataRow NewChildRow<TRelation>(DataRow parentRow, TRelation relation) where TRelation : DataRelation
        {
            DataRow row = NewRow();
            DataRelation rel = (DataRelation)relation ?? ParentRelations.Cast<DataRelation>().FirstOrDefault(r => r.ParentTable == parentRow.Table);
            if (rel != null)
                for (int i = 0; i < rel.ChildColumns.Length; i++)
                    row[rel.ChildColumns[i]] = parentRow[rel.ParentColumns[i]];
            return row;
        }

        /// <summary>Copies the copyable columns of the source's entity row into this table's entity row.</summary>
        public void CopyFromEntityTable(EntityDataTable src)
        {
            CopyEntityRow(src.EntityRow, EntityRow);
        }

        /// <summary>Copies every undeleted row of the source as a new child row of the parent row.</summary>
        public void CopyAllRows(EntityDataTable src, DataRow parentRow)
        {
            foreach (DataRow srcRow in DataUtility.UndeletedRows(src).ToList())
            {
                DataRow row = NewChildRow(parentRow);
                CopyEntityRow(srcRow, row);
                Rows.Add(row);
            }
        }

        /// <summary>Adds a copy of the row as a new child row of the parent row.</summary>
        public DataRow AddCopyEntityRow(DataRow src, DataRow parentRow)
        {
            DataRow row = NewChildRow(parentRow);
            CopyEntityRow(src, row);
            Rows.Add(row);
            return row;
        }

        /// <summary>Copies the columns marked Copy (not read-only, not computed; a key only where it is marked Copy) from one row to another, by name (the rows may be of other tables).</summary>
        public void CopyEntityRow(DataRow src, DataRow dst)
        {
            foreach (DataColumn col in Columns)
            {
                EntityDataColumn ec = col as EntityDataColumn;
                if (ec == null || !ec.Copy || ec.ReadOnly || ec.Expression.Length > 0 || !src.Table.Columns.Contains(col.ColumnName) || !dst.Table.Columns.Contains(col.ColumnName))
                    continue;
                dst[col.ColumnName] = src[col.ColumnName];
            }
        }

        public void AddAuditColumns()
        {
            EntityDataTableStdColumns.AddAuditColumns(this);
        }

        public void SetAuditColumns(string user)
        {
            EntityDataTableStdColumns.SetAuditColumns(this, user);
        }

        public void SetAllRowsAuditColumns(string user)
        {
            EntityDataTableStdColumns.SetAllRowsAuditColumns(this, user);
        }

        /// <summary>Adds the LockLevel column (0 none, 1 record locked, 2 in the locked period).</summary>
        public void SetLocking()
        {
            if (!Columns.Contains(LockLevelColumnName))
                Columns.Add(new EntityDataColumn(LockLevelColumnName, typeof(int)) { DefaultValue = 0, Copy = false });
        }

        public int GetLockingLevel(DataRow row)
        {
            return Columns.Contains(LockLevelColumnName) ? row.ConvertField<int>(LockLevelColumnName) : 0;
        }

        /// <summary>Removes the LockLevel column: the table is not locked.</summary>
        public void CancelLocking()
        {
            if (Columns.Contains(LockLevelColumnName))
                Columns.Remove(LockLevelColumnName);
        }

        /// <summary>The entity row is locked as a record.</summary>
        public bool IsRecordLock
        {
            get { return EntityRow != null && EntityRow.RowState != DataRowState.Added && GetLockingLevel(EntityRow) == 1; }
        }

        /// <summary>A changed row has its period date (now or before the change) on or before the lock date.</summary>
        public bool IsInLockedDateInterval(DateTime lockDate)
        {
            if (_periodColumn == null || lockDate == DateTime.MinValue)
                return false;
            foreach (DataRow row in Rows)
            {
                if (row.RowState == DataRowState.Unchanged)
                    continue;
                if (row.RowState != DataRowState.Deleted && row.ConvertField<DateTime>(_periodColumn) <= lockDate)
                    return true;
                if (row.RowState != DataRowState.Added && row.ConvertField<DateTime>(_periodColumn, DataRowVersion.Original) <= lockDate)
                    return true;
            }
            return false;
        }
    }

    /// <summary>Audit columns (who and when created / last edited a row) and their stamping.</summary>
    public static class EntityDataTableStdColumns
    {
        public const string RecordCreateDate = "RecordCreateDate";
        public const string RecordCreateBy = "RecordCreateBy";
        public const string RecordEditDate = "RecordEditDate";
        public const string RecordEditBy = "RecordEditBy";

        public static void AddAuditColumns(DataTable tbl)
        {
            foreach (var c in new[] { Tuple.Create(RecordCreateDate, typeof(DateTime)), Tuple.Create(RecordCreateBy, typeof(string)),
                Tuple.Create(RecordEditDate, typeof(DateTime)), Tuple.Create(RecordEditBy, typeof(string)) })
                if (!tbl.Columns.Contains(c.Item1))
                    tbl.Columns.Add(new EntityDataColumn(c.Item1, c.Item2) { Copy = false });
        }

        /// <summary>Stamps the entity row (the first row).</summary>
        public static void SetAuditColumns(DataTable tbl, string user)
        {
            if (tbl.Rows.Count > 0)
                SetAuditColumns(tbl, tbl.Rows[0], user);
        }

        /// <summary>Stamps the row: creation data when it is new, edit data always.</summary>
        public static void SetAuditColumns(DataTable tbl, DataRow row, string user)
        {
            if (row.RowState == DataRowState.Deleted || !tbl.Columns.Contains(RecordEditDate))
                return;
            DateTime now = DataUtility.NormalizeForOleDb(DateTime.Now);
            if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Detached)
            {
                row[RecordCreateDate] = now;
                row[RecordCreateBy] = user;
            }
            row[RecordEditDate] = now;
            row[RecordEditBy] = user;
        }

        /// <summary>Stamps every new or changed row.</summary>
        public static void SetAllRowsAuditColumns(DataTable tbl, string user)
        {
            foreach (DataRow row in tbl.Rows)
                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                    SetAuditColumns(tbl, row, user);
        }

        /// <summary>Stamps the edit data of a stored row directly in the database.</summary>
        public static void UpdateRecordEdited(DataContext ctx, string tableName, string user, string keyName, int id)
        {
            ctx.RunSql(string.Format("UPDATE [{0}] SET [{1}]=@DT, [{2}]=@USR WHERE [{3}]=@ID", tableName, RecordEditDate, RecordEditBy, keyName),
                CommandParam.DateTime("@DT", DateTime.Now), CommandParam.String("@USR", user), CommandParam.Int("@ID", id));
        }
    }

    /// <summary>A table that tells which of its columns changed.</summary>
    public interface IChangedColumns
    {
        IEnumerable<DataColumn> ChangedColumns { get; }
    }

    /// <summary>The columns whose current value differs from the original in any modified row of the table.</summary>
    public class ChangedColumnsHelper
    {
        readonly DataTable _tbl;

        public ChangedColumnsHelper(DataTable tbl)
        {
            _tbl = tbl;
        }

        public IEnumerable<DataColumn> ChangedColumns
        {
            get
            {
                var rows = _tbl.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Modified).ToList();
                return _tbl.Columns.Cast<DataColumn>().Where(c => rows.Any(r => !Equals(r[c, DataRowVersion.Original], r[c, DataRowVersion.Current]))).ToList();
            }
        }
    }
}
