/*
 * Reads and writes work-activity rows, periods, global parameters and per-account period results
 * through DataManager's context helpers. Instance methods open their own context, some inside a
 * transaction. Static methods take the caller's DataContext so that several of them can run inside
 * one transaction. Saving or deleting an activity row writes the row first and then, in the same
 * transaction, has WorkActivityResultManager recompute the account's results from that row's
 * period. Periods are keyed by PeriodID or by SequenceNumber and Year, and result rows by
 * AccountID, PeriodSequence and Year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FO.Module_WorkActivity
{
    public class DataManagerWorkActivity : DataManager
    {
        /// <summary>
        /// Fills waParam in place from the parameter row whose RecordID matches waParam.RecordID.
        /// </summary>
        public void LoadWorkActivityParam(WorkActivityParam waParam)
        {
            string sql = @"SELECT PeriodLength, UnitCode, PointValue, AvgPointsPerHour, UnifiedCalculation, LastPeriodHours, ActualPeriodHours, PayWithDebt, DebetHourValue FROM tblWorkActivityParam WHERE RecordID=@RID";

            DataTable tbl = new DataTable();
            RunInDataContext(ctx =>
                {
                    ctx.FillTable(sql, tbl, CommandParam.Int("@RID", waParam.RecordID));
                });

            // When no row matches, waParam keeps whatever values it already had, and no error is
            // raised.
            if (tbl.Rows.Count > 0)
            {
                var row = tbl.Rows[0];
                waParam.FillFromDataRow(row);
            }
        }

        public void SaveWorkActivityParam(WorkActivityParam waParam)
        {
            // All nine parameter values are written in one transaction. RecordID is passed last
            // and is the only field with the extra true argument.
            RunInDataContextTransaction(ctx =>
                {
                    DataCommandHelper.RunUpdateOrInsert(ctx, "tblWorkActivityParam",
                        FieldParam.Int("PeriodLength", waParam.PeriodLength),
                        FieldParam.String("UnitCode", waParam.UnitCode),
                        FieldParam.Currency("PointValue", waParam.PointValue),
                        FieldParam.Int("AvgPointsPerHour", waParam.AvgPointsPerHour),
                        FieldParam.Bool("UnifiedCalculation", waParam.UnifiedCalculation),
                        FieldParam.Currency("LastPeriodHours", waParam.LastPeriodHours),
                        FieldParam.Currency("ActualPeriodHours", waParam.ActualPeriodHours),
                        FieldParam.Bool("PayWithDebt", waParam.PayWithDebt),
                        FieldParam.Currency("DebetHourValue", waParam.DebetHourValue),
                        FieldParam.Int("RecordID", waParam.RecordID, true));
                });
        }

        /// <summary>
        /// Loads the activity row with the given RecordID into ds.TableWorkActivity.
        /// </summary>
        public void LoadWorkActivity(int workActivityID, EntityWorkActivity ds)
        {
            RunLoadEntityTables(ds.TableWorkActivity, ds.TableWorkActivity.colRecordID, workActivityID);
        }

        public void SaveWorkActivity(EntityWorkActivity ds)
        {
            int accountId = ds.TableWorkActivity.colAccountID.GetValue<int>();
            // 0 means there is no earlier account to recompute. It stays 0 for new rows, because
            // only a modified row has an original version to read.
            int prevAccountId = 0;

            // HasVersion guards the read, since asking a DataRow for an Original version it lacks
            // throws VersionNotFoundException. The old account is read before the transaction
            // starts.
            if (ds.TableWorkActivity.EntityRow.RowState == DataRowState.Modified 
                && ds.TableWorkActivity.EntityRow.HasVersion(DataRowVersion.Original))
            {
                prevAccountId = DataUtility.ConvertField<int>(ds.TableWorkActivity.EntityRow, ds.TableWorkActivity.colAccountID, DataRowVersion.Original);
            }

            RunInDataContextTransaction(ctx =>
            {
                // The row is written before the recompute so that the recompute sees the new
                // values within the same transaction.
                UpdateWorkActivity(ds, ctx);
                WorkActivityResultManager.ComputeAccountResultsFromPeriod(ctx, ds.TableWorkActivity.colAccountID.GetValue<int>(),
                    ds.TableWorkActivity.colPeriodSequence.GetValue<int>(), ds.TableWorkActivity.colYear.GetValue<int>());

                // If the row moved from account 12 to account 15, the call above recomputes
                // account 15 and this one recomputes account 12. Both calls use the row's current
                // PeriodSequence and Year.
                if(prevAccountId != 0 && prevAccountId != accountId)
                {
                    WorkActivityResultManager.ComputeAccountResultsFromPeriod(ctx, prevAccountId, 
                        ds.TableWorkActivity.colPeriodSequence.GetValue<int>(), 
                        ds.TableWorkActivity.colYear.GetValue<int>());
                }


            });
        }

        public void DeleteWorkActivity(EntityWorkActivity ds)
        {
            RunInDataContextTransaction(ctx =>
            {
                // Key values are read while the row is still live, because after Delete a
                // DataRow's current-version fields can no longer be read.
                int accountId = ds.TableWorkActivity.colAccountID.GetValue<int>();
                int seq = ds.TableWorkActivity.colPeriodSequence.GetValue<int>();
                int year = ds.TableWorkActivity.colYear.GetValue<int>();

                // Delete only marks the row. UpdateWorkActivity then sends the deletion, and the
                // recompute runs afterwards so the removed row no longer counts.
                ds.TableWorkActivity.EntityRow.Delete();

                UpdateWorkActivity(ds, ctx);
                WorkActivityResultManager.ComputeAccountResultsFromPeriod(ctx, accountId, seq, year);
            });
        }

        /// <summary>
        /// Pushes the table's pending changes over the context's connection and transaction, so the
        /// write joins whatever transaction the caller opened.
        /// </summary>
        private void UpdateWorkActivity(EntityWorkActivity ds, DataContext ctx)
        {
            UpdateEntityTable(ds.TableWorkActivity, ds.TableWorkActivity.colRecordID, ctx.Conn, ctx.Trans, false);
        }

        /// <summary>
        /// Returns every period sorted by year and then sequence, or an empty list when there are
        /// none.
        /// </summary>
        public IList<WorkActivityPeriod> LoadPeriodList()
        {
            List<WorkActivityPeriod> result = new List<WorkActivityPeriod>();
            DataTable tbl = new DataTable();

            string sql = "SELECT PeriodID, SequenceNumber, [Year], IsActive, IsOpen, InternalDocNumber FROM tblWorkActivityPeriod"
                + " ORDER BY [Year], SequenceNumber";

            RunInDataContext(ctx => ctx.FillTable(sql, tbl));

            foreach(DataRow row in tbl.Rows)
            {
                var period = new WorkActivityPeriod();
                period.FillFromDataRow(row);
                result.Add(period);
            }

            return result;
        }

        /// <summary>
        /// Returns the years that have exactly one period row, because GROUP BY only yields years
        /// with at least one row. A year with two or more rows appears in LoadClosedYear instead.
        /// </summary>
        public int[] LoadOpenedYears()
        {
            DataTable tbl = new DataTable();

            RunInDataContext(ctx =>
                {
                    ctx.FillTable("SELECT [Year], COUNT(*) AS C FROM tblWorkActivityPeriod GROUP BY [Year] HAVING COUNT(*) < 2", tbl);
                });

            return tbl.AsEnumerable().Select(r => DataUtility.ConvertField<int>(r, "Year")).ToArray();
        }

        /// <summary>
        /// Complement of LoadOpenedYears: only years with more than one period row are returned.
        /// </summary>
        public int[] LoadClosedYear()
        {
            DataTable tbl = new DataTable();

            RunInDataContext(ctx =>
            {
                ctx.FillTable("SELECT [Year], COUNT(*) AS C FROM tblWorkActivityPeriod GROUP BY [Year] HAVING COUNT(*) > 1", tbl);
            });

            return tbl.AsEnumerable().Select(r => DataUtility.ConvertField<int>(r, "Year")).ToArray();
        }

        /// <summary>
        /// Returns null when no period has this id. Unlike LoadWorkActivityParam, it reads from the
        /// period table, builds a new object and selects PeriodID instead of RecordID and
        /// PeriodLength.
        /// </summary>
        public WorkActivityParam LoadPeriodParam(int periodId)
        {
            WorkActivityParam period = null;

            string sql = @"SELECT PeriodID, UnitCode, PointValue, AvgPointsPerHour, UnifiedCalculation, LastPeriodHours, ActualPeriodHours, PayWithDebt, DebetHourValue FROM tblWorkActivityPeriod WHERE PeriodID=@PID";

            DataTable tbl = new DataTable();
            RunInDataContext(ctx =>
            {
                ctx.FillTable(sql, tbl, new CommandParam("@PID", DbType.Int32, periodId));

            });

            if (tbl.Rows.Count > 0)
            {
                period = new WorkActivityParam();
                period.FillFromDataRow(tbl.Rows[0]);
            }

            return period;
        }

        /// <summary>
        /// Returns the id reported by RunUpdateOrInsert. This runs without a transaction.
        /// period.Param is dereferenced for each parameter value, so it must not be null.
        /// </summary>
        public int SavePeriod(WorkActivityPeriod period)
        {
            int periodId = 0;
            RunInDataContext(ctx =>
            {
                periodId = DataCommandHelper.RunUpdateOrInsert(ctx, "tblWorkActivityPeriod",
                        FieldParam.Int("SequenceNumber", period.SequenceNumber),
                        FieldParam.Int("Year", period.Year),
                        FieldParam.Bool("IsActive", period.IsActive),
                        FieldParam.Bool("IsOpen", period.IsOpen),
                        FieldParam.String("UnitCode", period.Param.UnitCode),
                        FieldParam.Currency("PointValue", period.Param.PointValue),
                        FieldParam.Int("AvgPointsPerHour", period.Param.AvgPointsPerHour),
                        FieldParam.Bool("UnifiedCalculation", period.Param.UnifiedCalculation),
                        FieldParam.Currency("LastPeriodHours", period.Param.LastPeriodHours),
                        FieldParam.Currency("ActualPeriodHours", period.Param.ActualPeriodHours),
                        FieldParam.Bool("PayWithDebt", period.Param.PayWithDebt),
                        FieldParam.Currency("DebetHourValue", period.Param.DebetHourValue),
                        FieldParam.String("InternalDocNumber", period.InternalDocNumber),
                        FieldParam.Int("PeriodID", period.PeriodID, true, true));
                    
            });

            return periodId;
        }

        /// <summary>
        /// After the delete, the same context makes sure some period is still active if any remain.
        /// The two steps are not wrapped in a transaction.
        /// </summary>
        public void DeletePeriod(int periodId)
        {
            RunInDataContext(ctx =>
            {
                ctx.RunSql("DELETE FROM tblWorkActivityPeriod WHERE PeriodID=@PID", CommandParam.Int("@PID", periodId));
                this.CheckAndSetLastPeriodAsActive(ctx);
            });
        }

        /// <summary>
        /// Two steps in one transaction. Every period is first cleared, then only the period
        /// matching sequence and year is set active with the given open flag. If no period matches,
        /// every period ends up inactive.
        /// </summary>
        public void SetCurrentPeriod(int sequenceNumber, int year, bool isOpen)
        {
            RunInDataContextTransaction(ctx =>
            {
                ctx.RunSql("UPDATE tblWorkActivityPeriod SET IsActive=@ACT, IsOpen=@OPN",
                    CommandParam.Bool("@ACT", false), CommandParam.Bool("@OPN", false));

                ctx.RunSql("UPDATE tblWorkActivityPeriod SET IsActive=@ACT, IsOpen=@OPN WHERE SequenceNumber=@SEQ AND [Year]=@YR",
                    CommandParam.Bool("@ACT", true), CommandParam.Bool("@OPN", isOpen),
                    CommandParam.Int("@SEQ", sequenceNumber), CommandParam.Int("@YR", year));
            });
        }

        /// <summary>
        /// Works inside the caller's context. If no period is active, the one with the highest
        /// PeriodID becomes active. For example, with ids 3, 7 and 9 and none active, 9 is
        /// activated. The lastId &gt; 0 check skips the update unless a positive id came back.
        /// </summary>
        public void CheckAndSetLastPeriodAsActive(DataContext ctx)
        {
            // The same @TRUE parameter object is reused by both the count and the update.
            CommandParam trueParam = CommandParam.Bool("@TRUE", true);

            int count = ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblWorkActivityPeriod WHERE IsActive=@TRUE", trueParam);

            if(count == 0)
            {
                int lastId = ctx.RunSqlGetScalar<int>("SELECT MAX(PeriodID) FROM tblWorkActivityPeriod");

                if(lastId > 0)
                {
                    ctx.RunSql("UPDATE tblWorkActivityPeriod SET IsActive=@TRUE WHERE PeriodID=@PID", trueParam, CommandParam.Int("@PID", lastId));
                }
            }
        }



        /// <summary>
        /// Sums an account's activity over a year. A periodSequence of 0, which is the default, or
        /// any negative value covers the whole year. A value of 2, for example, appends the filter
        /// for period 2 only.
        /// </summary>
        public static PeriodTotal GetPeriodTotal(DataContext ctx, int accountId, int year, int periodSequence = 0)
        {
            var result = new PeriodTotal();
            DataTable tbl = new DataTable();
            // The columns are declared with types up front, so the aggregate results fill typed
            // columns.
            tbl.Columns.Add("RecordCount", typeof(int));
            tbl.Columns.Add("HoursFromDutyRequest", typeof(Decimal));
            tbl.Columns.Add("HoursToPayRequest", typeof(Decimal));
            tbl.Columns.Add("PointsCountRequest", typeof(int));

            string sql = "SELECT COUNT(*) As RecordCount, SUM(HoursFromDuty) As HoursFromDutyRequest, " +
                "SUM(HoursToPay) As HoursToPayRequest, SUM(PointsCount) AS PointsCountRequest " +
                "FROM tblWorkActivity WHERE AccountID=@AID AND [Year]=@YR";

            List<CommandParam> prms = new List<CommandParam>();
            prms.Add(CommandParam.Int("@AID", accountId));
            prms.Add(CommandParam.Int("@YR", year));

            if (periodSequence > 0)
            {
                sql += " AND PeriodSequence=@SEQ";
                prms.Add(CommandParam.Int("@SEQ", periodSequence));
            }

            ctx.FillTable(sql, tbl, prms.ToArray());

            // An aggregate query without GROUP BY returns one row even with no matches: COUNT is 0
            // and each SUM is NULL.
            if (tbl.Rows.Count > 0)
            {
                result.RecordCount = DataUtility.ConvertField<int>(tbl.Rows[0], "RecordCount");
                result.HoursFromDutyRequest = DataUtility.ConvertField<Decimal>(tbl.Rows[0], "HoursFromDutyRequest");
                result.HoursToPayRequest = DataUtility.ConvertField<Decimal>(tbl.Rows[0], "HoursToPayRequest");
                result.PointsCountRequest = DataUtility.ConvertField<Int32>(tbl.Rows[0], "PointsCountRequest");
            }

            return result;
        }

        /// <summary>
        /// Opens its own context for a single save. Callers already inside a transaction use the
        /// static overload with their ctx.
        /// </summary>
        public int SavePeriodResult(WorkActivityPeriodResult result)
        {
            int recordId = 0;
            RunInDataContext(ctx =>
            {
                recordId = SavePeriodResult(result, ctx);
            });
            return recordId;
        }

        /// <summary>
        /// Inserts or updates the result row keyed by RecordID and returns the id from
        /// RunUpdateOrInsert.
        /// </summary>
        public static int SavePeriodResult(WorkActivityPeriodResult result, DataContext ctx)
        {
            return DataCommandHelper.RunUpdateOrInsert(ctx, "tblWorkActivityPeriodResult",
                FieldParam.Int("PeriodSequence", result.PeriodSequence),
                FieldParam.Int("Year", result.Year),
                FieldParam.Int("AccountID", result.AccountID),
                FieldParam.Currency("HoursToDuty", result.HoursToDuty),
                FieldParam.Currency("HoursToPay", result.HoursToPay),
                FieldParam.Currency("VoluntaryDutyPast", result.VoluntaryDutyPast),
                FieldParam.Currency("VoluntaryDutyActual", result.VoluntaryDutyActual),
                FieldParam.Int("PointsToPay", result.PointsToPay),
                FieldParam.Currency("AmountToPay", result.AmountToPay),
                FieldParam.Int("RecordID", result.RecordID, true, true));
        }

        /// <summary>
        /// Looks up the result row for result's AccountID, PeriodSequence and Year. If it is found,
        /// result is filled in place; otherwise result is left as it was.
        /// </summary>
        public static void LoadPeriodResult(DataContext ctx, WorkActivityPeriodResult result)
        {
            string sql = "SELECT RecordID, AccountID, PeriodSequence, [Year], VoluntaryDutyPast, VoluntaryDutyActual, HoursToDuty, HoursToPay, PointsToPay, AmountToPay" +
                " FROM tblWorkActivityPeriodResult WHERE AccountID=@AID AND PeriodSequence=@SEQ AND [Year]=@YR";

            DataTable tbl = new DataTable();

            ctx.FillTable(sql, tbl, CommandParam.Int("@AID", result.AccountID), CommandParam.Int("@SEQ", result.PeriodSequence), CommandParam.Int("@YR", result.Year));

            if(tbl.Rows.Count > 0)
            {
                result.FillFromDataRow(tbl.Rows[0]);
            }
        }

        public static void DeleteAccountPeriodResult(DataContext ctx, int accountId, int periodSequence, int year)
        {
            ctx.RunSql("DELETE FROM tblWorkActivityPeriodResult WHERE AccountID=@AID AND PeriodSequence=@SEQ AND [Year]=@YR",
                CommandParam.Int("@AID", accountId), CommandParam.Int("@SEQ", periodSequence), CommandParam.Int("@YR", year));
        }

        /// <summary>
        /// Sums HoursToDuty only from earlier periods of the same year, so a current sequence of 3
        /// sums periods 1 and 2. The total is 0 when SUM yields NULL, for example when there are no
        /// earlier results.
        /// </summary>
        public static decimal GetHoursToDutyTotalFromPrevPeriods(DataContext ctx, int accountId, int currentPeriodSequence, int year)
        {
            string sql = "SELECT SUM(HoursToDuty) AS Total FROM tblWorkActivityPeriodResult WHERE AccountID=@AID AND PeriodSequence < @SEQ AND Year=@YR";

            decimal result = 0;
            object val = ctx.RunSqlGetScalar(sql, CommandParam.Int("@AID", accountId), CommandParam.Int("@SEQ", currentPeriodSequence), CommandParam.Int("@YR", year));

            if(val != null && val != DBNull.Value)
            {
                result = Convert.ToDecimal(val);
            }

            return result;
        }

        /// <summary>
        /// Like the previous method, but sums every period of the year, including the current one.
        /// </summary>
        public static decimal GetHoursToDutyInAllPeriods(DataContext ctx, int accountId, int year)
        {
            string sql = "SELECT SUM(HoursToDuty) AS Total FROM tblWorkActivityPeriodResult WHERE AccountID=@AID AND [Year]=@YR";
            decimal result = 0;
            object val = ctx.RunSqlGetScalar(sql, CommandParam.Int("@AID", accountId), CommandParam.Int("@YR", year));

            if (val != null && val != DBNull.Value)
            {
                result = Convert.ToDecimal(val);
            }

            return result;
        }

        /// <summary>
        /// GROUP BY returns each account that has activity in the period once.
        /// </summary>
        public static DataTable GetAccountsListInPeriod(DataContext ctx, int periodSequence, int year)
        {
            DataTable tbl = new DataTable();
            tbl.Columns.Add("AccountID", typeof(int));

            ctx.FillTable("SELECT AccountID FROM tblWorkActivity WHERE PeriodSequence=@SEQ AND [Year]=@YR GROUP BY AccountID",
                tbl, CommandParam.Int("@SEQ", periodSequence), CommandParam.Int("@YR", year));

            return tbl;
        }

        /// <summary>
        /// The period and year come from tbl's own PeriodSequence and Year. The inner join drops
        /// result rows whose account has no tblAccount row, and rows are ordered by account Indx.
        /// </summary>
        public void LoadPaymentsToAccounts(PaymentToAccountsTable tbl)
        {
            string sql = "SELECT A.Indx, A.AccountName, R.AccountID, HoursToDuty, HoursToPay, PointsToPay, AmountToPay " +
                "FROM tblWorkActivityPeriodResult R INNER JOIN tblAccount A ON A.AccountID=R.AccountID " +
                "WHERE PeriodSequence=@SEQ AND [Year]=@YR ORDER BY A.Indx";

            RunInDataContext(ctx =>
            {
                ctx.FillTable(sql, tbl, CommandParam.Int("@SEQ", tbl.PeriodSequence), CommandParam.Int("@YR", tbl.Year));
            });
        }

        /// <summary>
        /// Totals HoursFromDuty plus HoursToPay for each pair of debit account and account in the
        /// period. A row where either column is NULL adds nothing, since the sum is NULL and SUM
        /// skips it. The LEFT JOINs keep totals whose accounts have no tblAccount row, with null
        /// names, and the result is ordered by the debit account's Indx.
        /// </summary>
        public static void LoadPaymentsFromAccounts(DataContext ctx, PaymentFromAccountsTable tbl)
        {
            string sql = @"SELECT DebetAccountID, aD.Indx AS IndxDebet, AD.AccountName AS AccountNameDebet, tA.AccountID, aA.Indx AS Indx, aA.AccountName, TotalHours FROM
                (
                    (SELECT DebetAccountID, AccountID, SUM(HoursFromDuty + HoursToPay) AS TotalHours FROM tblWorkActivity WHERE PeriodSequence = @SEQ AND [Year] = @YR GROUP BY  DebetAccountID, AccountID)
                    tA 
                    LEFT JOIN tblAccount aD ON aD.AccountID = tA.DebetAccountID ) 
                LEFT JOIN tblAccount aA ON aA.AccountID = tA.AccountID ORDER BY aD.Indx";

            ctx.FillTable(sql, tbl, CommandParam.Int("@SEQ", tbl.PeriodSequence), CommandParam.Int("@YR", tbl.Year));
        }

        /// <summary>
        /// For each account, returns its total hours in the period and, through a correlated
        /// subquery, its AmountToPay from the results table. AmountToPay is NULL when the account
        /// has no result row, and the query fails if more than one result row matches one account.
        /// </summary>
        public static DataTable GetAccountsAllHours(DataContext ctx, int periodSequence, int year)
        {
            DataTable tbl = new DataTable();
            tbl.Columns.Add("AccountID", typeof(int));
            tbl.Columns.Add("TotalHours", typeof(decimal));
            tbl.Columns.Add("AmountToPay", typeof(decimal));

            string sql = "SELECT AccountID, SUM(HoursFromDuty + HoursToPay) AS TotalHours, (SELECT AmountToPay FROM tblWorkActivityPeriodResult wAR WHERE wAR.AccountID=wA.AccountID AND wAR.PeriodSequence=@SEQ AND wAR.[Year]=@YR) AS AmountToPay FROM tblWorkActivity wA WHERE PeriodSequence = @SEQ AND [Year]=@YR GROUP BY AccountID";

            ctx.FillTable(sql, tbl, CommandParam.Int("@SEQ", periodSequence), CommandParam.Int("@YR", year));

            return tbl;
        }

        /// <summary>
        /// True when the account has at least one activity row in the year.
        /// </summary>
        public bool HasAccountRecordsInYear(int accountId, int year)
        {
            int count = 0;

            RunInDataContext(ctx =>
            {
                count = ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblWorkActivity WHERE [Year]=@YR AND AccountID=@AID",
                    CommandParam.Int("@YR", year), CommandParam.Int("@AID", accountId));
            });

            return count > 0;
        }

        public void GetWorkActivityRecords(WorkActivityTable table, int accountId, DateTime dateFrom, DateTime dateTo)
        {
            FromToDataFilter dfp = new FromToDataFilter(table.colActivityDate.ColumnName) { From = dateFrom, To = dateTo };
            string fields = DataUtility.CreateFieldString(table, String.Empty, ", ", true, false, true, true, true);

            // WHERE 1=1 lets each optional filter below be appended with AND. The table name and
            // field list are formatted in, while values go through parameters.
            string sql = String.Format("SELECT {0} FROM {1} WHERE 1=1", fields, table.TableName);

            List<CommandParam> prms = new List<CommandParam>();

            // An accountId of 0 means all accounts.
            if(accountId != 0)
            {
                sql += " AND AccountID=@AID";
                prms.Add(CommandParam.Int("@AID", accountId));
            }

            // The date filter is appended only when FromToDataFilter reports that it filters.
            if (dfp.IsFilter)
            {
                sql += dfp.Sql;
                prms.AddRange(dfp.GetParams());
            }

            RunInDataContext(ctx =>
            {
                ctx.FillTable(sql, table, prms.ToArray());
            });
        }

        /// <summary>
        /// True when any activity row exists for that year and period sequence.
        /// </summary>
        public bool HasPeriodRecords(int year, int periodSequence)
        {
            int result = RunInDataContextReturnValue<int>(ctx =>
            {
                return ctx.RunSqlGetScalar<int>(
                    "SELECT COUNT(*) FROM tblWorkActivity WHERE [Year]=@YR AND PeriodSequence=@PSQ",
                    CommandParam.Int("@YR", year), CommandParam.Int("@PSQ", periodSequence));
            });

            return result > 0;
        }
    }
}
