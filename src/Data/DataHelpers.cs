using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using FO.Data.DbStruct;

namespace FO.Data
{
    /// <summary>Traces the life of a connection under a name (debug output).</summary>
    public class DbConnTracer
    {
        readonly string _name;
        readonly Stopwatch _watch = Stopwatch.StartNew();

        public DbConnTracer(string name)
        {
            _name = name;
            Debug.WriteLine("DB open: " + name);
        }

        public void TraceClose()
        {
            Debug.WriteLine(string.Format("DB close: {0} ({1} ms)", _name, _watch.ElapsedMilliseconds));
        }
    }

    /// <summary>Merges the changes made in an edited copy of a table back into the table.</summary>
    public static class DataSetMergeHelper
    {
        /// <summary>Rows are matched by the key column: added rows are added, changed rows copied, deleted rows deleted.</summary>
        public static void MergeChanges(DataTable dst, DataTable src, string keyName)
        {
            foreach (DataRow row in src.Rows)
            {
                if (row.RowState == DataRowState.Added)
                {
                    DataRow nrow = dst.NewRow();
                    nrow.CopyFrom(row);
                    dst.Rows.Add(nrow);
                    continue;
                }
                if (row.RowState == DataRowState.Unchanged)
                    continue;
                object key = row[keyName, DataRowVersion.Original];
                DataRow target = dst.UndeletedRows().FirstOrDefault(r => Equals(r[keyName], key));
                if (target == null)
                    continue;
                if (row.RowState == DataRowState.Deleted)
                    target.Delete();
                else
                    target.CopyFrom(row);
            }
        }
    }

    /// <summary>One instance of T per database scope (DataStore.DatabaseScope), made on first use.</summary>
    public class DatabaseScopeObjectResolver<T>
    {
        readonly Func<T> _create;
        readonly Dictionary<string, T> _instances = new Dictionary<string, T>();

        public DatabaseScopeObjectResolver(Func<T> create)
        {
            _create = create;
        }

        public T Instance
        {
            get
            {
                string scope = DataStore.DatabaseScope ?? string.Empty;
                T inst;
                if (!_instances.TryGetValue(scope, out inst))
                    _instances[scope] = inst = _create();
                return inst;
            }
        }
    }
}
