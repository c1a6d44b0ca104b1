/*
 * Opens SQL Server connections to accounting databases named by unit or year and runs caller code
 * against them. Current is a lazily created instance whose database name comes from UnitCurrent
 * when that is set, else from the name for YearCurrent. Every Run method goes through one of two
 * internal helpers. Each helper creates a fresh DataContext on its own opened connection, calls
 * the delegate, commits or rolls back when a transaction was requested, and closes the connection
 * in every case. RunInDataContextYears and CheckDbExists let callers reach only the years whose
 * databases exist.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using FO.Data;

namespace FO.POHODA
{
    public class PHDB
    {
        static PHDB _current;

        private PHDB(string dbname)
        {
            this.DbName = dbname;
        }

        private PHDB(int year)
        {
            this.DbName = PHSYS.GetDbName(year);
        }

        public static PHDB Current
        {
            get
            {
                // The instance is built on first access and cached, so later changes to the unit
                // or year settings do not change its DbName.
                if (_current == null)
                {
                    if (!String.IsNullOrEmpty(PhSettings.Instance.UnitCurrent))
                        _current = new PHDB(PhSettings.Instance.UnitCurrent);
                    else
                        _current = new PHDB(PhSettings.Instance.YearCurrent);
                }

                return _current;
            }            
        }

        public string DbName { get; private set; }

        public static string GetDbName(int year)
        {
            return PHSYS.GetDbName(year);
        }

        static private DataContext CreateDataContext(string dbname, bool transaction = false)
        {
            // Builds a SQL authentication connection string from the server and user settings plus
            // the given database name.
            string cnn = String.Format("Server={0};Database={1};User Id={2};Password={3}",
                PhSettings.Instance.SqlServer, dbname, PhSettings.Instance.SqlUser, PhSettings.Instance.SqlPassword);
            Trace.WriteLine(String.Format("PHDB.CreateDataContext dbname:{0}, server: {1}", dbname, PhSettings.Instance.SqlServer));
            SqlDatabase db = new SqlDatabase(cnn);
            // The connection is opened here and closed by the internal helper that requested it.
            var conn = db.CreateConnection(); conn.Open();
            DataContext ctx = null;

            if (transaction)
            {
                var trans = conn.BeginTransaction();
                ctx = new DataContext(db, conn, trans);
            }
            else
            {
                ctx = new DataContext(db, conn);
            }

            return ctx;
        }

        public void RunInDataContext(Action<DataContext> proc)
        {
            RunInDataContextInternal(this.DbName, false, proc);
        }

        public static void RunInDataContextYears(IEnumerable<int> years, bool checkDbExists, Action<DataContext, int> proc)
        {
            foreach (int year in years)
            {
                string dbName = GetDbName(year);
                // Years with no database name are skipped, and so are missing databases when
                // checkDbExists is true. For example, with years 2019 and 2020 and only the 2020
                // database present, proc runs once.
                if (string.IsNullOrEmpty(dbName))
                    continue;

                if (checkDbExists && !CheckDbExists(dbName))
                    continue;

                // The lambda captures year, so proc receives the year whose database it is running
                // against.
                RunInDataContextInternal(dbName, false, ctx => proc(ctx, year));
            }
        }

        public void RunInDataContextTransaction(Action<DataContext> proc)
        {
            RunInDataContextInternal(this.DbName, true, proc);
        }

        public T RunInDataContextReturnValue<T>(Func<DataContext, T> proc)
        {
            return RunInDataContextReturnValueInternal<T>(this.DbName, false, proc);
        }

        public static void RunInDataContextSys(Action<DataContext> proc)
        {
            RunInDataContextInternal(PHSYS.GetSysDbName(), false, proc);
        }

        // Static members

        static void RunInDataContextInternal(string dbname, bool trans, Action<DataContext> proc)
        {
            DbConnTracer tracer = new DbConnTracer("PHDB.RunInDataContextInternal-static");
            DataContext ctx = PHDB.CreateDataContext(dbname, trans);
            try
            {
                proc(ctx);

                // Commit happens only after proc returns normally. An exception from proc or from
                // Commit triggers a rollback before it is rethrown.
                if (trans) ctx.Trans.Commit();
            }
            catch (Exception e)
            {
                if (trans) ctx.Trans.Rollback();

                throw e;
            }
            finally
            {
                // Runs on success and on failure, so every connection opened by CreateDataContext
                // is closed and disposed.
                ctx.Conn.Close(); ctx.Conn.Dispose();
                tracer.TraceClose();
            }
        }

        static T RunInDataContextReturnValueInternal<T>(string dbname, bool trans, Func<DataContext, T> proc)
        {
            DbConnTracer tracer = new DbConnTracer("PHDB.RunInDataContextReturnValueInternal-static");
            DataContext ctx = PHDB.CreateDataContext(dbname, trans);
            T retValue = default(T);
            try
            {
                retValue = proc(ctx);
                if (trans) ctx.Trans.Commit();
            }
            catch (Exception e)
            {
                if (trans) ctx.Trans.Rollback();

                throw e;
            }
            finally
            {
                ctx.Conn.Close(); ctx.Conn.Dispose();
                tracer.TraceClose();
            }

            return retValue;
        }

        public static bool CheckDbExists(string dbName)
        {
            // Queries master's sysdatabases for the name. A count above zero means the database
            // exists.
            int res = PHDB.RunInDataContextReturnValueInternal("master", false,
                ctx => ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM master.dbo.sysdatabases WHERE [name]=@DB",
                    CommandParam.String("@DB", dbName)));

            return res > 0;
        }
    }
}
