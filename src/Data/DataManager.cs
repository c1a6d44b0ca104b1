using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using FO.Data.DbStruct;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FO.Data
{
    /// <summary>
    /// Base of the data managers: runs work in a DataContext of the database of the current
    /// economic period. A call made while a context of the same database is open on this thread
    /// joins that context (and its transaction).
    /// </summary>
    public class DataManager
    {
        [ThreadStatic]
        static List<DataContext> _openContexts;

        /// <summary>The database the manager works on.</summary>
        public virtual Database DB
        {
            get { return DataStore.Instance.PeriodDatabase; }
        }

        static DataContext FindOpen(Database db)
        {
            return _openContexts == null ? null : _openContexts.LastOrDefault(c => c.DB.ConnectionString == db.ConnectionString);
        }

        internal static void RunInDataContext(Database db, bool transaction, Action<DataContext> action)
        {
            DataContext ctx = FindOpen(db);
            if (ctx != null)
            {
                if (!transaction || ctx.Trans != null)
                    action(ctx);
                else
                    RunTransaction(ctx, action);
                return;
            }
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                ctx = new DataContext(db, conn);
                if (_openContexts == null)
                    _openContexts = new List<DataContext>();
                _openContexts.Add(ctx);
                try
                {
                    if (transaction)
                        RunTransaction(ctx, action);
                    else
                        action(ctx);
                }
                finally
                {
                    _openContexts.Remove(ctx);
                }
            }
        }

        static void RunTransaction(DataContext ctx, Action<DataContext> action)
        {
            ctx.Trans = ctx.Conn.BeginTransaction();
            try
            {
                action(ctx);
                ctx.Trans.Commit();
            }
            catch
            {
                ctx.Trans.Rollback();
                throw;
            }
            finally
            {
                ctx.Trans = null;
            }
        }

        public void RunInDataContext(Action<DataContext> action)
        {
            RunInDataContext(DB, false, action);
        }

        /// <summary>Runs the action in a transaction: commits when it returns, rolls back when it throws.</summary>
        public void RunInDataContextTransaction(Action<DataContext> action)
        {
            RunInDataContext(DB, true, action);
        }

        public T RunInDataContextReturnValue<T>(Func<DataContext, T> func)
        {
            T ret = default(T);
            RunInDataContext(DB, false, ctx => ret = func(ctx));
            return ret;
        }

        public void RunInTransaction(Action<DbConnection, DbTransaction> action)
        {
            RunInDataContext(DB, true, ctx => action(ctx.Conn, ctx.Trans));
        }

        #region Loading

        /// <summary>Loads the rows of the table whose key column equals the id, then runs the action in the same context.</summary>
        public void RunLoadEntityTablesSimple(DataTable tbl, DataColumn keyCol, int id, Action<DataContext> action = null)
        {
            RunInDataContext(ctx =>
            {
                ctx.LoadEntityTable(tbl, keyCol, id);
                if (action != null)
                    action(ctx);
            });
        }

        public void RunLoadEntityTablesSimple(DataTable tbl, DataColumn keyCol, int[] ids, Action<DataContext> action = null)
        {
            RunInDataContext(ctx =>
            {
                ctx.LoadEntityTable(tbl, keyCol, ids);
                if (action != null)
                    action(ctx);
            });
        }

        /// <summary>Loads the rows whose key column is one of the ids in the given context.</summary>
        public void RunLoadEntityTablesSimple(DataContext ctx, DataTable tbl, DataColumn keyCol, int[] ids)
        {
            ctx.LoadEntityTable(tbl, keyCol, ids);
        }

        /// <summary>Loads the main table through an adapter, then lets the action load the related tables.</summary>
        public void RunLoadEntityTables(DataTable tbl, DataColumn keyCol, int id, Action<Database, DbConnection, DbDataAdapter> action)
        {
            RunInDataContext(ctx => RunLoadEntityTables(tbl, keyCol, id, ctx, (c, adp) =>
            {
                if (action != null)
                    action(c.DB, c.Conn, adp);
            }));
        }

        public void RunLoadEntityTables(DataTable tbl, DataColumn keyCol, int id)
        {
            RunLoadEntityTables(tbl, keyCol, id, (Action<Database, DbConnection, DbDataAdapter>)null);
        }

        public void RunLoadEntityTables(DataTable tbl, DataColumn keyCol, int id, DataContext ctx, Action<DataContext, DbDataAdapter> action = null)
        {
            DbDataAdapter adp = ctx.DB.GetDataAdapter();
            FillRelated(ctx, adp, id, tbl, keyCol);
            if (action != null)
                action(ctx, adp);
        }

        public void LoadRelatedTable(Database db, DbConnection conn, DbDataAdapter adp, int id, DataSet ds, DataTable tbl, DataColumn col, DbTransaction trans = null)
        {
            FillRelated(new DataContext(db, conn, trans), adp, id, tbl, col);
        }

        public void LoadRelatedTable(DataContext ctx, DbDataAdapter adp, int id, DataSet ds, DataTable tbl, DataColumn col)
        {
            FillRelated(ctx, adp, id, tbl, col);
        }

        public void LoadRelatedTable(DataContext ctx, DataTable tbl, DataColumn col, int id)
        {
            ctx.LoadEntityTable(tbl, col, id);
        }

        public void LoadRelatedTable(DataContext ctx, DataTable tbl, DataColumn col, IEnumerable<int> ids)
        {
            ctx.LoadEntityTable(tbl, col, ids);
        }

        static void FillRelated(DataContext ctx, DbDataAdapter adp, int id, DataTable tbl, DataColumn col)
        {
            adp.SelectCommand = ctx.CreateCommand(string.Format("SELECT {0} FROM [{1}] WHERE [{2}]=@ID",
                DataUtility.CreateFieldString(tbl), tbl.TableName, col.ColumnName), CommandParam.Int("@ID", id));
            adp.Fill(tbl);
        }

        #endregion

        #region Saving

        public void UpdateEntityTable(DataTable tbl, DataColumn keyCol, DbConnection conn, DbTransaction trans, bool acceptChanges = true)
        {
            UpdateTable(new DataContext(DB, conn, trans), tbl, keyCol, acceptChanges, false);
        }

        public static void UpdateEntityTable(DataTable tbl, DataColumn keyCol, DataContext ctx)
        {
            UpdateTable(ctx, tbl, keyCol, true, false);
        }

        /// <summary>
        /// Writes the changed rows of the table: DELETE, UPDATE and INSERT by the key column. The key
        /// is the table's auto-increment column: an insert leaves it to the database (unless
        /// insertKey), then the new key (SELECT @@IDENTITY) is written back into the row and the
        /// data set's relations carry it to the child rows.
        /// </summary>
        internal static void UpdateTable(DataContext ctx, DataTable tbl, DataColumn keyCol, bool acceptChanges, bool insertKey)
        {
            var builder = new DataTableCommandBuilder(ctx.DB, tbl, keyCol);
            foreach (DataRow row in tbl.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Unchanged).ToList())
            {
                switch (row.RowState)
                {
                    case DataRowState.Deleted:
                        ctx.RunSql(builder.DeleteSql, ColumnParam(keyCol, row[keyCol, DataRowVersion.Original]));
                        break;
                    case DataRowState.Modified:
                        ctx.RunSql(builder.UpdateSql, builder.UpdateColumns.Select(c => ColumnParam(c, row[c]))
                            .Concat(new[] { ColumnParam(keyCol, row[keyCol, DataRowVersion.Original]) }).ToArray());
                        break;
                    case DataRowState.Added:
                        bool newKey = !insertKey;
                        ctx.RunSql(newKey ? builder.InsertSqlNoKey : builder.InsertSql,
                            (newKey ? builder.InsertColumnsNoKey : builder.InsertColumns).Select(c => ColumnParam(c, row[c])).ToArray());
                        if (newKey)
                        {
                            bool ro = keyCol.ReadOnly;
                            keyCol.ReadOnly = false;
                            row[keyCol] = ctx.RunSqlGetScalar<int>("SELECT @@IDENTITY");
                            keyCol.ReadOnly = ro;
                        }
                        break;
                }
                if (acceptChanges)
                    row.AcceptChanges();
            }
        }

        internal static CommandParam ColumnParam(DataColumn col, object value)
        {
            return new CommandParam("@" + col.ColumnName, DataTableCommandBuilder.GetDbType(col.DataType), value == DBNull.Value ? null : value);
        }

        #endregion
    }

    /// <summary>Data manager of the support database (users, settings, reports).</summary>
    public class DataManagerSupport : DataManager
    {
        public override Database DB
        {
            get { return DataStore.Instance.SupportDatabase; }
        }
    }
}
