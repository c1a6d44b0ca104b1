/*
 * Reads and writes a person's records in a PeopleEntity dataset: the account row, the person row,
 * and child tables for memberships, licences with their qualifications, instructor certificates,
 * expertness, unions, flight time, tariffs, work duty, attachments and related accounts. The load
 * methods fetch the account row first, then the person row by AccountID, and key most child tables
 * by that row's PeopleID; flight time and related accounts stay keyed by account ID. Boolean flags
 * let callers skip groups of child tables. SavePeopleDetail writes every table back inside one
 * RunInDataContextTransaction call, between DataManagerAccount's DiscardInitialAmount and
 * SetInitialAmount. The remaining members run single SQL statements through a DataContext for
 * lists, per-year work duty rows, login name checks, usage counts and qualification validity
 * dates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using FO.Data;
using FO.Module_Accounts.Reports;
using FO.Module_Lists;
using FO.Module_WorkActivity;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FO.Module_Accounts
    {
    /// <summary>
    /// Database access for person records. Helpers such as RunLoadEntityTables, LoadRelatedTable,
    /// RunInDataContext and UpdateEntityTable are not declared in this class, which is not partial,
    /// so they come from the DataManager base.
    /// </summary>
    public class DataManagerPeople : DataManager
        {
        // *****************************************************************
        // Load Entity
        // *****************************************************************
        #region Load Entity

        public void LoadPeopleDetailByAccountId(int accountId, PeopleEntity ds, bool memberships = true, bool licences = true, bool expertness = true, bool unions = true, bool flightTime = true, bool tariffs = true, bool workDuty = true, bool relatedAccounts = true)
            {
            // Opens its own connection and adapter instead of taking a DataContext. The connection
            // is closed and disposed in finally, so it is released even when one of the loads
            // throws.
            var db = DB;
            var conn = db.CreateConnection();
            DbDataAdapter adapter = db.GetDataAdapter();
            // The tracer is created inside try and closed in finally, after the connection has
            // been closed and disposed.
            DbConnTracer trc = null;
            try
                {
                trc = new DbConnTracer("DataManagerPeople.LoadPeopleDetailByAccountId");

                conn.Open();
                // ctx is built on the connection opened just above, so the loads below that take a
                // DataContext run on it as well.
                var ctx = new DataContext(db, conn);

                // The account table is loaded for accountId, and all other loading happens in the
                // callback. The callback first checks TableAccount's rows, which relies on the
                // account being loaded before it runs.
                RunLoadEntityTables(ds.TableAccount, ds.TableAccount.colAccountID, accountId, (d, cn, adp) =>
                    {
                    // When no account row exists for this ID, nothing else is loaded.
                    if (ds.TableAccount.Rows.Count == 0)
                        { return; }

                    // The person row is found by AccountID. Its PeopleID is only known once this
                    // fill has run.
                    LoadRelatedTable(d, cn, adp, accountId, ds, ds.TablePeople, ds.TablePeople.colAccountID);

                    if (ds.TablePeople.Rows.Count == 0)
                        { return; }

                    // Only the first person row is used. For example, with account 12 whose person
                    // row has PeopleID 7, attachments, memberships, licences, instructor
                    // certificates, expertness, unions, tariffs and work duty are all loaded with
                    // 7, while flight time still uses 12.
                    int peopleId = (int)ds.TablePeople.Rows[0][ds.TablePeople.colPeopleID];
                    ds.TableAttachments.LoadFromDatabase(ctx, peopleId);

                    if (memberships)
                        { LoadRelatedTable(db, conn, adapter, peopleId, ds, ds.TableMemberships, ds.TableMemberships.colPeopleID); }

                    if (licences)
                        {
                        LoadRelatedTable(db, conn, adapter, peopleId, ds, ds.TableLicences, ds.TableLicences.colPeopleID);

                        // Qualifications belong to licences. The query receives every loaded
                        // PeopleLicenceID through colForeignName and is skipped when no licence
                        // rows came back, so it is never given an empty ID list.
                        if (ds.TableLicences.Rows.Count > 0)
                            { LoadRelatedTable(ctx, ds.TableQualifications, ds.TableQualifications.colForeignName, ds.TableLicences.AsEnumerable().Select(r => r.Field<int>(ds.TableLicences.colPeopleLicenceID))); }
                        
                        // Instructor certificates load whenever the licences flag is set, whether
                        // or not any licence rows were found.
                        LoadRelatedTable(db, conn, adapter, peopleId, ds, ds.TableInstrCert, ds.TableInstrCert.colPeopleID);
                        }

                    if (expertness)
                        { LoadRelatedTable(db, conn, adapter, peopleId, ds, ds.TableExpertness, ds.TableExpertness.colForeignName); }

                    if (unions)
                        { LoadRelatedTable(db, conn, adapter, peopleId, ds, ds.TableUnions, ds.TableUnions.colPeopleID); }

                    if (flightTime)
                        {
                        // Both flight time tables are keyed by the account ID, not by PeopleID.
                        LoadRelatedTable(db, conn, adapter, accountId, ds, ds.TableFlightTimeByKind, ds.TableFlightTimeByKind.colAccountID);
                        LoadRelatedTable(db, conn, adapter, accountId, ds, ds.TableFlightTimeByType, ds.TableFlightTimeByType.colAccountID);
                        }

                    if (tariffs)
                        { LoadTariffs(ctx, ds.TableTariffs, peopleId); }

                    if (workDuty)
                        { LoadRelatedTable(db, conn, adapter, peopleId, ds, ds.TableWorkDuty, ds.TableWorkDuty.colPeopleID); }

                    if (relatedAccounts)
                        { DataManagerAccount.LoadRelatedAccounts(ctx, ds.TableAccountsRelated, new[] { ds.TableAccount.AccountId }); }
                    });
                }
            finally
                {
                // Close and Dispose both run here, whatever the outcome of the try block.
                conn.Close();
                conn.Dispose();
                trc.TraceClose();
                }
            }


        public void LoadPeople(DataContext ctx, int accountId, PeopleEntity ds, bool memberships = true, bool licences = true, bool expertness = true, bool unions = true, bool flightTime = true, bool tariffs = true, bool workDuty = true, bool relatedAccounts = true)
            {
            // Follows the same sequence as LoadPeopleDetailByAccountId, but the connection comes
            // from the caller's DataContext. This method neither opens nor closes a connection.
            RunLoadEntityTables(ds.TableAccount, ds.TableAccount.colAccountID, accountId, ctx, (x, adp) =>
                {
                if (ds.TableAccount.Rows.Count == 0)
                    { return; }

                LoadRelatedTable(ctx, adp, accountId, ds, ds.TablePeople, ds.TablePeople.colAccountID);
                // Like the overload above, this one stops when no person row was loaded.
                if (ds.TablePeople.Rows.Count == 0)
                    { return; }
                // Only the first person row is used, and its PeopleID keys every person-based
                // child table below.
                int peopleId = (int)ds.TablePeople.Rows[0][ds.TablePeople.colPeopleID];

                ds.TableAttachments.LoadFromDatabase(ctx, peopleId);

                if (memberships)
                    { LoadRelatedTable(ctx, adp, peopleId, ds, ds.TableMemberships, ds.TableMemberships.colPeopleID); }

                if (licences)
                    {
                    LoadRelatedTable(ctx, adp, peopleId, ds, ds.TableLicences, ds.TableLicences.colPeopleID);
                    if (ds.TableLicences.Rows.Count > 0)
                        { LoadRelatedTable(ctx, ds.TableQualifications, ds.TableQualifications.colForeignName, ds.TableLicences.AsEnumerable().Select(r => r.Field<int>(ds.TableLicences.colPeopleLicenceID))); }

                    LoadRelatedTable(ctx, adp, peopleId, ds, ds.TableInstrCert, ds.TableInstrCert.colPeopleID);
                    }

                if (expertness)
                    { LoadRelatedTable(ctx, adp, peopleId, ds, ds.TableExpertness, ds.TableExpertness.colForeignName); }

                if (unions)
                    { LoadRelatedTable(ctx, adp, peopleId, ds, ds.TableUnions, ds.TableUnions.colPeopleID); }

                if (flightTime)
                    {
                    LoadRelatedTable(ctx, adp, accountId, ds, ds.TableFlightTimeByKind, ds.TableFlightTimeByKind.colAccountID);
                    LoadRelatedTable(ctx, adp, accountId, ds, ds.TableFlightTimeByType, ds.TableFlightTimeByType.colAccountID);
                    }

                if (tariffs)
                    { LoadTariffs(ctx, ds.TableTariffs, peopleId); }

                if (workDuty)
                    { LoadRelatedTable(ctx, ds.TableWorkDuty, ds.TableWorkDuty.colPeopleID, peopleId); }

                if (relatedAccounts)
                    { DataManagerAccount.LoadRelatedAccounts(ctx, ds.TableAccountsRelated, new[] { ds.TableAccount.AccountId }); }
                });
            }


        public void LoadPeopleCompleteList(PeopleEntity ds, IEnumerable<int> ids, bool memberships = true, bool licences = true, bool expertness = true, bool unions = true, bool flightTime = true, bool tariffs = true, bool workDuty = true, bool relatedAccounts = true)
            {
            // Loads many people in one DataContext: every account and person row for the given
            // account IDs, then child tables for every PeopleID found. There is no early exit.
            // When nothing matches, peopleIds is empty, and LoadTariffs, for example, returns
            // without querying.
            RunInDataContext(ctx =>
                {
                LoadRelatedTable(ctx, ds.TableAccount, ds.TableAccount.colAccountID, ids);

                LoadRelatedTable(ctx, ds.TablePeople, ds.TablePeople.colAccountID, ids);
                // peopleIds is a deferred LINQ query. It reads TablePeople again each time a later
                // load enumerates it, rather than taking a snapshot.
                IEnumerable<int> peopleIds = ds.TablePeople.AsEnumerable().Select(r => r.Field<int>(ds.TablePeople.colPeopleID));

                if (memberships)
                    { LoadRelatedTable(ctx, ds.TableMemberships, ds.TableMemberships.colPeopleID, peopleIds); }

                if (licences)
                    {
                    LoadRelatedTable(ctx, ds.TableLicences, ds.TableLicences.colPeopleID, peopleIds);
                    if (ds.TableLicences.Rows.Count > 0)
                        { LoadRelatedTable(ctx, ds.TableQualifications, ds.TableQualifications.colForeignName, ds.TableLicences.AsEnumerable().Select(r => r.Field<int>(ds.TableLicences.colPeopleLicenceID))); }

                    LoadRelatedTable(ctx, ds.TableInstrCert, ds.TableInstrCert.colPeopleID, peopleIds);
                    }

                if (expertness)
                    { LoadRelatedTable(ctx, ds.TableExpertness, ds.TableExpertness.colForeignName, peopleIds); }

                if (unions)
                    { LoadRelatedTable(ctx, ds.TableUnions, ds.TableUnions.colPeopleID, peopleIds); }

                if (flightTime)
                    {
                    // Flight time uses the requested account IDs, including accounts that have no
                    // person row.
                    LoadRelatedTable(ctx, ds.TableFlightTimeByKind, ds.TableFlightTimeByKind.colAccountID, ids);
                    LoadRelatedTable(ctx, ds.TableFlightTimeByType, ds.TableFlightTimeByType.colAccountID, ids);
                    }

                if (tariffs)
                    { LoadTariffs(ctx, ds.TableTariffs, peopleIds); }

                if (workDuty)
                    { LoadRelatedTable(ctx, ds.TableWorkDuty, ds.TableWorkDuty.colPeopleID, peopleIds); }

                // Related accounts are loaded for every requested account ID.
                if (relatedAccounts)
                    { DataManagerAccount.LoadRelatedAccounts(ctx, ds.TableAccountsRelated, ids.ToArray()); }
                });
            }


        private void LoadTariffs(DataContext ctx, PeopleTariffsTable table, int peopleId)
            {
            // Wraps the single ID in an array so both overloads go through the same IN query.
            LoadTariffs(ctx, table, new[] {peopleId});
            }


        private void LoadTariffs(DataContext ctx, PeopleTariffsTable table, IEnumerable<int> peopleIds)
            {
            // Returns before any query when the list is null or empty, leaving the table
            // unchanged, because an empty IN () list is not valid SQL.
            if (peopleIds == null || peopleIds.Count() == 0) { return; }

            // The LEFT JOIN keeps every tariff assignment even when no tblAirplaneToTariff row
            // matches on both AirplaneID and TariffCode; the rate columns are then null. IDs {3,
            // 8} produce "IN (3, 8)".
            string sql = "SELECT PeopleToTariffID, tblPeopleToTariff.PeopleID, tblPeopleToTariff.AirplaneID, tblPeopleToTariff.TariffCode, tblPeopleToTariff.PaymentAccountID, tblPeopleToTariff.DateLimit, tblAirplaneToTariff.PerHour, tblAirplaneToTariff.PerStart, tblAirplaneToTariff.PerWinch, tblAirplaneToTariff.PerEngineHour, tblAirplaneToTariff.PerParaDrop, tblAirplaneToTariff.PerInstructorHour, tblAirplaneToTariff.PerInstructorStart, tblAirplaneToTariff.ParadropCoefficient, tblAirplaneToTariff.TowCoefficient, tblAirplaneToTariff.PayInstructorForSolo, tblAirplaneToTariff.PerExaminatorHour, tblAirplaneToTariff.PerExaminatorStart FROM tblPeopleToTariff LEFT JOIN tblAirplaneToTariff ON (tblPeopleToTariff.AirplaneID = tblAirplaneToTariff.AirplaneID AND tblAirplaneToTariff.TariffCode = tblPeopleToTariff.TariffCode) WHERE tblPeopleToTariff.PeopleID IN (" + String.Join(", ", peopleIds) + ")";
            ctx.FillTable(sql, table);
            }

        #endregion

        // *****************************************************************
        // Save Entity
        // *****************************************************************
        #region Save Entity

        public void SavePeopleDetail(PeopleEntity ds)
            {
            var accM = new DataManagerAccount();

            // Every write below shares ctx.Conn and ctx.Trans from a single
            // RunInDataContextTransaction call.
            RunInDataContextTransaction(ctx =>
                {
                // DiscardInitialAmount runs before the account row is written, and
                // SetInitialAmount runs only after all tables and attachments are saved. Keep any
                // new table updates between the two.
                accM.DiscardInitialAmount(ds.TableAccount, ctx);
                // The account and person rows are written before their child tables. Each call
                // names the column that identifies rows in that table.
                UpdateEntityTable(ds.TableAccount, ds.TableAccount.colAccountID, ctx.Conn, ctx.Trans);

                UpdateEntityTable(ds.TablePeople, ds.TablePeople.colPeopleID, ctx.Conn, ctx.Trans);
                UpdateEntityTable(ds.TableMemberships, ds.TableMemberships.colPeopleMembershipID, ctx.Conn, ctx.Trans);
                UpdateEntityTable(ds.TableLicences, ds.TableLicences.colPeopleLicenceID, ctx.Conn, ctx.Trans);
                // Qualifications and expertness are identified by colPrimaryKey; the other tables
                // use their named ID columns.
                UpdateEntityTable(ds.TableQualifications, ds.TableQualifications.colPrimaryKey, ctx.Conn, ctx.Trans);
                UpdateEntityTable(ds.TableExpertness, ds.TableExpertness.colPrimaryKey, ctx.Conn, ctx.Trans);
                UpdateEntityTable(ds.TableUnions, ds.TableUnions.colPeopleUnionID, ctx.Conn, ctx.Trans);
                UpdateEntityTable(ds.TableFlightTimeByKind, ds.TableFlightTimeByKind.colRecordID, ctx.Conn, ctx.Trans);
                UpdateEntityTable(ds.TableFlightTimeByType, ds.TableFlightTimeByType.colRecordID, ctx.Conn, ctx.Trans);
                UpdateEntityTable(ds.TableTariffs, ds.TableTariffs.colPeopleToTariffID, ctx.Conn, ctx.Trans);
                UpdateEntityTable(ds.TableWorkDuty, ds.TableWorkDuty.colPeopleWorkDutyID, ctx.Conn, ctx.Trans);
                UpdateEntityTable(ds.TableAccountsRelated, ds.TableAccountsRelated.colAccountsRelatedID, ctx.Conn, ctx.Trans);
                UpdateEntityTable(ds.TableInstrCert, ds.TableInstrCert.colPeopleToInstrCertID, ctx.Conn, ctx.Trans);

                // Attachments are saved through the same ctx, after all the tables.
                ds.TableAttachments.SaveToDatabase(ctx);

                accM.SetInitialAmount(ds.TableAccount, ctx);
                });
            }

        #endregion

        // *****************************************************************
        // Other
        // *****************************************************************
        #region Other
        public static int GetPeopleIdByAccountId(int accountId, DataContext ctx)
            {
            // Returns 0 when the account has no person row or the PeopleID is null. If several
            // rows match, ExecuteScalar returns the first column of the first row.
            string sql = "SELECT PeopleID FROM tblPeople WHERE AccountID=@AID";
            DbCommand cmd = ctx.DB.GetSqlStringCommand(sql);
            ctx.SetCommand(ref cmd);

            ctx.DB.AddInParameter(cmd, "@AID", DbType.Int32, accountId);
            int pid = 0;

            object scalar = cmd.ExecuteScalar();
            // ExecuteScalar gives null when no row is returned and DBNull.Value when the column is
            // null; both cases leave pid at 0.
            if (scalar != null && scalar != DBNull.Value)
                { pid = Convert.ToInt32(scalar); }

            return pid;
            }

        #endregion


        public void LoadPeopleList(PeopleListTable tblList, IEnumerable<int> accountIDs)
            {
            // With null accountIDs no WHERE clause is added and every person is listed. The LEFT
            // JOIN keeps people without an account row, whose EndingDate is then null.
            string sql = "SELECT {0} FROM tblPeople LEFT JOIN tblAccount ON tblAccount.AccountID = tblPeople.AccountID";
            if (accountIDs != null)
                {
                sql += " WHERE tblPeople.AccountID IN ({1})";
                }

            string fields = "tblPeople.AccountID, FirstName, LastName, Indx, AmountActual, Email, IsFooAccess, FooLoginName, FooAdminCalendar, FooAdminOrders, FooOrders, FooGenericEvents, FooTlb, FooMessages, tblAccount.EndingDate";

            string ids = "";
            if (accountIDs != null)
                { ids = accountIDs.Any() ? string.Join(", ", accountIDs) : "NULL"; }

            // When accountIDs is null, sql has no {1} placeholder, so the empty ids string is
            // ignored.
            string sql_list = string.Format(sql, fields, ids);

            RunInDataContext(ctx =>
                {
                ctx.FillTable(sql_list, tblList);
                });
            }


        public void LoadPrintPeopleAddressList(TablePeopleAddress tbl, IEnumerable<int> accountIDs)
            {
            string sql = "SELECT {0} FROM tblPeople WHERE AccountID IN ({1})";

            // The selected columns are built from tbl by DataUtility.CreateFieldString rather than
            // listed by hand.
            string fields = DataUtility.CreateFieldString(tbl, "", ", ", true, true, false, true, true);
            // accountIDs must not be null because Any() is called on it. An empty list becomes "IN
            // (NULL)" and returns no rows.
            string account_ids = accountIDs.Any() ? String.Join(", ", accountIDs) : "NULL";

            string sql_list = String.Format(sql, fields, account_ids);

            RunInDataContext(ctx =>
                {
                ctx.FillTable(sql_list, tbl);
                });
            }


        public void LoadPeopleWithFooAccess(PeopleListTable tblList)
            {
            // Only rows whose IsFooAccess equals the @TRUE parameter are returned. The column list
            // is shorter than LoadPeopleList's and has no FooLoginName or the other Foo permission
            // columns.
            string sql = "SELECT {0} FROM tblPeople LEFT JOIN tblAccount ON tblAccount.AccountID = tblPeople.AccountID WHERE tblPeople.IsFooAccess=@TRUE";

            string fields = "tblPeople.AccountID, FirstName, LastName, Indx, AmountActual, Email, IsFooAccess, tblAccount.EndingDate";

            // The SQL has only the {0} placeholder, so a single argument is enough.
            string sql_list = String.Format(sql, fields);

            RunInDataContext(ctx =>
                {
                ctx.FillTable(sql_list, tblList, CommandParam.Bool("@TRUE", true));
                });
            }


        public static MemberTariffRow GetMemberTariff(int accountId)
            {
            var peopleDs = new PeopleEntity();
            // Loads the account and person through PeopleEntity.LoadPeopleAccount with most child
            // groups turned off, only to read the member tariff code.
            peopleDs.LoadPeopleAccount(accountId, false, false, false, false, false, true, true, false);

            // Returns null when the person did not load or has no tariff code. Otherwise it
            // returns whatever GlobalLists.MemberTariffList finds for that code.
            if (peopleDs.IsLoaded)
                {
                string tariffCode = peopleDs.TablePeople.colMemberTariffCode.GetValue<string>();
                if (!String.IsNullOrEmpty(tariffCode))
                    {
                    var tariff = GlobalLists.MemberTariffList.TableList.GetTariff(tariffCode);
                    return tariff;
                    }
                }
            return null;
            }


        public static MemberTariffRow GetMemberTariffByPeopleId(int peopleId, DataContext ctx)
            {
            var tbl = new PeopleTable();

            string format = "SELECT {0} FROM {1} WHERE {2}=@PID";
            // The column and table names come from a fresh PeopleTable, so the statement follows
            // that class's names, e.g. "SELECT <tariff code column> FROM <table> WHERE <people ID
            // column>=@PID".
            string sql = String.Format(format, tbl.colMemberTariffCode.ColumnName, tbl.TableName, tbl.colPeopleID.ColumnName);

            string tariffCode = ctx.RunSqlGetScalar<string>(sql, CommandParam.Int("@PID", peopleId));

            // A null or empty code returns null without consulting the global tariff list.
            if (!String.IsNullOrEmpty(tariffCode))
                {
                var tariff = GlobalLists.MemberTariffList.TableList.GetTariff(tariffCode);
                return tariff;
                }

            return null;
            }


        public static void XSetWorkingActivityResults(int accountId, decimal hoursCompleted, decimal amountToPay, decimal amountToDebt, DataContext ctx)
            {
            // Writes the three totals directly onto tblPeople by AccountID, whereas
            // SetWorkingActivityResults writes them to the per-year tblPeopleToWorkDuty row.
            string sql = @"UPDATE tblPeople SET VoluntaryHoursCompleted=@VHC, WorkActivityAmoutToPay=@ATP, WorkActivityAmountToDebt=@ATD WHERE AccountID=@AID";

            ctx.RunSql(sql,

                CommandParam.Currency("@VHC", hoursCompleted),
                CommandParam.Currency("@ATP", amountToPay),
                CommandParam.Currency("@ATD", amountToDebt),
                CommandParam.Int("@AID", accountId));
            }


        public static void SetWorkingActivityResults(int peopleId, int year, decimal hoursCompleted, decimal amountToPay, decimal amountToDebt, DataContext ctx)
            {
            // Looks up the person's row for that year and creates it if it is missing. A result of
            // 0 means no row could be created, because CreatePeopleWorkDutyYear returns 0 for a
            // person without a member tariff, and then nothing is written.
            int workDutyId = GetWorkDutyID(peopleId, year, ctx, true);
            if (workDutyId == 0) { return; }

            DataCommandHelper.RunUpdate(ctx, "tblPeopleToWorkDuty", FieldParam.Int("PeopleWorkDutyID", workDutyId, true, true),

                FieldParam.Currency("VoluntaryHoursCompleted", hoursCompleted),
                FieldParam.Currency("WorkActivityAmountToPay", amountToPay),
                FieldParam.Currency("WorkActivityAmountToDebt", amountToDebt),
                FieldParam.Int("PeopleWorkDutyID", workDutyId, true)
                );
            }
        

        public static int GetWorkDutyID(int peopleId, int year, DataContext ctx, bool createNewIfNotExists = false)
            {
            // A scalar of 0 is treated as having no row for this person and year.
            int workDutyId = ctx.RunSqlGetScalar<int>("SELECT PeopleWorkDutyID FROM tblPeopleToWorkDuty WHERE PeopleID=@PID AND [Year]=@YR", CommandParam.Int("@PID", peopleId), CommandParam.Int("@YR", year));

            if (workDutyId == 0)
                {
                // A row is created only when the caller asks for it; otherwise 0 is returned.
                if (createNewIfNotExists)
                    { workDutyId = CreatePeopleWorkDutyYear(peopleId, year, ctx); }
                }

            return workDutyId;
            }


        public static int CreatePeopleWorkDutyYear(int peopleId, int year, DataContext ctx)
            {
            // Without a member tariff no row is inserted and 0 is returned, which callers read as
            // having no work duty row.
            var tariff = GetMemberTariffByPeopleId(peopleId, ctx);
            if (tariff == null) { return 0; }
            
            // Despite its name, voluntaryHours holds a money amount: the annual duty hours times
            // the last period's DebetHourValue. For example, 20 hours times 150 gives 3000. It
            // stays 0 when the year has no period.
            decimal voluntaryHours = 0m;
            var lastPeriod = WorkActivityPeriodManager.GetLastPeriod(year);
            if (lastPeriod != null)
                { 
                voluntaryHours = (decimal)tariff.VoluntaryDutyAnnual * lastPeriod.Param.DebetHourValue;
                }

            // The new row starts with the tariff's annual hours, nothing completed and nothing to
            // pay, and the whole computed amount as debt. The ID returned by RunInsert is passed
            // back to the caller.
            int workDutyId = DataCommandHelper.RunInsert(ctx, "tblPeopleToWorkDuty",

                FieldParam.Int("PeopleID", peopleId),
                FieldParam.Int("Year", year),
                FieldParam.Currency("VoluntaryHours", (decimal)tariff.VoluntaryDutyAnnual),
                FieldParam.Currency("VoluntaryHoursCompleted", 0),
                FieldParam.Currency("WorkActivityAmountToPay", 0),
                FieldParam.Currency("WorkActivityAmountToDebt", voluntaryHours)
                );

            return workDutyId;
            }


        public void xWorkActivityResetCompletedHours()
            {
            // Zeroes WorkActivityAmoutToPay on every tblPeople row and changes no other column.
            RunInDataContext(ctx =>
                {
                ctx.RunSql("UPDATE tblPeople SET WorkActivityAmoutToPay=0");
                });
            }


        public void WorkActivityResetCompletedHours(int year)
            {
            // Despite the method name, this zeroes the amount to pay, not the completed hours, in
            // each person's row for the given year. Rows are created where missing, and people
            // without a member tariff are skipped because GetWorkDutyID returns 0 for them. It
            // runs separate statements for each person.
            RunInDataContext(ctx =>
                {
                int[] ids = GetAllPeopleIDs(ctx);

                foreach (int peopleId in ids)
                    { SetAmountToPay(peopleId, year, 0, ctx); }
                });
            }


        public static void SetAmountToPay(int peopleId, int year, decimal amountToPay, DataContext ctx)
            {
            // Creates the year row if it is missing, so setting an amount can insert a row with
            // the tariff's defaults first.
            int workDutyId = GetWorkDutyID(peopleId, year, ctx, true);
            if (workDutyId == 0) { return; }

            DataCommandHelper.RunUpdate(ctx, "tblPeopleToWorkDuty", FieldParam.Int("PeopleWorkDutyID", workDutyId, true, true),
                FieldParam.Currency("WorkActivityAmountToPay", amountToPay),
                FieldParam.Int("PeopleWorkDutyID", workDutyId, true)
                );
            }


        public static decimal? GetWorkActivityHoursCompletedInLastPeriod(DataContext ctx, int peopleId)
            {
            // Takes the row with the highest Year for the person, whichever year that is.
            string sql = "SELECT TOP 1 VoluntaryHoursCompleted FROM tblPeopleToWorkDuty WHERE PeopleID=@PID ORDER BY Year DESC";
            return ctx.RunSqlGetScalar<decimal?>(sql, CommandParam.Int("@PID", peopleId));
            }


        public int[] GetAllPeopleAccountIDs(DataContext ctx)
            {
            int[] ids = null;
            string sql = "SELECT AccountID FROM tblPeople";

            var tbl = new DataTable();
            ctx.FillTable(sql, tbl);
            // One row per person. An empty tblPeople gives an empty array.
            ids = tbl.AsEnumerable().Select(r => r.Field<int>("AccountID")).ToArray();
            return ids;
            }


        public int[] GetAllPeopleIDs(DataContext ctx)
            {
            int[] ids = null;
            string sql = "SELECT PeopleID FROM tblPeople";

            var tbl = new DataTable();
            ctx.FillTable(sql, tbl);
            // Same approach as GetAllPeopleAccountIDs, but projects PeopleID.
            ids = tbl.AsEnumerable().Select(r => r.Field<int>("PeopleID")).ToArray();
            return ids;
            }


        public bool CheckFooLoginNameDuplicity(string fooLoginName, int peopleId)
            {
            bool check = true;

            RunInDataContext((ctx) =>
                {
                // Rows with the caller's own PeopleID are excluded, so a person keeping their
                // current name passes. If the name belongs to PeopleID 5, a call with 5 returns
                // true and a call with 6 returns false.
                int cnt = ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblPeople WHERE (PeopleID <> @PID AND FooLoginName=@LGN)",
                    CommandParam.Int("@PID", peopleId),
                    CommandParam.String("@LGN", fooLoginName));

                // Login names in tblOrganization count too, so a name used by any organization is
                // also rejected.
                var cnt1 = ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblOrganization WHERE FooLoginName=@LGN",
                                                    CommandParam.String("@LGN", fooLoginName));

                // The check passes only when both counts are zero.
                check = cnt == 0 && cnt1 == 0;
                });

            return check;
            }


        public DataTable GetFooDuplicitLoginNames()
            {
            // Groups the login names of people with IsFooAccess and keeps those seen more than
            // once, with their count in Pocet. COUNT(FooLoginName) skips nulls, so a null login
            // name never appears. tblOrganization is not included.
            string sql = "SELECT FooLoginName, Pocet FROM (SELECT FooLoginName, COUNT(FooLoginName) AS Pocet FROM tblPeople WHERE IsFooAccess=@TRUE GROUP BY FooLoginName) AS Dupl WHERE Dupl.Pocet > 1";

            var tbl = new DataTable();

            RunInDataContext((ctx) =>
                {
                ctx.FillTable(sql, tbl, CommandParam.Bool("@TRUE", true));
                });

            return tbl;
            }


        public void LoadReportPeopleDataset(ReportDatasetPeople ds, int year, IEnumerable<int> accountIds)
            {
            string fields = DataUtility.CreateFieldString(ds.TablePeople, String.Empty, ", ", false, true, true, true, true);
            // Both tblPeople and a joined table have AccountID or PeopleID columns, so these two
            // names are qualified with tblPeople to avoid ambiguous column references.
            fields = fields.Replace("AccountID", "tblPeople.AccountID AS AccountID");
            fields = fields.Replace("PeopleID", "tblPeople.PeopleID AS PeopleID");

            var prms = new List<CommandParam>();
            prms.Add(CommandParam.Int("@YR", year));

            string qrywhr = String.Empty;
            // An explicit ID list takes precedence. Only without one is the period filter from
            // AccountsHelper applied, with its from and to parameters. If neither exists, every
            // person is returned.
            if (accountIds != null && accountIds.Count() > 0)
                { qrywhr = String.Format(" AND tblAccount.AccountID IN ({0})", string.Join(", ", accountIds)); }
            else
                {
               #region Filter type
               
                var filter = AccountsHelper.GetAccountInPeriodFilter();
                if (filter != null)
                    {
                    qrywhr = String.Format(" AND {0}", filter.SQL);
                    prms.Add(filter.CommandParamFrom);
                    prms.Add(filter.CommandParamTo); 
                    }

                #endregion
                }

            // The LEFT JOIN to the work duty rows of year @YR keeps people who have no work duty
            // row for that year, with the work duty columns then null.
            string sql = string.Format("SELECT {0} FROM (tblPeople INNER JOIN tblAccount ON tblAccount.AccountID=tblPeople.AccountID) LEFT JOIN (SELECT * FROM tblPeopleToWorkDuty WHERE [Year]=@YR) AS tblPeopleToWorkDuty ON tblPeopleToWorkDuty.PeopleID=tblPeople.PeopleID WHERE 1=1{1} ORDER BY tblAccount.AccountName",
                fields, qrywhr);

            RunInDataContext(ctx =>
                {
                ctx.FillTable(sql, ds.TablePeople, prms.ToArray());
                });
            }


        public int[] GetLicenceTypeUsage(IEnumerable<int> licenceTypeIds)
            {
            // A null or empty list returns an empty array without a query.
            if (licenceTypeIds == null || licenceTypeIds.Count() == 0) { return new int[0]; }

            var tbl = new DataTable();

            RunInDataContext(ctx =>
                {
                // GROUP BY returns each used licence type once. For input {1, 2, 3}, where only 2
                // is assigned to someone, the result is [2].
                string sql = string.Format("SELECT LicenceTypeID FROM tblPeopleToLicenceType WHERE LicenceTypeID IN ({0}) GROUP BY LicenceTypeID", String.Join(",", licenceTypeIds));
                ctx.FillTable(sql, tbl);

                });

            return tbl.AsEnumerable().Select(r => r.Field<int>("LicenceTypeID")).ToArray();
            }
        

        public bool IsQualificationUsed(int qualificationTypeId)
            {
            int count = 0;

            RunInDataContext((ctx) =>
              {
              // Usage is counted in both the licence qualification and expertness tables, and the
              // two counts are added together.
              count = ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblPeopleLicenceToQualification WHERE QualificationTypeID=@QUID", CommandParam.Int("@QUID", qualificationTypeId));
              count += ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblPeopleToExpertness WHERE QualificationTypeID=@QUID", CommandParam.Int("@QUID", qualificationTypeId));
              });

            return count > 0;
            }


        public static void CopyEmailToFooLogin(DataContext ctx, int[] accountIds)
            {
            // Null or empty input returns without running SQL.
            if (accountIds == null || accountIds.Length == 0) { return; }

            // Only rows with a non-empty Email are changed. A null Email makes LEN(NULL) null,
            // which fails the > 0 test, so that row keeps its login name.
            string sql = string.Format("UPDATE tblPeople SET FooLoginName=Email WHERE LEN(Email) > 0 AND AccountID IN ({0})",
                String.Join(", ", accountIds));

            ctx.RunSql(sql);
            }


        public static void SetAccessToFoo(DataContext ctx, int[] accountIds, bool access)
            {
            if (accountIds == null || accountIds.Length == 0) { return; }
            // Sets the same access value on every listed account's person rows.
            string sql = string.Format("UPDATE tblPeople SET IsFooAccess=@ACC WHERE AccountID IN ({0})", String.Join(", ", accountIds));

            ctx.RunSql(sql, CommandParam.Bool("@ACC", access));
            }


        public bool IsInstrCertUsed(int instrCertId)
            {
            // RunInDataContextReturnValue returns the lambda's count, and any count above zero
            // means the certificate is in use.
            int count = RunInDataContextReturnValue((ctx) =>
               {
               return ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblPeopleToInstrCert WHERE InstrCertID=@ID", CommandParam.Int("@ID", instrCertId));
               });

            return count > 0;
            }

        
        public static bool LoadAlternateTmg(int accountId, DataContext ctx, string field)
            {
            // field is placed into the SQL as a column expression, so it must contain only word
            // characters, dots and square brackets. "tblPeople.[X]" passes, while a null value or
            // anything with a space or semicolon returns false without a query.
            if (field == null || !Regex.IsMatch(field, @"^[\w\.\[\]]+$")) { return false; }

            string sql = string.Format("SELECT TOP 1 {0} FROM tblPeople WHERE AccountID=@AID", field);
            // Reads the first matching row's value of that column as a bool.
            bool altered = ctx.RunSqlGetScalar<bool>(sql, CommandParam.Int("@AID", accountId));

            return altered;
            }

        public void LoadPeopleQualBulkEditTable(PeopleQualBulkEditTable tbl, int qualificationTypeID)
            {
            // Qualifications attached to licences. The LEFT JOIN keeps a qualification whose
            // licence row is missing, with PeopleID and the licence columns then null.
            // PeopleToExpertnessID is fixed at 0.
            string sqlLic = "SELECT LQ.PeopleLicenceToQualificationID AS LicenseToQualificationID, LQ.PeopleToLicenceTypeID AS PeopleToLicenseID, LQ.QualificationTypeID, LQ.ValidTo, PL.PeopleID, PL.LicenceTypeID AS LicenseTypeID, PL.Number AS LicenseNumber, 0 AS PeopleToExpertnessID FROM tblPeopleLicenceToQualification LQ LEFT JOIN tblPeopleToLicenceType PL ON PL.PeopleToLicenceTypeID=LQ.PeopleToLicenceTypeID WHERE LQ.QualificationTypeID=@QID";
            // Qualifications held directly through expertness. The licence columns are fixed at 0
            // or '' so these rows have the same aliased shape as the licence query; which ID
            // column is non-zero shows the source of each row.
            string sqlQ = "SELECT 0 AS LicenseToQualificationID, 0 AS PeopleToLicenseID, 0 AS LicenseTypeID, '' AS LicenseNumber, PeopleID, QualificationTypeID, ValidTo, PeopleToExpertnessID FROM tblPeopleToExpertness WHERE QualificationTypeID=@QID";
            RunInDataContext(ctx =>
                 {
                 // One parameter object serves both queries, and both fill the same tbl.
                 var p = CommandParam.Int("@QID", qualificationTypeID);
                 ctx.FillTable(sqlLic, tbl, p);
                 ctx.FillTable(sqlQ, tbl, p);
                 });
            }


        public static void ProlongLicenseQualification(DataContext ctx, int licenseToQualificationId, DateTime validTo)
            {
            // The ID matches the LicenseToQualificationID column that LoadPeopleQualBulkEditTable
            // fills for rows from licences.
            ctx.RunSql("UPDATE tblPeopleLicenceToQualification SET ValidTo=@VTO WHERE PeopleLicenceToQualificationID=@ID",
                CommandParam.DateTime("@VTO", validTo),
                CommandParam.Int("@ID", licenseToQualificationId));
            }


        public static void ProlongExpertQualification(DataContext ctx, int expertnessId, DateTime validTo)
            {
            // The ID matches the PeopleToExpertnessID column that LoadPeopleQualBulkEditTable
            // fills for rows from expertness.
            ctx.RunSql("UPDATE tblPeopleToExpertness SET ValidTo=@VTO WHERE PeopleToExpertnessID=@ID",
                CommandParam.DateTime("@VTO", validTo),
                CommandParam.Int("@ID", expertnessId));
            }
        }
    }
