using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FO.Data
{
    /// <summary>An open connection (and transaction, if any) of one database, with the SQL helpers.</summary>
    public class DataContext
    {
        static readonly Regex ParamRegex = new Regex(@"(?<![@\w])@\w+");

        public DataContext(Database db, DbConnection conn)
            : this(db, conn, null)
        {
        }

        public DataContext(Database db, DbConnection conn, DbTransaction trans)
        {
            DB = db;
            Conn = conn;
            Trans = trans;
        }

        public Database DB { get; private set; }

        public DbConnection Conn { get; private set; }

        public DbTransaction Trans { get; set; }

        /// <summary>Puts the command on this context's connection and transaction.</summary>
        public void SetCommand(ref DbCommand cmd)
        {
            cmd.Connection = Conn;
            cmd.Transaction = Trans;
        }

        /// <summary>
        /// A command for the SQL. The parameters are added in the order their names first stand
        /// in the SQL, so the provider's positional binding (one value per distinct name) fits.
        /// </summary>
        public DbCommand CreateCommand(string sql, params CommandParam[] prms)
        {
            DbCommand cmd = Conn.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = Trans;
            var byName = new Dictionary<string, CommandParam>(StringComparer.OrdinalIgnoreCase);
            foreach (CommandParam p in prms)
                byName[p.Name] = p;
            var names = ParamRegex.Matches(sql).Cast<Match>().Select(m => m.Value).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            IEnumerable<CommandParam> ordered = names.Count > 0 && names.All(byName.ContainsKey)
                ? names.Select(n => byName[n]) : prms;
            foreach (CommandParam p in ordered)
                cmd.Parameters.Add(p.CreateParameter(cmd));
            return cmd;
        }

        public int FillTable(string sql, DataTable tbl, params CommandParam[] prms)
        {
            DbDataAdapter adapter = DB.GetDataAdapter();
            adapter.SelectCommand = CreateCommand(sql, prms);
            return adapter.Fill(tbl);
        }

        public int RunSql(string sql, params CommandParam[] prms)
        {
            return CreateCommand(sql, prms).ExecuteNonQuery();
        }

        /// <summary>The first column of the first row, converted to T; default(T) when there is no row or NULL.</summary>
        public T RunSqlGetScalar<T>(string sql, params CommandParam[] prms)
        {
            return DataUtility.ConvertValue<T>(CreateCommand(sql, prms).ExecuteScalar());
        }

        /// <summary>The first column of the first row; null when there is no row.</summary>
        public object RunSqlGetScalar(string sql, params CommandParam[] prms)
        {
            return CreateCommand(sql, prms).ExecuteScalar();
        }

        /// <summary>Adds to the table the rows whose column equals the id.</summary>
        public void LoadEntityTable(DataTable tbl, DataColumn col, int id)
        {
            FillTable(string.Format("SELECT {0} FROM [{1}] WHERE [{2}]=@ID", DataUtility.CreateFieldString(tbl), tbl.TableName, col.ColumnName),
                tbl, CommandParam.Int("@ID", id));
        }

        /// <summary>Adds to the table the rows whose column is one of the ids.</summary>
        public void LoadEntityTable(DataTable tbl, DataColumn col, IEnumerable<int> ids)
        {
            string list;
            CommandParam[] prms = CommandParam.IntList("@ID", ids, out list);
            if (prms.Length == 0)
                return;
            FillTable(string.Format("SELECT {0} FROM [{1}] WHERE [{2}] IN ({3})", DataUtility.CreateFieldString(tbl), tbl.TableName, col.ColumnName, list), tbl, prms);
        }

        /// <summary>Loads the child rows of the rows already in the parent table.</summary>
        public void LoadChildTable(DataTable parentTbl, DataColumn parentCol, DataTable childTbl, DataColumn childCol)
        {
            LoadEntityTable(childTbl, childCol, parentTbl.UndeletedRows().Select(r => r.ConvertField<int>(parentCol)).ToList());
        }
    }
}
